// Stand-in for Unity's audio and animation parts: AudioSource plays a clip for its length, AudioListener, AudioClip, Animator keeps its parameters (no sound, no animation).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal AudioClip()
        {
        }

        public float length
        {
            // Every clip lasts one second here, where Unity reports the clip's real duration. The
            // timing of Play and PlayOneShot rests on this value.
            get { return 1f; }
        }
    }

    public sealed class AudioSource : Behaviour
    {
        bool playing, paused;
        float shot;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public float spatialBlend { get; set; }
        public float panStereo { get; set; }
        public bool bypassEffects { get; set; }
        public bool bypassListenerEffects { get; set; }
        public bool bypassReverbZones { get; set; }
        public AudioRolloffMode rolloffMode { get; set; }
        public float time { get; private set; }

        public bool isPlaying
        {
            get { return playing || shot > 0f; }
        }

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            if (!paused)
            {
                time = 0f;
            }
            playing = true;
            paused = false;
        }

        public void Pause()
        {
            paused = playing;
            playing = false;
        }

        public void Stop()
        {
            playing = paused = false;
            time = shot = 0f;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null && isActiveAndEnabled)
            {
                shot = Mathf.Max(shot, clip.length);
            }
        }

        void OnEnable()
        {
            if (playOnAwake)
            {
                Play();
            }
        }

        void OnDisable()
        {
            Stop();
        }

        void Update()
        {
            shot -= Time.deltaTime;
            if (!playing)
            {
                return;
            }
            time += Time.deltaTime;
            if (clip == null || time >= clip.length)
            {
                if (loop && clip != null)
                {
                    time %= clip.length;
                }
                else
                {
                    Stop();
                }
            }
        }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public void SetInteger(string name, int value)
        {
            parameters[name] = value;
        }

        public void SetTrigger(string name)
        {
            // A trigger stays true until ResetTrigger is called, while in Unity a trigger also
            // resets itself once a transition consumes it.
            parameters[name] = true;
        }

        public void ResetTrigger(string name)
        {
            parameters[name] = false;
        }

        public int GetInteger(string name)
        {
            object v;
            return parameters.TryGetValue(name, out v) && v is int ? (int)v : 0;
        }

        public bool GetBool(string name)
        {
            object v;
            return parameters.TryGetValue(name, out v) && v is bool && (bool)v;
        }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
