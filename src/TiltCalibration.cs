/*
 * Moves this object around its local origin to show the current tilt. The tilt comes from device
 * acceleration or, on desktop and web players, from the mouse position. Each physics step
 * subtracts the control's calibration offset, scales by its sensitivity, caps the length at one
 * and maps the result to a position of up to 100 units.
 */
using UnityEngine;

public class TiltCalibration : MonoBehaviour
{
    public TouchControl control;

    Vector3 GetCurrentAcceleration ()
    {

        if (Application.platform == RuntimePlatform.FlashPlayer || Application.platform == RuntimePlatform.LinuxPlayer || 
            Application.platform == RuntimePlatform.NaCl || Application.platform == RuntimePlatform.OSXEditor ||
            Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXWebPlayer || 
            Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer || 
            Application.platform == RuntimePlatform.WindowsWebPlayer)
        {
            var mouse = Input.mousePosition;
            // Mouse fallback: x becomes the fraction of screen height and y becomes one minus the
            // fraction of width, so the screen centre gives (0.5, 0.5).
            return new Vector3(mouse.y / Screen.height, 1.0f-mouse.x / Screen.width);
        }

        return Input.acceleration;
    }

	void FixedUpdate ()
	{

        Vector3 acceleration = (GetCurrentAcceleration() - control.tilt.calibrate) * control.tilt.sensitivity;

		//Ensure we dont have any z values
		acceleration.z = 0;
		
		//Make sure it doesn't go faster diagonally
		if (acceleration.sqrMagnitude > 1) 
		{
			// Example: (0.6, 0.8) has squared length 1 and is kept, while (1.2, 0.9) has length
			// 1.5 and becomes (0.8, 0.6).
			acceleration.Normalize();
		}  

	    // Acceleration y drives local x with its sign flipped and x drives local y, each within
	    // -100 to 100, while the current z is kept.
	    Vector3 result =  new Vector3(-acceleration.y*100, acceleration.x*100,  transform.localPosition.z);

        transform.localPosition = result;
	}
}
