/*
 * Binds a popup list to a stored string preference: at start it reads the value, tells a receiver
 * and selects it, and each later selection is saved and forwarded.
 */
using UnityEngine;

public class ChoicePreference : MonoBehaviour
{
	public UIPopupList list;

	public GameObject eventReceiver;
	public string functionName;
	
	
	public string Key;
	
	public string DefaultValue;
	
	
	void Start()
	{
		var  s = PlayerPrefs.GetString(Key,DefaultValue);
		
		
		list.eventReceiver = gameObject;
		list.functionName = "OnListChange";
		
		eventReceiver.SendMessage(functionName, s);
		Set(s);
		
	}
	
	public void OnListChange(string v)
	{
		PlayerPrefs.SetString(Key,v);
		// Unlike the startup message, a receiver without this method raises no error here.
		eventReceiver.SendMessage(functionName, v, SendMessageOptions.DontRequireReceiver);
	}
	
	public void Set(string v)
	{
		list.selection = v;
	}
	
	public string Get()
	{
		return list.selection;
	}
}
