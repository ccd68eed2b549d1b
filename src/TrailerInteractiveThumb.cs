/*
 * Interaction button for a trailer. While its thumb exists, it checks every 0.33 seconds for a
 * TrailerConnection on car-layer colliders within distance, but only while the trailer is
 * unhooked. Pressing it unhooks a connected trailer or hooks it to the hitch found last. If no
 * hitch was found, it shows a popup built from localized text ids.
 */
using UnityEngine;
using System.Collections;

public class TrailerInteractiveThumb : ButtonThumb
{
    [Header("Popup")]
    public string popupTitleTextId;
    public string noCarsNearMessageTextId;

    [Header("Trailer thumb")]
    public LayerMask carLayer;
    public float distance = 10;

    private Trailer trailer;
    private TrailerConnection connectionNear;
    private RCC_EnterExitCar enterExit;

    protected override void Awake()
    {
        base.Awake();

        trailer = GetComponentInParent<Trailer>();
        enterExit = GetComponentInParent<RCC_EnterExitCar>();
    }

    protected override void OnThumbCreated(GameObject thumb)
    {
        base.OnThumbCreated(thumb);

        // The search runs only between thumb creation and thumb destruction.
        StartCoroutine(UpdateNearConnections());
    }

    protected override void OnThumbDestroyed()
    {
        base.OnThumbDestroyed();

        StopAllCoroutines();
    }

    public override void OnInteract()
    {
        base.OnInteract();

        if (trailer)
        {
            if (trailer.IsConnected)
            {
                trailer.Connection.Disconnect();
            }
            else
            {
                // Uses the result of the latest scan, which can be up to 0.33 seconds old.
                if (connectionNear != null)
                {
                    //Connecting
                    connectionNear.Connect(trailer);
                }
                else
                {
                    //Warning, no cars near
                    UIPopup.ShowPopup(popupTitleTextId, noCarsNearMessageTextId);
                }
            }
        }
    }

    private IEnumerator UpdateNearConnections()
    {
        while (true)
        {
            // While connected, the scan is skipped and connectionNear keeps its last value.
            if (!trailer.IsConnected)
            {
                connectionNear = null;

                Collider[] results = Physics.OverlapSphere(transform.position, distance, carLayer);
                // Takes the first collider with a TrailerConnection on it or a parent.
                // OverlapSphere returns colliders in no defined order, so with two cars in range
                // either one may be picked.
                foreach (Collider c in results)
                {
                    connectionNear = c.GetComponentInParent<TrailerConnection>();

                    if (connectionNear != null)
                        break;
                }
            }

            yield return new WaitForSeconds(0.33f);
        }
    }
}
