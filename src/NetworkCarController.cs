/*
 * Synchronizes an RCC car over Photon. The owner sends the chassis position, rotation and
 * velocity, plus each wheel's local position and rotation. On other clients, Update extrapolates
 * the chassis from the last received state, snaps it when it is far off and eases the rotations.
 * OnPhotonInstantiate sets the spawned car up for local or remote ownership and raises
 * onCarSpawned. When connected, Awake adds NetworkAudioSource and NetworkLight to children so that
 * their own syncing runs alongside.
 */
using UnityEngine;

public class NetworkCarController : Photon.PunBehaviour
{

	private const float WHEEL_ROTATION_SPEED = 10;
	private const float CHASIS_ROTATION_SPEED = 4;
	private const float CHASIS_POSITION_CHANGE_SPEED = 4;

	public delegate void NetworkCarSpawnDelegate(NetworkCarController car, PhotonPlayer player);
	/// <summary>
	/// Raised at the end of OnPhotonInstantiate with this car and the player who instantiated it.
	/// </summary>
	public static event NetworkCarSpawnDelegate onCarSpawned;

	public LayerMask layersToChange = 0;

	[HideInInspector]
	public int targetLayer = -2;

	private Transform selfTransform;
	private Rigidbody selfRig;

	private RCC_CarControllerV3 carController;

	/// <summary>
	/// Sender's rigidbody velocity, used to extrapolate from the moment the last update arrived.
	/// </summary>
	private Vector3 rigVelocity;

	// Times
	private float updateTime;

	// Constants
	private const float DISTANCE_TRESHOLD = 5f;

	// Network vars
	private Quaternion selfRot;
	private Vector3 selfPos;

	// Wheels
	private Vector3 flWheelPos, frWheelPos, rlWheelPos, rrWheelPos;
	private Quaternion flWheelRot, frWheelRot, rlWheelRot, rrWheelRot;

	void Awake() {
		selfTransform = transform;
		// The PhotonView runs only when connected. Offline, the car acts as a plain local car.
		photonView.enabled = PhotonNetwork.connected;

		carController = GetComponent<RCC_CarControllerV3>();
		selfRig = GetComponent<Rigidbody>();

		// network positions
		selfPos = selfTransform.position;
		// Seeds the network targets with the spawn pose, so a remote car does not move toward the
		// origin before its first update.
		selfRot = selfTransform.rotation;

		if(PhotonNetwork.connected) {
			AudioSource[] sources = GetComponentsInChildren<AudioSource>(true);
			foreach(AudioSource source in sources) {
				source.gameObject.AddComponent<NetworkAudioSource>();
			}

			RCC_Light[] lights = GetComponentsInChildren<RCC_Light>(true);
			foreach(RCC_Light light in lights) {
				light.gameObject.AddComponent<NetworkLight>();
			}
		}
	}

	void OnEnable() {
		// Offline this component disables itself, so Update never runs.
		enabled = PhotonNetwork.connected;
	}

	// Update is called once per frame
	void Update ()
	{
		if(PhotonNetwork.connected && !photonView.isMine) {

			// The target is the last received position plus velocity times the seconds since it
			// arrived. Example: position (0,0,0), velocity (10,0,0) and 0.2 s elapsed give
			// (2,0,0), and the chassis moves a deltaTime*4 fraction of the way there.
			Vector3 pos = Vector3.Lerp(selfTransform.position, selfPos + rigVelocity * (Time.time - updateTime), Time.deltaTime * CHASIS_POSITION_CHANGE_SPEED);

            // If the smoothed position ends up more than 5 units from the received position, the
            // car jumps straight to the received position instead.
            if(Mathf.Abs((pos - selfPos).magnitude) > DISTANCE_TRESHOLD) {
                selfTransform.position = selfPos;
            }else {
                selfTransform.position = pos;
            }

			selfTransform.rotation = Quaternion.Lerp(selfTransform.rotation, selfRot, Time.deltaTime * CHASIS_ROTATION_SPEED);

			// Wheels
			carController.FrontLeftWheelTransform.localPosition = flWheelPos;
			carController.FrontLeftWheelTransform.rotation	= Quaternion.Lerp(carController.FrontLeftWheelTransform.rotation, flWheelRot, Time.deltaTime * WHEEL_ROTATION_SPEED);

			carController.FrontRightWheelTransform.localPosition = frWheelPos;
			carController.FrontRightWheelTransform.rotation	= Quaternion.Lerp(carController.FrontRightWheelTransform.rotation, frWheelRot, Time.deltaTime * WHEEL_ROTATION_SPEED);

			carController.RearLeftWheelTransform.localPosition = rlWheelPos;
			carController.RearLeftWheelTransform.rotation	= Quaternion.Lerp(carController.RearLeftWheelTransform.rotation, rlWheelRot, Time.deltaTime * WHEEL_ROTATION_SPEED);

			carController.RearRightWheelTransform.localPosition = rrWheelPos;
			carController.RearRightWheelTransform.rotation	= Quaternion.Lerp(carController.RearRightWheelTransform.rotation, rrWheelRot, Time.deltaTime * WHEEL_ROTATION_SPEED);
		}
	}

