/*
 * Animated homeless character that reports hits to its HomelessGuyMission and tracks an IsDead
 * flag. All its states are set through the animator's stage integer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Homeless : MonoBehaviour, Hittable
{
    public bool IsDead { get; private set; }

    private HomelessGuyMission mission;
    private Animator animator;

    private void Awake()
    {
        mission = GetComponentInParent<HomelessGuyMission>();
        animator = GetComponent<Animator>();
        IsDead = false;
    }

    /// <summary>
    /// The mission is notified before IsDead becomes true, so OnGuyHit still sees the state from
    /// before this hit. Stopping coroutines cancels a pending return to idle.
    /// </summary>
    public void Hit(Weapon weapon, GameObject hitter)
    {
        mission.OnGuyHit();
        animator.SetInteger(AnimationUtil.STAGE_TAG, AnimationUtil.STAGE_DEAD);
        IsDead = true;
        
        StopAllCoroutines();
    }

    public void Reset()
    {
        animator.SetInteger(AnimationUtil.STAGE_TAG, AnimationUtil.STAGE_IDLE);
        IsDead = false;
    }

    /// <summary>
    /// Waves for 5 seconds, then SwitchStage returns him to idle unless a hit stops the coroutine
    /// first.
    /// </summary>
    public void SayHello()
    {
        IsDead = false;
        animator.SetInteger(AnimationUtil.STAGE_TAG, AnimationUtil.STAGE_HELLO);
        StartCoroutine(SwitchStage(5, AnimationUtil.STAGE_IDLE));
    }

    private IEnumerator SwitchStage(float delay, int stage)
    {
        yield return new WaitForSeconds(delay);

        animator.SetInteger(AnimationUtil.STAGE_TAG, stage);
        IsDead = stage == AnimationUtil.STAGE_DEAD;
    }
}
