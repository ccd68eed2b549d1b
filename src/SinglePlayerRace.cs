/*
 * Offline race against AI cars. On entering the race, the car the player was in is deactivated and
 * kept, and the player is put in a new default car. One random spawn point then gets the game's
 * current car for the player, and every other point gets a random AI model with random tuning. A
 * lap closes whenever the player's AI lap counter changes, and the best lap is stored per mission.
 * Teardown destroys the race cars and puts the original car back where the player's race car
 * stopped.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SinglePlayerRace : BaseRace
{
    private RCC_EnterExitCar gamePlayerCar;
    private float timer, bestTime;

    private int playerLaps = -1;

    protected float BestTime
    {
        get
        {
            // Reads 0 when nothing is stored, which OnWaypointReached treats as no best lap.
            return PlayerPrefs.GetFloat($"{missionID}_best_time");
        }
        set
        {
            PlayerPrefs.SetFloat($"{missionID}_best_time", value);
        }
    }

    protected override void OnRaceEnter()
    {
        base.OnRaceEnter();

        CreateOpponents();
        StartCountDown();

        bestTime = BestTime;
        timer = 0;
        playerLaps = 0;
    }

    protected override void CreateOpponents()
    {
        gamePlayerCar = gameController.CurrentCar.enterExit;
        // The player leaves the current car, which stays deactivated in gamePlayerCar until
        // DestroyOpponenes restores it.
        GlobalEvents.OnPlayerInCarStateChanged(false, gamePlayerCar);

        gamePlayerCar.gameObject.SetActive(false);

        GameObject playerCarPlaceholder = CarSettings.Instance.FindCarById(GameState.DefaultCar).InstantiateGameModel(Vector3.zero, Quaternion.identity, null, false);
        RCC_EnterExitCar playerEnterExit = playerCarPlaceholder.GetComponent<RCC_EnterExitCar>();
        GlobalEvents.OnPlayerInCarStateChanged(true, playerEnterExit);

        // Range excludes the upper bound, so with 6 points the player's slot is 0 to 5.
        int playerSpawnPoint = UnityEngine.Random.Range(0, spawn.points.Count);
        for (int i = 0; i < spawn.points.Count; i++)
        {
            Transform t = spawn.points[i];

            // The player's slot reuses the current car's controller object; the other slots get a
            // random AI model parented to this race.
            GameObject car = i == playerSpawnPoint ?
                gameController.CurrentCar.controller.gameObject :
                InstantiateCar(t.position, t.rotation);

            car.transform.position = t.position;
            car.transform.rotation = t.rotation;

            // Every car, the player's included, gets an AI controller for lap tracking. It is
            // added before RaceCar so that RaceCar's OnEnable finds it.
            RCC_AICarController carController = car.AddComponent<RCC_AICarController>();
            carController.waypointsContainer = waypoints;
            RaceCar raceCar = car.AddComponent<RaceCar>();
            raceCar.isPlayerCar = (i == playerSpawnPoint);

            if (raceCar.isPlayerCar)
            {
                raceCar.racer = new PlayerRacer();
            }
            else
            {
                raceCar.racer = new AIRacer();
            }

            // Only opponents are driven by the AI.
            carController.ControlCar = (i != playerSpawnPoint);
            carController.obstacleLayers = obstacle;
            carController.currentWaypoint = 0;
            carController.sideRayLength = 2;
            carController.tightRayLength = 15;
            carController.wideRayLength = 6;
            carController.smoothedSteer = true;
            carController.navigator.areaMask = navigationAreaMask;
            cars.Add(raceCar);

            TuningController tctrl = car.GetComponent<TuningController>();
            tctrl.Initialize();

            // The player's car loads its saved tuning; opponents get a randomly created state.
            if (i == playerSpawnPoint)
            {
                playerCar = raceCar;
                tctrl.Load();
            }
            else
            {
                TuningState randomState = tctrl.CreateRandomState(1);
                tctrl.ApplyState(randomState);
            }

            RCC_CarControllerV3 controller = car.GetComponent<RCC_CarControllerV3>();
            controller.StartEngine();

            // Headlights are on at every time of day except DAY.
            controller.lowBeamHeadLightsOn = controller.highBeamHeadLightsOn = !(dayTime == Mission.DayTime.DAY);

            // Cars start with no throttle and zero velocity, so none moves before the race.
            controller.gasInput = 0;
            controller.GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
    }

    protected override void DestroyOpponenes()
    {
        foreach (RaceCar racer in cars)
        {
            if (!racer.isPlayerCar)
            {
                Destroy(racer.gameObject);
            }
        }
        cars.Clear();
        leaderboard.Clear();

        // The player leaves the race car. The original car is moved to the race car's last pose
        // before that car is destroyed, then the original is reactivated with the player back in
        // it.
        GlobalEvents.OnPlayerInCarStateChanged(false, playerCar.car.GetComponent<RCC_EnterExitCar>());

        gamePlayerCar.transform.SetPositionAndRotation(playerCar.car.transform.position, playerCar.car.transform.rotation);

        Destroy(playerCar.car.gameObject);

        gamePlayerCar.gameObject.SetActive(true);
        GlobalEvents.OnPlayerInCarStateChanged(true, gamePlayerCar);
        gamePlayerCar = null;
        playerCar = null;
    }

    protected virtual void Update()
    {
        if (CurrentStage == Stage.PLAYING)
        {
            timer += Time.deltaTime;
            ui.OnUpdateTimer(timer, bestTime);
        }
    }

    private GameObject InstantiateCar(Vector3 position, Quaternion rotation)
    {
        return CarSettings.Instance.cars[UnityEngine.Random.Range(0, CarSettings.Instance.cars.Count)].InstantiateAIModel(position, rotation, transform);
    }

    protected override void OnMissionStageChanged(Mission.Stage state)
    {
        base.OnMissionStageChanged(state);
    }

    protected override void OnWaypointReached()
    {
        base.OnWaypointReached();

        // playerLaps is 0 on entering, so the first change of the AI lap counter closes the first
        // lap.
        if (playerCar.aiController.lap != playerLaps)
        {
            playerLaps = playerCar.aiController.lap;

            // BestTime is read from prefs at each check, so a best lap from an earlier run also
            // counts.
            if (timer < BestTime || BestTime <= 0)
            {
                BestTime = timer;
                bestTime = timer;
            }

            timer = 0;
        }
    }
}
