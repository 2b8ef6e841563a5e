/*
 * Drives a cooldown indicator made of a fill sprite and an icon that share one color. Callers can
 * push progress through UpdatableIndicator, which fades the pair in and out at a threshold. They
 * can also start a timed cycle with AutoIndicator, which fades in, fills over the cooldown and
 * then fades out. Pushed updates are ignored until that fill finishes. The shared color field
 * carries the current alpha between the fade coroutines.
 */
using System.Collections;
using UnityEngine;

public class Cooldown : MonoBehaviour
{
	public UIFilledSprite sprite;
	public UISlicedSprite icon;
	public float uppearFadeLenggth;
	public float dissapearFadeLenggth;
	
	public float maxAlpha;
	public Color color;
	private float fill;
	
	public bool smoothFade;
	
	private bool faded=false;
	
	/// <summary>
	/// Set by AutoIndicator and cleared only when Filled ends; while set, UpdatableIndicator does
	/// nothing.
	/// </summary>
	private bool auto = false;
	
	
	void Start()
	{
		sprite.color = color;
		icon.color = color;
	}
	
	/// <summary>
	/// Takes percent as 0..1 and is ignored while an automatic cooldown runs. Above 0.01 it fades
	/// in once; at or below it fades out once after a fade in, while active.
	/// </summary>
	public void UpdatableIndicator(float percent, string name)
	{
		if(!auto)
		{
			if(percent > 0.01)
			{
				if(!faded)
				{
					StartCoroutine(FadeIn());
					faded = true;
				}
			}
			else
			{
				// Requires an active object, since a coroutine cannot be started on an inactive
				// one.
				if(faded && gameObject.activeInHierarchy)
				{
					StartCoroutine(FadeOut());
				}
				faded=false;
			}
			
			sprite.fillAmount = percent;
		
			if(icon.spriteName != name)
			{
				icon.spriteName = name;
			}
		}
		
	}
	
	public void AutoIndicator(float cooldown, string name)
	{
		auto = true;
		StartCoroutine(Auto(cooldown,name));
	}
	
	private IEnumerator  Auto(float cooldown, string name)
	{
		fill = 0;
		icon.spriteName = name;
		
		StartCoroutine(FadeIn());
		StartCoroutine(Filled(cooldown));
		
		yield return new WaitForSeconds(cooldown);
		
		StartCoroutine(FadeOut());
	}
	
	private IEnumerator Filled(float cooldown)
	{
		
		float time=0;
				
		while(time<cooldown)
		{
			time+=Time.deltaTime;
						
			// Fill fraction of elapsed time: with a 4 second cooldown, 1 second elapsed gives
			// 0.25.
			fill = Mathf.InverseLerp(0,cooldown,time);
			sprite.fillAmount=fill;
			
					
			yield return 0;
		}
		
		auto=false;
	}
	
	private IEnumerator FadeIn()
	{
		if(smoothFade)
		{
			color.a=0;
	
			float time=0;
		
		
			while(time<uppearFadeLenggth)
			{
				time+=Time.deltaTime;
				
				color.a = Mathf.InverseLerp(0,uppearFadeLenggth,time) * maxAlpha;
				sprite.color = color;
				icon.color = color;
				
				yield return 0;
			}
		
		}
		else
		{
			color.a = 1 * maxAlpha;
			sprite.color = color;
			icon.color = color;
		}
	}
	
	IEnumerator FadeOut()
	{
		if(smoothFade)
		{
			color.a = maxAlpha;
	
			float time=0;
		
			while(time<dissapearFadeLenggth)
			{
				time+=Time.deltaTime;
			
				// Reversed bounds make the fraction fall: with a 2 second fade, 0.5 seconds in
				// gives 0.75 times maxAlpha.
				color.a = Mathf.InverseLerp(dissapearFadeLenggth,0,time) *maxAlpha;
				sprite.color = color;
				icon.color = color;
			
				yield return 0;
			}
		}
		else
		{
			color.a = 0 * maxAlpha;
			sprite.color = color;
			icon.color = color;
		}
	
	}
}
