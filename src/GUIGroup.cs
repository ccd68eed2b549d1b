using UnityEngine;

/**
 * GUIGroup is a UI element that a script can wrap around a given UI element in
 * order to give it transition/fade management. ie This script makes it easy to
 * fade thigns in or out, or interpolate their scale
 */
[RequireComponent(typeof(CanvasGroup))]
public class GUIGroup : MonoBehaviour {

	[Space]
	public bool fade = true; /** Does this object fade? */
	
	[Header("Fade")]
	public float fadeDuration = 0.1f; /** How long does the fade take */
	public bool autoShow;
    
	public bool useScale;
    public float minScale;

    public float maxScale = 1f;
    
    private CanvasGroup group;
    
    private CanvasGroup Group {
        get {
            if (!group) {
                group = GetComponent<CanvasGroup>();
            }
            return group;
        }
    }
    
	/** Is the object visible */
	public bool IsShown {
        get { return gameObject.activeSelf; }
    }
    
	/*
	 * Make the object visible automatically
	 */
    void OnEnable() {
        if (autoShow) {
            Show();
        }
    }
    
	// Show the object using a fade
    public void Show() {
        if (IsShown) { return; }
        
        gameObject.SetActive(true);
        if (fade && gameObject.activeInHierarchy) {
            StopAllCoroutines();
            StartCoroutine(FadeCoroutine(fadeDuration, 0, 1, useScale ? minScale : 1, useScale ? maxScale : 1));
        }
		else {
            gameObject.SetActive(true);
            Group.alpha = 1;
        }
    }

	// Show in a given amount of time
    public void Show(float delay) {
        Invoke("Show", delay);
    }
    
	// Hide the element
    public void Hide() {
        StopAllCoroutines();
        if (IsShown) {
            if (fade && gameObject.activeInHierarchy) {                    
                StartCoroutine(FadeCoroutine(fadeDuration, 1, 0, useScale ? maxScale : 1, useScale ? minScale : 1, delegate () {
                    StopAllCoroutines();
                    gameObject.SetActive(false);
                }));                
            }
			else {
                gameObject.SetActive(false);
	        }
        }
    }
    
	
	// Hide the element in a given amount of time
    public void Hide(float delay) {
        Invoke("Hide", delay);
    }
    
	/*
	 * Set whether or not the object should be hidden. If the state must change,
	 * Show or Hide is called
	 */
    public void SetVisible(bool visible) {
        if (IsShown == visible) { return; }
        if (visible) {
            Show();
		}
		else {
            Hide();
        }
    }
    
	/*
	 * Interpolate between two values of alpha
	 */
    protected virtual System.Collections.IEnumerator FadeCoroutine(float duration, float fromAlpha, float toAlpha, GUIGroup.Delegate end = null) {
        yield return FadeCoroutine(fadeDuration, fromAlpha, toAlpha, 1, 1, end);
    }
    
	/*
	 * Interpolate from one scale and one transparency to another 
	 */
    protected virtual System.Collections.IEnumerator FadeCoroutine(float duration, float fromAlpha, float toAlpha, float fromScale, float toScale, GUIGroup.Delegate end = null) {
        float timer = 0;
        Group.alpha = fromAlpha;
        yield return null;

        while(timer <= fadeDuration) {
            yield return new WaitForSeconds(Time.fixedDeltaTime);
            timer += Time.fixedDeltaTime;
            Group.alpha = Mathf.Lerp(fromAlpha, toAlpha, timer/fadeDuration);
            if (useScale) {
                transform.localScale = Vector3.Lerp(Vector3.one*fromScale, Vector3.one*toScale, timer/fadeDuration);
            }
        }

        yield return null;
        if (end != null) { end(); }
    }

    protected delegate void Delegate();
}
