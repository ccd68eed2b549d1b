/*
 * A single popup panel reached through a static instance: the UIPopup enabled most recently
 * registers itself, and ShowPopup forwards to it. Show fills the title and message, and treats
 * them as text ids for the scene's localization manager when localized is set and a manager
 * exists. It then sets the child TimedPopup's duration and fades and activates the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPopup : MonoBehaviour
{
    public RectTransform popupTransform;

    [Space]
    public Text title;
    public Text message;

    [Space]
    public float defaultTime = 8;
    public float defaultFadeTime = 0.2f;

    private TimedPopup timedPopup;

    private static UIPopup Instance;

    private LocalizationWizard.TextLocalizationManager localizationManager;

    private void Awake()
    {
        localizationManager = FindObjectOfType<LocalizationWizard.TextLocalizationManager>();
    }

    private void OnEnable()
    {
        // The latest OnEnable wins. Any OnDisable clears the instance, including a registration
        // made by another popup.
        Instance = this;

        timedPopup = GetComponentInChildren<TimedPopup>(true);
        // The panel stays hidden until Show activates it.
        popupTransform.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        Instance = null;
    }

    public void Show(string title, string message, bool localized = true, float time = 8, float fadeTime = 0.2f)
    {
        // With no localization manager, the raw ids are shown as text.
        this.title.text = localized && localizationManager ? localizationManager.GetValue(title) : title;
        this.message.text = localized && localizationManager ? localizationManager.GetValue(message) : message;

        timedPopup.durationSeconds = time;
        timedPopup.fadeInTime = timedPopup.fadeOutTime = fadeTime;

        popupTransform.gameObject.SetActive(true);
    }

    public static void ShowPopup(string title, string message, bool localized = true, float time = 8, float fadeTime = 0.2f)
    {
        // Does nothing when no popup is enabled.
        if (Instance)
            Instance.Show(title, message, localized, time, fadeTime);
    }
}
