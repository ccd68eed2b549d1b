/*
 * Covers settings, pause and the back key, localization, tutorials, popups, the map with its
 * target markers, and scene loading. Tests set PlayerPrefs before Load where start-up values
 * matter. They drive the UI by finding named controls and invoking their events, and advance
 * frames with Host.Step or Host.Run so timed effects can be sampled. Saved choices such as the
 * language and tutorial completion are checked again after another scene load.
 */
using System.Collections.Generic;
using System.Linq;
using LocalizationWizard;
using RALNEDEX;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static GameHost.Scenes;

namespace Tests
{
    public class Jobs9 : GameTest
    {
        /// <summary>
        /// Vector equality within 0.01, with both values in the failure message.
        /// </summary>
        static void Near(Vector3 expected, Vector3 actual)
        {
            Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual);
        }

        /// <summary>
        /// Sets Escape down and up, then runs one step. The pause test expects each call to act as
        /// one back press.
        /// </summary>
        static void Escape()
        {
            Host.SetKey(KeyCode.Escape, true);
            Host.SetKey(KeyCode.Escape, false);
            Host.Step();
        }

        [Fact]
        public void J15_Settings()
        {
            // Start-up prefs: steering-wheel control, look sensitivity 1, damage off and
            // transmission 1. After loading and two steps these appear as steering wheel on,
            // AimSenstivity 1.5, auto reverse off and no controller using damage.
            PlayerPrefs.SetInt("car_control_type", ControlsTypeSettings.STEERING_WHEEL);
            PlayerPrefs.SetFloat("player_look_sentsivity", 1f);
            PlayerPrefs.SetInt("damage", 0);
            PlayerPrefs.SetInt("transmission", 1);
            Load(CityScene);
            Host.Step(2);
            Assert.True(RCC_Settings.Instance.useSteeringWheelForSteering);
            Assert.Equal(1.5f, FPSController.AimSenstivity);
            Assert.False(RCC_Settings.Instance.autoReverse);
            Assert.DoesNotContain(Object.FindObjectsOfType<RCC_CarControllerV3>(), c => c.useDamage);

            // Changes made through the panel, including a switch to the graphics tab and a cull
            // distance edited on LayerCullDistances, are checked after Close.
            var settings = GameSettings.Instance;
            settings.Show();
            settings.damage.GetComponent<Toggle>().isOn = true;
            settings.transmission.GetComponent<Toggle>().isOn = false;
            settings.inverse.GetComponent<Toggle>().isOn = true;
            Named<Toggle>("Accelerometer", settings).isOn = true;
            Named<Slider>("Look", settings).value = 1;
            Named<Slider>("Car", settings).value = 10;
            Named<Toggle>("GraphicsPageTab", settings).isOn = true;
            Find<LayerCullDistances>().layerDistances[0].distance = 400;
            Named<Toggle>("High", settings).isOn = true;
            Named<Button>("Close", settings).onClick.Invoke();

            Assert.False(settings.ui.IsShown);
            Assert.Equal(1, PlayerPrefs.GetInt("damage"));
            Assert.Equal(ControlsTypeSettings.ACCELEROMETER, PlayerPrefs.GetInt("car_control_type"));
            Assert.True(RCC_Settings.Instance.useAccelerometerForSteering);
            Assert.False(RCC_Settings.Instance.useSteeringWheelForSteering);
            // Look slider 1 gives AimSenstivity 0.5 while the saved pref reads 0. Car slider 10
            // sets both button and gyro sensitivity to 3. High gives quality level 2, tab index 1
            // is saved, and the 400 distance reaches the FPS camera on the car layer.
            Assert.Equal(0.5f, FPSController.AimSenstivity);
            Assert.Equal(0f, PlayerPrefs.GetFloat("player_look_sentsivity"));
            Assert.Equal(3f, RCC_Settings.Instance.UIButtonSensitivity);
            Assert.Equal(3f, RCC_Settings.Instance.gyroSensitivity);
            Assert.Equal(2, QualitySettings.GetQualityLevel());
            Assert.Equal(400f, Find<FPSController>().FPSCamera.layerCullDistances[CarLayer]);
            Assert.Equal(1, PlayerPrefs.GetInt("settings_tab"));
            Assert.True(RCC_Settings.Instance.autoReverse);
            Assert.True(CurrentCar.useDamage);
            Assert.True(Find<FPSInputController>().Inverted);
        }

