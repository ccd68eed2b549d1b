/*
 * On each enable, puts a randomly chosen texture from the array into the named property of the
 * renderer's material.
 */
using UnityEngine;

[RequireComponent (typeof (Renderer))]
public class RandomTextureRenderer : MonoBehaviour {

	public string texture = "_MainTex";
	public Texture[] textures = new Texture[0];

	void OnEnable () {
		
		GetComponent<Renderer> ().material.SetTexture (texture, textures [Random.Range (0, textures.Length)]);
	}
}
