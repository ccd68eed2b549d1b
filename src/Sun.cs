/*
 * Day and night: turns the sun around its x axis over dayLength seconds and dims its light as it
 * sinks. Update is public so a caller can apply a pose it set and then disable the sun.
 */
using UnityEngine;

public class Sun : MonoBehaviour
{
    public float dayLength = 600f;

    Light sunLight;

    void Awake()
    {
        sunLight = GetComponent<Light>();
    }

    public void Update()
    {
        transform.Rotate(new Vector3(360f * Time.deltaTime / dayLength, 0f, 0f));
        if (sunLight)
        {
            sunLight.intensity = Mathf.Clamp01(-transform.forward.y);
        }
    }
}
