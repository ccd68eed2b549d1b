/*
 * Covers the trunk, trailer and race missions in the city: carrying boxes and stolen wheels in the
 * trunk, robbing a jewelry store, towing a trailer and a stolen ATM, and a single-player race
 * against AI cars. Missions are looked up by missionID, started by walking or driving onto them,
 * and completed by moving the current car into their end trigger. The private helpers at the
 * bottom wrap those repeated steps. Some tests run two missions in sequence, so the second
 * inherits the money, trunk and car state left by the first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class Jobs11 : GameTest
    {
        /// <summary>
        /// Loads two boxes into the trunk and delivers them, then steals a wheel and lets the timer
        /// run out.
        /// </summary>
        [Fact]
        public void J27_TransportObjectsInTheTrunkStealWheels()
        {
            LoadCity();
            var money = Find<PlayerMoney>();
            var cargo = Mission<ObjectTransportationMission>("trunk_cargo");
            var boxes = cargo.GetComponentsInChildren<TransportableObject>();
            StartAt(cargo, Player);

            // With the trunk shut, interacting shows a popup and captures nothing.
            boxes[0].Interact();
            Assert.Equal("Open the trunk first.", PopupText());
            Assert.Equal(0, cargo.CapturedObjects);

            OpenTrunk();
            boxes[0].Interact();
            boxes[1].Interact();
            var trunk = CurrentCar.GetComponentInChildren<TrunkController>();
            Assert.Equal(2, cargo.CapturedObjects);
            // Each captured box moves its model under a trunk slot and hides the box object
            // itself; the delivery below empties every slot and puts the models back.
            Assert.Same(trunk.Items[1].transform, boxes[1].model.parent);
            Assert.False(boxes[1].gameObject.activeSelf);

            Drive(cargo.endTrigger);
            Assert.True(cargo.Success);
            // Pays rewardPerObject for each of the two boxes.
            Assert.Equal(2 * cargo.rewardPerObject, money.Money);
            Assert.True(trunk.Items.All(i => i.Empty));
            Assert.Same(boxes[1].transform, boxes[1].model.parent);
            Assert.True(boxes[1].gameObject.activeSelf);

            var wheels = Mission<StealingWheelsMission>("stealing_wheels");
            var wheel = wheels.GetComponentsInChildren<TransportableObject>()[0];
            var alarm = wheels.GetComponentInChildren<AlarmSystem>();
            var siren = alarm.GetComponent<AudioSource>();
            // Before the mission starts, the wheel cannot be taken.
            wheel.Interact();
            Assert.False(wheels.IsTimerActive);

            StartAt(wheels, CurrentCar);
            Assert.False(alarm.IsOn || wheels.IsTimerActive);
            wheel.Interact();
            // Taking the wheel turns the alarm on and starts the timer; the siren is playing one
            // frame later, and the wheel takes slot 0 because the delivery emptied the trunk.
            Assert.True(alarm.IsOn && wheels.IsTimerActive);
            Host.Step();
            Assert.True(siren.isPlaying);
            Assert.Same(trunk.Items[0].transform, wheel.model.parent);

            // Letting the timer run past missionTime fails the mission, silences the alarm, pays
            // nothing more and returns the wheel model.
            Host.Run(wheels.missionTime + 1);
            Assert.True(wheels.Finished);
            Assert.False(wheels.Success || alarm.IsOn || siren.isPlaying);
            Assert.Equal(2 * cargo.rewardPerObject, money.Money);
            Assert.Same(wheel.transform, wheel.model.parent);
        }

        /// <summary>
        /// Robs the jewelry store by punching the display glass, loading the two items into a bag
        /// in the trunk and driving to the end trigger.
        /// </summary>
        [Fact]
        public void J28_JewelryStoreRobbery()
        {
            LoadCity();
            var robbery = Mission<JewelryStoreRobbery>("jewelry_store");
            var alarm = robbery.jewelryStore.GetComponentInChildren<AlarmSystem>();
            var glass = robbery.GetComponentsInChildren<BrokableGlassGroup>()[0];
            var thumbs = glass.group.objects.Select(o => o.GetComponentInChildren<InteractiveThumb>(true)).ToArray();
            var shards = robbery.jewelryStore.GetComponentsInChildren<BrokenFragment>(true);
            StartAt(robbery, Player);
            Assert.False(robbery.IsTimerActive || thumbs[0].gameObject.activeSelf);

            Named<Button>("Fists").onClick.Invoke();
            // Breaking the main glass raises the alarm, starts the timer and shows every shard;
            // the item thumbs appear only after the group's glass is broken too.
            Punch(robbery.mainGlass.transform);
            Assert.True(alarm.IsOn && robbery.IsTimerActive);
            Assert.All(shards, s => Assert.True(s.gameObject.activeInHierarchy));
            Punch(glass.transform);
            Assert.True(thumbs.All(t => t.gameObject.activeSelf));

            OpenTrunk();
            foreach (var thumb in thumbs)
                thumb.OnInteract();
            Assert.Equal(2, robbery.CapturedObjects);
            // Captured items go into a bag shown inside the trunk; after delivery the bag is
            // returned under the store.
            Assert.True(robbery.bagTransform.gameObject.activeInHierarchy);
            Assert.NotNull(robbery.bagTransform.GetComponentInParent<TrunkController>());

            // Ten seconds pass before driving off and the mission still succeeds, so it has not
            // timed out by then.
            Host.Run(10);
            Drive(robbery.endTrigger);
            Assert.True(robbery.Success);
            Assert.Equal(2 * robbery.rewardPerObject, Find<PlayerMoney>().Money);
            Assert.False(alarm.IsOn);
            Assert.Same(robbery.jewelryStore, robbery.bagTransform.parent);
        }

        /// <summary>
        /// Hitches, unhitches and rehitches the delivery trailer and delivers it, then reuses the
        /// same car to tow away and steal an ATM.
        /// </summary>
        [Fact]
        public void J29_TrailerDeliveryAndAtmTheft()
        {
            LoadCity();
            var money = Find<PlayerMoney>();
            var car = CurrentCar;
            var delivery = Mission<TrailerTransportation>("trailer_delivery");
            var trailer = delivery.trailer;
            var hitch = trailer.GetComponentInChildren<TrailerInteractiveThumb>(true);
            StartAt(delivery, Player);
            MoveTo(Player, hitch.transform.position);
            // Without a car near the hitch, the interaction only shows a popup.
            hitch.OnInteract();
            Assert.Equal("No car nearby.", PopupText());
            Assert.False(trailer.IsConnected);

            var states = new List<bool>();
            trailer.onConnectionStateChanged += (t, connected) => states.Add(connected);
            // The car is placed 4 units ahead of the trailer, and 0.4 s pass before the hitch is
            // used.
            car.transform.position = trailer.transform.position + Vector3.forward * 4;
            MoveTo(Player, hitch.transform.position);
            Host.Run(0.4f);
            // Each interaction toggles the hitch. Connecting parents the trailer to the car and
            // joins it to the car's rigidbody; disconnecting clears the parent. The connection
            // event therefore reports true, false, true.
            hitch.OnInteract();
            Assert.Same(car.transform, trailer.transform.parent);
            Assert.Same(car.GetComponent<Rigidbody>(), trailer.GetComponent<ConfigurableJoint>().connectedBody);
            hitch.OnInteract();
            Assert.Null(trailer.transform.parent);
            hitch.OnInteract();
            Assert.Equal(new[] { true, false, true }, states);

            Drive(delivery.endTrigger);
            Assert.True(delivery.Success);
            Assert.Equal(delivery.reward, money.Money);
            // Delivery pays the reward, returns the trailer under the mission and releases the
            // joint.
            Assert.Same(delivery.transform, trailer.transform.parent);
            Assert.Null(trailer.GetComponent<ConfigurableJoint>().connectedBody);

            var theft = Mission<StealingATM>("atm_theft");
            var atmThumb = theft.atm.GetComponentInChildren<InteractiveThumb>(true);
            hitch = theft.trailer.GetComponentInChildren<TrailerInteractiveThumb>(true);
            // Drive left the player reported as in the car, so they are taken out before the theft
            // is started on foot.
            GlobalEvents.OnPlayerInCarStateChanged(false, Game.CurrentCar.enterExit);
            StartAt(theft, Player);
            Assert.False(atmThumb.gameObject.activeSelf);
            car.transform.position = theft.trailer.transform.position + Vector3.forward * 4;
            MoveTo(Player, hitch.transform.position);
            Host.Run(0.4f);
            hitch.OnInteract();
            // The ATM can be grabbed only once its trailer is hitched; grabbing it moves it into
            // the stolen-ATM container.
            Assert.True(atmThumb.gameObject.activeSelf);
            Host.Run(10);
            atmThumb.OnInteract();
            Assert.Same(theft.stealedAtmContainer, theft.atm.transform.parent);
            // Twelve more seconds pass without the mission ending on its own.
            Host.Run(12);
            Assert.False(theft.Finished);

            Drive(theft.endTrigger);
            Assert.True(theft.Success);
            // Money now holds both rewards, the ATM is back under its mission and the trailer is
            // unhitched.
            Assert.Equal(delivery.reward + theft.reward, money.Money);
            Assert.Same(theft.transform, theft.atm.transform.parent);
            Assert.False(theft.trailer.IsConnected);
        }

        /// <summary>
        /// Abandoning either trailer mission through the first button of its main UI fails it,
        /// hides the trailer or the ATM, and pays nothing.
        /// </summary>
        [Fact]
        public void J29_MissionsEndWithTheTrailerUnhitched()
        {
            LoadCity();
            var delivery = Mission<TrailerTransportation>("trailer_delivery");
            StartAt(delivery, Player);
            delivery.ui.mainUI.GetComponentInChildren<Button>().onClick.Invoke();
            Assert.True(delivery.Finished);
            Assert.False(delivery.trailer.gameObject.activeSelf);
            Assert.True(delivery.ui.failUI.gameObject.activeSelf);

            var theft = Mission<StealingATM>("atm_theft");
            StartAt(theft, Player);
            theft.ui.mainUI.GetComponentInChildren<Button>().onClick.Invoke();
            Assert.True(theft.Finished);
            Assert.False(theft.Success || theft.atm.gameObject.activeSelf);
            Assert.Equal(0, Find<PlayerMoney>().Money);
        }

        /// <summary>
        /// Races two AI cars over two laps, then checks that the player's own car, fuel and seat
        /// are restored.
        /// </summary>
        [Fact]
        public void J30_SinglePlayerRaceAgainstAi()
        {
            LoadCity();
            var own = CurrentCar;
            var gasoline = own.GetComponent<Gasoline>();
            // A fuel level of 0.4 lets the final check show that the race left it unchanged.
            gasoline.gasoline = 0.4f;
            GlobalEvents.OnPlayerInCarStateChanged(true, Game.CurrentCar.enterExit);
            var race = Mission<SinglePlayerRace>("city_race");
            var ui = (RaceUI)race.ui;
            // The race hides the player's car and spawns three race cars, two of them AI-driven,
            // then counts down from 3 to GO over three seconds.
            StartAt(race, own);
            Assert.Equal("3", ui.countdownText.text);
            Assert.False(own.gameObject.activeSelf);
            var cars = Object.FindObjectsOfType<RaceCar>();
            Assert.Equal(3, cars.Length);
            Assert.Equal(2, cars.Count(c => c.aiController.ControlCar));
            Host.Run(3);
            Assert.Equal("GO", ui.countdownText.text);

            Host.Run(1.1f);
            var player = race.playerCar.transform;
            var first = race.GetComponentInChildren<RCC_AIWaypointsContainer>().waypoints[0].position;
            MoveTo(player, first);
            MoveTo(player, first + new Vector3(15, 0, 0));
            Host.Run(0.3f);
            // Fifteen units past the first waypoint, every opponent row shows a distance between
            // 60 and 68 m; the trailing 'm' is trimmed before parsing.
            Assert.All(ui.GetComponentsInChildren<PlayerUI>().Where(r => r.name.text != GameState.Nickname), r => Assert.InRange(int.Parse(r.distance.text.TrimEnd('m')), 60, 68));
            // Visiting each waypoint in order twice, with three frames at each, completes both
            // laps.
            foreach (var lap in new[] { 1, 2 })
                foreach (var waypoint in race.GetComponentInChildren<RCC_AIWaypointsContainer>().waypoints)
                {
                    player.position = waypoint.position;
                    Host.Step(3);
                }
            Assert.True(race.Success);
            Assert.Equal(race.reward, Find<PlayerMoney>().Money);
            Assert.True(PlayerPrefs.GetFloat("city_race_best_time") > 0);
            Assert.Equal("1", ui.GetComponentsInChildren<PlayerUI>().Single(r => r.name.text == GameState.Nickname).number.text);
            // Times show minutes and whole seconds: 21.82 s reads 0:21 and 81.82 s reads 1:21.
            ui.OnUpdateTimer(21.82f, 81.82f);
            Assert.Equal("0:21 1:21", ui.timer.text + " " + ui.bestLapText.text);

            // Closing the finish screen returns the player to their own car, seated and with fuel
            // enabled at the same level, and removes every race car.
            ui.finishUI.GetComponentInChildren<Button>().onClick.Invoke();
            Host.Step();
            Assert.Same(own, CurrentCar);
            Assert.True(own.gameObject.activeSelf && Game.CurrentCar.enterExit.isPlayerIn && gasoline.enabled);
            Assert.Equal(0.4f, gasoline.gasoline, 2);
            Assert.Empty(Object.FindObjectsOfType<RaceCar>());
        }

        /// <summary>
        /// Returns the first mission of type T with the given ID; First throws if none exists.
        /// </summary>
        static T Mission<T>(string id) where T : Mission
        {
            return Object.FindObjectsOfType<T>().First(m => m.missionID == id);
        }

        /// <summary>
        /// Moves 30 units behind the mission first so the second move arrives at it, then presses
        /// Start and requires the mission to have begun.
        /// </summary>
        static void StartAt(Mission mission, Component who)
        {
            MoveTo(who, mission.transform.position + Vector3.back * 30);
            MoveTo(who, mission.transform.position);
            Click(mission.ui.enterUI, "Start");
            Assert.True(mission.Started);
        }

        /// <summary>
        /// Single requires exactly one open popup, and that popup's message text is returned.
        /// </summary>
        static string PopupText()
        {
            return Object.FindObjectsOfType<UIPopup>().Single(p => p.popupTransform.gameObject.activeSelf).message.text;
        }

        /// <summary>
        /// Interacts with the current car's trunk, waits a second and requires the trunk to be
        /// open.
        /// </summary>
        static void OpenTrunk()
        {
            Game.CurrentCar.behaviour.Get(CarPartType.TRUNK).GetComponent<InteractiveCarPart>().Interact();
            Host.Run(1);
            Assert.True(Game.CurrentCar.behaviour.IsCarPartOpened(CarPartType.TRUNK));
        }

        /// <summary>
        /// Stands one unit behind the target along the z axis, presses Fire and waits a second for
        /// the hit.
        /// </summary>
        static void Punch(Transform target)
        {
            MoveTo(Player, target.position + Vector3.back);
            Button(Find<WeaponUI>().ui, "Fire").onClick.Invoke();
            Host.Run(1f);
        }

        /// <summary>
        /// Marks the player as seated if needed, then moves the current car onto the target.
        /// </summary>
        static void Drive(Transform to)
        {
            if (!Game.IsPlayerInCar)
                GlobalEvents.OnPlayerInCarStateChanged(true, Game.CurrentCar.enterExit);
            MoveTo(CurrentCar, to.position);
        }
    }
}
