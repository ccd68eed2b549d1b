/*
 * Melee weapon: firing sets the animator's fire trigger, and at hit time a forward ray over range
 * against mask finds targets.
 */
using UnityEngine;

public class WeaponMeele : Weapon
{
	[Space]
	public LayerMask mask = 0;

	[Header("Animation")]
	public string fireTriggerName = "fire";

	Animator animator;
	
	protected override void Awake()
	{
		base.Awake();
		animator = GetComponentInChildren<Animator>();
	}

	protected override void OnFire()
	{
		animator.ResetTrigger(fireTriggerName);
		animator.SetTrigger(fireTriggerName);
	}
	
	protected override bool OnHit()
	{
		bool _hit = false;
		
		RaycastHit[] hits = Physics.RaycastAll(transform.position, transform.forward, range, mask);
		
		foreach (RaycastHit hit in hits)
		{
			// Any collider counts for the hit sound, with or without a Hittable, but only the
			// first Hittable in the array is hit.
			_hit = true;
			
			Hittable _hittable = hit.collider.GetComponent<Hittable>();
			if (_hittable != null)
			{
				_hittable.Hit(this, gameObject);
				return _hit;
			}	
		}
		
		return _hit;
	}
}
