/*
 * A hitch point on a vehicle that holds at most one Trailer through the trailer's
 * ConfigurableJoint. Connect reparents the trailer beside the anchor and copies the anchor's local
 * pose. It then binds the joint to the vehicle rigidbody at the anchor point, enables the trailer
 * and notifies it. Disconnect reparents the trailer and frees the joint. It then notifies and
 * disables the trailer, and starts a short coroutine that slides the trailer backwards.
 */
using UnityEngine;
using System.Collections;

public class TrailerConnection : MonoBehaviour
{
    /// <summary>
    /// Duration in seconds of each slide coroutine.
    /// </summary>
    private const float MOVE_TRAILER_TIME = 0.3f;

    public Transform anchor;

    private ConfigurableJoint trailerJoint;

    public bool IsTrailerConnected
    {
        get { return trailer != null; }
    }

    public Trailer trailer
    {
        get;
        private set;
    }

    private void Awake()
    {
        // Without an assigned anchor, the connection's own transform is the hitch point.
        if (!anchor)
            anchor = transform;
    }

    public void Connect(Trailer trailer)
    {
        if (this.trailer != null) return;

        // Stops a disconnect slide that is still running, so it cannot move the trailer after it
        // is placed here.
        StopAllCoroutines();

        this.trailer = trailer;

        // Reparenting to the anchor's parent and copying the anchor's local position and rotation
        // puts the trailer exactly on the anchor in that space.
        trailer.transform.SetParent(anchor.parent);
        trailer.transform.localPosition = anchor.localPosition;
        trailer.transform.localRotation = anchor.localRotation;

        Rigidbody selfRig = GetComponentInParent<Rigidbody>();

        trailerJoint = trailer.GetComponent<ConfigurableJoint>();

        trailerJoint.autoConfigureConnectedAnchor = false;
        trailerJoint.connectedBody = selfRig;
        // The anchor's world position expressed in the vehicle rigidbody's local space, so the
        // joint pins the trailer at the hitch.
        trailerJoint.connectedAnchor = selfRig.transform.InverseTransformPoint(anchor.position);

        // Translation and rotation about the joint's Z axis are locked. Rotation about X and Y
        // stays within the joint's limits.
        trailerJoint.angularZMotion = trailerJoint.zMotion = trailerJoint.yMotion = trailerJoint.xMotion = ConfigurableJointMotion.Locked;
        trailerJoint.angularYMotion = trailerJoint.angularXMotion = ConfigurableJointMotion.Limited;

        trailer.enabled = true;
        trailer.OnConnected(this);
    }

    public void Disconnect()
    {
        Disconnect(null);
    }

    public void Disconnect(Transform newParent)
    {
        if (trailer == null) return;

        StopAllCoroutines();

        // A null parent moves the trailer to the scene root.
        trailer.transform.SetParent(newParent);

        // The slide waits one frame before moving, so it starts after the joint below has been
        // freed.
        StartCoroutine(DisconnectionCoroutine(trailer.transform));

        trailerJoint.connectedBody = null;
        trailerJoint.connectedAnchor = Vector3.zero ;

        trailerJoint.angularZMotion = trailerJoint.zMotion = trailerJoint.yMotion = trailerJoint.xMotion = ConfigurableJointMotion.Free;
        trailerJoint.angularYMotion = trailerJoint.angularXMotion = ConfigurableJointMotion.Free;
        
        trailer.OnDisconnected(this);

        // Disabling after the notification lets Trailer.OnDisable stop the trailer and raise its
        // mass.
        trailer.enabled = false;
        trailer = null;
        trailerJoint = null;
    }

    /// <summary>
    /// Eases the trailer towards the anchor's local pose over MOVE_TRAILER_TIME, then applies the
    /// same joint setup and notification as Connect.
    /// </summary>
    private IEnumerator ConnectionCoroutine()
    {
        yield return null;

        float time = MOVE_TRAILER_TIME;
        Transform trailerTransform = trailer.transform;

        float dot = 0;

        while (time >= 0)
        {
            dot = 1.0f - time / MOVE_TRAILER_TIME;

            trailerTransform.localPosition = Vector3.Lerp(trailerTransform.localPosition, anchor.localPosition, dot);
            trailerTransform.localRotation = Quaternion.Lerp(trailerTransform.localRotation, anchor.localRotation, dot);

            yield return new WaitForSeconds(Time.deltaTime);
            time -= Time.deltaTime;
        }

        Rigidbody selfRig = GetComponentInParent<Rigidbody>();

        trailerJoint = trailer.GetComponent<ConfigurableJoint>();

        trailerJoint.autoConfigureConnectedAnchor = false;
        trailerJoint.connectedBody = selfRig;
        trailerJoint.connectedAnchor = selfRig.transform.InverseTransformPoint(anchor.position);

        trailerJoint.angularZMotion = trailerJoint.zMotion = trailerJoint.yMotion = trailerJoint.xMotion = ConfigurableJointMotion.Locked;
        trailerJoint.angularYMotion = trailerJoint.angularXMotion = ConfigurableJointMotion.Limited;

        trailer.enabled = true;
        trailer.OnConnected(this);
    }

    private IEnumerator DisconnectionCoroutine(Transform trailerTransform)
    {
        yield return null;

        float time = MOVE_TRAILER_TIME;
        // Target is half a unit behind the trailer's world position when the slide starts.
        Vector3 targetPosition = trailerTransform.position + trailerTransform.forward * -0.5f;

        float dot = 0;

        while (time >= 0)
        {
            // The factor rises from 0 towards 1 as time runs down. Each step blends from the
            // current position, so halfway through, at 0.15 seconds left, a step closes half of
            // the remaining gap.
            dot = 1.0f - time / MOVE_TRAILER_TIME;

            trailerTransform.position = Vector3.Lerp(trailerTransform.position, targetPosition, dot);
            
            // Waits about one frame per step and subtracts that frame's delta time.
            yield return new WaitForSeconds(Time.deltaTime);
            time -= Time.deltaTime;
        }
    }
}
