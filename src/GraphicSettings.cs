/*
 * Links a row of child toggles to Unity quality levels, with the toggle index as the level, and
 * announces each change through GlobalEvents.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraphicSettings : MonoBehaviour
{
    private Toggle[] toggles;

    private void Awake()
    {
        toggles = GetComponentsInChildren<Toggle>(true);
    }

    private void OnEnable()
    {
        int qualityLevel = QualitySettings.GetQualityLevel();

        // Levels past the last toggle select the last one; for example, level 5 with three toggles
        // selects index 2.
        toggles[Mathf.Min(toggles.Length - 1, qualityLevel)].isOn = true;

        for (int i = 0; i < toggles.Length; i++)
        {
            int finalIndex = i;
            toggles[i].onValueChanged.AddListener(
                delegate(bool value)
                {
                    // Only the toggle being switched on acts, so the one switching off does not
                    // apply its level.
                    if (value)
                    {
                        SetQualitySettings(finalIndex);
                    }
                }
            );
        }
    }

    private void OnDisable()
    {
        foreach (Toggle toggle in toggles)
        {
            toggle.onValueChanged.RemoveAllListeners();
        }
    }

    public void SetQualitySettings(int quality)
    {
        QualitySettings.SetQualityLevel(quality);
        GlobalEvents.OnQualitylevelChanged(quality);
    }
}
