/*
 * Mirrors an AudioSource's play state, volume and pitch over Photon. The owner writes them each
 * serialization, while remote copies play or pause at once and ease volume and pitch toward the
 * received values.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class NetworkAudioSource : Photon.PunBehaviour
{

	private AudioSource source;

	private PhotonView pv;

	private float volume;
	private float pitch;

	void Awake() {
		pv = GetComponentInParent<PhotonView>();
		// Registers with the parent PhotonView so that OnPhotonSerializeView is called. A
		// PhotonView must exist above this object.
		pv.ObservedComponents.Add(this);
	}

	// Use this for initialization
	void OnEnable ()
	{
		source = GetComponent<AudioSource>();
		// The targets start at the local values, so nothing drifts before the first update
		// arrives.
		volume = source.volume;
		pitch = source.pitch;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(PhotonNetwork.connected && !pv.isMine) {
			source.pitch = Mathf.Lerp(source.pitch, pitch, Time.deltaTime * 10);
			source.volume = Mathf.Lerp(source.volume, volume, Time.deltaTime * 10);
		}
	}

	void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info) {
		if(stream.isWriting) {
			stream.SendNext(source.isPlaying);
			stream.SendNext(source.volume);
			stream.SendNext(source.pitch);
		}	
		if(stream.isReading) {
			bool playing = (bool)stream.ReceiveNext();
			// Play is only called when the source is stopped, so a clip that is already playing is
			// not restarted.
			if(!source.isPlaying || !playing) {
				if(playing) {
					source.Play();
				} else {
					source.Pause();
				}
			}
			volume = (float)stream.ReceiveNext();
			pitch = (float)stream.ReceiveNext();
		}
	}
}
