// Stand-in for Realistic Car Controller's RCC_Camera (holds its target car and follows it).
using UnityEngine;
using UnityEngine.EventSystems;

public class RCC_Camera : MonoBehaviour
{
    public RCC_CarControllerV3 playerCar;

    void LateUpdate()
    {
        if (playerCar)
            transform.position = playerCar.transform.position;
    }

    public void OnDrag(BaseEventData data)
    {
    }
}
