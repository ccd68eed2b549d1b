using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Scenes = GameHost.Scenes;

namespace Tests
{
    public class Jobs10 : GameTest
    {
        static GameController Game { get { return Find<GameController>(); } }

        static void MoveTo(Component who, Vector3 position)
        {
            who.transform.position = position;
            Host.Step(2);
        }

        static void Click(GUIGroup group, string button)
        {
            Array.Find(group.GetComponentsInChildren<Button>(), b => b.name == button).onClick.Invoke();
        }

        [Fact]
        public void J22_MissionFlow()
        {
            Load(Scenes.CityScene);
            var mission = Find<VictimMission>();
            var girl = Find<GirlMission>();
            var atm = Find<Bankomat>();
            var ui = mission.ui;
            var sun = Find<Sun>();
            var banditCar = mission.GetComponentInChildren<MissionObject>(true).gameObject;
            var log = new List<string>();
            GlobalEvents.GlobalDelegate<Mission> started = m => log.Add("start " + m.missionID);
            GlobalEvents.GlobalDelegate<Mission, bool> ended = (m, success) => log.Add("end " + m.missionID + " " + success);
            GlobalEvents.onMissionStart += started;
            GlobalEvents.onMissionEnd += ended;

            MoveTo(Game.player, mission.transform.position);
            Assert.Same(mission, ui.AttachedMission);
            Assert.True(ui.enterDialog.IsShown && ui.enterUI.IsShown && !ui.enterTimerUI.IsShown);
            MoveTo(Game.player, Vector3.zero);
            Assert.Null(ui.AttachedMission);
            Assert.False(ui.enterDialog.IsShown);

            MoveTo(Game.player, mission.transform.position);
            Click(ui.enterUI, "Start");
            Assert.False(mission.Started);
            Assert.True(mission.firstTimeTutorial.gameObject.activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("victim_tutorial"));
            mission.firstTimeTutorial.GetComponentInChildren<Button>().onClick.Invoke();
            Host.Step(2);

            Assert.True(mission.Started);
            Assert.True(ui.mainUI.IsShown && !ui.enterDialog.IsShown && banditCar.activeSelf);
            Assert.Equal(1f, sun.transform.forward.y, 3);
            Assert.False(sun.enabled);
            Assert.Equal("Player", PhotonNetwork.player.CustomProperties["nickname"]);
            Assert.True(girl.Finished && !girl.startTrigger.gameObject.activeSelf);
            Assert.False(atm.Finished);

            mission.lockMinutesAfterComplete = 0.1f;
            Click(ui.mainUI, "Exit");
            Assert.True(mission.Finished && !mission.Success && !mission.Available);
            Assert.True(ui.failUI.IsShown && !ui.mainUI.IsShown && !ui.finishUI.IsShown && !banditCar.activeSelf);
            Assert.True(sun.enabled);
            Assert.InRange(ExtendedPrefs.GetLong("victim_finished"), GameTimer.Now - TimeSpan.TicksPerMinute, GameTimer.Now);
            Assert.True(!girl.Finished && girl.startTrigger.gameObject.activeSelf);

            Host.Step(2);
            Assert.True(ui.enterDialog.IsShown && ui.enterTimerUI.IsShown && !ui.enterUI.IsShown);
            Host.Run(0.6f);
            Assert.Equal("0:05", ui.lockTimerText.text);
            mission.LastFinishedDate -= TimeSpan.TicksPerMinute / 10;
            Host.Run(6f);
            Assert.True(mission.Available && !mission.Finished && !mission.Started);
            Assert.True(ui.enterUI.IsShown && !ui.enterTimerUI.IsShown);
            Assert.Equal(new[] { "start victim", "end victim False" }, log);
            GlobalEvents.onMissionStart -= started;
            GlobalEvents.onMissionEnd -= ended;
        }

        [Fact]
        public void J23_AtmCash()
        {
            GameState.CharityBonus = 20;
            Load(Scenes.CityScene);
            var atm = Find<Bankomat>();
            var money = Find<PlayerMoney>();
            MoveTo(Game.player, atm.transform.position);
            int reward = int.Parse(atm.ui.reward.text);
            Assert.InRange(reward, 110, 129);

            Click(atm.ui.enterUI, "Start");
            Assert.Equal(reward, money.Money);
            Assert.Equal(reward.ToString(), atm.ui.finalReward.text);
            Assert.True(atm.ui.finishUI.IsShown && !atm.Available);
        }
    }
}
