/*
 * Fires onStart each time the object is enabled and onFinish duration seconds later; disabling
 * first cancels the pending onFinish.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

public class TimedEvents : MonoBehaviour {

    [Space]
    public UnityEvent onStart;
    public UnityEvent onFinish;
    public float duration = 1f;

    private void OnEnable()
    {
        StartCoroutine(InvokeEvents());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator InvokeEvents()
    {
        onStart.Invoke();

        yield return new WaitForSeconds(duration);

        onFinish.Invoke();
    }
}
