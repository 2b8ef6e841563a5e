/*
 * On enable, waits until the end of the frame, then deactivates its object unless MogaManager
 * reports a connected controller.
 */
using UnityEngine;
using System.Collections;

public class ifNoMOGA : MonoBehaviour {

	void OnEnable()
	{
		StartCoroutine(Enable());
	}
	
	IEnumerator Enable () {
		yield return new WaitForEndOfFrame();

		if(!MogaManager.isMogaConnected)
		{
			gameObject.SetActiveRecursively(false);
		}
	}
}
