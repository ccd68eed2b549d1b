/*
 * Runs a callback after a delay in seconds on a coroutine owned by the given MonoBehaviour, so it
 * stops with that object; a null callback is skipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoroutineUtility
{
	public delegate void VoidDelegate ();

	public static void Do ( MonoBehaviour root, VoidDelegate action, float delay = 0f )
	{
		root.StartCoroutine ( DelayedAction ( delay, action ) );
	}

	private static IEnumerator DelayedAction ( float delay, VoidDelegate action )
	{
		yield return new WaitForSeconds ( delay );
		if (action != null)
			action.Invoke ();
	}
}
