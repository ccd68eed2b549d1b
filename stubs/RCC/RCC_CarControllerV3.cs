// Stand-in for Realistic Car Controller's RCC_CarControllerV3 (plain state; a kinematic speed model instead of vehicle physics).
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public enum IndicatorsOn
    {
        Off,
        Right,
        Left,
        All
    }

    public delegate void IndicatorsChangedDelegate(IndicatorsOn indicators);

    public event IndicatorsChangedDelegate onIndicatorsChanged;

    public RCC_WheelCollider FrontLeftWheelCollider;
    public RCC_WheelCollider FrontRightWheelCollider;
    public RCC_WheelCollider RearLeftWheelCollider;
    public RCC_WheelCollider RearRightWheelCollider;

    public Transform FrontLeftWheelTransform;
    public Transform FrontRightWheelTransform;
    public Transform RearLeftWheelTransform;
    public Transform RearRightWheelTransform;

    public bool canControl;
    public bool engineRunning = true;

    public float engineTorque = 1500f;
    public float brakeTorque = 2000f;
    public float maxspeed = 200f;
    public float engineRPM;
    public float maxEngineRPM = 7000f;
    public float speed;
    public int direction = 1;

    public float antiRollFrontHorizontal = 5000f;
    public float antiRollRearHorizontal = 5000f;
    public float antiRollVertical;

    public float gasInput;
    public float brakeInput;
    public float handbrakeInput;
    public float _gasInput;
    public float _brakeInput;

    public bool lowBeamHeadLightsOn;
    public bool highBeamHeadLightsOn;
    public float indicatorTimer;

    public bool useDamage = true;
    public bool repairNow;
    public bool repaired = true;
    public float DamageValue;

    IndicatorsOn indicators;
    float acceleration;
    Rigidbody rigid;

    public IndicatorsOn indicatorsOn
    {
        get { return indicators; }
        set
        {
            if (indicators == value)
                return;
            indicators = value;
            if (onIndicatorsChanged != null)
                onIndicatorsChanged(value);
        }
    }

    void Awake()
    {
        rigid = GetComponent<Rigidbody>();
        TorqueCurve();
    }

    public void StartEngine()
    {
        engineRunning = true;
    }

    public void KillEngine()
    {
        engineRunning = false;
    }

    /// <summary>
    /// Only sets the speed rate; RCC builds an engine torque curve here.
    /// </summary>
    public void TorqueCurve()
    {
        acceleration = engineTorque / 100f;
    }

    /// <summary>
    /// Only clears the damage values; RCC also restores deformed meshes and parts.
    /// </summary>
    public void Damage()
    {
        if (!repairNow)
            return;
        repairNow = false;
        repaired = true;
        DamageValue = 0f;
    }

    void Update()
    {
        if (indicators != IndicatorsOn.Off)
            indicatorTimer += Time.deltaTime;
    }

    void FixedUpdate()
    {
        float dt = Time.fixedDeltaTime;
        bool physical = rigid && !rigid.isKinematic;
        if (physical)
            speed = rigid.velocity.magnitude * 3.6f;

        _gasInput = canControl && engineRunning ? Mathf.Clamp01(gasInput) : 0f;
        _brakeInput = Mathf.Clamp01(brakeInput);

        if (speed < 1f && RCC_Settings.Instance.autoReverse)
        {
            if (_brakeInput > .5f && _gasInput < .1f)
                direction = -1;
            else if (_gasInput > .1f)
                direction = 1;
        }

        float push = direction == 1 ? _gasInput : (engineRunning && canControl ? _brakeInput : 0f);
        float pull = direction == 1 ? _brakeInput : _gasInput;
        // Speed in km/h changes at a fixed rate instead of through wheel torque. Full gas at the
        // default torque gives 15 - 2 = 13 km/h per second, and full brake takes off 2000 / 50 =
        // 40.
        speed += (push * acceleration - pull * brakeTorque / 50f - Mathf.Clamp01(handbrakeInput) * 100f - 2f) * dt;
        speed = Mathf.Clamp(speed, 0f, direction == 1 ? maxspeed : maxspeed / 4f);

        engineRPM = engineRunning ? Mathf.Lerp(800f, maxEngineRPM, speed / maxspeed) : 0f;

        Vector3 velocity = transform.forward * (direction * speed / 3.6f);
        if (physical)
            rigid.velocity = velocity;
        else
            transform.position += velocity * dt;
    }

    void OnCollisionEnter(Collision collision)
    {
        float hit = collision.impulse.magnitude / (rigid ? rigid.mass : 1f);
        if (!useDamage || hit < 1f)
            return;
        DamageValue += hit / 10f;
        repaired = false;
    }
}
