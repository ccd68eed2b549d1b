/*
 * Builds the outskirts scene and the menu and city UI for settings, pause, localization,
 * tutorials, popups, maps and scene loading. Register9 registers scene 9 and two UI prefabs, which
 * the city's minimap and camera target manager load by path. MenuParts9 and CityParts9 share three
 * helpers: Loading9 makes a loading screen, ToggleRow9 makes mutually exclusive toggles, and
 * Localized9 attaches text ids. The city tutorial depends on the menu tutorial through its
 * "tutorial_menu" tag. Two zones at the city's west edge point at the outskirts scene index.
 */
using LocalizationWizard;
using RALNEDEX;
using UnityEngine;
using UnityEngine.UI;

namespace GameHost
{
    // Settings, pause, localization, tutorials, popups, maps and scene loading.
    public static partial class Scenes
    {
        public const int OutskirtsScene = 9;

        static void Register9()
        {
            Host.RegisterScene(OutskirtsScene, "Outskirts", Outskirts9);
            // A map icon prefab is just an Image. The InteractiveMap in Minimap9 uses it as its
            // object template.
            Host.RegisterPrefab("UI/MapIcon", root => root.AddComponent<Image>());
            Host.RegisterPrefab("UI/CameraTarget", root =>
            {
                root.AddComponent<RectTransform>();
                var target = root.AddComponent<CameraTargetController>();
                target.titleText = Label("Title", root);
                // Only the title label is resized, to 60×20.
                target.titleText.GetComponent<RectTransform>().sizeDelta = new Vector2(60, 20);
                target.distanceText = Label("Distance", root);
            });
        }

        static void Outskirts9()
        {
            var road = Go("OutskirtsRoad");
            road.transform.position = new Vector3(-300, 0, 200);
            // With the collider's center left at zero, the 100-unit length runs from z 150 to z
            // 250. The load and unload zones in CityParts9 lie south of it, at z 140 and z 120.
            road.AddComponent<BoxCollider>().size = new Vector3(20, 1, 100);
            road.AddComponent<PlaceMapProjectable>().icon = Resources.Load<Sprite>("Icons/Road");
        }

        static void MenuParts9(GameObject canvas)
        {
            Add<AudioLocalizationManager>("AudioLocalization");
            // Searches inactive buttons too, and needs one named "Play"; otherwise Array.Find
            // gives null.
            var play = System.Array.Find(canvas.GetComponentsInChildren<Button>(true), b => b.name == "Play");
            Localized9(play.gameObject, "menu_play");
            Add<Dropdown>("Language", canvas).gameObject.AddComponent<LanguageDropDown>();
            var bonus = Label("Bonus", canvas).gameObject.AddComponent<LocalizedFormatText>();
            bonus.formatId = "format_reward";
            bonus.arg = "500";
            Add<AudioLocalizableEntity>("Voice", canvas).id = "voice_welcome";
            var hint = Add<InfiniteTimedPopup>("TapToPlay", canvas);
            // The popup runs for 1 second and fades in and out over 0.5 seconds each.
            hint.durationSeconds = 1f;
            hint.fadeInTime = hint.fadeOutTime = 0.5f;
            Label("Text", hint.gameObject).text = "Tap to play";
            Loading9(canvas);

            var tutorialCanvas = Add<TutorialCanvas>("TutorialCanvas", canvas);
            tutorialCanvas.overlay = Group("Overlay", tutorialCanvas.gameObject, false);
            var tutorial = Add<TutorialController>("MenuTutorial", canvas);
            // The city tutorial later names this tag as its dependedTutorialId.
            tutorial.prefsTag = "tutorial_menu";
            tutorial.runOnStart = true;
            string[] hints = { "menu_select", "menu_play" };
            // One stage per hint id, in order, each with its own localized text and a Next button.
            tutorial.stages = new TutorialController.Stage[hints.Length];
            for (int i = 0; i < hints.Length; i++)
            {
                var stage = new TutorialController.Stage();
                stage.stageUI = Add<RectTransform>("Hint" + i, tutorial.gameObject, false);
                Localized9(Label("Text", stage.stageUI.gameObject).gameObject, hints[i]);
                stage.nextStageButton = ButtonOf("Next", stage.stageUI.gameObject).GetComponent<RectTransform>();
                tutorial.stages[i] = stage;
            }
        }

