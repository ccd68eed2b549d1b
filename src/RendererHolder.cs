/*
 * Pairs the required MeshRenderer with a material slot index.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class RendererHolder : MonoBehaviour 
{
	public int materialIndex;

	public MeshRenderer Renderer 
	{
		get { return GetComponent<MeshRenderer>(); }
	}
}
