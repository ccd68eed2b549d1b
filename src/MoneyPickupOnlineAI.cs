/*
 * Drives a bot car toward pickup items. Awake sets chase mode and starts the engine, and
 * UpdateTarget picks the first WorldPickupItem found by a widening sphere search. Update retargets
 * when the path is partial or the target is inactive. When the car comes within 2 units of its
 * target, it hides that item and retargets.
 */
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(RCC_AICarController))]
public class MoneyPickupOnlineAI : MonoBehaviour
{
    RCC_AICarController ai;

    void Awake()
    {
        ai = GetComponent<RCC_AICarController>();
        ai._AIType = RCC_AICarController.AIType.ChasePlayer;
        GetComponent<RCC_CarControllerV3>().StartEngine();
    }

    void OnEnable()
    {
        UpdateTarget();
    }

    void UpdateTarget()
    {
        float radius = 15f;
        Collider[] values = Physics.OverlapSphere(transform.position + transform.forward * radius, radius);
        WorldPickupItem item = null;
        ai.targetChase = null;

        while (item == null && radius < 1000f)
        { 
            foreach (Collider collider in values)
            {
                item = collider.GetComponent<WorldPickupItem>();

                if (item)
                {
					ai.targetChase = item.transform;
					return;
                }
            }

            radius += 10f;
            // The first sphere sits 15 units ahead with radius 15. Later searches centre on the
            // car with twice the radius: 50, 70, 90 and so on. The loop stops with no target once
            // radius passes 1000.
            values = Physics.OverlapSphere(transform.position, radius * 2f);
        }
    }

    void Update()
    {
        if (ai.targetChase != null)
        {
            if (ai.navigator.pathStatus == NavMeshPathStatus.PathPartial || !ai.targetChase.gameObject.activeSelf)
                UpdateTarget();

            if (ai.navigator.remainingDistance < 2f)
            {
                ai.targetChase.gameObject.SetActive(false);
                UpdateTarget();
            }
        }
    }
}
