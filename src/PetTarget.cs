/*
 * Every three seconds, points this pet's controller target at the animal mob closest to it, using
 * the manager found once by tag at start.
 */
using UnityEngine;
using System.Collections;

public class PetTarget : MonoBehaviour
{	
	MOBManagement		mobManager;
	BehaviourController	controller;

	IEnumerator Start ()
	{
		mobManager = GameObject.FindGameObjectWithTag("MOBManager").GetComponent<MOBManagement>();
		controller = gameObject.GetComponent<BehaviourController>();

		while(true)
		{
			yield return new WaitForSeconds(3f);

			controller.target = mobManager.closestAnimalMob(transform.position);
		}
	}
}
