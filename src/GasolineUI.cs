/*
 * Fuel gauge UI. Every OnGUI it reports the gasoline level through onGasolineChanged, reporting 1
 * when no enabled gasoline is set. Update pulses the indicator's scale while fuel is at or below
 * the threshold. The refuel button shows a rewarded ad, and on reward it adds 0.2 to the gasoline
 * and raises a global event.
 */
using UnityEngine;
using RALNEDEX;

public class GasolineUI : MonoBehaviour
{
    [System.Serializable]
    public class FloatEvent : UnityEngine.Events.UnityEvent<float> { }
    public RectTransform indicator;

    [Space]
    public FloatEvent onGasolineChanged;

    public Gasoline gasoline
    {
        get;
        set;
    }

    /// <summary>
    /// Swings back and forth between about 0 and 1, reversing once it passes either end, and drives
    /// the pulse lerp.
    /// </summary>
    float timer = 0;
    public float maxScale = 1.2f;
    Vector3 originalScale = Vector3.zero;
    bool forwardTimer = true;

    private void Awake()
    {
        originalScale = indicator.localScale;
    }

    private void OnGUI()
    {
        onGasolineChanged.Invoke(gasoline && gasoline.enabled ? gasoline.gasoline : 1);
    }

    private void Update()
    {
        timer += forwardTimer ? Time.deltaTime : -Time.deltaTime;
        if (timer > 1)
        {
            forwardTimer = false;
        }

        if (timer < 0)
        {
            forwardTimer = true;
        }

        if (gasoline && indicator)
        {
            // Above the threshold the indicator keeps its original scale; otherwise it is lerped
            // toward maxScale times that, e.g. timer 0.5 and maxScale 1.2 give 1.1 times the
            // original.
            indicator.localScale = gasoline.gasoline > Gasoline.GASOLINE_TRESHOLD ? originalScale : Vector3.Lerp(originalScale, originalScale * maxScale, timer);
        }
    }

    public void OnRefuelButtonClick()
    {
        if (AdsManagerV2.Instance)
        {
            AdsManagerV2.Instance.ShowRewardedVideoWithCallback(AdShowingType.USE_ORDER, () =>
            {
                RefuelByAdReward();
            });
        }
    }

    void RefuelByAdReward()
    {
        if (gasoline)
        {
            gasoline.gasoline += .2f;

        }

        GlobalEvents.OnWatchedRefuelReward();
    }
}
