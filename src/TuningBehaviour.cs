/*
 * Base for a chain of tuning handlers: every setter passes its value unchanged to PassBehaviour
 * when one is set, so a subclass overrides only the setters it handles. An override that skips
 * calling base stops the value there, and a null PassBehaviour ends the chain.
 */
using UnityEngine;

public abstract class TuningBehaviour : MonoBehaviour 
{
	/// <summary>
	/// Next handler in the chain. Only subclasses can set it, and the chain must not loop back on
	/// itself or calls recurse without end.
	/// </summary>
	protected TuningBehaviour PassBehaviour 
	{
		get;
		set;
	}

    public virtual void SetEngine(int engine)
    {
    	// Unity's bool conversion also treats a destroyed handler as absent, so nothing is
    	// forwarded to it.
    	if(PassBehaviour)
    		PassBehaviour.SetEngine(engine);
    }

    public virtual void SetSuspension(int suspension)
    {
    	if(PassBehaviour)
    		PassBehaviour.SetSuspension(suspension);
    }

    public virtual void SetBrakes(int brakes)
    {
    	if(PassBehaviour)
    		PassBehaviour.SetBrakes(brakes);
    }

    public virtual void SetChasisColor(int color)
    {
    	if(PassBehaviour)
    		PassBehaviour.SetChasisColor(color);
    }

    public virtual void SetGlassTint(float tint)
    {
    	if(PassBehaviour)
    		PassBehaviour.SetGlassTint(tint);
    }

    public virtual void SetWheel(int wheel)
    {
    	if(PassBehaviour)
    		PassBehaviour.SetWheel(wheel);
    }

    public virtual void SetWheelColor(int wheelColor)
    {
    	if(PassBehaviour)
    		PassBehaviour.SetWheelColor(wheelColor);
    }

    public virtual void SetFrontClirrens(float clirrens)
    {
    	if(PassBehaviour)
    		PassBehaviour.SetFrontClirrens(clirrens);
    }

    public virtual void SetRearClirrens(float clirrens)
    {
    	if(PassBehaviour)
    		PassBehaviour.SetRearClirrens(clirrens);
    }

    public virtual void SetCarNumber(string number)
    {
    	if(PassBehaviour)
    		PassBehaviour.SetCarNumber(number);
    }

    public virtual void SetSpoiler(int index)
    {
    	if(PassBehaviour)
    		PassBehaviour.SetSpoiler(index);
    }

    public virtual void SetHood(int index)
    {
    	if(PassBehaviour)
    		PassBehaviour.SetHood(index);
    }

    public virtual void SetWheelCamber(float camber)
    {
        if(PassBehaviour)
            PassBehaviour.SetWheelCamber(camber);
    }

    public virtual void SetDoors(int doors)
    {
        if(PassBehaviour)
            PassBehaviour.SetDoors(doors);
    }
}
