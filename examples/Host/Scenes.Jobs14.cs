/*
 * Builds prefabs and city areas for traffic, police and plaza life. Register14 ties four resource
 * paths to builders for a police car, policeman, traffic car and civilian, which the city parts
 * later load by the same constants. CarParts14 adds door sounds and six lamps to a car.
 * CityParts14 adds audio listeners, then builds the lake, police post, traffic district, weapons,
 * music and plaza in turn; BuildMusic runs before BuildPlaza, which aims its orbit camera at the
 * fountain it returns.
 */
using System.Linq;
using TalleTra.LowPolyPoliceOfficersPack;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

namespace GameHost
{
    // The city and car parts of jobs J40–J45: the lake, the police post, traffic and pedestrians, the bat,
    // music and sound, and the plaza's doors, lights and ambient objects. They stand away from the garage.
    public static partial class Scenes
    {
        /// <summary>
        /// Layer indices for traffic cars, road points and walk points; masks are built from them
        /// as 1 &lt;&lt; layer, for example 1 &lt;&lt; 21 for road points.
        /// </summary>
        public const int TrafficLayer = 20;
        public const int RoadPointLayer = 21;
        public const int WalkPointLayer = 22;
        public const string PoliceCarPrefab = "Police/Car";
        public const string PolicemanPrefab = "Police/Policeman";
        public const string TrafficCarPrefab = "Traffic/Car";
        public const string CivilianPrefab = "Traffic/Civilian";
        /// <summary>
        /// Area origins, spaced 200 apart, that the builders below add local offsets to.
        /// </summary>
        public static readonly Vector3 LakePlace = new Vector3(200, 0, -200);
        public static readonly Vector3 PolicePlace = new Vector3(200, 0, 0);
        public static readonly Vector3 PlazaPlace = new Vector3(200, 0, 200);
        public static readonly Vector3 DistrictPlace = new Vector3(400, 0, 0);

        static void Register14()
        {
            Host.RegisterPrefab(PoliceCarPrefab, BuildPoliceCar);
            Host.RegisterPrefab(PolicemanPrefab, BuildPoliceman);
            Host.RegisterPrefab(TrafficCarPrefab, BuildTrafficCar);
            Host.RegisterPrefab(CivilianPrefab, BuildCivilian);
        }

        /// <summary>
        /// Sets the world position and hands back the same component, so creation and placement fit
        /// in one expression.
        /// </summary>
        static T At<T>(T component, Vector3 position) where T : Component
        {
            component.transform.position = position;
            return component;
        }

        static GameObject At(GameObject go, Vector3 position)
        {
            go.transform.position = position;
            return go;
        }

        // Car parts: door sounds and the lamps that follow the car's lights and indicators.

        static void CarParts14(GameObject car)
        {
            // Only doors already under the car are found, so this needs to run after the doors
            // exist.
            foreach (var door in car.GetComponentsInChildren<CarDoorHolder>())
            {
                var sound = door.gameObject.AddComponent<InteractiveSound>();
                sound.open = Resources.Load<AudioClip>("Audio/DoorOpen");
                sound.close = Resources.Load<AudioClip>("Audio/DoorClose");
            }
            var lamps = new[]
            {
                CarLamp(car, "HeadLightL", RCC_LightType.HeadLight, new Vector3(-0.6f, 0.6f, 2.2f)),
                CarLamp(car, "HeadLightR", RCC_LightType.HeadLight, new Vector3(0.6f, 0.6f, 2.2f)),
                CarLamp(car, "BrakeLight", RCC_LightType.BrakeLight, new Vector3(0, 0.8f, -2.2f)),
                CarLamp(car, "ReverseLight", RCC_LightType.ReverseLight, new Vector3(0, 0.5f, -2.2f)),
                CarLamp(car, "IndicatorL", RCC_LightType.Indicator, new Vector3(-0.8f, 0.6f, 2.1f)),
                CarLamp(car, "IndicatorR", RCC_LightType.Indicator, new Vector3(0.8f, 0.6f, 2.1f)),
            };
            var glass = RendererOf("LampGlass", car, "Materials/CarLamps").gameObject.AddComponent<RCC_LightEmission>();
            // Take(2) picks the two headlights, the first entries of lamps, so the shared lamp
            // glass glows only with them.
            glass.lightConfigs = lamps.Take(2).Select(l => new RCC_LightEmission.LightConfig { sharedLight = l, color = Glow(Color.white) }).ToArray();
        }

