/*
 * Holds the image to style and exposes the Button on the same GameObject, which RequireComponent
 * keeps present.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class InteractiveThumbButton : MonoBehaviour
{
    public Image image;

    public Button button
    {
        get
        {
            return GetComponent<Button>();
        }
    }
}
