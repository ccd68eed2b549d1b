/*
 * Walks the whole hierarchy under this object once at Start, enabling projection on every
 * CharacterJoint and scaling every Rigidbody mass by massMultiplier. For example, a mass of 2
 * becomes 12 with the default of 6.
 */
using UnityEngine;

namespace TalleTra.LowPolyPoliceOfficersPack
{
    public class RagdollConfigurator : MonoBehaviour
    {
        public float massMultiplier = 6f;
        void Start()
        {
            ChangeAllChildJoints(transform);
        }

        /// <summary>
        /// Each call multiplies the masses again, so a second call on the same bones gives 36 times
        /// the original mass.
        /// </summary>
        public void ChangeAllChildJoints(Transform src)
        {
            if (Object.Equals(src.GetComponent<CharacterJoint>(), null) == false)
            {
                src.GetComponent<CharacterJoint>().enableProjection = true;
            }

            if (Object.Equals(src.GetComponent<Rigidbody>(), null) == false)
            {
                src.GetComponent<Rigidbody>().mass = massMultiplier * src.GetComponent<Rigidbody>().mass;
            }

            foreach (Transform child in src)
            {
                ChangeAllChildJoints(child);
            }
        }
    }
}
