/*
 * Moves a car along a NavMeshAgent toward road points it picks one after another, and sets its
 * look and sound from the agent's velocity. A coroutine started by Reset casts a ray ahead three
 * times a second, sets a slowdown and picks the next destination. LateUpdate turns the velocity
 * into steering, a speed limit, wheel spin, chassis height and engine volume and pitch. A hard
 * collision marks the car destroyed and stops its coroutines; LateUpdate then brakes it and swaps
 * the agent for an obstacle, and Reset runs again after a delay. Awake must set up the agent,
 * audio and horn before OnEnable calls Reset.
 */
using UnityEngine;
using UnityEngine.AI;

public class TrafficCar : MonoBehaviour
{
    [System.Serializable]
    public class SoundConfig
    {
        public AudioSource source;

        public AudioClip clip;

        [Space]
        public float maxVolume = 1;

        public float minVolume = 0.5f;

        [Space]
        public float maxPitch = 1.2f;

        public float minPitch = 0.7f;
    }

    /// <summary>
    /// Interval for the forward ray check and the destination check, about three times a second.
    /// </summary>
    private const float UPDATE_TIME = 0.33333f;

    /// <summary>
    /// Impulse above which the horn sounds; any hit above the wreck threshold also passes this one.
    /// </summary>
    private const float IMPULSE_TO_HORN = 500;

    private const float IMPULSE_TO_DESTROY = 4000;

    /// <summary>
    /// Seconds a wrecked car waits before Reset restarts it.
    /// </summary>
    private const float TIME_TO_RESET_CAR = 20;


    public float updateDestinationDistance = 1;

    [Space]
    public float maxSteerAngle = 35;

    [Space]
    public float maxCarSpeed = 3;

    [Space]
    public float rayWidth = 5;

    public LayerMask collisionMask;

    public LayerMask roadMask;


    [Header("Config")]
    public Transform chasis;

    /// <summary>
    /// Set to the agent speed in Awake, then each frame to the normalized speed that also drives
    /// the animator.
    /// </summary>
    public float currentDotSpeed;

    public bool correctPosition;

    public AudioClip hornClip;

    [Header("Sound")]
    public SoundConfig soundConfig = new SoundConfig();


    [Header("Collisions")]
    public bool logCollisions;

    private NavMeshAgent agent;

    private Transform agentTransform;

    private Vector3 agentPosition;

    private NavMeshObstacle obstacle;

    private Transform self;

    private Animator animator;

    private bool wasOnNavMeshLink;

    private float steeringAngle;

    private float dot;

    private float stoppingSpeed;

    private float wheelRotation;

    private TrafficCarWheel[] wheels = new TrafficCarWheel[0];

    protected Horn horn;

    private Renderer renderer;

    /// <summary>
    /// Starting local chassis position; PositonCorrection moves only its height and eases the
    /// chassis toward chasisPosition.
    /// </summary>
    private Vector3 chasisOriginPosition;

    private Vector3 chasisPosition;


    public float speed
    {
        get
        {
            // Fraction of top speed, e.g. a velocity of 1.5 with maxCarSpeed 3 gives 0.5.
            return agent.velocity.magnitude / maxCarSpeed;
        }
    }

    /// <summary>
    /// Set from outside; while it is null, UpdateDestination sends the agent to the car's own
    /// position.
    /// </summary>
    public TrafficRoadPoint CurrentRoadPoint { get; set; }

    public bool IsCarDestroyed { get; set; }


    void Awake()
    {
        agent = GetNavMeshAgent();
        obstacle = GetComponent<NavMeshObstacle>();

        self = transform;
        animator = GetComponentInChildren<Animator>();

        soundConfig.source = GetAudioSource();
        horn = GetHorn();

        // Whether this renderer is visible decides if the wheel, chassis, animator and forward-ray
        // work runs, so off-screen cars skip it.
        renderer = chasis.GetComponentInChildren<Renderer>();

        agent.speed = maxCarSpeed;

        currentDotSpeed = agent.speed;

        wasOnNavMeshLink = agent.isOnOffMeshLink;

        wheels = GetComponentsInChildren<TrafficCarWheel>();

        chasisOriginPosition = chasisPosition = chasis.localPosition;
    }

    void OnEnable()
    {
        Reset();
    }

    void OnDisable()
    {
        soundConfig.source.Stop();
        horn.Stop();
        StopAllCoroutines();
    }

