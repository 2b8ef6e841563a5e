using UnityEngine;

[AddComponentMenu("Character/FPS Input Controller")]
[RequireComponent(typeof(CharacterMotor))]
public class FPSInputController : MonoBehaviour
{
	public CharacterMotor motor;
	public Transform playerCamera;
	public Inventory inventory;
	public JumpController jumpButton;

	private void Awake()
	{
		motor = GetComponent<CharacterMotor>();
		
		if (playerCamera == null)
		{
			playerCamera = Camera.mainCamera.transform;
		}
		
		Screen.lockCursor = true;
	}

	private void Update()
	{
		// Keyboard and joystick axes give the base direction; the gamepad D-pad below can override
		// them.
		Vector3 directionVector = new Vector3(Input.GetAxis("Horizontal"), 0.0f, Input.GetAxis("Vertical"));
		
		// The D-pad is read only for controller version 1 while no inventory window is open. Left
		// wins over right and up wins over down when both are held.
		if(MogaManager.isMogaConnected && !inventory.isWindowOpen())
		{
			MogaManager mogaControlller = MogaManager.getInstance();
			
			if(mogaControlller.version == 1)
			{
				if(mogaControlller.GetButton (MogaKeyCode.DPAD_LEFT, false))
				{
					directionVector.x = -1;
				}
				else if(mogaControlller.GetButton (MogaKeyCode.DPAD_RIGHT, false))
				{
					directionVector.x = 1;
				}
				
				if(mogaControlller.GetButton (MogaKeyCode.DPAD_UP, false))
				{
					directionVector.z = 1;
				}
				else if(mogaControlller.GetButton (MogaKeyCode.DPAD_DOWN, false))
				{
					directionVector.z = -1;
				}
			}
		}
		
		// With the cursor unlocked, no multitouch and a window open, movement is zeroed and the
		// jump input is left as it was this frame.
		if (!Screen.lockCursor && ! Input.multiTouchEnabled && inventory.isWindowOpen())
		{
			motor.SetInputMoveDirection("Keyboard",Vector3.zero);
			return;
		}
		
		// The zero check keeps the division below from dividing by zero. A half-tilted stick of
		// length 0.5 ends as length 0.25, and a diagonal (1,0,1) of length 1.41 is capped to 1.
		if (directionVector != Vector3.zero)
		{
			// Get the length of the directon vector and then normalize it
			// Dividing by the length is cheaper than normalizing when we already have the length anyway
			float directionLength = directionVector.magnitude;
			directionVector = directionVector / directionLength;
			
			// Make sure the length is no bigger than 1
			directionLength = Mathf.Min(1, directionLength);
			
			// Make the input vector more sensitive towards the extremes and less sensitive in the middle
			// This makes it easier to control slow speeds when using analog sticks
			directionLength = directionLength * directionLength;
			
			// Multiply the normalized direction vector by the modified length
		
			directionVector = directionVector * directionLength;
		}
		
		// Apply the direction to the CharacterMotor
	
		motor.SetInputMoveDirection("Keyboard",playerCamera.rotation * directionVector);
			
		
		// jumpButton is optional; without it only the "Jump" button counts.
		motor.SetInputJump(Input.GetButton("Jump") || (jumpButton != null && jumpButton.pressed));
	}
}
