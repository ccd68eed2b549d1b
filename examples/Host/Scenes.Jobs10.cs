using UnityEngine;

namespace GameHost
{
    // The city and car parts of jobs J22–J26: the mission manager, the ATM, the homeless guy, the girl taxi and the victim.
    public static partial class Scenes
    {
        public const string GirlPrefab = "Missions/Girl";

        static bool girlRegistered;

        static partial void CarParts10(GameObject car, string id)
        {
            Add<GirlSitPlace>("GirlSitPlace", car).transform.localPosition = new Vector3(0.4f, 0.6f, 0.2f);
            if (car.GetComponentInChildren<TrunkController>(true))
                return;
            var trunk = Add<TrunkController>("Cargo", car);
            trunk.transform.localPosition = new Vector3(0, 0.8f, -1.8f);
            Add<TrunkItem>("Slot0", trunk.gameObject).transform.localPosition = new Vector3(-0.4f, 0, 0);
            Add<TrunkItem>("Slot1", trunk.gameObject).transform.localPosition = new Vector3(0.4f, 0, 0);
        }

        static partial void CityParts10(GameObject game, GlobalEventsBehaviour events)
        {
            if (!girlRegistered)
            {
                girlRegistered = true;
                Host.RegisterPrefab(GirlPrefab, root =>
                {
                    var girl = root.AddComponent<MissionHuman>();
                    girl.walkable = true;
                    root.AddComponent<Animator>();
                    root.AddComponent<BoxCollider>().size = new Vector3(0.5f, 1.7f, 0.5f);
                });
            }
            if (!Object.FindObjectOfType<Sun>())
                Add<Light>("Sun").gameObject.AddComponent<Sun>();
            Add<MissionManager>("MissionManager");
            var canvas = Add<Canvas>("MissionCanvas").gameObject;
            int walker = 1 << PlayerLayer | 1 << CarLayer;

            var atm = Add<Bankomat>("Bankomat");
            atm.transform.position = new Vector3(-100, 0, 0);
            atm.type = Mission.Type.INSTANT;
            atm.missionID = "bankomat";
            atm.lockMinutesAfterComplete = 60;
            MissionUIOf10<MissionUI>(atm, canvas);
            TriggerOf10("Start", atm.gameObject, MissionTrigger.Type.START, Vector3.zero, walker);
            var sign = Add<MissionObject>("CashSign", atm.gameObject);
            sign.owner = atm;
            sign.type = MissionObject.MissionObjectType.DISABLE_OWNED;

            var homelessRoot = Go("HomelessGuy");
            homelessRoot.transform.position = new Vector3(-100, 0, 20);
            var guy = Add<Homeless>("Guy", homelessRoot);
            guy.transform.localPosition = new Vector3(0, 0, 2);
            guy.gameObject.AddComponent<Animator>();
            guy.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.6f, 1.8f, 0.6f);
            var homeless = homelessRoot.AddComponent<HomelessGuyMission>();
            homeless.type = Mission.Type.INSTANT;
            homeless.missionID = "homeless";
            homeless.hatTargetTextId = "target_hat";
            MissionUIOf10<HomelessGuyUI>(homeless, canvas);
            TriggerOf10("Start", homeless.gameObject, MissionTrigger.Type.START, Vector3.zero, walker);
            homeless.hat = Go("Hat", homeless.gameObject).transform;
            homeless.hat.localPosition = new Vector3(0.6f, 0, 2);
            ThumbOf10("HatThumb", homeless.hat.gameObject, new Vector3(0, 0.3f, 0)).onClick.AddListener(homeless.OnHatInteracted);

            var girl = Add<GirlMission>("GirlMission");
            girl.transform.position = new Vector3(-150, 0, 0);
            girl.type = Mission.Type.SIDE;
            girl.missionID = "girl";
            girl.destinationTargetTextId = "target_destination";
            girl.carLayer = 1 << CarLayer;
            girl.girlPrefabs = new[] { Resources.Load<GameObject>(GirlPrefab) };
            MissionUIOf10<MissionUI>(girl, canvas);
            girl.startTrigger = TriggerOf10("Activator", girl.gameObject, MissionTrigger.Type.ACTIVATOR, Vector3.zero, 1 << CarLayer).transform;
            girl.startTrigger.gameObject.AddComponent<MeshRenderer>();
            girl.endTrigger = TriggerOf10("End", girl.gameObject, MissionTrigger.Type.FINISH, new Vector3(0, 0, 2000), 1 << CarLayer).transform;
            girl.endTrigger.gameObject.AddComponent<MeshRenderer>();
            girl.girlStart = Go("GirlStart", girl.gameObject).transform;
            girl.girlStart.localPosition = new Vector3(5, 0, 0);
            girl.girlEnd = Go("GirlEnd", girl.gameObject).transform;
            girl.girlEnd.localPosition = new Vector3(5, 0, 2000);

