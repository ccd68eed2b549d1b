/*
 * Sets a named texture property on one of the renderer's materials to the localized texture.
 */
using UnityEngine;

namespace LocalizationWizard {
	[AddComponentMenu("Localization/Textures")]
	[RequireComponent(typeof(Renderer))]
	public class TextureLocalizableEntity : LocalizableEntity<TextureData, TextureLocalizationManager>
	{
		public int materialndex;
		public bool useSharedMaterial;
		public string textureName = "_MainTex";

		public override void ApplyValue(TextureData value)
		{
			Renderer renderer = GetComponent<Renderer>();
			if (materialndex >= 0 && materialndex < renderer.sharedMaterials.Length)
			{
				// A change to a shared material shows on every renderer that uses it, while
				// materials gives this renderer its own copies.
				if (useSharedMaterial)
				{
					renderer.sharedMaterials [materialndex].SetTexture (textureName, value.texture);
				}
				else
				{
					renderer.materials [materialndex].SetTexture (textureName, value.texture);
				}
			}
		}
	}
}
