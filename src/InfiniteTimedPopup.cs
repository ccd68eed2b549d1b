using UnityEngine;
using UnityEngine.Events;

/**
 * InfiniteTimedPopup is a TimedPopup that goes on forever until the end of time
 */
public class InfiniteTimedPopup : TimedPopup
{

    public UnityEvent onPopupRestart;
    
    /*
	 * Restart the popup indefinitely
	 */
    protected override void OnPopupHide()
    {
        onPopupRestart.Invoke();
        StartCoroutine(ProcessPopup());
    }
}
