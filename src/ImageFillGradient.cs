/*
 * Tints an Image on every GUI pass with the gradient colour sampled at its fill amount, so a fill
 * of 0.5 picks the gradient midpoint.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ImageFillGradient : MonoBehaviour
{
    public Gradient gradient = new Gradient();

    protected Image image;

    protected virtual void Awake()
    {
        image = GetComponent<Image>();
    }

    protected virtual void OnGUI()
    {
        image.color = gradient.Evaluate(image.fillAmount);
    }
}
