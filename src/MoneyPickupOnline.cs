/*
 * Runs an online money-collecting match. On Awake every pickup under the mission is counted into
 * MaxReward. When the local player picks one up, its money is added to CurrentReward and an RPC
 * carrying the item's list index hides it on every client. The master client closes a full room
 * and starts the countdown on all clients; with useAi, a bot opponent is spawned after a wait
 * instead. The countdown spawns the networked car, the race start releases handbrakes and runs the
 * timer, and the end tears down the cars, the opponents and the Photon connection.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(PhotonView))]
public class MoneyPickupOnline : OnlineMission
{
    public bool useAi;
    [Header("Money pickup mission")]
    public float useAiAfterWaitingSeconds = 60f;

    private List<WorldPickupItem> items = new List<WorldPickupItem>();
    private AudioSource audio;
    private PlayerBehaviour playerBahviour;

    public int CurrentReward { get; private set; }
    public int MaxReward { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        audio = GetComponent<AudioSource>();
        
        MaxReward = 0;
        // Order matters: the RPC below sends an index into this list, so every client must build
        // the list in the same order.
        items = new List<WorldPickupItem>(GetComponentsInChildren<WorldPickupItem>(true));
        foreach (WorldPickupItem item in items)
        {
            if (item is MoneyPickup)
                MaxReward += (item as MoneyPickup).money;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        foreach (WorldPickupItem item in items)
            item.onItemPickedUp += OnItemPickedUp;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        foreach (WorldPickupItem item in items)
            item.onItemPickedUp -= OnItemPickedUp;
    }

    #region OVERRIDE

    protected override void OnMissionStart()
    {
        base.OnMissionStart();
        OnTimerUpdate(missionTime);
        OnMissionStageChanged(Stage.STARTED);

        playerBahviour = gameController.carCamera.GetComponentInChildren<PlayerBehaviour>(true);
        playerBahviour.enabled = false;
        gameController.CurrentCar.controller.GetComponent<Gasoline>().enabled = false;
    }

    protected override void OnMissionEnd(bool success)
    {
        base.OnMissionEnd(success);
		
        // On failure, pending coroutines stop, LastFinishedDate is zeroed and the mission is
        // disabled. The teardown below runs for both outcomes.
        if (!success)
        {
            StopAllCoroutines();
            LastFinishedDate = 0;
            DisableMission();
        }

        DestroyNetworkPlayer();
        DestroyOppponents();

        if (PhotonNetwork.connected)
            Disconnect();

        playerBahviour.enabled = true;
        gameController.CurrentCar.controller.GetComponent<Gasoline>().enabled = true;
    }

    #endregion

    #region MATCHMAKER

    [PunRPC]
    protected override void OnRaceStart()
    {
        base.OnRaceStart();

        // Cancels the countdown and any pending SpawnAiDelayed, so no bot appears after the race
        // has started.
        StopAllCoroutines();
        StartMissionTimer();

        RacePlayerCar.controller.handbrakeInput = 0f;
        if (aiOpponent != null)
            aiOpponent.controller.handbrakeInput = 0f;
    }

    [PunRPC]
    protected override void StartCountDown()
    {
        base.StartCountDown();
        CreateNetworkPlayer();
    }

    protected override void OnMatchmakerEvent<T>(MatchmakerEventType e, T arg)
    {
        base.OnMatchmakerEvent(e, arg);

        // The base handler runs for every event; the cases below run only once the mission has
        // started.
        if (!Started)
            return;

        Log(string.Format("Network event {0}", e.ToString()));
        switch (e)
        {
            case MatchmakerEventType.ROOM_JOINED:
                {
                    if (useAi)
                        StartCoroutine(SpawnAiDelayed(useAiAfterWaitingSeconds));
                    break;
                }
            case MatchmakerEventType.DISCONNECTED:
                {
                    if (Started && !Finished)
                        FinishMission(false);
                    break;
                }
            case MatchmakerEventType.PLAYER_CONNECTED:
                {
                    // Only the master client acts, and only once the room holds maxPlayers. It
                    // closes the room and tells all clients, itself included, to start the
                    // countdown.
                    if (PhotonNetwork.inRoom && PhotonNetwork.room.playerCount == PhotonNetwork.room.maxPlayers && PhotonNetwork.player.isMasterClient)
                    {
                        PhotonNetwork.room.open = false;
                        PhotonNetwork.RPC(photonView, "StartCountDown", PhotonTargets.AllViaServer, false);
                    }
                    break;
                }
        }
    }

    #endregion

    #region OPPONENTS

    CarManager.Car aiOpponent;
    MoneyPickupOnlineAI aiController;

    protected override void InitializeOpponents()
    {
        base.InitializeOpponents();

        int aiSpawnIndex = 0;
        // aiSpawnIndex stays 0 unless that is the player's point. In that case it is redrawn from
        // 0 to Count - 1 until it differs, so spawn needs at least two points.
        while (aiSpawnIndex == playerIndex)
            aiSpawnIndex = Random.Range(0, spawn.points.Count);
        Transform aiTransform = spawn.points[aiSpawnIndex];

        GameObject model = null;
        {
            int carIndex = Random.Range(0, CarSettings.Instance.cars.Count);
            model = CarSettings.Instance.cars[carIndex].InstantiateAIModel(aiTransform.position, aiTransform.rotation, transform);

            aiController = model.AddComponent<MoneyPickupOnlineAI>();
            aiOpponent = new CarManager.Car(model);

            TuningController tuning = model.GetComponent<TuningController>();
            tuning.Initialize();
            // Picks a random car model and gives it a random tuning state; the AI component added
            // above chooses its own targets.
            tuning.ApplyState(tuning.CreateRandomState(1));
        }

        ProfileHolder profileHolder = model.GetComponentInChildren<ProfileHolder>();
        // The bot's billboard faces the local camera and shows the placeholder avatar with the
        // nickname PLAYER.
        profileHolder.billboardCanvas.lookTransform = gameController.carCamera.transform;
        profileHolder.avatarImage.sprite = NetworkUtility.Instance.imagePlaceholder;
        profileHolder.nicknameText.text = "PLAYER";
    }

    protected override void DestroyOppponents()
    {
        base.DestroyOppponents();

        if (aiOpponent != null)
        {
            Destroy(aiOpponent.controller.gameObject);
            aiOpponent = null;
            aiController = null;
        }
    }

    IEnumerator SpawnAiDelayed(float delay)
    {
        yield return new WaitForSeconds(delay);

        // After the wait, the bot is created and the countdown runs on this client only. The room
        // then closes so no one else joins.
        InitializeOpponents();
        StartCountDown();

        PhotonNetwork.room.open = false;
    }

    #endregion

    public override void OnMasterClientSwitched(PhotonPlayer newMasterClient)
    {
        base.OnMasterClientSwitched(newMasterClient);

        // If the master client changes mid-countdown and the local client takes over, it skips the
        // rest of the countdown and starts the race at once.
        if(CurrentStage == Stage.COUNTDOWN && newMasterClient.isLocal)
        {
            StopAllCoroutines();
            OnRaceStart();
        }
    }

    private void OnItemPickedUp(WorldPickupItem item)
    {
        if (!Started || Finished)
            return;

        // Any item plays the sound and is broadcast for hiding, but only MoneyPickup adds money.
        int index = items.IndexOf(item);
        if (item is MoneyPickup)
            CurrentReward += (item as MoneyPickup).money;

        audio.Play();
        PhotonNetwork.RPC(photonView, "OnItemPickedUp", PhotonTargets.AllViaServer, false, index);
    }

    [PunRPC]
    private void OnItemPickedUp(int index)
    {
        // Runs on all clients via AllViaServer, so the sender also hides the item through this
        // call.
        items[index].gameObject.SetActive(false);
    }

    protected override void OnMissionDisable()
    {
    }

    protected override void OnMissionReset()
    {
        CurrentReward = 0;
        foreach (WorldPickupItem item in items)
            item.gameObject.SetActive(true);
    }

    protected override void OnReward()
    {
        if (ui.finalReward)
            ui.finalReward.text = CurrentReward.ToString();
        if (money)
            money.AddMoney(CurrentReward);
    }

    void FixedUpdate()
    {
        // Keeps both cars braked from mission start until PLAYING, for example during the
        // countdown.
        if (Started && CurrentStage != Stage.PLAYING)
        {
            if (RacePlayerCar != null)
                RacePlayerCar.controller.handbrakeInput = 1f;
            if (aiOpponent != null)
                aiOpponent.controller.handbrakeInput = 1f;
        }
    }

    void GlobalEvents_onRestartPressed()
    {
        if (PhotonNetwork.connected)
            Disconnect();
    }

    void GlobalEvents_onIntentToSwitchScene(int arg)
    {
        if (PhotonNetwork.connected)
            Disconnect();
    }
}
