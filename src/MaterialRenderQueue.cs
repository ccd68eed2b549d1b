/*
 * Sets the shared material's render queue on enable, affecting every user.
 */
using UnityEngine;

public class MaterialRenderQueue : MonoBehaviour {

	public int renderQueue = 3000;

	void OnEnable () {
		Renderer r = GetComponent<Renderer> ();
		if (r) {
			r.sharedMaterial.renderQueue = renderQueue;
		}
	}

}
