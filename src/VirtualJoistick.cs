/*
 * Turns touches into a joystick direction. A touch inside the joystick rect starts a press. While
 * pressed, the touch nearest the last point steers it, and that point is clamped to half the
 * joystick width. The thumb follows that point, and its normalized value is sent through
 * onPositionUpdate every frame.
 */
using UnityEngine;
using UnityEngine.Events;

public class VirtualJoistick : MonoBehaviour {
	public RectTransform joistick;
	public RectTransform thumb;
	Canvas canvas;

	public Vector3UnityEvent onPositionUpdate;

	bool Pressed;
	bool lastPressed;

	Vector2 localJoistickPos;
	Vector2 lastJoistickPos;

	Vector2 joistickPos;
	bool isPointDown;
	float closestPointDistance;
	float distance;

	[System.Serializable]public class Vector3UnityEvent : UnityEvent<Vector3>{}

	[Header("Editor")]
	public bool useKeyboardInputInEditor;

	void OnEnable () {
		canvas = GetComponentInParent<Canvas> ();
		joistick.gameObject.SetActive (true);
		thumb.gameObject.SetActive (true);
	}
	void OnDisable () {
		joistick.gameObject.SetActive (false);
		thumb.gameObject.SetActive (false);
	}

	void Update () {

		isPointDown = false;
		closestPointDistance = float.MaxValue;
		foreach (var point in Input.touches) {
			RectTransformUtility.ScreenPointToLocalPointInRectangle (joistick, point.position, canvas.worldCamera, out joistickPos);
			if (!Pressed) {
				isPointDown = joistick.rect.Contains (joistickPos);
				if (isPointDown) {
					localJoistickPos = joistickPos;
					break;
				}
			} else {
				distance = Mathf.Abs ((localJoistickPos - joistickPos).magnitude);
				if (distance < closestPointDistance) {
					localJoistickPos = joistickPos;
					closestPointDistance = distance;
				}
			}
		}

		if (!Pressed) {
			Pressed = isPointDown;
		} else {
			// While pressed, isPointDown stays false, so the press continues only while any touch
			// remains. It also ends if the point jumps by at least scaleFactor times the width in
			// one frame, for example 200 with width 200 and scale 1.
			Pressed = (isPointDown || Input.touchCount > 0) && Mathf.Abs ((localJoistickPos - lastJoistickPos).magnitude) < (canvas.scaleFactor * joistick.sizeDelta.x);
			lastJoistickPos = localJoistickPos;
			localJoistickPos = Vector3.ClampMagnitude (localJoistickPos, joistick.sizeDelta.x / 2f);
		}
		if (!Pressed) {
			localJoistickPos = joistick.rect.center;
			lastJoistickPos = localJoistickPos;
		}

		thumb.localPosition = localJoistickPos;

		onPositionUpdate.Invoke (localJoistickPos.normalized);
	}

}
