/*
 * Racer identity read by the leaderboard UI; SetConnected does nothing unless a subclass overrides
 * it.
 */
using UnityEngine;

public abstract class BaseRacer
{
    public abstract string GetName();
    public abstract Sprite GetAvatar();
    public abstract bool IsConnected();

    public virtual void SetConnected(bool value)
    {

    }
}
