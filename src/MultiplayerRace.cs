/*
 * Runs an online lap race over Photon. On mission start it turns off the player's normal behaviour
 * and fuel use. It then wraps each network-spawned car in a PhotonRaceCar and adds it to both the
 * car list and the leaderboard. When the room is full, the master client closes it and starts the
 * countdown on all clients by RPC. Race start releases the handbrake and re-sorts the leaderboard
 * every 0.2 s. Only one checkpoint is live at a time, and reaching it times laps, advances to the
 * next checkpoint or finishes the race.
 */
using Photon;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(PhotonView))]
public class MultiplayerRace : OnlineMission
{
    [Space] public int laps;
    [Header("Opponent")]
    public int navigationAreaMask;
    [Header("Sound")]
    public AudioClip checkpointClip;
    public AudioClip countdownClip;
    public AudioClip countdownFinishClip;

    protected RCC_AIWaypointsContainer waypoints;
    protected AudioSource audio;
    private RaceWaypoint[] raceWaypoints;
    /// <summary>
    /// Index into raceWaypoints of the only checkpoint shown and listened to; it wraps to 0 after
    /// the last one.
    /// </summary>
    private int currentWaypoint;
    private PlayerBehaviour playerBahviour;
    private float timer, bestTime;

    protected const float LEADERBOARD_UPDATE_TIME = 0.2f;

    [Header("Race")]
    public int reward = 500;
    public LayerMask obstacle = 0;
    protected List<RaceCar> cars = new List<RaceCar>();

    /// <summary>
    /// Highest lap already timed; a lap is closed when CurrentLap rises above it.
    /// </summary>
    private int playerLaps = 1;

    public RaceCar PlayerCar { get; protected set; }
    public List<RaceCar> leaderboard { get; protected set; }
    /// <summary>
    /// The reward halves with each place: with reward 500, place 0 gets 500, place 1 gets 250 and
    /// place 2 gets 125.
    /// </summary>
    public int CurrentReward => (int)(reward / Mathf.Max(0, Mathf.Pow(2, PlayerPlace)));

    /// <summary>
    /// Zero-based place of the player's car in the sorted leaderboard, or -1 if the car isn't in
    /// it.
    /// </summary>
    public int PlayerPlace => leaderboard.IndexOf(PlayerCar);

    /// <summary>
    /// One-based lap taken from the local car's AI lap counter; 0 before the player's race car
    /// exists.
    /// </summary>
    protected int CurrentLap => RacePlayerCar != null ? RacePlayerCar.aiController.lap + 1 : 0;
    protected int EndLapWaypoint => 0;

    public float BestTime 
    { 
        get 
        { 
            // Stored per mission ID; reads -1 when no lap time has been saved yet.
            return PlayerPrefs.GetFloat($"{missionID}_best_time", -1); 
        } 
        set 
        { 
            PlayerPrefs.SetFloat($"{missionID}_best_time", value); 
        } 
    }

    protected override void Awake()
    {
        base.Awake();

        waypoints = GetComponentInChildren<RCC_AIWaypointsContainer>(true);
        // Inactive children are included because UpdateWaypoints keeps every checkpoint but one
        // disabled.
        raceWaypoints = GetComponentsInChildren<RaceWaypoint>(true);
        leaderboard = new List<RaceCar>();
        audio = GetComponent<AudioSource>();
    }

    protected override void OnMissionStart()
    {
        OnMissionStageChanged(Mission.Stage.STARTED);

        playerLaps = 1;
        timer = 0;
        bestTime = BestTime;

        UpdateWaypoints();

        // The free-roam player controller and fuel use are turned off for the race and turned back
        // on in OnMissionEnd.
        playerBahviour = gameController.carCamera.GetComponentInChildren<PlayerBehaviour>(true);
        playerBahviour.enabled = false;
        gameController.CurrentCar.controller.GetComponent<Gasoline>().enabled = false;

        // Subscribed only for the race and removed in OnMissionEnd, so cars spawned outside a race
        // aren't tracked.
        NetworkCarController.onCarSpawned += NetworkCarController_onCarSpawned;
    }

    protected override void OnMissionEnd(bool success)
    {
        // Only a failed race stops this object's coroutines, such as the leaderboard loop, and
        // disables the mission.
        if (!success)
        {
            StopAllCoroutines();
            LastFinishedDate = 0;

            DisableMission();
        }

        DestroyOppponents();

        if (PhotonNetwork.connected)
        {
            Disconnect();
        }

        playerBahviour.enabled = true;
        gameController.CurrentCar.controller.GetComponent<Gasoline>().enabled = true;

        NetworkCarController.onCarSpawned -= NetworkCarController_onCarSpawned;
    }

