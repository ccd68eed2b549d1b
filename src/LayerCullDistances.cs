using UnityEngine;
using System;
using System.Collections.Generic;

/**
 * This is a script that can be attached on a camera to make different layers of
 * objects render at different distances. This is used for special effects or most
 * notbaly it's used for the SeaSun effect where fish in the background disapear
 * and the other objects (UI and foreground) are unaffected.
 */
[RequireComponent(typeof(Camera))]
public class LayerCullDistances : MonoBehaviour
{
    [Serializable]
    public class LayerDistance
    {
        public LayerDistance()
        {
        }
        [HideInInspector]
        public string name = "name";
        public LayerMask mask = 0;
        public int distance = 500;
    }

    public List<LayerDistance> layerDistances = new List<LayerDistance>();

    private Camera cam = null;

    /*
	 * Connections listeners
	 */
    void OnEnable()
    {
        cam = GetComponent<Camera>();
        UpdateCamera();
        GlobalEvents.onQualityLevelChanged += GlobalEvents_onQualityLevelChanged;
    }

    /*
	 * Disconnect listeners
	 */
    void OnDisable()
    {
        GlobalEvents.onQualityLevelChanged -= GlobalEvents_onQualityLevelChanged;
    }

    /*
	 * If the quality changes update the camera so the distances reflect the changes
	 * in the global quality settings
	 */
    void GlobalEvents_onQualityLevelChanged(int arg)
    {
        UpdateCamera();
    }

    /*
	 * Set the camera distances based on the distance map
	 */
    void UpdateCamera()
    {
        int layerCount = cam.layerCullDistances.Length;
        float[] distances = cam.layerCullDistances;

        foreach (var ld in layerDistances)
        {
            for (int i = 0; i < layerCount; i++)
            {
                if (ld.mask == (ld.mask | (1 << i)))
                {
                    distances[i] = ld.distance * QualitySettings.lodBias;
                }
            }
        }
        cam.layerCullDistances = distances;
    }
}
