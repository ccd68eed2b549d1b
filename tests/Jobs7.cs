/*
 * Drives the city scene through the game host to check car spawning, walking and looking on foot,
 * getting in and out of a car, opening car parts, the in-car controls, fuel use and the odometer.
 * Each test starts from Reload, which loads the city scene and advances one frame. Most tests then
 * wait a fixed number of simulated seconds with Host.Run so animations and physics settle before
 * asserting. Shared helpers find part thumbs on the current car and press them through the
 * InteractiveCanvas. They also write hashed PlayerPrefs keys, so a test can set up owned cars
 * before the scene loads.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Scenes = GameHost.Scenes;

namespace Tests
{
    public class Jobs7 : GameTest
    {
        /// <summary>
        /// Read on each access, so it follows Game.CurrentCar after a reload or a change of default
        /// car instead of keeping the first car seen.
        /// </summary>
        static CarManager.Car Car { get { return Game.CurrentCar; } }

        /// <summary>
        /// Formats the name with the id, then takes the string's hash code as decimal text. For
        /// example, Key("car_available_{0}", "pickup") hashes "car_available_pickup". The tests
        /// rely on the game storing its values under the same hashed names, as the gasoline and
        /// odometer checks read them back this way.
        /// </summary>
        static string Key(string format, string id)
        {
            return string.Format(format, id).GetHashCode().ToString();
        }

        /// <summary>
        /// Marks a car as owned and records its purchase time before a scene load. J01 expects a
        /// car bought at time 1 to appear in the garage and one bought at GameTimer.Now not to.
        /// </summary>
        static void Deliver(string id, long boughtAt)
        {
            PlayerPrefs.SetInt(Key("car_available_{0}", id), 1);
            ExtendedPrefs.SetLong(Key("car_bought_{0}", id), boughtAt);
        }

        /// <summary>
        /// Returns the thumb whose attached part has the given type. First throws if the current
        /// car has no such part, which fails the test at once.
        /// </summary>
        static CarPartThumb PartThumb(CarPartType type)
        {
            return Car.controller.GetComponentsInChildren<CarPartThumb>().First(t => t.attachedObject.GetComponent<CarPart>().type == type);
        }

        /// <summary>
        /// Checking IsThumbShown first makes pressing a hidden thumb fail the test instead of
        /// passing silently. The click is raised through the Button's onClick, not through pointer
        /// events.
        /// </summary>
        static void Press(InteractiveThumb thumb)
        {
            var canvas = Find<InteractiveCanvas>();
            Assert.True(canvas.IsThumbShown(thumb));
            canvas.ShowInteractive(thumb).GetComponent<Button>().onClick.Invoke();
        }

        /// <summary>
        /// Gets in the way a player does. It waits half a second for the scene, opens the
        /// front-left door and waits 0.7 s for it to swing, then taps the enter button, which J04
        /// shows is active only while that door is open. The last wait lets the switch to the car
        /// camera and canvas finish.
        /// </summary>
        static void EnterCar()
        {
            Host.Run(0.5f);
            Press(PartThumb(CarPartType.DOOR_FL));
            Host.Run(0.7f);
            Find<FPSCanvas>().carEnterButton.onClick.Invoke();
            Host.Run(0.5f);
        }

        /// <summary>
        /// One Host.Step after loading lets the start-up frame run, so the spawned cars and the
        /// player exist before lookups.
        /// </summary>
        static void Reload()
        {
            Load(Scenes.CityScene);
            Host.Step();
        }

        [Fact]
        public void J01_CitySceneStarts()
        {
            // Pickup is bought at time 1 and hatchback just now, so only pickup is expected among
            // the garage spawns.
            Deliver("pickup", 1);
            Deliver("hatchback", GameTimer.Now);
            GameState.DefaultCar = "pickup";
            var spawned = new List<string>();
            // Records each car id as the garage spawns it. The try/finally removes the handler
            // even if loading throws, because the event is static and would otherwise keep firing
            // in later tests.
            CarManager.CarDelegate onSpawned = car => spawned.Add(car.GetComponent<CarStateHolder>().state.id);
            CarManager.onCarSpawnedInGarage += onSpawned;
            try
            {
                Reload();
            }
            finally
            {
                CarManager.onCarSpawnedInGarage -= onSpawned;
            }

            // The sedan is listed first, then pickup. The hatchback, bought at GameTimer.Now, is
            // absent.
            Assert.Equal(new[] { "sedan", "pickup" }, spawned);
            Assert.Equal("pickup", Car.controller.GetComponent<CarStateHolder>().state.id);
            var getOut = Car.enterExit.getOutPosition;
            // The player starts one unit behind the exit point along its forward axis, within
            // 0.01.
            Assert.True((getOut.position - getOut.forward - Player.transform.position).magnitude < 0.01f);
            // A pref named by the hashed bare car id must exist after pickup spawns.
            Assert.True(PlayerPrefs.HasKey(Key("{0}", "pickup")));
            Assert.True(Game.fpsCanvas.gameObject.activeSelf);
            Assert.False(Game.carCanvas.gameObject.activeSelf);
            Assert.False(Game.carCamera.gameObject.activeSelf);
        }

        [Fact]
        public void J02_WalkAndLookOnFoot()
        {
            Reload();
            var canvas = Find<FPSCanvas>();
            var motor = Player;
            var look = Game.fpsInput.FPSmotor.FPSmain;
            var start = motor.transform.position;
            for (int i = 0; i < 60; i++)
            {
                // Sixty frames of forward input. By the end, the boost multiplier must exceed 1.3,
                // the move direction must match the view's forward within 0.01, and the player
                // must have covered more than 7 units along it.
                canvas.OnMove(new Vector3(0, 1, 0));
                Host.Step();
            }
            Assert.True(motor.boostMults > 1.3f);
            Assert.True((look.forward - motor.inputMoveDirection).magnitude < 0.01f);
            Assert.True(Vector3.Dot(motor.transform.position - start, look.forward) > 7f);

            // A 200 pixel horizontal drag gives 10 degrees of yaw, so 20 pixels turn one degree.
            // Angles are compared to one decimal place.
            canvas.OnDrag(new PointerEventData { delta = new Vector2(200, 0) });
            Host.Run(1f);
            Assert.Equal(10f, look.localEulerAngles.y, 1);

            var settings = Find<GameSettings>();
            settings.Show();
            // Inversion is switched on through the settings toggle rather than the input object,
            // so the UI wiring is covered. Game.fpsInput.Inverted is then read to confirm it.
            settings.inverse.GetComponent<Toggle>().isOn = true;
            settings.Hide();
            canvas.OnDrag(new PointerEventData { delta = new Vector2(100, 0) });
            Host.Run(1f);
            Assert.True(Game.fpsInput.Inverted);
            // Inverted, a 100 pixel drag turns 5 degrees the other way: 10 - 5 = 5.
            Assert.Equal(5f, look.localEulerAngles.y, 1);

            // Reset brings yaw back to 0 within the following second.
            Game.fpsInput.FPSmotor.Reset();
            Host.Run(1f);
            Assert.Equal(0f, look.localEulerAngles.y, 1);

            // A 4000 pixel drag followed by 400 back ends at 60 degrees of pitch. That holds only
            // if pitch is limited, not if it keeps the full drag.
            canvas.OnDrag(new PointerEventData { delta = new Vector2(0, 4000) });
            Host.Run(1f);
            canvas.OnDrag(new PointerEventData { delta = new Vector2(0, -400) });
            Host.Run(1f);
            Assert.Equal(60f, look.localEulerAngles.x, 1);
        }

        [Fact]
        public void J03_EnterAndLeaveACar()
        {
            Reload();
            Host.Run(0.5f);
            // Before any door is opened, the enter button stays hidden.
            Assert.False(Game.fpsCanvas.carEnterButton.gameObject.activeSelf);

            EnterCar();
            Assert.True(Game.IsPlayerInCar);
            Assert.True(Car.enterExit.isPlayerIn);
            Assert.True(Game.carCanvas.gameObject.activeSelf);
            Assert.False(Game.fpsCanvas.gameObject.activeSelf);
            Assert.True(Game.carCamera.gameObject.activeSelf);
            // Entering stores the car id under the unhashed key player_car.
            Assert.Equal("sedan", PlayerPrefs.GetString("player_car"));
            // The fuel gauge is rebound to the Gasoline component of the car just entered.
            Assert.Same(Car.controller.GetComponent<Gasoline>(), Game.gasolineUI.gasoline);

            // A single step after the exit tap is enough for the player to be active again,
            // exactly at the get-out point.
            Game.carCanvas.carExitButton.onClick.Invoke();
            Host.Step();
            Assert.False(Game.IsPlayerInCar);
            Assert.False(Car.enterExit.isPlayerIn);
            Assert.True(Game.fpsCanvas.gameObject.activeSelf);
            Assert.False(Game.carCanvas.gameObject.activeSelf);
            Assert.True(Player.gameObject.activeInHierarchy);
            Assert.Equal(Car.enterExit.getOutPosition.position, Player.transform.position);
        }

        [Fact]
        public void J04_OpenAndCloseCarParts()
        {
            Reload();
            Host.Run(0.5f);
            var door = PartThumb(CarPartType.DOOR_FL);
            var hood = PartThumb(CarPartType.HOOD);
            var changes = new List<bool>();
            Car.behaviour.onCarPartStateChanged += (part, opened) => changes.Add(opened);
            // The canvas lists the hood thumb, but the thumb is not visible until the door opens.
            Assert.True(Find<InteractiveCanvas>().IsThumbShown(hood));
            Assert.False(hood.IsVisible);

            Press(door);
            Host.Run(0.7f);
            Assert.True(Car.behaviour.IsCarPartOpened(CarPartType.DOOR_FL));
            // Once open, the door's local yaw matches its target rotation to one decimal place.
            Assert.Equal(((InteractiveCarPart)door.attachedObject).targetLocalRotation.y, door.attachedObject.transform.localEulerAngles.y, 1);
            Assert.True(hood.IsVisible);
            Assert.True(Game.fpsCanvas.carEnterButton.gameObject.activeSelf);

            Press(door);
            Host.Run(0.7f);
            Assert.False(Car.behaviour.IsCarPartOpened(CarPartType.DOOR_FL));
            Assert.Equal(0f, door.attachedObject.transform.localEulerAngles.y, 1);
            Assert.False(hood.IsVisible);
            Assert.False(Game.fpsCanvas.carEnterButton.gameObject.activeSelf);
            // One event per press, in order: opened, then closed.
            Assert.Equal(new[] { true, false }, changes);

            var canvas = Find<InteractiveCanvas>();
            // Highlight, hide the interactive UI, then highlight again. The second highlight is
            // expected to raise alpha above 0.7 even after the hide.
            canvas.HighlightInteractiveElements();
            Host.Run(1f);
            GlobalEvents.SetInteractiveUIVisible(false);
            Host.Run(1f);
            canvas.HighlightInteractiveElements();
            Host.Run(1f);
            Assert.True(canvas.interactiveUIAlpha > 0.7f);
        }

        [Fact]
        public void J05_CarControls()
        {
            Reload();
            EnterCar();
            var canvas = Game.carCanvas;
            var car = Car.controller;
            // The try/finally removes the static horn subscription even when an assertion inside
            // fails.
            var horns = new List<RCC_CarControllerV3>();
            GlobalEvents.GlobalDelegate<RCC_CarControllerV3> onHorn = horns.Add;
            GlobalEvents.onCarHorn += onHorn;
            try
            {
                canvas.lightsToggle.isOn = true;
                // The lights toggle turns both low and high beams on together.
                Assert.True(car.lowBeamHeadLightsOn && car.highBeamHeadLightsOn);
                canvas.leftToggle.isOn = true;
                Assert.Equal(RCC_CarControllerV3.IndicatorsOn.Left, car.indicatorsOn);
                canvas.leftToggle.isOn = false;
                canvas.rightToggle.isOn = true;
                Assert.Equal(RCC_CarControllerV3.IndicatorsOn.Right, car.indicatorsOn);

                // The emergency control exists twice: as a thumb on the car shown through the
                // InteractiveCanvas, and as a toggle named Emergency on the car canvas. The checks
                // below expect both, and the left and right toggles, to stay in sync with
                // car.indicatorsOn in either direction.
                var emergency = car.GetComponentInChildren<EmergencyThumb>();
                var thumbs = Find<InteractiveCanvas>();
                var emergencyToggle = thumbs.ShowInteractive(emergency).GetComponent<Toggle>();
                Named<Toggle>("Emergency", canvas).isOn = true;
                Assert.Equal(RCC_CarControllerV3.IndicatorsOn.All, car.indicatorsOn);
                Assert.True(emergencyToggle.isOn);
                Assert.False(canvas.rightToggle.isOn);
                emergencyToggle.isOn = false;
                Assert.Equal(RCC_CarControllerV3.IndicatorsOn.Off, car.indicatorsOn);
                // Setting the controller field directly must update the canvas toggle, so syncing
                // also runs from the car to the UI.
                car.indicatorsOn = RCC_CarControllerV3.IndicatorsOn.Left;
                Assert.True(canvas.leftToggle.isOn);
                emergencyToggle.isOn = true;
                Assert.Equal(RCC_CarControllerV3.IndicatorsOn.All, car.indicatorsOn);
                Assert.False(canvas.leftToggle.isOn || canvas.rightToggle.isOn);

                // The horn source plays while the toggle is on and stops when it is off. Across
                // toggle on, toggle off and the thumb press, exactly two horn events are expected,
                // each carrying this car.
                var horn = car.GetComponentInChildren<Horn>().source;
                Named<Toggle>("Horn", canvas).isOn = true;
                Assert.True(horn.isPlaying);
                Named<Toggle>("Horn", canvas).isOn = false;
                Assert.False(horn.isPlaying);
                Press(car.GetComponentInChildren<HornThumb>());
                Assert.Equal(new[] { car, car }, horns);
            }
            finally
            {
                GlobalEvents.onCarHorn -= onHorn;
            }

            // Full throttle for one second. The speed is truncated by an int cast, so the canvas
            // and dashboard must show the same truncated value; for example, 12.8 shows as "12".
            car.gasInput = 1;
            Host.Run(1f);
            string speed = ((int)car.speed).ToString();
            var dashboard = car.GetComponentInChildren<Dashboard>();
            Assert.NotEqual("0", speed);
            Assert.Equal(speed, canvas.speedText.text);
            Assert.Equal(speed, dashboard.speed.text.text);
            Assert.Equal(((int)car.engineRPM).ToString(), dashboard.rpm.text.text);
            // After this short run the six-digit odometer text still reads all zeros.
            Assert.Equal("000000", canvas.odometerText.text);
        }

        [Fact]
        public void J06_FuelUseAndCutOut()
        {
            // Owning the pickup adds a second car that is never driven, so saving per car can be
            // checked after the reload.
            Deliver("pickup", 1);
            Reload();
            EnterCar();
            var car = Car.controller;
            var gasoline = car.GetComponent<Gasoline>();
            var fill = Game.gasolineUI.GetComponentInChildren<GasolineImageFillGradient>().GetComponent<Image>();
            // The level starts just above empty, so the engine still runs after one second. Five
            // more seconds take it under Gasoline.GASOLINE_TRESHOLD, which stops the engine.
            gasoline.gasoline = 0.0103f;
            Host.Run(1f);
            Assert.True(gasoline.gasoline < 0.0103f && car.engineRunning);
            Host.Run(4f);
            Assert.True(gasoline.gasoline < Gasoline.GASOLINE_TRESHOLD);
            Assert.False(car.engineRunning);
            // The gauge fill equals the raw level, so no scaling lies between them.
            Assert.Equal(gasoline.gasoline, fill.fillAmount);

            // Refuelling 0.5 restarts the engine within a second. The level read afterwards is
            // compared again after the reload.
            gasoline.Refuel(0.5f);
            Host.Run(1f);
            Assert.True(car.engineRunning);
            float level = gasoline.gasoline;
            Assert.True(level < 0.51f);

            // After the reload each player car's saved level is read back. The sedan's matches to
            // five decimals, both in the component and under the hashed "{0}_gasoline" key, and
            // the pickup stays at 1.
            Reload();
            var levels = Find<CarManager>().playerCars.ToDictionary(c => c.GetComponent<CarStateHolder>().state.id, c => c.GetComponent<Gasoline>().gasoline);
            Assert.Equal(level, levels["sedan"], 5);
            Assert.Equal(1f, levels["pickup"]);
            Assert.Equal(level, PlayerPrefs.GetFloat(Key("{0}_gasoline", "sedan")), 5);
        }

        [Fact]
        public void J09_Odometer()
        {
            Reload();
            EnterCar();
            var car = Car.controller;
            var odometer = car.GetComponent<Odometer>();
            var start = car.transform.position;
            car.gasInput = 1;
            Host.Run(4f);
            // The odometer reports kilometres: straight-line metres divided by 1000, accepted
            // within ±5% because the car drives roughly straight. For example, 40 m gives 0.04,
            // accepted between 0.038 and 0.042.
            float driven = (car.transform.position - start).magnitude / 1000;
            Assert.InRange(odometer.PassedDistance, driven * 0.95f, driven * 1.05f);

            // The total is read right after the exit tap and must not grow during the next second.
            Game.carCanvas.carExitButton.onClick.Invoke();
            float total = odometer.PassedDistance;
            Host.Run(1f);
            Assert.Equal(total, odometer.PassedDistance);

            Reload();
            Assert.Equal(total, Car.controller.GetComponent<Odometer>().PassedDistance);
            // The total is saved under the hashed "{0}_passed_distance" key for the sedan and
            // restored on reload.
            Assert.Equal(total, PlayerPrefs.GetFloat(Key("{0}_passed_distance", "sedan")));
        }
    }
}
