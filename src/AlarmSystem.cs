/*
 * Plays a looping alarm sound while IsOn is set, and flips an on/off emission flag every maxTime
 * seconds, which renderers read as EmissionValue.
 */
using UnityEngine;

public class AlarmSystem : MonoBehaviour
{
    public bool IsOn;

    private AudioSource audio;
    private float timer;

    [Space]
    public float maxTime = .2f;
    private bool emit;

    public float EmissionValue { get { return emit ? 1 : 0; } }

    private void Awake()
    {
        audio = GetComponentInChildren<AudioSource>();
        audio.playOnAwake = true;
        audio.loop = true;
        audio.enabled = IsOn;
    }

    private void LateUpdate()
    {
        // The audio source is synced to IsOn every frame, so other code can toggle IsOn and the
        // sound follows.
        audio.enabled = IsOn;
        if (IsOn)
        {
            timer += Time.deltaTime;
            if (timer > maxTime)
            {
                timer = 0;
                emit = !emit;
            }
        }
    }
}
