/*
 * Drives a refuelling station. A car entering the place trigger sets the refuel cost from its
 * missing fuel. The player clicks the pistol to move it into the car, which only works while the
 * car's gas tank is open. With the pistol in the car, the payment place is enabled, and the
 * dialog's button charges the money and fills the tank. The CarInPlace, PistolInCar and
 * PaymentDone flags decide which camera target is enabled and what its title says, and UpdateState
 * mirrors them onto the indicators, the thumb and the payment collider. Closing the tank or
 * driving away sends the pistol back.
 */
using UnityEngine;
using System.Collections;

public class GasStation : MonoBehaviour
{
    [Header("Pistol")]
    public Transform pistol;
    [Space]
    public InteractiveThumb pistolThumb;

    [Header("Triggers & Indicators")]
    public Collider carPlaceCollider;
    public Collider paymentPlaceCollider;

    [Space]
    public Renderer carPlaceIndicator;
    public Renderer paymentPlaceIndicator;

    [Header("Popup")]
    public GasStationPaymentDialog paymentDialog;

    [Space]
    public string titleTextId;
    public string openGasTankTextId;

    [Header("Targets")]
    public CameraTarget girlTarget;
    public CameraTarget pistolTarget;

    [Space]
    public string putPistolTargetTextId;
    public string getPistolTargetTextId;

    public bool CarInPlace { get; private set; }
    public bool PistolInCar { get; private set; }
    public bool PaymentDone { get; private set; }

    public int RefuelCost { get; private set; }
    public int maxRefuelCost = 1000;

    public float pistolMoveTime = 0.5f;

    private Gasoline currentCarGasoline;
    private CarBehaviour carBehaviour;

    private UltimateRope rope;
    private PlayerMoney money;
    private GameController gameController;

    private Vector3 pistolPosition;
    private Quaternion pistolRotation;
    private Transform pistolRoot;

    private RenderVisibility renderer;

    /// <summary>
    /// Caches the pistol's starting pose and parent so MovePistolToGasStation can return it there.
    /// Both camera targets start hidden until a car arrives.
    /// </summary>
    void Awake()
    {
        money = FindObjectOfType<PlayerMoney>();

        gameController = FindObjectOfType<GameController>();

        renderer = GetComponentInChildren<RenderVisibility>();

        pistolPosition = pistol.position;

        pistolRotation = pistol.rotation;

        pistolRoot = pistol.parent;

        rope = GetComponentInChildren<UltimateRope>(true);

        pistolTarget.enabled = false;
        girlTarget.enabled = false;
    }

    /// <summary>
    /// Rebuilds the rope and resyncs the indicators each time the station is enabled. The
    /// visibility subscription is removed again in OnDisable.
    /// </summary>
    void OnEnable()
    {
        rope.Regenerate();

        UpdateState();

        renderer.onVisibilityChanged += Renderer_onVisibilityChanged;
    }

    void Start()
    {

    }

    /// <summary>
    /// Stops any pistol move in progress, so a disabled station can leave the pistol partway along
    /// its path.
    /// </summary>
    void OnDisable()
    {
        StopAllCoroutines();

        renderer.onVisibilityChanged -= Renderer_onVisibilityChanged;
    }

    private void Renderer_onVisibilityChanged(bool isVisible)
    {
        
    }

    /// <summary>
    /// Acts only when the state flips, so repeated trigger reports don't resubscribe or recompute
    /// the cost.
    /// </summary>
    public void OnCarInPlace(bool inPlace)
    {
        if (inPlace != CarInPlace)
        {
            CarInPlace = inPlace;

            // If a car leaves while the pistol is still in it, the pistol is animated back before
            // the car reference is dropped.
            if (!CarInPlace && PistolInCar)
            {
                pistolTarget.enabled = false;
                girlTarget.enabled = false;

                MovePistolToGasStation();
            }

            // Reads the fuel component from the game controller's current car, not from the
            // collider that fired the trigger.
            currentCarGasoline = CarInPlace
                ? gameController.CurrentCar.controller.GetComponent<Gasoline>()
                : null;

            if (CarInPlace)
            {
                carBehaviour = currentCarGasoline.GetComponent<CarBehaviour>();

                carBehaviour.onCarPartStateChanged += CarBehaviour_onCarPartStateChanged;

                // Mathf.Lerp clamps t to 0..1. A tank at 0.25 with maxRefuelCost 1000 costs
                // (int)(0.75 * 1000) = 750, and a full tank costs 0.
                RefuelCost = (int)Mathf.Lerp(0, maxRefuelCost, 1 - currentCarGasoline.gasoline);

                // Pushes the new cost into the dialog's price text now, while it may still be
                // hidden.
                paymentDialog.Attach(this);

                pistolTarget.title = putPistolTargetTextId;
                pistolTarget.enabled = true;

                girlTarget.enabled = false;
            }
            else
            {
                // Unsubscribes from the car that was subscribed on arrival, so its gas-tank events
                // stop reaching this station.
                carBehaviour.onCarPartStateChanged -= CarBehaviour_onCarPartStateChanged;

                carBehaviour = null;

                pistolTarget.enabled = false;
            }

            // Every arrival or departure clears the payment, so each visit has to be paid again.
            PaymentDone = false;

            UpdateState();
        }
    }

