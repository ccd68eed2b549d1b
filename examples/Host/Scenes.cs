/*
 * Registers prefab and scene builders with Host, then builds each car, wheel, menu and city
 * entirely in code by creating named GameObjects and wiring their components. Register runs once
 * per static lifetime: it registers three car variants per entry in Cars, two wheel paths and the
 * two scenes, then calls the numbered Register methods. BuildCar, BuildMenu and BuildCity use the
 * small helpers (Go, Add, Group, ButtonOf, ToggleOf and the like) to make children under a parent,
 * and each ends by calling its numbered CarParts, MenuParts or CityParts methods. The layer
 * constants tie objects to masks: objects get a layer number, while triggers and PlayerBehaviour
 * get the matching bit, 1 << layer.
 */
using LocalizationWizard;
using RALNEDEX;
using UnityEngine;
using UnityEngine.UI;

namespace GameHost
{
    // The scenes and prefabs of the game, built in code the way the editor would hold them.
    // Shared by the start and the tests.
    public static partial class Scenes
    {
        /// <summary>
        /// Scene indexes passed to Host.RegisterScene; the menu's Play button loads CityScene
        /// through SceneLoader.LoadScene.
        /// </summary>
        public const int MenuScene = 0;
        public const int CityScene = 1;
        /// <summary>
        /// Layer numbers are used both as GameObject.layer and, shifted, as mask bits; for example
        /// CarLayer 8 becomes the mask 1 &lt;&lt; 8 = 256.
        /// </summary>
        public const int CarLayer = 8;
        public const int PlayerLayer = 9;
        public const int InteractiveLayer = 10;
        public const int AICarLayer = 12;
        /// <summary>
        /// Each name gives three prefab paths, such as "Cars/Sedan", "Cars/SedanGarage" and
        /// "Cars/SedanAI", and the lowercase id "sedan". The menu makes one toggle per entry, and
        /// the city makes one garage and one dealer hall per entry.
        /// </summary>
        public static readonly string[] Cars = { "Sedan", "Pickup", "Hatchback", "Sport" };

        /// <summary>
        /// Static guard that makes Register idempotent, so repeated calls add no duplicate prefab
        /// or scene registrations.
        /// </summary>
        static bool registered;

        public static void Register()
        {
            if (registered)
                return;
            // Set before anything is registered, so even if a registration throws, later calls
            // still return early.
            registered = true;
            foreach (var car in Cars)
            {
                // Computed once per car and captured by all three lambdas, so "Pickup" gives
                // "pickup" to each variant's TuningController and, for the player variant, to its
                // Odometer.
                string id = car.ToLowerInvariant();
                // Player variant: BuildCar with player true adds Gasoline and an Odometer.
                Host.RegisterPrefab("Cars/" + car, root => BuildCar(root, id, true));
                // Dealer or garage copy: the same car without fuel or odometer.
                Host.RegisterPrefab("Cars/" + car + "Garage", root => BuildCar(root, id, false));
                // The layer is set after BuildCar, so it overwrites CarLayer with 12. AI cars
                // therefore fall outside masks built from CarLayer, such as
                // PlayerBehaviour.carLayer.
                Host.RegisterPrefab("Cars/" + car + "AI", root => { BuildCar(root, id, false); root.layer = AICarLayer; });
            }
            // Both wheel paths share one builder, so stock and sport wheels come out identical
            // here.
            Host.RegisterPrefab("Wheels/Stock", BuildWheel);
            Host.RegisterPrefab("Wheels/Sport", BuildWheel);
            Host.RegisterScene(MenuScene, "MainMenu", BuildMenu);
            Host.RegisterScene(CityScene, "City", BuildCity);
            Register7();
            Register8();
            Register9();
            Register10();
            Register14();
        }

        // Helpers

        public static GameObject Go(string name, GameObject parent = null, bool active = true)
        {
            var go = new GameObject(name);
            // worldPositionStays is false, so the child keeps a zero local position and rotation
            // relative to its parent.
            if (parent != null)
                go.transform.SetParent(parent.transform, false);
            // Deactivated after parenting; components added later to an inactive object do not get
            // Awake until it is activated.
            if (!active)
                go.SetActive(false);
            return go;
        }

