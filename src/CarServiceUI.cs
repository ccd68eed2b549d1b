/*
 * Garage screen that hides the base UI while the service is open and enables the category buttons
 * the car's config allows. It rebuilds each category's option buttons from config lists. An option
 * click calls the matching CarService setter, which sets the pending price, then redraws that
 * category. Engine, suspension and brakes also gate their options behind an unlock counter in
 * PlayerPrefs that advances when changes are applied. OnGUI mirrors CarService.ApplyCost onto the
 * apply button.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CarServiceUI : TuningBehaviour
{
	public GUIGroup baseUI;

	[Space]
	public CarServiceCategory repair;
	public CarServiceCategory categories;
	public CarServiceCategory chasisColor;
	public CarServiceCategory wheels;
	public CarServiceCategory wheelsColor;
	public CarServiceCategory glassTint;
	public CarServiceCategory clirrens;
	public CarServiceCategory doors;
	public CarServiceCategory engine;
	public CarServiceCategory suspension;
	public CarServiceCategory brakes;
	public CarServiceCategory number;

	[Space]
	public Color selectedButtonColor	= Color.green;
	public Color currentButttonColor	= Color.red;
	public Color defaultButtonColor		= Color.white;
	
	//private
	CarService service;
	TuningController car;
	
	ServiceApplyButton applyButton;
	Slider frontClirrens;
	Slider rearClirrens;
	Slider glassTintSlider;
	InputField numberField;
	
	void Awake ()
	{
		service				= FindObjectOfType<CarService> ();
		PassBehaviour		= service;
		
		applyButton			= null;
		
		numberField			= number.ui.main.GetComponentInChildren<InputField> (true);
		glassTintSlider		= glassTint.ui.main.GetComponentInChildren<Slider> (true);
		// The front and rear sliders are told apart only by their order under the clirrens panel.
		frontClirrens		= clirrens.ui.main.GetComponentsInChildren<Slider> (true)[0];
		rearClirrens		= clirrens.ui.main.GetComponentsInChildren<Slider> (true)[1];
	}

	public void OnExitPressed ()
	{
		service.ExitService ();
	}
	
	public void OnApplyPressed ()
	{
		service.ApplyChanges ();
	}

	public void OnExitCategoryPressed ()
	{
		// Unlock listeners from clicks that were not applied are dropped on leaving the category,
		// so they cannot fire on a later apply.
		service.onChangesApplied.RemoveAllListeners ();
		service.OnExitCategory ();
	}
	
	public void OnCarRepairPressed ()
	{
		service.OnCarRepairPressed ();
	}

	public void Show (TuningController car = null)
	{
		baseUI.SetVisible (false);

		this.car			= car;
		InitializeUI ();

		// Clearing here drops unlock listeners left over from an earlier visit.
		service.onChangesApplied.RemoveAllListeners ();
	}

	public void Hide ()
	{
		baseUI.SetVisible (true);

		service.onChangesApplied.RemoveAllListeners ();
	}

	void InitializeUI ()
	{
		if (car)
		{
			chasisColor.ui.button.gameObject.SetActive (car.config.chasisColor);
			wheels.ui.button.gameObject.SetActive (car.config.wheels);
			wheelsColor.ui.button.gameObject.SetActive (car.config.wheelColor);
			clirrens.ui.button.gameObject.SetActive (car.config.clirrens);
			glassTint.ui.button.gameObject.SetActive (car.config.glassTint);
			number.ui.button.gameObject.SetActive (car.config.number);
			engine.ui.button.gameObject.SetActive (car.config.engine);
			suspension.ui.button.gameObject.SetActive (car.config.suspension);
			brakes.ui.button.gameObject.SetActive (car.config.brakes);
			
			UpdateCategories ();

			// Sliders take normalized values, so the stored state is read as a 0..1 fraction of
			// the slider range.
			if (frontClirrens && car.config.clirrens)
				frontClirrens.normalizedValue	= car.currentState.ClirrensFront;
			
			if (rearClirrens && car.config.clirrens)
				rearClirrens.normalizedValue	= car.currentState.ClirrensRear;
			
			if (glassTintSlider && car.config.glassTint)
				glassTintSlider.normalizedValue	= car.currentState.GlassTint;
			
			if (numberField && car.config.number)
				numberField.text				= car.currentState.Number;
		}
	}

	public void UpdateCategory ()
	{
		// Looked up again on every category change; without includeInactive, only an active apply
		// button is found.
		applyButton = GetComponentInChildren<ServiceApplyButton> ();
		UpdateCategories ();
	}
	
	void OnGUI ()
	{
		if (applyButton)
		{
			// The price badge shows only for a positive cost. A cost of 0 still allows applying,
			// while -1 disables the button.
			applyButton.price.gameObject.SetActive (service.ApplyCost > 0);
			applyButton.button.interactable = service.ApplyCost >= 0;
			applyButton.text.text = service.ApplyCost.ToString ();
		}
	}
	
	delegate void IntDelegate (int arg);
	
	void UpdateCategories ()
	{
		// While a repair is pending, the tuning category buttons listed here are disabled, and
		// only then is the repair button shown.
		var interactable = !service.CarNeedsRepair;

		brakes.ui.button.interactable = interactable;
		suspension.ui.button.interactable = interactable;
		engine.ui.button.interactable = interactable;
		number.ui.button.interactable = interactable;
		glassTint.ui.button.interactable = interactable;
		clirrens.ui.button.interactable = interactable;
		wheelsColor.ui.button.interactable = interactable;
		wheels.ui.button.interactable = interactable;
		chasisColor.ui.button.interactable = interactable;
		
		repair.ui.button.gameObject.SetActive (service.CarNeedsRepair);
		// Wheel colour also requires the currently fitted wheel to be colorable.
		wheelsColor.ui.button.interactable = interactable && service.car.config.wheelConfigs[service.car.currentState.Wheel].colorable;
	}
	
	public void UpdateColorsUI ()
	{
		if (chasisColor && car.config.chasisColor)
		{
			// Each click applies the option through the service, then rebuilds this list so the
			// highlight moves to the new option.
			CreateBaseConfigs (chasisColor.ui.main, car.config.chasisColors.ToArray (), (int index) => {
				service.SetChasisColor (index);
				UpdateColorsUI();
			}, car.currentState.ChasisColor, car.savedState.ChasisColor);
		}
	}
	
	public void UpdateWheelsUI ()
	{
		if (wheels && car.config.wheels)
		{
			CreateBaseConfigs (wheels.ui.main, car.config.wheelConfigs.ToArray (), (int index) => {
				service.SetWheel (index);
				UpdateWheelsUI();
			}, car.currentState.Wheel, car.savedState.Wheel);
		}
	}
	
	public void UpdateWheelsColorUI ()
	{
		if (wheelsColor && car.config.wheelColor)
		{
			CreateBaseConfigs (wheelsColor.ui.main, car.config.wheelColors.ToArray (), (int index) => {
				service.SetWheelColor (index);
				UpdateWheelsColorUI();
			}, car.currentState.WheelColor, car.savedState.WheelColor);
		}
	}
	
	public void UpdateEngineUI ()
	{
		if (engine && car.config.engine)
		{
			// The PlayerPrefs key is the hash of the car id plus a category tag, written as text,
			// so each car and category keeps its own unlock counter.
			CreateStepConfig (engine.ui.main, car.config.engineConfigs.ToArray (), string.Format ("{0}_engine_tear", car.carId).GetHashCode ().ToString (), (int index) => {
				service.SetEngine (index);
				UpdateEngineUI();
			}, car.currentState.EngineTear, car.savedState.EngineTear);
		}
	}

	public void UpdateSuspensionUI ()
	{
		if (suspension && car.config.suspension)
		{
			CreateStepConfig (suspension.ui.main, car.config.suspensionConfigs.ToArray (), string.Format ("{0}_suspension_tear", car.carId).GetHashCode ().ToString (), (int index) => {
				service.SetSuspension (index);
				UpdateSuspensionUI();
			}, car.currentState.SuspensionTear, car.savedState.SuspensionTear);
		}
	}
	
	public void UpdateBrakesUI ()
	{
		if (brakes && car.config.brakes)
		{
			CreateStepConfig (brakes.ui.main, car.config.brakesConfigs.ToArray (), string.Format ("{0}_brakes_tear", car.carId).GetHashCode ().ToString (), (int index) => {
				service.SetBrakes (index);
				UpdateBrakesUI();
			}, car.currentState.BrakesTear, car.savedState.BrakesTear);
		}
	}

	public void UpdateDoorsUI ()
	{
		if (doors && car.config.doors)
		{
			CreateBaseConfigs (doors.ui.main, car.config.doorConfigs.ToArray (), (int index) => {
				service.SetDoors (index);
				UpdateDoorsUI();
			}, car.currentState.Door, car.savedState.Door);
		}
	}
	
	void CreateBaseConfigs (RectTransform container, BaseConfig[] configs, IntDelegate clickDelegate, int selectedIndex = -1, int currentIndex = -1)
	{
		var buttons = container.GetComponentsInChildren<ServiceButton> (true);
		
		for (int i = 0; i < buttons.Length; i++)
		{
			var button = buttons [i];

			// Buttons beyond the config count are hidden; configs beyond the button count are not
			// shown.
			if (i < configs.Length)
			{
				button.gameObject.SetActive (true);
				
				var config = configs [i];
				
				button.donate.ui.gameObject.SetActive (false);
				// Money badge for a positive price, free badge for zero; the donate badge is
				// hidden in this list.
				button.money.ui.gameObject.SetActive (config.price > 0);
				button.free.ui.gameObject.SetActive (config.price == 0);
				button.image.sprite = config.icon;
				button.image.color = config.iconColor;
				
				button.money.text.text = config.price.ToString ();

				// Callers pass the current state as selectedIndex and the saved state as
				// currentIndex. The current one gets currentButttonColor and wins when both match.
				if (i == selectedIndex)
					button.button.targetGraphic.color = currentButttonColor;
				else if (i == currentIndex)
					button.button.targetGraphic.color = selectedButtonColor;
				else
					button.button.targetGraphic.color = defaultButtonColor;

				button.button.interactable = true;
				button.iapButton.enabled = false;
				
				// Listeners are cleared first because the same buttons are rebuilt on every click.
				button.button.onClick.RemoveAllListeners ();

				// A fresh local per iteration, so each listener captures its own index instead of
				// the loop variable's final value.
				var index = i;
				button.button.onClick.AddListener (() => { clickDelegate (index); });
			}
			else
				button.gameObject.SetActive (false);
		}
	}
	
	void CreateStepConfig (RectTransform container, BaseConfig[] configs, string prefsTag, IntDelegate clickDelegate, int selectedIndex = -1, int currentIndex = -1)
	{
		var buttons = container.GetComponentsInChildren<ServiceButton> (true);
		// Defaults to 1, so on first use option 0 is unlocked and option 1 can be bought. With 2,
		// options 0 and 1 are unlocked, option 2 is buyable, and options 3 and up are dimmed to
		// alpha 0.3 and disabled.
		var unlockedValue = PlayerPrefs.GetInt (prefsTag, 1);
		
		for (int i = 0; i < buttons.Length; i++)
		{
			var button = buttons [i];
			
			var unlocked = i < unlockedValue;
			var openForBuy = i == unlockedValue;
			
			if (i < configs.Length)
			{
				button.gameObject.SetActive (true);
				
				var config = configs [i];
				
				button.donate.ui.gameObject.SetActive (false);
				button.money.ui.gameObject.SetActive (config.price > 0);
				button.free.ui.gameObject.SetActive (config.price == 0);
				button.image.sprite = config.icon;
				
				var color = config.iconColor;
				color.a = unlocked || openForBuy ? config.iconColor.a : .3f;
				button.image.color = color;
				
				button.money.text.text = config.price.ToString ();

				if (i == selectedIndex)
					button.button.targetGraphic.color = currentButttonColor;
				else if (i == currentIndex)
					button.button.targetGraphic.color = selectedButtonColor;
				else
					button.button.targetGraphic.color = defaultButtonColor;

				button.iapButton.enabled = false;
				button.button.interactable = unlocked || openForBuy;
				
				button.button.onClick.RemoveAllListeners ();
				
				var index = i;
				button.button.onClick.AddListener (() =>
				{
					// The unlock advances only when changes are applied, not on click. Because of
					// the index check, two clicks on option 2 add two listeners: the first raises
					// the counter to 3 and the second then does nothing.
					service.onChangesApplied.AddListener (() => {
						if (index == unlockedValue)
						{
							// unlockedValue is shared by every listener created in this call, so
							// the increment is seen by the rest.
							unlockedValue++;
							PlayerPrefs.SetInt (prefsTag, unlockedValue);
						}
					});

					clickDelegate (index);
				});
			}
			else
				button.gameObject.SetActive (false);
		}
	}
	
	public void OnDrag (BaseEventData data)
	{
		// Drags on the panel rotate the orbit camera through the service.
		service.OnRotateCamera (data);
	}
}
