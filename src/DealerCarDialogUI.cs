/*
 * Dealer dialog for one car. Show fills the icon, name and price, wires the buy button to raise
 * onIntentBuyCar, and starts a coroutine that switches each second between the price, delivering
 * and bought panels and updates the delivery timer. CarManager handles the static intent events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LocalizationWizard;

[RequireComponent ( typeof ( GUIGroup ) )]
public class DealerCarDialogUI : MonoBehaviour
{
	public delegate void CarDelegate ( CarState car );

	public static event CarDelegate onIntentBuyCar;
	public static event CarDelegate onIntentSpeedUpDelivery;
	public Image carImage;
	public Text carNameText;
	public Text priceText;
	public Text timerText;

	[Space]
	public RectTransform boughtUI;
	public RectTransform deliveringUI;
	public RectTransform priceUI;

	[Space]
	public Button buyButton;
	public Button speedUpButton;

	GUIGroup group;
	TextLocalizationManager localization;
	CarState lastCar;

	/// <summary>
	/// All panels start hidden until the coroutine picks the right ones.
	/// </summary>
	void Awake ()
	{
		group = GetComponent<GUIGroup> ();

		boughtUI.gameObject.SetActive ( false );
		priceUI.gameObject.SetActive ( false );
		deliveringUI.gameObject.SetActive ( false );
		buyButton.gameObject.SetActive ( false );
	}

	void OnDisable ()
	{
		StopAllCoroutines ();
	}

	public void Show ( CarState car )
	{
		lastCar = car;
		// Fetched here too, since Awake doesn't run on an object that has never been active.
		group = GetComponent<GUIGroup> ();
		localization = FindObjectOfType<TextLocalizationManager> ();
		group.Show ();
		// Old listeners are removed so the button raises the event only for the car now shown.
		buyButton.onClick.RemoveAllListeners ();
		buyButton.onClick.AddListener ( () => { if (onIntentBuyCar != null) onIntentBuyCar.Invoke ( car ); } );

		carImage.sprite = car.icon;
		carNameText.text = car.localized && localization ?
						localization.GetValue ( car.localizedId ) :
						car.name;
		priceText.text = car.cost.ToString ();

		StartCoroutine ( UpdateTimeCoroutine ( car ) );
	}

	public void OnSpeedUpClick ()
	{
		if (onIntentSpeedUpDelivery != null)
			onIntentSpeedUpDelivery.Invoke ( lastCar );
	}

	public void Hide ()
	{
		group.Hide ();
	}

	IEnumerator UpdateTimeCoroutine ( CarState car )
	{
		while (true)
		{
			// Not bought shows price and buy; bought and delivered shows the bought panel; bought
			// but not delivered shows the timer and the speed-up button.
			bool carBought = car.Available;
			bool carDelivered = CarManager.IsCarDelivered ( car );

			priceUI.gameObject.SetActive ( !carBought );
			boughtUI.gameObject.SetActive ( carBought && carDelivered );
			deliveringUI.gameObject.SetActive ( carBought && !carDelivered );
			speedUpButton.gameObject.SetActive ( carBought && !carDelivered );
			buyButton.gameObject.SetActive ( !carBought );

			if (carBought && !carDelivered)
			{
				float timeLeft = (( CarManager.GetBoughtDate ( car ) + ( long )( car.deliverMinutes * 10L * 60L * 1000000L ) ) - GameTimer.Now) / 10000000L;
				timerText.text = string.Format ( "{0}:{1:00}", ( int )( timeLeft / 60 ), ( int )timeLeft % 60 );
			}

			yield return new WaitForSeconds ( 1 );
		}
	}
}
