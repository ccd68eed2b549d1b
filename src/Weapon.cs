/*
 * Base weapon with one looping 3D audio source that plays the show and idle sounds when enabled.
 * Fire starts two coroutines: one plays the fire sound, calls OnFire and blocks refiring for
 * fireTime; the other calls OnHit after timeToHit and plays the hit sound if it reports a hit.
 */
using UnityEngine;
using System.Collections;

public abstract class Weapon : MonoBehaviour
{
	public string id;
	public Sprite fireIcon;
	
	[Space]
	public float range = 1f;
	public int damage = 10;

	[Header("Audio")]
	public float timeToHit = 0.5f;
	public float fireTime = 1f;
	public float soundVolume = 0.5f;
	public AudioClip showSound;
	public AudioClip hideSound;
	public AudioClip idleSound;
	
	public AudioClip fireSound;
	public AudioClip hitSound;

	protected	AudioSource	audio;

	public bool IsFiring {get; private set;}
	
	protected virtual void Awake()
	{
		audio  = CreateAudio();		
	}
	
	protected virtual void OnEnable()
	{
		if (idleSound)
			audio.Play();
		
		if (showSound)
			audio.PlayOneShot(showSound);
	}
	
	protected virtual void OnDisable()
	{
		// Stopping the coroutines cancels a pending hit, and resetting IsFiring keeps a weapon
		// disabled mid-fire from staying locked.
		StopAllCoroutines();
		IsFiring = false;
	}
	
	public void Fire()
	{
		// DoFire sets IsFiring before its first yield, so a second call in the same frame is
		// ignored.
		if (!IsFiring)
		{
			StartCoroutine(DoFire());
			StartCoroutine(DoHit());
		}
	}
	
	AudioSource CreateAudio()
	{
		GameObject hitFireAudio = new GameObject("FireAudio");

		hitFireAudio.transform.SetParent(transform);
		
		hitFireAudio.transform.localPosition = Vector3.zero;
		hitFireAudio.transform.localRotation = Quaternion.identity;
		
		audio = hitFireAudio.AddComponent<AudioSource>();
		audio.clip = idleSound;
		audio.minDistance = 0.5f;
		audio.maxDistance = 5f;
		audio.loop = true;
		audio.playOnAwake = false;
		audio.spatialBlend = 1f;
		audio.volume = soundVolume;
		return audio;
	}
	
	IEnumerator DoFire()
	{
		IsFiring = true;
		audio.PlayOneShot(fireSound);
		OnFire();
		
		yield return new WaitForSeconds(fireTime);
		IsFiring = false;
	}
	
	IEnumerator DoHit()
	{
		yield return new WaitForSeconds(timeToHit);
		
		if (OnHit())
		{
			audio.PlayOneShot(hitSound);
		}
	}

	protected abstract void OnFire();
	protected abstract bool OnHit();
}
