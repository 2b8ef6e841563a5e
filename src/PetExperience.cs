/*
 * Tracks a pet's level and experience and raises its attack and max health on each level, storing
 * everything in CharPrefs under keys prefixed with the GameObject's name. Start restores the saved
 * values, then calls AddjustCurrentExperience(0) to draw the bar and label. Every experience
 * change goes through that method, which levels up, redraws and saves.
 */
using UnityEngine;

public class PetExperience : MonoBehaviour
{	
	public int			curLvl;
	public int 			curExp;
	public int 			maxExp = 100;

	public float		attackEachLvl = 5f;
	public float 		hpEachLvl = 20f;
	
	public GameObject	expBar;
	public UILabel		label;
	public float 		barLength = 400f;

	public GameObject	levelUpEffect;

	Health				health;
	BehaviourController	controller;
	
	void Start ()
	{
		health 		= gameObject.GetComponent<Health>();
		controller 	= gameObject.GetComponent<BehaviourController>();
		
		curLvl 		= CharPrefs.Current().GetInt(gameObject.name + " Current Level", 0);
		curExp 		= CharPrefs.Current().GetInt(gameObject.name + " Current Experience", 0);
		maxExp 		= CharPrefs.Current().GetInt(gameObject.name + " Max Experience", maxExp);

		controller.attackDamage	= CharPrefs.Current().GetFloat(gameObject.name + " Attack", controller.attackDamage);

		health.maxHealth = CharPrefs.Current().GetFloat(gameObject.name + " MaxHealth", health.maxHealth);

		SendMessage("UpdateBars", SendMessageOptions.DontRequireReceiver);

		AddjustCurrentExperience(0);
	}
	
	/// <summary>
	/// In PlantCatcher mode the bar and label are hidden and nothing changes or saves. Otherwise
	/// the pet levels up only while experience strictly exceeds the threshold and the level is
	/// under 30. Each level subtracts the threshold, then grows it 5% using integer math. Example:
	/// maxExp 100 and curExp 250 give 150 against 105, then 45 against 110, which is two levels.
	/// </summary>
	public void AddjustCurrentExperience(int adj)
	{
		if(TerrainLoader.Mode == Blocksters.Terrain.chunk.WorldMode.PlantCatcher)
		{
			expBar.SetActiveRecursively(false);
			label.gameObject.SetActiveRecursively(false);

			return;
		}

		curExp += adj;
		
		if (curExp < 0)
		{
			curExp = 0;
		}
		
		while(curExp > maxExp && curLvl < 30)
		{
			//We need to lvl up
			curExp -= maxExp;
			LvlUp();
			maxExp = maxExp * 105 / 100;
		}
		
		if(curLvl > 30)
		{
			curLvl = 30;
		}
		// At the cap, experience is pinned to the threshold, so the bar shows full.
		if(curLvl == 30)
		{
			curExp = maxExp;
		}

		label.text = "Lvl "+curLvl;
		
		// Example: 45 of 110 on a 400 bar gives a width of about 163.6.
		float expPercent = (float)curExp/(float)maxExp;
		
		var expScale = barLength*expPercent;
		
		Vector3 expTemp = expBar.transform.localScale;
		expTemp.x = expScale;
		expBar.transform.localScale = expTemp;

		SaveStats();
	}
	
	public void LvlUp()
	{
		GameObject effect = Instantiate(levelUpEffect, new Vector3(transform.position.x,transform.position.y,transform.position.z), transform.rotation) as GameObject;
		effect.transform.parent = transform;
		
		curLvl++;
		controller.attackDamage 	+= attackEachLvl;
		health.maxHealth 			+= hpEachLvl;
	}
	
	public void LostExp()
	{
		// The loss is truncated toward zero, so a pet with under 20 experience loses nothing.
		int loss = (int)(curExp*0.05f);
		AddjustCurrentExperience(-loss);
		SaveStats();
	}

	public void SaveStats()
	{
		CharPrefs.Current().SetInt(gameObject.name + " Current Level",curLvl);
		CharPrefs.Current().SetInt(gameObject.name + " Current Experience",curExp);
		CharPrefs.Current().SetInt(gameObject.name + " Max Experience",maxExp);

		CharPrefs.Current().SetFloat(gameObject.name + " Attack",controller.attackDamage);
		CharPrefs.Current().SetFloat(gameObject.name + " MaxHealth",health.maxHealth);
	}
}
