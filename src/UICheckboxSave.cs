/*
 * Keeps a checkbox in step with a PlayerPrefs integer under key. Enabling loads it, with nonzero
 * meaning checked and defaultValue used when the key is absent, and each state change stores 1 or
 * 0.
 */
using UnityEngine;

[RequireComponent(typeof(UICheckbox))]
public class UICheckboxSave : MonoBehaviour
{
    
	UICheckbox checkbox;
    public string key;
    public bool defaultValue;

	void Start()
	{
		checkbox = GetComponent<UICheckbox>();
		if(checkbox != null)
		{
			checkbox.onStateChange += OnActivateDelegate;
		}
	}
	
	void OnActivateDelegate (bool isActive)
	{
		PlayerPrefs.SetInt (key, (isActive)?1:0);
	}
	
	void OnEnable()
	{
		checkbox = checkbox ?? GetComponent<UICheckbox>();
		checkbox.isChecked = PlayerPrefs.GetInt(key, defaultValue?1:0) != 0;

	}
	
}
