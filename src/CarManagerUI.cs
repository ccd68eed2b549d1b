/*
 * Shows a countdown slot for each bought car still being delivered and spawns the car once it
 * arrives. deliveringCars caches each car's bought date. A coroutine started in OnEnable and
 * stopped in OnDisable refreshes the slots every half second, and clicking a slot opens the dealer
 * dialog for that car.
 */
using LocalizationWizard;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarManagerUI : MonoBehaviour
{
	CarDeliveringUI[] deliveringUIs = new CarDeliveringUI[0];
	
	/// <summary>
	/// Cached bought dates; DeliverCar must be called again after the stored date changes.
	/// </summary>
	Dictionary<CarState, long> deliveringCars = new Dictionary<CarState, long> ();

	DealerCarDialogUI dialog;
	public GUIGroup speedUpDialog;
	TextLocalizationManager localization;
	CarManager carManager;
	CarState lastCarState;
	
	void OnEnable ()
	{
		localization = FindObjectOfType<TextLocalizationManager> ();

		deliveringUIs = GetComponentsInChildren<CarDeliveringUI> ( true );
		dialog = GetComponentInChildren<DealerCarDialogUI> ( true );
		carManager = FindObjectOfType<CarManager> ();

		dialog.gameObject.SetActive ( false );
		speedUpDialog.gameObject.SetActive ( false );

		StartCoroutine ( UpdateCoroutine () );
	}

	void OnDisable ()
	{
		StopAllCoroutines ();
	}

	public void ShowDealerDialog ( CarState car )
	{
		lastCarState = car;
		dialog.Show ( car );
	}

	public void HideDealerDialog ()
	{
		dialog.Hide ();
	}

	public void DeliverCar ( CarState car )
	{
		if (!deliveringCars.ContainsKey ( car ))
			deliveringCars.Add ( car, CarManager.GetBoughtDate ( car ) );
		else
			deliveringCars[car] = CarManager.GetBoughtDate ( car );
	}

	public void OnCarDelivered ( CarState car )
	{
		carManager.SpawnCar ( car );

		if (deliveringCars.ContainsKey ( car ))
			deliveringCars.Remove ( car );
	}

	public void OnSpeedUpButtonClick ()
	{
		carManager.SpeedUpDelivery ( lastCarState );
	}

	/// <summary>
	/// Entries beyond the slot count are skipped entirely, including the delivery check.
	/// </summary>
	void UpdateDeliveringUI ()
	{
		int j = 0;
		bool delivered = false;
		List<CarState> deliveredCars = new List<CarState> ();
		
		foreach (var car in deliveringCars.Keys)
		{
			if (j < deliveringUIs.Length)
			{
				CarDeliveringUI ui = deliveringUIs[j];
				CarState finalState = car;

				delivered = CarManager.IsCarDelivered ( car );
				ui.gameObject.SetActive ( !delivered );

				if (!delivered)
				{
					// Gives whole seconds left: 90 seconds left is 900,000,000 units / 10,000,000
					// = 90, shown as "1:30".
					float timeLeft = (( deliveringCars[car] + ( long )( car.deliverMinutes * 10L * 60L * 1000000L ) ) - GameTimer.Now) / 10000000L;
					ui.image.sprite = car.icon;
					ui.nameText.text = car.localized && localization ?
											localization.GetValue ( car.localizedId ) :
											car.name;
					ui.timeText.text = string.Format ( "{0}:{1:00}", ( int )( timeLeft / 60 ), ( int )timeLeft % 60 );
					// Listeners are reset every tick so each slot opens only the car it shows now.
					ui.button.onClick.RemoveAllListeners ();
					ui.button.onClick.AddListener ( () => { ShowDealerDialog ( finalState );
					} );
				}
				else
					deliveredCars.Add ( car );
			}

			j++;
		}

		// Hides the slots not used this tick.
		for (int i = j; i < deliveringUIs.Length; i++)
			deliveringUIs[i].gameObject.SetActive ( false );

		// Removed after the loop because the dictionary can't change while it is being enumerated.
		foreach (var car in deliveredCars)
			OnCarDelivered ( car );
	}

	IEnumerator UpdateCoroutine ()
	{
		while (true)
		{
			UpdateDeliveringUI ();
			yield return new WaitForSeconds ( 0.5f );
		}
	}
}
