/*
 * Lights the lens flares one at a time, moving to the next every interval seconds. Enabling hides
 * all of them and starts the cycle, and disabling stops the cycle and hides them again.
 */
using UnityEngine;
using System.Collections;

public class PoliceBlinker : MonoBehaviour { 

    public float interval = 0.5f;

    public LensFlare[] blinkFlares = new LensFlare[0];

    Coroutine blinkRoutine;

    void OnEnable() {
        // If no flares are assigned, every LensFlare under this object is used, inactive ones
        // included.
        if (blinkFlares.Length == 0) blinkFlares = GetComponentsInChildren<LensFlare>(true);
        foreach (LensFlare flare in blinkFlares) flare.gameObject.SetActive(false);
        blinkRoutine = StartCoroutine(UpdateState());
    }

    void OnDisable() {
        if (blinkRoutine != null) StopCoroutine(blinkRoutine);
        blinkRoutine = null;
        foreach (LensFlare flare in blinkFlares) flare.gameObject.SetActive(false);
    }

    IEnumerator UpdateState() {
        // Waits one frame before the first flare is shown.
        yield return null;
        int index = 0;
        while (true) {
            for (int i = 0; i < blinkFlares.Length; i++) blinkFlares[i].gameObject.SetActive(i == index);
            yield return new WaitForSeconds(interval);
            // After the last flare the index wraps to the first, so three flares light in the
            // order 0, 1, 2, 0.
            index = (index + 1) % blinkFlares.Length;
        }
    }

}
