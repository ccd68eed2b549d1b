/*
 * Localized raw strings: one row per id holding a value for each of the table's languages, in
 * their order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LocalizationWizard {
	public class LocalizationTable : ScriptableObject
	{
		public List<SystemLanguage> languages;
		public List<Row> rows;

		public string Find(string id, SystemLanguage language)
		{
			Row row = rows.Find(r => r.id == id);
			int index = languages.IndexOf(language);
			return row != null && index >= 0 ? row.values[index] : null;
		}

		[System.Serializable]
		public class Row
		{
			public string id;
			public List<string> values;
		}
	}
}