        static void CityParts9(GlobalEventsBehaviour events)
        {
            Add<AudioLocalizationManager>("AudioLocalization");
            Add<TextureLocalizationManager>("TextureLocalization");
            var billboard = RendererOf("Billboard", null, "Materials/Billboard");
            billboard.transform.position = new Vector3(20, 5, 30);
            billboard.gameObject.AddComponent<TextureLocalizableEntity>().id = "billboard_ad";

            var settings = Object.FindObjectOfType<GameSettings>();
            var panel = settings.ui.gameObject;
            var close = ButtonOf("Close", panel);
            close.gameObject.AddComponent<BackButton>();
            close.onClick.AddListener(settings.Hide);
            var tabs = Add<ToggleGroupSelection>("Tabs", panel);
            tabs.prefsTag = "settings_tab";
            // All tab toggles join one ToggleGroup. Each toggle's value switches its page on or
            // off, so the pages follow which tab is on.
            var tabGroup = tabs.gameObject.AddComponent<ToggleGroup>();
            var controls = Go("ControlsPage", panel);
            var graphics = Go("GraphicsPage", panel);
            foreach (var page in new[] { controls, graphics })
            {
                var tab = ToggleOf(page.name + "Tab", tabs.gameObject);
                tab.group = tabGroup;
                tab.onValueChanged.AddListener(page.SetActive);
            }
            // Steering and quality each get a row of three toggles sharing a group, so only one
            // choice in the row can be on.
            ToggleRow9(Add<ControlsTypeSettings>("Steering", controls).gameObject, "Accelerometer", "Arrows", "SteeringWheel");
            var sensitivity = Add<SentsivitySettings>("Sensitivity", controls);
            sensitivity.fpsLook = Add<Slider>("Look", sensitivity.gameObject);
            sensitivity.carControls = Add<Slider>("Car", sensitivity.gameObject);
            ToggleRow9(Add<GraphicSettings>("Quality", graphics).gameObject, "Low", "Medium", "High");
            var cull = Object.FindObjectOfType<FPSController>().FPSCamera.gameObject.AddComponent<LayerCullDistances>();
            // On the first-person camera, the CarLayer bit is given a cull distance of 300.
            cull.layerDistances.Add(new LayerCullDistances.LayerDistance { mask = 1 << CarLayer, distance = 300 });

            var hud = Add<Canvas>("HudCanvas").gameObject;
            var pause = hud.AddComponent<GamePause>();
            // Audio level held while the game is paused.
            pause.audioVolumeAtPause = 0.2f;
            ButtonOf("Pause", hud).onClick.AddListener(() => pause.SetPause(true));
            pause.pauseUI = Add<RectTransform>("PauseUI", hud);
            var resume = ButtonOf("Resume", pause.pauseUI.gameObject);
            resume.gameObject.AddComponent<BackButton>();
            resume.onClick.AddListener(() => pause.SetPause(false));
            ButtonOf("Settings", pause.pauseUI.gameObject).onClick.AddListener(settings.Show);
            ButtonOf("Restart", pause.pauseUI.gameObject).onClick.AddListener(events.OnRestartPressed);
            // The two listeners are added in order: unpause first, then switch to MenuScene.
            var menu = ButtonOf("MainMenu", pause.pauseUI.gameObject);
            menu.onClick.AddListener(() => pause.SetPause(false));
            menu.onClick.AddListener(() => events.SwitchScene(MenuScene));

            var popup = Add<UIPopup>("Popup", hud);
            popup.popupTransform = Add<RectTransform>("Window", popup.gameObject);
            popup.popupTransform.gameObject.AddComponent<TimedPopup>();
            popup.title = Label("Title", popup.popupTransform.gameObject);
            popup.message = Label("Message", popup.popupTransform.gameObject);
            Label("Welcome", hud).gameObject.AddComponent<FloatingMessage>().direction = FloatingMessage.Direction.UP;

            // Uses the prefab built in Register9, with a sized title and a distance label.
            Add<CameraTargetManager>("Targets", hud).targetTemplate = Resources.Load<GameObject>("UI/CameraTarget");
            Minimap9(hud);
            var compass = Add<MinimapController>("Compass", hud);
            compass.target = Object.FindObjectOfType<FPSController>().transform;
            compass.minimapRect = Add<Image>("Map", compass.gameObject).GetComponent<RectTransform>();
            compass.positionRect = Add<RectTransform>("Player", compass.gameObject);
            // The compass uses a static map and follows the FPS controller, while the minimap
            // built in Minimap9 is dynamic.
            compass.mapType = MinimapController.MapType.STATIC_MAP;
            var garage = Add<PlaceMapProjectable>("GarageIcon");
            garage.icon = Resources.Load<Sprite>("Icons/Garage");
            garage.transform.position = new Vector3(10, 0, -20);

            Loading9(hud);
            var tutorial = Add<TutorialBehaviour>("CityTutorial", hud);
            tutorial.prefsTag = "tutorial_city";
            // Runs on start, but only in relation to the menu tutorial named by
            // dependedTutorialId.
            tutorial.runOnStart = tutorial.depended = true;
            tutorial.dependedTutorialId = "tutorial_menu";
            for (int i = 0; i < 2; i++)
            {
                var stage = Add<TutorialStage>("Stage" + i, tutorial.gameObject);
                // Each stage shows its hint when it activates and hides it when it completes, and
                // the hint's Ok button completes the stage.
                var hint = Group("Hint", stage.gameObject, false);
                stage.events.activate.AddListener(hint.Show);
                stage.events.complete.AddListener(hint.Hide);
                ButtonOf("Ok", hint.gameObject).onClick.AddListener(stage.Complete);
            }
            // One zone per type, named from the enum value, for example "LOADZone".
            foreach (var type in new[] { AdditionalSceneZone.ZoneType.UNLOAD, AdditionalSceneZone.ZoneType.LOAD })
            {
                var zone = Go(type + "Zone");
                // LOAD sits at z 140 and UNLOAD at z 120, both at x −300 with 4-unit-deep boxes,
                // so they are 20 units apart on the way to the road.
                zone.transform.position = new Vector3(-300, 0, type == AdditionalSceneZone.ZoneType.LOAD ? 140 : 120);
                BoxOf(zone, Vector3.zero, new Vector3(20, 10, 4), true);
                var additional = zone.AddComponent<AdditionalSceneZone>();
                additional.type = type;
                // Reacts to both players and cars. If PlayerLayer were 8 and CarLayer 9, the mask
                // would be 256 + 512 = 768.
                additional.mask = (1 << PlayerLayer) | (1 << CarLayer);
                additional.sceneIndex = OutskirtsScene;
            }
        }

