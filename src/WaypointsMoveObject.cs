/*
 * Pushes a rigidbody by force around a closed loop of waypoints, starting at a random waypoint
 * each time it is enabled and facing the following one. FixedUpdate aims at the current target and
 * advances to the next point, wrapping after the last. Update eases the facing toward that
 * direction and applies the force. Rotation is written only while the child renderer is visible.
 * Becoming visible snaps the eased direction straight to the target direction.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class WaypointsMoveObject : MonoBehaviour {

	[Space]public float speed = 10f;
	public float angularSpeed = 10f;
	[Space]public bool rotateZ;

	public Waypoints waypoints;

	Rigidbody rig;
	Transform self;
	int waypoint;
	Vector3 target;
	float distance;

	float directionAngle;

	Renderer r;
	RenderVisibility rv;


	Vector3 targetForward;
	Vector3 currentForward;
	Vector3 rotationEuler;

	void Awake () {
		self = transform;
		rig = GetComponent<Rigidbody> ();
		r = GetComponentInChildren<Renderer> ();
		rv = r.gameObject.AddComponent<RenderVisibility> ();
	}

	void OnEnable () {
		waypoint = Random.Range ( 0, waypoints.points.Count );
		target = waypoints.points [waypoint].position;
		self.position = target;
		self.LookAt ( waypoints.points [ (waypoint + 1) % waypoints.points.Count] );
		rv.onVisibilityChanged += Rv_onVisibilityChanged;
	}
	void OnDisable () {
		rv.onVisibilityChanged -= Rv_onVisibilityChanged;
	}
	void Rv_onVisibilityChanged (bool isVisible) {
		if (isVisible) {
			currentForward = targetForward.normalized;
		}
	}

	void Update () {

		currentForward = Vector3.Lerp (currentForward, targetForward.normalized, Time.deltaTime * angularSpeed);
		if (r.isVisible) {
			self.forward = currentForward;
			if (rotateZ) {
				directionAngle = Mathf.Lerp (directionAngle, (Vector3.Angle (targetForward, self.right) - 90.0f), Time.deltaTime * angularSpeed );
				self.rotation = Quaternion.Euler (self.rotation.eulerAngles.x, self.rotation.eulerAngles.y, directionAngle);
			}
		}

		Move (currentForward * Time.deltaTime);
	}

	void FixedUpdate () {
		targetForward = target - self.position;
		distance = targetForward.magnitude;
		// The switch radius is speed itself: with speed 10, the target advances once the object is
		// within 10 units.
		if (distance < speed) {
			waypoint = (waypoint + 1) % waypoints.points.Count;
			target = waypoints.points [waypoint].position;
		}

	}

	void Move(Vector3 forward) {
		rig.AddForce ( forward * speed * 10000f);
	}

	void OnDrawGizmos () {
		if (self) {
			Gizmos.color = Color.red;
			Gizmos.DrawLine (self.position, target);
			Gizmos.DrawWireSphere (target, 1f);
		}
	}
}
