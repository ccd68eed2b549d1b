/*
 * A hittable object that switches between its intact form and loose fragments. Hit marks it broken
 * and plays the clip at its position. UpdateBrokable then deactivates this object and activates
 * the BrokenFragment children of fragmentsContainer. Enabling the object again or calling Reset
 * restores the intact form, and onBrokenStateChanged tells listeners of each change.
 */
using UnityEngine;

public class Brokable : MonoBehaviour, Hittable
{
    public delegate void BrokenDelegate(Brokable broken, bool isBroken);
    public event BrokenDelegate onBrokenStateChanged;

    public Transform fragmentsContainer;

    public AudioClip clip;
    public AudioSource audio;

    private BrokenFragment[] fragments = new BrokenFragment[0];

    public bool IsBroken { get; private set; }

    protected virtual void Awake()
    {
        // Without a container, the fragments are searched for under this object itself.
        if (!fragmentsContainer)
            fragmentsContainer = transform;

        fragments = fragmentsContainer.GetComponentsInChildren<BrokenFragment>();
        // Fragments under this object itself would be hidden with it, so they move beside it.
        if (fragmentsContainer == transform)
            foreach (BrokenFragment fragment in fragments)
                fragment.transform.SetParent(transform.parent, true);
        IsBroken = false;
    }

    protected virtual void OnEnable()
    {
        // Enabling always starts the object intact but, unlike Reset, raises no event.
        IsBroken = false;
        UpdateBrokable();
    }

    protected virtual void OnDisable()
    {

    }

    public virtual void Reset()
    {
        IsBroken = false;
        UpdateBrokable();

        if (onBrokenStateChanged != null)
            onBrokenStateChanged(this, IsBroken);
    }

    public virtual void Hit(Weapon weapon, GameObject hitter)
    {
        // Hits are ignored while this component is disabled.
        if (!enabled)
            return;
        
        IsBroken = true;

        if (audio)
        {
            // Moves the shared audio source to this object before playing, so the sound comes from
            // the break point.
            audio.transform.position = transform.position;
            audio.PlayOneShot(clip);
        }

        UpdateBrokable();

        if (onBrokenStateChanged != null)
            onBrokenStateChanged(this, IsBroken);
    }

    protected virtual void UpdateBrokable()
    {
        gameObject.SetActive(!IsBroken);

        for (int i = 0; i < fragments.Length; i++)
        {
            fragments[i].gameObject.SetActive(IsBroken);
        }
    }
}
