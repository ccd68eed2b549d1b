/*
 * Sets up the city side of several missions: Register10 gives the girl prefab path a builder,
 * CarParts10 adds a seat point to a car, and CityParts10 lays out the mission manager, an ATM, a
 * homeless guy, a girl taxi run and a victim run on one shared canvas. The taxi mission loads the
 * girl by the path Register10 registers, so registration comes first.
 */
using UnityEngine;

namespace GameHost
{
    // The city and car parts of jobs J22–J26: the mission manager, the ATM, the homeless guy, the girl taxi and the victim.
    public static partial class Scenes
    {
        /// <summary>
        /// Resource path used both to register the girl builder and to load her into the taxi
        /// mission.
        /// </summary>
        public const string GirlPrefab = "Missions/Girl";

        static void Register10()
        {
            // The builder fills the given root with a walkable MissionHuman, an Animator and a box
            // collider 0.5 wide, 1.7 tall and 0.5 deep.
            Host.RegisterPrefab(GirlPrefab, root =>
            {
                var girl = root.AddComponent<MissionHuman>();
                girl.walkable = true;
                root.AddComponent<Animator>();
                root.AddComponent<BoxCollider>().size = new Vector3(0.5f, 1.7f, 0.5f);
            });
        }

        static void CarParts10(GameObject car)
        {
            // The seat sits 0.4 to the right, 0.6 up and 0.2 forward of the car's origin.
            Add<GirlSitPlace>("GirlSitPlace", car).transform.localPosition = new Vector3(0.4f, 0.6f, 0.2f);
        }

