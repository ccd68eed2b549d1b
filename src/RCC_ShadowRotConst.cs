/*
 * Keeps a shadow pointing straight down and turned only with the vehicle's heading.
 */
using UnityEngine;

/// <summary>
/// Prevents shadow roll when the vehicle is tipped over.
/// </summary>
[AddComponentMenu("BoneCracker Games/Realistic Car Controller/Misc/Shadow Rotation Const")]
public class RCC_ShadowRotConst : MonoBehaviour {

    Transform root;

    void Start() {

        root = GetComponentInParent<RCC_CarControllerV3>().transform;

    }

    void Update() {

        // Only the vehicle's yaw is copied; its pitch and roll are ignored.
        transform.rotation = Quaternion.Euler(90f, root.eulerAngles.y, 0f);

    }

}
