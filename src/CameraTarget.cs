/*
 * Marks a scene object for an on-screen marker. On enable it asks the CameraTargetManager for a
 * projected controller and pushes the title and distance settings to it. On disable it hands the
 * controller back.
 */
using UnityEngine;
using LocalizationWizard;

public class CameraTarget : MonoBehaviour
{
	protected CameraTargetManager manager;
	/// <summary>
	/// Static, so every target shares it, and it is looked up again whenever any target is enabled.
	/// </summary>
	protected static TextLocalizationManager localization;

	public bool localized = true;
	public string title = string.Empty;
	public bool displayDistance = true;

	[Space]
	public float scale = 1f;

	public CameraTargetController controller { get; internal set; }

	protected virtual void OnEnable ()
	{
		localization = FindObjectOfType<TextLocalizationManager> ();

		manager = FindObjectOfType<CameraTargetManager> ();

		if (manager)
		{
			controller = manager.ProjectTransform (transform);
			controller.transform.localScale = new Vector3(scale, scale);

			if (controller)
			{
				// The title goes through localization only when localized is set and a
				// localization manager was found; otherwise the raw text is shown.
				controller.Title = localized && localization != null ? localization.GetValue (title) : title;
				controller.DisplayDistance = displayDistance;
			}
		}
	}

	protected virtual void OnDisable ()
	{
		if (controller && manager)
			manager.StopProjection (controller);
	}

	public static void AddTarget (GameObject obj, string title, bool showDistance = true, bool localized = true)
	{
		// On an active object, AddComponent runs OnEnable before the fields below are assigned, so
		// the title and distance flag are pushed to the controller a second time here.
		var target = obj.AddComponent<CameraTarget>();
		target.title = title;
		target.displayDistance = showDistance;
		target.localized = localized;
		target.controller.DisplayDistance = showDistance;
		target.controller.Title = localized && localization != null ? localization.GetValue (title) : title;
	}
}
