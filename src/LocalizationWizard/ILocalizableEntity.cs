/*
 * Base of the localized components: applies the value of id when enabled and again on every
 * language change, through the first compatible manager in the scene.
 */
using UnityEngine;

namespace LocalizationWizard
{
    public abstract class ILocalizableEntity : MonoBehaviour
    {
        public string id;

        public ILocalizationManager manager { get; private set; }

        public abstract bool IsManagerCompatible(ILocalizationManager manager);

        public abstract void Apply(string id);

        public bool FindCompatibleManager()
        {
            if (IsManagerCompatible(manager) && manager as Object)
            {
                return true;
            }
            manager = null;
            foreach (MonoBehaviour behaviour in FindObjectsOfType<MonoBehaviour>())
            {
                if (IsManagerCompatible(behaviour as ILocalizationManager))
                {
                    manager = (ILocalizationManager)behaviour;
                    return true;
                }
            }
            return false;
        }

        void OnEnable()
        {
            LocalizationManager.onLanguageChanged += OnLanguageChanged;
            Refresh();
        }

        void OnDisable()
        {
            LocalizationManager.onLanguageChanged -= OnLanguageChanged;
        }

        void OnLanguageChanged(SystemLanguage language)
        {
            Refresh();
        }

        void Refresh()
        {
            if (!string.IsNullOrEmpty(id))
            {
                Apply(id);
            }
        }
    }
}
