/*
 * Tracks a car's fuel level from 0 to 1 and controls the engine with it. The level is loaded per
 * carId from PlayerPrefs on enable and saved on disable and on refuel. Each LateUpdate, while the
 * car is controllable and running, the level drains by useSpeed per second and is reported through
 * onGasolineUpdate. Below GASOLINE_TRESHOLD the engine is killed, and it starts again once there
 * is enough fuel.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class Gasoline : MonoBehaviour
{
    public const float GASOLINE_TRESHOLD = 0.01f;

    [Serializable]
    public class FloatEvent : UnityEvent<float> { }

    [Space]
    public FloatEvent onGasolineUpdate;
    [Header("Pistol")]
    public Transform pistolPosition;

    private RCC_CarControllerV3 car;
    private RCC_EnterExitCar enterExit;
    private bool engineRunning;

    [HideInInspector]
    public string carId;
    [Range(0, 1)]
    public float defaultValue = 1;
    [Space]
    public float useSpeed = 0.0001f;
    [Header("Gasoline")]
    [Range(0, 1)]
    public float gasoline = 1;

    void Awake()
    {
        car = GetComponent<RCC_CarControllerV3>();
        enterExit = GetComponent<RCC_EnterExitCar>();
        carId = GetComponent<TuningController>().carId;
        engineRunning = car && car.engineRunning && car.canControl;
    }

    private void OnEnable()
    {
        // The key is the hash code of "<carId>_gasoline" turned into a string, the same key Save
        // uses.
        gasoline = PlayerPrefs.GetFloat((string.Format("{0}_gasoline", carId)).GetHashCode().ToString(), defaultValue);
    }

    private void OnDisable()
    {
        Save();

        // Disabling hands the engine back running and sets the flag to match.
        if (!car.engineRunning)
            car.StartEngine();
        engineRunning = true;
    }

    void LateUpdate()
    {
        if (car && car.canControl)
        {
            if (car.engineRunning)
            {
                // For example, a useSpeed of 0.0001 empties a full tank after 10,000 seconds of
                // running.
                gasoline = Mathf.Clamp01(gasoline - Time.deltaTime * useSpeed);
                onGasolineUpdate.Invoke(gasoline);
            }

            RefreshEngineState();
        }
    }

    void RefreshEngineState()
    {
        // Automatic restarts happen only while the flag is false, as after a fuel-out kill. An
        // engine stopped some other way while the flag is true stays off.
        if (gasoline < GASOLINE_TRESHOLD)
        {
            if (car.engineRunning)
            {
                car.KillEngine();
                engineRunning = false;
            }
        }
        else if (!car.engineRunning && !engineRunning)
        {
            engineRunning = true;
            car.StartEngine();
        }
    }

    public void Refuel(float value = 1)
    {
        gasoline += value;
        Save();
    }

    public void Save()
    {
        PlayerPrefs.SetFloat((string.Format("{0}_gasoline", carId)).GetHashCode().ToString(), gasoline);
    }
}
