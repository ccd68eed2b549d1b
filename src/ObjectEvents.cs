/*
 * Raises onEnabled and onDisabled whenever this component's object is enabled or disabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class ObjectEvents : MonoBehaviour
{
    public UnityEvent onEnabled;
    public UnityEvent onDisabled;

    void OnEnable()
    {
        onEnabled.Invoke();
    }

    void OnDisable()
    {
        onDisabled.Invoke();
    }
}
