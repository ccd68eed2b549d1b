/*
 * Base for objects the player can interact with. Interact stops any running interaction and starts
 * a coroutine. That coroutine calls StartInteraction, which raises onInteractionStateChanged with
 * true, invokes onInteract, waits for the subclass's InteractionProcess, and then calls
 * FinishInteraction, which raises false. The object also keeps a duplicate-free list of its
 * attached thumbs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

public class InteractiveObject : MonoBehaviour
{
    public delegate void InteractionStateDelegate(bool isOnInteraction);
    public event InteractionStateDelegate onInteractionStateChanged;

    [Space]
    public UnityEvent onInteract;

    /// <summary>
    /// Duration in seconds that subclasses' InteractionProcess uses for their motion.
    /// </summary>
    public float time = 1;
    protected List<InteractiveThumb> attachedThumbs = new List<InteractiveThumb>();

    protected virtual void OnEnable()
    {

    }

    protected virtual void OnDisable()
    {
        StopAllCoroutines();
    }

    public virtual void Interact()
    {
        // A new interaction cancels the running one part-way through; its FinishInteraction is
        // skipped, and only the new one raises false.
        StopAllCoroutines();
        StartCoroutine(InteractionCoroutine(time));
    }
    
    IEnumerator InteractionCoroutine(float interactionTime)
    {
        StartInteraction();
        onInteract.Invoke();

        yield return InteractionProcess();

        FinishInteraction();
    }

    protected virtual IEnumerator InteractionProcess()
    {
        yield return null;
    }

    public virtual void StartInteraction()
    {
        if (onInteractionStateChanged != null)
        {
            onInteractionStateChanged.Invoke(true);
        }
    }

    public virtual void FinishInteraction()
    {
        if (onInteractionStateChanged != null)
        {
            onInteractionStateChanged.Invoke(false);
        }
    }

    public bool AttachThumb(InteractiveThumb thumb)
    {
        var isContains = attachedThumbs.Contains(thumb);
        if (!isContains)
        {
            attachedThumbs.Add(thumb);
        }

        // True when the thumb was newly added, false for a duplicate.
        return !isContains;
    }
    public bool DetachThumb(InteractiveThumb thumb)
    {
        return attachedThumbs.Remove(thumb);
    }

    public virtual bool IsAvailable()
    {
        return true;
    }
}
