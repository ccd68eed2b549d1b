/*
 * Keeps a UI marker at the screen position of a world transform, clamped inside the screen, and
 * shows the distance from the camera to that transform.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraTargetController : MonoBehaviour
{
	public Transform _target;
	
	[Space]
	public Text titleText;
	public Text distanceText;
	
	Camera cam;
	Transform camTransform;
	RectTransform rectTransform;
	
	Vector3 targetScreenPos;
	Vector3 correctScreenPos;
	
	/// <summary>
	/// Set to the title's size when Title is assigned, and used as the margin that keeps the marker
	/// away from the screen edges.
	/// </summary>
	Vector2 screenOffset = Vector2.zero;
	
	float distance, angle;
	
	Rect screenRect;

	public bool DisplayDistance = true;

	public Transform target {
		get { return _target; }
		set { _target = value; }
	}
	
	public string Title
	{
		get { return titleText ? titleText.text : string.Empty; }
		set
		{
			if (titleText)
			{
				titleText.text = value;
				screenOffset = titleText.GetComponent<RectTransform>().sizeDelta;
			}
		}
	}
	
	void OnEnable ()
	{
		rectTransform = GetComponent<RectTransform> ();
		
		correctScreenPos = Vector3.zero;

		screenRect = new Rect (0f, 0f, Screen.width, Screen.height);
	}
	
	void Update ()
	{
		// Picks a camera again when none is cached or the cached one is inactive, so a camera
		// switch is followed.
		if (!cam || (cam && (!cam.gameObject.activeInHierarchy || !cam.gameObject.activeSelf)))
		{
			cam				= FindObjectOfType<Camera> ();
			camTransform	= cam.transform;
		}
		
		if (target)
		{
			distance = (target.position - cam.transform.position).magnitude;
			var look = Vector3.Dot (camTransform.forward, (target.position - camTransform.position).normalized);

			targetScreenPos = cam.WorldToScreenPoint (target.position);
			
			// A negative dot product means the target is behind the camera. The projected point is
			// negated, e.g. (500, 300) becomes (-500, -300), and the clamps below then pin it to
			// the lower-left margin.
			if (look < 0f)
				targetScreenPos = -targetScreenPos;

			// E.g. with a 1920-pixel-wide screen and a 100-pixel title width, x is kept within
			// 100..1820.
			correctScreenPos.x = Mathf.Clamp (targetScreenPos.x, screenOffset.x, Screen.width - screenOffset.x);
			correctScreenPos.y = Mathf.Clamp (targetScreenPos.y, screenOffset.y, Screen.height - screenOffset.y);

			rectTransform.position = correctScreenPos;
		}
	}

	void OnGUI ()
	{
		if (distanceText && DisplayDistance)
		{
			// Below 200 the distance shows as whole metres (137.9 gives 137m); from 200 up it
			// shows as kilometres with one decimal (1234 gives 1.2km).
			if (distance < 200f)
				distanceText.text = string.Format ("{0}m", (int)distance);
			else
				distanceText.text = string.Format ("{0:0.0}km", distance / 1000f);
		}
	}
}
