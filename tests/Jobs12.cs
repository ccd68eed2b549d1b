/*
 * Runs the online modes against a simulated Photon session: free ride with chat, a lap race, a
 * money grab against an AI car, and state sync of the sun, props and cars. OnlineTest loads the
 * city for every test. Remote adds a fake remote player whose custom properties carry a nickname,
 * a race distance and a tuning state. Child finds a named object, including inactive ones. Sync
 * reproduces a network update by writing each observed component of one view into a PhotonStream
 * and reading that stream into the matching components of another view.
 */
using System.Linq;
using ExitGames.Client.Photon;
using GameHost;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class J31 : OnlineTest
    {
        /// <summary>
        /// A Pickup occupies spawn point 0 and the player stands at point 1; starting the ride must
        /// spawn a locally owned sedan at point 1, hide the original car and write the room and
        /// player properties.
        /// </summary>
        [Fact]
        public void J31_OnlineFreeRideAndChat()
        {
            var ride = Find<OnlineFreeRide>();
            var points = ride.GetComponentInChildren<SpawnPoints>().points;
            Object.Instantiate(Resources.Load<GameObject>("Cars/Pickup"), points[0].position, points[0].rotation);
            Find<FPSController>().transform.position = points[1].position;
            var original = Game.CurrentCar.controller;

            Start(ride);
            Host.Run(1f);

            var car = Game.CurrentCar.controller;
            Assert.True(car.GetComponent<PhotonView>().isMine);
            Assert.Equal(points[1].position, car.transform.position);
            Assert.False(original.gameObject.activeSelf);
            Assert.Equal(RoomType.GENERIC, PhotonNetwork.room.CustomProperties["room_type"]);
            Assert.Equal("online_free_ride", PhotonNetwork.room.CustomProperties["room_map"]);
            Assert.Equal("sedan", PhotonNetwork.player.CustomProperties["car"]);
            Assert.Equal("Player", car.GetComponentInChildren<ProfileHolder>().nicknameText.text);

            var ui = (OnlineFreeRideUI)ride.ui;
            var bob = Remote("Bob");
            Host.Step();
            Assert.Equal("1", ui.playersInRoomText.text);

            ui.messageField.text = "hi all";
            Button(ui, "Send").onClick.Invoke();
            // Bob's line arrives through the Chat RPC; only his message counts as new, so the
            // counter shows 1.
            PhotonNetwork.RPC(ui.GetComponent<PhotonView>(), "Chat", PhotonTargets.AllViaServer, false, "hello", bob);
            var messages = ui.GetComponentsInChildren<ChatMessageHolder>(true).Take(2);
            Assert.Equal(new[] { "Player: hi all", "Bob: hello" }, messages.Select(m => m.name.text + ": " + m.message.text));
            Assert.True(ui.newMessagesUI.IsShown);
            Assert.Equal("1", ui.newMessagesText.text);
            PhotonNetwork.RPC(ui.GetComponent<PhotonView>(), "Chat", PhotonTargets.AllViaServer, false, "how are you", bob);
            PhotonNetwork.RPC(ui.GetComponent<PhotonView>(), "Chat", PhotonTargets.AllViaServer, false, "see you", bob);
            // After two more lines the chat holds only the three latest messages, so the player's
            // own line is no longer shown.
            Assert.Equal(new[] { "hello", "how are you", "see you" }, ui.GetComponentsInChildren<ChatMessageHolder>(true).Select(m => m.message.text));

            // Exiting destroys the online car, which Unity's object check reports as false, and
            // brings back the original.
            Button(ui, "Exit").onClick.Invoke();
            Host.Step(2);
            Assert.True(original.gameObject.activeSelf);
            Assert.Equal(original, Game.CurrentCar.controller);
            Assert.False(car);
        }
    }

    public class J32 : OnlineTest
    {
        /// <summary>
        /// Races one remote opponent, Bob, who starts with 1000 distance, so the player finishes
        /// second.
        /// </summary>
        [Fact]
        public void J32_OnlineLapRace()
        {
            var race = Find<MultiplayerRace>();
            var ui = (RaceUI)race.ui;
            Start(race);
            // Once started, the room is closed to new players and the countdown shows 3.
            Host.Step(4);
            var bob = Remote("Bob", 1000f);
            Assert.False(PhotonNetwork.room.open);
            Assert.Equal("3", ui.countdownText.text);
            var spawn = race.GetComponentInChildren<SpawnPoints>().points;
            PhotonNetwork.InstantiateRemote(bob, "Cars/Pickup", spawn[1].position, spawn[1].rotation);
            Host.Run(4.1f);

            var car = race.PlayerCar;
            Assert.Equal(Game.CurrentCar.controller, car.car);
            var waypoints = race.GetComponentsInChildren<RaceWaypoint>(true);
            // Moving through waypoints 0, 1 and back to 0 completes the lap; in between, Bob's
            // larger distance keeps him first on the leaderboard and the player's synced distance
            // passes 100.
            car.transform.position = waypoints[0].transform.position;
            Host.Run(0.5f);
            car.transform.position = waypoints[1].transform.position;
            Host.Run(0.5f);
            Assert.Equal(new[] { "Bob", "Player" }, race.leaderboard.Select(c => c.racer.GetName()));
            Assert.Equal("Bob", ui.GetComponentsInChildren<PlayerUI>()[0].name.text);
            Assert.True((float)PhotonNetwork.player.CustomProperties["passed_distance"] > 100f);
            car.transform.position = waypoints[0].transform.position;
            Host.Run(0.5f);

            Assert.True(race.Finished && race.Success);
            Assert.Equal("2", ui.placeText.text);
            // Second place pays 250, and the lap time saved as best lies between 0.5 and 0.7 s.
            Assert.Equal(250, Find<PlayerMoney>().Money);
            Assert.InRange(PlayerPrefs.GetFloat("online_race_best_time"), 0.5f, 0.7f);
        }
    }

    public class J33 : OnlineTest
    {
        [Fact]
        public void J33_OnlineMoneyGrab()
        {
            var grab = Find<MoneyPickupOnline>();
            var items = grab.GetComponentsInChildren<MoneyPickupOnlineItem>();
            var ui = (MoneyPickupOnlineUI)grab.ui;
            Start(grab);
            Host.Run(20.5f);
            var ai = Find<MoneyPickupOnlineAI>().GetComponent<RCC_AICarController>();
            Assert.Equal(items[0].transform, ai.targetChase);
            // Steps at most 1000 frames while waiting for the AI to take the item.
            for (int i = 0; i < 1000 && items[0].gameObject.activeSelf; i++)
                Host.Step();
            Assert.False(items[0].gameObject.activeSelf);
            // The AI's pickup does not count toward the player's reward.
            Assert.Equal("0", ui.currentRewardText.text);

            var car = Game.CurrentCar.controller;
            foreach (var item in items.Skip(1))
            {
                car.transform.position = item.transform.position;
                Host.Step(2);
            }
            Assert.All(items, item => Assert.False(item.gameObject.activeSelf));
            Assert.Equal("200", ui.currentRewardText.text);
            Assert.Equal(0, Find<PlayerMoney>().Money);
            Host.Run(61f);

            Assert.True(grab.Finished && grab.Success);
            Assert.Equal(200, Find<PlayerMoney>().Money);
            Assert.False(ai);
        }
    }

    public class J34 : OnlineTest
    {
        [Fact]
        public void J34_NetworkSyncOfCarsLightsSoundSunTransforms()
        {
            var sun = Find<NetworkSun>();
            var prop = Find<NetworkTransform>();
            var otherSun = Object.Instantiate(sun.gameObject).GetComponent<PhotonView>();
            var otherProp = Object.Instantiate(prop.gameObject).GetComponent<PhotonView>();
            sun.transform.rotation = Quaternion.Euler(30, 60, 0);
            prop.transform.position = new Vector3(5, 1, 7);
            Sync(sun.GetComponent<PhotonView>(), otherSun);
            Sync(prop.GetComponent<PhotonView>(), otherProp);
            Assert.Equal(sun.transform.rotation.eulerAngles, otherSun.transform.rotation.eulerAngles);
            Assert.Equal(new Vector3(5, 1, 7), otherProp.transform.position);

            PhotonNetwork.ConnectUsingSettings("1.0");
            PhotonNetwork.CreateRoom(null, new RoomOptions { maxPlayers = 2 }, null);
            Host.Step(2);
            var bob = Remote("Bob");
            var mine = CarSettings.Instance.FindCarById("sedan").InstantiateMultiplayerModel(new Vector3(0, 0, 200), Quaternion.identity);
            var theirs = PhotonNetwork.InstantiateRemote(bob, "Cars/Sedan", new Vector3(50, 0, 200), Quaternion.identity);

            // Only the local car is simulated; the remote one is kinematic on its own layer, takes
            // its plate, nickname and name from Bob's properties, and shows the opponent marker
            // instead of the player marker.
            Assert.False(mine.GetComponent<Rigidbody>().isKinematic);
            Assert.True(theirs.GetComponent<Rigidbody>().isKinematic);
            Assert.Equal(Scenes.RemoteCarLayer, theirs.layer);
            Assert.Equal("Bob 77", theirs.GetComponent<TuningController>().currentState.Number);
            Assert.Equal("Bob", theirs.GetComponentInChildren<ProfileHolder>().nicknameText.text);
            Assert.Equal("Sedan(Clone)_Bob", theirs.name);
            Assert.True(Child(mine, "PlayerMarker").activeSelf);
            Assert.False(Child(mine, "OpponentMarker").activeSelf);
            Assert.False(Child(theirs, "PlayerMarker").activeSelf);
            Assert.True(Child(theirs, "OpponentMarker").activeSelf);

            mine.transform.SetPositionAndRotation(new Vector3(10, 0, 230), Quaternion.Euler(0, 90, 0));
            mine.GetComponent<RCC_CarControllerV3>().lowBeamHeadLightsOn = true;
            var engine = Child(mine, "EngineSound").GetComponent<AudioSource>();
            engine.Play();
            engine.volume = 0.5f;
            engine.pitch = 1.5f;
            Host.Step();
            Sync(mine.GetComponent<PhotonView>(), theirs.GetComponent<PhotonView>());
            // After two seconds the remote copy must match the local car's transform, show full
            // headlight intensity and play the engine at the same volume and pitch.
            Host.Run(2f);

            Assert.Equal(new Vector3(10, 0, 230), theirs.transform.position);
            Assert.Equal(90f, theirs.transform.rotation.eulerAngles.y, 1);
            Assert.Equal(1f, theirs.GetComponentInChildren<Light>().intensity, 2);
            var sound = Child(theirs, "EngineSound").GetComponent<AudioSource>();
            Assert.True(sound.isPlaying);
            Assert.Equal(0.5f, sound.volume, 2);
            Assert.Equal(1.5f, sound.pitch, 2);
        }

        /// <summary>
        /// Both views must observe matching components in the same order, because the reading side
        /// consumes the stream in the order the writing side filled it; both sides get a message
        /// info owned by the sender.
        /// </summary>
        static void Sync(PhotonView from, PhotonView to)
        {
            var info = new PhotonMessageInfo(from.owner);
            var written = new PhotonStream(true, null);
            foreach (var observed in from.ObservedComponents)
                Host.Send(observed, "OnPhotonSerializeView", written, info);
            var read = new PhotonStream(false, written.ToArray());
            foreach (var observed in to.ObservedComponents)
                Host.Send(observed, "OnPhotonSerializeView", read, info);
        }
    }

    public abstract class OnlineTest : GameTest
    {
        /// <summary>
        /// Each online test starts from the loaded city.
        /// </summary>
        protected OnlineTest()
        {
            LoadCity();
        }

        /// <summary>
        /// Searches inactive children too; First throws if no object has that name.
        /// </summary>
        protected static GameObject Child(GameObject root, string name)
        {
            return root.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
        }

        /// <summary>
        /// The tuning_state JSON sets Number to the name followed by 77, which the car sync test
        /// reads back as "Bob 77".
        /// </summary>
        protected static PhotonPlayer Remote(string name, float distance = 0f)
        {
            var other = PhotonNetwork.AddRemotePlayer(name);
            other.SetCustomProperties(new Hashtable { { "nickname", name }, { "passed_distance", distance }, { "tuning_state", "{\"ChasisColor\":2,\"Number\":\"" + name + " 77\"}" } });
            return other;
        }
    }
}
