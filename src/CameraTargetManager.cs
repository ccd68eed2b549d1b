/*
 * Creates marker controllers from a template as children of its own RectTransform and tracks them,
 * so each can be destroyed when its target stops projecting.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent (typeof (RectTransform))]
public class CameraTargetManager : MonoBehaviour
{
	public GameObject targetTemplate;
	
	List<CameraTargetController> activeTargets = new List<CameraTargetController> ();

	public CameraTargetController ProjectTransform (Transform target)
	{
		var controller	= Instantiate (targetTemplate, transform).GetComponent<CameraTargetController> ();
		controller.target = target;
		
		activeTargets.Add (controller);
		
		return controller;
	}
	
	public bool StopProjection (CameraTargetController target)
	{
		// Only a tracked controller is destroyed; the return value tells the caller whether it was
		// in the list.
		if (activeTargets.Contains (target))
			Destroy (target.gameObject);
		
		return activeTargets.Remove (target);
	}
}
