/*
 * Moves the object along its own forward and right axes from the input axes, at Speed units per
 * second, doubled while Left Shift is held.
 */
using UnityEngine;

public class FreeCamera : MonoBehaviour
{
    public float Speed = 10.0f;

    void Start()
    {
     
    }

    void Update()
    {
        float FastMode = 1.0f;
        if (Input.GetKey(KeyCode.LeftShift))
        {
            FastMode = 2.0f;
        }
        transform.position += (transform.forward * Input.GetAxis("Vertical") + transform.right * Input.GetAxis("Horizontal")) * Speed * FastMode * Time.deltaTime;
    }
}
