/*
 * Each frame reads the parent car controller and turns its state into an intensity for this
 * light's type. The value is stored in LightIntencity, where other components can read it, and is
 * passed to the subclass's Lighting. Indicators blink from a timer kept on the controller.
 */
using UnityEngine;

public abstract class RCC_LightBase : MonoBehaviour {

    protected const float RUNNING_LIGHT_INTENCITY = 0.4f;
    protected const float MAX_LIGHT_INTENCITY = 1f;

    [HeaderAttribute("Light base")]
    public RCC_LightType lightType;
    private RCC_Settings mSettingsInstance;

    public abstract void Lighting(float intencityDot);

    protected RCC_CarControllerV3 carController;

    public float LightIntencity { get; set; }

    protected RCC_Settings Settings
    {
        get
        {
            // The settings instance is fetched on first use and then cached.
            if (mSettingsInstance == null)
            {
                mSettingsInstance = RCC_Settings.Instance;
            }
            return mSettingsInstance;
        }
    }

    protected virtual void Awake()
    {
        carController = GetComponentInParent<RCC_CarControllerV3>();
        LightIntencity = 0f;
    }

	void Update () {

        switch (lightType)
        {
            case RCC_LightType.HeadLight:
                if (carController.lowBeamHeadLightsOn || carController.highBeamHeadLightsOn)
                    LightIntencity = MAX_LIGHT_INTENCITY;
                else
                    LightIntencity = 0f;
                break;
            case RCC_LightType.BrakeLight:
                // Braking input above 0.1 gives 1, otherwise a running engine gives the 0.4
                // running-light level, otherwise 0.
                if (carController._brakeInput > .1f)
                    LightIntencity = MAX_LIGHT_INTENCITY;
                else if (carController.engineRunning)
                    LightIntencity = RUNNING_LIGHT_INTENCITY;
                else
                    LightIntencity = 0f;
                break;
            case RCC_LightType.ReverseLight:
                LightIntencity = carController.direction == -1 ? MAX_LIGHT_INTENCITY : 0f;
                break;
            case RCC_LightType.Indicator:
                Indicators();
                break;
        }
		
		Lighting(LightIntencity);

	}

    void Indicators()
    {
        switch (carController.indicatorsOn)
        {
            case RCC_CarControllerV3.IndicatorsOn.Left:
                // A light's side comes from the sign of its local x: with Left on, a light at
                // positive x stays dark, and a light at exactly 0 blinks for both sides.
                if (transform.localPosition.x > 0)
                    LightIntencity = 0f;
                else
                {
                    // The light is on while the timer is below 0.5 and off from 0.5 to 1, so 0.3
                    // gives 1 and 0.7 gives 0. At 1 the shared timer is reset, and the cycle
                    // repeats.
                    LightIntencity = carController.indicatorTimer >= .5f ? 0f : MAX_LIGHT_INTENCITY;

                    if (carController.indicatorTimer >= 1f)
                        carController.indicatorTimer = 0f;
                }

                break;
            case RCC_CarControllerV3.IndicatorsOn.Right:
                if (transform.localPosition.x < 0)
                    LightIntencity = 0f;
                else
                {
                    LightIntencity = carController.indicatorTimer >= .5f ? 0f : MAX_LIGHT_INTENCITY;

                    if (carController.indicatorTimer >= 1f)
                        carController.indicatorTimer = 0f;
                }

                break;
            case RCC_CarControllerV3.IndicatorsOn.All:
                LightIntencity = carController.indicatorTimer >= .5f ? 0f : MAX_LIGHT_INTENCITY;

                if (carController.indicatorTimer >= 1f)
                    carController.indicatorTimer = 0f;
                break;
            case RCC_CarControllerV3.IndicatorsOn.Off:
                // Zeroing the timer makes the next blink start in its on half.
                LightIntencity = 0f;
                carController.indicatorTimer = 0f;
                break;
        }
    }

}
