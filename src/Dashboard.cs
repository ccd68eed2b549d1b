/*
 * Drives RPM and speed gauges from the parent RCC car controller each LateUpdate, only while the
 * car can be controlled; each needle and text is optional.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dashboard : MonoBehaviour 
{
    public Controller rpm = new Controller();
    public Controller speed = new Controller();

    RCC_CarControllerV3 car;

    [System.Serializable]
    public class Controller 
    {
        public Transform transform;
        public float maxAngle = 100;
        [Space]
        public float minAngle;
        [Space]
        public Text text;
    }


    void Awake()
    {
		car = GetComponentInParent<RCC_CarControllerV3>();
    }

    void LateUpdate()
    {
        if(!car.canControl) {
            return;
        }

        if(rpm.transform) {
            // The needle follows the fraction of the maximum: 3500 of 7000 RPM with angles 0 to
            // 100 gives 50 degrees about Z. Lerp clamps, so over-revving stops at maxAngle.
            rpm.transform.localRotation = Quaternion.Euler(0, 0, Mathf.Lerp(rpm.minAngle, rpm.maxAngle, car.engineRPM / car.maxEngineRPM));
        }
        if(rpm.text) {
            rpm.text.text = ((int)car.engineRPM).ToString();
        }

        if(speed.transform) {
            speed.transform.localRotation = Quaternion.Euler(0, 0, Mathf.Lerp(speed.minAngle, speed.maxAngle, car.speed / car.maxspeed));
        }
        if(speed.text) {
            speed.text.text = ((int)car.speed).ToString();
        }
    }
}
