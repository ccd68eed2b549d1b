/*
 * Adds trunk slots and a trailer hitch to a car, then builds five missions that share one timer UI
 * and a single-player race with its own race UI. MissionOf11 is the common path: it places each
 * mission at its own x, sets IDs and UI, and adds a START trigger and then, except for races, a
 * FINISH trigger. EndOf11 and the cargo setup take the second trigger found under the mission as
 * its end, so they depend on that order.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameHost
{
    // J27–J30: trunk cargo and wheels, jewelry robbery, trailer and ATM theft, single-player race.
    public static partial class Scenes
    {
        static void CarParts11(GameObject car)
        {
            var trunk = Add<TrunkController>("TrunkCargo", car);
            trunk.transform.localPosition = new Vector3(0, 0.8f, -1.8f);
            for (int i = 0; i < 4; i++)
                Add<TrunkItem>("Slot" + i, trunk.gameObject).transform.localPosition = new Vector3(i * 0.4f - 0.6f, 0, 0);
            var hitch = car.AddComponent<TrailerConnection>();
            // The trailer anchor sits 3.5 units behind the car's origin.
            hitch.anchor = PointOf("TrailerAnchor", car, new Vector3(0, 0, -3.5f));
        }

        static void CityParts11()
        {
            var canvas = Add<Canvas>("MissionCanvas11").gameObject;
            // Every mission below except the race shares this one UI, so they share its timer too.
            var ui = MissionUIOf<MissionUI>("MissionUI11", canvas);
            ui.timerUI = Group("TimerUI", ui.mainUI.gameObject);
            ui.timer = Label("Timer", ui.timerUI.gameObject);

            var cargo = MissionOf11<ObjectTransportationMission>("TrunkCargo", "trunk_cargo", 1100, ui);
            for (int i = 0; i < 3; i++)
                Transportable11("Box" + i, cargo.gameObject, new Vector3(10 + i, 0, 0));

            var wheels = MissionOf11<StealingWheelsMission>("StealingWheels", "stealing_wheels", 1150, ui);
            wheels.startTimerAtStart = false;
            wheels.missionTime = 30;
            wheels.car = Go("ParkedCar", wheels.gameObject);
            wheels.car.transform.localPosition = new Vector3(10, 0, 0);
            SoundOf(Add<AlarmSystem>("Alarm", wheels.car).gameObject, "Audio/Alarm", true);
            for (int i = 0; i < 4; i++)
                Transportable11("Wheel" + i, wheels.car, WheelPlace(i));

            var jewelry = MissionOf11<JewelryStoreRobbery>("JewelryStore", "jewelry_store", 1200, ui);
            jewelry.startTimerAtStart = false;
            jewelry.applyTargetsAtStart = false;
            // Two cases of two jewels each give four collectable jewels, each worth
            // rewardPerObject.
            jewelry.rewardPerObject = 1000;
            jewelry.objectTargetTextId = "target_jewel";
            jewelry.smashTargetTextId = "target_smash";
            jewelry.helpMessageTextId = "mission_jewelry_help";
            var store = Go("Store", jewelry.gameObject);
            store.transform.localPosition = new Vector3(10, 0, 0);
            jewelry.jewelryStore = store.transform;
            SoundOf(Add<AlarmSystem>("Alarm", store).gameObject, "Audio/Alarm", true);
            jewelry.mainGlass = Add<Brokable>("MainGlass", store);
            // The front glass box is centred one unit up, 3 wide, 2 tall and 0.1 thick.
            BoxOf(jewelry.mainGlass.gameObject, Vector3.up, new Vector3(3, 2, 0.1f));
            for (int i = 0; i < 3; i++)
                Add<BrokenFragment>("Shard" + i, jewelry.mainGlass.gameObject).transform.localPosition = new Vector3(i - 1, 1, 0);
            jewelry.bagTransform = Go("Bag", store, false).transform;
            for (int c = 0; c < 2; c++)
            {
                // Each case pairs a breakable glass and a jewel group at the same local spot, x 0
                // then x 2, and the glass holds the group through its group field.
                var glass = Add<BrokableGlassGroup>("CaseGlass" + c, store);
                glass.transform.localPosition = new Vector3(c * 2, 0, 3);
                BoxOf(glass.gameObject, new Vector3(0, 0.5f, 0), new Vector3(1, 1, 0.6f));
                glass.group = Add<TransportableObjectsGroup>("Case" + c, store);
                glass.group.transform.localPosition = glass.transform.localPosition;
                glass.group.objects = new[] { Transportable11("Jewel0", glass.group.gameObject, Vector3.zero), Transportable11("Jewel1", glass.group.gameObject, Vector3.right * 0.5f) };
            }

            var delivery = MissionOf11<TrailerTransportation>("TrailerDelivery", "trailer_delivery", 1250, ui);
            delivery.trailer = Trailer11(delivery.gameObject);
            // EndOf11 returns the FINISH trigger MissionOf11 made, used as the trailer's
            // destination.
            delivery.endTrigger = EndOf11(delivery);
            delivery.trailerTargetTextId = "target_trailer";
            delivery.destinationTargetTextId = "target_destination";

            var atm = MissionOf11<StealingATM>("AtmTheft", "atm_theft", 1300, ui);
            atm.startTimerAtStart = false;
            atm.missionTime = 30;
            atm.trailer = Trailer11(atm.gameObject);
            atm.endTrigger = EndOf11(atm);
            atm.stealedAtmContainer = PointOf("AtmPlace", atm.trailer.gameObject, new Vector3(0, 0.5f, -1.5f));
            atm.atm = Add<InteractiveObject>("ATM", atm.gameObject);
            atm.atm.transform.localPosition = new Vector3(10, 0, 20);
            Thumb11Of<InteractiveButtonThumb>(atm.atm.gameObject, atm.atm);
            atm.atmTargetTextId = "target_atm";
            atm.trailerTargetTextId = "target_trailer";
            atm.destinationTargetTextId = "target_destination";

            BuildRace11(canvas);
        }

        static void BuildRace11(GameObject canvas)
        {
            var ui = MissionUIOf<RaceUI>("RaceUI11", canvas);
            ui.countdownUI = Group("Countdown", ui.gameObject);
            ui.countdownText = Label("CountdownText", ui.countdownUI.gameObject);
            ui.gameUI = Group("GameUI", ui.gameObject);
            ui.timer = Label("Timer", ui.gameUI.gameObject);
            RaceLabels(ui, ui.gameUI.gameObject, 3, true);

            var race = MissionOf11<SinglePlayerRace>("Race", "city_race", 1400, ui);
            race.laps = 1;
            race.reward = 800;
            // Both the finish and the fail screens leave the race through OnRaceExit.
            ButtonOf("Exit", ui.finishUI.gameObject).onClick.AddListener(race.OnRaceExit);
            ButtonOf("Exit", ui.failUI.gameObject).onClick.AddListener(race.OnRaceExit);
            var spawn = Add<SpawnPoints>("Spawn", race.gameObject);
            for (int i = 0; i < 3; i++)
                spawn.points.Add(PointOf("Point" + i, spawn.gameObject, new Vector3(i * 4 - 4, 0, -10)));
            var path = Add<RCC_AIWaypointsContainer>("Waypoints", race.gameObject);
            // The corners close a loop back to the origin: (0,40), (40,40), (40,20), (0,0) in x
            // and z. Each gets an AI waypoint and a race checkpoint at the same spot, in this
            // order.
            var corners = new[] { new Vector3(0, 0, 40), new Vector3(40, 0, 40), new Vector3(40, 0, 20), Vector3.zero };
            foreach (var corner in corners)
            {
                path.waypoints.Add(PointOf("Waypoint", path.gameObject, corner));
                RaceWaypointOf("Checkpoint", race.gameObject, corner);
            }
        }

        /// <summary>
        /// Adds the lap and time labels under gameUI and the place label under place, then the
        /// player rows; the single-player race passes gameUI as place and the online race its
        /// finishUI.
        /// </summary>
        static void RaceLabels(RaceUI ui, GameObject place, int players, bool playersActive)
        {
            var game = ui.gameUI.gameObject;
            ui.timerMillsText = Label("TimerMills", game);
            ui.bestLapText = Label("BestLap", game);
            ui.bestLapMillsText = Label("BestLapMills", game);
            ui.lapText = Label("Lap", game);
            ui.placeText = Label("Place", place);
            PlayerRows(game, players, playersActive);
        }

        /// <summary>
        /// Places a race checkpoint at the given local spot with arrow and finish images and a 12
        /// by 4 by 2 box around it.
        /// </summary>
        static RaceWaypoint RaceWaypointOf(string name, GameObject parent, Vector3 position)
        {
            var waypoint = Add<RaceWaypoint>(name, parent, false);
            waypoint.transform.localPosition = position;
            waypoint.arrow = Add<Image>("Arrow", waypoint.gameObject);
            waypoint.finish = Add<Image>("Finish", waypoint.gameObject);
            BoxOf(waypoint.gameObject, Vector3.zero, new Vector3(12, 4, 2), true);
            return waypoint;
        }

        /// <summary>
        /// Missions here sit at x 1100 to 1300 in steps of 50 and the race at 1400; missionName is
        /// the same string as the object's name.
        /// </summary>
        static T MissionOf11<T>(string name, string id, float x, MissionUI ui) where T : Mission
        {
            var mission = Add<T>(name);
            mission.transform.position = new Vector3(x, 0, 0);
            mission.missionID = id;
            mission.missionName = name;
            mission.ui = ui;
            int mask = (1 << CarLayer) | (1 << PlayerLayer);
            MissionTriggerOf("StartTrigger", mission.gameObject, MissionTrigger.Type.START, Vector3.zero, mask);
            // Races get no FINISH trigger, and EndOf11 is not called for them.
            if (!(mission is BaseRace))
                MissionTriggerOf("FinishTrigger", mission.gameObject, MissionTrigger.Type.FINISH, new Vector3(0, 0, 100), mask);
            var cargo = mission as ObjectTransportationMission;
            // Unity objects convert to bool, false when the as-cast gave null, so only transport
            // missions take this branch.
            if (cargo)
            {
                cargo.endTrigger = EndOf11(mission);
                cargo.titleTextId = "popup_trunk_title";
                cargo.messageTrunkClosedId = "popup_trunk_closed";
                cargo.messageTrunkFullId = "popup_trunk_full";
                cargo.objectTargetTextId = "target_object";
                cargo.destinationTargetTextId = "target_destination";
            }
            return mission;
        }

        static Transform EndOf11(Mission mission)
        {
            // Index 1 is the second MissionTrigger under the mission; for missions from
            // MissionOf11 that is the FINISH trigger made after START, so an extra trigger added
            // before it would change the pick.
            return mission.GetComponentsInChildren<MissionTrigger>()[1].transform;
        }

        /// <summary>
        /// Each transportable gets a Model child and a button thumb bound to itself, and is
        /// returned so it can join a group.
        /// </summary>
        static TransportableObject Transportable11(string name, GameObject parent, Vector3 position)
        {
            var item = Add<TransportableObject>(name, parent);
            item.transform.localPosition = position;
            item.model = Go("Model", item.gameObject).transform;
            Thumb11Of<InteractiveButtonThumb>(item.gameObject, item);
            return item;
        }

        static T Thumb11Of<T>(GameObject parent, InteractiveObject attached) where T : InteractiveThumb
        {
            var thumb = ThumbOf<T>("Thumb", parent, Vector3.zero);
            thumb.prefab = Resources.Load<GameObject>(ButtonThumbPrefab);
            thumb.attachedObject = attached;
            return thumb;
        }

        /// <summary>
        /// The trailer sits ten units along x from the mission, weighs 600, has a box centred 1.5
        /// back and two wheels at x -0.9 and 0.9, two units back.
        /// </summary>
        static Trailer Trailer11(GameObject mission)
        {
            var go = Go("Trailer", mission);
            go.transform.localPosition = new Vector3(10, 0, 0);
            go.AddComponent<Rigidbody>().mass = 600;
            go.AddComponent<ConfigurableJoint>();
            BoxOf(go, new Vector3(0, 0.75f, -1.5f), new Vector3(2, 1.5f, 3));
            var trailer = go.AddComponent<Trailer>();
            trailer.COM = Go("COM", go).transform;
            Add<RCC_WheelCollider>("WheelL", go).transform.localPosition = new Vector3(-0.9f, 0.35f, -2);
            Add<RCC_WheelCollider>("WheelR", go).transform.localPosition = new Vector3(0.9f, 0.35f, -2);
            // The hitch thumb has no attached object; it reacts to cars through carLayer and shows
            // the trailer popups.
            var hitch = Thumb11Of<TrailerInteractiveThumb>(go, null);
            hitch.transform.localPosition = new Vector3(0, 1, 0.5f);
            hitch.carLayer = 1 << CarLayer;
            hitch.popupTitleTextId = "popup_trailer_title";
            hitch.noCarsNearMessageTextId = "popup_trailer_no_car";
            return trailer;
        }
    }
}
