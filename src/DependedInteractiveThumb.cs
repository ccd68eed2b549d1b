/*
 * Thumb bound to a second, dependable object besides its attached one; in Awake it registers with
 * that object so the object can drive its visibility.
 */
using UnityEngine;

public abstract class DependedInteractiveThumb : InteractiveThumb
{
    [Space]
    public DependableInteractiveObject dependedObject;

    protected override void Awake()
    {
        base.Awake();

        if (dependedObject)
        {
            dependedObject.AttachDependedThumb(this);
        }
    }
}
