/*
 * Shows tutorial hints by cloning the given UI objects, at their world pose, under the overlay
 * group, and then showing the overlay. ClearCanvas destroys those clones, and does nothing until a
 * first ShowTutorialUI call has set overlayTransform.
 */
using UnityEngine;

public class TutorialCanvas : MonoBehaviour {

	public GUIGroup overlay;
	Transform overlayTransform;

	public void ShowTutorialUI(RectTransform guiElement) { ShowTutorialUI (new GameObject[] { guiElement.gameObject }); }
	public void ShowTutorialUI (params GameObject[] guiElements) {
		overlayTransform = overlay.transform;
		foreach (var item in guiElements) {
			Transform item_tr = item.transform;
			Instantiate (item, item_tr.position, item_tr.rotation, overlayTransform);
		}
		if (!overlay.IsShown) {
			overlay.Show ();
		}
	}

	public void HideTutorialUI () {
		ClearCanvas ();
		overlay.Hide ();
	}

	public void ClearCanvas () {
		if (overlayTransform) {
			foreach (Transform child in overlayTransform) {
				Destroy (child.gameObject);
			}
		}
	}
}
