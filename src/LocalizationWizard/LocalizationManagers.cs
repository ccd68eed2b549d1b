/*
 * Converts each item's stored string into the value a component uses, and back again. Text passes
 * through unchanged. Audio and texture paths are loaded from Resources, and each path is kept
 * beside its asset so that writing returns the same path.
 */
using UnityEngine;

namespace LocalizationWizard {
	public class AudioClipData
	{
		public AudioClip clip;
		public string path;
	}


	public class AudioLocalizationManager : LocalizationManager<AudioClipData>
	{
		protected override AudioClipData ResolveRaw (string raw)
		{
			// The path is stored even when no asset is found, so it still round-trips.
			return new AudioClipData ()
			{
				clip = Resources.Load<AudioClip>(raw),
				path = raw
			};
		}
		protected override string WriteRaw (AudioClipData value)
		{
			// A null value is written as an empty string.
			return value != null ? value.path : string.Empty;
		}
	}

	public class TextLocalizationManager : LocalizationManager<string>
	{
		protected override string ResolveRaw (string raw)
		{
			return raw;
		}
		protected override string WriteRaw (string value)
		{
			return value;
		}
	}

	public class TextureData
	{
		public Texture texture;
		public string path;
	}

	public class TextureLocalizationManager : LocalizationManager<TextureData>
	{
		protected override TextureData ResolveRaw (string raw)
		{
			return new TextureData (){
				texture = Resources.Load<Texture>(raw),
				path = raw
			};
		}
		protected override string WriteRaw (TextureData value)
		{
			return value != null ? value.path : string.Empty;
		}
	}
}
