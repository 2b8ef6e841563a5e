/*
 * Deactivates this object and its children when the device cannot vibrate, and repeats that check
 * each time the object is enabled.
 */
using UnityEngine;
using System.Collections;

public class IfSupportsVibration : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		if (!SystemInfo.supportsVibration) {
            StartCoroutine(Disable());
		} 
	}

    void OnEnable()
    {
        Start();
    }

    IEnumerator Disable()
    {
        // Waiting for the end of the frame lets the rest of the current frame finish before the
        // object is switched off.
        yield return new WaitForEndOfFrame();
        gameObject.SetActiveRecursively(false);
    }
}
