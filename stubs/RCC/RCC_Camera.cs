// Stand-in for Realistic Car Controller's RCC_Camera (holds its target car and the orbit angle set by dragging).
using UnityEngine;
using UnityEngine.EventSystems;

public class RCC_Camera : MonoBehaviour
{
    public RCC_CarControllerV3 playerCar;
    public float orbitX;

    void LateUpdate()
    {
        if (playerCar)
            transform.position = playerCar.transform.position;
    }

    public void OnDrag(BaseEventData data)
    {
        var pointer = data as PointerEventData;
        if (pointer != null)
            orbitX += pointer.delta.x;
    }
}
