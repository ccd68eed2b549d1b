/*
 * Language setup asset loaded from Resources: the offered languages with their names and icons,
 * and the default one. The user's pick is kept in PlayerPrefs; changing it notifies
 * LocalizationManager.onLanguageChanged.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LocalizationWizard {
	public class LocalizationSettings : ScriptableObject
	{
		const string USER_LANGUAGE_KEY = "user_language";

		public SystemLanguage defaultLanguage;
		public List<LanguageState> LanguageStates;

		public List<SystemLanguage> Languages
		{
			get { return LanguageStates.ConvertAll(state => state.language); }
		}

		public static LocalizationSettings GetSettings()
		{
			return Resources.Load<LocalizationSettings>("LocalizationSettings");
		}

		public static SystemLanguage UserLanguage
		{
			get
			{
				return (SystemLanguage)PlayerPrefs.GetInt(USER_LANGUAGE_KEY, (int)GetSettings().defaultLanguage);
			}
			set
			{
				if (value != UserLanguage)
				{
					PlayerPrefs.SetInt(USER_LANGUAGE_KEY, (int)value);
					LocalizationManager.OnLanguageChanged(value);
				}
			}
		}

		[System.Serializable]
		public class LanguageState
		{
			public string name;
			public Sprite icon;
			public SystemLanguage language;
		}
	}
}
