/*
 * Swaps the AudioSource's clip for the localized one and, if the source plays on awake, starts it
 * at once so the new language is heard.
 */
using UnityEngine;

namespace LocalizationWizard {
	[AddComponentMenu("Localization/Audio")]
	[RequireComponent(typeof(AudioSource))]
	public class AudioLocalizableEntity : LocalizableEntity<AudioClipData, AudioLocalizationManager>
	{
		public override void ApplyValue (AudioClipData value)
		{
			AudioSource source = GetComponent<AudioSource>();
			source.clip = value.clip;
			if (source.playOnAwake)
			{
				source.Play();
			}
		}
	}
}
