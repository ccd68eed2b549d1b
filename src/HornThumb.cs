/*
 * Button thumb for the parent car's horn: each click interacts like a normal button thumb, plays
 * the Horn found under the car if there is one, and raises the global car-horn event.
 */
using UnityEngine;

public class HornThumb : InteractiveButtonThumb
{
    RCC_CarControllerV3 car;
    Horn horn;
    
    protected override void Awake()
    {
        base.Awake();
        car = GetComponentInParent<RCC_CarControllerV3>();
        horn = car.GetComponentInChildren<Horn>();
    }

    public override void OnInteract()
    {
        base.OnInteract();

        if (horn)
        {
            horn.PlayOnShot();
        }

        GlobalEvents.OnCarHorn(car);
    }
}
