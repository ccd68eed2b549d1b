/*
 * Localized raw strings: one row per id holding a value for each of the table's languages, in
 * their order. A value missing for a language falls back to the default language's.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LocalizationWizard
{
    public class LocalizationTable : ScriptableObject
    {
        public List<SystemLanguage> languages = new List<SystemLanguage>();
        public List<Row> rows = new List<Row>();

        public string Find(string id, SystemLanguage language)
        {
            Row row = rows.Find(r => r.id == id);
            if (row == null)
            {
                return null;
            }
            string value = Get(row, language);
            return value ?? Get(row, LocalizationSettings.GetSettings().defaultLanguage);
        }

        string Get(Row row, SystemLanguage language)
        {
            int index = languages.IndexOf(language);
            return index >= 0 && index < row.values.Count && !string.IsNullOrEmpty(row.values[index]) ? row.values[index] : null;
        }

        [System.Serializable]
        public class Row
        {
            public string id;
            public List<string> values = new List<string>();
        }
    }
}
