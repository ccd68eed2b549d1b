/*
 * Stores the car steering mode in PlayerPrefs and pushes it into RCC_Settings as accelerometer,
 * steering wheel, or arrows when neither flag is set. Each child toggle's index is used as the
 * mode, so toggle order must match the constants 0, 1 and 2. ApplySettings lets GameSettings
 * restore the saved mode at startup without the menu being opened.
 */
using OG.Alerter;
using UnityEngine;
using UnityEngine.UI;

public class ControlsTypeSettings : SettingsBehaviour
{
    public static int CurrentControlType
    {
        get
        {
            return PlayerPrefs.GetInt("car_control_type", ARROWS);
        }
        set
        {
            PlayerPrefs.SetInt("car_control_type", value);
        }
    }

    public const int ACCELEROMETER = 0;
    public const int ARROWS = 1;
    public const int STEERING_WHEEL = 2;

    private Toggle[] toggles;

    private void Awake()
    {
        toggles = GetComponentsInChildren<Toggle>(true);
    }

    private void OnEnable()
    {
        int controlType = CurrentControlType;

        // The saved toggle is switched on before any listeners are added, so this selection does
        // not call SetControlType through them.
        toggles[Mathf.Clamp(controlType, 0, toggles.Length)].isOn = true;
        SetControlType(controlType);

        for (int i = 0; i < toggles.Length; i++)
        {
            int finalIndex = i;
            toggles[i].onValueChanged.AddListener(
                delegate(bool value)
                {
                    if (value)
                    {
                        SetControlType(finalIndex);
                    }
                }
            );
        }
    }

    private void OnDisable()
    {
        foreach (Toggle toggle in toggles)
        {
            // Removing the listeners here stops OnEnable from stacking duplicates on the next
            // enable.
            toggle.onValueChanged.RemoveAllListeners();
        }
    }

    private void SetControlType(int type)
    {
        CurrentControlType = type;

        RCC_Settings.Instance.useAccelerometerForSteering = type == ACCELEROMETER;
        RCC_Settings.Instance.useSteeringWheelForSteering = type == STEERING_WHEEL;
    }

    public override void ApplySettings()
    {
        SetControlType(CurrentControlType);
    }
}
