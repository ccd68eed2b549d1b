/*
 * Toggle thumb for an attached MusicPlayer. The toggle starts at the player's playing state. A
 * toggle change only triggers an interaction when it disagrees with that state, so matching isOn
 * to the player doesn't toggle playback again.
 */
using UnityEngine;

public class InteractiveMusicThumb : InteractiveToggleThumb
{
    MusicPlayer player
    {
        get
        {
            // Null when the attached object isn't a MusicPlayer; the members below dereference it.
            return (attachedObject is MusicPlayer) ? (attachedObject as MusicPlayer) : null;
        }
    }

    protected override void OnThumbCreated(GameObject thumb)
    {
        base.OnThumbCreated(thumb);
        toggle.toggle.isOn = player.IsPlaying;
    }

    public override void OnInteract()
    {
        if (toggle.toggle.isOn != player.IsPlaying)
        {
            base.OnInteract();
        }
    }

    protected override void OnToggleValueChanged(bool value)
    {
        base.OnToggleValueChanged(value);
    }
}