        /// <summary>
        /// Colour keys run from black at 0 to the given colour at 1 with alpha fixed at 1; for
        /// white, 0.5 gives mid grey.
        /// </summary>
        static Gradient Glow(Color color)
        {
            var gradient = new Gradient();
            gradient.SetKeys(new[] { new GradientColorKey(Color.black, 0), new GradientColorKey(color, 1) }, new[] { new GradientAlphaKey(1, 0) });
            return gradient;
        }

        static RCC_Light CarLamp(GameObject car, string name, RCC_LightType type, Vector3 position)
        {
            var lamp = Add<RCC_Light>(name, car);
            lamp.lightType = type;
            lamp.transform.localPosition = position;
            // Each lamp glows through its own lens renderer; its flare brightness and light
            // intensity start at 0.
            lamp.emitRenderers = new[] { new RCC_Light.EmissiveRenderer { renderer = RendererOf("Lens", lamp.gameObject, "Materials/CarLamps"), color = Glow(Color.white) } };
            Add<LensFlare>("Flare", lamp.gameObject).brightness = 0;
            lamp.gameObject.AddComponent<Light>().intensity = 0;
            return lamp;
        }

        // Prefabs

        static void BuildPoliceCar(GameObject root)
        {
            RendererOf("Body", root, "Materials/PoliceCar");
            var siren = Go("Siren", root);
            SoundOf(siren, "Audio/Siren", false);
            siren.AddComponent<Horn>();
            var bar = Add<PoliceBlinker>("LightBar", root);
            bar.transform.localPosition = new Vector3(0, 1.6f, 0);
            // The light bar holds a red flare at x -0.4 and a blue one at x 0.4, with interval
            // 0.25.
            bar.interval = 0.25f;
            Add<LensFlare>("Red", bar.gameObject).transform.localPosition = new Vector3(-0.4f, 0, 0);
            Add<LensFlare>("Blue", bar.gameObject).transform.localPosition = new Vector3(0.4f, 0, 0);
        }

        static void BuildPoliceman(GameObject root)
        {
            // Policeman and civilian share a 0.6 by 1.8 by 0.6 body box centred 0.9 up, so its
            // base is at the root.
            BoxOf(root, new Vector3(0, 0.9f, 0), new Vector3(0.6f, 1.8f, 0.6f));
            root.AddComponent<Policeman>();
            Add<Animator>("Model", root);
            var spine = Go("Spine", root);
            spine.transform.localPosition = new Vector3(0, 1.2f, 0);
            // The spine's rigidbody is kinematic, with a joint and the ragdoll components on the
            // root.
            spine.AddComponent<Rigidbody>().isKinematic = true;
            spine.AddComponent<CharacterJoint>();
            root.AddComponent<RagdollConfigurator>();
            root.AddComponent<RagdollForce>();
        }

