/*
 * On each enable, samples the gradient at a random point and applies that colour, through
 * MaterialPainter.ApplyColor, to the renderer material at the index given by material.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class RandomColorRenderer : MonoBehaviour
{
    void OnEnable()
    {
        Material material = GetComponent<Renderer>().materials[this.material];
        GetComponent<Renderer>().materials[this.material].CopyPropertiesFromMaterial(MaterialPainter.ApplyColor(material, randomGradient.Evaluate(Random.Range(0f, 1f)), false));
    }

    [SpaceAttribute]
    public int material;

    private Renderer r;
    public Gradient randomGradient = new Gradient();   
}
