/*
 * Instance wrappers around the static GlobalEvents calls, so Inspector events such as buttons or
 * enter/exit callbacks can raise them. Enter and exit pass true and false for the player's in-car
 * state.
 */
using UnityEngine;

public class GlobalEventsBehaviour : MonoBehaviour
{
	public void OnPlayerEnterCar ( RCC_EnterExitCar car )
	{
		GlobalEvents.OnPlayerInCarStateChanged ( true, car );
	}

	public void OnPlayerExitCar ( RCC_EnterExitCar car )
	{
		GlobalEvents.OnPlayerInCarStateChanged ( false, car );
	}

	public void OnCarHorn ( RCC_CarControllerV3 car )
	{
		GlobalEvents.OnCarHorn ( car );
	}

	public void SetInteractiveUIVisible ( bool value )
	{
		GlobalEvents.SetInteractiveUIVisible ( value );
	}

	public void OnRestartPressed ()
	{
		GlobalEvents.OnRestartPressed ();
	}

	public void SwitchScene ( int scene )
	{
		GlobalEvents.OnIntentToSwitchScene ( scene );
	}
}
