/*
 * Wraps the required AudioSource: Play and Stop start or halt its clip, while PlayOnShot layers a
 * one-shot of the same clip over whatever is playing.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Horn : MonoBehaviour 
{
    public AudioSource source {
        get; 
        private set;
    }

    void Awake()
    {
        source = GetComponent<AudioSource>();
    }

    public void Play()
    {
        if(source) {
            source.Play();
        }
    }

    public void Stop()
    {
        if(source) {
            source.Stop();
        }
    }

    public void PlayOnShot()
    {
        if(source) {
            source.PlayOneShot(source.clip);
        }
    }
}