    /// <summary>
    /// Handles every spawned network car, local or remote. The local car gets an AI controller with
    /// ControlCar off, used for waypoint and lap tracking. It is added before PhotonRaceCar because
    /// RaceCar's OnEnable looks the controller up when the component is added. Every car goes into
    /// both lists, and the local one also becomes PlayerCar.
    /// </summary>
    private void NetworkCarController_onCarSpawned(NetworkCarController car, PhotonPlayer player)
    {
        if (player.isLocal)
        {
            RCC_AICarController carController = car.gameObject.AddComponent<RCC_AICarController>();
            carController.ControlCar = false;
            carController.waypointsContainer = waypoints;
            carController.obstacleLayers = obstacle;
            carController.currentWaypoint = 0;
            carController.sideRayLength = 2;
            carController.tightRayLength = 15;
            carController.wideRayLength = 6;
            carController.smoothedSteer = true;
            carController.navigator.areaMask = navigationAreaMask;
        }

        RaceCar raceCar = car.gameObject.AddComponent<PhotonRaceCar>();
        raceCar.racer = new PhotonRacer(player);
        raceCar.isPlayerCar = player.isLocal;
        cars.Add(raceCar);
        leaderboard.Add(raceCar);

        if (player.isLocal)
        {
            PlayerCar = raceCar;
        }
    }

    [PunRPC]
    protected override void OnRaceStart()
    {
        base.OnRaceStart();

        // Releases the handbrake that FixedUpdate holds on before the race.
        RacePlayerCar.controller.handbrakeInput = 0;
        StartCoroutine(LeaderboardUpdateCoroutine());
    }

    [PunRPC]
    protected override void StartCountDown()
    {
        base.StartCountDown();

        // Each client creates its own networked car after the countdown RPC arrives.
        CreateNetworkPlayer();
    }

    protected override void OnMissionStageChanged(Mission.Stage stage)
    {
        base.OnMissionStageChanged(stage);

        switch (stage)
        {
            case Mission.Stage.PLAYING:

                UpdateWaypoints();

                break;
        }
    }

    public override void OnPlayerInMissionTrigger(MissionTrigger.Type type, bool inTrigger)
    {
        base.OnPlayerInMissionTrigger(type, inTrigger);

        // ui.reward is a Unity object, so this check skips a missing label.
        if (type == MissionTrigger.Type.START && inTrigger && ui.reward)
        {
            ui.reward.text = reward.ToString();
        }
    }

    protected override void OnMatchmakerEvent<T>(MatchmakerEventType e, T arg)
    {
        base.OnMatchmakerEvent(e, arg);

        if (!Started)
        {
            return;
        }

        switch (e)
        {
            case MatchmakerEventType.DISCONNECTED:
                // A lost connection during a running race fails the mission.
                if (Started && !Finished)
                {
                    FinishMission(false);
                }
                break;
            case MatchmakerEventType.PLAYER_CONNECTED:

                // Only the master client acts once the room is full. It closes the room and sends
                // StartCountDown through the server to every client, itself included.
                if (PhotonNetwork.inRoom &&
                   PhotonNetwork.room.playerCount == PhotonNetwork.room.maxPlayers
                   && PhotonNetwork.player.isMasterClient)
                {
                    PhotonNetwork.room.open = false;
                    PhotonNetwork.RPC(photonView, nameof(StartCountDown), PhotonTargets.AllViaServer, false);
                }

                break;
        }
    }

    public override void OnMasterClientSwitched(PhotonPlayer newMasterClient)
    {
        base.OnMasterClientSwitched(newMasterClient);

        // If the master client leaves during the countdown, the new master cancels the running
        // coroutines and starts the race locally.
        if (CurrentStage == Stage.COUNTDOWN && PhotonNetwork.player.isMasterClient)
        {
            StopAllCoroutines();
            OnRaceStart();
        }
    }

    public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        base.OnPhotonPlayerDisconnected(otherPlayer);

