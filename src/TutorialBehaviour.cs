/*
 * Runs a tutorial as a chain of child TutorialStage components. It moves to the next stage when
 * the current one reports completion, and once the last stage ends it marks the tutorial viewed in
 * PlayerPrefs. Awake must run first, because it finds the shared TutorialCanvas and collects the
 * stages. Start launches the tutorial by itself only when runOnStart is set and NeedToStart holds.
 */
using UnityEngine;

public class TutorialBehaviour : MonoBehaviour {

	public StageEvents events;
	protected const int STAGE_UNDEFINED = -1;
	[Space]public bool logStates;

	[Space]public string prefsTag = "tutorial";
	public bool IsViewed {
		get { return PlayerPrefs.GetInt (prefsTag, 0) == 1; }
		set { PlayerPrefs.SetInt (prefsTag, value ? 1 : 0); }
	}

	public bool IsActive { get; protected set; }

	[Space]public bool runOnStart;
	public bool showAlways;
	public TutorialCanvas canvas { get; protected set; }
	protected TutorialStage[] tutorialStages = new TutorialStage[0];
	protected int currentStageIndex = STAGE_UNDEFINED;

	[Space]public bool depended;
	public string dependedTutorialId;
	[Space]public bool hyerarhycal;
	public TutorialBehaviour previous;
	/// <summary>
	/// True when the tutorial is not yet viewed or showAlways is set; if hyerarhycal is set, previous
	/// must exist and be viewed; if depended is set, the key dependedTutorialId must hold 1 in PlayerPrefs.
	/// </summary>
	public bool NeedToStart { get { return (showAlways || !IsViewed) && (!hyerarhycal || (hyerarhycal && previous && previous.IsViewed)) && (!depended || (depended && IsTutorialViewed(dependedTutorialId))); } }

	protected int StagesCount { get { return tutorialStages.Length; } }
	protected TutorialStage Current { get { return (currentStageIndex >= 0 && currentStageIndex < StagesCount) ? tutorialStages[currentStageIndex] : null; } }

	protected virtual void Awake () {
		canvas = FindObjectOfType<TutorialCanvas> ();
		tutorialStages = GetComponentsInChildren<TutorialStage> ();
		events.init.Invoke ();
	}

	protected virtual void Start () {
		if(runOnStart && NeedToStart) {
			StartTutorial ();
		}
	}

	public virtual void StartTutorial () {
		IsActive = true;
		events.activate.Invoke ();
		if (StagesCount > 0) {
			SetCurrentStage (0);
		} else {
			CompleteTutorial ();
		}
	}

	public virtual void CompleteTutorial() {
		IsActive = false;
		IsViewed = true;
		events.complete.Invoke ();
	}

	public void SetCurrentStage(int index) {
		currentStageIndex = index;
		// The index must lie in 0..StagesCount-1, since Current is null otherwise.
		// Current_onComplete removes these handlers before advancing, so each stage holds them
		// only while it is current.
		Current.onActivate += Current_onActivate;
		Current.onComplete += Current_onComplete;
		Current.Activate ();
	}

	void Current_onActivate () {

	}

	void Current_onComplete () {
		Current.onActivate -= Current_onActivate;
		Current.onComplete -= Current_onComplete;
		if (currentStageIndex + 1 < StagesCount) {
			SetCurrentStage (currentStageIndex + 1);
		} else {
			CompleteTutorial ();
		}
	}

	protected static bool IsTutorialViewed (string id) { return PlayerPrefs.GetInt (id) == 1; }

}
