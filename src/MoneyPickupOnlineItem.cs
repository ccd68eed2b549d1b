/*
 * A money pickup whose OnPickup does nothing, overriding the MoneyPickup behaviour.
 */
using UnityEngine;

public class MoneyPickupOnlineItem : MoneyPickup
{
    public override void OnPickup()    
    {
    }
}
