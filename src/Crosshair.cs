/*
 * Decides every three seconds whether the crosshair shows. Without multitouch it always shows.
 * With multitouch it shows only while a Moga controller is connected, a gun or bow is active, or
 * split touch controls are on.
 */
using System.Collections;
using UnityEngine;

public class Crosshair : MonoBehaviour
{
	public GameObject gun;
	public GameObject bow;
	
	public GameObject crosshair;
	
	
	IEnumerator CheckCrossHair()
	{
		while(true)
		{
			if(Input.multiTouchEnabled)
			{
				if(MogaManager.isMogaConnected)
				{
					crosshair.SetActive(true);
				}
				else if(gun.activeInHierarchy || bow.activeInHierarchy || GameSettings.SplitTouchControls)
				{
					crosshair.SetActive(true);
				}
				else 
				{
					crosshair.SetActive(false);
				}
			}
			else
			{
				crosshair.SetActive(true);
			}
			yield return new WaitForSeconds(3f);
		}
	
	}
	
	
	
	void OnEnable()
	{
		StopAllCoroutines();
		StartCoroutine(CheckCrossHair());
	}
	
}
