/*
 * Interactive object that keeps a list of depended thumbs, which subclasses can show or hide
 * together.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class DependableInteractiveObject : InteractiveObject
{
    protected List<DependedInteractiveThumb> dependedObjects = new List<DependedInteractiveThumb>();

    /// <summary>
    /// Adds the thumb only once; returns true when it was already listed and false when newly
    /// added.
    /// </summary>
    public virtual bool AttachDependedThumb(DependedInteractiveThumb thumb)
    {
        bool isContains = dependedObjects.Contains(thumb);

        if (!isContains)
        {
            dependedObjects.Add(thumb);
        }

        return isContains;
    }
    public virtual bool DetachDependedThumb(DependedInteractiveThumb thumb)
    {
        return dependedObjects.Remove(thumb);
    }
}
