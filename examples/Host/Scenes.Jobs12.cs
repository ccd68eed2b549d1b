/*
 * Adds the networked parts. Each car gets a PhotonView, a NetworkCarController with layer
 * settings, a billboard profile, local and opponent markers and an engine sound. The city gets a
 * network utility, a synced sun and prop, and three online missions, each built by OnlineUIOf and
 * OnlineMissionOf and then given its own ID and settings.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameHost
{
    // The online parts of jobs J31–J34: network car parts, the online missions and their UIs, the synced sun and prop.
    public static partial class Scenes
    {
        /// <summary>
        /// Layer index for remote cars; the free ride's spawn mask covers it alongside CarLayer.
        /// </summary>
        public const int RemoteCarLayer = 11;

        static void CarParts12(GameObject car)
        {
            car.AddComponent<PhotonView>();
            var network = car.AddComponent<NetworkCarController>();
            network.layersToChange = 1 << CarLayer;
            // layersToChange is a bit mask, while targetLayer is a plain layer index, 11 here.
            network.targetLayer = RemoteCarLayer;

            var profile = Add<ProfileHolder>("Profile", car);
            // The profile floats 2.5 units above the car.
            profile.transform.localPosition = new Vector3(0, 2.5f, 0);
            profile.billboardCanvas = profile.gameObject.AddComponent<BillboardObject>();
            profile.avatarImage = Add<Image>("Avatar", profile.gameObject);
            profile.nicknameText = Label("Nickname", profile.gameObject);
            Add<NetworkObject>("PlayerMarker", car).type = NetworkObject.ObjectType.NetworkLocal;
            Add<NetworkObject>("OpponentMarker", car).type = NetworkObject.ObjectType.NetworkOpponent;

            SoundOf(Go("EngineSound", car), "Audio/Engine", false, true);
        }

        static void CityParts12()
        {
            Add<NetworkUtility>("NetworkUtility").imagePlaceholder = Resources.Load<Sprite>("UI/AvatarPlaceholder");

            // Expects a Sun already in the scene; FindObjectOfType returns null when there is
            // none.
            var sun = Object.FindObjectOfType<Sun>();
            // Adding NetworkSun to ObservedComponents makes the PhotonView serialize it; the prop
            // below does the same with NetworkTransform.
            sun.gameObject.AddComponent<PhotonView>().ObservedComponents.Add(sun.gameObject.AddComponent<NetworkSun>());
            var prop = Go("NetworkProp");
            prop.transform.position = new Vector3(0, 0, 260);
            prop.AddComponent<PhotonView>().ObservedComponents.Add(prop.AddComponent<NetworkTransform>());

            var canvas = Add<Canvas>("OnlineCanvas").gameObject;
            BuildFreeRide(canvas);
            // The three online missions share one canvas.
            BuildOnlineRace(canvas);
            BuildMoneyGrab(canvas);
        }

        static void BuildFreeRide(GameObject canvas)
        {
            var ui = OnlineUIOf<OnlineFreeRideUI>("FreeRideUI", canvas);
            ui.playersInRoomText = Label("PlayersInRoom", ui.gameObject);
            ui.chatButton = ButtonOf("Chat", ui.gameObject);
            ui.chatButton.onClick.AddListener(ui.ShowChat);
            ui.newMessagesUI = Group("NewMessages", ui.chatButton.gameObject, false);
            ui.newMessagesText = Label("Count", ui.newMessagesUI.gameObject);
            ui.chatUI = Group("ChatUI", ui.gameObject, false);
            ui.emptyChatUI = Group("Empty", ui.chatUI.gameObject);
            // Three message holders for the chat list, each with avatar, name and text.
            for (int i = 0; i < 3; i++)
            {
                var holder = Add<ChatMessageHolder>("Message" + i, ui.chatUI.gameObject, false);
                holder.avatar = Add<Image>("Avatar", holder.gameObject);
                holder.name = Label("Name", holder.gameObject);
                holder.message = Label("Text", holder.gameObject);
            }
            ui.messageField = Add<InputField>("MessageField", ui.chatUI.gameObject);
            ButtonOf("Send", ui.chatUI.gameObject).onClick.AddListener(ui.SendChatMessage);

            // Free ride gets three spawn points, and its spawn mask takes both local and remote
            // cars.
            var mission = OnlineMissionOf<OnlineFreeRide>("OnlineFreeRide", new Vector3(0, 0, 300), ui, 3);
            mission.missionID = "online_free_ride";
            mission.spawnTriggerMask = (1 << CarLayer) | (1 << RemoteCarLayer);
        }

        static void BuildOnlineRace(GameObject canvas)
        {
            var ui = OnlineUIOf<RaceUI>("OnlineRaceUI", canvas);
            // The online race puts its place label on the finish screen and passes two players
            // with playersActive false.
            RaceLabels(ui, ui.finishUI.gameObject, 2, false);

            var race = OnlineMissionOf<MultiplayerRace>("OnlineRace", new Vector3(300, 0, 300), ui, 2);
            race.missionID = "online_race";
            race.laps = 1;
            race.gameObject.AddComponent<AudioSource>().playOnAwake = false;
            var waypoints = Add<RCC_AIWaypointsContainer>("Waypoints", race.gameObject);
            for (int i = 0; i < 2; i++)
            {
                // Two checkpoints at z 20 and 120, hit only by the car layer, are also the AI
                // waypoints in that order.
                var waypoint = RaceWaypointOf("Waypoint" + i, waypoints.gameObject, new Vector3(0, 0, 20 + i * 100));
                waypoint.collisionMask = 1 << CarLayer;
                waypoints.waypoints.Add(waypoint.transform);
            }
        }

        static void BuildMoneyGrab(GameObject canvas)
        {
            var ui = OnlineUIOf<MoneyPickupOnlineUI>("MoneyGrabUI", canvas);
            ui.currentRewardText = Label("CurrentReward", ui.gameUI.gameObject);

            var grab = OnlineMissionOf<MoneyPickupOnline>("MoneyPickupOnline", new Vector3(-300, 0, 300), ui, 2);
            grab.missionID = "online_money_grab";
            grab.useAi = true;
            grab.useAiAfterWaitingSeconds = 20f;
            grab.missionTime = 60f;
            grab.successAtTimerEnd = true;
            grab.gameObject.AddComponent<AudioSource>().playOnAwake = false;
            var positions = new[] { new Vector3(-20, 0, 60), new Vector3(40, 0, 80), new Vector3(20, 0, 150) };
            // Three money items of 100 each, so 300 in all on the map; each is a trigger sphere of
            // radius 1.5 masked to the car layer.
            for (int i = 0; i < positions.Length; i++)
            {
                var item = Go("Money" + i, grab.gameObject);
                item.transform.localPosition = positions[i];
                var sphere = item.AddComponent<SphereCollider>();
                sphere.isTrigger = true;
                sphere.radius = 1.5f;
                var pickup = item.AddComponent<MoneyPickupOnlineItem>();
                pickup.mask = 1 << CarLayer;
                pickup.money = 100;
            }
        }

        /// <summary>
        /// Adds the preloader, countdown, game and timer groups and a nickname dialog to a mission
        /// UI. The enter screen's first button, searched including inactive ones, has its script
        /// listeners cleared and then opens the nickname dialog; RemoveAllListeners leaves
        /// listeners set in the inspector in place.
        /// </summary>
        static T OnlineUIOf<T>(string name, GameObject canvas) where T : OnlineMissionUI
        {
            var ui = MissionUIOf<T>(name, canvas);
            ui.preloaderUI = Group("Preloader", ui.gameObject, false);
            ui.countdownUI = Group("Countdown", ui.mainUI.gameObject, false);
            ui.countdownText = Label("CountdownText", ui.countdownUI.gameObject);
            ui.gameUI = Group("Game", ui.mainUI.gameObject, false);
            ui.timerUI = Group("TimerUI", ui.gameUI.gameObject);
            ui.timer = Label("Timer", ui.timerUI.gameObject);
            ui.avatarPlaceholder = Resources.Load<Sprite>("UI/AvatarPlaceholder");
            var nickname = Group("EnterNickname", ui.gameObject, false).gameObject.AddComponent<EnterNicknameDialog>();
            Add<InputField>("Nickname", nickname.gameObject);
            ButtonOf("Ok", nickname.gameObject).onClick.AddListener(nickname.EnterNickname);
            ButtonOf("Cancel", nickname.gameObject).onClick.AddListener(nickname.Cancel);
            var start = ui.enterUI.GetComponentInChildren<Button>(true).onClick;
            start.RemoveAllListeners();
            start.AddListener(nickname.Show);
            return ui;
        }

        /// <summary>
        /// Online missions are SIDE type with their timer not started at start. Spawn x is i * 8 -
        /// 4: two points give -4 and 4, three give -4, 4 and 12. The START trigger is 15 units
        /// behind, and callers set missionID.
        /// </summary>
        static T OnlineMissionOf<T>(string name, Vector3 position, MissionUI ui, int spawnPoints) where T : OnlineMission
        {
            var mission = Add<T>(name);
            mission.transform.position = position;
            mission.ui = ui;
            mission.type = Mission.Type.SIDE;
            mission.isOnlineMission = true;
            mission.startTimerAtStart = false;
            mission.missionName = name;
            var spawn = Add<SpawnPoints>("SpawnPoints", mission.gameObject);
            for (int i = 0; i < spawnPoints; i++)
                spawn.points.Add(PointOf("Spawn" + i, spawn.gameObject, new Vector3(i * 8 - 4, 0, 0)));
            MissionTriggerOf("StartTrigger", mission.gameObject, MissionTrigger.Type.START, new Vector3(0, 0, -15), (1 << CarLayer) | (1 << PlayerLayer));
            return mission;
        }
    }
}
