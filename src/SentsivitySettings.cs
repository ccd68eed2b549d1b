/*
 * Keeps look and car-control sensitivity as saved values from 0 to 1, with 0.5 as the default.
 * Look sensitivity maps onto FPSController.AimSenstivity in the range 0.5 to 1.5. Car sensitivity
 * maps onto both the RCC button and gyro sensitivity in the range 1 to 3. The sliders show these
 * values through normalizedValue over a 1 to 10 range, so a saved 0.5 shows as 5.5.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SentsivitySettings : SettingsBehaviour
{
	public static float FpsSentsivity
	{
		get { return PlayerPrefs.GetFloat("player_look_sentsivity", 0.5f);  }
		set { PlayerPrefs.SetFloat("player_look_sentsivity", value); }
	}
	public static float CarSentsivity
	{
		get { return PlayerPrefs.GetFloat("player_car_sentsivity", 0.5f); }
		set { PlayerPrefs.SetFloat("player_car_sentsivity", value); }
	}

	public Slider fpsLook;
	public Slider carControls;

	RCC_Settings settings;

	private void Awake()
	{
		settings = RCC_Settings.Instance;
		FPSController.AimSenstivity = Mathf.Lerp(0.5f, 1.5f, FpsSentsivity);
        // With the default 0.5, both RCC sensitivities become 2.
        settings.UIButtonSensitivity = settings.gyroSensitivity = Mathf.Lerp(1f, 3f, CarSentsivity);

		fpsLook.maxValue = carControls.maxValue = 10;
		fpsLook.minValue = carControls.minValue = 1;

		// These are set in Awake, before OnEnable adds the listeners, so loading the saved values
		// does not write them back.
		fpsLook.normalizedValue = FpsSentsivity;
		carControls.normalizedValue = CarSentsivity;
	}

	private void OnEnable()
	{
		fpsLook.onValueChanged.AddListener(OnFpsSentsivityChanged);
        carControls.onValueChanged.AddListener(OnCarSentsivityChanged);
	}
	private void OnDisable()
	{
		fpsLook.onValueChanged.RemoveListener(OnFpsSentsivityChanged);
        carControls.onValueChanged.RemoveListener(OnCarSentsivityChanged);
	}

	private void OnFpsSentsivityChanged(float sentsivity)
	{
        // Reads normalizedValue instead of the passed slider value; for example, slider value 10
        // gives normalized 1 and a sensitivity of 1.5.
        FPSController.AimSenstivity = Mathf.Lerp(0.5f, 1.5f, fpsLook.normalizedValue);
        FpsSentsivity = fpsLook.normalizedValue;
    }

	private void OnCarSentsivityChanged(float sentsivity)
	{
        settings.UIButtonSensitivity = settings.gyroSensitivity = Mathf.Lerp(1f, 3f, carControls.normalizedValue);
        CarSentsivity = carControls.normalizedValue;
	}

    public override void ApplySettings()
    {
        FPSController.AimSenstivity = Mathf.Lerp(0.5f, 1.5f, FpsSentsivity);
        // Repeats the Awake mapping so GameSettings can apply the saved values at startup.
        RCC_Settings.Instance.UIButtonSensitivity = RCC_Settings.Instance.gyroSensitivity = Mathf.Lerp(1f, 3f, CarSentsivity);
    }
}
