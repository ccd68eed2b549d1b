/*
 * Holds the image to style and exposes the Toggle on the same GameObject, which RequireComponent
 * keeps present.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class InteractiveThumbToggle : MonoBehaviour
{
    public Image image;

    public Toggle toggle
    {
        get
        {
            return GetComponent<Toggle>();
        }
    }
}
