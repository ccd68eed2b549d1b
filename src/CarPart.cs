/*
 * Mirrors the open state of the required InteractiveCarPart and raises onOpenStateChanged each
 * time an interaction ends.
 */
using UnityEngine;

[RequireComponent(typeof(InteractiveCarPart))]
public class CarPart : MonoBehaviour
{
    public CarPartType type;
    public bool IsOpened { get; protected set; }
    public event StateDelegate onOpenStateChanged;

    private InteractiveCarPart interactive;

    private void Awake()
    {
        interactive = GetComponent<InteractiveCarPart>();
    }

    private void OnEnable()
    {
        interactive.onInteractionStateChanged += Interactive_onInteractionStateChanged;
    }

    private void OnDisable()
    {
        interactive.onInteractionStateChanged -= Interactive_onInteractionStateChanged;
    }

    private void Interactive_onInteractionStateChanged(bool isOnInteraction)
    {
        // IsOpened is copied only once the interaction finishes, so listeners never see a state
        // from the middle of an interaction. The event fires even when the state has not changed.
        if (!isOnInteraction)
        {
            IsOpened = interactive.IsOpened;
            
            if (onOpenStateChanged != null)
                onOpenStateChanged(this, IsOpened);
        }
    }

    public delegate void StateDelegate(CarPart part, bool isOpened);
}
