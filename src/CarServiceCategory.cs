/*
 * A selectable service section. Clicking its button raises the static onServiceCategoryChanged
 * event with this category, which CarService uses to switch the active category.
 */
using UnityEngine;
using UnityEngine.Events;

public class CarServiceCategory : MonoBehaviour
{
	public delegate void CarServiceCategoryDelegate (CarServiceCategory category);
	public static event CarServiceCategoryDelegate onServiceCategoryChanged;
	
	public CarServiceCategoryUI ui;
	
	[Space]
	public bool useRotation;
	public Transform cameraPos;
	
	[Space]
	public bool isDefault;

	void OnEnable ()
	{
		if (ui.button)
			ui.button.onClick.AddListener (SetCategoryVisible);
	}
	
	void OnDisable ()
	{
		if (ui.button)
			ui.button.onClick.RemoveListener (SetCategoryVisible);
	}

	void SetCategoryVisible ()
	{
		// Skips raising the event when no handler is subscribed.
		if (onServiceCategoryChanged != null)
			onServiceCategoryChanged (this);
	}
}