        static void BuildTrafficCar(GameObject root)
        {
            root.layer = TrafficLayer;
            BoxOf(root, new Vector3(0, 0.75f, 0), new Vector3(2f, 1.5f, 4.5f));
            root.AddComponent<NavMeshAgent>();
            root.AddComponent<NavMeshObstacle>();
            var chasis = Go("Chasis", root);
            RendererOf("Body", chasis, "Materials/CarPaint").gameObject.AddComponent<RandomColorRenderer>();
            for (int i = 0; i < 4; i++)
            {
                var wheel = Add<TrafficCarWheel>("Wheel" + i, chasis);
                wheel.transform.localPosition = WheelPlace(i);
                // Only wheels 0 and 1 steer; all four sit at WheelPlace(i) on the chassis.
                wheel.applySteering = i < 2;
            }
            var car = root.AddComponent<TrafficCar>();
            car.chasis = chasis.transform;
            car.maxCarSpeed = 8;
            // Bit 0 is Unity's Default layer, so traffic checks Default, player cars and other
            // traffic; with TrafficLayer 20 its bit is 1048576.
            car.collisionMask = 1 | (1 << CarLayer) | (1 << TrafficLayer);
            car.hornClip = Resources.Load<AudioClip>("Audio/TrafficHorn");
            car.soundConfig.clip = Resources.Load<AudioClip>("Audio/TrafficEngine");
        }

        static void BuildCivilian(GameObject root)
        {
            BoxOf(root, new Vector3(0, 0.9f, 0), new Vector3(0.6f, 1.8f, 0.6f));
            // Civilians move by NavMeshAgent at speed 1.5.
            root.AddComponent<NavMeshAgent>().speed = 1.5f;
            var model = Add<Animator>("Model", root).gameObject;
            model.AddComponent<MeshRenderer>().sharedMaterials = new[] { Resources.Load<Material>("Materials/Civilian") };
            // Textures load from Textures/CivilianA, B and C, and RandomTextureRenderer gets all
            // three.
            model.AddComponent<RandomTextureRenderer>().textures = new[] { "A", "B", "C" }.Select(t => Resources.Load<Texture>("Textures/Civilian" + t)).ToArray();
            var hips = Go("Hips", root);
            hips.transform.localPosition = new Vector3(0, 1, 0);
            hips.AddComponent<Rigidbody>().isKinematic = true;
            hips.AddComponent<CivilianRagdollPart>();
            var civilian = root.AddComponent<Civilian>();
            civilian.dieSounds = new[] { Resources.Load<AudioClip>("Audio/Scream") };
            // pointMask matches the layer BuildDistrict puts walk points on.
            civilian.pointMask = 1 << WalkPointLayer;
        }

        // The city

        static void CityParts14(GlobalEventsBehaviour events)
        {
            // All city areas here share Canvas14.
            var canvas = Add<Canvas>("Canvas14").gameObject;
            var fps = Object.FindObjectOfType<FPSController>();
            fps.FPSCamera.gameObject.AddComponent<AudioListener>();
            Object.FindObjectOfType<RCC_Camera>().gameObject.AddComponent<AudioListener>();
            BuildLake(canvas, events);
            BuildPolicePost(canvas);
            BuildDistrict();
            BuildWeapons(canvas, fps);
            // BuildMusic runs first in this call so its fountain can be passed to BuildPlaza.
            BuildPlaza(fps, BuildMusic());
        }

