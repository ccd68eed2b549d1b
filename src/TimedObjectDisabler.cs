/*
 * Deactivates its own object time seconds after each enable; disabling sooner cancels the pending
 * deactivation.
 */
using UnityEngine;

public class TimedObjectDisabler : MonoBehaviour {

    public float time = 1f;
    
    void OnEnable()
    {
        StartCoroutine(DisableAt(time));
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    System.Collections.IEnumerator DisableAt(float delay)
    {
        yield return new WaitForSeconds(delay);

        gameObject.SetActive(false);
    }
}
