/*
 * Plays its AudioSource as 2D sound and fades the volume by hand with distance to the active
 * AudioListener. It finds the listener again whenever the cached one is gone or inactive.
 */
using UnityEngine;

/// <summary>
/// Static audio zone. Uses for static also a low sounds
/// </summary>
[RequireComponent (typeof (AudioSource))]
public class StaticAudioZone : MonoBehaviour {

	private AudioSource audio;
	private AudioListener listener;
	private Transform listenerTransform;
	private Transform self;

	private float distance;

	[Range (0, 1)]
	public float volume = 1;

	void Awake () {

		audio = GetComponent<AudioSource> ();
		audio.spatialBlend = 0;
		self = transform;
	}

	void FixedUpdate () {

		UpdateListener ();

		if (listenerTransform)
		{
			distance = (listenerTransform.position - self.position).magnitude;

			if (distance > audio.minDistance)
			{
				// Linear fade between min and max distance: with min 1 and max 11, a listener 6
				// units away gets half of volume, and past max the clamped lerp gives 0.
				audio.volume = Mathf.Lerp (volume, 0, (distance - audio.minDistance) / (audio.maxDistance - audio.minDistance));
			}
			else
			{
				audio.volume = volume;
			}
		}
	}

	void UpdateListener () {

		if (!listener || !listener.gameObject.activeInHierarchy || !listener.gameObject.activeSelf || !listener.isActiveAndEnabled)
		{
			listener = FindObjectOfType<AudioListener> ();

			if (listener)
			{
				listenerTransform = listener.transform;
			}
		}
	}
}
