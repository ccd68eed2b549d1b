/*
 * Spawns civilians through the shared life-controller logic and leaves both hooks empty.
 */
using UnityEngine;

public class CivilianController : BaseCityLifeController
{
    #region unity methods

    protected override void Awake()
    {
        base.Awake();

        //add colliders
        if (points)
        {
            foreach (Transform t in points.points)
            {
                // Each listed point gets a 0.1-radius trigger sphere, so the life camera's masked
                // overlap query can detect it as a spawn spot.
                SphereCollider s = t.gameObject.AddComponent<SphereCollider>();
                s.radius = .1f;
                s.isTrigger = true;
            }
        }
    }

    #endregion

    #region base life controller callbacks

    protected override void OnEntityCreated(GameObject entity, Collider collider)
    {
    }

    protected override void OnDestroyEntity(GameObject entity, Collider collider)
    {

    }

    #endregion

    [Space]
    public Points points;
}
