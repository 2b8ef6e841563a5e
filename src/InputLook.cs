/*
 * Base for look controllers. Subclasses supply a per-frame input delta and call UpdateInput from
 * their update method. UpdateInput smooths the delta and applies it as rotation in one of three
 * axis modes, with optional camera tilt and sway of a hand-tools transform. Start must run first
 * to find the inventory and record the tools' rest position. While an inventory window is open,
 * input is ignored and smoothing is reset.
 */
using UnityEngine;

public abstract class InputLook : MonoBehaviour
{
	
	public enum RotationAxes
	{
		MouseXAndY = 0,
		MouseX = 1,
		MouseY = 2
	}
	
	public RotationAxes axes = RotationAxes.MouseXAndY;
	
	public bool turning = false;
	
	/// <summary>
	/// Accumulated pitch, kept between minimumY and maximumY across frames.
	/// </summary>
	private float rotationY;
	
	/// <summary>
	/// Returns the raw delta; update false means no active input, which resets the smoother.
	/// </summary>
	protected abstract Vector2 GetDelta(out bool update, out float deltaTime);
	
	public float minimumX = -360f;
	public float maximumX = 360f;
	
	public float minimumY = -60f;
	public float maximumY = 60f;
	
	public bool tiltEffect = false;
	
	public float cameraAmount = 15f;
	public float cameraMaxAmount = 20f;
	public float cameraSmooth = 3.0f;
	
	public bool toolsEffect = false;
	public Transform handTools;
	
	public float handToolAmount = 0.1f;
	public float handToolMaxAmount = 0.5f;
	public float toolSmooth = 3.0f;
	
	private Vector3 defoult;
	
	
	public Inventory inventory;
	

	public int yfactor = 1;
	public MouseSmoother2 smoother = new MouseSmoother2();

	public void UpdateInput() {

		if(inventory.isWindowOpen())
		{
			smoother.Reset();
			turning = false;
		
			return;
		}
		bool update;	
		float deltaTime;		
		Vector2 delta = GetDelta(out update, out deltaTime);
		
		if (!update)
		{
			smoother.Reset();
			turning = false;
		}
		else
		{
			delta =  smoother.UpdateMouseLook(delta, deltaTime);

			turning = true;
		}

		// A yfactor of -1 inverts vertical look.
		delta.y = delta.y * yfactor;
		
		if (axes == RotationAxes.MouseXAndY) 
		{
			// Yaw adds straight to the current angle, while pitch accumulates and is clamped: with
			// limits of 60, a pitch of 58 plus 5 stays at 60.
			float rotationX = transform.localEulerAngles.y + delta.x;
			
			rotationY += delta.y;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			
			transform.localEulerAngles = new Vector3(-rotationY, rotationX, transform.localEulerAngles.z);
		}
		else if (axes == RotationAxes.MouseX)
		{
			transform.Rotate(0, delta.x, 0);
		}
		else
		{
			rotationY += delta.y;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
	
			// The roll target runs opposite the horizontal delta and is clamped: a delta of 2 with
			// cameraAmount 15 and max 20 gives -20.
			float targetRoll = Mathf.Clamp(-delta.x*cameraAmount, -cameraMaxAmount, cameraMaxAmount);
		    
			Quaternion targetAngles = Quaternion.Euler(new Vector3(0, 0 , targetRoll));
			
			Quaternion startClamp = Quaternion.Euler(new Vector3(0, 0 , transform.localEulerAngles.z));
			Quaternion aimClamp = Quaternion.Lerp(startClamp, targetAngles, Time.deltaTime * cameraSmooth);
			
			Quaternion top = Quaternion.Euler(-rotationY, transform.localEulerAngles.y, 0) * aimClamp;
			
			Quaternion targetAngles2 = Quaternion.Euler(new Vector3(0, 0 , 0));
			// Without tilt, the roll eases back toward zero each frame.
			Quaternion aimClamp2 = Quaternion.Slerp(startClamp, targetAngles2, Time.deltaTime * cameraSmooth);
			Quaternion default2 = Quaternion.Euler(-rotationY, transform.localEulerAngles.y, 0) * aimClamp2;
			
			if(tiltEffect)
			{
				transform.localRotation = top;
			}
			else
			{
				transform.localRotation = default2;
			}
		}
		
		if(toolsEffect && handTools!=null)
		{
			
			
			Vector3 targetTools = Vector3.zero;
			// Tools shift opposite the look motion, within handToolMaxAmount, and ease toward that
			// offset from their rest position.
			targetTools.x = Mathf.Clamp(-delta.x*handToolAmount, -handToolMaxAmount, handToolMaxAmount);
			targetTools.y = Mathf.Clamp(-delta.y*handToolAmount, -handToolMaxAmount, handToolMaxAmount);
			
			handTools.transform.localPosition = Vector3.Lerp(handTools.transform.localPosition,defoult+targetTools,Time.deltaTime*toolSmooth);
		}
	}

	
	public void Start ()
	{
		inventory = inventory ?? GameObject.FindWithTag("Settings").GetComponent<Inventory>();
		
		if(toolsEffect && handTools!=null)
		{
			defoult = handTools.transform.localPosition;
		}
		
		// Make the rigid body not change rotation
		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;
	}
}
