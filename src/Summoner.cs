/*
 * Toggles a pet summoned from the equipped weapon's soul resource, and shows the use button and
 * tool while the component is enabled. If a pet is present, summoning saves its current health and
 * sends it Destroy. Otherwise it loads the pet and spawns it summonRange units ahead of the
 * player, restoring its saved health.
 */
using UnityEngine;

public class Summoner : MonoBehaviour {
	
	private GameObject pet;
	public GameObject summonEffect;	
	public float summonRange = 5;
	public float summonOffset = 1;
	public GameObject tool;
	public Transform player;
	public InvEquipment equipment;
	public GameObject useButton;
	
	void OnEnable () {
		useButton.SetActiveRecursively(true);
		tool.SetActiveRecursively(true);
		tool.SendMessage("Enable", SendMessageOptions.DontRequireReceiver);
	}
	
	void OnDisable() {
		if (tool != null) {
			tool.BroadcastMessage("Disable", SendMessageOptions.DontRequireReceiver);
		}
		if (useButton != null) {
			useButton.SetActiveRecursively(false);
		}
	}
	
	public void Summon () {
		InvGameItem item = equipment.GetItem(InvBaseItem.Slot.Weapon);
		string resource = item.baseItem.soulResource;
		
		if(pet != null){
			Health curhp = pet.GetComponent<Health>();
			CharPrefs.Current().SetFloat(pet.name + " CurHealth",curhp.curHealth);
			pet.SendMessage("Destroy",SendMessageOptions.DontRequireReceiver);
		}
		else {
			if(resource != null && pet == null){
				GameObject petPrefab = (GameObject)Resources.Load(resource);
				Object.Instantiate(summonEffect, player.position + player.forward * summonRange, transform.rotation);
				pet = (GameObject)Object.Instantiate(petPrefab, player.position + player.forward * summonRange, transform.rotation);
				
				Health curhp = pet.GetComponent<Health>();
				// Defaults to full health when nothing is saved. A stored value of 1 or less, such
				// as 0.5, is replaced by maxHealth, so a pet never returns nearly dead.
				float savedhp = CharPrefs.Current().GetFloat(pet.name + " CurHealth",curhp.maxHealth);
				if(savedhp > 1){
					curhp.curHealth = savedhp;
				}
				else {
					curhp.curHealth = curhp.maxHealth;
				}
			}
		}
	}
}
