/*
 * An interactive object that is always available and, on interaction, passes itself to the
 * ObjectTransportationMission above it. If model is not assigned, it falls back to the first
 * child.
 */
using UnityEngine;

public class TransportableObject : InteractiveObject
{
    public Transform model;
    ObjectTransportationMission mission;

    void Awake()
    {
        mission = GetComponentInParent<ObjectTransportationMission>();

        if (!model)
        {
            if (transform.childCount > 0)
                model = transform.GetChild(0);
        }
    }

    public override bool IsAvailable()
    {
        return true;
    }

    public override void Interact()
    {
        base.Interact();
        mission.OnObjectCaptured(this);
    }
}
