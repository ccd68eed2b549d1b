/*
 * Finds the scene's player, car camera and canvases when enabled, and places the player beside the
 * current car at Start. When global events report the player entering or leaving a car, it
 * switches the camera, canvases and map targets to match. It also applies game settings to every
 * car controller in the scene, reloads or switches scenes on request, and relays UI button presses
 * for blinkers, lights, hazards and horn to the current car's controller.
 */
using RALNEDEX;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Game Controller which controls scene lifecycle.
/// </summary>
public class GameController : MonoBehaviour {
    public RCC_Camera carCamera { get; internal set; }
    public CharacterMotor player { get; internal set; }
    public FPSInputController fpsInput { get; internal set; }
    /// <summary>
    /// FPS-mode UI canvas.
    /// </summary>
    public FPSCanvas fpsCanvas { get; private set; }
    /// <summary>
    /// Car-mode UI canvas.
    /// </summary>
    public CarCanvas carCanvas { get; private set; }
    public GasolineUI gasolineUI { get; private set; }
    public GameSettings gameSettings { get; private set; }

    /// <summary>
    /// <c>True</c> if player in the car,
    /// otherwise it's <c>false</c>.
    /// </summary>
    public bool IsPlayerInCar { get; private set; }

    public CarManager.Car CurrentCar = null;
    public InteractiveMap[] maps = new InteractiveMap[0];

    Horn carHorn;

    void Awake() {
        RCC_Settings.Instance.controllerType = RCC_Settings.ControllerType.Mobile;

        // The scene is searched for maps only when none were assigned in the inspector.
        if (maps.Length == 0) {
            maps = FindObjectsOfType<InteractiveMap>();
        }

        IsPlayerInCar = false;
    }

    /// <summary>
    /// Relies on OnEnable having found the references and on CurrentCar being set before Start. The
    /// player is placed at the car's get-out point, turned 30 degrees further around the vertical
    /// axis, then moved one unit back along that point's forward direction.
    /// </summary>
    void Start () {
        player.transform.position = CurrentCar.enterExit.getOutPosition.position;
        player.transform.rotation = Quaternion.Euler(CurrentCar.enterExit.getOutPosition.rotation.eulerAngles + new Vector3(0, 30));
        player.transform.position -= (CurrentCar.enterExit.getOutPosition.rotation * Vector3.forward);
        foreach (var map in maps) {
            map.target = fpsInput.FPSmotor.FPSmain;
        }
        // These four toggles must agree: the car camera and car canvas are active only in a car,
        // the player and FPS canvas only on foot.
        carCamera.gameObject.SetActive(IsPlayerInCar);
        player.gameObject.SetActive(!IsPlayerInCar);
        fpsCanvas.gameObject.SetActive(!IsPlayerInCar);
        carCanvas.gameObject.SetActive(IsPlayerInCar);
        OnUpdateGameSettings();
    }

    void OnEnable () {
        carCamera = FindObjectOfType<RCC_Camera>();
        player = FindObjectOfType<CharacterMotor>();
        fpsInput = FindObjectOfType<FPSInputController>();
        fpsCanvas = FindObjectOfType<FPSCanvas>();
        carCanvas = FindObjectOfType<CarCanvas>();
        gasolineUI = FindObjectOfType<GasolineUI>();
        gameSettings = GameSettings.Instance;

        GlobalEvents.onCarHorn += GlobalEvents_onCarHorn;
        GlobalEvents.onPlayerInCarStateChanged += GlobalEvents_onPlayerInCarStateChanged;
        GlobalEvents.onRestartPressed += GlobalEvents_onRestartPressed;
        GlobalEvents.onIntentToSwitchScene += GlobalEvents_onIntentToSwitchScene;
    }

