/*
 * Trigger zone that opens its listed InteractiveTransforms when a collider on a masked layer
 * enters, and closes them when one exits; Interact is only called on transforms not already in the
 * wanted state.
 */
using UnityEngine;

public class InteractiveTransformOpener : ColliderTrigger
{
    public InteractiveTransform[] transforms = new InteractiveTransform[0];

    /// <summary>
    /// With the default of 0 no layer matches, so nothing opens until layers are chosen.
    /// </summary>
    [Space]
	public LayerMask mask = 0;

    protected override void OnTriggerEnter(Collider c)
    {
        base.OnTriggerEnter(c);

        if(Utilities.IsMaskContainsLayer(mask, c.gameObject.layer)) {
    		foreach(var tr in transforms) {
    			if(!tr.IsOpened) {
    				tr.Interact();
    			}
    		}
        }
    }

    protected override void OnTriggerExit(Collider c)
    {
        base.OnTriggerExit(c);

        if(Utilities.IsMaskContainsLayer(mask, c.gameObject.layer)) {
    		foreach(var tr in transforms) {
    			if(tr.IsOpened) {
    				tr.Interact();
    			}
    		}
        }
    }
}
