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
		mainTransform = useCustomTransform ? customTransform : selfTransform;
	}

	void FixedUpdate()
	{
		if(lookTransform)
		{
			Vector3 newPos = lookTransform.position - mainTransform.position;
			Quaternion newRotation = Quaternion.LookRotation(newPos);
			selfTransform.rotation = newRotation;
		}
	}
}
