/*
 * Each time the object is enabled, it plays the breath sound and then hides itself again one
 * second later.
 */
using UnityEngine;
using System.Collections;

public class DragonBreath : MonoBehaviour 
{
	public AudioSource source;
	void Start()
	{
		// The object starts hidden, so the sound plays only when the object is enabled.
		gameObject.SetActiveRecursively(false);
	}
	void OnEnable()
	{
		StartCoroutine(Fire());
	}
	IEnumerator Fire()
	{
		source.audio.Play();
		yield return new WaitForSeconds(1);
		gameObject.SetActiveRecursively(false);	
	}
}
