/*
 * Walking civilian driven by a NavMeshAgent: a coroutine keeps choosing random masked points
 * ahead, and LateUpdate slows it on off-mesh links and feeds speed to the animator. Strong
 * collisions or hits knock it out, which stops every coroutine and disables the agent and
 * collider. Reset, called on enable and after a delay, stands it up and restarts the walk loop.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
public class Civilian : MonoBehaviour, Hittable
{
    private const float OFF_MESH_LINK_SPEED_MULTIPLIER = .5f;

    private const float IMPULSE_TO_DIE = 2000;
    private const float IMPULSE_TO_KNOCK_OUT = 100;
    private const float MAX_KNOCK_OUT_TIME = 30;

    [Header("Collision")]
    public bool logCollisions;

    //Nav mesh agent.
    private NavMeshAgent agent;

    //Target point.
    private int currentPoint;

    //Speed of agent.
    public float speed
    {
        get
        {
            // Normalised speed for the animator: velocity 1 with agent speed 2 gives 0.5, and the
            // result is halved again while on an off-mesh link.
            return agent.velocity.magnitude / agent.speed * (agent.isOnOffMeshLink ? OFF_MESH_LINK_SPEED_MULTIPLIER : 1);
        }
    }

    //Destination update distance.
    public float updateDestinationDistance = 1f;

    [Space]
    public float nextPointMaxDistance = 50f;
    public LayerMask pointMask;

    private Transform self;

    [Space]
    public bool alwaysAllive = true;

    public bool IsKnockedOut
    {
        get;
        private set;
    }

    private Animator animator;
    private Collider collider;

    [Header("Audio")]
    public float volume = .5f;
    public AudioClip[] dieSounds = new AudioClip[0];
    private AudioSource dieAudio;

    #region unity methods

    void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        self = transform;

        animator = GetComponentInChildren<Animator>();
        collider = GetComponent<Collider>();

        dieAudio = CreateDeathAudio();

        agentDefaultSpeed = agent.speed;
        wasOnNavMeshLink = agent.isOnOffMeshLink;
    }

    void OnEnable()
    {
        Reset();
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    void LateUpdate()
    {
        if (IsKnockedOut)
        {
            return;
        }

        //check nav mesh link
        if (agent.isOnOffMeshLink)
        {
            // Halves speed on a link, while agentDefaultSpeed keeps the earlier speed so it can be
            // restored once the link is left.
            agent.speed = agentDefaultSpeed * OFF_MESH_LINK_SPEED_MULTIPLIER;
            wasOnNavMeshLink = true;
        }
        else if (wasOnNavMeshLink)
        {
            wasOnNavMeshLink = false;
            agent.speed = agentDefaultSpeed;
        }
        else
        {
            // Off links, the current agent speed is remembered so outside changes survive the next
            // link.
            agentDefaultSpeed = agent.speed;
        }

        if (animator)
        {
            animator.SetFloat("speed", speed);
        }
    }

    void UpdateDestination()
    {
        if (agent.isOnNavMesh)
        {
            agent.SetDestination(GetNextPoint());
        }
        else
        {
            // Throws when called while the agent is off the NavMesh, which is why the coroutine
            // checks isOnNavMesh first.
            throw new UnityException(string.Format("{0} : Civilian is not in Nav Mesh", gameObject.name));
        }
    }

    IEnumerator UpdateDestinationCoroutine()
    {
        yield return null;

        while (!IsKnockedOut)
        {
            //update destination
            if (!agent.isOnNavMesh)
            {
                // Off the mesh, the agent is disabled during the wait and enabled again after it.
                agent.enabled = false;
            }

            // Waits thirty times the current frame time, for example 0.5 s at 60 fps.
            yield return new WaitForSeconds(Time.deltaTime * MAX_KNOCK_OUT_TIME);
            agent.enabled = true;

            // A new destination is chosen when the civilian is near its current one or has no
            // usable path.
            if (agent.isOnNavMesh && (agent.remainingDistance <= updateDestinationDistance
                || !agent.hasPath || agent.isStopped || agent.isPathStale))
            {
                UpdateDestination();
            }
        }
    }

    IEnumerator GetupDelayed(float delay = MAX_KNOCK_OUT_TIME)
    {
        yield return new WaitForSeconds(delay);

        Reset();
    }

    #endregion

    public void OnCollisionEnter(Collision c)
    {
        if (logCollisions)
        {
            Debug.LogFormat("{0} : Collision with {1} [impulse {2}]", gameObject.name, c.collider.gameObject.name, c.impulse.magnitude);
        }

        //knockout by collision and knockout callback
        if (c.impulse.magnitude > IMPULSE_TO_KNOCK_OUT && !IsKnockedOut)
        {
            GlobalEvents.OnCivilianDead(gameObject, c.collider.gameObject);
            // The dead event fires on every collision knockout, before it is decided whether the
            // civilian will get up.
            Knockout();

            // Getting up is scheduled for impulses below IMPULSE_TO_DIE or when alwaysAllive is
            // set; otherwise the civilian stays down until re-enabled.
            if (c.impulse.magnitude < IMPULSE_TO_DIE || alwaysAllive)
            {
                // Knockout time grows with impulse: 500 gives 500/2000 × 30 = 7.5 s, and impulses
                // of 2000 or more clamp to 30 s.
                StartCoroutine(GetupDelayed(Mathf.Lerp(0, MAX_KNOCK_OUT_TIME, c.impulse.magnitude / IMPULSE_TO_DIE)));
            }
        }
    }

    Vector3 GetNextPoint()
    {
        // Searches a sphere centred one nextPointMaxDistance ahead with that same radius, so
        // points lie up to twice that distance in front.
        Collider[] points = Physics.OverlapSphere(self.position + self.forward * nextPointMaxDistance, nextPointMaxDistance, pointMask);

        // With no points found, it targets its own position.
        return points.Length > 0 ? points[Random.Range(0, points.Length)].transform.position : self.position;
    }

    /// <summary>
    /// Knockout civilian
    /// </summary>
    public void Knockout()
    {
        IsKnockedOut = true;
        // Stopping all coroutines ends the destination loop and any pending get-up; Reset restarts
        // the loop.
        StopAllCoroutines();

        animator.SetInteger(AnimationUtil.STAGE_TAG, AnimationUtil.STAGE_DEAD);
        agent.enabled = false;
        collider.enabled = false;

        if (dieSounds.Length > 0)
        {
            dieAudio.PlayOneShot(dieSounds[Random.Range(0, dieSounds.Length)]);
        }
    }

    /// <summary>
    /// Get up civilian
    /// </summary>
    void Reset()
    {
        IsKnockedOut = false;

        StartCoroutine(UpdateDestinationCoroutine());

        animator.SetInteger(AnimationUtil.STAGE_TAG, AnimationUtil.STAGE_IDLE);
        agent.enabled = true;
        collider.enabled = true;
    }

    /// <summary>
    /// Hit the civilian
    /// </summary>
    public virtual void Hit(Weapon weapon, GameObject hitter)
    {
        if (!IsKnockedOut)
        {
            Knockout();
            // Hits while already down are ignored; otherwise the civilian gets up after the full
            // 30 s.
            StartCoroutine(GetupDelayed());
        }
    }

    float agentDefaultSpeed;

    bool wasOnNavMeshLink;

    AudioSource CreateDeathAudio()
    {
        GameObject audioObj = new GameObject("DieSound");
        audioObj.transform.SetParent(transform);
        audioObj.transform.localPosition = Vector3.zero;
        audioObj.transform.localRotation = Quaternion.identity;

        // A fully 3D source heard between 0.5 and 5 units; the method both assigns dieAudio and
        // returns it.
        dieAudio = audioObj.AddComponent<AudioSource>();
        dieAudio.volume = volume;
        dieAudio.minDistance = .5f;
        dieAudio.maxDistance = 5f;
        dieAudio.spatialBlend = 1f;
        dieAudio.loop = false;

        return dieAudio;
    }
}
