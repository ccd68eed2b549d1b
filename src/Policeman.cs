/*
 * Sets the policeman's animator stage: defaultStage on spawn and release, caughtStage while a car
 * is held. Any weapon hit is forwarded to the parent PolicePost as an arrest.
 */
using UnityEngine;

public class Policeman : MonoBehaviour, Hittable {

    public int defaultStage;
    
    public int caughtStage = 1;

    Animator animator;

    PolicePost post;

    void Awake() {
        animator = GetComponentInChildren<Animator>();
        post = GetComponentInParent<PolicePost>();
        if (animator) animator.SetInteger(AnimationUtil.STAGE_TAG, defaultStage);
    }

    public void OnCaughtCriminal() {
        if (animator) animator.SetInteger(AnimationUtil.STAGE_TAG, caughtStage);
    }

    public void OnReleased() {
        if (animator) animator.SetInteger(AnimationUtil.STAGE_TAG, defaultStage);
    }

    public void Hit(Weapon weapon, GameObject hitter) {
        // The weapon and hitter are ignored, so every hit counts.
        post.OnPolicemanHit();
    }

}
