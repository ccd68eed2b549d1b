// Stand-in for Realistic Car Controller's RCC_WheelCollider (holds its Unity WheelCollider and camber).
using UnityEngine;

[RequireComponent(typeof(WheelCollider))]
public class RCC_WheelCollider : MonoBehaviour
{
    public float camber;

    public WheelCollider wheelCollider
    {
        get { return GetComponent<WheelCollider>(); }
    }

    public Transform wheelColliderTransform
    {
        get { return transform; }
    }
}
