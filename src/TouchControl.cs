using UnityEngine;

/// <summary>
/// Touch controls of the player: an on-screen stick moves it (camera-relative, like the keyboard),
/// and it turns by a second stick (joyRotation) or by tilting the device (tiltRotation) minus the
/// calibrated rest tilt. A stick is a widget; the finger's drag since it went down on that widget,
/// over radius pixels, is the stick's position.
/// </summary>
public class TouchControl : MonoBehaviour
{
    [System.Serializable]
    public class Joystick
    {
        public GameObject area;
        public float radius = 60f;
        public Vector2 position;
        public bool turning;
    }

    [System.Serializable]
    public class Tilt
    {
        public Vector3 calibrate;
        public float sensitivity = 1f;
    }

    public CharacterMotor motor;
    public Transform playerCamera;
    public Joystick joystickMove = new Joystick();
    public Joystick joystickRotation = new Joystick();
    public Tilt tilt = new Tilt();
    public bool tiltRotation;
    public bool joyRotation;
    public float rotationSpeed = 120f;

    void Start()
    {
        if (motor == null)
        {
            motor = GetComponent<CharacterMotor>();
        }
        if (playerCamera == null)
        {
            playerCamera = Camera.mainCamera.transform;
        }
    }

    void Update()
    {
        Read(joystickMove);
        Read(joystickRotation);

        Vector3 direction = new Vector3(joystickMove.position.x, 0f, joystickMove.position.y);
        motor.SetInputMoveDirection("Touch", playerCamera.rotation * direction);

        float turn = 0f;
        if (joyRotation && joystickRotation.turning)
        {
            turn = joystickRotation.position.x;
        }
        else if (tiltRotation)
        {
            turn = Mathf.Clamp((Input.acceleration.x - tilt.calibrate.x) * tilt.sensitivity, -1f, 1f);
        }
        transform.Rotate(0f, turn * rotationSpeed * Time.deltaTime, 0f);
    }

    void OnDisable()
    {
        joystickMove.position = joystickRotation.position = Vector2.zero;
        joystickMove.turning = joystickRotation.turning = false;
        if (motor != null)
        {
            motor.SetInputMoveDirection("Touch", Vector3.zero);
        }
    }

    // The calibrate control: the device's present tilt is taken as its rest.
    public void Calibrate()
    {
        tilt.calibrate = Input.acceleration;
    }

    // The first finger (or the mouse, id -1) held down on the stick's widget.
    void Read(Joystick stick)
    {
        stick.turning = false;
        stick.position = Vector2.zero;
        if (stick.area == null)
        {
            return;
        }
        for (int id = -1; id < 10; id++)
        {
            UICamera.MouseOrTouch touch = UICamera.TryGetTouch(id);
            if (touch != null && touch.pressed == stick.area)
            {
                stick.turning = true;
                stick.position = touch.totalDelta / stick.radius;
                if (stick.position.sqrMagnitude > 1f)
                {
                    stick.position = stick.position.normalized;
                }
                return;
            }
        }
    }
}
