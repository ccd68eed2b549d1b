/*
 * Generic interactive object that flips IsOpened on each interaction. It animates its local
 * rotation and/or position over time seconds, toward the target pose when opened or back to the
 * pose captured in Awake when closed.
 */
using UnityEngine;
using System.Collections;

public class InteractiveTransform : InteractiveObject
{
    public bool rotateOnInteract;
    public bool moveOnInteract;

    Quaternion initialRotation;
    Vector3 initialPosition;

    [Space]
    public Vector3 targetLocalPosition = Vector3.zero;
    public Vector3 targetLocalRotation = Vector3.zero;

    public bool IsOpened
    {
        get;
        internal set;
    }

    public override bool IsAvailable()
    {
        return true;
    }

    void Awake()
    {
        initialPosition = transform.localPosition;
        initialRotation = transform.localRotation;

        IsOpened = false;
    }

    public override void StartInteraction()
    {
        base.StartInteraction();

        // Flipped before onInteract fires and before the motion starts, so both see the new state.
        IsOpened = !IsOpened;
    }

    protected override IEnumerator InteractionProcess()
    {
        var targetRotation = IsOpened ? Quaternion.Euler(targetLocalRotation) : initialRotation;
        var targetPosition = IsOpened ? targetLocalPosition : initialPosition;
        // Starts from the current pose, so an interaction that interrupts a running one continues
        // from where the motion stopped.
        var initRotation = transform.localRotation;
        var initPosition = transform.localPosition;

        yield return null;
        var timer = 0f;

        // With time 1 and 0.25-second frames, t goes 0.25, 0.5, 0.75, 1.0, 1.25; Lerp clamps, so
        // the last pass lands on the target.
        while (timer <= time)
        {
            timer += Time.deltaTime;

            if (rotateOnInteract)
                transform.localRotation = Quaternion.Lerp(initRotation, targetRotation, timer / time);

            if (moveOnInteract)
                transform.localPosition = Vector3.Lerp(initPosition, targetPosition, timer / time);

            yield return new WaitForSeconds(Time.deltaTime);
        }

        yield return null;
    }
}
