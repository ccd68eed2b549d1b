/*
 * Drives a tutorial from an inspector list of stages. Each stage shows its UI and a copy of its
 * next button on the overlay, and clicking an overlay button advances. The back button is disabled
 * while the tutorial runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialController : TutorialBehaviour {

	[Space]public Stage[] stages = new Stage[0];
	int currentStage;

	protected override void Start () {
		base.Start ();
	}

	public override void StartTutorial () {
		base.StartTutorial ();

		currentStage = 0;
		ShowCurrentStageOrCompleteTutorial ();

		BackButton.IsActive = false;
	}

	void SetStageActive (Stage s, bool active) {
		if (active) {
			canvas.ClearCanvas ();
			if (s.nextStageButton) {
				canvas.ShowTutorialUI (s.nextStageButton.gameObject);
				Button[] buttons = canvas.overlay.GetComponentsInChildren<Button> ();
				foreach (var item in buttons) {
					item.onClick.AddListener (CompleteStage);
				}
				TutorialButton[] tutorButtons = canvas.overlay.GetComponentsInChildren<TutorialButton> ();
				foreach (var btn in tutorButtons) {
					btn.button.onClick.RemoveListener (CompleteStage);
					btn.button.onClick.AddListener (CompleteStage);
				}
			} else {
				canvas.ShowTutorialUI ();
			}
		}
		s.stageUI.gameObject.SetActive (active);
	}

	public void CompleteStage () {
		SetStageActive (stages[currentStage], false);
		currentStage++;
		ShowCurrentStageOrCompleteTutorial ();
	}

	void ShowCurrentStageOrCompleteTutorial () {
		if (currentStage < stages.Length) {
			SetStageActive (stages[currentStage], true);
		} else {
			base.CompleteTutorial ();
			canvas.HideTutorialUI ();

			BackButton.IsActive = true;
		}
	}

	/// <summary>
	/// Left empty, so the base StartTutorial, which calls CompleteTutorial when there are no child
	/// stages, cannot end this tutorial early. Completion goes through base.CompleteTutorial
	/// instead.
	/// </summary>
	public override void CompleteTutorial () {

	}

	[System.Serializable]
	public class Stage {
		public RectTransform nextStageButton;
		[Space]public RectTransform stageUI;
	}
}
