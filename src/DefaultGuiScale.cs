/*
 * Raises the default GUI scale to 1.2 when the screen is no wider than 4:3, before preferences
 * read it.
 */
using UnityEngine;

public class DefaultGuiScale : MonoBehaviour
{
	public FloatPreference guiScale;
	
	
	void Awake()
	{
		Debug.Log("Screen.width "+((float)Screen.width/(float)Screen.height));
		
		
		if( Screen.width*768 <= Screen.height*1024)
		{
			guiScale.DefaultValue = 1.2f;
		}
	}
}