        static void BuildLake(GameObject canvas, GlobalEventsBehaviour events)
        {
            var lake = At(Add<DrowningController>("Lake"), LakePlace);
            lake.playerLayer = 1 << PlayerLayer;
            lake.carLayer = 1 << CarLayer;
            lake.drowningTime = 5;
            lake.drownedUI = Group("DrownedUI", canvas);
            // The drowned UI's Restart reuses the global events' OnRestartPressed.
            ButtonOf("Restart", lake.drownedUI.gameObject).onClick.AddListener(events.OnRestartPressed);

            var surface = Go("Surface", lake.gameObject);
            // The surface box is 2 tall centred 1 up, spanning y 0 to 2; the underwater box is 9
            // tall centred at -5, spanning y -9.5 to -0.5, both 30 by 30.
            BoxOf(surface, new Vector3(0, 1, 0), new Vector3(30, 2, 30));
            surface.AddComponent<DrowningTrigger>().type = DrowningTrigger.Type.Surface;
            var under = Go("UnderWater", lake.gameObject);
            BoxOf(under, new Vector3(0, -5, 0), new Vector3(30, 9, 30));
            under.AddComponent<DrowningTrigger>().type = DrowningTrigger.Type.UnderWater;
            RendererOf("Water", lake.gameObject, "Materials/Water").gameObject.AddComponent<WaterScript>();

            var splash = Go("LakeSplash", lake.gameObject, false);
            SoundOf(splash, "Audio/Splash", true);
            splash.AddComponent<TimedObjectDisabler>().time = 1;
            // Any collider entering the surface turns the splash on; its TimedObjectDisabler has
            // time 1.
            surface.AddComponent<ColliderEventTrigger>().onEnter.AddListener(c => splash.SetActive(true));

            var ui = Add<DrowningUI>("DrowningUI", canvas);
            ui.ui = Group("Drowning", ui.gameObject);
            ui.drowningImage = Add<Image>("Progress", ui.ui.gameObject);
            ui.timerText = Label("Timer", ui.ui.gameObject);
        }

        static void BuildPolicePost(GameObject canvas)
        {
            var ui = Add<PoliceUI>("PoliceUI", canvas);
            ui.ui = Group("SpeedUI", ui.gameObject);
            ui.image = Add<Image>("Speedometer", ui.ui.gameObject);
            ui.speedText = Label("Speed", ui.ui.gameObject);
            ui.speedLimitText = Label("SpeedLimit", ui.ui.gameObject);
            ui.stopUI = Group("StopUI", ui.gameObject);
            ui.reasonText = Label("Reason", ui.stopUI.gameObject);
            ui.priceText = Label("Price", ui.stopUI.gameObject);
            // Pay and Surrender on the stop screen call the UI's own handlers; the two text IDs
            // name the stop reasons.
            ButtonOf("Pay", ui.stopUI.gameObject).onClick.AddListener(ui.OnPayButtonPressed);
            ButtonOf("Surrender", ui.stopUI.gameObject).onClick.AddListener(ui.OnSurrenderButtonPressed);
            ui.speedLimitReasonTextId = "police_speed_limit";
            ui.hitPolicemanReasonTextId = "police_hit_policeman";

            var post = At(Add<PolicePost>("PolicePost"), PolicePlace);
            // Expects PolicePost to bring a BoxCollider; the trigger zone is 10 wide and 80 long,
            // covering z -40 to 40 around PolicePlace.
            var zone = post.GetComponent<BoxCollider>();
            zone.center = new Vector3(0, 1, 0);
            zone.size = new Vector3(10, 3, 80);
            zone.isTrigger = true;
            post.mask = 1 << CarLayer;
            post.carSpawn = PointOf("CarSpawn", post.gameObject, new Vector3(8, 0, 0));
            post.policemanSpawn = PointOf("PolicemanSpawn", post.gameObject, new Vector3(6, 0, 2));
            // Car and policeman lists load by the paths Register14 registers.
            post.cars = new[] { Resources.Load<GameObject>(PoliceCarPrefab) };
            post.policemans = new[] { Resources.Load<GameObject>(PolicemanPrefab) };
            var checkpoint = Go("Checkpoint", post.gameObject);
            // A 10 by 3 by 4 checkpoint box spans the zone at its centre.
            BoxOf(checkpoint, new Vector3(0, 1, 0), new Vector3(10, 3, 4), true);
            checkpoint.AddComponent<PolicePostTrigger>();
        }

