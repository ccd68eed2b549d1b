/*
 * Spawns dealer display cars and owned garage cars at child spawn points, pairing place i with
 * settings.cars[i], and handles buy and speed-up requests from the dealer dialog. A purchase saves
 * the current GameTimer value as the car's bought date. IsCarDelivered compares that date plus the
 * delivery minutes with now, and SpeedUpDelivery moves the date earlier. Bought but undelivered
 * cars go to CarManagerUI, which counts them down and later calls SpawnCar.
 */
using System.Collections.Generic;
using UnityEngine;
using RALNEDEX;

public class CarManager : MonoBehaviour
{
	public delegate void CarDelegate ( RCC_CarControllerV3 car );

	public class Car
	{
		public RCC_CarControllerV3 controller;
		public RCC_AICarController aiController;
		public RCC_EnterExitCar enterExit;
		public CarBehaviour behaviour;

		public Car ( GameObject carObject )
		{
			controller = carObject.GetComponent<RCC_CarControllerV3> ();
			aiController = carObject.GetComponent<RCC_AICarController> ();
			enterExit = carObject.GetComponentInChildren<RCC_EnterExitCar> ();
			behaviour = carObject.GetComponent<CarBehaviour> ();
		}
	}

	CarSettings settings;
	CarManagerUI ui;
	PlayerMoney money;
	GameController gameController;
	GarageSpawnPlace[] garagePlaces = new GarageSpawnPlace[0];
	DealerSpawnPlace[] dealerPlaces = new DealerSpawnPlace[0];
	public float speedUpDeliveryMinutes = 10;

	[Space]
	public List<RCC_CarControllerV3> playerCars = new List<RCC_CarControllerV3> ();

	void Awake ()
	{
		settings = CarSettings.Instance;

		ui = FindObjectOfType<CarManagerUI> ();
		money = FindObjectOfType<PlayerMoney> ();
		gameController = FindObjectOfType<GameController> ();

		garagePlaces = GetComponentsInChildren<GarageSpawnPlace> ();
		dealerPlaces = GetComponentsInChildren<DealerSpawnPlace> ();

		SpawnDealerCars ();
		SpawnGarageCars ();
	}

	/// <summary>
	/// Handlers live on static dialog events, so they are removed again in OnDisable.
	/// </summary>
	void OnEnable ()
	{
		DealerCarDialogUI.onIntentBuyCar += BuyCar;
		DealerCarDialogUI.onIntentSpeedUpDelivery += SpeedUpDelivery;
	}

	void OnDisable ()
	{
		DealerCarDialogUI.onIntentBuyCar -= BuyCar;
		DealerCarDialogUI.onIntentSpeedUpDelivery -= SpeedUpDelivery;
	}

	void SpawnDealerCars ()
	{
		for (int i = 0; i < dealerPlaces.Length; i++)
		{
            if (i < settings.cars.Count) {
                Transform placeTransform = dealerPlaces[i].transform;
                // Free cars (lock NONE) get no display model, and their place is deactivated
                // below.
                if (settings.cars[i].lockType != LockType.NONE)
                    settings.cars[i].InstantiateGarageModel(placeTransform.position, placeTransform.rotation, placeTransform.parent ? placeTransform.parent : null);

                dealerPlaces[i].state = settings.cars[i];
                dealerPlaces[i].gameObject.SetActive (dealerPlaces[i].state.lockType != LockType.NONE);
            }
		}
	}

	void SpawnGarageCars ()
	{
		for (int i = 0; i < garagePlaces.Length; i++)
		{
            if (i < settings.cars.Count) {
                CarState state = settings.cars[i];

                // Delivered cars spawn now; ones still on their way go to the UI countdown
                // instead.
                if (state.Available) {
                    if (IsCarDelivered(state)) {
                        var car = SpawnCar(state, garagePlaces[i]);

                        // The first spawned car becomes current, but the default car replaces it
                        // if it comes later in the list.
                        if (gameController.CurrentCar == null || state.id.Equals(GameState.DefaultCar))
                        {
                            gameController.CurrentCar = new CarManager.Car(car);
                        }
                        var controller = car.GetComponent<RCC_CarControllerV3>();
                        playerCars.Add(controller);
                        if (onCarSpawnedInGarage != null)
                            onCarSpawnedInGarage.Invoke(controller);
                    }
                    else
                        ui.DeliverCar (state);
                }
            }
		}
	}

