/*
 * Base class for one scene mission. It keeps Started, Finished and Success flags, and uses them to
 * switch its owned MissionObjects and child MissionTriggers on or off. It also calls subclass
 * hooks at start, end, reward, reset and disable. OnEnable collects objects and triggers, then
 * ShowMission either resets the mission or disables it while the cooldown since LastFinishedDate
 * runs. StartMission may first open a one-time tutorial whose button calls StartMission again.
 * FinishMission records the finish time, rewards on success, restores the sun and camera targets,
 * then schedules the delayed reset through DisableMission; cooldown and tutorial state persist in
 * prefs keyed by missionID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public abstract class Mission : PhotonMatchmakerBehaviour {

	[Serializable]
	public enum DayTime {
		NIGHT, MORNING, DAY, 
	}

	public enum Stage {
		DISABLED, STARTED, CONNECTED, COUNTDOWN, PLAYING, FINISHED, 
	}

	public delegate void MissionDelegate(Mission m);

	public delegate void MissionStageDelegate(Stage stage, Mission mission);

	public enum Type {
		MAIN, SIDE, INSTANT, QUEST, 
	}

	/// <summary>
	/// Step in seconds for the lock countdown in ResetMissionDelayed; the remaining time drops by
	/// this amount after each wait.
	/// </summary>
	private const float TIMER_UPDATE_TIME = .5f;

	[Header("Base mission")]
	public bool logs = false;
	[Space]
	public bool showAlways;
	[Header("Config")]
	public Type type;
	public bool isOnlineMission;
	public bool applyDayTime;
	[Space]
	public bool alwaysShowTutorial = false;
	public RectTransform firstTimeTutorial;
	[Space]
	public UnityEvent onMissionFinish; 

	[Header("Base mission UI")]
	public MissionUI ui;

	protected GameController gameController;
	protected TrunkController CarTrunk;
	protected PlayerMoney  money;
	protected Sun sun;
	/// <summary>
	/// Last stage given to OnMissionStageChanged; the base class only records it for subclasses to
	/// read.
	/// </summary>
	protected Stage CurrentStage;

	/// <summary>
	/// Sun rotation saved by ApplyDayTime, so ResetDayTime can put it back when the mission
	/// finishes.
	/// </summary>
	private Quaternion originSunRotation;
	private IEnumerator lockTimerUpdateCoroutine;
	/// <summary>
	/// Session flag that makes FirstTimeTutorialShown true even when alwaysShowTutorial ignores the
	/// stored pref; ResetMission clears it.
	/// </summary>
	private bool tutorialShown;

	protected abstract void OnMissionStart();
	protected abstract void OnMissionEnd(bool success);
	protected abstract void OnReward();
	protected abstract void OnMissionReset();
	protected abstract void OnMissionDisable();

	public bool Finished { get; private set; }

	public bool Started { get; private set; }

	public bool Success { get; private set; }

	public event MissionDelegate onStarted;

	public event MissionDelegate onFinished;

	public event MissionStageDelegate onMissionStageChanged;

	[Space]
	public string missionID = "ID";
	public string missionName = "mission";

	public bool showStartTriggers = true;

	[Space]
	public DayTime dayTime = DayTime.DAY; 
	[Space]
	public float lockMinutesAfterComplete = 30f;
	protected List<MissionObject> missionObjects = new List<MissionObject>();
	protected List<MissionTrigger> missionTriggers = new List<MissionTrigger>();
	private List<CameraTarget> camTargets = new List<CameraTarget>();
	/// <summary>
	/// Stack of camera target components, and the getter returns the newest or null. Setting null
	/// removes and destroys only the top entry, while setting a component appends it unless it is
	/// already listed.
	/// </summary>
	protected CameraTarget camTarget {
		get { return camTargets.Count > 0 ? camTargets[camTargets.Count - 1] : null; }
		set {
			if (value == null) {
				if (camTarget != null) {
					CameraTarget ct = camTarget;
					camTargets.Remove(camTarget);
					Destroy(ct);
				} 
			} else if (!camTargets.Contains(value)) {
				camTargets.Add(value); 
			}
		}
	}

	protected string FinishedDatePrefTag {
		get
		{
			return string.Format("{0}_finished", missionID);
		}
	}

	/// <summary>
	/// True when the pref holds 1 and alwaysShowTutorial is off, or when the tutorial was shown
	/// this session. A missing key reads as -1, the same value that setting false stores.
	/// </summary>
	protected bool FirstTimeTutorialShown {
		get
		{ 

			return (PlayerPrefs.GetInt(string.Format("{0}_tutorial", missionID), -1) == 1 && !alwaysShowTutorial) || tutorialShown;
		}
		set
		{ 
			PlayerPrefs.SetInt(string.Format("{0}_tutorial", missionID), value ? 1 : -1);
		}
	}

	public long LastFinishedDate { 
		get { 
		
			return ExtendedPrefs.GetLong(FinishedDatePrefTag, 0);
		}
		set
		{
			ExtendedPrefs.SetLong(FinishedDatePrefTag, value);
		}
	}

	/// <summary>
	/// Remaining cooldown in ticks, clamped to 0. Example: finished at tick T with 30 lock minutes
	/// gives T + 30 × 600,000,000 − Now, which reaches 0 thirty minutes of GameTimer time later.
	/// </summary>
	protected long TimeToUnlock { 
		get { 
			long result = LastFinishedDate + (long)(TimeSpan.TicksPerMinute * lockMinutesAfterComplete) - GameTimer.Now; 
			return result <= 0 ? 0 : result;
		}
	}

	/// <summary>
	/// With showAlways set, the mission counts as available even during its cooldown.
	/// </summary>
	public bool Available {
		get { 
			
			return TimeToUnlock <= 0 || showAlways;
		}
	}
        
	protected virtual void Awake() {
		money = FindObjectOfType<PlayerMoney>();
		gameController = FindObjectOfType<GameController>();
		sun = FindObjectOfType<Sun>();
	}

	protected virtual void OnEnable() {

		// Only objects whose owner is this mission and whose any flag is false are kept, and
		// inactive child triggers are included so hidden start triggers are still found.
		missionObjects.Clear();

		// найти все игровые объекты мисии
		foreach (MissionObject obj in FindObjectsOfType<MissionObject>()) {

			if ( obj.owner == this && obj.any == false) {
				missionObjects.Add(obj);
			}
		}

		// найти все триггера старта и финиша
		missionTriggers  = new List<MissionTrigger>(GetComponentsInChildren<MissionTrigger>(true));

		if (firstTimeTutorial) firstTimeTutorial.gameObject.SetActive(false);
		// обновить состояния
		ShowMission();
	}

	protected virtual void OnDisable() {
        
		// This also ends a pending ResetMissionDelayed; re-enabling runs ShowMission, which checks
		// the cooldown again.
		StopAllCoroutines();
	}

	public void StartMission() {

		// While the tutorial is open the start is deferred. Its button calls StartMission again,
		// and by then FirstTimeTutorialShown is true, so this check passes.
		if (ShowFirstTimeTutorial()) return;

		Log("Start");

		Started = true;
		Finished = false;
		Success = false;


		gameController = FindObjectOfType<GameController>();
		CarTrunk = gameController.CurrentCar.controller.GetComponentInChildren<TrunkController>();

		// Removing before adding leaves at most one handler on the current car when the mission is
		// started repeatedly.
		gameController.CurrentCar.behaviour.onCarPartStateChanged -= OnPlayerCarPartStateChanged;
		gameController.CurrentCar.behaviour.onCarPartStateChanged += OnPlayerCarPartStateChanged;

		if (applyDayTime) ApplyDayTime(dayTime);

		InitializePhotonPlayer();

		UpdateMissionObjects();
		OnMissionStart();
		ui.UpdateMissionUI();

		if (onStarted != null) {
			onStarted(this);
		}

		GlobalEvents.OnMissionStart(this);

		// Instant missions finish successfully in the same call, after all start hooks and events
		// have run.
		if (type == Type.INSTANT) {
			FinishMission(true);
		}

	}

	public void ResetMission() {
		Log("Reset");

		Started = false;
		Finished = false;
		Success = false;



		UpdateMissionObjects();

		tutorialShown = false;

		OnMissionReset();
	}

	public void DisableMission() { 
		Log("Disable");

		Started = false;
		Finished = true;
	
		UpdateMissionObjects();

		OnMissionDisable();

		// With showAlways the mission is reset at once.
		if (showAlways) {
			ResetMission();
		} else {
			// Otherwise the reset waits out the cooldown, converted from ticks to seconds; 15
			// minutes left is 9,000,000,000 / 10,000,000 = 900 seconds.
			StartCoroutine(ResetMissionDelayed(TimeToUnlock / (float)TimeSpan.TicksPerSecond));
		}
	}

	/// <summary>
	/// Same as DisableMission, except that no reset is scheduled, so the mission stays hidden until
	/// ShowMission or ResetMission runs.
	/// </summary>
	public void HideMission() {
		Log("Hide");

		Started = false;
		Finished = true;

		UpdateMissionObjects();

		OnMissionDisable();
	}

	public void ShowMission() { 
		Log("Show");
		// Cancels a pending delayed reset so that re-showing doesn't leave two countdowns running.
		StopAllCoroutines();   

		if (!Available) {
			DisableMission();
		} else { 
			ResetMission();
		}

		// Start triggers are forced on even after DisableMission hid them, so entering one can
		// still show the lock timer UI.
		ShowStartTriggers();
	}

	public void FinishMission(bool success = true) { 
		Log("Finish " + success);

		onMissionFinish.Invoke();

		Started = false;
		Finished = true;
		Success = success;


		gameController.CurrentCar.behaviour.onCarPartStateChanged -= OnPlayerCarPartStateChanged;

		UpdateMissionObjects();

		// This must be written before DisableMission below, which reads TimeToUnlock to size the
		// delayed reset.
		LastFinishedDate = GameTimer.Now;
      
		if (success) {
			OnReward();
		}

		if (applyDayTime) ResetDayTime();

		ClearTargets();

		OnMissionEnd(success);

		// Disabling and the reset scheduling happen before the UI update and the finish events, so
		// listeners see the finished, disabled state.
		DisableMission();
		ui.UpdateMissionUI();
		OnMissionStageChanged(Stage.FINISHED);
		
		if (onFinished != null) {
			onFinished(this);
		}
		GlobalEvents.OnMissionEnd(this, success);

		ShowStartTriggers();
	}

	protected virtual void OnPlayerCarPartStateChanged(CarPart part, bool isOpened) {
	}

	protected virtual void OnMissionStageChanged(Stage stage) {
		CurrentStage = stage;

		if (onMissionStageChanged != null) {
			onMissionStageChanged(stage, this);
		}
	}

    
	/// <summary>
	/// Entering any trigger attaches this mission to the shared UI, and leaving detaches it. In a
	/// start trigger the enter UI shows when the mission is available, otherwise the lock timer UI
	/// shows.
	/// </summary>
	public virtual void OnPlayerInMissionTrigger(MissionTrigger.Type type, bool inTrigger) { 
		if (inTrigger) {
			ui.AttachMission(this);
		} else { 
			ui.AttachMission(null);
		}
		switch (type) {

		case MissionTrigger.Type.FINISH: 

			if (ui.exitDialog) ui.exitDialog.SetVisible(inTrigger);
			break;

		case MissionTrigger.Type.START: 

			if (ui.enterDialog) ui.enterDialog.SetVisible(inTrigger);
			if (inTrigger) {

				if (ui.enterUI) {
					ui.enterUI.SetVisible(Available);
				}

				if (ui.enterTimerUI) {
					ui.enterTimerUI.SetVisible(!Available);
				}
			}

			break;
		}
	}

	protected virtual void ApplyDayTime(DayTime time) {

		// The sun is given the fixed rotation, updated once, then disabled until ResetDayTime
		// re-enables it.
		originSunRotation = sun.transform.rotation;

		switch (time) {
		case DayTime.DAY: 
			sun.transform.rotation = Quaternion.Euler(90, 0, 0);
			break;
		case DayTime.MORNING: 
			sun.transform.rotation = Quaternion.Euler(9, 0, 0);
			break;
		case DayTime.NIGHT: 
			sun.transform.rotation = Quaternion.Euler(-90, 0, 0);
			break;
		}

		sun.Update();
		sun.enabled = false;
	}

	protected virtual void ResetDayTime() {
		sun.transform.rotation = originSunRotation;
		sun.enabled = true;
	}

	/// <summary>
	/// Reapplies visibility from the current Started and Finished flags, and each method that
	/// changes those flags calls it.
	/// </summary>
	void UpdateMissionObjects() {
		foreach (MissionObject obj in missionObjects) {
			ManageMissionObject(obj);
		}
		foreach (MissionTrigger tr in missionTriggers) {
			ManageMissionTrigger(tr);
		}
	}

	protected virtual bool ShowFirstTimeTutorial() {
		// True only when a tutorial panel is assigned and not yet shown; the panel's first Button
		// is then wired to StartMission and the tutorial is marked shown in prefs and for this
		// session. Otherwise StartMission is removed from that button.
		bool result = !FirstTimeTutorialShown && firstTimeTutorial;

		if (result ) {
			Log("Show first time tutorial");
			if (firstTimeTutorial) {
				firstTimeTutorial.gameObject.SetActive(true);
				Button startBtn = firstTimeTutorial.GetComponentInChildren<Button>();
				startBtn.onClick.AddListener( StartMission  );
			}

			FirstTimeTutorialShown = true;
			tutorialShown = true;
		} else {
			if (firstTimeTutorial) { 
				Button startBtn = firstTimeTutorial.GetComponentInChildren<Button>(true);
				startBtn.onClick.RemoveListener(StartMission);
			}
		}

		return result;
	}

	protected virtual void ApplyTarget(Transform target, string text = "", bool localized = false, bool multiple = false) { 

		if (logs) Log(string.Format("Applying target {0}", target));

		// Without multiple, the current top target is destroyed first; with multiple, targets
		// stack. A null target removes the top entry. Localized text falls back to the key when
		// the manager returns null.
		if (camTarget && !multiple) camTarget = null;

		camTarget = target ? target.gameObject.AddComponent<CameraTarget>() : null;

		if (camTarget) {
			if (camTarget.controller) {
				if (localized) {
					LocalizationWizard.TextLocalizationManager localizationManager = FindObjectOfType<LocalizationWizard.TextLocalizationManager>();
					string locText = localizationManager.GetValue(text); 
					camTarget.controller.titleText.text = locText != null ? locText : text;
				} else { 
					camTarget.controller.titleText.text = text;
				}
			}
		}
	}

	/// <summary>
	/// Copies the default car, nickname, tuning state and the social user id into CurrentPlayer and
	/// saves it; the id is null when the user is not authenticated.
	/// </summary>
	protected virtual void InitializePhotonPlayer() {
		CurrentPlayer.Car = GameState.DefaultCar;
		CurrentPlayer.Nickname = GameState.Nickname;
		CurrentPlayer.GooglePlayID = Social.localUser.authenticated ? Social.localUser.id : null;
		CurrentPlayer.TuningState = TuningController.GetTuningState(GameState.DefaultCar).Serialize();
		CurrentPlayer.Save();
	}

	public void ClearTargets() { 

		// Destroys every stacked target, not just the top one.
		foreach (CameraTarget ct in camTargets) {
			Destroy(ct);
		}

		camTargets.Clear();
	}

	protected virtual void ManageMissionObject(MissionObject mo) { 
		// DISABLE_OWNED objects are active only while idle, and ENABLE_OWNED objects only while
		// running; after finishing, both kinds are inactive.
		switch (mo.type) {
		case MissionObject.MissionObjectType.DISABLE_OWNED:
			mo.gameObject.SetActive(!Started && !Finished);
			break;
		case MissionObject.MissionObjectType.ENABLE_OWNED:
			mo.gameObject.SetActive(Started && !Finished);
			break;
		}
	}

	protected virtual void ManageMissionTrigger(MissionTrigger trigger) {
		// Start triggers follow the idle state and finish triggers follow the running state;
		// ACTIVATOR and TARGET triggers are left as they are.
		switch (trigger.type) {
		case MissionTrigger.Type.START: 
			trigger.gameObject.SetActive(!Started && !Finished);
			break;
		case MissionTrigger.Type.FINISH:
			trigger.gameObject.SetActive(Started && !Finished);
			break;
		}

	}

	protected virtual void ShowStartTriggers() {
		foreach (MissionTrigger tr in missionTriggers) {
			if (tr.type == MissionTrigger.Type.START) tr.gameObject.SetActive(true);
		}
	}

	protected IEnumerator ResetMissionDelayed(float delay) {
      
		// The UI gets the remaining seconds only while this mission is attached. Example: a delay
		// of 1.2 ticks to 0.7, 0.2 and −0.3, then the mission resets and the timer UI is swapped
		// for the enter UI.
		float timer = delay;
		while (timer >= 0f) {
			yield return new WaitForSeconds(TIMER_UPDATE_TIME);
			timer -= TIMER_UPDATE_TIME;

			if (ui.AttachedMission != null && ui.AttachedMission == this) {
				ui.OnUpdateLockTimer(timer);

			}
		}

		ResetMission();

		if (ui.enterTimerUI) ui.enterTimerUI.Hide();
		if (ui.enterUI) ui.enterUI.Show();

	}

	protected void Log(string msg) {
		if (logs) {
			Debug.LogFormat("Mission [{0}] : {1}", name, msg);
		}
	}
}