        static Transform PointOf(string name, GameObject parent, Vector3 position)
        {
            var point = Go(name, parent).transform;
            point.localPosition = position;
            return point;
        }

        /// <summary>
        /// Returns the component, not the GameObject; callers reach the object through .gameObject.
        /// </summary>
        public static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
        {
            return Go(name, parent, active).AddComponent<T>();
        }

        public static GUIGroup Group(string name, GameObject parent, bool active = true)
        {
            var go = Go(name, parent, active);
            go.AddComponent<CanvasGroup>();
            var group = go.AddComponent<GUIGroup>();
            // Fading is switched off for every group built here.
            group.fade = false;
            return group;
        }

        public static Text Label(string name, GameObject parent)
        {
            return Add<Text>(name, parent);
        }

        public static Button ButtonOf(string name, GameObject parent, bool active = true)
        {
            var button = Add<Button>(name, parent, active);
            // The Button's target graphic is an Image on the same object.
            button.targetGraphic = button.gameObject.AddComponent<Image>();
            return button;
        }

        public static Toggle ToggleOf(string name, GameObject parent)
        {
            var toggle = Add<Toggle>(name, parent);
            toggle.targetGraphic = toggle.gameObject.AddComponent<Image>();
            // The check graphic is a separate "Checkmark" child, so Unity can show and hide it
            // apart from the background.
            toggle.graphic = Add<Image>("Checkmark", toggle.gameObject);
            return toggle;
        }

        static BoxCollider BoxOf(GameObject go, Vector3 center, Vector3 size, bool trigger = false)
        {
            var box = go.AddComponent<BoxCollider>();
            box.center = center;
            box.size = size;
            box.isTrigger = trigger;
            return box;
        }

        static MeshRenderer RendererOf(string name, GameObject parent, string material)
        {
            var renderer = Add<MeshRenderer>(name, parent);
            // Replaces all materials with the single one loaded from Resources by path.
            renderer.sharedMaterials = new[] { Resources.Load<Material>(material) };
            return renderer;
        }

        static AudioSource SoundOf(GameObject go, string clip, bool playOnAwake, bool loop = false)
        {
            var source = go.AddComponent<AudioSource>();
            source.clip = Resources.Load<AudioClip>(clip);
            source.playOnAwake = playOnAwake;
            source.loop = loop;
            return source;
        }

        static T ThumbOf<T>(string name, GameObject parent, Vector3 position) where T : InteractiveThumb
        {
            var go = Go(name, parent);
            // Interactive thumbs go on InteractiveLayer (10), which matches the mask 1 << 10 given
            // to PlayerBehaviour.interactiveLayer.
            go.layer = InteractiveLayer;
            go.transform.localPosition = position;
            return go.AddComponent<T>();
        }

        static TriggerEvents TriggerOf(string name, GameObject parent, Vector3 position, Vector3 size, int layer)
        {
            var go = Go(name, parent);
            go.transform.localPosition = position;
            BoxOf(go, Vector3.zero, size, true);
            var trigger = go.AddComponent<TriggerEvents>();
            // Converts the layer number into a one-bit mask; PlayerLayer 9 gives 512.
            trigger.mask = 1 << layer;
            return trigger;
        }

        static MissionTrigger MissionTriggerOf(string name, GameObject mission, MissionTrigger.Type type, Vector3 position, int mask)
        {
            var go = Go(name, mission);
            go.transform.localPosition = position;
            // Every mission trigger gets a fixed 8×4×8 trigger box centred on its object.
            BoxOf(go, Vector3.zero, new Vector3(8, 4, 8), true);
            var trigger = go.AddComponent<MissionTrigger>();
            trigger.type = type;
            // Unlike TriggerOf, the mask is stored as given, so callers must pass bits already
            // shifted, not a layer number.
            trigger.mask = mask;
            return trigger;
        }

