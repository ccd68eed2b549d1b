/*
 * Tracks the visible weapon. Awake hides the active child weapons. ShowGun then shows either a
 * pickup's weapon, hiding the pickup object, or the first child Weapon. HideWeapon restores the
 * pickup object and clears the weapon, and ShowGun and HideWeapon raise the static onWeaponChanged
 * that WeaponUI follows.
 */
using UnityEngine;

public class WeaponHolder : MonoBehaviour
{
	public delegate void WeaponDelegate(Weapon gun);

	//What gun is visible
	public static event WeaponDelegate onWeaponChanged;

	public PickupWeapon pickedUpWeapon
	{
		get;
		private set;
	}

	public Weapon weapon
	{
		get;
		private set;
	}
	//Current picked up gun or default one

	public bool IsWeaponShown
	{
		get { return weapon != null; }
	}

	private WeaponUI ui;

	private void Awake()
	{
		// Only active children are found here; weapons that are already inactive stay as they are.
		foreach (Weapon w in GetComponentsInChildren<Weapon>())
			w.gameObject.SetActive(false);

		ui = FindObjectOfType<WeaponUI>();
	}

	private void OnEnable()
	{
		// Follows the holder's own enable state with the weapon UI group.
		if (IsWeaponShown && ui.ui) ui.ui.Show();
	}

	private void OnDisable()
	{
		if (IsWeaponShown && ui.ui) ui.ui.Hide();
	}

	/// <summary>
	/// Hides the current weapon without raising onWeaponChanged, then lets ShowGun show the new
	/// pickup's weapon or the default one and raise the event.
	/// </summary>
	public void SwitchGun(PickupWeapon newPickup = null)
	{
		if (IsWeaponShown)
		{
			//Get old gun back
			weapon.gameObject.SetActive(false);
			if (pickedUpWeapon) pickedUpWeapon.gameObject.SetActive(true);

			//Hide gun
			weapon = null;
			pickedUpWeapon = null;

			ShowGun(newPickup);
		}
		else
		{
			ShowGun(newPickup);
		}
	}

	public void ShowGun(PickupWeapon pickup = null)
	{
		// A weapon already shown blocks this call, so SwitchGun or HideWeapon must clear it first.
		if (IsWeaponShown) return;

		pickedUpWeapon = pickup;

		//If pickup has a gun, assign it
		if (pickedUpWeapon && pickedUpWeapon.weapon)
			weapon = pickedUpWeapon.weapon;
		else
			weapon = GetComponentInChildren<Weapon>(true); //Else active default one

		// With no pickup weapon, the first child Weapon is used whether active or not.
		weapon.gameObject.SetActive(true);
		if (pickedUpWeapon) pickedUpWeapon.gameObject.SetActive(false);

		if (onWeaponChanged != null)
			onWeaponChanged(weapon);
	}

	public void HideWeapon()
	{
		if (!IsWeaponShown) return;

		weapon.gameObject.SetActive(false);
		if (pickedUpWeapon) pickedUpWeapon.gameObject.SetActive(true);

		pickedUpWeapon = null;
		weapon = null;

		if (onWeaponChanged != null)
			onWeaponChanged(null);
	}

	public void Fire()
	{
		if (weapon) weapon.Fire();
	}
}
