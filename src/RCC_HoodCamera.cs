/*
 * Turns off Rigidbody interpolation for one physics step and then turns it back on to settle
 * jitter; this runs once at start and again whenever FixShake is called on an active, enabled
 * component.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("BoneCracker Games/Realistic Car Controller/Camera/Hood Camera")]
public class RCC_HoodCamera : MonoBehaviour {

    void Start() {

        StartCoroutine("FixShakeDelayed");

    }

    /// <summary>
    /// Fixing jitters shaking when chasing the target.
    /// </summary>
    public void FixShake() {

        // Unity refuses to start a coroutine on an inactive object, so the call is skipped there.
        if (gameObject.activeSelf && gameObject.activeInHierarchy && enabled)
            StartCoroutine("FixShakeDelayed");

    }

    /// <summary>
    /// Fixing jitters shaking when chasing the target.
    /// </summary>
    IEnumerator FixShakeDelayed() {

        if (!GetComponent<Rigidbody>())
            yield break;

        yield return new WaitForFixedUpdate();

        GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.None;

        yield return new WaitForFixedUpdate();

        GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;

    }

}
