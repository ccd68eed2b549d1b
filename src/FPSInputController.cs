/*
 * Feeds touch drags and joystick input into the FPSController on the same object, applies the
 * saved inverse-control setting and adds auto-sprint. The inverse flag is read from GameSettings
 * on enable and read again whenever the settings close.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent( typeof(FPSController) )]

public class FPSInputController : MonoBehaviour {
	[HideInInspector]
	public FPSController	FPSmotor;
    public bool             Inverted;
	public bool headTracking;
    public float TouchSensMult = 0.05f;
    public float zoomFactorSensMult = 1f;

    private Vector3 moveDirection;
	private float timer;
    [Space]
    public float timeToAutosprint = 1f;

    void Start() {
        
    }
	void Awake () {
		FPSmotor = GetComponent<FPSController>();
        joistick =  FindObjectOfType<VirtualJoistick>();
    }

    private void OnEnable() {
        if (joistick) {
            joistick.enabled = true;
        }
        GameSettings.onSettingsClosed += GameSettings_onSettingsClosed;
        Inverted = GameSettings.Instance && GameSettings.Instance.InverseControl;
    }

    VirtualJoistick joistick;

    private void OnDisable() {
        // Stopping movement and boost here keeps the character from drifting on the last input
        // while disabled.
        moveDirection = Vector3.zero;
        FPSmotor.Move(moveDirection);
        FPSmotor.Boost(1f);
        if (joistick) {
            joistick.enabled = false;
        }
        GameSettings.onSettingsClosed -= GameSettings_onSettingsClosed;
    }

    private void GameSettings_onSettingsClosed() {
        Inverted = GameSettings.Instance.InverseControl;
    }

    public void OnDrag(BaseEventData data) {
        PointerEventData touch = data as PointerEventData;
        // Inverting negates both axes of the drag delta before scaling. For example, a 20 px
        // horizontal drag at 0.05 aims 1 unit, which Aim then multiplies by AimSenstivity.
        FPSmotor.Aim((Inverted ? -touch.delta : touch.delta) * TouchSensMult);
    }

	public void OnMove(Vector3 direction) {

        // Two-axis stick input arrives in x and y; moving y into z turns it into forward motion.
        if (direction.z == 0f && direction.y != 0f) {
            direction.z = direction.y;
            direction.y = 0;
        }
		FPSmotor.Move(direction);

        // The timer adds Time.deltaTime on each call while input is mostly forward. After
        // timeToAutosprint seconds, Boost(1.4) is applied again on every call, and sideways or
        // weak input resets the timer.
        if (direction.z > 0.5 && direction.x < 0.5 && direction.x >-0.5f)
        {
            timer += Time.deltaTime;
        }
        else
        {
            timer = 0;
        }

        if( timer > timeToAutosprint)
        {
            FPSmotor.Boost(1.4f);
        }
    }
}
