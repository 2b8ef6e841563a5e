// Stand-in for the UFPS camera springs (vp_Spring): a damped spring per axis that drives a transform's position or rotation.
using UnityEngine;

public class vp_Spring
{
    public enum TransformType
    {
        Position,
        PositionAdditive,
        RotationAdditive,
    }

    public Vector3 State = Vector3.zero;
    public Vector3 Velocity = Vector3.zero;
    public Vector3 RestState = Vector3.zero;
    public Vector3 Stiffness = new Vector3(0.5f, 0.5f, 0.5f);
    public Vector3 Damping = new Vector3(0.75f, 0.75f, 0.75f);

    // Speeds below this count as still, so a spring at rest stops moving.
    public float MinVelocity = 0.0000001f;

    Transform mTransform;
    TransformType mType;
    Vector3 mApplied = Vector3.zero;

    public vp_Spring(Transform transform, TransformType type)
    {
        mTransform = transform;
        mType = type;
    }

    // One step (call it in FixedUpdate): the spring pulls the state toward rest, damping slows it,
    // then the state goes onto the transform: as its local position (Position), or added to its
    // local position or rotation (the additive kinds, which replace what they added last step).
    public void FixedUpdate()
    {
        Velocity += Vector3.Scale(RestState - State, Stiffness);
        Velocity = Vector3.Scale(Velocity, Damping);
        if (Velocity.sqrMagnitude < MinVelocity * MinVelocity)
        {
            Velocity = Vector3.zero;
        }
        State += Velocity;
        switch (mType)
        {
            case TransformType.Position:
                mTransform.localPosition = State;
                break;
            case TransformType.PositionAdditive:
                mTransform.localPosition += State - mApplied;
                break;
            case TransformType.RotationAdditive:
                mTransform.localEulerAngles += State - mApplied;
                break;
        }
        mApplied = State;
    }

    public void AddForce(Vector3 force)
    {
        Velocity += force;
    }

    public void AddForce(float x, float y, float z)
    {
        AddForce(new Vector3(x, y, z));
    }
}
