/*
 * Finds the world-space centre of the box enclosing all renderers under a transform, ignoring
 * trail and particle renderers.
 */
using UnityEngine;

public class RCC_GetBounds : MonoBehaviour {

	public static Vector3 GetBoundsCenter(Transform obj)
    {
        Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();
        // A default Bounds is centred at the origin, so with no qualifying renderer the result is
        // Vector3.zero.
        Bounds bounds = new Bounds();
        bool initBounds = false;
        foreach (Renderer r in renderers)
        {
            if (!(r is TrailRenderer) && !(r is ParticleRenderer) && !(r is ParticleSystemRenderer))
            {
                if (!initBounds)
                {
                    initBounds = true;
                    bounds = r.bounds;
                }
                else
                {
                    bounds.Encapsulate(r.bounds);
                }
            }
        }
        return bounds.center;
    }

}
