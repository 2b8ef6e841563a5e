/*
 * Toggles flight from OnFly messages and charges mana for it. Starting needs positive mana. It
 * sets the motor flying, ticks the indicator, plays sound and spawns an attached effect outside
 * town worlds, then starts a loop. That loop takes manaConsumingSpeed each second and stops flight
 * once mana reaches zero. Stopping undoes these steps and ends the loop.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(CharacterMotor))]
[RequireComponent(typeof(PlayerMana))]
public class FlyController : MonoBehaviour
{
	private CharacterMotor motor;
	public CharStat mana;
	
	private GameSettings settings;
	
	
	public AudioSource flySound;
	
	public GameObject flyEffect;
	private GameObject effect;
	public float effectOffset;
	
	
	public float manaConsumingSpeed;
	
	public UICheckbox flyingIndicator;
	
	
	
	private void Start () 
	{
		motor = GetComponent<CharacterMotor>();
		
		settings = GameObject.FindGameObjectWithTag("Settings").GetComponent<GameSettings>();
	}
	
	
	IEnumerator UpdateFlying()
	{
		
		while (true)
		{
			if(motor.flying.flying)
			{
				mana.Value -= manaConsumingSpeed;	
			}
			
			if(mana.Value <= 0 && motor.flying.flying)
			{
				StopFlying();
			}
		
			yield return new WaitForSeconds(1f);
		}
		
	}
	
	private void StartFlying()
	{
		
		if(mana.Value > 0)
		{
			motor.flying.flying = true;
			
			if(!flyingIndicator.isChecked)
				flyingIndicator.isChecked = true;
			
			if(TerrainLoader.Mode!=Blocksters.Terrain.chunk.WorldMode.Towns)
			{
				if(! flySound.isPlaying && settings.enableSound)
				{	
					flySound.Play();
				}
				
				// The effect sits effectOffset above the player and is parented so it follows;
				// StopFlying destroys it.
				effect = (GameObject)Instantiate(flyEffect,new Vector3(transform.position.x,transform.position.y+effectOffset,transform.position.z),transform.rotation);
				effect.transform.parent=transform;
				
			}
			StartCoroutine(UpdateFlying());
		}
	}
	
	private void StopFlying()
	{
		if(flySound != null && flySound.isPlaying)
		{
			flySound.Stop();
		}
		
		
		motor.flying.flying = false;
		
		flyingIndicator.isChecked = false;
		
		Destroy(effect);
		
		// Ends the mana loop, so the next start begins with a single fresh drain.
		StopAllCoroutines();
	}
	
	void OnFly(bool v)
	{
		
		if(v)
		{
			StartFlying();
		}
		else
		{
			StopFlying();
		}
	}
	
	
	
}
