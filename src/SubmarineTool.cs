/*
 * Runs a fuel-powered diving engine while the component is enabled. It burns one Fuel item from
 * the inventory at a fixed interval and decides every 3 seconds whether the pump runs. A running
 * pump sets the breath adjustments, applies the custom swimming gravity and loops the engine
 * sound. A stopped pump switches liquid breathing to breathConsuming and restores the saved
 * gravity. OnDisable puts back the breath and gravity values saved on enable and hides the model
 * and fuel label.
 */
using Blocksters.Terrain.block;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Blocksters.MathLib;

public class SubmarineTool : MonoBehaviour {
	
	private CharacterMotor motor;
	private GameSettings settings;
	public Breathe breath;
	public CharStat stat;
	private float prevBreath, prevLiquidDrown, prevGravity;
	public GameObject model;
	public float breathRecovery = 100.0f;
	public float breathConsuming = -100.0f;
	public float gravity = 0;

	public float coalEvery = 30.0f;
	public AudioSource audioSource;
	public InventoryCollector inventory;
	public UILabel label;
	public GameObject coalCountObj;
	public bool enginePump = false;

	/// <summary>
	/// Read live from the inventory on every access, so each label refresh and pump decision sees
	/// the current stock.
	/// </summary>
	int coalCount {
		get {
			return inventory.Count("Fuel", 0);
		}
	}

	public void AdjustCoalCount(int adj) {		
		if (inventory.Collect("Fuel", 0, adj))
		  UpdateCount();
	}

	public void UpdateCount() {		
		label.text = Language.Get("Fuel") + ": [00FF00]" + coalCount;
	}

	void OnEnable () {
		StartCoroutine(Enable());
	}

	IEnumerator Enable () {
		// Waits until the end of the frame before locating the tagged inventory, settings and
		// player objects.
		yield return new WaitForEndOfFrame();
		coalCountObj.SetActiveRecursively(true);
		inventory = GameObject.FindWithTag("Inventory").GetComponent<InventoryCollector>();
		settings = GameObject.FindWithTag("Settings").GetComponent<GameSettings>();
		motor = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterMotor>();
		settings = GameObject.FindGameObjectWithTag("Settings").GetComponent<GameSettings>();
		prevGravity = motor.swimming.gravity;
		if (breath!=null) {
			prevBreath = breath.airBreathAdj;
			prevLiquidDrown = breath.liquidBreathAdj;
			breath.airBreathAdj = breathRecovery;
		}

		if (model!=null) {
			model.SetActiveRecursively(true);
		}

		// Started by name so that OnDisable can stop them with the matching string overload.
		StartCoroutine("UseCoal");
		StartCoroutine("MyUpdate");
		UpdateCount();
	}

	void OnDisable() {
		if (audioSource!=null) {
			audioSource.Stop();
		}

		if (motor != null) {
			motor.swimming.gravity = prevGravity;
		}
		
		if (breath!=null) {
			breath.airBreathAdj = prevBreath;
			breath.liquidBreathAdj = prevLiquidDrown;
		}
		
		if (model!=null) {
			model.SetActiveRecursively(false);
		}
		
		if (coalCountObj!=null) {
			coalCountObj.SetActiveRecursively(false);
		}

		StopCoroutine("UseCoal");
		StopCoroutine("MyUpdate");
	}

	IEnumerator UseCoal () {
		while(true) {
			yield return new WaitForSeconds (coalEvery);
			// Burns fuel only while the pump is on. With coalEvery at 30, 5 fuel lasts about 150
			// seconds of pumping.
			if (coalCount > 0 && enginePump) {
				AdjustCoalCount(-1);
			}
		}
	}

	IEnumerator MyUpdate () {
		Debug.Log("Updating diver suit");
		while (true) {
			
			// The pump runs only while fuel remains and stat is below its maximum, so at full stat
			// it idles and saves fuel.
			if (coalCount > 0 && stat._currentValue < stat.MaxValue) {
				enginePump = true;
			}
			else {
				enginePump = false;
			}

			if (enginePump) {
				if (breath!=null) {
					breath.airBreathAdj = breathRecovery;
					breath.liquidBreathAdj = prevLiquidDrown;
				}
				
				motor.swimming.gravity = gravity;
				if (settings.enableSound) {
					if (!audioSource.audio.isPlaying) {
						audioSource.audio.Play();
					}
				}
				else {
					if (audioSource.audio.isPlaying) {
						audioSource.audio.Stop();
					}
				}
			}
			else {
				if (breath!=null) {
					breath.airBreathAdj = prevBreath;
					breath.liquidBreathAdj = breathConsuming;
				}
				
				if (motor != null) {
					motor.swimming.gravity = prevGravity;
				}

				if (audioSource.audio.isPlaying) {
					audioSource.audio.Stop();
				}

			}

			UpdateCount();
			yield return new WaitForSeconds (3f);
		}
	}
}
