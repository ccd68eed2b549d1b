/*
 * Day and night: turns the sun around its x axis over dayLength seconds. Update is public so a
 * caller can apply a pose it set and then disable the sun.
 */
using UnityEngine;

public class Sun : MonoBehaviour
{
    public float dayLength = 600f;

    public void Update()
    {
        transform.Rotate(new Vector3(360f * Time.deltaTime / dayLength, 0f, 0f));
    }
}
