/*
 * Mirrors a camera's image horizontally and shows it only while the parent car can be controlled;
 * setup runs on the first Update.
 */
using UnityEngine;

/// <summary>
/// Real time mirror sample.
/// </summary>
[AddComponentMenu("BoneCracker Games/Realistic Car Controller/Misc/Mirror")]
public class RCC_Mirror : MonoBehaviour {

    Camera cam;
    RCC_CarControllerV3 carController;

    void InvertCamera() {

        cam = GetComponent<Camera>();

        cam.ResetWorldToCameraMatrix();
        cam.ResetProjectionMatrix();
        // Scaling x by -1 flips the image and reverses triangle winding, so culling is inverted
        // around each render.
        cam.projectionMatrix *= Matrix4x4.Scale(new Vector3(-1, 1, 1));

        carController = GetComponentInParent<RCC_CarControllerV3>();

    }

    void OnPreRender() {

        GL.invertCulling = true;

    }

    void OnPostRender() {

        GL.invertCulling = false;

    }

    void Update() {

        if (!cam) {

            InvertCamera();
            return;

        }

        cam.enabled = carController.canControl;

    }

}
