/*
 * A world pickup that adds its money amount to the scene's PlayerMoney when collected.
 */
using UnityEngine;

public class MoneyPickup : WorldPickupItem
{
	[Space]
	public int money = 500;

	public override void OnPickup ()
	{
		FindObjectOfType<PlayerMoney>().AddMoney(money);
	}	
}
