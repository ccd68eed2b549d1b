/*
 * Apply button handle; its Button is fetched on first use and cached, and RequireComponent adds
 * one alongside.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (Button))]
public class ServiceApplyButton : MonoBehaviour
{
	public GUIGroup price;
	public Text text;

	Button mButton;
	
	public Button button
	{
		get
		{
			if (!mButton)
				mButton = GetComponent<Button> ();

			return mButton;
		}
	}
}
