/*
 * Static paint helpers: ApplyColor tints a material, by default a fresh copy, through whichever
 * colour properties its shader uses, and ApplyMaterial puts a material into one renderer slot.
 */
using UnityEngine;

public class MaterialPainter {

	public static Material ApplyColor(Material m, Color c, bool instantiateNew = true) 
	{
		if(instantiateNew) {
			m = Object.Instantiate(m);
		}

		switch(m.shader.name) {
			case "OG/MaskedStandart(Specular setup)":
			case "Custom/CustomStandard (Specular setup)":
				m.SetColor("_MaskColor", c);
				break;
			case "ColorMask/Standard":
			case "ColorMask/Standard (Specular setup)":
				m.SetColor("_RedColor", c);
				m.SetColor("_BlueColor", c);
				m.SetColor("_GreenColor", c);
				m.SetColor("_AlphaColor", c);
				break;
			default:
				m.color = c;
				break;
		}

        return m;
	}

	/// <summary>Apply material. If shared is true then only change sharedMaterial field on MeshRenderer</summary>
	public static void ApplyMaterial(Material mat, int index, Renderer renderer, bool shared = false)
	{
        if(shared) {
            // The renderer hands back a copy of the array, so the edited array must be assigned
            // back to take effect.
            var materials = renderer.sharedMaterials;
            materials[index] = mat;
            renderer.sharedMaterials = materials;
        } else {
    		// Copies into this renderer's own material instance, so other renderers that share the
    		// original stay unchanged.
    		renderer.materials[index].CopyPropertiesFromMaterial(mat);
        }
	}
}
