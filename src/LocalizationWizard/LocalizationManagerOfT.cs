/*
 * Base of the localization managers: reads the table named after the manager's class from
 * Resources and turns the raw string stored for the user's language into a value. An id missing
 * from the table gives the default value.
 */
using UnityEngine;

namespace LocalizationWizard {
	public abstract class LocalizationManager<T> : MonoBehaviour, ILocalizationManager
	{
		LocalizationTable Table
		{
			get { return Resources.Load<LocalizationTable>(GetType().Name); }
		}

		public bool IsAvailable()
		{
			return Table != null;
		}

		public T GetValue(string id)
		{
			string raw = IsAvailable() ? Table.Find(id, LocalizationSettings.UserLanguage) : null;
			return raw != null ? ResolveRaw(raw) : default(T);
		}

		protected abstract T ResolveRaw(string raw);

		protected abstract string WriteRaw(T value);
	}
}