        [Fact]
        public void J16_PauseAndTheBackKey()
        {
            // BackButton.IsActive is set before loading; J18 shows it is off while a tutorial
            // runs.
            BackButton.IsActive = true;
            Load(CityScene);
            var pause = Find<GamePause>();
            var paused = new List<bool>();
            GamePause.PauseDelegate record = paused.Add;
            GamePause.onGamePaused += record;
            // Losing focus pauses the game: time scale 0, volume 0.2, the pause UI shown and one
            // onGamePaused(true).
            Host.Send(pause, "OnApplicationFocus", false);
            GamePause.onGamePaused -= record;

            Assert.Equal(0f, Time.timeScale);
            Assert.True(pause.pauseUI.gameObject.activeSelf);
            Assert.Equal(0.2f, AudioListener.volume);
            Assert.Equal(new[] { true }, paused);

            // With settings opened over the pause menu, the first Escape goes to the settings'
            // Close button, whose listener counts one, and the game stays paused. The second
            // Escape resumes and restores time scale and volume to 1.
            Named<Button>("Settings", pause.pauseUI).onClick.Invoke();
            int closed = 0;
            Named<Button>("Close", GameSettings.Instance).onClick.AddListener(() => closed++);
            Escape();
            Assert.Equal(1, closed);
            Assert.False(GameSettings.Instance.ui.IsShown);
            Assert.True(GamePause.Paused);

            Escape();
            Assert.False(GamePause.Paused);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(1f, AudioListener.volume);
            Assert.False(pause.pauseUI.gameObject.activeSelf);
        }

        [Fact]
        public void J17_Localization()
        {
            Load(MenuScene);
            // English is the first dropdown option. Choosing index 1 switches UserLanguage to
            // Russian and relabels the Play text at once, and the voice clip is swapped for the
            // Russian resource.
            var play = Named<Button>("Play").GetComponentInChildren<Text>();
            var dropdown = Find<LanguageDropDown>().GetComponent<Dropdown>();
            Assert.Equal("Play", play.text);
            Assert.Equal("Reward: 500", Named<Text>("Bonus").text);
            Assert.Equal(new[] { "English", "Русский" }, dropdown.options.Select(o => o.text));
            Assert.Equal(0, dropdown.value);

            dropdown.value = 1;
            Assert.Equal(SystemLanguage.Russian, LocalizationSettings.UserLanguage);
            Assert.Equal("Играть", play.text);
            Assert.Same(Resources.Load<AudioClip>("Audio/Russian/welcome"), Named<AudioSource>("Voice").clip);

            Load(CityScene);
            // In the city the billboard's first material uses the Russian texture. The Sign object
            // is built inactive so its TextureLocalizableEntity has its id and useSharedMaterial
            // before it activates. Its material copy must then get the same texture.
            var billboard = Named<MeshRenderer>("Billboard").materials[0];
            Assert.Same(Resources.Load<Texture>("Textures/Russian/billboard"), billboard.GetTexture("_MainTex"));
            var sign = new GameObject("Sign");
            sign.SetActive(false);
            var paint = new Material(Resources.Load<Material>("Materials/CarPaint"));
            sign.AddComponent<MeshRenderer>().sharedMaterials = new[] { paint };
            var entity = sign.AddComponent<TextureLocalizableEntity>();
            entity.id = "billboard_ad";
            entity.useSharedMaterial = true;
            sign.SetActive(true);
            Assert.Same(billboard.GetTexture("_MainTex"), paint.GetTexture("_MainTex"));
            // Popup titles, camera target titles and dealer car names are looked up by key in the
            // chosen language.
            UIPopup.ShowPopup("popup_trunk_title", "popup_trunk_closed");
            Assert.Equal("Багажник", Find<UIPopup>().title.text);
            var target = new GameObject("Target");
            CameraTarget.AddTarget(target, "target_mission");
            Assert.Equal("Задание", target.GetComponent<CameraTarget>().controller.Title);
            Find<CarManagerUI>().ShowDealerDialog(CarSettings.Instance.FindCarById("pickup"));
            Assert.Equal("Пикап", Find<DealerCarDialogUI>().carNameText.text);

            // Back in the menu the language choice persists: the bonus text is Russian and the
            // dropdown stays on 1.
            Load(MenuScene);
            Assert.Equal("Награда: 500", Named<Text>("Bonus").text);
            Assert.Equal(1, Find<LanguageDropDown>().GetComponent<Dropdown>().value);
        }

