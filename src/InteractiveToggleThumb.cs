/*
 * Toggle thumb. When the canvas creates its UI, it finds the InteractiveThumbToggle, hooks value
 * changes, and styles the background and check mark with buttonSprite and their own colors. Each
 * value change raises onValueChanged and then interacts with the attached object through
 * OnInteract. SetAlpha fades both graphics from the alphas they had on the prefab.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class InteractiveToggleThumb : InteractiveThumb
{
    [System.Serializable]
    public class BoolEvent : UnityEvent<bool> { }

    [Header("UI")]
    public Sprite buttonSprite;
    [Space]
    public BoolEvent onValueChanged;
    [Space]
    public Color imageColor = Color.white;
    public Color checkMarkColor = Color.yellow;

    protected InteractiveThumbToggle toggle;

    /// <summary>
    /// Prefab alphas of the background and check mark, kept so fading preserves their relative
    /// transparency.
    /// </summary>
    float originButtonAlpha = 1, originMarkAlpha = 1;

    protected override void OnThumbCreated(GameObject thumb)
    {
        toggle = thumb.GetComponentInChildren<InteractiveThumbToggle>();
        toggle.toggle.onValueChanged.AddListener(OnToggleValueChanged);

        if (toggle.image)
        {
             var markImage = toggle.toggle.graphic as Image;
            // Alphas are read before imageColor and checkMarkColor replace the colors; the first
            // SetAlpha then overrides the alpha of those colors.
            originButtonAlpha = toggle.image.color.a;
            originMarkAlpha = markImage.color.a;
            toggle.image.sprite = markImage.sprite = buttonSprite;
            toggle.image.color = imageColor;
            markImage.color = checkMarkColor;
        }
    }
    protected override void OnThumbDestroyed()
    {
        toggle = null;
    }

    protected virtual void OnToggleValueChanged(bool value)
    {
        onValueChanged.Invoke(value);
        // Every change, including one set from code, runs the attached object's interaction.
        OnInteract();
    }

    public override void SetAlpha(float alpha)
    {
        base.SetAlpha(alpha);

        if (toggle && toggle.image)
        {
            var color = toggle.image.color;
            color.a = originButtonAlpha * alpha;
            toggle.image.color = color;

            // The check mark fades from its own alpha, e.g. mark alpha 0.8 and canvas alpha 0.5
            // give 0.4.
            color = toggle.toggle.graphic.color;
            color.a = originMarkAlpha * alpha;
            toggle.toggle.graphic.color = color;
        }
    }
}
