/*
 * Base of the localized components: applies the value of id when enabled and again on every
 * language change, through the first compatible manager in the scene.
 */
using UnityEngine;

namespace LocalizationWizard {
	public abstract class ILocalizableEntity : MonoBehaviour
	{
		public string id;

		public ILocalizationManager manager { get; private set; }

		public abstract bool IsManagerCompatible(ILocalizationManager manager);

		public abstract void Apply(string id);

		public bool FindCompatibleManager()
		{
			manager = System.Array.Find(FindObjectsOfType<MonoBehaviour>(), b => IsManagerCompatible(b as ILocalizationManager)) as ILocalizationManager;
			return manager != null;
		}

		void OnEnable()
		{
			LocalizationManager.onLanguageChanged += OnLanguageChanged;
			Apply(id);
		}

		void OnDisable()
		{
			LocalizationManager.onLanguageChanged -= OnLanguageChanged;
		}

		void OnLanguageChanged(SystemLanguage language)
		{
			Apply(id);
		}
	}
}
