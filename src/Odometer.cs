/*
 * Adds up the distance a car travels while the player is inside it and keeps the total per carId
 * in PlayerPrefs. The total is loaded on enable, kept in PassedDistance while active, and written
 * back on disable.
 */
using UnityEngine;

[RequireComponent(typeof(RCC_CarControllerV3))]
[RequireComponent(typeof(RCC_EnterExitCar))]
public class Odometer : MonoBehaviour
{
    private float TotalPassedDistance
    {
        get
        {
            return PlayerPrefs.GetFloat((string.Format("{0}_passed_distance", carId)).GetHashCode().ToString(), 0);
        }
        set
        {
            PlayerPrefs.SetFloat((string.Format("{0}_passed_distance", carId)).GetHashCode().ToString(), value);
        }
    }

    public float PassedDistance { get; private set; }

    public string carId;

    private RCC_CarControllerV3 car;
    private RCC_EnterExitCar enterExit;

    private void Awake()
    {
        car = GetComponent<RCC_CarControllerV3>();
        enterExit = GetComponent<RCC_EnterExitCar>();
    }

    private void OnEnable()
    {
        PassedDistance = TotalPassedDistance;
    }

    private void OnDisable()
    {
        TotalPassedDistance = PassedDistance;
    }

    private void Update()
    {
        if (enterExit.isPlayerIn)
        {
            // Dividing speed times seconds by 3600 turns a per-hour speed into distance; for
            // example, a speed of 72 over a 0.5 s frame adds 0.01.
            PassedDistance += car.speed * Time.deltaTime / 3600;
        }
    }
}