        static T MissionUIOf<T>(string name, GameObject canvas) where T : MissionUI
        {
            var ui = Add<T>(name, canvas);
            // The enter dialog starts inactive and holds two groups: Enter, with the reward and
            // Start button, and Locked, with the lock timer.
            ui.enterDialog = Group("EnterDialog", ui.gameObject, false);
            ui.enterUI = Group("Enter", ui.enterDialog.gameObject);
            ui.reward = Label("Reward", ui.enterUI.gameObject);
            ButtonOf("Start", ui.enterUI.gameObject).onClick.AddListener(ui.OnStartMission);
            ui.enterTimerUI = Group("Locked", ui.enterDialog.gameObject);
            ui.lockTimerText = Label("LockTimer", ui.enterTimerUI.gameObject);
            // The Main, Finish and Fail groups all start inactive.
            ui.mainUI = Group("Main", ui.gameObject, false);
            ButtonOf("Exit", ui.mainUI.gameObject).onClick.AddListener(ui.OnExitMission);
            ui.finishUI = Group("Finish", ui.gameObject, false);
            ui.finalReward = Label("FinalReward", ui.finishUI.gameObject);
            ui.failUI = Group("Fail", ui.gameObject, false);
            return ui;
        }

        static void PlayerRows(GameObject parent, int count, bool active)
        {
            // Rows are named Player0 to Player(count-1) and share the given active state; a count
            // of zero adds nothing.
            for (int i = 0; i < count; i++)
            {
                var row = Add<PlayerUI>("Player" + i, parent, active);
                row.avatar = Add<Image>("Avatar", row.gameObject);
                row.name = Label("Name", row.gameObject);
                row.number = Label("Number", row.gameObject);
                row.distance = Label("Distance", row.gameObject);
                row.disconnected = Add<RectTransform>("Disconnected", row.gameObject);
            }
        }

        // Prefabs

        // Only the player's model keeps fuel and distance for its car id; the dealer and AI copies don't.
        static void BuildCar(GameObject root, string id, bool player)
        {
            // Cars are on layer 8, which matches PlayerBehaviour.carLayer; the AI variant changes
            // this afterwards.
            root.layer = CarLayer;
            var body = root.AddComponent<Rigidbody>();
            body.mass = 1200;
            // The box centre is at half its 1.5 height, so the collider's bottom sits at the
            // root's origin.
            BoxOf(root, new Vector3(0, 0.75f, 0), new Vector3(2f, 1.5f, 4.5f));
            var controller = root.AddComponent<RCC_CarControllerV3>();
            var enterExit = root.AddComponent<RCC_EnterExitCar>();
            enterExit.getOutPosition = PointOf("GetOutPosition", root, new Vector3(-1.5f, 0, 0.5f));
            root.AddComponent<CarBehaviour>();
            if (player)
            {
                root.AddComponent<Gasoline>();
                root.AddComponent<Odometer>().carId = id;
            }
            // Unlike fuel and odometer, tuning is added to every variant.
            root.AddComponent<TuningController>().carId = id;
            var names = new[] { "FL", "FR", "RL", "RR" };
            var colliders = new RCC_WheelCollider[4];
            var wheels = new Transform[4];
            // Index order FL, FR, RL, RR matches WheelPlace and the four controller slots assigned
            // below.
            for (int i = 0; i < 4; i++)
            {
                colliders[i] = Add<RCC_WheelCollider>("WheelCollider" + names[i], root);
                // Collider and visual wheel share the same local position for each index.
                colliders[i].transform.localPosition = WheelPlace(i);
                wheels[i] = Add<CarWheel>("Wheel" + names[i], root).transform;
                wheels[i].localPosition = WheelPlace(i);
            }
            controller.FrontLeftWheelCollider = colliders[0];
            controller.FrontRightWheelCollider = colliders[1];
            controller.RearLeftWheelCollider = colliders[2];
            controller.RearRightWheelCollider = colliders[3];
            controller.FrontLeftWheelTransform = wheels[0];
            controller.FrontRightWheelTransform = wheels[1];
            controller.RearLeftWheelTransform = wheels[2];
            controller.RearRightWheelTransform = wheels[3];
            Paint(Add<CarChasisRenderer>("Body", root), "Materials/CarPaint");
            Paint(Add<CarToneRenderer>("Glass", root), "Materials/CarGlass");
            Add<CarNumber>("Number", root);
            var horn = Go("Horn", root);
            SoundOf(horn, "Audio/Horn", false, true);
            horn.AddComponent<Horn>();
            AddPart(root, "DoorFL", CarPartType.DOOR_FL, true);
            AddPart(root, "DoorFR", CarPartType.DOOR_FR, true);
            AddPart(root, "DoorRL", CarPartType.DOOR_RL, true);
            AddPart(root, "DoorRR", CarPartType.DOOR_RR, true);
            AddPart(root, "Hood", CarPartType.HOOD, false);
            AddPart(root, "Trunk", CarPartType.TRUNK, false);
            // The returned lid marks the refuel pistol position. Only the player variant has
            // Gasoline, so GetComponent would find none on other variants.
            var lid = AddPart(root, "FuelLid", CarPartType.GAS_TANK, false);
            if (player)
                root.GetComponent<Gasoline>().pistolPosition = lid.transform;
            // The numbered part builders run after the base car is complete, so they can find all
            // of its components.
            CarParts7(root);
            CarParts11(root);
            CarParts12(root);
            CarParts10(root);
            CarParts14(root);
        }

