/*
 * Keeps a capped set of pooled entities alive near the active camera. A CityLifeCamera parented to
 * that camera reports colliders entering and leaving its sphere, and each newly entered collider
 * may get an entity spawned on it. A half-second coroutine disables entities that end up more than
 * twice the radius from the camera. The entitys dictionary maps each spawn collider to its entity
 * and is the record of what is live, while subclasses react to spawning and removal through the
 * two abstract hooks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseCityLifeController : MonoBehaviour
{
    /// <summary>
    /// Default seconds between update cycles; subclasses change the period by overriding
    /// GetUpdateTime.
    /// </summary>
    protected const float BASIC_UPDATE_TIME = .5f;

    [Space]
    public int maxEntitysAroundCamera = 20;

    [Space]
    public GameObject[] entityPrefabs = new GameObject[0];
    [Space]
    public float radius = 50;
    public LayerMask mask;

    /// <summary>
    /// Entitys around camera
    /// </summary>
    public int EntitysAroundCamera
    {
        get
        {
            return entitys.Count;
        }
    }

    public Transform container;

    protected Transform camTransform;
    protected Camera cam;
    protected CityLifeCamera lifeCamera;
    protected Transform self;

    /// <summary>
    /// One pool per prefab, in the same order as entityPrefabs, built in Awake.
    /// </summary>
    protected PrefabPool[] entityPools = new PrefabPool[0];
    protected Dictionary<Collider, GameObject> entitys = new Dictionary<Collider, GameObject>();

    #region unity methods

    protected virtual void Awake()
    {
        self = transform;

        entityPools = PrefabPool.CreatePoolArray(entityPrefabs);
    }

    protected virtual void OnEnable()
    {
        //find or create life camera
        if (lifeCamera == null)
        {
            GameObject cameraGameObject = new GameObject(string.Format("LifeCamera of {0}", gameObject.name));
            lifeCamera = cameraGameObject.AddComponent<CityLifeCamera>();

            //setup camera
            lifeCamera.radius = radius;
            lifeCamera.mask = mask;
        }

        // The handlers are removed again in OnDisable, so each enable leaves exactly one
        // subscription.
        lifeCamera.onEnter += LifeCamera_onEnter;
        lifeCamera.onExit += LifeCamera_onExit;

        //start update cycle
        StartCoroutine(UpdateCityLifeCoroutine());
    }

    protected virtual void OnDisable()
    {
        //clear callbacks
        lifeCamera.onEnter -= LifeCamera_onEnter;
        lifeCamera.onExit -= LifeCamera_onExit;

        StopAllCoroutines();
    }

    protected virtual float GetUpdateTime()
    {
        return BASIC_UPDATE_TIME;
    }

    #endregion

    #region life camera callbacks

    void LifeCamera_onEnter(Collider c)
    {
        //spawn entity
        if (EntitysAroundCamera < maxEntitysAroundCamera && !entitys.ContainsKey(c))
        {
            // Picks a random prefab pool; the int overload of Random.Range excludes the upper
            // bound, so every index from 0 to Length-1 can come up.
            PrefabPool pool = entityPools[Random.Range(0, entityPools.Length)];
            GameObject entity = pool.GetObject();

            entity.transform.SetParent(container);
            entity.transform.position = c.transform.position;
            entity.transform.rotation = Quaternion.Euler(0, Random.Range(0f, 360f), 0);
            entity.SetActive(true);

            entitys.Add(c, entity);

            OnEntityCreated(entity, c);
        }
    }

    void LifeCamera_onExit(Collider c)
    {
        //disable entity
        if (entitys.ContainsKey(c) && DistanceOfCamera(entitys[c].transform.position) > radius * 2)
        {
            entitys[c].SetActive(false);
            OnDestroyEntity(entitys[c], c);
            entitys.Remove(c);
        }
    }

    #endregion

    protected abstract void OnEntityCreated(GameObject entity, Collider collider);
    protected abstract void OnDestroyEntity(GameObject entity, Collider collider);

    void UpdateCycle()
    {
        // Keys are collected first because removing from a dictionary while enumerating it throws.
        List<Collider> clear = new List<Collider>();

        foreach (var pair in entitys)
        {
            GameObject entity = entitys[pair.Key];

            if (DistanceOfCamera(entity.transform.position) > radius * 2)
            {
                entity.SetActive(false);
                OnDestroyEntity(entity, pair.Key);

                clear.Add(pair.Key);
            }
        }

        foreach (Collider c in clear)
        {
            entitys.Remove(c);

            // Dropping the collider from the life camera's list lets it raise onEnter again the
            // next time it is inside the sphere, so the point can spawn a new entity.
            if (lifeCamera.colliders.Contains(c))
            {
                lifeCamera.colliders.Remove(c);
            }
        }
    }

    IEnumerator UpdateCityLifeCoroutine()
    {
        // Waits one frame before the first cycle runs.
        yield return null;

        while (true)
        {
            UpdateActiveCamera();

            UpdateCycle();

            yield return new WaitForSeconds(GetUpdateTime());
        }
    }

    void UpdateActiveCamera()
    {
        // A new camera is looked up whenever the cached one is missing, disabled or inactive.
        if (cam == null || cam.enabled == false || !cam.gameObject.activeSelf || !cam.gameObject.activeInHierarchy)
        {
            cam = FindObjectOfType<Camera>();
            camTransform = cam.transform;

            // Parenting at local zero makes the detection sphere follow the camera's position and
            // forward direction.
            lifeCamera.transform.SetParent(camTransform);
            lifeCamera.transform.localPosition = Vector3.zero;
        }
    }

    float DistanceOfCamera(Vector3 position)
    {
        return (camTransform.position - position).magnitude;
    }
}