        static void Minimap9(GameObject hud)
        {
            var map = Add<RectTransform>("Minimap", hud).gameObject.AddComponent<InteractiveMap>();
            // Map zoom goes from a default factor of 1 up to 3, inside a 200×200 mask rect.
            map.type = InteractiveMap.MapType.DYNAMIC;
            map.defaultZoomFactor = 1;
            map.maxZoomFactor = 3;
            map.maskRect = map.GetComponent<RectTransform>();
            map.maskRect.sizeDelta = new Vector2(200, 200);
            map.minimapRect = Add<Image>("Map", map.gameObject).GetComponent<RectTransform>();
            map.positionRect = Add<RectTransform>("Player", map.gameObject);
            map.container = map.minimapRect;
            map.objectTemplate = Resources.Load<GameObject>("UI/MapIcon");
            // Two anchors pair world corners with map positions: (−500, −500) and (500, 500) in
            // world x and z match ±500 in map-local x and y.
            map.bottomLeft = MapPoint9(map.minimapRect, "BottomLeft", -500);
            map.topRight = MapPoint9(map.minimapRect, "TopRight", 500);
            ButtonOf("ZoomIn", map.gameObject).onClick.AddListener(map.ZoomIn);
            ButtonOf("ZoomOut", map.gameObject).onClick.AddListener(map.ZoomOut);
            // Prints the zoom with at most one decimal, for example 1.5 as "x1.5" and 2 as "x2".
            Add<MapText>("Zoom", map.gameObject).format = "x{0:0.#}";
        }

        /// <summary>
        /// Builds one world-to-map anchor: a world transform at (corner, 0, corner) and a
        /// RectTransform under the map at (corner, corner).
        /// </summary>
        static InteractiveMap.GPSPoint MapPoint9(RectTransform map, string name, float corner)
        {
            var point = new InteractiveMap.GPSPoint();
            point.pos3dTransform = Go("Map" + name).transform;
            point.pos3dTransform.position = new Vector3(corner, 0, corner);
            point.pos2dTransform = Add<RectTransform>(name, map.gameObject);
            point.pos2dTransform.localPosition = new Vector3(corner, corner, 0);
            return point;
        }

        static void Loading9(GameObject parent)
        {
            var loader = Add<SceneLoaderCanvas>("Loading", parent);
            var screen = Go("LoadingScreen", loader.gameObject, false);
            loader.progressText = Label("Progress", screen);
            // The loading screen's active state follows each value the loader reports for its
            // loading state.
            loader.onSceneLoadingStateChanged.AddListener(screen.SetActive);
        }

        /// <summary>
        /// Puts every named toggle in a single ToggleGroup on the row.
        /// </summary>
        static void ToggleRow9(GameObject row, params string[] names)
        {
            var group = row.AddComponent<ToggleGroup>();
            foreach (var name in names)
                ToggleOf(name, row).group = group;
        }

        /// <summary>
        /// Attaches a localization id to target's text. Used for the Play button and for each menu
        /// tutorial hint.
        /// </summary>
        static void Localized9(GameObject target, string id)
        {
            var text = target.GetComponent<Text>() ?? Label("Label", target);
            text.gameObject.AddComponent<TextLocalizableEntity>().id = id;
        }
    }
}
