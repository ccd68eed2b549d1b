/*
 * Tags a scene object for its owner Mission to show while idle or running.
 */
using UnityEngine;

public class MissionObject : MonoBehaviour {

	public enum MissionObjectType {
		ENABLE_OWNED, DISABLE_OWNED,
	}

	public bool any = false;
	public Mission owner;

	public MissionObjectType type;

	public bool supportOnline = false;
}
