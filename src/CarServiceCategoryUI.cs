/*
 * Per-category UI handle that forwards visibility to its GUIGroup and lets UpdateUI fire the
 * refresh event assigned in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CarServiceCategoryUI : MonoBehaviour
{
	public Button button;
	public GUIGroup ui;
	public RectTransform main;

	public UnityEvent onUpdateCategory;

	public void SetVisible (bool visible)
	{
		ui.SetVisible (visible);
	}

	public void UpdateUI ()
	{
		onUpdateCategory.Invoke ();
	}
}
