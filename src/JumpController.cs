/*
 * Mirrors a pressed button into the motor's jump input and its own pressed flag.
 */
using UnityEngine;

public class JumpController : MonoBehaviour
{
	public CharacterMotor motor;
	public bool pressed = false;
	
	
	void OnPress(bool pressed)
	{
		motor.inputJump=pressed;
		this.pressed = pressed;
		
	}
}
