/*
 * Keeps which child Toggle is on under a PlayerPrefs key. OnEnable switches on only the stored
 * index, and OnDisable stores the index of the first toggle still on.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleGroupSelection : MonoBehaviour
{
    public string prefsTag;

    private Toggle[] toggles = new Toggle[0];

    private int SelectedToggle
    {
        // Reads and writes are both clamped to the toggle indices, so a stored 5 with three
        // toggles selects index 2.
        get { return Mathf.Clamp(PlayerPrefs.GetInt(prefsTag, 0), 0, toggles.Length - 1); }
        set { PlayerPrefs.SetInt(prefsTag, Mathf.Clamp(value, 0, toggles.Length - 1)); }
    }

    private void Awake()
    {
        toggles = GetComponentsInChildren<Toggle>(false);

        // Calls every listener on each toggle once with false before OnEnable sets the real
        // states.
        for (int i = 0; i < toggles.Length; i++)
            toggles[i].onValueChanged.Invoke(false);
    }

    private void OnEnable()
    {
        int selected = SelectedToggle;

        for (int i = 0; i < toggles.Length; i++)
            toggles[i].isOn = selected == i;
    }

    private void OnDisable()
    {
        for (int i = 0; i < toggles.Length; i++)
        {
            if (toggles[i].isOn)
            {
                SelectedToggle = i;
                break;
            }
        }
    }
}
