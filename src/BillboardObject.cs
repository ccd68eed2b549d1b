/*
 * Each physics step, turns this object to face lookTransform, measuring the direction from itself
 * or from customTransform, and keeps the current Euler angle on every frozen axis.
 */
using UnityEngine;

public class BillboardObject : MonoBehaviour
{

	public bool useCustomTransform;
	public Transform customTransform;
	[Space]
	public Transform lookTransform;
	[Space]
	public bool freezeX;
	public bool freezeY;
	public bool freezeZ;

	private Transform selfTransform;
	private Transform mainTransform;

	void Awake() {
		selfTransform = transform;
		// mainTransform is only where the direction is measured from. The rotation is always
		// written to selfTransform.
		mainTransform = useCustomTransform ? customTransform : selfTransform;
	}

	void FixedUpdate()
	{
		if(lookTransform)
		{
			Vector3 newPos = lookTransform.position - mainTransform.position;
			Quaternion newRotation = Quaternion.LookRotation(newPos);
			Vector3 angles = newRotation.eulerAngles, current = selfTransform.eulerAngles;
			if(freezeX) angles.x = current.x;
			if(freezeY) angles.y = current.y;
			if(freezeZ) angles.z = current.z;
			selfTransform.rotation = Quaternion.Euler(angles);
		}
	}
}
