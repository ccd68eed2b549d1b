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
    public float UIButtonSensitivity;
    public float gyroSensitivity;
    public LayerMask projectorIgnoreLayer;
    public bool useLightProjectorForLightingEffect;

    /// <summary>
    /// Creates a fresh default asset; RCC loads its settings asset from Resources.
    /// </summary>
    public static RCC_Settings Instance
    {
        get
        {
            if (instance == null)
                instance = CreateInstance<RCC_Settings>();
            return instance;
        }
    }
}
