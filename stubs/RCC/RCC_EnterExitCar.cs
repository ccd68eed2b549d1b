// Stand-in for Realistic Car Controller's RCC_EnterExitCar (parents the player into the car and back out).
using UnityEngine;

public class RCC_EnterExitCar : MonoBehaviour
{
    static RCC_Camera carCamera;

    public bool isPlayerIn;
    public Transform getOutPosition;

    GameObject player;

    void Awake()
    {
        if (!carCamera)
            carCamera = FindObjectOfType<RCC_Camera>();
    }

    public void Enter(GameObject player)
    {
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
        if (carCamera)
            carCamera.gameObject.SetActive(false);
        player.transform.SetParent(null);
        player.transform.SetPositionAndRotation(getOutPosition.position, getOutPosition.rotation);
        player.SetActive(true);
        player = null;
    }

    void SetPlayerIn(bool value)
    {
        isPlayerIn = value;
        GetComponent<RCC_CarControllerV3>().canControl = value;
    }
}
