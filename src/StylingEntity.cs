/*
 * Tags an object with which body-part kind from Type it is.
 */
using UnityEngine;

public class StylingEntity : MonoBehaviour 
{
	public Type type;

	[System.Serializable]
	public enum Type 
	{
		SPOILER,
		FRONT_BAMPER,
		REAR_BAMPER,
		UBKA,
		TUBE
	}
}
