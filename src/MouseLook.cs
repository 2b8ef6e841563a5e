/*
 * Feeds mouse axis motion to the shared look logic each frame, but only while the cursor is
 * locked, and disables itself on iPhone and Android.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : InputLook
{
	protected override Vector2 GetDelta(out bool update, out float deltaTime)
	{
		if(!Screen.lockCursor)
		{
			update = false;
			deltaTime = 0f;
			return Vector2.zero;
		}
		
		update = true;
		
		deltaTime = Time.deltaTime;
		
		return new Vector2(Input.GetAxis("Mouse X"),Input.GetAxis("Mouse Y"));
	}
	
	// Update is called once per frame
	public void Update ()
	{
		UpdateInput();
	}
	
	public void OnEnable()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			enabled = false;
		}
	}
}
