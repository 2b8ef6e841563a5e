/*
 * Switches the player between MOGA gamepad and touch controls when the manager raises its connect
 * and disconnect events. On connect it enables the MOGA look and input components, disables the
 * touch ones, dims the on-screen buttons and may show a window naming the controller model. On
 * disconnect it reverses these steps and restores the touch rotation mode saved in player
 * preferences.
 */
using UnityEngine;

public class MOGACheck : MonoBehaviour
{
	public MOGAInput input;
	public MogaManager moga;
	public MOGALook[] look;
	public TouchLook[] touchLook;
	public TouchControl touchControl;
	public UISlicedSprite[] buttons;
	public Color active;
	public Color inActive;
	public GameObject mogaWindow;
	public UISlicedSprite sprite;
	public UISlicedSprite settingsSprite;
	public UILabel lable;
	/// <summary>
	/// Set by ShowKeys; when false, a connection still updates the sprites and label but leaves the
	/// window hidden.
	/// </summary>
	bool showOnConnect = true;


	void Start () {
		moga.MogaConnected+= new MogaManager.MogaConnectedDelegate(EnableMoga);
		moga.MogaDisconnected+= new MogaManager.MogaDisconnectedDelegate(DisableMoga);
	}

	void EnableMoga(int version){
		Debug.Log("Begin enabling moga");
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		foreach(UISlicedSprite sp in buttons){
			sp.color = inActive;
		}
		foreach(MOGALook mlook in look){
			mlook.enabled = true;
		}
		foreach(TouchLook tmpLook in touchLook){
			tmpLook.enabled = false;
		}
		touchControl.enabled= false;
		input.enabled = true;
		// Version 0 is treated as the Pocket model and 1 as the Pro; any other value still swaps
		// the controls but leaves the window, sprites and label unchanged.
		if(version == 0){
			if(showOnConnect){mogaWindow.SetActive(true);}
			sprite.spriteName = "Pocket";
			settingsSprite.spriteName = "Pocket";
			lable.text = Language.Get("Moga_Pocket_Connected",this);
		} 
		else if(version == 1){
			if(showOnConnect){mogaWindow.SetActive(true);}
			sprite.spriteName = "Pro";
			settingsSprite.spriteName = "Pro";
			lable.text = Language.Get("Moga_Pro_Connected",this);
		}
		Debug.Log("Done Enabling moga");
	}

	void ResetControls(){
		// The saved mode picks the rotation control: 0 turns touch look on, 1 tilt rotation, and 2
		// joystick rotation. Any other value leaves all three off.
		int setcon = PlayerPrefs.GetInt("RotationControl",0);
		GameObject player = GameObject.FindWithTag("Player");
		TouchControl objTouch = player.GetComponent<TouchControl>();
		
		foreach(TouchLook tmpLook in touchLook){
			if(setcon == 0){tmpLook.enabled = true;}
			else{tmpLook.enabled = false;}
		}
		if(setcon == 1){objTouch.tiltRotation = true;}
		else{objTouch.tiltRotation = false;}
		if(setcon == 2){objTouch.joyRotation = true;}
		else{objTouch.joyRotation = false;}
	}

	void DisableMoga(){
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		foreach(UISlicedSprite sp in buttons){
			sp.color = active;
		}
		foreach(MOGALook mlook in look){
			mlook.enabled = false;
		}
		// Runs before touchControl is re-enabled, so the saved rotation mode is in place when
		// touch input resumes.
		ResetControls();
		touchControl.enabled= true;
		input.enabled = false;
		mogaWindow.SetActive(false);
	}

	void CloseMogaWindow(){
		mogaWindow.SetActive(false);
	}

	void ShowKeys(bool isActive){
		showOnConnect = isActive;
	}
}
