/*
 * Exercises four city missions end to end: the victim job with its tutorial, lock timer and two
 * endings, the ATM cash pickup, the homeless man with his hat and charity bonus, and the girl taxi
 * ride. Each test loads the city scene and finds the mission components. It then drives them
 * through the GameTest helpers (MoveTo, Click) and the Host clock, where Step advances frames and
 * Run advances seconds. Finally it asserts on mission flags, UI visibility, money and saved prefs.
 * A test that replays a mission calls PlayerPrefs.DeleteAll before reloading the scene, so the
 * second run starts without the first run's saved state.
 */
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
        /// <summary>
        /// Walks the victim mission through approach, the first-time tutorial, start, abandon and
        /// the lock after failure, recording every mission start and end raised through
        /// GlobalEvents.
        /// </summary>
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
            // The handlers are kept in locals so the same delegates can be removed at the end; the
            // events are static, so leaving them attached would keep logging into later tests.
            GlobalEvents.GlobalDelegate<Mission> started = m => log.Add("start " + m.missionID);
            GlobalEvents.GlobalDelegate<Mission, bool> ended = (m, success) => log.Add("end " + m.missionID + " " + success);
            GlobalEvents.onMissionStart += started;
            GlobalEvents.onMissionEnd += ended;

            // Standing on the mission attaches it to the shared UI and shows the entry dialog;
            // walking to the origin detaches it again.
            MoveTo(Player, mission.transform.position);
            Assert.Same(mission, ui.AttachedMission);
            Assert.True(ui.enterDialog.IsShown && ui.enterUI.IsShown && !ui.enterTimerUI.IsShown);
            MoveTo(Player, Vector3.zero);
            Assert.Null(ui.AttachedMission);
            Assert.False(ui.enterDialog.IsShown);

            MoveTo(Player, mission.transform.position);
            // The first press only opens the tutorial and records it as seen in prefs; the mission
            // starts after the tutorial's button is pressed and two frames pass.
            Click(ui.enterUI, "Start");
            Assert.False(mission.Started);
            Assert.True(mission.firstTimeTutorial.gameObject.activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("victim_tutorial"));
            mission.firstTimeTutorial.GetComponentInChildren<Button>().onClick.Invoke();
            Host.Step(2);

            Assert.True(mission.Started);
            Assert.True(ui.mainUI.IsShown && !ui.enterDialog.IsShown && banditCar.activeSelf && !mission.firstTimeTutorial.gameObject.activeSelf);
            // While the mission runs, the sun is disabled with its forward vector pointing
            // straight up, compared to three decimal places; it is enabled again once the mission
            // fails.
            Assert.Equal(1f, sun.transform.forward.y, 3);
            Assert.False(sun.enabled);
            Assert.Equal("Player", PhotonNetwork.player.CustomProperties["nickname"]);
            // Starting the victim mission marks the girl mission finished and hides its start
            // trigger, and the exit below restores both; the ATM mission is left untouched.
            Assert.True(girl.Finished && !girl.startTrigger.gameObject.activeSelf);
            Assert.False(atm.Finished);

            // A 0.1 minute lock is 6 seconds, short enough to watch it expire within this test.
            mission.lockMinutesAfterComplete = 0.1f;
            Click(ui.mainUI, "Exit");
            Assert.True(mission.Finished && !mission.Success && !mission.Available);
            Assert.True(ui.failUI.IsShown && !ui.mainUI.IsShown && !ui.finishUI.IsShown && !banditCar.activeSelf);
            Assert.True(sun.enabled);
            // The failure time is saved as a tick count, asserted to fall within the last minute
            // of game time.
            Assert.InRange(ExtendedPrefs.GetLong("victim_finished"), GameTimer.Now - TimeSpan.TicksPerMinute, GameTimer.Now);
            Assert.True(!girl.Finished && girl.startTrigger.gameObject.activeSelf);

            Host.Step(2);
            Assert.True(ui.enterDialog.IsShown && ui.enterTimerUI.IsShown && !ui.enterUI.IsShown);
            // With a 6 second lock and about 0.6 s gone, the countdown reads 0:05.
            Host.Run(0.6f);
            Assert.Equal("0:05", ui.lockTimerText.text);
            // TicksPerMinute / 10 is 6 seconds of ticks, so moving the finish time back by that
            // amount puts the end of the lock in the past; the 6 s run then lets the mission
            // become available and swap the timer for the start button.
            mission.LastFinishedDate -= TimeSpan.TicksPerMinute / 10;
            Host.Run(6f);
            Assert.True(mission.Available && !mission.Finished && !mission.Started);
            Assert.True(ui.enterUI.IsShown && !ui.enterTimerUI.IsShown);
            // Exactly one start and one failed end were raised, so neither the tutorial detour nor
            // the lock expiry produced extra events.
            Assert.Equal(new[] { "start victim", "end victim False" }, log);
            GlobalEvents.onMissionStart -= started;
            GlobalEvents.onMissionEnd -= ended;
        }

        /// <summary>
        /// With a charity bonus of 20 the shown ATM reward falls in 110 to 129, and pressing Start
        /// pays exactly that amount at once and closes the mission.
        /// </summary>
        [Fact]
        public void J23_AtmCash()
        {
            GameState.CharityBonus = 20;
            Load(Scenes.CityScene);
            var atm = Find<Bankomat>();
            var money = Find<PlayerMoney>();
            MoveTo(Player, atm.transform.position);
            int reward = int.Parse(atm.ui.reward.text);
            Assert.InRange(reward, 110, 129);

            Click(atm.ui.enterUI, "Start");
            Assert.Equal(reward, money.Money);
            Assert.Equal(reward.ToString(), atm.ui.finalReward.text);
            Assert.True(atm.ui.finishUI.IsShown && !atm.Available);
        }

        [Fact]
        public void J24_HomelessGuy()
        {
            // Robbing the hat: hitting the homeless man reveals the hat's interaction thumb and
            // makes the hat a camera target; taking it pays 500, resets the charity bonus to zero
            // and fails the mission.
            GameState.CharityBonus = 50;
            Load(Scenes.CityScene);
            var mission = Find<HomelessGuyMission>();
            var hat = mission.hat.GetComponentInChildren<InteractiveThumb>(true);
            mission.GetComponentInChildren<Homeless>().Hit(null, Player.gameObject);
            Assert.True(hat.gameObject.activeSelf && mission.hat.GetComponent<CameraTarget>());
            hat.OnInteract();
            Assert.Equal(500, Find<PlayerMoney>().Money);
            Assert.Equal(0f, GameState.CharityBonus);
            Assert.True(!hat.gameObject.activeSelf && mission.ui.failUI.IsShown && !mission.Available);

            // Second run from a clean save: donating the shown 100 needs enough money, so the
            // first Start with an empty wallet leaves the mission open.
            PlayerPrefs.DeleteAll();
            GameState.CharityBonus = 195;
            Load(Scenes.CityScene);
            mission = Find<HomelessGuyMission>();
            hat = mission.hat.GetComponentInChildren<InteractiveThumb>(true);
            var money = Find<PlayerMoney>();
            MoveTo(Player, mission.transform.position);
            Assert.Equal("100", mission.ui.reward.text);
            Click(mission.ui.enterUI, "Start");
            Assert.False(mission.Finished);
            money.AddMoney(150);
            Click(mission.ui.enterUI, "Start");
            // 150 minus the 100 donated leaves 50; the bonus ends at 200 rather than 195 plus 100.
            Assert.Equal(50, money.Money);
            Assert.Equal(200f, GameState.CharityBonus);
            Assert.True(mission.ui.finishUI.IsShown);
            // After a donation, hitting the man no longer reveals the hat.
            mission.GetComponentInChildren<Homeless>().Hit(null, Player.gameObject);
            Assert.False(hat.gameObject.activeSelf);
        }

        /// <summary>
        /// Drives the girl taxi: the horn at the start trigger begins the ride, the girl walks to
        /// the car and takes its seat, and the ride pays only once the car stands still inside the
        /// end trigger.
        /// </summary>
        [Fact]
        public void J25_GirlTaxi()
        {
            Load(Scenes.CityScene);
            var mission = Find<GirlMission>();
            var car = Game.CurrentCar;
            var girl = mission.girlStart.GetComponentInChildren<MissionHuman>();
            int arrivals = 0;
            girl.onReachDestination += h => arrivals++;
            GlobalEvents.OnPlayerInCarStateChanged(true, car.enterExit);
            MoveTo(car.controller, mission.startTrigger.position);
            Assert.Equal("200", mission.ui.reward.text);
            Game.OnHornEnabled(true);
            Assert.True(mission.Started);
            Host.Step();
            // The girl is sent straight to the car's position; three seconds later she must have
            // arrived once, be parented to the seat and play animator stage 2.
            girl.MoveTo(car.controller.transform.position);

            Host.Run(3f);
            Assert.Equal(1, arrivals);
            Assert.Same(car.controller.GetComponentInChildren<GirlSitPlace>().transform, girl.transform.parent);
            Assert.Equal(2, girl.GetComponent<Animator>().GetInteger("stage"));
            Assert.True(mission.endTrigger.GetComponent<CameraTarget>());

            // Arriving at 10 m/s does not finish the ride; once the velocity is zeroed and two
            // frames pass, it succeeds and pays 200.
            var body = car.controller.GetComponent<Rigidbody>();
            body.velocity = car.controller.transform.forward * 10;
            MoveTo(car.controller, mission.endTrigger.position);
            Assert.False(mission.Finished);
            body.velocity = Vector3.zero;
            Host.Step(2);
            Assert.True(mission.Finished && mission.Success);
            Assert.Equal(200, Find<PlayerMoney>().Money);
            Assert.True(mission.ui.finishUI.IsShown);
            Assert.Same(mission.girlEnd, girl.transform.parent);

            // Exited while the girl walks to the car: she stays at the end and takes no seat.
            PlayerPrefs.DeleteAll();
            Load(Scenes.CityScene);
            mission = Find<GirlMission>();
            girl = mission.girlStart.GetComponentInChildren<MissionHuman>();
            MoveTo(Game.CurrentCar.controller, mission.startTrigger.position);
            // Here the horn is triggered on the mission directly instead of through the game's
            // horn event.
            mission.OnHorn();
            Host.Step();
            mission.ui.OnExitMission();
            Host.Run(3f);
            Assert.Equal(mission.girlEnd.position, girl.transform.position);
        }

        /// <summary>
        /// Plays the victim mission three times with the tutorial already marked seen: rescuing the
        /// victim to the airport, handing the body to the huckster via the trunk, and abandoning
        /// the mission.
        /// </summary>
        [Fact]
        public void J26_VictimMission()
        {
            PlayerPrefs.SetInt("victim_tutorial", 1);
            Load(Scenes.CityScene);
            var mission = Find<VictimMission>();
            var car = Game.CurrentCar;
            var money = Find<PlayerMoney>();
            // The obstacle is added only so the third round can check that the mission disables it
            // once a bandit is hit.
            var obstacle = mission.victim.gameObject.AddComponent<UnityEngine.AI.NavMeshObstacle>();
            GlobalEvents.OnPlayerInCarStateChanged(true, car.enterExit);
            // With no lock, the mission can be restarted after the one-second runs between rounds.
            mission.lockMinutesAfterComplete = 0;
            MoveTo(car.controller, mission.transform.position);
            Click(mission.ui.enterUI, "Start");
            // Before the victim or the bandits are dealt with, neither end trigger completes the
            // mission.
            MoveTo(car.controller, mission.airportEndTrigger.position);
            Assert.False(mission.Finished);

            MoveTo(car.controller, mission.victim.transform.position + new Vector3(-4, 0, 0));
            // Hitting a bandit picks the rescue branch; the victim then boards the car, and only
            // the airport trigger finishes the mission, paying 1000.
            mission.bandits[0].Hit(null, Player.gameObject);
            Assert.Equal(VictimMission.MissionState.HELP_VICTIM, mission.stage);
            Host.Run(3f);
            Assert.Same(car.controller.GetComponentInChildren<GirlSitPlace>().transform, mission.victim.transform.parent);
            MoveTo(car.controller, mission.hucksterEndTrigger.position);
            Assert.False(mission.Finished);
            MoveTo(car.controller, mission.airportEndTrigger.position);
            Assert.True(mission.Finished && mission.Success);
            Assert.Equal(1000, money.Money);

            Host.Run(1f);
            MoveTo(car.controller, mission.transform.position);
            Click(mission.ui.enterUI, "Start");
            MoveTo(car.controller, mission.hucksterEndTrigger.position);
            Assert.False(mission.Finished);
            MoveTo(car.controller, mission.victim.transform.position + new Vector3(-4, 0, 0));
            // Hitting the victim instead picks the mafia branch: the body can be loaded only after
            // the trunk is open, and only the huckster trigger finishes the mission. That adds 500
            // for a total of 1500 and removes the body from the trunk.
            mission.victim.Hit(null, Player.gameObject);
            Assert.Equal(VictimMission.MissionState.HELP_MAFIA, mission.stage);
            var thumb = mission.victim.GetComponentInChildren<InteractiveThumb>();
            thumb.OnInteract();
            Assert.False(mission.deadVictim.gameObject.activeSelf);
            car.behaviour.Get(CarPartType.TRUNK).GetComponent<InteractiveCarPart>().Interact();
            Host.Run(1f);
            thumb.OnInteract();
            Assert.True(mission.deadVictim.gameObject.activeSelf && mission.deadVictim.GetComponentInParent<TrunkItem>());
            MoveTo(car.controller, mission.airportEndTrigger.position);
            Assert.False(mission.Finished);
            MoveTo(car.controller, mission.hucksterEndTrigger.position);
            Assert.True(mission.Finished && mission.Success);
            Assert.Equal(1500, money.Money);
            Assert.False(mission.deadVictim.GetComponentInParent<TrunkItem>());

            Host.Run(1f);
            MoveTo(car.controller, mission.transform.position);
            Click(mission.ui.enterUI, "Start");
            // Third round: exiting after a bandit hit fails the mission and pays nothing.
            mission.bandits[0].Hit(null, Player.gameObject);
            Assert.False(obstacle.enabled);
            Click(mission.ui.mainUI, "Exit");
            Assert.True(mission.Finished && !mission.Success);
            Assert.Equal(1500, money.Money);
        }
    }
}
