using UnityEngine;

/**
 * Aggregator script that can be used by other scripts to fetch the mobile triggers
 * from Unity. As of this B3, the functionality is there but the script doesn't
 * do anything interesting yet
 */
public class MobileBehaviour : MonoBehaviour
{
    public MobileBehaviour()
    {
    }

    /*
	 * Virtual function where classes can react to the app being paused
	 */
    protected virtual void OnApplicationPause(bool pause)
    {
    }

    /*
	 * Virtual function where classes can react to the app gaining or losing focus
	 */ 
    protected virtual void OnApplicationFocus(bool focused)
    {

    }

	
	/*
	 * Virtual function where classes can override back pressed
	 */
    protected virtual void OnBackPressed()
    {

    }
	
	/*
	 * Check every frame if the back button has been pressed
	 */
    protected virtual void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            OnBackPressed();
        }
    }
}
