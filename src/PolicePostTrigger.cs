/*
 * Inner trigger under a PolicePost that sets the post's CarInPost flag while a collider on the
 * post's mask layers is inside, which turns on speed checking.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class PolicePostTrigger : MonoBehaviour { 

    PolicePost post;

    void Awake() {
        post = GetComponentInParent<PolicePost>();
    }

    void OnTriggerEnter(Collider c) {
        if (Utilities.IsMaskContainsLayer(post.mask, c.gameObject.layer)) post.CarInPost = true;
    }

    void OnTriggerExit(Collider c) {
        if (Utilities.IsMaskContainsLayer(post.mask, c.gameObject.layer)) post.CarInPost = false;
    }

}
