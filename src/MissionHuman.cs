/*
 * Scene character that a mission can reset, kill or walk to a point. Initialize caches the
 * Animator and the starting pose and adds a positional audio child; SetStage calls it first if
 * Start has not run yet. A hit on a hittable living human sets the dead animator stage, raises
 * onDead and plays a random death clip. MoveTo enables a NavMeshAgent, drives the animator speed
 * while walking and raises onReachDestination on arrival, while Reset restores the default stage
 * and the stored pose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class MissionHuman : MonoBehaviour, Hittable {

	public delegate void HumanDelegate(MissionHuman human);

	public int defaultStage = 0;
	[Space]
	public bool hittable = false;
	[Header("Walking")]
	public bool walkable = false;
	public float walkSpeed = 3f;

	private Quaternion originRot;
	private Vector3 originPos;

	private Animator animator;
	private NavMeshAgent agent;

	public event HumanDelegate onDead;
	public event HumanDelegate onReachDestination;

	private AudioSource audio;

	[Header("Sound")]
	public AudioClip[] die = new AudioClip[0];

	public bool IsDead { get; private set; }

	protected virtual void Awake() {

		IsDead = false;
	}

	private void Start() {
		Initialize();
	}

	#region "Hittable implementation"

	public virtual void Hit(Weapon weapon, GameObject hitter) {

		if (hittable && !IsDead) {
			animator.SetInteger(AnimationUtil.STAGE_TAG, AnimationUtil.STAGE_DEAD);
			IsDead = true;

			if (onDead != null) onDead(this);

			// A random clip is picked only when at least one is assigned.
			if (die.Length > 0) audio.PlayOneShot(die[UnityEngine.Random.Range(0, die.Length)]);
		}
	}

	#endregion

	public virtual void Reset() { 
		StopAllCoroutines();
		DestroyAgent();
		SetStage(defaultStage);
		transform.rotation = originRot;
		transform.position = originPos;
	}

	public void SetStage(int stage) {

		if (! animator) Initialize();
		 
		animator.SetInteger(AnimationUtil.STAGE_TAG, stage);
		// IsDead follows the stage, so setting the dead stage directly also marks the human dead,
		// and any other stage revives it.
		IsDead = stage == AnimationUtil.STAGE_DEAD;
	}

	public void MoveTo(Vector3 position) {

		if (walkable) {
			
			CreateAgent();
			agent.SetDestination(position);
		
			StopAllCoroutines();
			StartCoroutine( UpdateDestination() ); 
		}
	}

	void OnReachDestination() {

		DestroyAgent();

		if (onReachDestination != null)
			onReachDestination(this);
	}
	private IEnumerator UpdateDestination() {
		// Waits one frame after SetDestination before reading remainingDistance. Speed is desired
		// velocity over walkSpeed, halved on off-mesh links; for example, 3 over 3 gives 1, or 0.5
		// on a link.
		yield return null;
		while (agent.remainingDistance > agent.stoppingDistance) {
         
			animator.SetFloat("speed", (agent.desiredVelocity.magnitude * (agent.isOnOffMeshLink ? 0.5f : 1f)) / walkSpeed);

			yield return new WaitForSeconds(0.1f);

		}

		animator.SetFloat("speed", 0f);

		OnReachDestination();
	}

	#region private

	private void Initialize() {
		animator = GetComponent<Animator>();
		// The pose captured here is the one Reset returns to.
		originRot = transform.rotation;
		originPos = transform.position;

		if (!audio) audio = CreateAudio(1);
	}

	AudioSource CreateAudio(float volume) { 
		GameObject go = new GameObject("Audio");
		go.transform.SetParent(transform);
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;

		AudioSource source = go.AddComponent<AudioSource>();

		source.volume = volume;
		source.minDistance = 0.5f;
		source.maxDistance = 10f;
		source.spatialBlend = 1;
		source.loop = false;

		return source; 
	}

	private void CreateAgent() {
		// Agent and obstacle are toggled as a pair: the agent is used while walking and the
		// obstacle while standing. The agent is created once and afterwards only re-enabled.
		NavMeshObstacle obs = GetComponent<NavMeshObstacle>();
		if(obs) obs.enabled = false;
		if (agent) {
			agent.enabled = true;
		} else {
			agent = gameObject.AddComponent<NavMeshAgent>();

			agent.speed = walkSpeed;
			agent.acceleration = 10f;
			agent.angularSpeed = 100f;
			agent.stoppingDistance = 0.1f;


		}
	}

	private void DestroyAgent() {
		if (agent) {
			agent.enabled = false;
		}

		NavMeshObstacle obs = GetComponent<NavMeshObstacle>();
		if(obs) obs.enabled = true;
	}

	#endregion



}