        [Fact]
        public void J18_Tutorials()
        {
            Load(MenuScene);
            var tutorial = Find<TutorialController>();
            var overlay = Find<TutorialCanvas>().overlay;
            // A TutorialButton is added to stage 1's next button before the loop. While the
            // tutorial runs, BackButton is off.
            tutorial.stages[1].nextStageButton.gameObject.AddComponent<TutorialButton>();
            Assert.True(tutorial.IsActive);
            Assert.False(BackButton.IsActive);
            // Each pass checks that only stage i is shown, then presses the overlay button and
            // steps. After two passes the tutorial ends, the overlay hides, BackButton returns and
            // tutorial_menu is saved as 1, so the next menu load skips the tutorial.
            for (int i = 0; i < 2; i++)
            {
                Assert.True(overlay.IsShown);
                Assert.True(tutorial.stages[i].stageUI.gameObject.activeSelf);
                Assert.False(tutorial.stages[1 - i].stageUI.gameObject.activeSelf);
                overlay.GetComponentInChildren<Button>().onClick.Invoke();
                Host.Step();
            }
            Assert.False(tutorial.IsActive);
            Assert.False(overlay.IsShown);
            Assert.True(BackButton.IsActive);
            Assert.Equal(1, PlayerPrefs.GetInt("tutorial_menu"));

            Load(MenuScene);
            Assert.False(Find<TutorialController>().IsActive);

            Load(CityScene);
            Host.Step();
            // The city tutorial's current Hint sits under objects named Stage0, then Stage1, and
            // pressing each advances. Completion saves tutorial_city and clears NeedToStart unless
            // showAlways is set.
            var city = Named<TutorialBehaviour>("CityTutorial");
            Assert.True(city.IsActive);
            for (int i = 0; i < 2; i++)
            {
                var hint = Named<GUIGroup>("Hint", city);
                Assert.Equal("Stage" + i, hint.transform.parent.name);
                hint.GetComponentInChildren<Button>().onClick.Invoke();
            }
            Assert.False(city.IsActive);
            Assert.Equal(1, PlayerPrefs.GetInt("tutorial_city"));
            Assert.False(city.NeedToStart);
            city.showAlways = true;
            Assert.True(city.NeedToStart);
        }

        [Fact]
        public void J19_PopupsAndMessages()
        {
            Load(CityScene);
            var popup = Find<UIPopup>();
            var group = popup.popupTransform.GetComponent<CanvasGroup>();
            // Localized popup with timings 1 and 0.2, sampled at cumulative 0.1, 0.6, 1.35 and
            // 1.65 seconds. The samples expect fading in, fully shown, fading out while still
            // active, then hidden.
            UIPopup.ShowPopup("popup_trunk_title", "popup_trunk_closed", true, 1f, 0.2f);
            Assert.Equal("Trunk", popup.title.text);
            Assert.Equal("Open the trunk first.", popup.message.text);
            Host.Run(0.1f);
            Assert.InRange(group.alpha, 0.1f, 0.9f);
            Host.Run(0.5f);
            Assert.Equal(1f, group.alpha);
            Host.Run(0.75f);
            Assert.True(popup.popupTransform.gameObject.activeSelf);
            Assert.InRange(group.alpha, 0.1f, 0.9f);
            Host.Run(0.3f);
            Assert.False(popup.popupTransform.gameObject.activeSelf);

            // With false, the title and message are shown as given, not looked up.
            UIPopup.ShowPopup("Speed", "Slow down", false);
            Assert.Equal("Speed", popup.title.text);
            Assert.Equal("Slow down", popup.message.text);

            // The Welcome message starts above its origin and is destroyed within a second.
            // Unity's overloaded == makes a destroyed object compare equal to null.
            var message = Named<FloatingMessage>("Welcome");
            Assert.True(message.transform.localPosition.y > 0f);
            Host.Run(1f);
            Assert.True(message == null);

            Load(MenuScene);
            // In the menu the endless hint restarts twice in five seconds and stays active.
            var hint = Find<InfiniteTimedPopup>();
            int restarts = 0;
            hint.onPopupRestart.AddListener(() => restarts++);
            Host.Run(5f);
            Assert.Equal(2, restarts);
            Assert.True(hint.gameObject.activeSelf);
        }

