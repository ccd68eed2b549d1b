/*
 * Button thumb without a depended object. On UI creation it finds the InteractiveThumbButton,
 * routes clicks to OnInteract, and applies the sprite and the optional custom color. OnInteract
 * runs the attached object's interaction and then onClick. SetAlpha fades the button from the
 * alpha it had when created.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class InteractiveButtonThumb : InteractiveThumb
{
    [Header("UI")]
    public Sprite buttonSprite;
    [Space]
    public bool useCustomColor = false;
    public Color customColor = Color.white;

    [Space]
    public UnityEvent onClick;

    protected InteractiveThumbButton button;

    /// <summary>
    /// Captured in OnThumbCreated; SetAlpha multiplies it by the canvas alpha, e.g. 1 times 0.01
    /// gives an almost invisible button.
    /// </summary>
    float originButtonAlpha = 1;

    protected override void OnThumbCreated(GameObject thumb)
    {
        button = thumb.GetComponentInChildren<InteractiveThumbButton>();
        // Each Show builds a new UI object, since Hide destroys the old one, so the listener is
        // added once per object.
        button.button.onClick.AddListener(OnInteract);

        if (button.image)
        {
            button.image.sprite = buttonSprite;
            originButtonAlpha = button.image.color.a;

            if (useCustomColor)
            {
                button.image.color = customColor;
            }
        }
    }
    protected override void OnThumbDestroyed()
    {
        button = null;
    }

    public override void OnInteract()
    {
        base.OnInteract();
        onClick.Invoke();
    }

    void AttachedObject_onInteractionStateChanged(bool isOnInteraction)
    {
        if (button)
        {
            button.button.interactable = !isOnInteraction;
        }
    }

    public override void SetAlpha(float alpha)
    {
        base.SetAlpha(alpha);

        if (button && button.image)
        {
            var color = button.image.color;
            color.a = originButtonAlpha * alpha;
            button.image.color = color;
        }
    }
}
