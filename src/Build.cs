/*
 * IsMasterVersion always returns false.
 */
using UnityEngine;

public class Build : MonoBehaviour {

	public static bool IsMasterVersion{
		get {
			return false;
		}
	}
}
