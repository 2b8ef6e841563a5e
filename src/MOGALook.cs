using UnityEngine;

/// <summary>
/// Looking with the MOGA controller's right stick; MOGACheck enables it while a controller is
/// connected. speed is degrees per second at full tilt.
/// </summary>
[AddComponentMenu("Camera-Control/MOGA Look")]
public class MOGALook : InputLook
{
    public MogaManager moga;
    public float speed = 120f;
    const float deadZone = 0.1f;

    protected override Vector2 GetDelta(out bool update, out float deltaTime)
    {
        Vector2 stick = new Vector2(moga.GetAxis(MogaManager.Axis.AXIS_Z), -moga.GetAxis(MogaManager.Axis.AXIS_RZ));
        if (stick.sqrMagnitude < deadZone * deadZone)
        {
            update = false;
            deltaTime = 0f;
            return Vector2.zero;
        }
        update = true;
        deltaTime = Time.deltaTime;
        return stick * speed * Time.deltaTime;
    }

    public void Update()
    {
        UpdateInput();
    }
}
