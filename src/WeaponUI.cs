/*
 * Makes the weapon controls follow WeaponHolder. On enable, it matches the holder's current state
 * and subscribes to onWeaponChanged. A new weapon shows the controls and sets the fire image to
 * that weapon's icon, and null hides them; the fire button calls WeaponHolder.Fire.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponUI : MonoBehaviour
{
	public GUIGroup ui;

	public Image fireImage;

	private WeaponHolder weaponHolder;

	private void Awake()
	{
		weaponHolder = FindObjectOfType<WeaponHolder>();
	}

	private void OnEnable()
	{
		ui.SetVisible(weaponHolder.IsWeaponShown);

		WeaponHolder.onWeaponChanged += GunHolder_onGunChanged; ;
	}

	private void OnDisable()
	{
		// Unsubscribes from the static event, so a disabled UI stops reacting.
		WeaponHolder.onWeaponChanged -= GunHolder_onGunChanged;
	}

	private void GunHolder_onGunChanged (Weapon gun)
	{
		if (gun != null)
		{
			ui.Show();
			
			fireImage.sprite = gun.fireIcon;
		}
		else
			ui.Hide();
	}

	public void OnFirePressed()
	{
		weaponHolder.Fire();
	}
}