        static void CityParts10()
        {
            Add<MissionManager>("MissionManager");
            var canvas = Add<Canvas>("MissionCanvas").gameObject;
            // One bit per layer (1 << n sets bit n), so start triggers built with this mask react
            // to the player on foot and to a car.
            int walker = 1 << PlayerLayer | 1 << CarLayer;

            var atm = Add<Bankomat>("Bankomat");
            atm.transform.position = new Vector3(-100, 0, 0);
            atm.type = Mission.Type.INSTANT;
            atm.missionID = "bankomat";
            // The ATM is an instant mission whose lockMinutesAfterComplete is 60.
            atm.lockMinutesAfterComplete = 60;
            atm.ui = MissionUIOf<MissionUI>("BankomatUI", canvas);
            MissionTriggerOf("Start", atm.gameObject, MissionTrigger.Type.START, Vector3.zero, walker);
            // The cash sign points back to the ATM through owner and uses DISABLE_OWNED, the
            // opposite setting to the bandit car's ENABLE_OWNED further down.
            var sign = Add<MissionObject>("CashSign", atm.gameObject);
            sign.owner = atm;
            sign.type = MissionObject.MissionObjectType.DISABLE_OWNED;

            var homelessRoot = Go("HomelessGuy");
            homelessRoot.transform.position = new Vector3(-100, 0, 20);
            HumanOf10<Homeless>("Guy", homelessRoot, new Vector3(0, 0, 2));
            var homeless = homelessRoot.AddComponent<HomelessGuyMission>();
            homeless.type = Mission.Type.INSTANT;
            homeless.missionID = "homeless";
            homeless.hatTargetTextId = "target_hat";
            homeless.ui = MissionUIOf<HomelessGuyUI>("HomelessGuyUI", canvas);
            MissionTriggerOf("Start", homeless.gameObject, MissionTrigger.Type.START, Vector3.zero, walker);
            homeless.hat = PointOf("Hat", homeless.gameObject, new Vector3(0.6f, 0, 2));
            // Tapping the hat's thumb calls OnHatInteracted on the mission; the hat point is 0.6
            // to the side of the guy, who stands two units ahead of the root.
            ThumbOf<InteractiveButtonThumb>("HatThumb", homeless.hat.gameObject, new Vector3(0, 0.3f, 0)).onClick.AddListener(homeless.OnHatInteracted);

            var girl = Add<GirlMission>("GirlMission");
            girl.transform.position = new Vector3(-150, 0, 0);
            girl.type = Mission.Type.SIDE;
            girl.missionID = "girl";
            girl.destinationTargetTextId = "target_destination";
            girl.carLayer = 1 << CarLayer;
            // Loaded by the path Register10 registers a builder for.
            girl.girlPrefabs = new[] { Resources.Load<GameObject>(GirlPrefab) };
            girl.ui = MissionUIOf<MissionUI>("GirlMissionUI", canvas);
            // The taxi run starts at an ACTIVATOR trigger and ends at a FINISH trigger 2000 units
            // along z, both masked to cars only; the girl's start and end points stand 5 units to
            // the side of each.
            girl.startTrigger = MissionTriggerOf("Activator", girl.gameObject, MissionTrigger.Type.ACTIVATOR, Vector3.zero, 1 << CarLayer).transform;
            girl.startTrigger.gameObject.AddComponent<MeshRenderer>();
            girl.endTrigger = MissionTriggerOf("End", girl.gameObject, MissionTrigger.Type.FINISH, new Vector3(0, 0, 2000), 1 << CarLayer).transform;
            girl.endTrigger.gameObject.AddComponent<MeshRenderer>();
            girl.girlStart = PointOf("GirlStart", girl.gameObject, new Vector3(5, 0, 0));
            girl.girlEnd = PointOf("GirlEnd", girl.gameObject, new Vector3(5, 0, 2000));

            var victim = Add<VictimMission>("VictimMission");
            victim.transform.position = new Vector3(-200, 0, 0);
            victim.type = Mission.Type.SIDE;
            victim.missionID = "victim";
            // The victim run sets its day time to NIGHT and has two FINISH triggers, the airport
            // at z 600 and the huckster 100 units to its left, so it can end at either.
            victim.applyDayTime = true;
            victim.dayTime = Mission.DayTime.NIGHT;
            victim.titleTextId = "popup_trunk_title";
            victim.messageTrunkClosedId = "popup_trunk_closed";
            victim.messageTrunkFullId = "popup_trunk_full";
            victim.objectTargetTextId = "target_object";
            victim.destinationTargetTextId = "target_destination";
            victim.ui = MissionUIOf<MissionUI>("VictimMissionUI", canvas);
            // The first-time tutorial lives under the mission UI, and its Go button only hides it
            // again.
            victim.firstTimeTutorial = Add<RectTransform>("Tutorial", victim.ui.gameObject);
            ButtonOf("Go", victim.firstTimeTutorial.gameObject).onClick.AddListener(() => victim.firstTimeTutorial.gameObject.SetActive(false));
            MissionTriggerOf("Start", victim.gameObject, MissionTrigger.Type.START, Vector3.zero, walker);
            victim.airportEndTrigger = MissionTriggerOf("Airport", victim.gameObject, MissionTrigger.Type.FINISH, new Vector3(0, 0, 600), 1 << CarLayer).transform;
            victim.hucksterEndTrigger = MissionTriggerOf("Huckster", victim.gameObject, MissionTrigger.Type.FINISH, new Vector3(-100, 0, 600), 1 << CarLayer).transform;
            victim.victim = HumanOf10<MissionHuman>("Victim", victim.gameObject, new Vector3(5, 0, 5));
            victim.victim.walkable = true;
            ThumbOf<InteractiveButtonThumb>("Thumb", victim.victim.gameObject, new Vector3(0, 1, 0)).onClick.AddListener(victim.OnVictimCaptured);
            victim.deadVictim = PointOf("DeadVictim", victim.gameObject, new Vector3(5, 0, 5));
            // Two bandits flank the victim's spot at x 4 and 6, two units further along z; the
            // dead victim point shares the victim's own spot.
            victim.bandits = new[] { HumanOf10<MissionHuman>("Bandit0", victim.gameObject, new Vector3(4, 0, 7)), HumanOf10<MissionHuman>("Bandit1", victim.gameObject, new Vector3(6, 0, 7)) };
            var banditCar = Add<MissionObject>("BanditCar", victim.gameObject);
            banditCar.transform.localPosition = new Vector3(5, 0, 10);
            banditCar.owner = victim;
            banditCar.type = MissionObject.MissionObjectType.ENABLE_OWNED;
        }

        /// <summary>
        /// Adds T on a new child at the given local position with an Animator and a 0.6 by 1.8 by
        /// 0.6 box, returning T so callers set its fields.
        /// </summary>
        static T HumanOf10<T>(string name, GameObject parent, Vector3 position) where T : Component
        {
            var human = Add<T>(name, parent);
            human.transform.localPosition = position;
            human.gameObject.AddComponent<Animator>();
            human.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.6f, 1.8f, 0.6f);
            return human;
        }
    }
}
