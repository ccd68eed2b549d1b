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

    public void Hit(Weapon weapon, GameObject hitter)
    {
        mission.OnGuyHit();
        animator.SetInteger("stage", -1);
        IsDead = true;
        
        StopAllCoroutines();
    }

    public void Reset()
    {
        animator.SetInteger("stage", 0);
        IsDead = false;
    }

    public void SayHello()
    {
        IsDead = false;
        animator.SetInteger("stage", 5);
        StartCoroutine(SwitchStage(5,0));
    }

    private IEnumerator SwitchStage(float delay, int stage)
    {
        yield return new WaitForSeconds(delay);

        animator.SetInteger("stage", stage);
        IsDead = stage == -1;
    }
}