    /// <summary>
    /// Also reached from ResetCar after a wreck; clearing stoppingSpeed keeps an old obstacle
    /// slowdown from carrying over.
    /// </summary>
    public void Reset()
    {
        IsCarDestroyed = false;

        SetNavAgentActive(true);

        soundConfig.source.Play();

        stoppingSpeed = 0;

        StartCoroutine(UpdateDestinationCoroutine());
    }

    void LateUpdate()
    {
        currentDotSpeed = speed;

        // Adds the current speed as degrees each frame and keeps the total within 0–360.
        wheelRotation = (wheelRotation + agent.velocity.magnitude) % 360;

        // The angle between the right axis and the velocity is 90 when driving straight; a
        // velocity turned 10 degrees right gives 80, so -25 after scaling, inside ±maxSteerAngle,
        // and the value eases there at 5 per second.
        steeringAngle = Mathf.Lerp(steeringAngle, Mathf.Clamp((Vector3.Angle(self.right, agent.velocity.normalized) - 90) * 2.5f, -maxSteerAngle, maxSteerAngle), Time.deltaTime * 5);

        // Speed factor from the steering angle: 1 when straight and 0.5 at full lock; it is
        // squared below, so with maxCarSpeed 3 full lock limits the agent to 0.75.
        dot = (maxSteerAngle * 2 - Mathf.Abs(steeringAngle)) / (maxSteerAngle * 2);

        if (!IsCarDestroyed)
        {
            agent.speed = maxCarSpeed * dot * dot;
        }
        else if (agent.speed > 0.01f)
        {
            // A destroyed car's speed decays toward zero at the agent's acceleration rate, then
            // the agent is swapped for the obstacle.
            agent.speed = Mathf.Lerp(agent.speed, 0, Time.deltaTime * agent.acceleration);
        }
        else
        {
            SetNavAgentActive(false);
        }

        // Slowdown set by the coroutine; the intact branch resets the speed every frame, so there
        // it does not pile up.
        agent.speed -= stoppingSpeed;

        if (renderer.isVisible)
        {
            ProcessWheels();

            if (correctPosition)
            {
                PositonCorrection();
            }
        }

        if (animator && renderer.isVisible)
        {
            animator.SetFloat("speed", currentDotSpeed);
        }

        // Targets follow normalized speed, e.g. 0.5 gives a pitch of 0.95 with the defaults;
        // current values ease toward them from the volume 0 set in GetAudioSource.
        soundConfig.source.volume = Mathf.Lerp(soundConfig.source.volume, Mathf.Lerp(soundConfig.minVolume, soundConfig.maxVolume, speed), Time.deltaTime * 10);
        soundConfig.source.pitch = Mathf.Lerp(soundConfig.source.pitch, Mathf.Lerp(soundConfig.minPitch, soundConfig.maxPitch, speed), Time.deltaTime * 10);
    }

    void ProcessWheels()
    {
        foreach (TrafficCarWheel wh in wheels)
        {
            // Wheels whose renderer is not visible keep their last rotation.
            if (!wh.IsVisible)
            {
                continue;
            }

            // Pitch spins the wheel; only steering wheels turn, opposite to steeringAngle and
            // scaled by their modifier.
            wh.transform.localRotation = Quaternion.Euler(wheelRotation, wh.applySteering ? -steeringAngle * wh.steeringModifyer : 0, 0);
        }
    }

    void PositonCorrection()
    {
        RaycastHit hit;

        // Casts 2 units down from 1 above the chassis, so it finds road within 1 unit above or
        // below the chassis pivot.
        if (Physics.Raycast(chasis.position + Vector3.up, Vector3.up * -1, out hit, 2f, roadMask))
        {
            // Lowers the chassis by its height above the hit, e.g. 0.2 above the road puts the
            // local y 0.2 below its origin.
            chasisPosition.y = chasisOriginPosition.y - (chasis.position.y - hit.point.y);

            chasis.localPosition = Vector3.Lerp(chasis.localPosition, chasisPosition, Time.deltaTime * 10);
        }
    }

    void UpdateDestination()
    {
        if (agent.isOnNavMesh)
        {
            if (CurrentRoadPoint)
            {
                // Moves on before setting the destination, so the agent heads to a random
                // successor of the current point; a dead end gives null.
                CurrentRoadPoint = CurrentRoadPoint.GetNextPoint();
            }

            agent.SetDestination(CurrentRoadPoint ? CurrentRoadPoint.transform.position : self.position);
        }
    }

