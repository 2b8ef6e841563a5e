/*
 * Blinks a widget while the component is enabled: a coroutine switches its color between two
 * values every second, and disabling stops the loop and restores the normal color.
 */
using System.Collections;
using UnityEngine;

public class Attention : MonoBehaviour
{
	public UIWidget button;
	
	public Color normalColor;
	public Color attentionColor;
	
	void OnEnable()
	{
		StartCoroutine("StartAttention");
	}
	void OnDisable()
	{
		StopAllCoroutines();
		button.color = normalColor;
	}
	IEnumerator StartAttention() 
	{
		while(true)
		{
			button.color = normalColor;
			yield return new WaitForSeconds(1.0f);
			button.color = attentionColor;
			yield return  new WaitForSeconds(1.0f);
		}
	}
	
	
}
