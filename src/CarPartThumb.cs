/*
 * Adds to ButtonThumb a visibility rule driven by the depended InteractiveCarPart: the thumb is
 * hidden while that part is interacting, and otherwise visible only when the part's IsOpened
 * equals visibleOnOpenDepended.
 */
using UnityEngine;

public class CarPartThumb : ButtonThumb
{
    [Space]
    public bool visibleOnOpenDepended;

    protected override void OnEnable()
    {
        base.OnEnable();
        if (dependedObject)
        {
            dependedObject.onInteractionStateChanged += DependedObject_onInteractionStateChanged;
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if (dependedObject)
        {
            dependedObject.onInteractionStateChanged -= DependedObject_onInteractionStateChanged;
        }
    }

    void DependedObject_onInteractionStateChanged(bool isOnInteraction)
    {
        // During an interaction the thumb is always hidden; once it ends, visibility is
        // recomputed, e.g. visibleOnOpenDepended false with a closed part gives visible.
        if (isOnInteraction)
        {
            SetVisible(false);
        }
        else if (dependedObject is InteractiveCarPart)
        {
            SetVisible((dependedObject as InteractiveCarPart).IsOpened == visibleOnOpenDepended);
        }
    }

    protected override void OnThumbCreated(GameObject thumb)
    {
        base.OnThumbCreated(thumb);

        // Sets the initial visibility when the UI is built, before any interaction event has
        // fired.
        if (dependedObject is InteractiveCarPart)
        {
            SetVisible((dependedObject as InteractiveCarPart).IsOpened == visibleOnOpenDepended);
        }
    }
}
