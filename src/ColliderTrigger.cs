/*
 * Forces its collider into trigger mode and republishes Unity's trigger enter, exit and stay
 * callbacks as C# events, logging each contact first when logCollisions is set. Subclasses
 * override the virtual handlers and call the base version to keep the events and logging.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class ColliderTrigger : MonoBehaviour {
    public delegate void TriggerDelegate(Collider c);

    public event TriggerDelegate onTriggerEnter;
    public event TriggerDelegate onTriggerExit;
    public event TriggerDelegate onTriggerStay;

    public bool logCollisions;

    /// <summary>
    /// Runs at Awake, so any isTrigger value set in the inspector is overwritten before the first
    /// contact.
    /// </summary>
    protected virtual void Awake() {
        GetComponent<Collider>().isTrigger = true;
    }

    protected virtual void OnTriggerEnter(Collider c) {
        if (logCollisions) {
            Debug.LogFormat("[{0}] OnTriggerEnter( {1} )", name, c.gameObject.name);
        }
        if (onTriggerEnter != null) {
            onTriggerEnter(c);
        }
    }

    protected virtual void OnTriggerExit(Collider c) {
        if (logCollisions) {
            Debug.LogFormat("[{0}] OnTriggerExit( {1} )", name, c.gameObject.name);
        }
        if (onTriggerExit != null) {
            onTriggerExit(c);
        }
    }

    protected virtual void OnTriggerStay(Collider c) {
        if (logCollisions) {
            Debug.LogFormat("[{0}] OnTriggerStay( {1} )", name, c.gameObject.name);
        }
        if (onTriggerStay != null) {
            onTriggerStay(c);
        }
    }
}
