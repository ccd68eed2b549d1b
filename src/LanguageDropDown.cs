/*
 * Fills the attached dropdown with each language's name and icon, selects the current language,
 * and saves a new pick to LocalizationSettings.UserLanguage. Options are cleared on disable, so
 * re-enabling does not duplicate them.
 */
using UnityEngine;
using UnityEngine.UI;
using LocalizationWizard;

[RequireComponent(typeof(Dropdown))]
public class LanguageDropDown : MonoBehaviour
{
	private Dropdown dropdown;

	private LocalizationSettings Settings
	{
		get {
			return LocalizationSettings.GetSettings();
		}
	}

	void OnEnable()
	{
		dropdown = GetComponent<Dropdown>();

		foreach (LocalizationSettings.LanguageState state in Settings.LanguageStates)
		{
			dropdown.options.Add(new Dropdown.OptionData(state.name, state.icon));
		}

		// The same index later picks from LanguageStates, so both lists must share one order.
		dropdown.value = Settings.Languages.Contains(LocalizationSettings.UserLanguage) ? Settings.Languages.IndexOf(LocalizationSettings.UserLanguage) : Settings.Languages.IndexOf(Settings.defaultLanguage);
		dropdown.RefreshShownValue();
		// The listener is added after the initial value is set, so that selection is not saved
		// back.
		dropdown.onValueChanged.AddListener(OnValueChanged);
	}

	void OnDisable()
	{
		dropdown.ClearOptions();
		dropdown.onValueChanged.RemoveListener(OnValueChanged);
	}

	private void OnValueChanged(int index)
	{
		if (index >= 0 && index < Settings.LanguageStates.Count)
		{
			LocalizationSettings.UserLanguage = Settings.LanguageStates[index].language;
		}
	}
}
