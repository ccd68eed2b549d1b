/*
 * Online mission HUD that adds countdown and game panels on top of the base preloader behavior,
 * switching them by mission stage.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineMissionUI : MissionUI
{
    [Header("Online UI")]
    public GUIGroup countdownUI;
    public GUIGroup gameUI;
    [Space]
    public Text countdownText;

    [Header("Leaderboard")]
    public Sprite avatarPlaceholder;

    [Space]
    public Color defaultColor = Color.white;
    public  Color playerColor = Color.green;

    protected LocalizationWizard.TextLocalizationManager localization;

    protected override void AttachedMission_onMissionStageChanged(Mission.Stage stage, Mission mission)
    {
        base.AttachedMission_onMissionStageChanged(stage, mission);

        switch (stage)
        {
            // STARTED hides both online panels. COUNTDOWN shows only the countdown. PLAYING swaps
            // it for the game panel. CONNECTED and FINISHED add nothing to the base preloader
            // handling.
            case Mission.Stage.STARTED:
                countdownUI.gameObject.SetActive(false);
                gameUI.gameObject.SetActive(false);
                break;
            case Mission.Stage.CONNECTED:
                break;
            case Mission.Stage.COUNTDOWN:
                countdownUI.Show();
                gameUI.gameObject.SetActive(false);
                break;
            case Mission.Stage.PLAYING:
                countdownUI.Hide();
                gameUI.Show();
                break;
            case Mission.Stage.FINISHED:
                break;
            // DISABLED also hides the finish and fail panels, when they are set.
            case Mission.Stage.DISABLED:
                if(finishUI)
                    finishUI.Hide();

                if (failUI)
                    failUI.Hide();
                break;
        }
    }
}
