/*
 * Turns movement, jump, aim and boost requests into input for the required CharacterMotor and a
 * smoothed first-person view. Move flattens the camera's or this object's rotation to yaw and
 * turns the shaped direction into motor.inputMoveDirection. Aim adds to the target yaw and pitch
 * in mouseDirection, scaled by the shared AimSenstivity, and holds the target pitch within 80
 * degrees up or down. Update then eases the current angles toward that target and rotates
 * FPSmain, or this object when FPSmain is unset. Boost raises motor.boostMults, which Update
 * pulls back toward 1 every frame.
 */
using UnityEngine;

[RequireComponent( typeof(CharacterMotor) ) ]
[AddComponentMenu("Character/FPS Input Controller")]


public class FPSController : MonoBehaviour {
	/// <summary>
	/// Shared by every instance; the sensitivity settings set it from a saved value from 0 to 1,
	/// mapped onto 0.5 to 1.5.
	/// </summary>
	public static float AimSenstivity = 1f;
    [HideInInspector]
    public CharacterMotor motor;

    Vector2 mouseDirection;
	public Camera FPSCamera;
	public Transform FPSmain;
	float rotationX;
	float rotationY;
	Quaternion originalRotation;
	
	[HideInInspector]
	public Vector3	direction;
	void OnEnable() {
		
		if(!FPSCamera) {
			FPSCamera = GetComponentInChildren<Camera>();
		}
		
        motor = GetComponent<CharacterMotor>();
		if(GetComponent<Rigidbody>()) {
			GetComponent<Rigidbody>().freezeRotation = true;
		}
		originalRotation = Quaternion.identity;
        mouseDirection = Vector2.zero;

		rotationX = rotationY = 0f;
	}

    public void Boost(float mult) {
        motor.boostMults = mult;
    }

	public void Move(Vector3 directionVector) {
		direction = directionVector;
		
		// If we got input beyond about 0.0001, setting the magnitude of it
		// to 1 results in Doom-style movements, > 1 is probably not allowd!
		if (directionVector != Vector3.zero) {
			float directionLength = directionVector.magnitude;
			
			// Splitting the input into a unit direction and a length capped at 1 keeps diagonal
			// input from going past full speed. With the squaring below, a length of 0.5 moves at
			// 0.25.
			directionVector /= directionLength;
			directionLength = Mathf.Min(1.0f, directionLength);

			// This normalizes speed for WASD and thumbsticks on x360 controller
			// even though the scale is different
			// The square function here will make the acceleration softer
			directionLength *= directionLength;

			directionVector *= directionLength;
		}
		
		Quaternion rotation = transform.rotation;
		if(FPSmain) {
			rotation =  FPSCamera.gameObject.transform.rotation;
		}
		Vector3 eulerAngles = rotation.eulerAngles;
		// Dropping pitch and roll keeps movement on the horizontal plane even while looking up or
		// down.
		eulerAngles.x = 0;
		eulerAngles.z = 0;
		rotation.eulerAngles = eulerAngles;
		motor.inputMoveDirection = rotation * directionVector;
	
	}
	public void Jump(bool jump)  {
		motor.inputJump = jump;
	}
	public void Aim(Vector2 direction) {
        mouseDirection += direction * AimSenstivity;
        mouseDirection.y = Mathf.Clamp(mouseDirection.y, -80f, 80f);
	}

	void Update () {
        // Eases the boost back toward 1 at a rate of deltaTime. For example, 1.4 over a 0.02 s
        // frame becomes 1.392, so a boost fades unless it is applied again.
        motor.boostMults += (1f - motor.boostMults) * Time.deltaTime;

        rotationX = Mathf.Lerp(rotationX, mouseDirection.x, Time.deltaTime*10f);
        rotationY = Mathf.Lerp(rotationY, mouseDirection.y, Time.deltaTime*10f);

		// The target and the current angle are shifted by the same 360, so the lerp between them
		// does not spin the long way round.
		if(rotationX >= 360f)
		{
            mouseDirection.x -= 360;
			rotationX -= 360f;
		}

		if(rotationX <= -360f)
		{
            mouseDirection.x += 360;
			rotationX += 360f;
		}
	
		rotationX = ClampAngle(rotationX, -360, 360);
		// Pitch is held within 80 degrees up or down; yaw only wraps.
		rotationY = ClampAngle(rotationY, -80, 80);
		
		Quaternion xQuaternion = Quaternion.AngleAxis(rotationX, Vector3.up);
		Quaternion yQuaternion = Quaternion.AngleAxis(rotationY, Vector3.left);
		
		if(FPSmain)
		{
            FPSmain.localRotation = Quaternion.Lerp(FPSmain.transform.localRotation, originalRotation * xQuaternion * yQuaternion, Time.deltaTime*30f);
		}
		else
		{
            transform.localRotation = Quaternion.Lerp(transform.localRotation, originalRotation * xQuaternion * yQuaternion, Time.deltaTime*20f);
		}
	}
	
	private static float ClampAngle(float angle, float min, float max) {
		if(angle < -360f)
			angle += 360f;
		if(angle > 360f)
			angle -= 360f;	
		return Mathf.Clamp (angle, min, max);
	}

	/// <summary>
	/// Snaps FPSmain to identity and zeroes the smoothed angles; FPSmain must be assigned.
	/// </summary>
	public void Reset() {
        FPSmain.localRotation = Quaternion.identity;
		rotationX = rotationY = 0f;
        mouseDirection = Vector2.zero;
	}
}