            var victim = Add<VictimMission>("VictimMission");
            victim.transform.position = new Vector3(-200, 0, 0);
            victim.type = Mission.Type.SIDE;
            victim.missionID = "victim";
            victim.applyDayTime = true;
            victim.dayTime = Mission.DayTime.NIGHT;
            victim.titleTextId = "popup_trunk_title";
            victim.messageTrunkClosedId = "popup_trunk_closed";
            victim.messageTrunkFullId = "popup_trunk_full";
            victim.objectTargetTextId = "target_object";
            victim.destinationTargetTextId = "target_destination";
            var victimUI = MissionUIOf10<MissionUI>(victim, canvas);
            victim.firstTimeTutorial = Add<RectTransform>("Tutorial", victimUI.gameObject);
            ButtonOf("Go", victim.firstTimeTutorial.gameObject);
            TriggerOf10("Start", victim.gameObject, MissionTrigger.Type.START, Vector3.zero, walker);
            victim.airportEndTrigger = TriggerOf10("Airport", victim.gameObject, MissionTrigger.Type.FINISH, new Vector3(0, 0, 600), 1 << CarLayer).transform;
            victim.hucksterEndTrigger = TriggerOf10("Huckster", victim.gameObject, MissionTrigger.Type.FINISH, new Vector3(-100, 0, 600), 1 << CarLayer).transform;
            victim.victim = HumanOf10("Victim", victim.gameObject, new Vector3(5, 0, 5));
            victim.victim.walkable = true;
            ThumbOf10("Thumb", victim.victim.gameObject, new Vector3(0, 1, 0)).onClick.AddListener(victim.OnVictimCaptured);
            victim.deadVictim = Go("DeadVictim", victim.gameObject).transform;
            victim.deadVictim.localPosition = new Vector3(5, 0, 5);
            victim.bandits = new[] { HumanOf10("Bandit0", victim.gameObject, new Vector3(4, 0, 7)), HumanOf10("Bandit1", victim.gameObject, new Vector3(6, 0, 7)) };
            var banditCar = Add<MissionObject>("BanditCar", victim.gameObject);
            banditCar.transform.localPosition = new Vector3(5, 0, 10);
            banditCar.owner = victim;
            banditCar.type = MissionObject.MissionObjectType.ENABLE_OWNED;
        }

        static T MissionUIOf10<T>(Mission mission, GameObject canvas) where T : MissionUI
        {
            var ui = Add<T>(mission.name + "UI", canvas);
            var go = ui.gameObject;
            ui.enterDialog = Group("EnterDialog", go);
            ui.enterUI = Group("Enter", ui.enterDialog.gameObject);
            ui.reward = Label("Reward", ui.enterUI.gameObject);
            ButtonOf("Start", ui.enterUI.gameObject).onClick.AddListener(ui.OnStartMission);
            ui.enterTimerUI = Group("Locked", ui.enterDialog.gameObject, false);
            ui.lockTimerText = Label("LockTimer", ui.enterTimerUI.gameObject);
            ui.mainUI = Group("Main", go);
            ButtonOf("Exit", ui.mainUI.gameObject).onClick.AddListener(ui.OnExitMission);
            ui.finishUI = Group("Finish", go);
            ui.finalReward = Label("FinalReward", ui.finishUI.gameObject);
            ui.failUI = Group("Fail", go);
            mission.ui = ui;
            return ui;
        }

        static MissionTrigger TriggerOf10(string name, GameObject mission, MissionTrigger.Type type, Vector3 position, int mask)
        {
            var go = Go(name, mission);
            go.transform.localPosition = position;
            var box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(8, 4, 8);
            var trigger = go.AddComponent<MissionTrigger>();
            trigger.type = type;
            trigger.mask = mask;
            return trigger;
        }

        static InteractiveButtonThumb ThumbOf10(string name, GameObject parent, Vector3 position)
        {
            var go = Go(name, parent);
            go.layer = InteractiveLayer;
            go.transform.localPosition = position;
            return go.AddComponent<InteractiveButtonThumb>();
        }

        static MissionHuman HumanOf10(string name, GameObject parent, Vector3 position)
        {
            var human = Add<MissionHuman>(name, parent);
            human.transform.localPosition = position;
            human.gameObject.AddComponent<Animator>();
            human.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.6f, 1.8f, 0.6f);
            return human;
        }
    }
}
