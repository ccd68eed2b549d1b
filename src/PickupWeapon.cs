/*
 * Marks an object as a weapon pickup: an id plus the Weapon that WeaponHolder shows for it.
 */
using UnityEngine;

public class PickupWeapon : MonoBehaviour
{
	public string id;

	[Space]
	public Weapon weapon;
}
