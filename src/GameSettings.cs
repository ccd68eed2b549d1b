/*
 * Runs the settings menu. It exposes the damage, transmission and inverse toggles as saved
 * booleans and shows and hides the panel. It announces closing through both a UnityEvent and a
 * static event that other scripts subscribe to.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameSettings : MonoBehaviour
{
    public delegate void SettingsDelegate();
    public static event SettingsDelegate onSettingsClosed;

    public static GameSettings Instance { get; private set; }

    public GUIGroup ui;
    [Space]
    public SettingsToggle damage;
    public SettingsToggle transmission;
    public SettingsToggle inverse;
    [Space]
    public UnityEvent onClose;

    public bool DamageEnabled { get { return damage.Enabled; } }
    public bool ManualTransmission { get { return transmission.Enabled; } }
    public bool InverseControl { get { return inverse.Enabled; } }

    private void Awake()
    {
        // Applies the saved values of every settings component at load, including inactive ones,
        // so they take effect before the menu is ever shown.
        SettingsBehaviour[] settings = GetComponentsInChildren<SettingsBehaviour>(true);

        for (int i = 0; i < settings.Length; i++)
        {
            settings[i].ApplySettings();
        }
    }

    private void OnEnable()
    {
        Instance = this;
        // The panel starts hidden until Show is called.
        ui.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        Instance = null;
    }

    public void Show()
    {
        if (ui)
        {
            ui.Show();
        }
    }

    public void Hide()
    {
        if (ui)
            ui.Hide();

        onClose.Invoke();

        // Static subscribers read the settings again here, such as the inverse-control flag used
        // by the FPS input.
        if (onSettingsClosed != null)
            onSettingsClosed();
    }

    public static void ShowSettings()
    {
        if (Instance)
            Instance.Show();
    }
}
