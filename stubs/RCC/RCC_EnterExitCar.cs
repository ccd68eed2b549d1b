// Stand-in for Realistic Car Controller's RCC_EnterExitCar (parents the player into the car and back out).
using UnityEngine;

public class RCC_EnterExitCar : MonoBehaviour
{
    static RCC_EnterExitCar occupied;
    static RCC_Camera carCamera;

    public bool isPlayerIn;
    public Transform getOutPosition;

    GameObject player;

    void Awake()
    {
        if (!carCamera)
            carCamera = FindObjectOfType<RCC_Camera>();
        if (getOutPosition)
            return;
        getOutPosition = new GameObject("Get Out Pos").transform;
        getOutPosition.SetParent(transform, false);
        getOutPosition.localPosition = new Vector3(-1.5f, 0f, 0f);
    }

    public void Enter(GameObject player)
    {
        if (occupied && occupied != this)
        {
            occupied.player = null;
            occupied.SetPlayerIn(false);
        }
        occupied = this;
        this.player = player;
        player.transform.SetParent(transform);
        player.transform.localPosition = Vector3.zero;
        player.SetActive(false);
        SetPlayerIn(true);
        if (carCamera)
        {
            carCamera.gameObject.SetActive(true);
            carCamera.playerCar = GetComponent<RCC_CarControllerV3>();
        }
    }

    public void Exit()
    {
        SetPlayerIn(false);
        if (occupied == this)
            occupied = null;
        if (carCamera)
            carCamera.gameObject.SetActive(false);
        if (!player)
            return;
        player.transform.SetParent(null);
        player.transform.SetPositionAndRotation(getOutPosition.position, getOutPosition.rotation);
        player.SetActive(true);
        player = null;
    }

    void SetPlayerIn(bool value)
    {
        isPlayerIn = value;
        var car = GetComponent<RCC_CarControllerV3>();
        if (car)
            car.canControl = value;
    }
}
