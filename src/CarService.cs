/*
 * Runs the garage mode. Entering moves the current car onto a service spot, freezes the sun
 * overhead, swaps the player for an orbit camera and opens the service UI. Category buttons raise
 * a static event that switches the active category, reverts unsaved tuning and resets the price,
 * and the TuningBehaviour overrides store the price of each chosen option in ApplyCost.
 * ApplyChanges or OnCarRepairPressed charge that price and then save or repair. ExitService
 * restores the sun, the player and the door.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class CarService : TuningBehaviour
{
	public const float MAX_DAMAGE_VALUE = 3f;
	/// <summary>
	/// ApplyCost value meaning no price is pending; the charging code skips payment for it and
	/// applies for free.
	/// </summary>
	public const int APPLY_COST_UNDEFINED = -1;
	
	public InteractiveTransform door;
	public Transform carPlace;
	
	[Space]
	public CarServiceCategory repairCategory;

	Transform camTransform;
	MouseOrbitImproved rotatingCamera;

	GameController gameController;
	CarServiceUI ui;
	Sun sun;
	PlayerMoney money;

	[HideInInspector]
	public UnityEvent onChangesApplied;

	Vector3 sunEulers = Vector3.zero;

	CarServiceCategory[] categories = new CarServiceCategory[0];
	
	//publics:
	public TuningController car { get; private set; }
	public RCC_CarControllerV3 carController { get; private set; }

	public CarServiceCategory activeCategory { get; private set; }
	public CarServiceCategory defaultCategory { get; private set; }
	
	public int ApplyCost { get; private set; }
	public bool CarNeedsRepair { get; private set; }
	
	void Awake ()
	{
		sun					= FindObjectOfType<Sun> ();
		gameController		= FindObjectOfType<GameController> ();
		ui					= FindObjectOfType<CarServiceUI> ();
		money				= FindObjectOfType<PlayerMoney> ();
		
		camTransform		= GetComponentInChildren<Camera> ().transform;
		rotatingCamera		= camTransform.GetComponent<MouseOrbitImproved> ();

		categories			= GetComponentsInChildren<CarServiceCategory> (true);
		
		foreach (var item in categories)
			item.ui.gameObject.SetActive (false);

		camTransform.gameObject.SetActive (false);
		
		// Stays null until EnterService sets it to the entered car.
		PassBehaviour		= null;
	}

	void OnEnable ()
	{
		CarServiceCategory.onServiceCategoryChanged += OnServiceCategoryChanged;
	}

	void OnDisable ()
	{
		CarServiceCategory.onServiceCategoryChanged -= OnServiceCategoryChanged;
		StopAllCoroutines ();
	}

	void OnServiceCategoryChanged (CarServiceCategory category)
	{
		activeCategory = category;
		
		if (activeCategory)
			activeCategory.ui.UpdateUI ();

		// Unsaved tuning from the previous category is reverted on every switch, including the
		// switch to null on exit.
		car.Revert ();
		
		UpdateCategories ();
		
		if (category == repairCategory && carController.useDamage && !carController.repaired)
			ApplyCost = (int)Mathf.Lerp (0f, car.config.maxRepairCost, carController.DamageValue / MAX_DAMAGE_VALUE);
		else
			ApplyCost = APPLY_COST_UNDEFINED;
	}

	public void OnExitCategory ()
	{
		OnServiceCategoryChanged (defaultCategory);
		defaultCategory.ui.UpdateUI ();
	}

	public void SetDoorOpened (bool opened)
	{
		if (door.IsOpened != opened)
			door.Interact ();
	}

	public void OnRotateCamera (BaseEventData data)
	{
		if (rotatingCamera.enabled)
			rotatingCamera.OnDrag (data);
	}

	public void EnterService ()
	{
		car							= gameController.CurrentCar.controller.GetComponent<TuningController> ();
		carController				= car.GetComponent<RCC_CarControllerV3> ();
		PassBehaviour				= car;
		
		car.transform.position		= carPlace.position;
		car.transform.rotation		= carPlace.rotation;
		car.GetComponent<Rigidbody>().velocity	= Vector3.zero;

		// The sun angle is saved for ExitService and set to point straight down. It is applied
		// once through Update, then the component is disabled so it stays there.
		sunEulers					= sun.transform.eulerAngles;
		sun.transform.eulerAngles	= new Vector3 (90f, 0f, 0f);
		sun.Update ();
		sun.enabled					= false;
		
		gameController.player.gameObject.SetActive (false);
		camTransform.gameObject.SetActive (true);

		foreach (var item in categories)
		{
			// The first category flagged isDefault wins. It must be found before the category
			// switch and the camera snap below use it.
			if (item.isDefault)
			{
				defaultCategory		= item;
				break;
			}
		}
		
		CarNeedsRepair				= (carController.useDamage && !carController.repaired);

		ui.Show (car);

		if (CarNeedsRepair)
		{
			// OnServiceCategoryChanged recomputes this from the damage when it switches to the
			// repair category.
			ApplyCost				= car.config.maxRepairCost;
			OnServiceCategoryChanged (repairCategory);
		}
		else
			OnServiceCategoryChanged (defaultCategory);

		camTransform.position		= defaultCategory.cameraPos.position;
		camTransform.rotation		= defaultCategory.cameraPos.rotation;

		// The camera starts at the default view, and from then on the coroutine eases it toward
		// the active category's view.
		StartCoroutine (UpdateCameraPosition ());

		foreach (var item in car.GetComponentsInChildren<InteractiveCarPart> ())
		{
			if (item.IsOpened)
				item.Interact ();
		}
		
		SetDoorOpened (false);

		Analytics.CustomEvent ("enter_car_service");
	}

	public void OnCarRepairPressed ()
	{
		// A non-negative cost must be paid first. If GetMoney does not succeed, the shop opens and
		// nothing is repaired.
		if (ApplyCost >= 0)
		{
			if (money.GetMoney (ApplyCost))
			{
				ApplyCost = APPLY_COST_UNDEFINED;
				CarNeedsRepair = false;
				
				carController.repairNow		= true;
				carController.Damage ();
				
				OnExitCategory ();
			}
			else
				ShopBehaviour.Show ();
		}
		else
		{
			ApplyCost = APPLY_COST_UNDEFINED;
			CarNeedsRepair = false;
			
			carController.repairNow		= true;
			carController.Damage ();
			
			OnExitCategory ();
		}
	}

	public void ExitService ()
	{
		sun.transform.eulerAngles		= sunEulers;
		sun.enabled						= true;
		
		gameController.player.gameObject.SetActive (!gameController.IsPlayerInCar);
		camTransform.gameObject.SetActive (false);
		
		ui.Hide ();
		StopAllCoroutines ();
		
		// Switching to null reverts unsaved tuning and hides every category panel.
		OnServiceCategoryChanged (null);
		
		PassBehaviour					= null;
		
		SetDoorOpened (true);
	}
	
	public void ApplyChanges ()
	{
		if (ApplyCost >= 0)
		{
			if (money.GetMoney (ApplyCost))
			{
				ApplyCost				= APPLY_COST_UNDEFINED;
				car.Save ();
				// Listeners added by CarServiceUI step buttons run here to record newly unlocked
				// tiers.
				onChangesApplied.Invoke ();
			}
			else
				ShopBehaviour.Show ();
		}
		else
		{
			ApplyCost				= APPLY_COST_UNDEFINED;
			car.Save ();
			onChangesApplied.Invoke ();
		}
		
		activeCategory.ui.UpdateUI ();
	}
	
	IEnumerator UpdateCameraPosition ()
	{
		while (true)
		{
			if (activeCategory && !activeCategory.useRotation)
			{
				// A factor of deltaTime*10 closes about a sixth of the remaining gap per step at
				// 60 fps. Categories that use rotation are left to the orbit camera.
				camTransform.position = Vector3.Lerp (camTransform.position, activeCategory.cameraPos.position, Time.deltaTime * 10f);
				camTransform.rotation = Quaternion.Lerp (camTransform.rotation, activeCategory.cameraPos.rotation, Time.deltaTime * 10f);
			}
			
			yield return new WaitForSeconds (Time.deltaTime);
		}
	}

	void UpdateCategories ()
	{
		foreach (var item in categories)
		{
			if (item != activeCategory)
				item.ui.SetVisible (false);
		}
		
		if (activeCategory)
		{
			activeCategory.ui.SetVisible (true);
			// The orbit camera drives the view only in categories that use rotation; elsewhere the
			// coroutine moves it.
			rotatingCamera.enabled = activeCategory && activeCategory.useRotation;

			rotatingCamera.Reset ();
		}
		
		ui.UpdateCategory ();
	}

	#region TuningBehaviour implementation
	
	public override void SetBrakes (int brakes)
	{
		base.SetBrakes (brakes);
		// Each override applies the option through the base class, then prices it. E.g.
		// SetEngine(2) sets ApplyCost to engineConfigs[2].price, replacing any earlier pick.
		ApplyCost			= car.config.brakesConfigs[brakes].price;
	}
	
	public override void SetCarNumber (string number)
	{
		base.SetCarNumber (number);
		ApplyCost			= car.config.numberConfig.price;
	}
	
	public override void SetChasisColor (int color)
	{
		base.SetChasisColor (color);
		ApplyCost			= car.config.chasisColors[color].price;
	}
	
	public override void SetEngine (int engine)
	{
		base.SetEngine (engine);
		ApplyCost			= car.config.engineConfigs[engine].price;
	}
	
	public override void SetFrontClirrens (float clirrens)
	{
		base.SetFrontClirrens (clirrens);
		ApplyCost			= car.config.clirrensConfig.price;
	}
	
	public override void SetRearClirrens (float clirrens)
	{
		base.SetRearClirrens (clirrens);
		ApplyCost			= car.config.clirrensConfig.price;
	}
	
	public override void SetGlassTint (float tint)
	{
		base.SetGlassTint (tint);
		ApplyCost			= car.config.glassTintConfig.price;
	}

	public override void SetSuspension (int suspension)
	{
		base.SetSuspension (suspension);
		ApplyCost			= car.config.suspensionConfigs[suspension].price;
	}
	
	public override void SetWheel (int wheel)
	{
		base.SetWheel (wheel);
		ApplyCost			= car.config.wheelConfigs[wheel].price;
	}
	
	public override void SetWheelColor (int wheelColor)
	{
		base.SetWheelColor (wheelColor);
		ApplyCost			= car.config.wheelColors[wheelColor].price;
	}

	public override void SetDoors (int doors)
	{
		base.SetDoors (doors);
		ApplyCost			= car.config.doorConfigs[doors].price;
	}

	#endregion
}
