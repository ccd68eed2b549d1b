/*
 * Race HUD shared by single and multiplayer races. While the attached mission is PLAYING, a
 * coroutine refills the leaderboard rows from the race's sorted car list. The timer texts show the
 * current and best lap. A MultiplayerRace is used as the source when attached; otherwise the
 * mission is cast to BaseRace.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RaceUI : OnlineMissionUI
{
    [Header("Race UI")]
    public Text timerMillsText;
    public Text bestLapText, bestLapMillsText;
    [Space()]
    public Text lapText;
    [Space()]
    public Text placeText;

    protected MultiplayerRace race;
    protected List<PlayerUI> leaderboard;

    protected virtual void Awake()
    {
        // Rows are collected once, inactive ones included, because unused rows get hidden.
        leaderboard = new List<PlayerUI>(GetComponentsInChildren<PlayerUI>(true));

        enterDialog.gameObject.SetActive(false);
    }

    protected virtual IEnumerator UpdateLeaderboard()
    {
        while (true)
        {
            // Waits about two frames between refreshes.
            yield return new WaitForSeconds(Time.deltaTime * 2);
            // race is a Unity object, so a missing multiplayer race falls through to the BaseRace
            // lists.
            List<RaceCar> cars = race ? race.leaderboard : ((BaseRace)AttachedMission).leaderboard;
            RaceCar player = race ? race.PlayerCar : ((BaseRace)AttachedMission).playerCar;

            for (int i = 0; i < leaderboard.Count; i++)
            {
                PlayerUI playerUI = leaderboard[i];

                // Rows beyond the car count are hidden; cars beyond the row count aren't shown.
                if (i < cars.Count)
                {
                    RaceCar playerCar = cars[i];
                    BaseRacer racer = cars[i].racer;

                    playerUI.gameObject.SetActive(true);
                    playerUI.avatar.sprite = racer.GetAvatar() ? racer.GetAvatar() : avatarPlaceholder;
                    playerUI.name.text = racer.GetName();

                    playerUI.disconnected.gameObject.SetActive(!racer.IsConnected());

                    playerUI.number.text = (i + 1).ToString();

                    Color color = playerCar.isPlayerCar ? playerColor :
                                              defaultColor;

                    playerUI.number.color = playerUI.name.color = color;

                    if (playerCar.isPlayerCar)
                    {
                        playerUI.distance.text = string.Empty;
                    }
                    else
                    {
                        // Positive when the player is ahead of this car, shown in green; otherwise
                        // shown in red.
                        float distance = player.GetTotalPassedDistance() - playerCar.GetTotalPassedDistance();
                        playerUI.distance.color = distance > 0 ? Color.green : Color.red;

                        // Beyond 200 m either way, the gap is shown in kilometres with two
                        // decimals, so -1234 gives -1.23km; otherwise whole metres, so 150.7 gives
                        // 150m.
                        playerUI.distance.text = Mathf.Abs(distance) > 200 ? $"{(distance / 1000):0.00}km" : $"{(int)distance}m";
                    }

                    // Finished rows are slightly dimmed and disconnected ones half transparent;
                    // finished takes precedence.
                    if (playerCar.Finished)
                    {
                        playerUI.group.alpha = 0.9f;
                    }
                    else if (!racer.IsConnected())
                    {
                        playerUI.group.alpha = 0.5f;
                    }
                    else
                    {
                        playerUI.group.alpha = 1f;
                    }
                }
                else
                {
                    playerUI.gameObject.SetActive(false);
                }
            }
        }
    }

    protected override void AttachedMission_onMissionStageChanged(Mission.Stage stage, Mission mission)
    {
        base.AttachedMission_onMissionStageChanged(stage, mission);

        switch (stage)
        {
            case Mission.Stage.PLAYING:

                StartLeaderboardUpdate();

                break;
            case Mission.Stage.FINISHED:
                StopLeaderboardUpdate();
                break;
        }
    }

    protected override void OnAttachedMissionChanged(Mission newAttachedMission)
    {
        base.OnAttachedMissionChanged(newAttachedMission);

        race = newAttachedMission as MultiplayerRace;
    }

    public void OnUpdateLap(int lap, int max)
    {
        lapText.text = $"{lap} / {max}";
    }

    private void StartLeaderboardUpdate()
    {
        StartCoroutine(UpdateLeaderboard());
    }

    private void StopLeaderboardUpdate()
    {
        // This stops every coroutine on this component, not only the leaderboard loop.
        StopAllCoroutines();
    }

    public override void OnUpdateTimer(float current, float max)
    {
        // Minutes, seconds and milliseconds: 125.5 s shows 2:05 and .500.
        timer.text = $"{(int)(current / 60)}:{(int)(current % 60):00}";
        timerMillsText.text = $".{(int)((current - (int)current) * 1000):000}";

        // A best time of 0 or the stored -1 shows -:- with no milliseconds.
        if (max > 0)
        {
            bestLapText.text = $"{(int)(max / 60)}:{(int)(max % 60):00}";
            bestLapMillsText.text = $".{(int)((max - (int)max) * 1000):000}";
        }
        else
        {
            bestLapText.text = "-:-";
            bestLapMillsText.text = string.Empty;
        }
    }
}
