/*
 * Fades a CanvasGroup in, holds it for durationSeconds, fades it out, then calls OnPopupHide,
 * which deactivates the object unless a subclass overrides it. Each enable restarts the sequence
 * from alpha 0.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class TimedPopup : MonoBehaviour {

    [Range(0.1f,60f)]
    public float durationSeconds = 60;

    [Space]
    [Range(0f,60f)]
    public float fadeInTime = 1f;
    [Range(0f,60f)]
    public float fadeOutTime = 1f;

    private CanvasGroup group;
    protected float timer = 0;

    void OnEnable()
    {
        group = GetComponent<CanvasGroup>();
        StartCoroutine(ProcessPopup());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    protected virtual void OnPopupShow()
    {
    }

    protected virtual void OnPopupHide()
    {
        gameObject.SetActive(false);
    }

    protected System.Collections.IEnumerator ProcessPopup()
    {
        group.alpha = 0f;
        timer = 0f;
        
        OnPopupShow();

        yield return null;

        // Steps by the fixed time step once per physics update, so fadeInTime 1 with a 0.02 step
        // takes about 50 steps.
        while (timer <= fadeInTime)
        {
            timer += Time.fixedDeltaTime;
            group.alpha = Mathf.Lerp(0, 1, timer / fadeInTime);
            yield return new WaitForFixedUpdate();
        }

        yield return new WaitForSeconds(durationSeconds);

        timer = fadeOutTime;

        while(timer >= 0f) {
            timer -= Time.fixedDeltaTime;
            // Counts the timer back down, so alpha falls from 1 to 0 over fadeOutTime.
            group.alpha = Mathf.Lerp(0, 1, timer/fadeOutTime);
            yield return new WaitForFixedUpdate();
        }

        OnPopupHide();
    }
}
