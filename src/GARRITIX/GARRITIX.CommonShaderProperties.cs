/*
 * Names common shader properties, with Other for any property besides them.
 */
namespace GARRITIX
{
	/// <summary>
	/// Member names copy shader property spelling, so ToString on _MainTex gives "_MainTex"; Other
	/// has no such name.
	/// </summary>
	[System.Serializable]
	public enum CommonShaderProperties
	{
		/// <summary>
		/// Texture property.
		/// </summary>
		_MainTex,

		/// <summary>
		/// Bump map property.
		/// </summary>
		_BumpMap,

		/// <summary>
		/// Cube property.
		/// </summary>
		_Cube,

		/// <summary>
		/// Decal texture property.
		/// </summary>
		_DecalTex,

		/// <summary>
		/// Detail property.
		/// </summary>
		_Detail,

		/// <summary>
		/// Parallax map property.
		/// </summary>
		_ParallaxMap,

		/// <summary>
		/// Other shader property.
		/// </summary>
		Other
	}
}
