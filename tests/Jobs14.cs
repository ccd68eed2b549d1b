/*
 * Gameplay tests in the city scene covering drowning, the police post, traffic and pedestrians,
 * melee weapons, music and sound, and interactive world objects and car lights. Each test loads
 * the scene and moves the player or car with MoveTo. It advances time with Host.Run or Host.Step
 * and asserts component state afterwards. Handlers added to the static GlobalEvents delegates are
 * removed in finally blocks so they do not leak into later tests. Ram, at the end, is a shared
 * helper that drives the current car into a target for a single step.
 */
using System.Collections.Generic;
using System.Linq;
using GameHost;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class Jobs14 : GameTest
    {
        [Fact]
        public void J40_Drowning()
        {
            Load(Scenes.CityScene);
            var lake = Find<DrowningController>();
            var ui = Find<DrowningUI>();
            int drowned = 0;
            GlobalEvents.GlobalDelegate onDrowned = () => drowned++;
            // A point 3 units below the lake place, used as underwater for both the car and the
            // player.
            var water = Scenes.LakePlace + new Vector3(0, -3, 0);
            GlobalEvents.onPlayerDrowned += onDrowned;
            try
            {
                // Only the player drowns; sinking the car alone starts no drowning.
                MoveTo(CurrentCar, water);
                Assert.False(lake.IsPlayerDrowning);

                MoveTo(Player, water);
                Host.Run(2f);
                Assert.True(lake.IsPlayerDrowning);
                Assert.True(ui.ui.IsShown);
                // After 2 s underwater the bar is near 0.4 and the timer reads 3.0, which is
                // consistent with a 5 s limit: 2/5 = 0.4 and 5 - 2 = 3.
                Assert.InRange(ui.drowningImage.fillAmount, 0.38f, 0.42f);
                Assert.Equal("3.0", ui.timerText.text);

                MoveTo(Player, Scenes.LakePlace + Vector3.left * 40);
                // Leaving the water hides the drowning UI, and no drowning is raised. The fresh
                // 5.1 s dive below then has to run the full limit again before the player drowns.
                Host.Run(5f);
                Assert.False(lake.IsPlayerDrowning);
                Assert.False(ui.ui.IsShown);
                Assert.False(lake.drownedUI.IsShown);
                Assert.Equal(0, drowned);

                MoveTo(Player, water);
                Host.Run(5.1f);
                Assert.True(lake.IsPlayerDrowned);
                Assert.True(lake.drownedUI.IsShown);
                Assert.Equal(1, drowned);
                // Drowning raises onPlayerDrowned once, shows the drowned UI and lowers the global
                // listener volume below 1.
                Assert.True(AudioListener.volume < 1f);
            }
            finally
            {
                GlobalEvents.onPlayerDrowned -= onDrowned;
            }
        }

        [Fact]
        public void J41_PoliceSpeedTrap()
        {
            Load(Scenes.CityScene);
            var post = Find<PolicePost>();
            var ui = Find<PoliceUI>();
            var money = Find<PlayerMoney>();
            var policeman = post.GetComponentInChildren<Policeman>();
            var model = policeman.GetComponentInChildren<Animator>();
            var siren = post.GetComponentInChildren<Horn>().source;
            var arrests = new List<string>();
            // Arrest reasons are collected in order, so the test can check both the sequence and
            // the count of POLICEMAN_HIT.
            GlobalEvents.GlobalDelegate<string> onArrested = arrests.Add;
            GlobalEvents.onPlayerArrested += onArrested;
            try
            {
                money.AddMoney(500);
                Named<Button>("Fists").onClick.Invoke();
                // Stands 0.8 units in front of the policeman so that the fists swing lands. The
                // stop UI appears within 0.6 s.
                MoveTo(Player, policeman.transform.position + new Vector3(0, 0, -0.8f));
                Find<WeaponUI>().OnFirePressed();
                Host.Run(0.6f);
                Assert.True(ui.stopUI.IsShown);
                Assert.Equal("Assault on a police officer", ui.reasonText.text);
                // The assault fine shown is 500, and paying it takes all 500 the player has,
                // leaving 0.
                Assert.Equal("500", ui.priceText.text);
                Button(ui.stopUI, "Pay").onClick.Invoke();
                Assert.Equal(0, money.Money);
                Assert.False(ui.stopUI.IsShown);

                var car = CurrentCar;
                // Entering the car is raised through GlobalEventsBehaviour; the speed UI stays
                // hidden until the car nears the post.
                Find<GlobalEventsBehaviour>().OnPlayerEnterCar(car.GetComponent<RCC_EnterExitCar>());
                Assert.False(ui.ui.IsShown);
                money.AddMoney(150);
                MoveTo(car, Scenes.PolicePlace + new Vector3(0, 0, -50));
                // 120 / 3.6 converts 120 km/h into about 33.3 units per second, starting 50 units
                // before the post.
                car.GetComponent<Rigidbody>().velocity = Vector3.forward * (120 / 3.6f);
                Host.Run(0.4f);
                Assert.True(ui.ui.IsShown);
                // After 0.4 s the speed UI reads 90 and the car is not yet stopped. The stop comes
                // within the next 1.2 s.
                Assert.Equal("90", ui.speedText.text);
                Assert.False(post.IsCarStopped);

                Host.Run(1.2f);
                Assert.True(post.IsCarStopped);
                Assert.True(ui.stopUI.IsShown);
                Assert.Equal("Speed limit exceeded", ui.reasonText.text);
                Assert.Equal("100", ui.priceText.text);
                Assert.Equal(1, model.GetInteger("stage"));
                Assert.True(siren.isPlaying);
                Assert.Equal(new[] { PolicePost.POLICEMAN_HIT, PolicePost.SPEED_LIMIT_REACHED }, arrests);

                Button(ui.stopUI, "Pay").onClick.Invoke();
                Host.Run(1f);
                // The speeding fine of 100 is paid from 150, leaving 50. The policeman's animator
                // stage goes back to 0 and the siren stops.
                Assert.Equal(50, money.Money);
                Assert.False(post.IsCarStopped);
                Assert.False(ui.stopUI.IsShown);
                Assert.Equal(0, model.GetInteger("stage"));
                Assert.False(siren.isPlaying);

                ((Hittable)policeman).Hit(null, Player.gameObject);
                Assert.Equal(PolicePost.POLICEMAN_HIT, arrests.Last());
                Button(ui.stopUI, "Pay").onClick.Invoke();
                // With 50 money against the assault fine, Pay takes nothing and opens the shop
                // instead.
                Assert.Equal(50, money.Money);
                Assert.True(ShopBehaviour.Instance.gui.IsShown);

                Button(ui.stopUI, "Surrender").onClick.Invoke();
                // Surrendering destroys this post within three frames, and a new PolicePost is
                // found afterwards. Unity's overloaded == reports a destroyed object as null.
                Host.Step(3);
                Assert.True(post == null);
                Assert.NotNull(Find<PolicePost>());

                // The object stays inactive while the prefab list and spawn point are filled, so
                // the component's Awake and OnEnable run only once it is activated with those
                // fields set.
                var bare = new GameObject("BarePost");
                bare.SetActive(false);
                var barePost = bare.AddComponent<PolicePost>();
                barePost.policemans = new[] { Resources.Load<GameObject>(Scenes.PolicemanPrefab) };
                barePost.policemanSpawn = bare.transform;
                bare.SetActive(true);
                ((Hittable)bare.GetComponentInChildren<Policeman>()).Hit(null, Player.gameObject);
                Assert.True(Find<PoliceUI>().stopUI.IsShown);
                // Three assault arrests in total: the first fists hit, the direct Hit, and the hit
                // on the bare post's policeman.
                Assert.Equal(3, arrests.Count(a => a == PolicePost.POLICEMAN_HIT));
            }
            finally
            {
                GlobalEvents.onPlayerArrested -= onArrested;
            }
        }

        [Fact]
        public void J42_CityTrafficAndPedestrians()
        {
            Load(Scenes.CityScene);
            var traffic = Find<TrafficController>();
            var people = Find<CivilianController>();
            var wrecks = new List<GameObject>();
            var victims = new List<GameObject>();
            // Both handlers record only the first argument (the car or the civilian) and ignore
            // who caused it.
            GlobalEvents.GlobalDelegate<GameObject, GameObject> onWreck = (car, by) => wrecks.Add(car), onVictim = (man, by) => victims.Add(man);
            GlobalEvents.onTrafficCarDestroyed += onWreck;
            GlobalEvents.onCivilianDead += onVictim;
            try
            {
                Host.Run(1f);
                // Nothing spawns near the start position. Moving 45 units short of the district
                // spawns 4 cars and 6 civilians within 1.5 s.
                Assert.Equal(0, traffic.EntitysAroundCamera + people.EntitysAroundCamera);
                MoveTo(Player, Scenes.DistrictPlace + new Vector3(0, 0, -45));
                Host.Run(1.5f);
                Assert.Equal(4, traffic.EntitysAroundCamera);
                Assert.Equal(6, people.EntitysAroundCamera);
                var cars = traffic.container.GetComponentsInChildren<TrafficCar>();
                var walkers = people.container.GetComponentsInChildren<Civilian>();
                var start = cars.Select(c => c.transform.position).ToArray();
                var from = walkers.Select(w => w.transform.position).ToArray();
                Host.Run(1f);
                // IndexOf pairs each car with its own start position. Every car must have moved
                // more than 3 units in 1 s.
                Assert.All(cars, c => Assert.True((c.transform.position - start[System.Array.IndexOf(cars, c)]).magnitude > 3));
                Assert.NotEqual(from, walkers.Select(w => w.transform.position));
                // Civilians walk along a line at district z minus 36, compared to 1 decimal place.
                Assert.All(walkers, w => Assert.Equal(Scenes.DistrictPlace.z - 36, w.transform.position.z, 1));

                var wall = new GameObject("Wall").AddComponent<BoxCollider>();
                // The wall is moved every frame to stay 5.3 units ahead of the second car as it
                // drives. After 40 frames its agent speed must still be above an eighth of
                // maxCarSpeed.
                for (int i = 0; i < 40; i++, Host.Step())
                    wall.transform.position = cars[1].transform.position + cars[1].transform.forward * 5.3f + Vector3.up;
                Assert.True(cars[1].GetComponent<UnityEngine.AI.NavMeshAgent>().speed > cars[1].maxCarSpeed / 8);
                Object.Destroy(wall.gameObject);

                Ram(cars[0].transform);
                var horn = cars[0].GetComponentInChildren<Horn>().source;
                bool honked = false;
                for (int i = 0; i < 5; i++, Host.Step())
                    honked |= horn.isPlaying;
                // The horn may start and stop within a few frames, so any playing frame in five
                // counts.
                Assert.True(honked);
                Assert.Contains(cars[0].gameObject, wrecks);
                Assert.True(cars[0].IsCarDestroyed);

                walkers[1].Hit(null, Player.gameObject);
                Ram(walkers[2].transform);
                Assert.Contains(walkers[2].gameObject, victims);
                Assert.True(walkers[1].IsKnockedOut && walkers[2].IsKnockedOut);
                // Hitting and ramming both knock civilians out. The rammed one also raises
                // onCivilianDead, and its animator stage becomes -1.
                Assert.Equal(-1, walkers[2].GetComponentInChildren<Animator>().GetInteger("stage"));
                var agent = cars[0].GetComponent<UnityEngine.AI.NavMeshAgent>();
                Host.Run(2f);
                // The wrecked car's NavMeshAgent is off after 2 s. About 31 s after the ram the
                // car is restored, the agent is on again and both civilians have recovered.
                Assert.False(agent.enabled);

                Host.Run(29f);
                Assert.False(cars[0].IsCarDestroyed);
                Assert.True(agent.enabled);
                Assert.False(walkers[1].IsKnockedOut || walkers[2].IsKnockedOut);

                // 400 units away every entity is despawned: counts drop to 0 and all recorded cars
                // and walkers are inactive.
                MoveTo(Player, Scenes.DistrictPlace + new Vector3(0, 0, -400));
                Host.Run(1f);
                Assert.Equal(0, traffic.EntitysAroundCamera + people.EntitysAroundCamera);
                Assert.DoesNotContain(cars, c => c.gameObject.activeSelf);
                Assert.DoesNotContain(walkers, c => c.gameObject.activeSelf);
            }
            finally
            {
                GlobalEvents.onTrafficCarDestroyed -= onWreck;
                GlobalEvents.onCivilianDead -= onVictim;
            }
        }

        [Fact]
        public void J43_MeleeWeaponAndHittableThings()
        {
            Load(Scenes.CityScene);
            var holder = Find<WeaponHolder>();
            var ui = Find<WeaponUI>();
            var thumb = Find<WeaponThumb>();
            var bin = Named<Brokable>("PlazaBin");
            Assert.False(ui.ui.IsShown);

            Named<Button>("Fists").onClick.Invoke();
            // The fists button equips fists and shows the weapon UI. Interacting with the thumb
            // swaps to the bat, hides the thumb's pickup model and uses the bat's fire icon.
            Assert.Equal("fists", holder.weapon.id);
            Assert.True(ui.ui.IsShown);
            thumb.OnInteract();
            Assert.Equal("bat", holder.weapon.id);
            Assert.Equal(holder.weapon.fireIcon, ui.fireImage.sprite);
            Assert.False(thumb.weapon.gameObject.activeSelf);
            // GetComponentsInChildren(true) includes inactive children, so the first melee weapon
            // under the holder is found even though it is inactive.
            Assert.False(holder.GetComponentsInChildren<WeaponMeele>(true)[0].gameObject.activeSelf);

            MoveTo(Player, bin.transform.position + new Vector3(0, 0, -1.5f));
            Button(ui.ui, "Fire").onClick.Invoke();
            Host.Run(0.4f);
            // A hit from 1.5 units lands between 0.4 s and 0.6 s after Fire. Breaking hides the
            // bin, plays its audio and activates every fragment.
            Assert.False(bin.IsBroken);
            Host.Run(0.2f);
            Assert.True(bin.IsBroken);
            Assert.True(bin.audio.isPlaying);
            Assert.False(bin.gameObject.activeSelf);
            Assert.All(bin.fragmentsContainer.GetComponentsInChildren<BrokenFragment>(true), f => Assert.True(f.gameObject.activeSelf));
            bin.Reset();
            bin.Hit(null, Player.gameObject);
            var pause = Find<GamePause>();
            Click(pause, "Pause");
            Host.Step();
            // Broken by a direct Hit and then paused, every visible fragment still has a Rigidbody
            // after a step.
            Assert.All(bin.fragmentsContainer.GetComponentsInChildren<BrokenFragment>(), f => Assert.True(f.GetComponent<Rigidbody>()));
            Click(pause, "Resume");

            MoveTo(Player, Scenes.DistrictPlace + new Vector3(0, 0, -45));
            Host.Run(1.5f);
            var civilian = Find<CivilianController>().container.GetComponentInChildren<Civilian>();
            ui.OnFirePressed();
            // The civilian keeps walking, so for 30 frames the player is put 1 unit behind it,
            // facing the same way, while the swing is in progress.
            for (int i = 0; i < 30; i++, Host.Step())
                Player.transform.SetPositionAndRotation(civilian.transform.position - civilian.transform.forward, civilian.transform.rotation);
            Assert.True(civilian.IsKnockedOut);

            thumb.OnInteract();
            // Interacting with the thumb again drops the bat: no weapon, the weapon UI is hidden
            // and the pickup model is visible again.
            Assert.Null(holder.weapon);
            Assert.False(ui.ui.IsShown);
            Assert.True(thumb.weapon.gameObject.activeSelf);
        }

        [Fact]
        public void J44_MusicAndSound()
        {
            Load(Scenes.CityScene);
            var music = Named<StaticSoundManager>("Music");
            Host.Step();
            Assert.Equal(music.musicLoop[0], music.Audio.clip);
            Assert.True(music.Audio.isPlaying);
            music.PlayNext();
            Assert.Equal(music.musicLoop[1], music.Audio.clip);
            // Two PlayNext calls bring the clip back to musicLoop[0]. After Stop, the next step
            // resumes playback with musicLoop[1].
            music.PlayNext();
            Assert.Equal(music.musicLoop[0], music.Audio.clip);
            music.Stop();
            Assert.False(music.Audio.isPlaying);
            Host.Step();
            Assert.Equal(music.musicLoop[1], music.Audio.clip);
            Assert.True(music.Audio.isPlaying);
            Load(Scenes.CityScene);
            // Reloading the scene keeps the same manager as the single instance and restarts at
            // musicLoop[0].
            Assert.Same(music, Assert.Single(Object.FindObjectsOfType<StaticSoundManager>()));
            Assert.Equal(music.musicLoop[0], music.Audio.clip);
            var silence = new GameObject("Silence");
            silence.SetActive(false);
            // The second manager is configured while inactive and then enabled. One step later
            // only the original manager exists.
            silence.AddComponent<StaticSoundManager>().overrideLoop = true;
            silence.SetActive(true);
            Host.Step();
            Assert.Same(music, Assert.Single(Object.FindObjectsOfType<StaticSoundManager>()));

            var jukebox = Named<MusicPlayer>("Jukebox");
            var source = jukebox.GetComponent<AudioSource>();
            MoveTo(Player, jukebox.transform.position + new Vector3(0, 0, -2));
            Host.Run(0.5f);
            var toggle = Find<InteractiveThumbToggle>().toggle;
            toggle.isOn = true;
            // Switching the jukebox on plays playlist[0] within two steps and moves to playlist[1]
            // within 1 s.
            Host.Step(2);
            Assert.Equal(jukebox.playlist[0], source.clip);
            Assert.True(jukebox.IsPlaying);
            Host.Run(1f);
            Assert.Equal(jukebox.playlist[1], source.clip);
            toggle.isOn = false;
            Host.Run(0.5f);
            Assert.False(source.isPlaying);
            toggle.isOn = true;
            Host.Run(0.5f);
            // Switching it off and on again resumes at playlist[1] instead of restarting, then
            // advances to playlist[2].
            Assert.Equal(jukebox.playlist[1], source.clip);
            Assert.True(source.isPlaying);
            Host.Run(0.5f);
            Assert.Equal(jukebox.playlist[2], source.clip);

            var fountain = Named<StaticAudioZone>("Fountain").GetComponent<AudioSource>();
            MoveTo(Player, fountain.transform.position + new Vector3(0, 0, -25));
            // Fountain volume depends on player distance: 0.4 at 25 units and 0.8 at 4 units, to
            // three decimal places.
            Assert.Equal(0.4f, fountain.volume, 3);
            MoveTo(Player, fountain.transform.position + new Vector3(0, 0, -4));
            Assert.Equal(0.8f, fountain.volume, 3);

            var door = CurrentCar.GetComponentInChildren<InteractiveSound>().GetComponent<AudioSource>();
            door.GetComponent<InteractiveCarPart>().Interact();
            Host.Step();
            Assert.True(door.isPlaying);
            var siren = Find<PolicePost>().GetComponentInChildren<Horn>();
            siren.PlayOnShot();
            Assert.True(siren.source.isPlaying);
            Host.Run(1.1f);
            // The door sound and the siren one-shot both finish within 1.1 s.
            Assert.False(door.isPlaying || siren.source.isPlaying);
        }

        [Fact]
        public void J45_InteractiveWorldObjects()
        {
            Load(Scenes.CityScene);
            var door = Named<InteractiveTransform>("ShopDoor");
            MoveTo(Player, door.transform.position + new Vector3(0, -1, -2));
            Host.Run(1f);
            Assert.True(door.IsOpened);
            // The shop door opens with the player 2 units away, to local x 1.2, and closes again
            // at 6 units back to x 0.
            Assert.Equal(new Vector3(1.2f, 1, 0), door.transform.localPosition);
            MoveTo(Player, door.transform.position + new Vector3(0, -1, -6));
            Host.Run(1f);
            Assert.False(door.IsOpened);
            Assert.Equal(new Vector3(0, 1, 0), door.transform.localPosition);
            var states = new List<bool>();
            door.onInteractionStateChanged += states.Add;
            MoveTo(Player, door.transform.position + new Vector3(0, -1, -2));
            Host.Run(0.2f);
            var opened = door.transform.localPosition.x;
            MoveTo(Player, door.transform.position + new Vector3(0, -1, -6));
            // Once the player leaves partway through opening, the door must never move further
            // open than it was at that moment.
            for (int i = 0; i < 10; i++, Host.Step())
                Assert.True(door.transform.localPosition.x <= opened);
            Host.Run(1f);
            Assert.Equal(new Vector3(0, 1, 0), door.transform.localPosition);
            // States recorded after subscribing: true, true, false.
            Assert.Equal(new[] { true, true, false }, states);

            var orbit = Named<MouseOrbitImproved>("PlazaCamera");
            // A yaw above 5 degrees before any input shows the camera has already turned by
            // itself.
            Assert.True(orbit.transform.eulerAngles.y > 5);
            orbit.OnDrag(new PointerEventData { delta = Vector2.zero });
            orbit.SetAngle(new Vector2(90, 30));
            Host.Run(2f);
            Assert.True(Vector3.Angle(orbit.transform.forward, Quaternion.Euler(30, 90, 0) * Vector3.forward) < 0.1f);
            // After SetAngle(90, 30) the camera looks along Euler(30, 90, 0) and sits 8 units
            // behind the target on its view line.
            Assert.True((orbit.transform.position - orbit.target.position - orbit.transform.forward * -8).magnitude < 0.01f);
            Host.Run(4f);
            // Auto-rotation carries the yaw past 91. With AutoRotate off, Reset returns the camera
            // to pitch 20 and yaw 0.
            Assert.True(orbit.transform.eulerAngles.y > 91);
            orbit.AutoRotate = false;
            orbit.Reset();
            Host.Run(2f);
            Assert.True(Vector3.Angle(orbit.transform.forward, Quaternion.Euler(20, 0, 0) * Vector3.forward) < 0.1f);
            var free = Named<FreeCamera>("PlazaFreeCamera").transform;
            var was = free.position;
            Host.SetAxis("Vertical", 1);
            Host.Run(1f);
            Host.SetAxis("Vertical", 0);
            // Holding Vertical at 1 for 1 s moves the free camera about 10 units.
            Assert.Equal(10f, (free.position - was).magnitude, 1);

            var bin = Named<Brokable>("PlazaBin");
            var fragments = bin.fragmentsContainer.GetComponentsInChildren<BrokenFragment>(true);
            bin.Hit(null, Player.gameObject);
            Host.Run(1f);
            // One second after the hit the fragments are visible without Rigidbodies. All are
            // inactive by 15 s, and Reset restores an unbroken bin.
            Assert.All(fragments, f => Assert.True(f.gameObject.activeSelf && !f.GetComponent<Rigidbody>()));
            Host.Run(14f);
            Assert.All(fragments, f => Assert.False(f.gameObject.activeSelf));
            bin.Reset();
            Assert.True(bin.gameObject.activeSelf && !bin.IsBroken);

            var alarm = Named<AlarmSystem>("PlazaBank");
            var siren = alarm.GetComponentInChildren<AudioSource>();
            alarm.IsOn = true;
            var flashes = new HashSet<float>();
            for (int i = 0; i < 30; i++, Host.Step())
                flashes.Add(alarm.EmissionValue);
            Assert.True(siren.isPlaying);
            // Over 30 frames the alarm emission takes exactly two distinct values while the siren
            // plays.
            Assert.Equal(2, flashes.Count);

            var lights = Named<StreetLightsController>("PlazaLights");
            var flare = lights.GetComponentsInChildren<StreetLightFlare>()[1];
            MoveTo(Player, Scenes.PlazaPlace + new Vector3(0, 0, -5));
            Host.Step();
            // Flare brightness is 1 minus the distance to the player over 200; at 50 units that is
            // 1 - 50/200 = 0.75.
            Assert.Equal(1 - (flare.transform.position - Player.transform.position).magnitude / 200, flare.flare.brightness, 3);
            var lamp = flare.GetComponentInParent<Renderer>();
            lamp.enabled = false;
            Host.Step(2);
            // The flare follows its lamp renderer within two steps. Disabling the controller
            // deactivates the flare at once, with no step.
            Assert.False(flare.flare.enabled);
            lamp.enabled = true;
            Host.Step(2);
            Assert.True(flare.flare.enabled);
            lights.enabled = false;
            Assert.False(flare.gameObject.activeSelf);

            var billboard = Named<BillboardObject>("PlazaBillboard").transform;
            // A dot product of 1 means the billboard faces the FPS camera exactly.
            Assert.Equal(1f, Vector3.Dot(billboard.forward, (Find<FPSController>().FPSCamera.transform.position - billboard.position).normalized), 3);
            var blimp = Named<WaypointsMoveObject>("Blimp").transform;
            was = blimp.position;
            Host.Run(2f);
            Assert.True((blimp.position - was).magnitude > 1);

            var fountain = Named<StaticAudioZone>("Fountain").transform;
            var jets = fountain.GetComponentsInChildren<AudioSource>(true).Last();
            MoveTo(Player, fountain.position);
            Host.Step();
            Assert.True(jets.isPlaying);
            Host.Run(5f);
            // The fountain jets play when the player reaches the fountain and are inactive in the
            // hierarchy after 5 s.
            Assert.False(jets.gameObject.activeInHierarchy);
            MoveTo(Player, Scenes.LakePlace);
            var splash = Named<TimedObjectDisabler>("LakeSplash");
            Assert.True(splash.gameObject.activeSelf);
            Host.Run(1f);
            Assert.False(splash.gameObject.activeSelf);

            var blinker = Find<PolicePost>().GetComponentInChildren<PoliceBlinker>().GetComponentsInChildren<LensFlare>(true);
            // Exactly one blinker flare is active, and it turns off within 0.25 s.
            var on = Assert.Single(blinker, f => f.gameObject.activeSelf);
            Host.Run(0.25f);
            Assert.False(on.gameObject.activeSelf);

            Find<GlobalEventsBehaviour>().OnPlayerEnterCar(CurrentCar.GetComponent<RCC_EnterExitCar>());
            var canvas = Find<CarCanvas>();
            var glass = Named<RCC_LightEmission>("LampGlass", CurrentCar).GetComponent<Renderer>().materials[0];
            Host.Step();
            // Before the lights are switched on, the lamp glass emission is dark (green below
            // 0.1).
            Assert.True(glass.GetColor("_EmissionColor").g < 0.1f);
            canvas.lightsToggle.isOn = true;
            canvas.leftToggle.isOn = true;
            var lamps = CurrentCar.GetComponentsInChildren<RCC_Light>().ToDictionary(l => l.name);
            var left = new HashSet<float>();
            var right = new HashSet<float>();
            // Over 75 frames the left indicator takes both 0 and 1 while the right stays at 0. The
            // brake light holds 0.4 and the reverse light 0.
            for (int i = 0; i < 75; i++, Host.Step())
            {
                left.Add(lamps["IndicatorL"].LightIntencity);
                right.Add(lamps["IndicatorR"].LightIntencity);
            }
            Assert.True(lamps["HeadLightL"].GetComponentInChildren<LensFlare>().brightness > 0.95f);
            Assert.True(glass.GetColor("_EmissionColor").g > 0.9f);
            Assert.True(lamps["HeadLightR"].GetComponent<Light>().intensity > 0.95f);
            Assert.Equal(0.4f, lamps["BrakeLight"].LightIntencity);
            Assert.Equal(0f, lamps["ReverseLight"].LightIntencity);
            Assert.Equal(new HashSet<float> { 0, 1 }, left);
            Assert.Equal(new HashSet<float> { 0 }, right);
        }

        static void Ram(Transform target)
        {
            var body = CurrentCar.GetComponent<Rigidbody>();
            // Places the current car 1.2 units to the right of the target, facing left, and drives
            // it into the target at 10 units per second for a single step.
            CurrentCar.transform.SetPositionAndRotation(target.position + Vector3.right * 1.2f, Quaternion.LookRotation(Vector3.left));
            body.velocity = Vector3.left * 10;
            Host.Step();
            body.velocity = Vector3.zero;
            // Stops the car and parks it far away so the target gets no further contact in later
            // steps.
            CurrentCar.transform.position = new Vector3(-500, 0, -500);
        }
    }
}
