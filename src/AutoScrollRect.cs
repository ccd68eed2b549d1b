/*
 * Ping-pongs an attached ScrollRect along one axis. Each frame Update reads the current normalized
 * position into bias, turns around once it has passed 0 or 1, steps it by speed per second and
 * writes it back. Because the position is reread every frame, a user drag is picked up on the next
 * step.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class AutoScrollRect : MonoBehaviour
{
    public enum ScrollMode
    {
        VERTICAL,
        HORIZONTAL
    };

    public float speed = 1.0f;

    public ScrollMode mode = ScrollMode.HORIZONTAL;

    private ScrollRect mScrollRect;

    private bool forward = true;
    private float bias = 0;

    private ScrollRect scrollRect
    {
        get
        {
            if (!mScrollRect)
                mScrollRect = GetComponent<ScrollRect>();

            return mScrollRect;
        }
    }

    private void Update()
    {
        switch (mode)
        {
            case ScrollMode.HORIZONTAL: bias = scrollRect.horizontalNormalizedPosition; break;
            case ScrollMode.VERTICAL: bias = scrollRect.verticalNormalizedPosition; break;
        }

        // The direction only flips after the value has left 0..1, so it overshoots by up to one
        // step; with speed 1 at 60 fps that is about 0.017.
        if (bias < 0)
            forward = true;
        if (bias > 1)
            forward = false;

        bias += Time.deltaTime * (forward ? speed : -speed);

        switch (mode)
        {
            case ScrollMode.HORIZONTAL: scrollRect.horizontalNormalizedPosition = bias; break;
            case ScrollMode.VERTICAL: scrollRect.verticalNormalizedPosition = bias; break;
        }
    }
}
