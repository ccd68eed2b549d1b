/*
 * Turns a thumb into a clickable UI button that follows the interaction state of its attached
 * object. When the canvas builds the thumb's UI, OnThumbCreated finds the InteractiveThumbButton
 * and routes its clicks to OnInteract, which interacts with the attached object and then raises
 * onClick. It also applies the sprite, the optional custom color and the scale. While enabled it
 * listens to the attached object's interaction events and makes the button unclickable during an
 * interaction, and SetAlpha fades the button from its creation-time alpha.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ButtonThumb : DependedInteractiveThumb
{
    [Space]
    public Sprite buttonSprite;
    [Space]
    public bool useCustomColor = false;

    [Space]
    public UnityEvent onClick;

    protected InteractiveThumbButton button;

    [Header("UI")]
    public float scale = 1;
    public Color customColor = Color.white;

    /// <summary>
    /// Alpha of the button image when the UI was created, so SetAlpha multiplies from it rather
    /// than from an already faded value; e.g. prefab alpha 0.5 and canvas alpha 0.8 give 0.4.
    /// </summary>
    float originButtonAlpha = 1;

    protected override void OnThumbCreated(GameObject thumb)
    {
        button = thumb.GetComponentInChildren<InteractiveThumbButton>();
        button.button.onClick.AddListener(OnInteract);

        if (button.image)
        {
            button.image.sprite = buttonSprite;
            originButtonAlpha = button.image.color.a;

            if (useCustomColor)
            {
                button.image.color = customColor;
            }

            thumb.transform.localScale = Vector2.one * scale;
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

    protected override void OnEnable()
    {
        base.OnEnable();
        // Subscribes only if an attached object is set at enable time; OnDisable unsubscribes
        // under the same check.
        if (attachedObject)
        {
            attachedObject.onInteractionStateChanged += AttachedObject_onInteractionStateChanged;
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if (attachedObject)
        {
            attachedObject.onInteractionStateChanged -= AttachedObject_onInteractionStateChanged;
        }
    }

    void AttachedObject_onInteractionStateChanged(bool isOnInteraction)
    {
        if (button)
        {
            // During an interaction a click cannot reach Interact, which would otherwise stop and
            // restart the running interaction coroutine.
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
