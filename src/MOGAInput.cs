using UnityEngine;

/// <summary>
/// Each frame this feeds the MOGA left stick and A button into the CharacterMotor, with movement
/// relative to the camera.
/// </summary>
public class MOGAInput : MonoBehaviour
{
    public CharacterMotor motor;
    public Transform playerCamera;
    public MogaManager moga;
    public Inventory inventory;

    // Use this for initialization
    void Awake()
    {
        if (motor == null)
        {
            motor = GetComponent<CharacterMotor>();
        }
        if (playerCamera == null)
        {
            // The main camera is only a fallback for when no camera is assigned in the inspector.
            playerCamera = Camera.mainCamera.transform;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Get the input vector from moga
        Vector3 directionVector = new Vector3(moga.GetAxis(MogaManager.Axis.AXIS_X), 0, -moga.GetAxis(MogaManager.Axis.AXIS_Y));

        // Stick Y is negated above, so pushing up gives +Z, which is forward. The zero check keeps
        // the division below from using a zero length.
        if (directionVector != Vector3.zero)
        {
            // Get the length of the directon vector and then normalize it
            // Dividing by the length is cheaper than normalizing when we already have the length anyway
            float directionLength = directionVector.magnitude;
            // Example: a stick held at half tilt gives length 0.5, which becomes 0.25 after
            // squaring. Full tilt stays at 1.
            directionVector = directionVector / directionLength;

            // Make sure the length is no bigger than 1
            directionLength = Mathf.Min(1, directionLength);

            // Make the input vector more sensitive towards the extremes and less sensitive in the middle
            // This makes it easier to control slow speeds when using analog sticks
            // It also makes it easier to move diagonally at slow speeds
            directionLength = directionLength * directionLength;

            // Multiply the normalized direction vector by the modified length
            directionVector = directionVector * directionLength;
        }

        // Apply the direction to the CharacterMotor
        motor.SetInputMoveDirection("Moga", playerCamera.rotation * directionVector);
        // Sent every frame, so jump stays held for as long as A is down.
        motor.SetInputJump(moga.GetButton(KeyEvent.KEYCODE_BUTTON_A));
    }
}
