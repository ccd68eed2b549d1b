/*
 * Returns one material slot of the required MeshRenderer; materials yields per-renderer instances,
 * whereas sharedMaterials edits affect every user.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class EmitRenderer : MonoBehaviour
{
    public int materialIndex = 0;


    public bool useSharedMaterial = false;


    public Material material
    {
        get
        {
            var meshRenderer = GetComponent<MeshRenderer>();

            return useSharedMaterial ? meshRenderer.sharedMaterials[materialIndex] : meshRenderer.materials[materialIndex];
        }
    }
}
