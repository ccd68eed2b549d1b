/*
 * A debris piece that falls under physics while active, then deactivates itself and returns to its
 * starting pose. Enabling adds a light Rigidbody and a 30 s timer. Once the piece nearly stops after
 * its first physics step, the body is removed and a shorter timer replaces the first one.
 */
using System.Collections;
using UnityEngine;

public class BrokenFragment : MonoBehaviour
{
    private const float LIFETIME = 10f;

    private Rigidbody rig;
    private bool simulated;
    private Vector3 originPos = Vector3.zero;
    private Vector3 originEulers = Vector3.zero;

    private void Awake()
    {
        originPos = transform.position;
        originEulers = transform.rotation.eulerAngles;
    }

    private void OnEnable()
    {
        rig = gameObject.AddComponent<Rigidbody>();
        rig.mass = 0.1f;
        simulated = false;
        StartCoroutine(LifeTimeCoroutine(30f));
    }

    private void OnDisable()
    {
        // Restoring the pose captured in Awake and removing the body lets the fragment be reused
        // on the next break.
        transform.position = originPos;
        transform.rotation = Quaternion.Euler(originEulers);

        if (rig != null)
            Object.Destroy(rig);
    }

    private void FixedUpdate()
    {
        // Until the physics step that follows, the new body has not moved yet.
        simulated = true;
    }

    private void Update()
    {
        if (rig != null && simulated)
        {
            if (rig.velocity.magnitude < 0.01f)
            {
                Object.Destroy(rig);
                StopAllCoroutines();
                // Ten plus a random value from -10 to 10 divided by 3 gives about 6.7 to 13.3
                // seconds.
                StartCoroutine(LifeTimeCoroutine(LIFETIME + Random.Range(-10, LIFETIME)/3));
                rig = null;
            }
        }
    }

    private IEnumerator LifeTimeCoroutine(float lifetime)
    {
        yield return new WaitForSeconds(lifetime);
        gameObject.SetActive(false);
    }
}