        static void BuildDistrict()
        {
            var roads = Go("Roads");
            // A 60 by 60 square around DistrictPlace, with corners (-30,-30), (-30,30), (30,30),
            // (30,-30) in x and z.
            var corners = new[] { new Vector3(-30, 0, -30), new Vector3(-30, 0, 30), new Vector3(30, 0, 30), new Vector3(30, 0, -30) };
            var points = new TrafficRoadPoint[8];
            for (int i = 0; i < points.Length; i++)
            {
                var from = corners[i / 2];
                // Even i is corner i / 2 and odd i is the midpoint to the next corner; i = 3 gives
                // the midpoint of (-30, 30) and (30, 30), which is (0, 30), and i = 7 wraps
                // through % 4 to the midpoint of (30, -30) and (-30, -30).
                var position = i % 2 == 0 ? from : (from + corners[(i / 2 + 1) % 4]) / 2;
                points[i] = At(Add<TrafficRoadPoint>("RoadPoint" + i, roads), DistrictPlace + position);
                points[i].gameObject.layer = RoadPointLayer;
            }
            for (int i = 0; i < points.Length; i++)
                points[i].nextPoints.Add(points[(i + 1) % points.Length]);
            // Traffic uses the road-point layer and a cap of 4, civilians the walk-point layer and
            // 6.
            CityLifeOf<TrafficController>("Traffic", TrafficCarPrefab, RoadPointLayer, 4, "TrafficCars");

            var walks = Go("Sidewalks");
            for (int i = 0; i < 6; i++)
            {
                // Six walk points at x -20 to 20 in steps of 8, at z -36, six units outside the
                // road square's -30 edge.
                var point = At(Add<CivilianPoint>("WalkPoint" + i, walks), DistrictPlace + new Vector3(i * 8 - 20, 0, -36));
                point.gameObject.layer = WalkPointLayer;
            }
            CityLifeOf<CivilianController>("Civilians", CivilianPrefab, WalkPointLayer, 6, "People");
        }

        /// <summary>
        /// Gives a city life controller one prefab, a mask from the layer, its maximum count near
        /// the camera and a named container child.
        /// </summary>
        static void CityLifeOf<T>(string name, string prefab, int layer, int most, string container) where T : BaseCityLifeController
        {
            var controller = Add<T>(name);
            controller.entityPrefabs = new[] { Resources.Load<GameObject>(prefab) };
            controller.mask = 1 << layer;
            controller.maxEntitysAroundCamera = most;
            controller.container = Go(container, controller.gameObject).transform;
        }

        static void BuildWeapons(GameObject canvas, FPSController fps)
        {
            var holder = Add<WeaponHolder>("Weapons", fps.FPSmain.gameObject);
            holder.transform.localPosition = new Vector3(0, 0.6f, 0);
            // Both weapons are WeaponMeele with ids fists and bat from their lowered names; range
            // is 1 for fists and 1.6 for the bat.
            var fists = MeleeOf("Fists", holder.gameObject, 1f);
            var bat = MeleeOf("Bat", holder.gameObject, 1.6f);
            bat.fireIcon = Resources.Load<Sprite>("UI/BatIcon");
            fists.fireIcon = Resources.Load<Sprite>("UI/FistIcon");

            var ui = Add<WeaponUI>("WeaponUI", canvas);
            ui.ui = Group("Weapon", ui.gameObject);
            ui.fireImage = Add<Image>("FireIcon", ui.ui.gameObject);
            ButtonOf("Fire", ui.ui.gameObject).onClick.AddListener(ui.OnFirePressed);
            ButtonOf("Hide", ui.ui.gameObject).onClick.AddListener(holder.HideWeapon);
            ButtonOf("Fists", Object.FindObjectOfType<FPSCanvas>().gameObject).onClick.AddListener(() => holder.ShowGun());

            var pickup = At(Add<PickupWeapon>("BatPickup"), PlazaPlace + new Vector3(4, 0, -8));
            // The pickup's id matches the bat's id, bat, and points at the same weapon.
            pickup.id = bat.id;
            pickup.weapon = bat;
            RendererOf("Model", pickup.gameObject, "Materials/Bat");
            // The thumb has a null parent and sits one unit above the pickup's world position.
            ThumbOf<WeaponThumb>("BatThumb", null, pickup.transform.position + Vector3.up).weapon = pickup;
        }

