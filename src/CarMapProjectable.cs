/*
 * Shows a car on the maps only while the player is not inside it. On enable it replaces the main
 * map with the GameController's maps, projects unless the player sits in this car, and subscribes
 * to enter and exit events; disabling stops the projection and unsubscribes.
 */
using UnityEngine;

[RequireComponent(typeof(RCC_EnterExitCar))]
public class CarMapProjectable : MapProjectable
{
    private RCC_EnterExitCar car;
    private GameController gameController;
    
    protected override void OnEnable()
    {
        car = GetComponent<RCC_EnterExitCar>();
        gameController = FindObjectOfType<GameController>();
        mainMap = null;
        if(gameController)
            additionalMaps = gameController.maps;
        if (!car.isPlayerIn)
            Project();
        GlobalEvents.onPlayerInCarStateChanged += GlobalEvents_onPlayerInCarStateChanged;
    }

    protected override void OnDisable()
    {
        if (IsProjeted)
            StopProjection();
        GlobalEvents.onPlayerInCarStateChanged -= GlobalEvents_onPlayerInCarStateChanged;
    }

    private void GlobalEvents_onPlayerInCarStateChanged(bool arg1, RCC_EnterExitCar arg2)
    {
        // The IsProjeted checks stop repeated events for this car from projecting or stopping
        // twice.
        if (!arg1 && arg2 == car && !IsProjeted)
            Project();
        if (arg1 && arg2 == car && IsProjeted)
            StopProjection();
    }

}
