/*
 * Base for settings components that GameSettings finds and calls to apply saved values at startup.
 */
using UnityEngine;

public abstract class SettingsBehaviour : MonoBehaviour
{
    public abstract void ApplySettings();
}
