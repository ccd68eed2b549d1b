/*
 * Plays looping background music from a single instance that survives scene loads. A later copy
 * either replaces the kept instance (destroyInstance) or hands it its playlist and playOnAwake
 * setting (overrideLoop) and then destroys itself. Clips play in musicLoop order and wrap back to
 * the first one, and Update starts the next clip whenever the source is not playing.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class StaticSoundManager : MonoBehaviour {

    [HideInInspector]
    public AudioSource Audio { get; set; }

    [Space()]
    public AudioClip [] musicLoop = new AudioClip[0];

    public bool playOnAwake = true;
    public bool overrideLoop = false;
    public bool destroyInstance = false;

    public bool stopSound = false;

    int currentSoundIndex = 0;

    private static StaticSoundManager instance = null;

    public static StaticSoundManager Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        Audio = GetComponent<AudioSource>();

        // With destroyInstance set, the newcomer removes the existing instance, so the branch
        // below makes it the new one.
        if (instance != null && destroyInstance)
        {
            Destroy(instance.gameObject);
            instance = null;
        }

        if (instance != null && instance != this)
        {
            if (overrideLoop) {
                Instance.musicLoop = musicLoop;
                Instance.playOnAwake = playOnAwake;
                // Restarts the kept instance at the first clip of the handed-over list.
                Instance.Reset();
            }
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            if (Instance && Audio && Audio.clip)
            {
                Instance.Audio.volume = Audio.volume;

                if (stopSound)
                    Stop();
                else
                    Play();
            }
        }
    }

    void Start()
    {
        // loop is forced on, so a lone clip with no list repeats; PlayCurrent turns it off for list
        // clips, so Update moves on to the next one when a clip ends.
        Audio.bypassReverbZones = Audio.bypassListenerEffects = Audio.bypassEffects = Audio.loop = true;

        if (Audio.clip == null && musicLoop.Length == 0)
            return;

        if (playOnAwake && !stopSound)
            PlayCurrent();
    }

    public void Reset()
    {
        currentSoundIndex = 0;

        if (playOnAwake)
            PlayCurrent();
    }

    void Update ()
    {
        if (!Audio.isPlaying && Audio.clip != null)
            PlayNext();
    }

    public void PlayCurrent()
	{
        if (currentSoundIndex != -1 && musicLoop.Length > 0)
        {
            Audio.clip = musicLoop[currentSoundIndex];
            Audio.loop = false;
            Audio.Play();
        }
	}

    public void PlayNext()
    {
        // Wraps around, so with 3 clips index 2 becomes 0. An empty list gives -1, which
        // PlayCurrent treats as nothing to play.
        currentSoundIndex = musicLoop.Length>0 ? (currentSoundIndex + 1) % musicLoop.Length : -1;

        PlayCurrent();
    }

	public void Stop()
	{
		Audio.Stop ();
	}

	public void Pause()
	{
		Audio.Pause ();
	}

	public void Play()
	{
		Audio.Play ();
	}
}
