/*
 * Reports no look input, so each fixed step runs the shared look logic with a zero delta.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Touch Look")]
public class XPlayLook : InputLook
{
	protected override Vector2 GetDelta(out bool update, out float deltaTime)
	{
		deltaTime =0;
		update = false;
		
		return Vector2.zero;

	}
	
	public void FixedUpdate()
	{
		UpdateInput();
	}
	
}
