/*
 * Turns touch drags into look deltas for the shared look logic, running after other updates and
 * only on iPhone and Android. It tracks each finger's last position. The first moving or
 * stationary finger whose press began on the UI fall-through target, a door or an NPC supplies
 * this frame's delta, scaled to a 160 dpi screen.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Touch Look")]
public class TouchLook : InputLook
{
	
	public const int DoorLayer = 29;
	public const int NPCLayer = 20;
	
	/// <summary>
	/// Last seen position per finger id, added when a touch starts and removed when it ends or is
	/// canceled.
	/// </summary>
	private System.Collections.Generic.Dictionary<int,Vector2> touchPos=new System.Collections.Generic.Dictionary<int,Vector2>();
	
	protected override Vector2 GetDelta(out bool update, out float deltaTime)
	{
		for(int i=0;i<Input.touchCount;i++)
		{
			Touch touch = Input.GetTouch(i);
			
			if(touch.phase == TouchPhase.Began)
			{
				touchPos[touch.fingerId]=touch.position;
			}
			else if(touch.phase == TouchPhase.Ended)
			{
				touchPos.Remove(touch.fingerId);
			}
			else if(touch.phase == TouchPhase.Canceled)
			{
				touchPos.Remove(touch.fingerId);
			}	
			
			UICamera.MouseOrTouch touchData = UICamera.TryGetTouch(touch.fingerId);
			if(touchData==null)
			{
				continue;
			}
			
			if(touchData.pressed==null)
			{
				continue;
			}
			
			if(touchData.pressed != UICamera.fallThrough && touchData.pressed.layer != DoorLayer && touchData.pressed.layer != NPCLayer)
			{
				continue;
			}
			
			float dotsPerInch = 160f;
			if(Screen.dpi > 0)
			{
				dotsPerInch = Screen.dpi;
			}
			// Normalizes pixels to 160 dpi: on a 320 dpi screen a 10 pixel drag counts as 5.
			float unitConverter = 160f/dotsPerInch;
			

			if(touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
			{
				update = true;
				deltaTime = Time.deltaTime;
				
				// A finger that went down in a frame another finger won has no start yet: it moves
				// nothing this frame.
				Vector2 position = touchPos.ContainsKey(touch.fingerId) ? touchPos[touch.fingerId] : touch.position;
				touchPos[touch.fingerId]=touch.position;
				return (touch.position - position)*unitConverter;
			}
		}
		
		deltaTime = 0f;
		update=false;
		return Vector2.zero;
		
	}
	
	public void LateUpdate()
	{
		UpdateInput();
	}
	
	public void OnEnable()
	{
		if(Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
		{
			enabled = false;
		}
	}
}
