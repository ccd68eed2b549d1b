/*
 * Interactive jukebox: each interaction pauses if music is playing, otherwise it resumes or starts
 * the playlist. A chain of coroutines waits out each clip and then picks the next one, either in
 * order with wrap-around or at random without an immediate repeat.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class MusicPlayer : InteractiveObject 
{
	[Space]
	public AudioClip[] playlist = new AudioClip[0];
	[Space]
	public bool randomize;
	public float duration = 0.5f;

	AudioSource source;
 
    int index;
    float lastChangeTime;
    float playingTime;
    float clipStartedTime;

	public bool IsPlaying { 
		get { return source.isPlaying; }
	}
	
	void Awake()
	{
		// Starting at -1 makes the first sequential pick (-1 + 1) % n = 0.
		index = -1;
		source = GetComponent<AudioSource>();
	}
 
 	public override void StartInteraction()
	{
        if(IsPlaying) {
            Pause();
        } else {
            Play();
        }

        base.StartInteraction();
	}

 	void Play()
 	{
        if(source.clip) {
            source.Play();
            StartCoroutine(PlayNext(source.clip.length - playingTime));
        } else {
            // No clip has been chosen yet, so the first playlist track starts at once.
            StartCoroutine(PlayNext(0));
        }

		Debug.Log("Play");
	}
 
 	void Pause()
 	{
 		// Cancels the pending advance so the paused track is not swapped out.
 		StopAllCoroutines();
		source.Pause();

		Debug.Log("Pause");
	}

	void OnDisable()
	{
		StopAllCoroutines();
	}

	void Update()
	{
		if(IsPlaying) {
			playingTime += Time.deltaTime;
		}
	}

	IEnumerator PlayNext(float delay)
	{
        yield return new WaitForSeconds(delay);

		if (playlist.Length > 0) {
            index = randomize ? NextRandomIndex(index) : (index + 1) % playlist.Length;
			source.clip = playlist[index];
            source.Play();
            playingTime = 0f;
            clipStartedTime = Time.realtimeSinceStartup;
			StartCoroutine(PlayNext(source.clip.length));
		}
	}

	int NextRandomIndex(int current)
	{
		int i = current;
		// Redraws until the index differs from current, so with current 1 of 3 clips it returns 0
		// or 2; with a single clip it breaks after the first draw.
		while (i == current || i < 0) {
			i = Random.Range(0, playlist.Length);
			if (playlist.Length <= 1) {
				break;
			}
		}
		return i;
	}

    public override bool IsAvailable()
    {
        return true;
    }
}
