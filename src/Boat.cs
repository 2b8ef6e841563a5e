/*
 * Makes the player ride along with this boat while the component is enabled. OnEnable turns off
 * the player's own CharacterMotor, applies a camera offset and moves the boat to the player;
 * OnDisable undoes both. Each LateUpdate places the player at the boat's position, raised by
 * offset and optionally smoothed. Once turning input has stopped for smoothRotationDelay seconds
 * and the boat motor is moving, the player's rotation eases toward the boat's.
 */
using Behave.Runtime;
using UnityEngine;

public class Boat : MonoBehaviour
{
    /// <summary>
    /// Approximate time SmoothDamp takes to reach its target; the same value is used on all three
    /// axes.
    /// </summary>
    const float SMOOTH_TIME = 0.1f;

    public float smoothRotationDelay = 2f;
    public Transform player;
    public CameraEffect camera;
    public TouchLook look;
    public TouchControl control;
    public CharacterMotor boatMotor;

    private CharacterMotor motor;

    public bool useSmoothing;
    public float offset;
    public Vector3 cameraoffset;

    public bool smoothRotation;
    public float smoothRotationSpeed;
    /// <summary>
    /// Countdown in seconds since turning input last stopped; LateUpdate clamps it at exactly 0 so
    /// the equality test there can pass.
    /// </summary>
    private float time;

    Transform t;
    /// <summary>
    /// Per-axis velocity that SmoothDamp updates through ref and carries from frame to frame.
    /// </summary>
    Vector3 velocity;

    private void Awake()
    {
        velocity = new Vector3(0.5f, 0.5f, 0.5f);

        if (player == null)
        {
            player = GameObject.FindGameObjectWithTag("Player").transform;
        }

        motor = player.GetComponent<CharacterMotor>();
        boatMotor.soundReciever = GameObject.FindWithTag("Player");
        control = player.GetComponent<TouchControl>();
        look = Camera.mainCamera.GetComponent<TouchLook>();
        camera = Camera.mainCamera.GetComponent<CameraEffect>();

        t = transform;
    }

    void OnEnable()
    {
        // The player's motor is switched off so that LateUpdate alone sets the player's position
        // while boating.
        motor.enabled = false;
        camera.PositionOffset = cameraoffset;
        camera.RefreshSettings();

        // The boat starts where the player stands, so the first LateUpdate doesn't pull the player
        // across the scene.
        transform.position = player.position;
        transform.rotation = player.rotation;
    }

    void OnDisable()
    {
        if (motor != null)
        {
            motor.enabled = true;
        }

        if (camera != null)
        {
            camera.PositionOffset = Vector3.zero;
            camera.RefreshSettings();
        }
    }

    private void LateUpdate()
    {
        Vector3 targetPosition = Vector3.zero;

        if (useSmoothing)
        {
            targetPosition.x = Mathf.SmoothDamp(player.position.x, t.position.x, ref velocity.x, SMOOTH_TIME);
            targetPosition.y = Mathf.SmoothDamp(player.position.y, t.position.y + offset, ref velocity.y, SMOOTH_TIME);
            targetPosition.z = Mathf.SmoothDamp(player.position.z, t.position.z, ref velocity.z, SMOOTH_TIME);
        }
        else
        {
            targetPosition.x = t.position.x;
            targetPosition.y = t.position.y + offset;
            targetPosition.z = t.position.z;
        }

        // Slerp clamps its factor to 0..1, and Time.time is above 1 after the first second, so
        // from then on the player is placed exactly at targetPosition.
        player.transform.position = Vector3.Slerp(player.transform.position, targetPosition, Time.time);

        if (look.turning || control.joystickRotation.turning)
        {
            // Any turning resets the delay. With smoothRotationDelay 2 at 60 fps, about 120 idle
            // frames pass before the timer reaches 0.
            time = smoothRotationDelay;
        }
        else if (!look.turning || !control.joystickRotation.turning)
        {
            time -= Time.deltaTime;

            if (time <= 0f)
            {
                time = 0f;
            }
        }

        if (smoothRotation && time == 0f)
        {
            // A squared magnitude of at least 0.1 means a direction length of about 0.316 or more.
            if (boatMotor.GetDirection().sqrMagnitude >= 0.1)
            {
                player.transform.rotation = Quaternion.Slerp(player.transform.rotation, t.rotation, Time.deltaTime * smoothRotationSpeed);
            }
        }
    }
}
