/*
 * Deactivates a linked object whenever this component is disabled, if one is set.
 */
using UnityEngine;

public class Disabler : MonoBehaviour
{
	public GameObject disableWith;
	
	
	void OnDisable()
	{
		if(disableWith!=null)
		{
			disableWith.SetActive(false);
		}
	}
}
