/*
 * While enabled, this component lets the player fly with reduced gravity as long as the inventory
 * holds Graviton and the player isn't swimming. Enable finds the inventory, settings and player by
 * tag, saves the motor's flying gravity, then starts two coroutines: one spends Graviton on a
 * timer, the other toggles flight and sound every three seconds. OnDisable stops both and restores
 * the saved gravity.
 */
using System.Collections;
using UnityEngine;

public class JetPackTool : MonoBehaviour
{


    private CharacterMotor motor;
    private GameSettings settings;
    /// <summary>
    /// Captured once per enable and written back whenever flight stops.
    /// </summary>
    private float prevGravity;

	public float gravity = -2;
	public GameObject model;
	public AudioSource audioSource;
	public InventoryCollector inventory;
	public UILabel label;
	public GameObject coalCountObj;
	public bool canDrive = false;
	public float coalEvery = 30f; //seconds

	private int coalCount {
			get {
					return inventory.Count("Graviton", 0);
			}
	}
	public void AdjustCoalCount(int adj) {
		// The label is refreshed only when Collect reports success.
		if (inventory.Collect("Graviton", 0, adj)) {
			UpdateCount();
		}
	}

	public void UpdateCount() {
		label.text = Language.Get("Graviton") + ": [00FF00]" + coalCount;
	}

	void OnEnable() {
		StartCoroutine(Enable());
	}

	IEnumerator Enable() {
		yield return new WaitForEndOfFrame();
		coalCountObj.SetActiveRecursively(true);

		
		inventory = GameObject.FindWithTag("Inventory").GetComponent<InventoryCollector>();
		settings = GameObject.FindWithTag("Settings").GetComponent<GameSettings>();

		motor = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterMotor>();
		settings = GameObject.FindGameObjectWithTag("Settings").GetComponent<GameSettings>();
		prevGravity = motor.flying.gravity;
		
		if (model != null) {
			model.SetActiveRecursively(true);
		}
		// Started by name so OnDisable can stop them by the same names.
		StartCoroutine("UseCoal");
		StartCoroutine("MyUpdate");
		UpdateCount();
	}


	void OnDisable() {
		if (audioSource != null) {
			audioSource.Stop();
		}

		if (motor != null) {
			motor.flying.flying = false;
			motor.flying.gravity = prevGravity;
		}

		if (model != null) {
			model.SetActiveRecursively(false);
		}
		if (coalCountObj != null) {
			coalCountObj.SetActiveRecursively(false);
		}

		StopCoroutine("UseCoal");
		StopCoroutine("MyUpdate");
	}

	IEnumerator UseCoal() {
			while(true) {
					// One unit is spent after each full interval, so with coalEvery 30 and two
					// units flight lasts about 60 s, plus up to 3 s before MyUpdate notices.
					yield return new WaitForSeconds(coalEvery);
					if(coalCount > 0 && !motor.swimming.swimming) {
							AdjustCoalCount(-1);
					}

			}
	}

	IEnumerator MyUpdate() {
		Debug.Log("Updating jet pack");
		while (true) {
			if (coalCount > 0 && !motor.swimming.swimming) {
				canDrive = true;
			} else if (coalCount <= 0 || motor.swimming.swimming) {
				canDrive = false;
			}

			if (canDrive) {
				motor.flying.flying = true;
				motor.flying.gravity = gravity;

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
				if (motor != null) {
					motor.flying.flying = false;
					motor.flying.gravity = prevGravity;
				}

				if (audioSource.audio.isPlaying) {
					audioSource.audio.Stop();
				}
			}
			UpdateCount();
			// Running out of Graviton or starting to swim takes effect up to 3 s late.
			yield return new WaitForSeconds(3f);
		}
	}
}
