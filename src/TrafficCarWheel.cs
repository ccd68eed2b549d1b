/*
 * Holds per-wheel steering settings and reports it as visible when it has no renderer or its
 * renderer is visible.
 */
using UnityEngine;

public class TrafficCarWheel : MonoBehaviour
{
    public bool applySteering;

    private Renderer r;


    public bool IsVisible
    {
        get
        {
            return r == null || (r != null && r.isVisible);
        }
    }

    [Range(0, 1)]
    public float steeringModifyer = 1f;


    void Awake()
    {
        r = GetComponentInChildren<Renderer>();
    }
}
