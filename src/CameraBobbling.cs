/*
 * Moves the camera's local position in two ways. Update applies a simple sine head bob by writing
 * localPosition x and y directly. FixedUpdate drives three vp_Spring objects with landing impacts,
 * step bob and random shake, then advances the springs. Start must run first, because it creates
 * those springs and sets the starting local position. motor must be assigned, since both update
 * loops read it.
 */
using UnityEngine;

public class CameraBobbling : MonoBehaviour
{
    public bool headBobEnabled = true;
    public Vector3 initialLocalPos;
    public Vector2 headBobDistance = new Vector2(0.2f, 0.3f);
    public float headBobSpeed = 5f;
    public float swimmHeadBobSpeed = 1f;
    private Transform t;
    /// <summary>
    /// Weight of either 0 or 1 that switches the head bob fully on or fully off.
    /// </summary>
    private float percentage = 0;

    void Awake()
    {
        t = transform;
    }

    void Update()
    {
        if(headBobEnabled)
        {
            // && binds tighter than ||, so swimming turns the bob on even when the player is not
            // grounded or moving.
            if (motor.GetDirection().sqrMagnitude > 0.1 && motor.grounded || motor.swimming.swimming)
            {
                percentage = 1;
            }
 
            else
            {
                percentage = 0;
            }

            float speed = headBobSpeed;

            if (motor.swimming.swimming)
            {
                speed = swimmHeadBobSpeed;
            }

            //x
            float value = (initialLocalPos.x + headBobDistance.x * Mathf.Sin(Time.time * speed + Mathf.PI/2));
            // Linear blend between rest and bobbed position. With percentage 0 the result is
            // exactly initialLocalPos.x.
            float x = initialLocalPos.x * (1 - percentage) + value * percentage;

            //y
            value = (initialLocalPos.y + headBobDistance.y * Mathf.Sin(Time.time * 2 * speed));
            float y = initialLocalPos.y * (1 - percentage) + value * percentage;

            t.localPosition = new Vector3(x, y, t.localPosition.z);
        }
    }

    public Vector3 m_LocalPosition = new Vector3(0.0f, 0.75f, 0.10f);
    public Vector3 PositionOffset = new Vector3(0.0f, 0.0f, 0.0f);
    public float PositionGroundLimit = -1.0f;
    public float PositionSpringStiffness = 0.01f;
    public float PositionSpringDamping = 0.25f;
    public float PositionSpring2Stiffness = 0.95f;
    public float PositionSpring2Damping = 0.25f;
    public float PositionKneeling = 0.025f;
    public Vector2 RotationPitchLimit = new Vector2(-90.0f, 90.0f);
    public Vector2 RotationYawLimit = new Vector2(-360.0f, 360.0f);
    public float RotationSpringStiffness = 0.01f;
    public float RotationSpringDamping = 0.25f;
    public float RotationKneeling = 0.025f;
    public float RotationStrafeRoll = 0.01f;
    public Vector3 ShakeAmplitude = new Vector3(10.0f, 10.0f, 0.0f);
    /// <summary>
    /// Shake offset from the previous step, kept so it can be subtracted before the next one is
    /// added.
    /// </summary>
    private Vector3 m_Shake = Vector3.zero;
    public float ShakeSpeed;
    public Vector4 BobRate = new Vector4(0.0f, 0.0f, 0.0f, 0.0f);
    public Vector4 BobAmplitude = new Vector4(0.0f, 0.0f, 0.0f, 0.0f);
    public float BobMaxInputVelocity = 1000.0f;
    public float BobStepThreshold = 10.0f;

    public CharacterMotor motor;
    public delegate void BobStepDelegate();
    public BobStepDelegate BobStepCallback = null;
    public vp_Spring m_PositionSpring;
    public vp_Spring m_PositionSpring2;
    private float m_Pitch;
    private float m_Yaw;
    private vp_Spring m_RotationSpring;
    /// <summary>
    /// Most negative vertical velocity seen since the last landing.
    /// </summary>
    public float m_HighestFallSpeed;
    public bool m_WasGroundedLastFrame;
    private float m_LastUpBob;
    private bool m_BobWasElevating;

    private void Start()
    {
        transform.localPosition = m_LocalPosition;

        // The first spring settles toward PositionOffset. The second spring and the rotation
        // spring are additive and stack on top of it.
        m_PositionSpring = new vp_Spring(base.gameObject.transform, vp_Spring.TransformType.Position);
        m_PositionSpring.MinVelocity = 0.00001f;
        m_PositionSpring.RestState = PositionOffset;

        m_PositionSpring2 = new vp_Spring(base.gameObject.transform, vp_Spring.TransformType.PositionAdditive);
        m_PositionSpring2.MinVelocity = 0.00001f;

        m_RotationSpring = new vp_Spring(base.gameObject.transform, vp_Spring.TransformType.RotationAdditive);
        m_RotationSpring.MinVelocity = 0.00001f;
    }

    private void FixedUpdate()
    {
        FallingImpact();

        if (motor.grounded)
        {
            // DoBob receives the squared speed, so a velocity of 3 units/s becomes 9.
            DoBob(motor.movement.velocity.sqrMagnitude);
        }
        else
        {
            // An airborne input of 0 makes every bob force 0. Because 0 is below BobStepThreshold,
            // no step callback fires either.
            DoBob(0);
        }

        m_PositionSpring.FixedUpdate();
        m_PositionSpring2.FixedUpdate();
        m_RotationSpring.FixedUpdate();

        UpdateShakes();
    }

