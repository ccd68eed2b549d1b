/*
 * Orbits the camera around a target. Drags and auto-rotation change only the target yaw and pitch,
 * and Update eases the actual angles, rotation and position toward those targets each frame. A
 * drag pauses auto-rotation for a fixed delay, after which the yaw starts advancing again. Start
 * seeds both angle pairs from the transform's starting Euler angles, so Reset returns the camera
 * to that pose.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MouseOrbitImproved : MonoBehaviour
{
    public Transform target;

    public bool useTouch = true;

    public bool autoRotate = true;

    [Space]
    public float distance = 1.5f;

    [Space]
    public float speed = 175f;

    [Space]
    public float rotateSpeedX = 1.0f;

    public float rotateSpeedY = 1.0f;

    [Space]
    public int yMinLimit = 10;

    public int yMaxLimit = 80;

    [Space]
    public int yStart = 0;

    [Space]
    public Vector3 offsetRotation = Vector3.zero;

    private float lastDist = 0f;

    private float curDist = 0f;

    private float x = 0f;

    private float targetX = 0f;

    private float y = 0f;

    private float targetY = 0f;

    private Touch touch;

    /// <summary>
    /// Seconds that a drag keeps auto-rotation paused.
    /// </summary>
    private float delay = 5f;

    private bool isManualRotate;

    private float startTime;

    private float endTime;

    private Vector3 initialAngles;

    public bool UseTouch
    {
        get
        {
            return useTouch;
        }
        set
        {
            useTouch = value;
        }
    }

    public bool AutoRotate
    {
        get
        {
            return autoRotate;
        }
        set
        {
            autoRotate = value;
        }
    }

    private void Start()
    {
        // Must be captured before Reset, which reads it: Euler y becomes the yaw and Euler x
        // becomes the pitch.
        initialAngles = transform.eulerAngles;
        Reset();
        if (GetComponent<Rigidbody>())
        {
            // Stops physics from turning the camera body, so only this script sets its rotation.
            GetComponent<Rigidbody>().freezeRotation = true;
        }
    }

    public void SetAngle(Vector2 angle)
    {
        targetX = GetTargetAngle(targetX, angle.x);
        targetY = GetTargetAngle(targetY, angle.y);
    }

    public void Reset()
    {
        x = initialAngles.y;
        targetX = x;
        y = initialAngles.x;
        targetY = y;
    }

    private float GetTargetAngle(float current, float target)
    {
        // Moves the target into 0..360 when it is more than half a turn from current. For example,
        // current 350 and target -10 give 350 instead of -10.
        if (Mathf.Abs(current - target) > 180f)
        {
            return (target + 360f) % 360f;
        }
        return target;
    }

    private void Update()
    {
        if (target && GetComponent<Camera>())
        {
            if (!isManualRotate && autoRotate)
            {
                targetX += speed * Time.deltaTime;
            }
            else
            {
                // startTime begins at the level time of the drag and grows by frame time, so it
                // passes endTime about delay seconds after the last drag.
                startTime += Time.deltaTime;
                if (startTime > endTime)
                {
                    isManualRotate = false;
                }
            }
            targetY = ClampAngle(targetY, yMinLimit, yMaxLimit);
            // Eases the shown angles toward the targets. A factor of 10 times frame time closes
            // about a sixth of the remaining gap per frame at 60 fps.
            x = Mathf.Lerp(x, targetX, Time.deltaTime * 10f);
            y = Mathf.Lerp(y, targetY, Time.deltaTime * 10f);
            Quaternion rotation = Quaternion.Euler(y, x, 0f);
            Vector3 negDistance = new Vector3(0f, 0f, -distance);
            // Rotates a point distance units back along local z by the orbit angles and offsets it
            // from the target. With both angles at 0 and distance 1.5, the camera sits 1.5 units
            // toward -z from the target.
            Vector3 position = rotation * negDistance + target.position;
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(rotation.eulerAngles + offsetRotation), Time.deltaTime * 10f);
            transform.position = Vector3.Lerp(transform.position, position, Time.deltaTime * 10f);
        }
    }

    private void ManualRotate()
    {
        isManualRotate = true;
        startTime = Time.timeSinceLevelLoad;
        endTime = Time.timeSinceLevelLoad + delay;
    }

    private static float ClampAngle(float angle, float min, float max)
    {
        // Wraps by at most one turn before clamping to the pitch limits.
        if (angle < -360f)
        {
            angle += 360f;
        }
        if (angle > 360f)
        {
            angle -= 360f;
        }
        return Mathf.Clamp(angle, min, max);
    }

    public void OnDrag(BaseEventData data)
    {
        PointerEventData pointerEventData = data as PointerEventData;
        // Drag delta in pixels is scaled by frame time and per-axis speed, and an upward drag
        // lowers the target pitch.
        targetX += pointerEventData.delta.x * Time.deltaTime * rotateSpeedX;
        targetY -= pointerEventData.delta.y * Time.deltaTime * rotateSpeedY;
        targetY = Mathf.Clamp(targetY, yMinLimit, yMaxLimit);
        ManualRotate();
    }
}
