/*
 * Sends a Unity Analytics custom event named eventName on each click of the Button on the same
 * object, adding one argName/arg parameter when arg is not empty.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class GUIAnalyticsButton : MonoBehaviour
{
    public string eventName;
    public string argName;
    public string arg;

    private void OnEnable()
    {
        // The listener is attached only while the component is enabled, and OnDisable removes it.
        GetComponent<Button>().onClick.AddListener(OnClick);
    }
    private void OnDisable()
    {
        GetComponent<Button>().onClick.RemoveListener(OnClick);
    }

    private void OnClick()
    {
        // An empty or null arg sends the bare event and argName is ignored.
        if (string.IsNullOrEmpty(arg))
        {
            Analytics.CustomEvent(eventName);
        }
        else
        {
            Analytics.CustomEvent(eventName, new System.Collections.Generic.Dictionary<string, object>
            {
                { argName, arg }
            });
        }
    }
}
