/*
 * Plays an open or close clip on each interaction of the InteractiveCarPart on the same object.
 * The clips go through a 3D AudioSource that is added and configured from audioConfig the first
 * time the component is enabled.
 */
using UnityEngine;

[RequireComponent(typeof(InteractiveCarPart))]
public class InteractiveSound : MonoBehaviour
{
    public AudioClip open;
    public AudioClip close;

    AudioSource source;
    InteractiveCarPart interactive;

    [Space]
    public AudioConfig audioConfig = new AudioConfig();
    [System.Serializable]
    public class AudioConfig
    {
        [Range(0, 5)]public float       minDistance;
        [Range(5, 100)]public float       maxDistance = 50.0f;
        [Space, Range(0, 1)]public float volume = 1;
    }

    void OnEnable()
    {
        interactive = GetComponent<InteractiveCarPart>();

        // The source is created only once; re-enabling reuses it, so audioConfig values are read
        // only at that first creation.
        if (!source)
            CreateAudioSource();

        interactive.onInteract.AddListener(OnInteraction);
    }

    void OnDisable()
    {
        interactive.onInteract.RemoveListener(OnInteraction);
    }

    void OnInteraction()
    {
        // IsOpened has already flipped when onInteract fires, so true means the part is opening
        // and the open clip plays.
        source.PlayOneShot(interactive.IsOpened ? open : close);
    }

    void CreateAudioSource()
    {
        source = gameObject.AddComponent<AudioSource>();
        source.minDistance      = audioConfig.minDistance;
        source.maxDistance      = audioConfig.maxDistance;
        source.volume           = audioConfig.volume;

        source.loop             = false;
        source.playOnAwake      = false;
        source.panStereo        = 0.5f;
        // Fully 3D with linear rolloff: volume falls from full at minDistance to silent at
        // maxDistance.
        source.spatialBlend     = 1.0f;
        source.rolloffMode      = AudioRolloffMode.Linear;
    }
}