        static WeaponMeele MeleeOf(string name, GameObject holder, float range)
        {
            var weapon = Add<WeaponMeele>(name, holder);
            weapon.id = name.ToLowerInvariant();
            weapon.range = range;
            // Mask 1 is the Default layer only.
            weapon.mask = 1;
            weapon.fireSound = Resources.Load<AudioClip>("Audio/Swing");
            weapon.hitSound = Resources.Load<AudioClip>("Audio/Hit");
            Add<Animator>("Hands", weapon.gameObject);
            return weapon;
        }

        static Transform BuildMusic()
        {
            var music = Add<StaticSoundManager>("Music");
            music.musicLoop = new[] { "City0", "City1" }.Select(c => Resources.Load<AudioClip>("Audio/" + c)).ToArray();
            music.overrideLoop = true;
            // GetComponent expects the manager's object to already hold an AudioSource.
            music.GetComponent<AudioSource>().playOnAwake = false;

            var jukebox = At(Add<MusicPlayer>("Jukebox"), PlazaPlace + new Vector3(10, 0, 10));
            // The jukebox playlist loads Song0 to Song2 from Audio/, and its thumb uses the toggle
            // prefab bound to the jukebox.
            jukebox.playlist = new[] { "Song0", "Song1", "Song2" }.Select(c => Resources.Load<AudioClip>("Audio/" + c)).ToArray();
            jukebox.GetComponent<AudioSource>().playOnAwake = false;
            Add<Rotator>("Record", jukebox.gameObject).rotationVector = new Vector3(0, 200, 0);
            var thumb = ThumbOf<InteractiveMusicThumb>("JukeboxThumb", jukebox.gameObject, Vector3.up);
            thumb.attachedObject = jukebox;
            thumb.prefab = Resources.Load<GameObject>(ToggleThumbPrefab);

            var fountain = At(Go("Fountain"), PlazaPlace);
            var ambience = SoundOf(fountain, "Audio/Fountain", true, true);
            ambience.minDistance = 5;
            // With AudioSource rolloff the fountain sounds full within 5 units and attenuates out
            // to 45.
            ambience.maxDistance = 45;
            fountain.AddComponent<StaticAudioZone>().volume = 0.8f;
            var show = Go("Show", fountain, false);
            var jets = Go("Jets", fountain, false);
            SoundOf(jets, "Audio/Jets", true, true);
            // Show flow: entering ShowZone activates show; its TimedEvents onStart turns the jets
            // on and onFinish, with duration 5, turns show off; disabling show then turns the jets
            // off.
            var timed = show.AddComponent<TimedEvents>();
            timed.duration = 5;
            timed.onStart.AddListener(() => jets.SetActive(true));
            timed.onFinish.AddListener(() => show.SetActive(false));
            show.AddComponent<ObjectEvents>().onDisabled.AddListener(() => jets.SetActive(false));
            // TriggerOf is passed PlayerLayer as a layer index here, while other calls above pass
            // masks.
            TriggerOf("ShowZone", fountain, Vector3.up, new Vector3(6, 2, 6), PlayerLayer).enter.AddListener(() => show.SetActive(true));
            // Returned so BuildPlaza can aim its orbit camera at the fountain.
            return fountain.transform;
        }

