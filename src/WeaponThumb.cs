/// <summary>
/// Pressing it asks the scene's WeaponHolder, looked up once in Awake, to switch to this pickup's
/// gun, show it, or hide the shown gun; a disabled or inactive pickup counts as picked up.
/// </summary>
public class WeaponThumb : ButtonThumb 
{
    public PickupWeapon weapon;
    
    WeaponHolder weaponHolder;

    public bool IsWeaponPickedUp {
        get { return !weapon.isActiveAndEnabled; }
    }

    protected override void Awake()
    {
        base.Awake();
        weaponHolder = FindObjectOfType<WeaponHolder>();
    }

    public override void OnInteract()
    {
        base.OnInteract();

        if(!IsWeaponPickedUp && weaponHolder.IsWeaponShown) {
            weaponHolder.SwitchGun(weapon);
        } else if(!weaponHolder.IsWeaponShown) {
            weaponHolder.ShowGun(weapon);
        } else {
            weaponHolder.HideWeapon();
        }
    }
}
