/*
 * Puts the localized string into the attached UI Text, replacing its previous contents.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LocalizationWizard {

	[AddComponentMenu("Localization/Text")]
	[RequireComponent(typeof(Text))]
	public class TextLocalizableEntity : LocalizableEntity<string, TextLocalizationManager>
	{
		public override void ApplyValue (string value)
		{
			GetComponent<Text>().text = value;
		}
	}
}
