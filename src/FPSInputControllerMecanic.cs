/*
 * Turns vertical input into forward or backward movement and horizontal input into turning around
 * the vertical axis. Each frame it passes the move, rotated by the new heading, to the character
 * motor.
 */
using UnityEngine;

[AddComponentMenu("Character/FPS Input Controller")]
[RequireComponent(typeof(CharacterMotor))]
public class FPSInputControllerMecanic : MonoBehaviour
{
	private CharacterMotor motor;
	public Camera playerCamera;
	
	private Vector3 directionVector;
	private Vector3 rotationVector;
	
	public JumpController jumpButton;
	
	
	
	public float rotationSpeed = 50.0f; 

	private void Awake()
	{
		motor = GetComponent<CharacterMotor>();
		
		if (playerCamera == null)
		{
			playerCamera = Camera.mainCamera;
		}
		
		Screen.lockCursor = true;
	}

	private void Update()
	{
		directionVector = new Vector3(0, 0, Input.GetAxis("Vertical"));
	    rotationVector.y = Input.GetAxis("Horizontal") * rotationSpeed; 

		if (directionVector != Vector3.zero)
		{
			float directionLength = directionVector.magnitude;
			directionVector = directionVector / directionLength;
			
			directionLength = Mathf.Min(1, directionLength);

			// Squaring slows small stick deflections: an input of 0.5 moves at 0.25.
			directionLength = directionLength * directionLength;

			directionVector = directionVector * directionLength;
		}
		
		// Scaling by frame time makes rotationSpeed a rate in degrees per second at full input.
		rotationVector *= Time.deltaTime;
		transform.Rotate(0, rotationVector.y, 0);
		
		motor.SetInputMoveDirection("Keyboard",transform.rotation * directionVector);
	}
}
