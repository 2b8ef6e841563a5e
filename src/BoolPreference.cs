/*
 * Binds a checkbox to a stored integer preference. After a one-second delay it reads the value,
 * tells the receiver and shows it on the checkbox. Each later change is written back and forwarded
 * to the receiver.
 */
using System.Collections;
using UnityEngine;

public class BoolPreference : MonoBehaviour
{
	public UICheckbox checkbox;

	public GameObject eventReceiver;
	public string functionName;
	
	
	public string Key;
	
	public bool DefaultValue;

	
	private IEnumerator Start()
	{				
		yield return new WaitForSeconds(1f);
		
		// Any nonzero stored value reads as true, and writes store only 1 or 0.
		var b = PlayerPrefs.GetInt(Key, DefaultValue ? 1 : 0) != 0;
		
		checkbox.eventReceiver = gameObject;
		checkbox.functionName = "OnCheckboxChange";
		
		eventReceiver.SendMessage(functionName, b);
		Set(b);
	}
	
	public void OnCheckboxChange(bool v)
	{
		PlayerPrefs.SetInt(Key, v ? 1 : 0);
		eventReceiver.SendMessage(functionName, v);
	}
	
	public void Set(bool v)
	{
		checkbox.isChecked =  v;
	}
	
	public  bool Get()
	{
		return checkbox.isChecked;
	}
}