        [Fact]
        public void J20_MapMinimapAndTargetMarkers()
        {
            Load(CityScene);
            Host.Step();
            var map = Find<InteractiveMap>();
            // The map follows the on-foot view. With the player at (100, 0, 50), the minimap moves
            // to (-200, -100), the position negated and doubled at zoom x2, and the garage icon
            // sits at (10, -20).
            Assert.Same(Game.fpsInput.FPSmotor.FPSmain, map.target);
            Player.transform.position = new Vector3(100, 0, 50);
            Host.Step();
            Near(new Vector3(-200, -100, 0), map.minimapRect.localPosition);
            var garage = map.minimapRect.GetComponentsInChildren<Image>().First(i => i.sprite == Resources.Load<Sprite>("Icons/Garage"));
            Near(new Vector3(10, -20, 0), garage.transform.localPosition);
            // Raising both corner references by 20 and re-enabling the map leaves the result
            // unchanged, so height does not enter the projection.
            map.bottomLeft.pos3dTransform.position += Vector3.up * 20;
            map.topRight.pos3dTransform.position += Vector3.up * 20;
            map.gameObject.SetActive(false);
            map.gameObject.SetActive(true);
            Host.Step();
            Near(new Vector3(-200, -100, 0), map.minimapRect.localPosition);
            Assert.Equal("x2", Named<Text>("Zoom", map).text);
            var compass = Find<MinimapController>();
            Near(new Vector3(26.1f, 13.05f, 0), compass.positionRect.localPosition);

            // Half a second after ZoomIn the factor is 4. The minimap position doubles to (-400,
            // -200), and a 40 pixel drag moves the offset by 10.
            Named<Button>("ZoomIn", map).onClick.Invoke();
            Host.Run(0.5f);
            Assert.Equal(4f, map.ZoomFactor, 3);
            Assert.Equal("x4", Named<Text>("Zoom", map).text);
            Near(new Vector3(-400, -200, 0), map.minimapRect.localPosition);
            Vector2 offset = map.offset;
            map.OnDrag(new PointerEventData { delta = new Vector2(40, 0) });
            Near(offset + new Vector2(10, 0), map.offset);

            // A target 150 units ahead reads "150m" under its localized title, and at 2500 it
            // reads "2.5km". Deactivating the target destroys its marker.
            var camera = Find<Camera>().transform;
            var target = new GameObject("Target");
            target.transform.position = camera.position + camera.forward * 150;
            CameraTarget.AddTarget(target, "target_gas_station");
            var marker = target.GetComponent<CameraTarget>().controller;
            Host.Step();
            Assert.Equal("Gas station", marker.Title);
            Assert.Equal("150m", marker.distanceText.text);
            target.transform.position = camera.position + camera.forward * 2500;
            Host.Step();
            Assert.Equal("2.5km", marker.distanceText.text);
            target.SetActive(false);
            Host.Step();
            Assert.True(marker == null);

            // Entering the car moves map.target to the car and removes one minimap icon.
            var car = Game.CurrentCar.enterExit;
            var icons = map.minimapRect.childCount;
            Find<GlobalEventsBehaviour>().OnPlayerEnterCar(car);
            Host.Step();
            Assert.Same(car.transform, map.target);
            Assert.Equal(icons - 1, map.minimapRect.childCount);
        }

        [Fact]
        public void J21_SceneLoading()
        {
            Load(CityScene);
            // Restart destroys the old GameController and creates a new one, reporting loading
            // true then false. The loader ends at "100%" with its text hidden.
            var states = new List<bool>();
            SceneLoader.StateDelegate record = states.Add;
            SceneLoader.onSceneLoadingStateChanged += record;
            var old = Game;
            Find<GlobalEventsBehaviour>().OnRestartPressed();
            Host.Step();
            SceneLoader.onSceneLoadingStateChanged -= record;
            Assert.True(old == null);
            Assert.NotNull(Find<GameController>());
            Assert.Equal(new[] { true, false }, states);
            var loader = Find<SceneLoaderCanvas>();
            Assert.Equal("100%", loader.progressText.text);
            Assert.False(loader.progressText.gameObject.activeInHierarchy);

            // At z 140 the outskirts scene is loaded alongside the city, which stays the active
            // scene. Moving back to 120 unloads it together with its road object, and each move is
            // given two steps before checking.
            var player = Player.transform;
            player.position = new Vector3(-300, 0, 140);
            Host.Step(2);
            Assert.True(SceneManager.GetSceneByBuildIndex(OutskirtsScene).isLoaded);
            Assert.Equal(CityScene, SceneManager.GetActiveScene().buildIndex);
            Assert.NotNull(Named<PlaceMapProjectable>("OutskirtsRoad"));
            player.position = new Vector3(-300, 0, 120);
            Host.Step(2);
            Assert.False(SceneManager.GetSceneByBuildIndex(OutskirtsScene).isLoaded);
            Assert.Null(Named<PlaceMapProjectable>("OutskirtsRoad"));

            // Going to the main menu from pause lands in the menu scene with time scale and volume
            // back at 1.
            Named<Button>("Pause").onClick.Invoke();
            Named<Button>("MainMenu").onClick.Invoke();
            Host.Step();
            Assert.Equal(MenuScene, SceneManager.GetActiveScene().buildIndex);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(1f, AudioListener.volume);
        }
    }
}