    private void FallingImpact()
    {
        if (motor.movement.velocity.y < m_HighestFallSpeed)
        {
            m_HighestFallSpeed = motor.movement.velocity.y;
        }

        // Detects the first grounded step after being airborne.
        if (motor.grounded && !m_WasGroundedLastFrame)
        {
            // The factor smoothDeltaTime*60 is about 1 at 60 fps. Example: impact 10 gives a
            // position value of 0.25, which SmoothStep turns into 0.156. The rotation value is
            // smoothed twice, 0.25 → 0.156 → 0.066, for a roll force of ±0.13.
            ApplyFallImpact(Mathf.Abs(m_HighestFallSpeed * (Time.smoothDeltaTime * 60)));
            m_HighestFallSpeed = 0.0f;
        }

        m_WasGroundedLastFrame = motor.grounded;
    }

    public void ApplyFallImpact(float impact)
    {
        float positionKneeling = impact * PositionKneeling;
        float rotationKneeling = impact * RotationKneeling;
        positionKneeling = Mathf.SmoothStep(0, 1, positionKneeling);
        positionKneeling = Mathf.Clamp01(positionKneeling);

        rotationKneeling = Mathf.SmoothStep(0, 1, rotationKneeling);
        rotationKneeling = Mathf.SmoothStep(0, 1, rotationKneeling);
        rotationKneeling = Mathf.Clamp01(rotationKneeling);

        if (m_PositionSpring != null)
            m_PositionSpring.AddForce(new Vector3(0.0f,
                -(positionKneeling), 0.0f));
        if (m_RotationSpring != null)
        {
            // A random sign makes the landing tilt go left or right.
            float roll = (UnityEngine.Random.value > 0.5f) ?
                rotationKneeling * 2 :
                -(rotationKneeling * 2);
            m_RotationSpring.AddForce(new Vector3(0.0f, 0.0f, roll));
        }
    }

    private void UpdateShakes()
    {
        // A ShakeSpeed of 0 disables shaking.
        if (ShakeSpeed != 0)
        {
            // remove old shake semi-permanently
            m_Yaw -= m_Shake.x;
            m_Pitch -= m_Shake.y;

            // grab a new random shake vector
            m_Shake = Vector3.Scale(vp_SmoothRandom.GetVector3Centered(ShakeSpeed), ShakeAmplitude);

            // apply new shake
            m_Yaw += m_Shake.x;
            m_Pitch += m_Shake.y;

            // add some directional kickback with the roll
            m_RotationSpring.AddForce(0f, 0f, m_Shake.z);
        }
    }

    public void DoStomp(float force)
    {
        // Stomps push the additive second spring downward and leave the base position spring
        // alone.
        AddForce2((new Vector3(0.0f, -1.0f, 0.0f)) * force);
    }

    private void DoBob(float speed)
    {
        // Either vector being all zero switches the spring bob off.
        if (BobAmplitude == Vector4.zero || BobRate == Vector4.zero)
            return;

        speed = Mathf.Min(speed, BobMaxInputVelocity); // cap max bob input velocity
        // Rounds to three decimals, so 9.87654 becomes 9.877.
        speed = Mathf.Round(speed * 1000.0f) / 1000.0f; // round the input velocity
        // The Y amplitude is negated and scaled by 0.0001. Example: speed 9 with BobAmplitude.y 10
        // gives -0.009 as the peak vertical force.
        float speedH = speed * (BobAmplitude.y * -0.0001f); // convert Y amp to working range
        float upBob = Mathf.Cos(Time.time * (BobRate.y * 10f)) * speedH; // vertical
        float speedA = speed * (BobAmplitude.x * 0.0001f); // convert X amp
        float sideBob = Mathf.Cos(Time.time * (BobRate.x * 10)) * speedA; // horizontal
        float speedPH = speed * (BobAmplitude.z * 0.0001f); // convert Z amp
        float pForward = Mathf.Cos(Time.time * (BobRate.z * 10)) * speedPH; // forward
        float speedRH = speed * (BobAmplitude.w * 0.0001f); // convert W amp
        float rollBob = Mathf.Cos(Time.time * (BobRate.w * 10)) * speedRH; // camera roll amp

        // update springs
        m_PositionSpring.AddForce(new Vector3(sideBob, upBob, pForward));
        m_RotationSpring.AddForce(new Vector3(0f, 0f, rollBob));

        DetectBobStep(speed, upBob);
    }

    private void DetectBobStep(float speed, float upBob)
    {
        if (BobStepCallback == null)
            return;
        // speed here is a squared velocity, so a threshold of 10 corresponds to about 3.16
        // units/s.
        if (speed < BobStepThreshold)
            return;

        // check for the point where the bob starts rising
        bool elevating = m_LastUpBob < upBob;
        m_LastUpBob = upBob;
        if (elevating && !m_BobWasElevating)
        {
            // execute step callback
            BobStepCallback.Invoke();
        }
        m_BobWasElevating = elevating;
    }

    /// <summary>
    /// The AddForce overloads push the base position spring, AddForce2 pushes the additive second
    /// spring, and AddRollForce pushes the rotation spring around z.
    /// </summary>
    public void AddForce(Vector3 force)
    {
        m_PositionSpring.AddForce(force);
    }

    public void AddForce(float x, float y, float z)
    {
        AddForce(new Vector3(x, y, z));
    }

    public void AddForce2(Vector3 force)
    {
        m_PositionSpring2.AddForce(force);
    }

    public void AddForce2(float x, float y, float z)
    {
        AddForce2(new Vector3(x, y, z));
    }

    public void AddRollForce(float force)
    {
        m_RotationSpring.AddForce(new Vector3(0.0f, 0.0f, force));
    }
}
