/*
 * In-car HUD. It shows the current car's speed and odometer and mirrors its indicator and door
 * state on toggles and an indicator group. It forwards button and toggle input to GameController
 * and camera drags to RCC_Camera. OnEnable reads the car from GameController and subscribes to its
 * events and the global player-in-car event, and OnDisable removes them. Awake must therefore find
 * a GameController that has a current car before the canvas is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CarCanvas : MonoBehaviour {

    public RCC_Camera camera;

    public Image touchImage;

    [Space]
    public Button carExitButton;

    [Space]
    public Text speedText;
    public Text odometerText;

    [Space]
    public Toggle lightsToggle;
    public Toggle leftToggle;
    public Toggle rightToggle;

    [Space]
    public GUIGroup openedDoorIndicator;

    GameController gameController;

    bool AnyDoorOpened = false;

    Odometer odometer;

    private void Awake()
    {
        gameController = FindObjectOfType<GameController>();
    }

    void Start () {
        if (camera == null)
            camera = FindObjectOfType<RCC_Camera>();
    }

    private void OnEnable()
    {
        // The odometer is taken from the car at enable time and replaced when the global event
        // reports the player getting into a car.
        odometer = gameController.CurrentCar.controller.GetComponent<Odometer>();
        touchImage.enabled = true;
        gameController.CurrentCar.controller.onIndicatorsChanged += CurrentCar_controller_onIndicatorsChanged;
        gameController.CurrentCar.behaviour.onCarPartStateChanged += GameController_CurrentCar_behaviour_onCarPartStateChanged;
        lightsToggle.isOn = gameController.CurrentCar.controller.highBeamHeadLightsOn;
        AnyDoorOpened = IsAnyDoorOpened();
        UpdateOpenedDoorIndicator();
        GlobalEvents.onPlayerInCarStateChanged += GlobalEvents_onPlayerInCarStateChanged;
    }

    private void OnDisable()
    {
        touchImage.enabled = false;
        // Removes handlers through CurrentCar again, so they leave the same car only if CurrentCar
        // has not changed since OnEnable.
        gameController.CurrentCar.controller.onIndicatorsChanged -= CurrentCar_controller_onIndicatorsChanged;
        gameController.CurrentCar.behaviour.onCarPartStateChanged -= GameController_CurrentCar_behaviour_onCarPartStateChanged;
        GlobalEvents.onPlayerInCarStateChanged -= GlobalEvents_onPlayerInCarStateChanged;
    }

    private void GlobalEvents_onPlayerInCarStateChanged(bool arg1, RCC_EnterExitCar arg2)
    {
        if (arg1 && arg2 != null)
            odometer = arg2.GetComponent<Odometer>();
    }

    private void GameController_CurrentCar_behaviour_onCarPartStateChanged(CarPart part, bool isOpened)
    {
        UpdateOpenedDoorIndicator();
    }

    private void CurrentCar_controller_onIndicatorsChanged(RCC_CarControllerV3.IndicatorsOn indicators)
    {
        // Each toggle is on only for its own side; any other indicators value clears both.
        leftToggle.isOn = indicators == RCC_CarControllerV3.IndicatorsOn.Left;
        rightToggle.isOn = indicators == RCC_CarControllerV3.IndicatorsOn.Right;
    }

    public void OnExitCarButtonPressed() {
        // Raises the exit event only while the player is in the current car.
        if(gameController.CurrentCar.enterExit.isPlayerIn)
            GlobalEvents.OnPlayerInCarStateChanged(false, gameController.CurrentCar.enterExit);
    }

    public void OnDrag(BaseEventData data)
    {
        if(camera)
            camera.OnDrag(data);
    }

    void OnGUI () {
        if(carExitButton)
        {
            // The exit button shows only while the front-left door is open. OnGUI can run several
            // times per frame, so SetActive is called only when the visibility differs.
            bool condition = gameController.CurrentCar.behaviour != null && gameController.CurrentCar.controller != null && gameController.CurrentCar.behaviour.IsCarPartOpened(CarPartType.DOOR_FL);
            if (carExitButton.isActiveAndEnabled != condition)
                carExitButton.gameObject.SetActive(condition);
        }

        speedText.text = ((int)gameController.CurrentCar.controller.speed).ToString();
        // Distance is truncated and zero-padded to six digits, so 1234.7 shows as 001234 and a
        // missing odometer shows 000000.
        odometerText.text = string.Format("{0:000000}",  odometer != null ? (int)odometer.PassedDistance : 0) ;
    }

    bool IsAnyDoorOpened() {
        foreach (var part in gameController.CurrentCar.behaviour.parts)
        {
            if (part.IsOpened)
            {
                // The front-left door is not counted; only the boot and the other three doors
                // light the indicator.
                if (part.type == CarPartType.TRUNK || part.type == CarPartType.DOOR_FR ||
                    part.type == CarPartType.DOOR_RL || part.type == CarPartType.DOOR_RR)
                    return true;
            }
        }
        return false;
    }

    void UpdateOpenedDoorIndicator()
    {
        openedDoorIndicator.SetVisible(IsAnyDoorOpened());
    }

    public void OnRightBlinkerEnabled(bool enabled)
    {
        // This and the lights, emergency and horn handlers below pass toggle states straight to
        // GameController.
        gameController.OnRightBlinkerEnabled(enabled);
    }

    public void OnLeftBlinkerEnabled(bool enabled)
    {
        gameController.OnLeftBlinkerEnabled(enabled);
    }

    public void OnLightsEnabled(bool enabled)
    {
        gameController.OnLightsEnabled(enabled);
    }

    public void OnEmergencyEnabled(bool enabled)
    {
        gameController.OnEmergencyEnabled(enabled);
    }

    public void OnHornEnabled(bool enabled)
    {
        gameController.OnHornEnabled(enabled);
    }
}