        // The leaving player's car is kept and only marked disconnected, so its leaderboard row
        // stays.
        foreach (var playerCar in cars)
        {
            if (playerCar.racer is PhotonRacer && (playerCar.racer as PhotonRacer).player.Player.ID == otherPlayer.ID)
            {
                playerCar.racer.SetConnected(false);
            }
        }
    }

    /// <summary>
    /// Sorts by descending total distance: for every pair (i, j), the entries swap when car i has
    /// gone farther than car j. Example: [10, 30, 20] becomes [30, 10, 20] at i = 1, then [30, 20,
    /// 10] at i = 2. Equal distances never swap.
    /// </summary>
    protected virtual void OnLeaderboardUpdate()
    {
        for (int i = 0; i < leaderboard.Count; i++)
        {
            for (int j = 0; j < leaderboard.Count; j++)
            {
                if (i != j && leaderboard[i].GetTotalPassedDistance() > leaderboard[j].GetTotalPassedDistance())
                {
                    RaceCar buffer = leaderboard[i];
                    leaderboard[i] = leaderboard[j];
                    leaderboard[j] = buffer;
                }
            }
        }
    }

    protected override void OnMissionDisable()
    {
    }

    protected override void OnMissionReset()
    {
    }

    protected override void OnReward()
    {
        if (ui.finalReward)
        {
            ui.finalReward.text = CurrentReward.ToString();
        }
        ((RaceUI)ui).placeText.text = (PlayerPlace + 1).ToString();

        if (money)
        {
            money.AddMoney(CurrentReward);
        }
    }

    private void FixedUpdate()
    {
        // Holds the handbrake on every physics step once the mission has started, except during
        // PLAYING.
        if (Started && CurrentStage != Stage.PLAYING && RacePlayerCar != null)
        {
            RacePlayerCar.controller.handbrakeInput = 1;
        }
    }

    /// <summary>
    /// Runs when the player car enters the current checkpoint. A rise in CurrentLap closes a lap:
    /// its time becomes the best if it is shorter or if none is stored, then the timer restarts.
    /// </summary>
    protected virtual void OnWaypointReached()
    {
        if (CurrentLap > playerLaps)
        {
            playerLaps = CurrentLap;
            if (timer < bestTime || BestTime <= 0)
            {
                BestTime = bestTime = timer;
            }
            timer = 0;
        }

        Log($"Player reached {currentWaypoint + 1}/{raceWaypoints.Length} point");
        // The listener is removed before advancing, so this checkpoint can't fire again;
        // UpdateWaypoints adds the listener to the next checkpoint.
        raceWaypoints[currentWaypoint].onWaypointReached.RemoveListener(OnWaypointReached);

        // Finishing needs both checkpoint 0 and CurrentLap past laps. With laps = 3, reaching
        // checkpoint 0 on lap 4 ends the race.
        if (currentWaypoint == EndLapWaypoint && CurrentLap > laps)
        {
            FinishMission(true);
        }
        else
        {
            // With 5 checkpoints, index 4 wraps to 0.
            currentWaypoint = (currentWaypoint + 1) % raceWaypoints.Length;
            UpdateWaypoints();
        }

        ((RaceUI)ui).OnUpdateLap(CurrentLap, laps);

        audio.PlayOneShot(checkpointClip);
    }

    protected virtual void UpdateWaypoints()
    {
        for (int i = 0; i < raceWaypoints.Length; i++)
        {
            RaceWaypoint waypoint = raceWaypoints[i];

            waypoint.gameObject.SetActive(i == currentWaypoint && Started);
            // On the last lap, checkpoint 0 shows the finish image and not the arrow; both images
            // stay hidden outside PLAYING.
            waypoint.finish.enabled = i == EndLapWaypoint && CurrentLap >= laps && CurrentStage == Stage.PLAYING;
            waypoint.arrow.enabled = !waypoint.finish.enabled && CurrentStage == Stage.PLAYING;
        }

        if (CurrentStage == Stage.PLAYING)
        {
            raceWaypoints[currentWaypoint].onWaypointReached.AddListener(OnWaypointReached);
        }
    }

    protected virtual void Update()
    {
        if (CurrentStage == Stage.PLAYING)
        {
            // The lap timer runs only while PLAYING and is pushed to the UI each frame along with
            // the best lap.
            timer += Time.deltaTime;
            ui.OnUpdateTimer(timer, bestTime);
        }
    }

    private void DestroyOppponents()
    {
        cars.Clear();
        leaderboard.Clear();
        DestroyNetworkPlayer();
    }

    IEnumerator LeaderboardUpdateCoroutine()
    {
        while (true)
        {
            OnLeaderboardUpdate();
            // The loop runs until StopAllCoroutines is called.
            yield return new WaitForSeconds(LEADERBOARD_UPDATE_TIME);
        }
    }
}
