/*
 * Screen-space container for thumb UI. Each shown thumb gets one prefab instance under container,
 * kept in a dictionary keyed by the thumb. Every LateUpdate, each element is moved to the screen
 * point of its thumb's transform as seen by the active camera. A shared alpha, interactiveUIAlpha,
 * is faded between MIN_ALPHA and MAX_ALPHA by coroutines, on the global visibility event or as a
 * timed highlight. It is pushed to every thumb that doesn't ignore canvas alpha.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Canvas))]
public class InteractiveCanvas : MonoBehaviour
{
    /// <summary>
    /// Alpha bounds for the thumbs: nearly transparent when idle, 0.8 when shown or highlighted.
    /// </summary>
    const float MIN_ALPHA = 0.01f;
    const float MAX_ALPHA = 0.8f;

    const float FADE_TIME = 0.5f;
    /// <summary>
    /// Seconds a highlight holds at MAX_ALPHA before fading back.
    /// </summary>
    const float HIGHLIGHT_TIME = 7;

    public GameObject defaultPrefab;
    [Space]
    public Transform container;

    /// <summary>
    /// True while a highlight coroutine runs, so repeated highlight requests don't stack.
    /// </summary>
    bool highlighted = false;
    Canvas canvas;
    Camera activeCamera;
    Transform cameraTransform;

    Dictionary<InteractiveThumb, RectTransform> objects = new Dictionary<InteractiveThumb, RectTransform>();
    Vector3 position;

    [Space]
    public float interactiveUIAlpha = MIN_ALPHA;

    void Awake()
    {
        canvas = GetComponent<Canvas>();
    }

    void OnEnable()
    {
        GlobalEvents.onInteractiveUIVisible += SetInteractiveUIVisible;
    }

    void OnDisable()
    {
        GlobalEvents.onInteractiveUIVisible -= SetInteractiveUIVisible;
        // Stopping the fades leaves interactiveUIAlpha at whatever value it had reached;
        // highlighted is cleared because the coroutine that would clear it is gone.
        StopAllCoroutines();
        highlighted = false;
    }

    public bool IsThumbShown(InteractiveThumb interactive)
    {
        return objects.ContainsKey(interactive);
    }
    /// <summary>
    /// Returns the existing UI object if the thumb is already shown, so each thumb has at most one;
    /// otherwise it instantiates the given prefab, or defaultPrefab when none is given.
    /// </summary>
    public GameObject ShowInteractive(InteractiveThumb interactive, GameObject prefab = null)
    {
        if (IsThumbShown(interactive))
        {
            return objects[interactive].gameObject;
        }

        var obj = Instantiate(prefab ? prefab : defaultPrefab, container);
        objects.Add(interactive, obj.GetComponent<RectTransform>());

        return obj;
    }
    /// <summary>
    /// Returns true only if the thumb had a UI object; Unity destroys the object at the end of the
    /// frame.
    /// </summary>
    public bool DestroyInteractive(InteractiveThumb interactive)
    {
        if (objects.ContainsKey(interactive))
        {
            Destroy(objects[interactive].gameObject);
        }

        return objects.Remove(interactive);
    }

    void LateUpdate()
    {
        activeCamera = GetActiveCamera();

        foreach (var o in objects.Keys)
        {
            var ui = objects[o];
            if (o.selfTransform != null)
            {
                // WorldToScreenPoint also projects points behind the camera. Those points are
                // caught with the dot product of the camera's forward and the direction to the
                // thumb, then moved to twice the screen height, which is off screen.
                position = activeCamera.WorldToScreenPoint(o.selfTransform.position);

                if (Vector3.Dot(cameraTransform.forward, (o.selfTransform.position - cameraTransform.position)) < 0)
                {
                    position.y = Screen.height * 2;
                }

                ui.position = position;
            }
        }
    }

    public void SetInteractiveUIVisible(bool visible)
    {
        // Cancels any running fade or highlight so that only one coroutine writes the alpha; the
        // new fade starts from the current alpha.
        StopAllCoroutines();
        highlighted = false;
        StartCoroutine(SetInteractiveCanvasAlpha(interactiveUIAlpha, visible ? MAX_ALPHA : MIN_ALPHA, FADE_TIME));
    }

    public void HighlightInteractiveElements()
    {
		// Ignored while a highlight is running; the highlight fades in, holds for HIGHLIGHT_TIME
		// seconds, then fades out.
		if(!highlighted)
        StartCoroutine(HighlightAlphaProcess(FADE_TIME, HIGHLIGHT_TIME));
    }

    IEnumerator HighlightAlphaProcess(float fadeTime = FADE_TIME, float delayTime = HIGHLIGHT_TIME)
    {
        highlighted = true;
        yield return null;
        yield return SetInteractiveCanvasAlpha(MIN_ALPHA, MAX_ALPHA, fadeTime);
        yield return new WaitForSeconds(delayTime);
        yield return SetInteractiveCanvasAlpha(MAX_ALPHA, MIN_ALPHA, fadeTime);
        highlighted = false;
        yield return null;
    }

    IEnumerator SetInteractiveCanvasAlpha(float from, float to, float fadeTime = FADE_TIME)
    {
        var timer = 0f;
        // Runs about one frame past fadeTime, so the last step uses t at or above 1; Mathf.Lerp
        // clamps t, so the alpha lands exactly on the target.
        while (timer < fadeTime + Time.deltaTime)
        {
            interactiveUIAlpha = Mathf.Lerp(from, to, timer / fadeTime);
            foreach (var o in objects.Keys)
            {
                if (!o.ignoreCanvasAlpha)
                {
                    o.SetAlpha(interactiveUIAlpha);
                }
            }
            yield return new WaitForSeconds(Time.deltaTime);
            timer += Time.deltaTime;
        }
    }

    Camera GetActiveCamera()
    {
        // Finds a camera again when the cached one is gone, disabled or inactive; cameraTransform
        // is refreshed in the same step, so it matches activeCamera.
        if (activeCamera == null || !activeCamera.enabled || !activeCamera.gameObject.activeSelf || !activeCamera.gameObject.activeInHierarchy)
        {
            activeCamera = FindObjectOfType<Camera>();
            cameraTransform = activeCamera.transform;
        }

        return activeCamera;
    }
}