	public GameObject SpawnCar ( CarState car )
	{
		// Returns null when the car is not listed or has no garage place at its index.
		int index = settings.cars.IndexOf ( car );
		if (index >= 0 && index < garagePlaces.Length)
			return SpawnCar ( car, garagePlaces[index] );

		return null;
	}

	public GameObject SpawnCar ( CarState car, GarageSpawnPlace place )
	{
		var spawnedCar = car.InstantiateGameModel ( place.transform.position, place.transform.rotation );

		var tuningController = spawnedCar.GetComponent<TuningController> ();
		// Initialize must run before Load, which reads the state and config that Initialize sets
		// up.
		tuningController.Initialize ();
		tuningController.Load ();

		return spawnedCar;
	}

	/// <summary>
	/// Money needs a successful GetMoney call, or else the shop opens; ad waits for the rewarded
	/// video callback; donate and none complete at once.
	/// </summary>
	public void BuyCar ( CarState car )
	{
		switch (car.lockType)
		{
			case LockType.MONEY:
				if (money.GetMoney ( car.cost ))
					OnCarBought ( car );
				else
					ShopBehaviour.Show ();
				break;
			case LockType.DONATE:
				OnCarBought ( car );
				break;
			case LockType.AD:
				AdsManagerV2.Instance.ShowRewardedVideoWithCallback ( AdShowingType.USE_ORDER, () =>
				{
					OnCarBought ( car );
				} );
				break;
			case LockType.NONE:
				OnCarBought ( car );
				break;
		}
	}

	void OnCarBought ( CarState car )
	{
		// Saved before DeliverCar, which reads the date back to start the countdown.
		ExtendedPrefs.SetLong ( string.Format ( "car_bought_{0}", car.id ).GetHashCode ().ToString (), GameTimer.Now );
		car.Available = true;
		ui.DeliverCar ( car );

		GlobalEvents.OnCarBought ( car );
	}

	public void SpeedUpDelivery ( CarState car )
	{
		AdsManagerV2.Instance.ShowRewardedVideoWithCallback ( AdShowingType.USE_ORDER, () =>
		{
			SpeedUpDelivery ( car, speedUpDeliveryMinutes );
			// Refreshes the UI's cached bought date, which its countdown text reads.
			ui.DeliverCar ( car );

			GlobalEvents.OnWatchedSpeedUpDeliveryReward ( car );
		} );
	}

	public static bool IsCarDelivered ( CarState car )
	{
		long boughtDate = GetBoughtDate ( car );
		// A minute is 600,000,000 timer units, so a 5-minute car bought at T is delivered once Now
		// passes T + 3,000,000,000. The -1 default fails the > 0 check, so unbought locked cars
		// stay undelivered outside the master version.
		return car.lockType == LockType.NONE || Build.IsMasterVersion || (boughtDate > 0 && boughtDate + ( long )( 10L * 60L * 1000000L * car.deliverMinutes ) < GameTimer.Now);
	}

	public static long SpeedUpDelivery ( CarState car, float speedUpMinutes )
	{
		// 10 minutes moves the date back by 6,000,000,000 units.
		long boughtDate = GetBoughtDate ( car ) - ( long )( 10L * 60L * 1000000L * speedUpMinutes );
		ExtendedPrefs.SetLong ( string.Format ( "car_bought_{0}", car.id ).GetHashCode ().ToString (), boughtDate );

		return boughtDate;
	}

	public static long GetBoughtDate ( CarState car )
	{
		// Same key that OnCarBought and SpeedUpDelivery write; returns -1 when nothing is stored.
		return ExtendedPrefs.GetLong ( string.Format ( "car_bought_{0}", car.id ).GetHashCode ().ToString (), -1 );
	}

    public static event CarDelegate onCarSpawnedInGarage;
}
