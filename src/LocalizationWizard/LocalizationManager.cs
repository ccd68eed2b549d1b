/*
 * Broadcasts a language change through a static event and does nothing when no one is subscribed.
 * The serializable UnityEvent subclass lets language events be wired in the Inspector.
 */
using UnityEngine;

namespace LocalizationWizard {

	[System.Serializable]
	public class SystemLanguageUnityEvent : UnityEngine.Events.UnityEvent<SystemLanguage> {}

	public sealed class LocalizationManager
	{
		public delegate void LanguageChangeDelegate(SystemLanguage newLanguage);
		public static event LanguageChangeDelegate onLanguageChanged;

		public static void OnLanguageChanged(SystemLanguage language){
			if (onLanguageChanged != null) {
				onLanguageChanged (language);
			}
		}
	}
}
