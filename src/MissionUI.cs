/*
 * Base mission HUD bound to one attached mission. It hides its panels on Awake. UpdateMissionUI
 * sets each panel from Started, Finished and Success. The start, finish and exit buttons only act
 * when the mission's state allows it. Timer callbacks format seconds as text. Attaching a mission
 * moves the stage and timer event subscriptions from the old mission to the new one. The preloader
 * shows during the STARTED and CONNECTED stages.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class MissionUI : MonoBehaviour
{
    public GUIGroup enterDialog;
    public GUIGroup exitDialog;
    [Header("Enter dialog")]
    public GUIGroup enterUI;
    [Space]
    public GUIGroup enterTimerUI;
    public Text lockTimerText;

    [Header("UI")]
    public GUIGroup preloaderUI;
    [Space]
    public GUIGroup mainUI;
    public GUIGroup finishUI;
    public GUIGroup failUI;

    [Header("Timer")]
    public GUIGroup timerUI;
    [Space]
    public Text timer;

    [Header("Reward")]
    public Text reward;
    public Text finalReward;

    public Gradient timerGradient = new Gradient();

    public Mission AttachedMission { get; private set; }

    protected virtual void Awake()
    {
        if(mainUI)
            mainUI.gameObject.SetActive(false);

        if (finishUI)
            finishUI.gameObject.SetActive(false);

        if (failUI)
            failUI.gameObject.SetActive(false);

        if (enterDialog)
            enterDialog.gameObject.SetActive(false);

        if (exitDialog)
            exitDialog.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Requires an attached mission. The main panel shows while running, and the finish or fail
    /// panel shows after the end, depending on Success.
    /// </summary>
    public virtual void UpdateMissionUI()
    {
        if (mainUI)
            mainUI.SetVisible(AttachedMission.Started && !AttachedMission.Finished);

        if (finishUI)
            finishUI.SetVisible(AttachedMission.Finished && AttachedMission.Success);

        if (failUI)
            failUI.SetVisible(AttachedMission.Finished && !AttachedMission.Success);

        if (enterDialog && AttachedMission.Started)
            enterDialog.Hide();

        if (exitDialog && AttachedMission.Finished)
            exitDialog.Hide();
    }

    public virtual void OnStartMission()
    {
        if (timerUI)
            timerUI.gameObject.SetActive(false);

        if(!AttachedMission.Started)
            AttachedMission.StartMission();
    }
    
    /// <summary>
    /// Finish and exit only act on a running mission; they pass true and false respectively to
    /// FinishMission.
    /// </summary>
    public virtual void OnFinishMission()
    {
        if (AttachedMission.Started && !AttachedMission.Finished)
            AttachedMission.FinishMission(true);
    }

    public virtual void OnExitMission()
    {
        if (AttachedMission.Started && !AttachedMission.Finished)
            AttachedMission.FinishMission(false);
    }

    public virtual void OnUpdateTimer(float current, float max)
    {
        if (timer)
        {
            // Minutes and zero-padded seconds. For example, current 125.7 gives "2:05". The color
            // is sampled at current divided by max.
            timer.text = string.Format("{0}:{1:00}", (int) (current/60), (int) (current % 60));
            timer.color = timerGradient.Evaluate(current/max);
        }
    }

    public virtual void OnUpdateLockTimer(float timer)
    {
        if (lockTimerText)
        {
            // Above one hour the format is hours:mm:ss, so 3725 gives "1:02:05". Exactly 3600
            // takes the other branch and shows "60:00".
            if (timer > 3600)
            {
                lockTimerText.text = string.Format("{0}:{1:00}:{2:00}",
                    (int)(timer / 3600),
                    (int)(timer % 3600 / 60),
                    (int)(timer % 3600 % 60));
            }
            else
            {
                lockTimerText.text = string.Format("{0}:{1:00}", (int) (timer/60), (int) (timer % 60));
            }
        }
    }

    #region Attached mission

    /// <summary>
    /// The change hook runs before the property is assigned, so AttachedMission still refers to the
    /// old mission and its handlers can be removed.
    /// </summary>
    public void AttachMission(Mission mission)
    {
        OnAttachedMissionChanged(mission);
        AttachedMission = mission;
    }

    protected virtual void OnAttachedMissionChanged(Mission newAttachedMission)
    {
        if (AttachedMission != null)
        {
            AttachedMission.onMissionStageChanged -= AttachedMission_onMissionStageChanged;

            if (AttachedMission is TimedMission)
                (AttachedMission as TimedMission).onTimerActiveStateChanged -= OnMissionTimedActiveStateChanged;
        }

        if (newAttachedMission != null)
        {
            // Timer visibility events are wired only for TimedMission instances.
            newAttachedMission.onMissionStageChanged += AttachedMission_onMissionStageChanged;

            if (newAttachedMission is TimedMission)
                (newAttachedMission as TimedMission).onTimerActiveStateChanged += OnMissionTimedActiveStateChanged;
        }
    }

    protected virtual void OnMissionTimedActiveStateChanged(bool isTimerActive)
    {
        if (timerUI)
            timerUI.SetVisible(isTimerActive);
    }

    protected virtual void AttachedMission_onMissionStageChanged(Mission.Stage stage, Mission mission)
    {
        if (preloaderUI)
            preloaderUI.SetVisible(stage == Mission.Stage.STARTED || stage == Mission.Stage.CONNECTED);
    }

    #endregion

    protected virtual void OnGUI()
    {
    }
}
