/*
 * On entering a state, sets the named integer parameter to a random value from 0 to max-1, so max
 * 1 always gives 0.
 */
using UnityEngine;

public class RandomParamStateMachineBehaviour : StateMachineBehaviour {

	public string param = "param";
	public int max = 1;

	public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetInteger (param, Random.Range (0, max));

		base.OnStateEnter (animator, stateInfo, layerIndex);
	}
}