    /// <summary>
    /// The dialog's click event is wired only while the player stands in the payment place, and it
    /// is unwired on leaving.
    /// </summary>
    public void OnPlayerInPaymentPlace(bool inPlace)
    {
        paymentDialog.SetVisible(inPlace);

        if (inPlace)
        {
            paymentDialog.onClick += PaymentDialog_onClick;
        }
        else
        {
            paymentDialog.onClick -= PaymentDialog_onClick;
        }
    }

    private void PaymentDialog_onClick()
    {
        ProcessPayment();
    }

    /// <summary>
    /// Closing the gas tank with the pistol inside sends it back. Opening the tank does nothing
    /// here.
    /// </summary>
    private void CarBehaviour_onCarPartStateChanged(CarPart part, bool isOpened)
    {
        if (part.type == CarPartType.GAS_TANK && !isOpened)
        {
            if (PistolInCar)
            {
                MovePistolToGasStation();
            }
        }
    }

    public void OnPistolClick()
    {
        if (PistolInCar)
        {
            MovePistolToGasStation();
        }
        else
        {
            MovePistolToCar();
        }
    }

    /// <summary>
    /// Requires a car in place with an open gas tank. Otherwise a popup tells the player to open
    /// it.
    /// </summary>
    public void MovePistolToCar()
    {
        if (carBehaviour && carBehaviour.IsCarPartOpened(CarPartType.GAS_TANK))
        {
            StartCoroutine(MovePistol(currentCarGasoline.pistolPosition.position, 
                currentCarGasoline.pistolPosition.rotation, currentCarGasoline.pistolPosition, pistolMoveTime));

            // The flag is set at once, before the coroutine finishes moving the pistol.
            PistolInCar = true;

            // Before payment, the girl target points the player to pay. After payment, the pistol
            // target asks them to take the pistol back.
            pistolTarget.enabled = PaymentDone;
            girlTarget.enabled = !PaymentDone;
        }
        else
        {
            UIPopup.ShowPopup(titleTextId, openGasTankTextId, true, 8, 0.2f);
        }
    }

    public void MovePistolToGasStation()
    {
        StartCoroutine(MovePistol(pistolPosition, pistolRotation, pistolRoot, pistolMoveTime));

        PistolInCar = false;

        // Once payment is done, returning the pistol hides both targets.
        pistolTarget.enabled = !PaymentDone;
        girlTarget.enabled = false;
    }

    /// <summary>
    /// Does nothing without a PlayerMoney or after payment. Insufficient funds open the shop
    /// instead of charging.
    /// </summary>
    public void ProcessPayment()
    {
        if (money && !PaymentDone)
        {
            if (money.GetMoney(RefuelCost))
            {
                // Fills the tank to 1 regardless of how much was missing, because the cost was
                // fixed when the car arrived.
                currentCarGasoline.Refuel(1);

                PaymentDone = true;

                paymentDialog.SetVisible(false);

                UpdateState();

                // The pistol target's title now asks the player to take the pistol back instead of
                // putting it in.
                pistolTarget.title = getPistolTargetTextId;

                pistolTarget.enabled = true;

                girlTarget.enabled = false;

                GlobalEvents.OnRefuelCarInGasStation();
            }
            else
            {
                ShopBehaviour.Show();
            }
        }
    }

    /// <summary>
    /// Waits one frame, then interpolates from the current pose toward the target for `time`
    /// seconds. It then reparents to root, which keeps the world pose, and refreshes the
    /// indicators.
    /// </summary>
    IEnumerator MovePistol(Vector3 position, Quaternion rotation, Transform root, float time = 0.5f)
    {
        yield return null;

        var startPos = pistol.position;

        var startRot = pistol.rotation;

        var timer = 0f;

        // timer / time runs from 0 upward. The loop exits as soon as timer exceeds time.
        while (timer <= time)
        {
            pistol.position = Vector3.Lerp(startPos, position, timer / time);
            pistol.rotation = Quaternion.Lerp(startRot, rotation, timer / time);

            timer += Time.deltaTime;

            yield return new WaitForSeconds(Time.deltaTime);
        }

        pistol.SetParent(root);

        UpdateState();
    }

    /// <summary>
    /// The car-place indicator shows until a car arrives. The payment indicator and collider turn
    /// on only while a car is in place with the pistol in it.
    /// </summary>
    private void UpdateState()
    {
        carPlaceIndicator.enabled = !CarInPlace;

        pistolThumb.gameObject.SetActive(CarInPlace);

        paymentPlaceIndicator.enabled = CarInPlace && PistolInCar;

        paymentPlaceCollider.enabled = CarInPlace && PistolInCar;
    }
}
