/*
 * Runs a checkpoint race as a mission. Starting the mission switches the player behaviour off and
 * sets the stage to STARTED. A countdown coroutine then starts the race: it releases every car's
 * handbrake and begins re-sorting the leaderboard. The player's car must reach the waypoints one
 * at a time, in array order, because only the current one listens for it. Subclasses create and
 * destroy the opponents and fill cars, which the countdown copies into leaderboard.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class BaseRace : Mission
{
    [Space]
    public int laps;

    [Header("Opponent")]
    public int navigationAreaMask;

    protected RCC_AIWaypointsContainer waypoints;
    protected SpawnPoints spawn;

    RaceWaypoint[] raceWaypoints;
    int currentWaypoint;

    PlayerBehaviour player;

    protected abstract void CreateOpponents();
    protected abstract void DestroyOpponenes();

    #region VARIABLES
    [Header("Race")]
    public int reward = 500;
    public LayerMask obstacle = 0;

    public RaceCar playerCar { get; protected set; }
    public int CurrentReward
    {
        get
        {
            // Halves the reward for each place behind the leader, cast down to int: with reward
            // 500, index 0 gets 500/1, index 1 gets 500/2 = 250, and index 2 gets 500/4 = 125.
            return (int)(reward / Mathf.Max(0, Mathf.Pow(2, leaderboard.IndexOf(playerCar))));
        }
    }

    protected List<RaceCar> cars = new List<RaceCar>();
    public List<RaceCar> leaderboard { get; protected set; }
    #endregion

    #region API
    protected override void OnEnable()
    {
        base.OnEnable();
        waypoints = GetComponentInChildren<RCC_AIWaypointsContainer>();
        spawn = GetComponentInChildren<SpawnPoints>();
        raceWaypoints = GetComponentsInChildren<RaceWaypoint>(true);
        OnMissionStageChanged(Stage.DISABLED); 
        player = gameController.carCamera.GetComponentInChildren<PlayerBehaviour>(true);
    }

    protected override void OnMissionStart()
    {
        OnRaceEnter();
        player.enabled = false;
    }

    protected override void OnMissionEnd(bool success)
    {
        OnRaceFinish();
        player.enabled = true;
    }

    protected virtual void OnRaceEnter()
    {
        OnMissionStageChanged(Stage.STARTED);

        // The race restarts from the first waypoint. The stage is not PLAYING yet, so
        // UpdateWaypoints only hides the waypoints and attaches no listener.
        currentWaypoint = 0;
        UpdateWaypoints();
    }

    protected virtual void OnRaceStart()
    {
        OnMissionStageChanged(Stage.PLAYING);
        // Releases the handbrakes that FixedUpdate holds on whenever the stage is anything but
        // PLAYING.
        foreach(RaceCar car in cars)
            car.car.handbrakeInput = 0f;
        // Runs again now that the stage is PLAYING, so the first two waypoints appear and the
        // first one starts listening.
        UpdateWaypoints();

        // Fuel use is off during the race; OnRaceExit turns it back on.
        gameController.CurrentCar.controller.GetComponent<Gasoline>().enabled = false;

        StartCoroutine(LeaderboardUpdateCoroutine());
    }

    protected virtual void OnRaceFinish()
    {
        StopAllCoroutines();
        UpdateWaypoints();
    }

    public virtual void OnRaceExit()
    {
        OnMissionStageChanged(Stage.DISABLED);
        DestroyOpponenes();

        gameController.CurrentCar.controller.GetComponent<Gasoline>().enabled = true;
    }

    protected void StartCountDown()
    {
        OnMissionStageChanged(Stage.COUNTDOWN);
        StartCoroutine(CountDownCoroutine());
    }

    protected override void OnMissionStageChanged(Stage stage)
    {
        if(stage == Stage.COUNTDOWN)
        {
            // Takes a copy, so sorting leaderboard later never reorders cars.
            leaderboard = new List<RaceCar>(cars);
        }
        base.OnMissionStageChanged(stage);
    }

    IEnumerator LeaderboardUpdateCoroutine()
    {
        while (true)
        {
            OnLeaderboardUpdate();
            yield return new WaitForSeconds(Time.deltaTime * 10f);
        }
    }

    IEnumerator CountDownCoroutine()
    {
        // Counts 3, 2, 1, 0 with a second between calls, and 0 is shown as GO. The race starts
        // after the fourth wait.
        int timer = 3;
        while (timer >= 0)
        {
            OnCountdownUpdate(timer);
            yield return new WaitForSeconds(1);
            timer--;
        }

        OnRaceStart();
    }

    protected virtual void OnWaypointReached()
    {
        Log(string.Format("Player reached {0}/{1} point", currentWaypoint + 1, raceWaypoints.Length));
        // Unsubscribes first, so this waypoint can't fire again until UpdateWaypoints attaches to
        // it on a later lap.
        raceWaypoints[currentWaypoint].onWaypointReached.RemoveListener(OnWaypointReached);

        // The mission ends only on the last waypoint, once the AI controller's lap counter exceeds
        // laps. Otherwise the index wraps: with 5 waypoints, 4 becomes 0.
        if (currentWaypoint == raceWaypoints.Length - 1 && playerCar.GetComponent<RCC_AICarController>().lap > laps)
            FinishMission(true);
        else
        {
            currentWaypoint = (currentWaypoint + 1) % raceWaypoints.Length;
            UpdateWaypoints();
        }
    }

    protected virtual void UpdateWaypoints()
    {
        for (int i = 0; i < raceWaypoints.Length; i++)
        {
            RaceWaypoint w = raceWaypoints[i];
            w.finish.enabled = false;
            w.arrow.enabled = true;
            // Only the current waypoint and the next one are shown, and only while PLAYING. With 5
            // waypoints and current 4, indices 4 and 0 are active.
            w.gameObject.SetActive((i == currentWaypoint || i == (currentWaypoint + 1) % raceWaypoints.Length) && CurrentStage == Stage.PLAYING);
        }

        if (CurrentStage != Stage.PLAYING || Finished)
            return;

        // The finish marker replaces the arrow on the final waypoint when the player is on one of
        // the last two and lap has reached laps. With 6 waypoints, that is at index 4 or 5.
        if ((currentWaypoint == raceWaypoints.Length - 2 || currentWaypoint == raceWaypoints.Length - 1) && playerCar.GetComponent<RCC_AICarController>().lap >= laps)
        {
            raceWaypoints[raceWaypoints.Length - 1].finish.enabled = true;
            raceWaypoints[raceWaypoints.Length - 1].arrow.enabled = false;
        }
        else
        {
            raceWaypoints[raceWaypoints.Length - 1].finish.enabled = false;
            raceWaypoints[raceWaypoints.Length - 1].arrow.enabled = true;
        }

        raceWaypoints[currentWaypoint].onWaypointReached.AddListener(OnWaypointReached);
    }

    protected override void OnReward()
    {
        ui.reward.text = CurrentReward.ToString();
        money.AddMoney(CurrentReward);
    }

    protected override void OnMissionReset()
    {
    }

    protected override void OnMissionDisable()
    {
    }
    #endregion

    protected virtual void OnCountdownUpdate(int countDown)
    {
        (ui as RaceUI).countdownText.text = countDown > 0 ? countDown.ToString() : "GO";
    }

    protected virtual void FixedUpdate()
    {
        if (CurrentStage != Stage.PLAYING)
        {
            // Runs every physics step outside PLAYING, keeping all cars braked through the
            // countdown and after the race.
            foreach (RaceCar car in cars)
                car.car.handbrakeInput = 1f;
        }
    }

    protected virtual void OnLeaderboardUpdate()
    {
        // Compares every pair and swaps when car i has covered more distance than car j. After
        // both loops the list is in descending order of total passed distance, so index 0 is the
        // leader, whom CurrentReward pays in full.
        for(int i = 0; i < leaderboard.Count; i++)
        {
            for(int j = 0; j < leaderboard.Count; j++)
            {
                if (i != j && leaderboard[i].GetTotalPassedDistance() > leaderboard[j].GetTotalPassedDistance())
                {
                    RaceCar temp = leaderboard[i];
                    leaderboard[i] = leaderboard[j];
                    leaderboard[j] = temp;
                }
            }
        }
    }
}
