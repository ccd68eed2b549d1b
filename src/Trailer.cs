/*
 * Drives a trailer rigidbody that a TrailerConnection hitches to a vehicle. While enabled, it
 * takes its anti-roll stiffness from the RCC_CarControllerV3 on itself or a parent. It pushes
 * paired left and right wheels against body roll and gives every wheel motor torque from that
 * controller's gas input. While disabled, its wheels are off, it is stopped and its mass is five
 * times higher. TrailerConnection enables it before calling OnConnected and disables it after
 * OnDisconnected. Each of those calls plays a sound and raises onConnectionStateChanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class Trailer : MonoBehaviour
{
    public delegate void TrailerDelegate(Trailer trailer, bool connected);

    public event TrailerDelegate onConnectionStateChanged;

    /// <summary>
    /// Force per unit of difference in suspension travel. OnEnable replaces it with the
    /// controller's front horizontal value.
    /// </summary>
    private float antiRoll = 50000;

    public Transform COM;

    [Header("Audio")]
    public AudioClip connectedAudio;
    public AudioClip disconnectedAudio;

    private RCC_CarControllerV3 carController;

    private Rigidbody rigid;

    private List<RCC_WheelCollider> leftWheelColliders = new List<RCC_WheelCollider>();
    private List<RCC_WheelCollider> rightWheelColliders = new List<RCC_WheelCollider>();

    private ConfigurableJoint joint;

    /// <summary>
    /// Mass read in Awake: the base that OnEnable restores and that OnDisable multiplies by five.
    /// </summary>
    private float mass;

    public bool IsConnected
    {
        get { return Connection != null; }
    }

    public TrailerConnection Connection
    {
        get;
        private set;
    }

    private new AudioSource audio;

    private RCC_WheelCollider[] wheelColliders;

    private void Awake()
    {
        // Includes inactive wheels. Each one starts disabled and is sorted by the sign of its
        // local x: below 0 goes to the left list, and 0 or above goes to the right.
        wheelColliders = GetComponentsInChildren<RCC_WheelCollider>(true);
        rigid = GetComponent<Rigidbody>();

        mass = rigid.mass;

        joint = GetComponent<ConfigurableJoint>();

        foreach (RCC_WheelCollider col in wheelColliders)
        {
            if (col.transform.localPosition.x < 0)
                leftWheelColliders.Add(col);
            else
                rightWheelColliders.Add(col);

            col.enabled = false;
        }

        // The joint starts fully free, so the trailer moves on its own until a TrailerConnection
        // locks it.
        joint.angularZMotion = joint.zMotion = joint.yMotion = joint.xMotion = ConfigurableJointMotion.Free;
        joint.angularXMotion = joint.angularYMotion = ConfigurableJointMotion.Free;

        // The rigidbody's centre of mass is taken from the COM transform's position.
        rigid.centerOfMass = transform.InverseTransformPoint(COM.transform.position);

        audio = CreateAudio();
    }

    private void OnEnable()
    {
        // Found only if the controller is on the trailer itself or up its parent chain. Without
        // one, the component disables itself and leaves its wheels off.
        carController = GetComponentInParent<RCC_CarControllerV3>();

        if (!carController)
        {
            enabled = false;
        }
        else
        {
            antiRoll = carController.antiRollFrontHorizontal;

            foreach (RCC_WheelCollider col in wheelColliders)
                col.enabled = true;
        }

        // Undoes the fivefold mass set by OnDisable.
        rigid.mass = mass;
    }

    private void OnDisable()
    {
        foreach (RCC_WheelCollider col in wheelColliders)
        {
            col.enabled = false;

            if (col.wheelCollider)
                col.wheelCollider.motorTorque = 0;
        }

        // A disabled trailer is stopped and made five times heavier, so a mass of 1000 becomes
        // 5000.
        rigid.velocity = Vector3.zero;
        rigid.angularVelocity = Vector3.zero;
        rigid.mass = mass * 5;
    }

    private void Start()
    {
        // Switching the GameObject off and on runs OnDisable and then OnEnable once at start. This
        // settles the wheel, mass and controller state for the current parent.
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }

    private void FixedUpdate()
    {
        AntiRollBars();

        // Torque is the gas input times a tenth of the engine torque: gas 0.5 with engine torque
        // 400 gives 20 on every wheel.
        foreach (RCC_WheelCollider col in wheelColliders)
            col.wheelCollider.motorTorque = carController._gasInput * (carController.engineTorque / 10f);
    }

    /// <summary>
    /// Pairs left and right wheels by list index, so the right list needs at least as many wheels
    /// as the left. Travel is the fraction of suspension distance between the wheel's collider
    /// transform and the ground hit, and it counts as 1 when the wheel is airborne. With left 0.2,
    /// right 0.6 and antiRoll 50000, the force is -20000. The compressed left wheel is pushed up by
    /// 20000 and the extended right wheel down by 20000, and only grounded wheels receive force.
    /// </summary>
    public void AntiRollBars()
    {
        for (int i = 0; i < leftWheelColliders.Count; i++)
        {
            WheelHit wheelHit;
            float leftSuspensionTravel = 1;
            float rightSuspensionTravel = 1;
            bool groundedLeft = leftWheelColliders[i].wheelCollider.GetGroundHit(out wheelHit);

            if (groundedLeft)
                leftSuspensionTravel = (-leftWheelColliders[i].wheelColliderTransform.InverseTransformPoint(wheelHit.point).y - leftWheelColliders[i].wheelCollider.radius) / leftWheelColliders[i].wheelCollider.suspensionDistance;

            bool groundedRight = rightWheelColliders[i].wheelCollider.GetGroundHit(out wheelHit);

            if (groundedRight)
                rightSuspensionTravel = (-rightWheelColliders[i].wheelColliderTransform.InverseTransformPoint(wheelHit.point).y - rightWheelColliders[i].wheelCollider.radius) / rightWheelColliders[i].wheelCollider.suspensionDistance;

            float antiRollForce = (leftSuspensionTravel - rightSuspensionTravel) * antiRoll;

            if (groundedLeft)
                rigid.AddForceAtPosition(leftWheelColliders[i].transform.up * -antiRollForce, leftWheelColliders[i].transform.position);
            if (groundedRight)
                rigid.AddForceAtPosition(rightWheelColliders[i].transform.up * antiRollForce, rightWheelColliders[i].transform.position);
        }
    }

    /// <summary>
    /// Connection is set before the event fires, so handlers see IsConnected as true.
    /// </summary>
    public void OnConnected(TrailerConnection connection)
    {
        Connection = connection;

        //Play connected audio if any
        audio.PlayOneShot(connectedAudio);

        if (onConnectionStateChanged != null)
            onConnectionStateChanged(this, IsConnected);
    }

    public void OnDisconnected(TrailerConnection connection)
    {
        // A disconnect from any connection other than the current one is ignored.
        if (Connection == connection)
        {
            Connection = null;

            //Play disconnected audio if any
            audio.PlayOneShot(disconnectedAudio);

            if (onConnectionStateChanged != null)
                onConnectionStateChanged(this, IsConnected);
        }
    }

    /// <summary>
    /// Builds a child AudioSource at the trailer's origin: fully 3D, with a 10-unit maximum
    /// distance and no play on awake. It is used for the connect and disconnect one-shots.
    /// </summary>
    private AudioSource CreateAudio()
    {
        GameObject audioObject = new GameObject("Audio");
        audioObject.transform.SetParent(transform);
        audioObject.transform.localPosition = Vector3.zero;

        AudioSource source = audioObject.AddComponent<AudioSource>();
        source.maxDistance = 10;
        source.spatialBlend = 1.0f;
        source.volume = 0.8f;
        source.playOnAwake = false;

        return source;
    }
}