        static Vector3 WheelPlace(int i)
        {
            // An even i puts the wheel on the left (x -0.8) and i < 2 puts it at the front (z
            // 1.4). For example, i=0 gives (-0.8, 0.35, 1.4) for FL and i=3 gives (0.8, 0.35,
            // -1.4) for RR.
            return new Vector3(i % 2 == 0 ? -0.8f : 0.8f, 0.35f, i < 2 ? 1.4f : -1.4f);
        }

        static void Paint(RendererHolder holder, string material)
        {
            holder.Renderer.sharedMaterials = new[] { Resources.Load<Material>(material) };
        }

        static CarPart AddPart(GameObject root, string name, CarPartType type, bool door)
        {
            var go = Go(name, root);
            var part = go.AddComponent<CarPart>();
            part.type = type;
            // Expects an InteractiveCarPart to be present once CarPart is added; nothing here adds
            // one.
            var interactive = go.GetComponent<InteractiveCarPart>();
            interactive.rotateOnInteract = true;
            // Doors swing 60° about Y, while the hood, trunk and fuel lid tilt -60° about X, each
            // over 0.5 seconds.
            interactive.targetLocalRotation = door ? new Vector3(0, 60, 0) : new Vector3(-60, 0, 0);
            interactive.time = 0.5f;
            if (door)
                go.AddComponent<CarDoorHolder>();
            return part;
        }

        static void BuildWheel(GameObject root)
        {
            Paint(Add<CarWheelRenderer>("Rim", root), "Materials/CarPaint");
        }

        // Scenes

        static void BuildMenu()
        {
            var canvas = Add<Canvas>("MenuCanvas").gameObject;
            var ui = canvas.AddComponent<MainMenuUI>();
            ui.carToggleGroup = Add<ToggleGroup>("CarToggles", canvas);
            // One toggle per car, all in one ToggleGroup so only one can be on. Each has a
            // "Default" group that acts as its default-car checkmark.
            for (int i = 0; i < Cars.Length; i++)
            {
                var toggle = ToggleOf("Car" + i, ui.carToggleGroup.gameObject);
                toggle.group = ui.carToggleGroup;
                toggle.gameObject.AddComponent<CarToggleHolder>().defaultCarCheckmark = Group("Default", toggle.gameObject);
            }
            ui.selectCarButton = Group("SelectCar", canvas);
            var select = ButtonOf("SelectButton", ui.selectCarButton.gameObject);
            ui.buyCarLabel = Group("BuyCar", canvas);
            // Play loads scene index 1, the city.
            ButtonOf("Play", canvas).onClick.AddListener(() => SceneLoader.LoadScene(CityScene));
            Add<TextLocalizationManager>("Localization");
            var menu = Add<MenuCarManager>("MenuCars");
            menu.carPlace = Go("CarPlace", menu.gameObject).transform;
            // Wired only after MenuCarManager exists, because the listener targets that instance.
            select.onClick.AddListener(menu.MarkCarAsDefault);
            MenuParts9(canvas);
            MenuParts13(canvas);
        }

