/*
 * Scans around the player every third of a second while enabled. Interactive colliders within
 * radius get their InteractiveThumb shown, and ones that drift out are hidden. A car-layer sweep
 * at half the radius fills CarNear and CarBehaviourNear. Disabling stops the scan, hides every
 * shown thumb and clears the map, so enabling again starts fresh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerBehaviour : MonoBehaviour 
{
	const float UPDATE_TIME = 0.3333f;

	public float radius;
	
	[Space]
	public LayerMask interactiveLayer = ~1;
	public LayerMask carLayer = 0; 

	/// <summary>
	/// Colliders whose thumb is currently shown, keyed by collider so each thumb is shown once on
	/// entering and hidden once on leaving.
	/// </summary>
	Dictionary<Collider, InteractiveThumb> interactiveThumbs = new Dictionary<Collider, InteractiveThumb>();

	public RCC_EnterExitCar CarNear {
		get; 
		private set;
	}

	public CarBehaviour CarBehaviourNear 
	{
		get; 
		private set;
	}

	void OnEnable()
	{
		StartCoroutine(UpdateInteractive());
	}

	void OnDisable()
	{
		StopAllCoroutines();

        foreach(var thumb in interactiveThumbs.Values) {
            thumb.Hide();
        }
        interactiveThumbs.Clear();
	}

	IEnumerator UpdateInteractive()
	{
		List<Collider> deleteColliders = new List<Collider>();
        List<Collider> interactiveColliders = new List<Collider>();
		List<Collider> carColliders = new List<Collider>();

		while(true)
		{
			// Interactive objects
			interactiveColliders = new List<Collider>(Physics.OverlapSphere(transform.position, radius, interactiveLayer));

			// deleting
			deleteColliders.Clear();
			foreach(var c in interactiveThumbs.Keys) {
				if(!interactiveColliders.Contains(c)) {
					interactiveThumbs[c].Hide();
					deleteColliders.Add(c);
				}
			}

			// Removal waits until the loop above is done, because changing a Dictionary while
			// enumerating its keys throws.
			foreach(var c in deleteColliders) {
				interactiveThumbs.Remove(c);
			}

			// creating
			foreach(var c in interactiveColliders) {
				if(!interactiveThumbs.ContainsKey(c)) {
					var thumb = c.GetComponent<InteractiveThumb>();
					if(thumb) {
						thumb.Show();
						interactiveThumbs.Add(c, thumb);
					}
				}			
			}

			// Cars
			carColliders = new List<Collider>(Physics.OverlapSphere(transform.position, radius / 2, carLayer));

			// Cleared on every scan so a car that has left stops counting; when several cars
			// overlap, the last one in the overlap result wins.
			CarNear = null;
			CarBehaviourNear = null;
			foreach(var c in carColliders) {
				var rccEnterExitCar = c.GetComponentInParent<RCC_EnterExitCar>();
				if(rccEnterExitCar) {
					CarNear = rccEnterExitCar;
					CarBehaviourNear = rccEnterExitCar.GetComponent<CarBehaviour>();
				}
			}

			yield return new WaitForSeconds(UPDATE_TIME);
		}
	}
}