        static void BuildPlaza(FPSController fps, Transform fountain)
        {
            var shop = At(Go("Shop"), PlazaPlace + new Vector3(-10, 0, 10));
            var door = Add<InteractiveTransform>("ShopDoor", shop);
            door.transform.localPosition = new Vector3(0, 1, 0);
            door.moveOnInteract = true;
            door.targetLocalPosition = new Vector3(1.2f, 1, 0);
            // The door slides from local x 0 to 1.2 in 0.5; the sensor box two units in front
            // works it for the player or a car.
            door.time = 0.5f;
            var sensor = Go("ShopDoorSensor", shop);
            BoxOf(sensor, new Vector3(0, 1, -2), new Vector3(4, 2, 4), true);
            var opener = sensor.AddComponent<InteractiveTransformOpener>();
            opener.transforms = new[] { door };
            opener.mask = (1 << PlayerLayer) | (1 << CarLayer);

            var bin = At(Go("PlazaBin"), PlazaPlace + new Vector3(0, 0, -10));
            BoxOf(bin, new Vector3(0, 0.5f, 0), new Vector3(0.8f, 0.8f, 0.8f));
            var brokable = bin.AddComponent<Brokable>();
            brokable.clip = Resources.Load<AudioClip>("Audio/Crash");
            brokable.audio = SoundOf(Go("CrashSound"), "Audio/Crash", false);
            // The fragments container is a separate root placed at the bin's world position, not a
            // child of the bin.
            brokable.fragmentsContainer = At(Go("PlazaBinFragments"), bin.transform.position).transform;
            for (int i = 0; i < 3; i++)
                Add<BrokenFragment>("Fragment" + i, brokable.fragmentsContainer.gameObject).transform.localPosition = new Vector3(i * 0.2f - 0.2f, 0.4f, 0);

            var bank = At(Add<AlarmSystem>("PlazaBank"), PlazaPlace + new Vector3(-20, 0, -10));
            SoundOf(Go("Siren", bank.gameObject), "Audio/Alarm", true);
            var alarmLamp = Add<AlarmRenderer>("AlarmLamp", bank.gameObject);
            Paint(alarmLamp, "Materials/AlarmLamp");
            // The alarm lamp's emission follows Glow(Color.red), black to red.
            alarmLamp.emissionGradient = Glow(Color.red);

            var lights = At(Add<StreetLightsController>("PlazaLights"), PlazaPlace);
            lights.color = new Color(1, 0.8f, 0.5f, 1);
            for (int i = 0; i < 3; i++)
            {
                var lamp = RendererOf("Lamp" + i, lights.gameObject, "Materials/StreetLamp");
                // Three lamps at x -15, 0 and 15, five up and 15 along z.
                lamp.transform.localPosition = new Vector3(i * 15 - 15, 5, 15);
                Add<StreetLightFlare>("Flare", lamp.gameObject);
            }

            var orbit = At(Add<Camera>("PlazaCamera"), PlazaPlace + new Vector3(0, 3, -8));
            // Both extra cameras start disabled; the orbit one targets the fountain at distance 8.
            orbit.enabled = false;
            orbit.transform.rotation = Quaternion.Euler(20, 0, 0);
            var mouseOrbit = orbit.gameObject.AddComponent<MouseOrbitImproved>();
            mouseOrbit.target = fountain;
            mouseOrbit.distance = 8;
            mouseOrbit.speed = 20;
            var free = At(Add<Camera>("PlazaFreeCamera"), PlazaPlace + new Vector3(0, 20, -30));
            free.enabled = false;
            free.gameObject.AddComponent<FreeCamera>();

            var billboard = At(Add<BillboardObject>("PlazaBillboard"), PlazaPlace + new Vector3(15, 4, 0));
            // The billboard's look target is the FPS camera.
            billboard.lookTransform = fps.FPSCamera.transform;
            RendererOf("Poster", billboard.gameObject, "Materials/Poster");

            var route = Add<Waypoints>("BlimpRoute");
            for (int i = 0; i < 4; i++)
                route.points.Add(At(Go("Waypoint" + i, route.gameObject), PlazaPlace + new Vector3(i % 3 == 0 ? -100 : 100, 60, i < 2 ? -100 : 100)).transform);
            var blimp = Add<WaypointsMoveObject>("Blimp");
            // Expects WaypointsMoveObject's object to have a Rigidbody.
            blimp.GetComponent<Rigidbody>().mass = 5000;
            blimp.waypoints = route;
            RendererOf("Envelope", blimp.gameObject, "Materials/Blimp");
        }
    }
}
