/*
 * Runs a speed-check post. A car on the mask layers that enters the outer box trigger is
 * registered with the PoliceUI. While PolicePostTrigger reports the car in the inner zone
 * (CarInPost), each physics step compares its speed with limitSpeed, and going over it stops and
 * arrests the car. Hitting the policeman also causes an arrest, with a larger fine. PayAndGo
 * charges the fine that matches the offence and releases the car through ResetCar. Awake spawns a
 * random car and policeman prefab at the spawn points.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class PolicePost : ColliderTrigger {

    public const string SPEED_LIMIT_REACHED = "speed_limit_reached";

    public const string POLICEMAN_HIT = "hit_police";

    public Transform carSpawn;

    public Transform policemanSpawn;

    public bool CarInPost {
        get;
        set;
    }

    public RCC_CarControllerV3 Car {
        get;
        private set;
    }

    public bool IsCarStopped {
        get;
        private set;
    }

    /// <summary>
    /// Once true, FixedUpdate stops checking speed, so one speeding pass causes one arrest until
    /// the car exits and re-enters.
    /// </summary>
    public bool IsCriminalCaptired {
        get;
        private set;
    }

    public float limitSpeed = 90;

    [Space]
    public int speedLimitTicket = 100;

    public int hitPolicemanTicket = 500;

    [Space]
    public LayerMask mask;

    Rigidbody carRig;

    PoliceUI ui;

    PlayerMoney money;

    Policeman policeman;

    Horn policeHorn;

    [Header("Car")]
    public GameObject[] cars = new GameObject[0];

    [Header("Policeman")]
    public GameObject[] policemans = new GameObject[0];

    void Awake() {
        ui = FindObjectOfType<PoliceUI>();
        money = FindObjectOfType<PlayerMoney>();
        if (cars.Length > 0) {
            // Random.Range with int bounds excludes the upper bound, so any index of cars can be
            // picked.
            GameObject instance = Instantiate(cars[UnityEngine.Random.Range(0, cars.Length)], carSpawn);
            instance.transform.localPosition = Vector3.zero;
            instance.transform.localRotation = Quaternion.identity;
            // The horn is looked up after spawning, so it can be found under the new car. It is
            // set to loop until ResetCar stops it.
            policeHorn = GetComponentInChildren<Horn>();
            policeHorn.source.loop = true;
        }
        if (policemans.Length > 0) {
            GameObject instance = Instantiate(policemans[UnityEngine.Random.Range(0, policemans.Length)], policemanSpawn);
            instance.transform.localPosition = Vector3.zero;
            instance.transform.localRotation = Quaternion.identity;
        }
        // Looked up after spawning, so the policeman from a spawned prefab is found.
        policeman = GetComponentInChildren<Policeman>();
    }

    protected override void OnTriggerEnter(Collider c) {
        base.OnTriggerEnter(c);
        if (Utilities.IsMaskContainsLayer(mask, c.gameObject.layer)) {
            Car = c.GetComponentInParent<RCC_CarControllerV3>();
            carRig = Car.GetComponent<Rigidbody>();
            // A fresh entry clears any earlier stop or capture state.
            CarInPost = IsCarStopped = IsCriminalCaptired = false;
            ui.AttachPost(this);
        }
    }

    protected override void OnTriggerExit(Collider c) {
        base.OnTriggerExit(c);
        if (Utilities.IsMaskContainsLayer(mask, c.gameObject.layer)) {
            Car = null;
            CarInPost = IsCarStopped = IsCriminalCaptired = false;
            ui.DetachPost();
        }
    }

    public void OnPolicemanHit() {
        if (policeHorn) {
            policeHorn.Play();
        }
        policeman.OnCaughtCriminal();
        ui.AttachPost(this);
        ui.OnPolicemanHit();
        GlobalEvents.OnPlayerArrested(POLICEMAN_HIT);
    }

    void FixedUpdate() {
        if (Car && !IsCriminalCaptired && CarInPost) {
            if (Car.speed > limitSpeed) {
                StopCar();
            }
        }
    }

    void Update() {
        if (IsCarStopped) {
            // Each frame removes the fraction deltaTime of the velocity. At 60 fps that is about
            // 1.7% per frame, so the car slows down gradually rather than halting at once.
            carRig.velocity -= carRig.velocity * Time.deltaTime;
        }
    }

    /// <summary>
    /// Sets up the stop UI, the policeman's pose and the horn, then raises the arrest event with
    /// SPEED_LIMIT_REACHED as the reason.
    /// </summary>
    void StopCar() {
        IsCarStopped = true;
        ui.OnCarStopped();
        IsCriminalCaptired = true;
        policeman.OnCaughtCriminal();
        if (policeHorn) {
            policeHorn.Play();
        }
        GlobalEvents.OnPlayerArrested(SPEED_LIMIT_REACHED);
    }

    public void ResetCar() {
        IsCarStopped = false;
        if (Car) {
            Car.handbrakeInput = 0;
            Car.brakeInput = 0;
        } else {
            // If the car has already left the outer trigger, the UI is detached here instead.
            ui.DetachPost();
        }
        ui.stopUI.Hide();
        policeman.OnReleased();
        if (policeHorn) {
            policeHorn.Stop();
        }
    }

    public void PayAndGo() {
        // IsCarStopped is set only by a speeding stop, so speeding costs speedLimitTicket (100 by
        // default) and a policeman hit costs hitPolicemanTicket (500). If GetMoney returns false,
        // the shop opens and the car stays held.
        if (money.GetMoney(IsCarStopped ? speedLimitTicket : hitPolicemanTicket)) ResetCar();
        else ShopBehaviour.Show();
    }

    public void MoveCarToThePoliceStation() {
        GlobalEvents.OnRestartPressed();
    }

}
