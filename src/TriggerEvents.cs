/*
 * Raises enter, stay and exit UnityEvents for trigger contacts, but only for colliders whose layer
 * is in mask, and can log each one. BoolEvent is a serializable UnityEvent with a bool argument.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class TriggerEvents : MonoBehaviour {

    [Space()]
    public UnityEvent enter;
    public UnityEvent stay;
    public UnityEvent exit;
    /// <summary>
    /// The default mask of 0 matches no layer, so no event fires until layers are chosen.
    /// </summary>
    public LayerMask mask = 0;

    [Space()]
    public bool logCollisions;

    private void OnTriggerEnter(Collider c)
    {
        if (Utilities.IsMaskContainsLayer(mask, c.gameObject.layer))
        {
            enter.Invoke();
            if(logCollisions)
                Debug.LogFormat("ENTER. self: {0} collision {1}",gameObject.name,c.gameObject.name);
        }
    }

    private void OnTriggerStay(Collider c)
    {
        // Runs every physics step while a matching collider stays inside.
        if (Utilities.IsMaskContainsLayer(mask, c.gameObject.layer))
        {
            stay.Invoke();
            if (logCollisions)
                Debug.LogFormat("STAY. self: {0} collision {1}", gameObject.name, c.gameObject.name);
        }
    }

    private void OnTriggerExit(Collider c)
    {
        if (Utilities.IsMaskContainsLayer(mask, c.gameObject.layer))
        {
            exit.Invoke();
            if (logCollisions)
                Debug.LogFormat("EXIT. self: {0} collision {1}",gameObject.name,c.gameObject.name);
        }
    }
}

[Serializable]
public class BoolEvent : UnityEvent<bool>
{
}