	public override void OnPhotonInstantiate(PhotonMessageInfo info)
	{
		Debug.Log("Instantiate " + gameObject.name);

		// Only the instantiating client simulates physics. Remote copies are kinematic and are
		// moved by Update.
		selfRig.isKinematic = !info.sender.isLocal;

		// Adding the component only once stops OnPhotonSerializeView from being called twice per
		// serialization.
		if(!photonView.ObservedComponents.Contains(this)) {
			photonView.ObservedComponents.Add(this);
		}

		// NetworkLocal and NetworkOpponent children re-decide their visibility now that the sender
		// is known.
		NetworkObject[] objects = GetComponentsInChildren<NetworkObject>(true);
		foreach(NetworkObject obj in objects) {
			obj.OnPhotonInstantiate(info);
		}

		RCC_Light[] lights = GetComponentsInChildren<RCC_Light>(true);
		foreach(RCC_Light light in lights) {
			// Lights run only on the owner's car. Remote cars get their intensity through
			// NetworkLight.
			light.enabled = info.sender.isLocal;
		}

		// Player
		PhotonPlayerHolder player = PhotonPlayerHolder.With(info.sender);

		// Get camera for local player
		RCC_Camera camera = FindObjectOfType<GameController>().carCamera;

		// Profile
		ProfileHolder profile = this.GetComponentInChildren<ProfileHolder>(true);

		if(!info.sender.isLocal) {

			Collider[] colliders = GetComponentsInChildren<Collider>(true);
			foreach(Collider col in colliders) {
				if(Utilities.IsMaskContainsLayer(layersToChange, col.gameObject.layer)) {
					col.gameObject.layer = targetLayer;
				}
			}

			TuningController tuning = GetComponent<TuningController>();
			// Rebuilds the visual tuning from the state stored on the sending player.
			tuning.ApplyState(TuningState.Create(player.TuningState));

			// Set camera
			if(camera) {
				// Makes the remote car's profile billboard face the local camera.
				profile.billboardCanvas.lookTransform = camera.transform;
			}

			// Set explicit name
			gameObject.name = string.Format("{0}_{1}", gameObject.name, player.Nickname);

		}

		profile.nicknameText.text = player.Nickname;

		// The avatar arrives through a callback. The shown NetworkUtility calls it immediately
		// with a placeholder.
		NetworkUtility.Instance.GetAvatar(player, (sprite) => {
			profile.avatarImage.sprite = sprite;
		});

		RCC_WheelCollider[] wheelColliders = GetComponentsInChildren<RCC_WheelCollider>(true);
		foreach(RCC_WheelCollider wheelCol in wheelColliders) {
			wheelCol.enabled = info.sender.isLocal;
		}

		// Gasoline is turned off on every networked car, local and remote alike.
		GetComponent<Gasoline>().enabled = false;
		
		carController.enabled = info.sender.isLocal;

		if(onCarSpawned != null) {
			onCarSpawned(this, info.sender);
		}
	}

	/// <summary>
	/// The read order must match the write order exactly: position, rotation and velocity, then
	/// local position and rotation for the FL, FR, RL and RR wheels.
	/// </summary>
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			stream.SendNext(selfTransform.position);
			stream.SendNext(selfTransform.rotation);
			stream.SendNext(selfRig.velocity);

			// wheels
			stream.SendNext(carController.FrontLeftWheelTransform.localPosition);
			stream.SendNext(carController.FrontLeftWheelTransform.rotation);
			stream.SendNext(carController.FrontRightWheelTransform.localPosition);
			stream.SendNext(carController.FrontRightWheelTransform.rotation);
			stream.SendNext(carController.RearLeftWheelTransform.localPosition);
			stream.SendNext(carController.RearLeftWheelTransform.rotation);
			stream.SendNext(carController.RearRightWheelTransform.localPosition);
			stream.SendNext(carController.RearRightWheelTransform.rotation);
		}
		else
		{
			// network position
			selfPos = (Vector3)stream.ReceiveNext();
			selfRot = (Quaternion)stream.ReceiveNext();
			rigVelocity = (Vector3)stream.ReceiveNext();

			// network wheel position
			flWheelPos = (Vector3)stream.ReceiveNext();
			flWheelRot = (Quaternion)stream.ReceiveNext();

			frWheelPos = (Vector3)stream.ReceiveNext();
			frWheelRot = (Quaternion)stream.ReceiveNext();

			rlWheelPos = (Vector3)stream.ReceiveNext();
			rlWheelRot = (Quaternion)stream.ReceiveNext();

			rrWheelPos = (Vector3)stream.ReceiveNext();
			rrWheelRot = (Quaternion)stream.ReceiveNext();

			// Arrival time, used by Update to extrapolate with rigVelocity.
			updateTime = Time.time;
		}
	}
}
