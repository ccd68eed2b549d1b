/*
 * Wheel-theft mission built on object transportation. Capturing an object while the mission is
 * running turns on the car's alarm and starts the mission timer if it isn't already running. Reset
 * shows the car and disable hides it, and both silence the alarm.
 */
using UnityEngine;

public class StealingWheelsMission : ObjectTransportationMission
{
    [Header("Wheels stealing")]
    public GameObject car;

    private AlarmSystem alarm;

    protected override void OnEnable()
    {
        // The alarm is looked up first, inactive children included.
        alarm = GetComponentInChildren<AlarmSystem>(true);
        base.OnEnable();
    }

    protected override void OnMissionReset()
    {
        car.SetActive(true);
        alarm.IsOn = false;

        base.OnMissionReset();
    }

    protected override void OnMissionDisable()
    {
        car.SetActive(false);

        alarm.IsOn = false;

        base.OnMissionDisable();
    }

    public override void OnObjectCaptured(TransportableObject transportableObject)
    {
        base.OnObjectCaptured(transportableObject);

        if (Started && !Finished)
        {
            alarm.IsOn = true;
        }

        if (Started && !Finished && !IsTimerActive)
        {
            StartMissionTimer();
        }
    }

    protected override void OnObjectPlacedInTrunk(TransportableObject transportableObject)
    {
        base.OnObjectPlacedInTrunk(transportableObject);

        // Objects placed in the trunk are rolled -90 degrees about Z.
        transportableObject.model.localEulerAngles = new Vector3(0, 0, -90);
    }
}
