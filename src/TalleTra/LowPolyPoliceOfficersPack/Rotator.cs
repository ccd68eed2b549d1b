/*
 * Spins the object each frame by rotationVector degrees per second about its local axes.
 */
using UnityEngine;

namespace TalleTra.LowPolyPoliceOfficersPack
{
    public class Rotator : MonoBehaviour
    {
        public Vector3 rotationVector = Vector3.zero;

        // Update is called once per frame
        void Update()
        {
            transform.Rotate(rotationVector * Time.deltaTime);
        }
    }
}
