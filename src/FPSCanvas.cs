/*
 * On-foot HUD that forwards drag and move input to the FPSInputController and raises the global
 * enter-car event for the car near the player. Awake finds the controller and takes
 * PlayerBehaviour from its object, so both must exist in the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FPSCanvas : MonoBehaviour
{
    public Button carEnterButton;

    FPSInputController fpsInput;

    PlayerBehaviour player;

    GameController gameController;

    private void Awake()
    {
        fpsInput = FindObjectOfType<FPSInputController>();
        player = fpsInput.GetComponent<PlayerBehaviour>();
        gameController = FindObjectOfType<GameController>();
    }

    public void OnDrag(BaseEventData data)
    {
        if (fpsInput)
            fpsInput.OnDrag(data);
    }

    public void OnMove(Vector3 direction)
    {
        if (fpsInput)
            fpsInput.OnMove(direction);
    }

    public void OnEnterCarButtonPressed()
    {
        if(player.CarNear && !player.CarNear.isPlayerIn)
            GlobalEvents.OnPlayerInCarStateChanged(true, player.CarNear); 
    }

    void OnGUI () {
        if(carEnterButton)
        {
            // The enter button appears only when a car is near, has no player in it, and has its
            // front-left door open.
            bool condition = player.CarNear != null && player.CarBehaviourNear != null && !player.CarNear.isPlayerIn && player.CarBehaviourNear.IsCarPartOpened(CarPartType.DOOR_FL);
            if (carEnterButton.isActiveAndEnabled != condition)
                carEnterButton.gameObject.SetActive(condition);
        }
    }
}