        static void BuildCity()
        {
            Add<TextLocalizationManager>("Localization");
            Add<PlayerMoney>("PlayerMoney");

            var settingsCanvas = Add<Canvas>("SettingsCanvas").gameObject;
            var settings = settingsCanvas.AddComponent<GameSettings>();
            settings.ui = Group("SettingsUI", settingsCanvas);
            // Toggle state is stored under these prefs tags; damage defaults to on, and
            // transmission and inverse default to off.
            settings.damage = SettingsToggleOf("Damage", settings.ui.gameObject, "damage", true);
            settings.transmission = SettingsToggleOf("Transmission", settings.ui.gameObject, "transmission", false);
            settings.inverse = SettingsToggleOf("Inverse", settings.ui.gameObject, "inverse", false);
            var game = Add<GameController>("GameController");
            var events = game.gameObject.AddComponent<GlobalEventsBehaviour>();
            // Closing the settings makes GameController reread them.
            settings.onClose.AddListener(game.OnUpdateGameSettings);

            var managerUI = Add<CarManagerUI>("CarManagerUI");
            managerUI.speedUpDialog = Group("SpeedUpDialog", managerUI.gameObject);
            BuildDealerDialog(managerUI.gameObject);
            // Always exactly two delivery rows, whatever the number of cars.
            for (int i = 0; i < 2; i++)
            {
                var row = Add<CarDeliveringUI>("Delivering" + i, managerUI.gameObject);
                row.image = row.gameObject.AddComponent<Image>();
                row.nameText = Label("Name", row.gameObject);
                row.timeText = Label("Time", row.gameObject);
                row.button = ButtonOf("Button", row.gameObject);
            }

            var manager = Add<CarManager>("CarManager");
            for (int i = 0; i < Cars.Length; i++)
            {
                var garage = Add<GarageSpawnPlace>("Garage" + i, manager.gameObject);
                // Garages line up along x at 0, 5, 10 and 15. The dealer halls use the same x at z
                // = 50.
                garage.transform.position = new Vector3(i * 5f, 0, 0);
                var dealerHall = Go("DealerHall" + i, manager.gameObject);
                dealerHall.transform.position = new Vector3(i * 5f, 0, 50f);
                var dealer = Add<DealerSpawnPlace>("Dealer" + i, dealerHall);
                BoxOf(dealer.gameObject, Vector3.zero, new Vector3(4, 2, 4), true);
                // Only objects on PlayerLayer (mask 512) set off a dealer trigger.
                dealer.gameObject.AddComponent<DealerTrigger>().mask = 1 << PlayerLayer;
            }

            var player = Go("Player");
            player.layer = PlayerLayer;
            player.transform.position = new Vector3(0, 0, -10);
            var playerBody = player.AddComponent<Rigidbody>();
            // The body is kinematic, so physics does not push the player, yet the collider can
            // still fire the dealer and mission triggers.
            playerBody.isKinematic = true;
            // A 0.6×1.8×0.6 box centred on the player's origin.
            player.AddComponent<BoxCollider>().size = new Vector3(0.6f, 1.8f, 0.6f);
            var fps = player.AddComponent<FPSController>();
            fps.FPSmain = Go("FPSMain", player).transform;
            fps.FPSCamera = fps.FPSmain.gameObject.AddComponent<Camera>();
            player.AddComponent<FPSInputController>();
            var behaviour = player.AddComponent<PlayerBehaviour>();
            // The player interacts within 4 units, finding thumbs and cars through the two layer
            // masks.
            behaviour.radius = 4;
            behaviour.interactiveLayer = 1 << InteractiveLayer;
            behaviour.carLayer = 1 << CarLayer;

            // A second camera, separate from the FPS camera, used while driving.
            Add<RCC_Camera>("CarCamera").gameObject.AddComponent<Camera>();

            var fpsCanvas = Add<FPSCanvas>("FPSCanvas");
            fpsCanvas.carEnterButton = ButtonOf("EnterCar", fpsCanvas.gameObject);
            fpsCanvas.carEnterButton.onClick.AddListener(fpsCanvas.OnEnterCarButtonPressed);

            var carCanvas = Add<CarCanvas>("CarCanvas");
            carCanvas.touchImage = Add<Image>("Touch", carCanvas.gameObject);
            carCanvas.carExitButton = ButtonOf("ExitCar", carCanvas.gameObject);
            carCanvas.carExitButton.onClick.AddListener(carCanvas.OnExitCarButtonPressed);
            carCanvas.speedText = Label("Speed", carCanvas.gameObject);
            carCanvas.odometerText = Label("Odometer", carCanvas.gameObject);
            carCanvas.lightsToggle = ToggleOf("Lights", carCanvas.gameObject);
            // The light and blinker toggles forward their on/off value to GameController.
            carCanvas.lightsToggle.onValueChanged.AddListener(game.OnLightsEnabled);
            carCanvas.leftToggle = ToggleOf("Left", carCanvas.gameObject);
            carCanvas.leftToggle.onValueChanged.AddListener(game.OnLeftBlinkerEnabled);
            carCanvas.rightToggle = ToggleOf("Right", carCanvas.gameObject);
            carCanvas.rightToggle.onValueChanged.AddListener(game.OnRightBlinkerEnabled);
            carCanvas.openedDoorIndicator = Group("OpenedDoor", carCanvas.gameObject);

            var gasolineUI = Add<GasolineUI>("GasolineUI");
            gasolineUI.indicator = Add<RectTransform>("Indicator", gasolineUI.gameObject);
            ButtonOf("Refuel", gasolineUI.gameObject).onClick.AddListener(gasolineUI.OnRefuelButtonClick);

            Add<AdsShower>("AdsShower");
            CityParts7();
            CityParts8();
            // The GlobalEventsBehaviour on the GameController object is given to the two city
            // builders that take it.
            CityParts9(events);
            CityParts10();
            CityParts11();
            CityParts12();
            CityParts13();
            CityParts14(events);
        }

