/*
 * Networked timed race mission on the Photon matchmaker. Starting sets the STARTED stage, which
 * connects; the CONNECTED event joins a room sized to the spawn point count and starts a wait that
 * fails the mission after maxWailingTime. The StartCountDown RPC enters COUNTDOWN, after which the
 * master client sends OnRaceStart to all clients to set PLAYING. Until then the race car is held
 * by the handbrake. Ending the mission disconnects, and a failure clears the cooldown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class OnlineMission : TimedMission {
	#region Custom GUI message remarks

	[Header("Disconnected UI")]
	public  string disconnectedTitleId;
	public  string disconnectedMessageId;

	[Space]
	public  string popupTitleNoGame;
	public  string popupMessageNoGame;
	#endregion

	protected SpawnPoints spawn;

	protected int playerIndex;

	protected CarManager.Car RacePlayerCar;
	protected CarManager.Car OriginalPlayerCar;

	[Header("No player online")]
	public float maxWailingTime = 180f;

	protected override void Awake() {
		base.Awake();
		spawn = GetComponentInChildren<SpawnPoints>();
	}

	#region Mission implementation
	protected override void OnMissionStart() {
		base.OnMissionStart(); 
		OnMissionStageChanged(Stage.STARTED);
	}

	protected override void OnMissionEnd(bool success) {

		base.OnMissionEnd(success);
		// A failure sets LastFinishedDate to 0, so TimeToUnlock is 0 and the reset that
		// DisableMission schedules fires after a single timer step instead of the lock time.
		if (!success) {
			StopAllCoroutines();
			LastFinishedDate = 0;
			DisableMission();
		}

		if (PhotonNetwork.connected) {
			Disconnect();
		}
	}

	#endregion


	#region Working with stages

	protected override void OnMissionStageChanged(Stage stage) {
		base.OnMissionStageChanged(stage);
		Log("Stage changed " + stage);
		switch (stage) {
		case Stage.STARTED:
			Connect("1.0");
			break;

		case Stage.COUNTDOWN:
			// Запустить обратный отсчет
			StartCoroutine (CountDownCoroutine());
			break;
		}
	}

	#endregion 

	#region Photon 



	#region PUN RPC Message handlers
	[PunRPC]
	protected virtual void OnRaceStart() {
		// Stopping all coroutines also cancels the no-game wait started on CONNECTED.
		OnMissionStageChanged(Stage.PLAYING);
		StopAllCoroutines();
	}



	[PunRPC]
	protected virtual void StartCountDown() {
		OnMissionStageChanged(Stage.COUNTDOWN);
	}


	#endregion

	#region Matchmaker

	protected override void OnMatchmakerEvent<T>(MatchmakerEventType e, T arg) {

		// Events are ignored while the mission is not started.
		if (!Started) return;

		base.OnMatchmakerEvent(e, arg);

		Log("Network event " + e);
		switch (e) {
		case MatchmakerEventType.CONNECTED:

			OnMissionStageChanged(Stage.CONNECTED);

			JoinRace(RoomType.GENERIC, missionID, (byte) spawn.points.Count);
			StartCoroutine(LookingForGameCoroutine());

			break;
		case MatchmakerEventType.ROOM_JOINED: 

			// The local player's position in playerList selects its spawn point in
			// GetPlayerSpawnPosition.
			for (int i = 0; i < PhotonNetwork.playerList.Length; ++i) {
				if (PhotonNetwork.playerList[i].isLocal) {
					playerIndex = i;
					break;
				}
			}

			// The join is re-dispatched as a PLAYER_CONNECTED event carrying the local player.
			OnMatchmakerEvent(MatchmakerEventType.PLAYER_CONNECTED, PhotonNetwork.player);
			break;
		case MatchmakerEventType.CONNECTION_LOST: 

			UIPopup.ShowPopup(disconnectedTitleId, disconnectedMessageId, true);
			break;
		case MatchmakerEventType.DISCONNECTED: 
			break;
		}

	}
	#endregion
	#endregion

	#region Race methods
	protected virtual void InitializeOpponents() {

	}

	protected virtual void DestroyOppponents() {
	}


	/// <summary>
	/// Создает игрока
	/// </summary>
	protected virtual void CreateNetworkPlayer() {
	
		// The previous car is kept so that DestroyNetworkPlayer can restore it. The race car
		// spawns at this player's point and takes over control. It then loads its tuning and
		// starts its engine, with headlights on only for night missions that apply day time, and
		// begins at rest.
		OriginalPlayerCar = gameController.CurrentCar;

		Transform spawnPos = GetPlayerSpawnPosition();
        
		GameObject carObject = CarSettings.Instance.FindCarById(GameState.DefaultCar).InstantiateMultiplayerModel(
			                       spawnPos.position, spawnPos.rotation);

		RacePlayerCar = new CarManager.Car(carObject);

		// Отключаем управление прежней машиной
		if (OriginalPlayerCar.enterExit.isPlayerIn)
		{
			GlobalEvents.OnPlayerInCarStateChanged(false, OriginalPlayerCar.enterExit);
		}
               
		OriginalPlayerCar.controller.gameObject.SetActive(false); 

		// Включаем управление гоночной машиной
		GlobalEvents.OnPlayerInCarStateChanged(true, RacePlayerCar.enterExit); 

		TuningController tuning = RacePlayerCar.controller.GetComponent<TuningController>();
		tuning.Initialize();
		tuning.Load();

		RacePlayerCar.controller.StartEngine();

		RacePlayerCar.controller.lowBeamHeadLightsOn = RacePlayerCar.controller.highBeamHeadLightsOn = 
			applyDayTime && dayTime == DayTime.NIGHT;

		RacePlayerCar.controller.gasInput = 0f;

		RacePlayerCar.controller.GetComponent<Rigidbody>().velocity = Vector3.zero;


	}

	/// <summary>
	/// Moves the original car to where the race car stopped, destroys the race car and hands
	/// control back; does nothing when no race car exists.
	/// </summary>
	protected virtual void DestroyNetworkPlayer() {

		if (RacePlayerCar != null) {
			GlobalEvents.OnPlayerInCarStateChanged(false, RacePlayerCar.enterExit);
            
            OriginalPlayerCar.controller.transform.SetPositionAndRotation(RacePlayerCar.controller.transform.position,
                RacePlayerCar.controller.transform.rotation); 
			Destroy(RacePlayerCar.controller.gameObject);
            
			OriginalPlayerCar.controller.gameObject.SetActive(true);

			GlobalEvents.OnPlayerInCarStateChanged(true, OriginalPlayerCar.enterExit);
			RacePlayerCar = null;
		}


	}

	#endregion

	#region Race countdown

	/// <summary>
	/// The ui field must be an OnlineMissionUI; zero shows GO instead of the number.
	/// </summary>
	protected virtual void OnCountdownUpdate(int timer) {
		(ui as OnlineMissionUI).countdownText.text = (timer > 0) ? timer.ToString() : "GO";
	}

	/// <summary>
	/// Shows 3, 2, 1 and GO one second apart. After one more second, only the master client sends
	/// OnRaceStart through the server, so every client switches to PLAYING.
	/// </summary>
	IEnumerator CountDownCoroutine() {
		int timer = 3;
		while (timer >= 0) {
			OnCountdownUpdate(timer);

			yield return new WaitForSeconds(1f);
			timer--;
		}

		if (PhotonNetwork.player.isMasterClient) {
			PhotonNetwork.RPC(photonView, "OnRaceStart", PhotonTargets.AllViaServer, false);
		}
	}

	protected virtual void FixedUpdate() {
		// Re-applies the handbrake on each physics step while started but not yet in the PLAYING
		// stage.
		if (Started && CurrentStage != Stage.PLAYING) {
			if (RacePlayerCar != null) {
				RacePlayerCar.controller.handbrakeInput = 1f;
			}
		}
	}

	#endregion

	protected virtual Transform GetPlayerSpawnPosition() {
		// playerIndex must be below spawn.points.Count; the room size passed to JoinRace equals
		// that count.
		return spawn.points[playerIndex];
	}

	protected virtual IEnumerator LookingForGameCoroutine() {
		yield return new WaitForSeconds(maxWailingTime);
		FinishMission(false);
		UIPopup.ShowPopup(popupTitleNoGame, popupMessageNoGame, true);
	}

	#region Events

	protected override void OnEnable() {
		base.OnEnable();

		GlobalEvents.onRestartPressed += GlobalEvents_onRestartPressed;
		GlobalEvents.onIntentToSwitchScene += GlobalEvents_onIntentToSwitchScene;
	}

	protected override void OnDisable() {
		base.OnDisable(); 

		GlobalEvents.onRestartPressed -= GlobalEvents_onRestartPressed;
		GlobalEvents.onIntentToSwitchScene -= GlobalEvents_onIntentToSwitchScene;
	}

	/// <summary>
	/// A restart or scene switch during a running online mission drops the connection.
	/// </summary>
	protected virtual void GlobalEvents_onRestartPressed() { 
		if (Started && !Finished && PhotonNetwork.connected) { 
			Disconnect();
		}
	}

	protected virtual void GlobalEvents_onIntentToSwitchScene(int arg) {
		if (Started && !Finished && PhotonNetwork.connected) { 
			Disconnect();
		}
	}
	#endregion 
}
