/*
 * Toggle thumb that mirrors and controls the hazard lights of the RCC car it sits under. The
 * toggle is on exactly when all indicators are on. Car indicator changes update the toggle, and
 * toggling sets the indicators to All or Off.
 */
using UnityEngine;

public class EmergencyThumb : InteractiveToggleThumb
{
    RCC_CarControllerV3 car;
    
    protected override void Awake()
    {
        base.Awake();
        // The car is looked up once here, so OnEnable and OnDisable require this object to be
        // under an RCC_CarControllerV3.
        car = GetComponentInParent<RCC_CarControllerV3>();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        car.onIndicatorsChanged += Car_onIndicatorsChanged;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        car.onIndicatorsChanged -= Car_onIndicatorsChanged;
    }

    void Car_onIndicatorsChanged(RCC_CarControllerV3.IndicatorsOn indicators)
    {
        // The toggle exists only between thumb creation and destruction, so indicator changes
        // while the UI isn't shown are ignored.
        if (toggle != null)
        {
            toggle.toggle.isOn = (indicators == RCC_CarControllerV3.IndicatorsOn.All);
        }
    }

    protected override void OnThumbCreated(GameObject thumb)
    {
        base.OnThumbCreated(thumb);
        toggle.toggle.isOn = car.indicatorsOn == RCC_CarControllerV3.IndicatorsOn.All;
    }

    protected override void OnToggleValueChanged(bool value)
    {
        base.OnToggleValueChanged(value);
        car.indicatorsOn = value ? RCC_CarControllerV3.IndicatorsOn.All : RCC_CarControllerV3.IndicatorsOn.Off;
    }
}
