// Stand-in for Realistic Car Controller's RCC_Settings (a settings asset with default values).
using UnityEngine;

public class RCC_Settings : ScriptableObject
{
    public enum ControllerType
    {
        Keyboard,
        Mobile
    }

    static RCC_Settings instance;

    public ControllerType controllerType;
    public bool useAccelerometerForSteering;
    public bool useSteeringWheelForSteering;
    public bool autoReverse = true;
    public float UIButtonSensitivity = 3f;
    public float gyroSensitivity = 2.5f;
    public LayerMask projectorIgnoreLayer;
    public bool useLightProjectorForLightingEffect;

    public static RCC_Settings Instance
    {
        get
        {
            if (instance == null)
                instance = Resources.Load<RCC_Settings>("RCC_Settings");
            if (instance == null)
                instance = CreateInstance<RCC_Settings>();
            return instance;
        }
    }
}
