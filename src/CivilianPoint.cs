/*
 * Gives its object a 0.3-radius trigger sphere on Awake so overlap queries can detect it as a
 * point.
 */
using UnityEngine;

public class CivilianPoint : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
        SphereCollider col = gameObject.AddComponent<SphereCollider>();
        col.isTrigger = true;
        col.radius = .3f;
    }
}
