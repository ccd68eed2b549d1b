/*
 * Reports when the renderer on this object becomes visible or invisible. Objects start unseen, so
 * the first frame reports a visible renderer.
 */
using UnityEngine;

public class RenderVisibility : MonoBehaviour
{
    public delegate void VisibilityDelegate(bool isVisible);
    public event VisibilityDelegate onVisibilityChanged;

    Renderer target;
    bool visible;

    void Awake()
    {
        target = GetComponent<Renderer>();
    }

    void LateUpdate()
    {
        bool isVisible = target && target.isVisible;
        if (isVisible != visible)
        {
            visible = isVisible;
            if (onVisibilityChanged != null)
            {
                onVisibilityChanged(visible);
            }
        }
    }
}
