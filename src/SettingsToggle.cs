/*
 * Binds a Toggle to a flag saved in PlayerPrefs as 1 or 0 under prefsTag, defaulting to
 * enabledByDefault. Toggles that share a tag share one value.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class SettingsToggle : MonoBehaviour
{
    public string prefsTag = "toggle";
    [Space]
    public bool enabledByDefault;

    private Toggle toggle;

    public bool Enabled
    {
        get
        {
            return PlayerPrefs.GetInt(prefsTag, enabledByDefault ? 1 : 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(prefsTag, value ? 1 : 0);
        }
    }

    private void Awake()
    {
        toggle = GetComponent<Toggle>();
        toggle.onValueChanged.AddListener(OnValueChanged);
    }

    private void OnValueChanged(bool value)
    {
        Enabled = value;
    }

    private void OnEnable()
    {
        // Loads the saved state and fires the toggle's listeners again so anything bound to it
        // gets the current value. Start does this once more.
        toggle.isOn = Enabled;
        toggle.onValueChanged.Invoke(toggle.isOn);
    }

    private void Start()
    {
        toggle.onValueChanged.Invoke(toggle.isOn);
    }

    private void OnDisable()
    {
        // The state is saved on disable as well as on every change.
        Enabled = toggle.isOn;
    }
}
