/*
 * Publishes the Unity Remote Settings boolean named by key through onSettingsActive, defaulting to
 * false when the key is missing.
 */
using UnityEngine;

public class RemoteSettingsEvent : MonoBehaviour
{
    public string key;

    [Space]
    public BoolEvent onSettingsActive;

    private void OnEnable()
    {
        RemoteSettings.Updated += OnSettingsUpdated;
        // Called at once so listeners get the current value without waiting for an update.
        OnSettingsUpdated();
    }

    private void OnDisable()
    {
        RemoteSettings.Updated -= OnSettingsUpdated;
    }

    private void OnSettingsUpdated()
    {
        onSettingsActive.Invoke(RemoteSettings.GetBool(key, false));
    }
}