        static SettingsToggle SettingsToggleOf(string name, GameObject parent, string prefsTag, bool byDefault)
        {
            var toggle = ToggleOf(name, parent);
            var settings = toggle.gameObject.AddComponent<SettingsToggle>();
            // The tag selects where this toggle's state is stored; byDefault is used when nothing
            // is stored yet.
            settings.prefsTag = prefsTag;
            settings.enabledByDefault = byDefault;
            return settings;
        }

        static void BuildDealerDialog(GameObject parent)
        {
            // The dealer dialog is a Group, so it gets a CanvasGroup and GUIGroup, and it sits
            // under CarManagerUI.
            var go = Group("DealerDialog", parent).gameObject;
            var dialog = go.AddComponent<DealerCarDialogUI>();
            dialog.carImage = Add<Image>("CarImage", go);
            dialog.carNameText = Label("CarName", go);
            dialog.priceText = Label("Price", go);
            dialog.timerText = Label("Timer", go);
            dialog.boughtUI = Add<RectTransform>("Bought", go);
            dialog.deliveringUI = Add<RectTransform>("Delivering", go);
            dialog.priceUI = Add<RectTransform>("PriceUI", go);
            dialog.buyButton = ButtonOf("Buy", go);
            dialog.speedUpButton = ButtonOf("SpeedUp", go);
            // Speed-up clicks go to the dialog itself.
            dialog.speedUpButton.onClick.AddListener(dialog.OnSpeedUpClick);
        }
    }
}