    void OnCollisionEnter(Collision c)
    {
        if (logCollisions)
        {
            Debug.LogFormat("Collision with [{0}] - {1}", c.gameObject.name, c.impulse.magnitude);
        }

        // Above 4000 a car not yet wrecked is wrecked: the event fires, every coroutine
        // including the destination loop and horns stops, and the restart timer starts; the horn
        // check below still runs for the same hit.
        if (!IsCarDestroyed && c.impulse.magnitude > IMPULSE_TO_DESTROY)
        {
            GlobalEvents.OnTrafficCarDestroyed(gameObject, c.collider.gameObject);

            IsCarDestroyed = true;

            StopAllCoroutines();

            StartCoroutine(ResetCar());
        }

        if (c.impulse.magnitude > IMPULSE_TO_HORN)
        {
            StartCoroutine(EnableHorn(Random.Range(1f, 2f), Random.Range(1, 3)));
        }
    }

    /// <summary>
    /// Keeps exactly one of agent and obstacle enabled, so a halted car blocks other agents instead
    /// of navigating.
    /// </summary>
    void SetNavAgentActive(bool active)
    {
            agent.enabled = active;
            obstacle.enabled = !active;
    }

    System.Collections.IEnumerator UpdateDestinationCoroutine()
    {
        // Waits one frame before the first navmesh check.
        yield return null;

        if (agent.isOnNavMesh)
        {
            UpdateDestination();
        }
        else
        {
            // Off the navmesh the car becomes an obstacle until the loop turns the agent back on.
            SetNavAgentActive(false);
        }

        while (true)
        {
            RaycastHit hit;

            if (renderer.isVisible && Physics.Raycast(self.position + self.up * agent.height / 2, self.forward * rayWidth, out hit, rayWidth, collisionMask))
            {
                // Slowdown grows as the hit comes closer, e.g. a hit at 2 of 5 units with
                // maxCarSpeed 3 gives 1.8.
                stoppingSpeed = maxCarSpeed * (1 - hit.distance / rayWidth);
            }
            else
            {
                stoppingSpeed = 0;
            }

            yield return new WaitForSeconds(UPDATE_TIME);

            if (!agent.enabled)
            {
                SetNavAgentActive(true);
            }

            // A new destination is also requested whenever the agent has no path, is stopped or
            // its path is stale.
            if (agent.enabled && agent.isOnNavMesh && agent.remainingDistance <= updateDestinationDistance || (!agent.hasPath || agent.isStopped || agent.isPathStale))
            {
                UpdateDestination();
            }
        }
    }

    System.Collections.IEnumerator EnableHorn(float seconds, int count = 1)
    {
        yield return null;

        for (int i = 0; i < count; i++)
        {
            horn.Play();

            // Each blast lasts between 0 and twice seconds, followed by half a second of silence.
            yield return new WaitForSeconds(seconds + Random.Range(-seconds, seconds));

            horn.Stop();

            yield return new WaitForSeconds(0.5f);
        }
    }

    System.Collections.IEnumerator ResetCar()
    {
        yield return new WaitForSeconds(TIME_TO_RESET_CAR);

        Reset();
    }

    AudioSource GetAudioSource()
    {
        // Creates a child source only when none is assigned; the settings below apply to either
        // source.
        if (soundConfig.source == null)
        {
            GameObject tmpSoundGO = new GameObject("Sound");

            tmpSoundGO.transform.SetParent(transform);
            tmpSoundGO.transform.localPosition = Vector3.zero;

            soundConfig.source = tmpSoundGO.AddComponent<AudioSource>();

            soundConfig.source.maxDistance = 40;
            soundConfig.source.minDistance = 0.5f;
        }

        soundConfig.source.spatialBlend = 1;
        soundConfig.source.clip = soundConfig.clip;

        soundConfig.source.volume = 0;
        soundConfig.source.pitch = 1;

        soundConfig.source.loop = true;

        return soundConfig.source;
    }

    NavMeshAgent GetNavMeshAgent()
    {
        return GetComponent<NavMeshAgent>();
    }

    Horn GetHorn()
    {
        // Always builds a new child with its own non-looping spatial AudioSource that plays
        // hornClip, then attaches Horn to that child.
        GameObject hornGO = new GameObject("Horn");
        hornGO.transform.SetParent(transform);
        hornGO.transform.localPosition = Vector3.zero;

        AudioSource hornAS = hornGO.AddComponent<AudioSource>();

        hornAS.maxDistance = 40;
        hornAS.minDistance = 0.3f;
        hornAS.spatialBlend = 1;
        hornAS.clip = hornClip;
        hornAS.volume = 1;
        hornAS.loop = false;
        hornAS.playOnAwake = false;

        return hornGO.AddComponent<Horn>();
    }
}