    void OnDisable() {
        GlobalEvents.onCarHorn -= GlobalEvents_onCarHorn;
        GlobalEvents.onPlayerInCarStateChanged -= GlobalEvents_onPlayerInCarStateChanged;
        GlobalEvents.onRestartPressed -= GlobalEvents_onRestartPressed;
        GlobalEvents.onIntentToSwitchScene -= GlobalEvents_onIntentToSwitchScene;
    }

    public void OnUpdateGameSettings() {
        // Manual transmission turns auto-reverse off. Damage is set only on car controllers
        // present when this runs, so cars spawned later keep their own setting.
        RCC_Settings.Instance.autoReverse = !gameSettings.ManualTransmission;
        foreach (var car in FindObjectsOfType<RCC_CarControllerV3>()) {
            car.useDamage = gameSettings.DamageEnabled;
        }
    }

    void GlobalEvents_onRestartPressed() {
        SceneLoader.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    void GlobalEvents_onIntentToSwitchScene(int arg) {
        SceneLoader.LoadScene(arg);
    }

    void GlobalEvents_onPlayerInCarStateChanged(bool arg, RCC_EnterExitCar car) {
        // Entering happens only when the event says in and the player is not already in that car;
        // otherwise a car holding the player is exited. The canvases and map targets then follow
        // car.isPlayerIn combined with the event flag.
        if (arg && !car.isPlayerIn) {
            car.Enter(player.gameObject);

            gasolineUI.gasoline = car.GetComponentInParent<Gasoline>();
            CurrentCar = new CarManager.Car(car.gameObject);
            var carState = car.GetComponent<CarStateHolder>();
            if (carState && carState.state != null) {
                // The entered car's state id is stored as the default car in player prefs.
                GameState.DefaultCar = carState.state.id;
            }
        } else if (car.isPlayerIn) {
            car.Exit();
        }
        fpsCanvas.gameObject.SetActive(!(car.isPlayerIn && arg));
        carCanvas.gameObject.SetActive(car.isPlayerIn && arg);
        foreach (var map in maps) {
            map.target = car.isPlayerIn ? car.transform : fpsInput.FPSmotor.FPSmain;
        }
        // Exiting leaves CurrentCar set, so the horn still comes from the last car entered.
        carHorn = CurrentCar != null ? CurrentCar.controller.GetComponentInChildren<Horn>() : null;
        IsPlayerInCar = arg;
    }

    void GlobalEvents_onCarHorn(RCC_CarControllerV3 car) {

    }

    public void OnRightBlinkerEnabled(bool enabled) {
        // Enabling sets Right; disabling clears only when Right is the current state, so turning
        // the right blinker off does not cancel a left blinker or the hazard lights.
        if (enabled || CurrentCar.controller.indicatorsOn == RCC_CarControllerV3.IndicatorsOn.Right)
            CurrentCar.controller.indicatorsOn = enabled ? RCC_CarControllerV3.IndicatorsOn.Right : RCC_CarControllerV3.IndicatorsOn.Off;
    }

    public void OnLeftBlinkerEnabled(bool enabled) {
        if (enabled || CurrentCar.controller.indicatorsOn == RCC_CarControllerV3.IndicatorsOn.Left)
            CurrentCar.controller.indicatorsOn = enabled ? RCC_CarControllerV3.IndicatorsOn.Left : RCC_CarControllerV3.IndicatorsOn.Off;
    }

    public void OnLightsEnabled(bool enabled) {
        CurrentCar.controller.highBeamHeadLightsOn = CurrentCar.controller.lowBeamHeadLightsOn = enabled;
    }

    public void OnEmergencyEnabled(bool enabled) {
        CurrentCar.controller.indicatorsOn = enabled ? RCC_CarControllerV3.IndicatorsOn.All : RCC_CarControllerV3.IndicatorsOn.Off;
    }

    public void OnHornEnabled(bool enabled) {
        if (carHorn) {
            if (enabled) {
                GlobalEvents.OnCarHorn(CurrentCar.controller);
                carHorn.Play();
            } else {
                carHorn.Stop();
            }
        }
    }
}
