/*
 * Loads and saves the player's persistent state. Level and experience go to CharPrefs and tilt
 * calibration to PlayerPrefs; terrain, skills, world time and spawn position save through their
 * own components. Start runs a load after the first frame ends and an endless autosave loop, and
 * StopCoroutines halts both.
 */
using UnityEngine;
using System.Collections;
using System;
using Blocksters.Terrain.chunk;

public class PlayerStateSave : MonoBehaviour
{
	public bool autoSave = true;
	public float saveEvery = 300;
	
	public SkillsModifier	skills;
	
	public Transform		player;
	
	public TouchLook[] 		touchLook;

	public TerrainLoader 	terrain;
	public 	StatsCollector	stats;

	public DayTimeManager		time;
	public	GameSettings		settings;

	public Inventory			inventory;

	public 	TerrainAwareSpawner playerSpawner;

	private Vector3 pos;
	
	void Start ()
	{
		StartCoroutine(Load());
		StartCoroutine(AutoSave());
	}
	
	IEnumerator Load() //Loads The game
	{
		yield return new WaitForEndOfFrame();
		LoadCharacterData();
	}
	
	public void StopCoroutines()
	{
		StopAllCoroutines();
	}
	
	IEnumerator AutoSave()
	{
		while (true)
		{
			// The interval is reread on each pass and defaults to 300 seconds.
			yield return new WaitForSeconds(PlayerPrefs.GetFloat("Save Every", 300));
			
			if(autoSave)
			{
				Debug.Log("Saving character data");

				// The broadcast reaches this component's own SaveCharacterData and any receiver on
				// child objects.
				BroadcastMessage("SaveCharacterData");
				CharPrefs.Current().Save();
			}
		}
	}
	
	public void SaveCharacterData()
	{
		
		// Level and experience come from the Experience component on the Player-tagged object, not
		// from this object.
		GameObject p = GameObject.FindWithTag("Player");
		
		Experience exp = p.GetComponent<Experience>();
		TouchControl touch = p.GetComponent<TouchControl>();
		
		//Saving CharPrefs
			CharPrefs.Current().SetInt("Current Level",exp.curLvl);
			CharPrefs.Current().SetInt("Current Experience",exp.curExp);
			CharPrefs.Current().SetInt("Max Experience",exp.maxExp);
			CharPrefs.Current().SetInt("Skill Points",exp.skillPoints);
		//Done for Charpres
		
		PlayerPrefs.SetFloat("Tilt Calibrate X", touch.tilt.calibrate.x);
		PlayerPrefs.SetFloat("Tilt Calibrate Y", touch.tilt.calibrate.y);
		PlayerPrefs.SetFloat("Tilt Calibrate Z", touch.tilt.calibrate.z);
		
		terrain.Save();

		skills.SaveModifiers();

		SaveTime();
		
		playerSpawner.SaveLastPos();

		Notify.Notification(Language.Get("Saving_label", this), Color.green);
		
		// CharPrefs are flushed last, after every other part has written its data.
		CharPrefs.Current().Save();
		Debug.Log("Saved Succesfull");
	}
	
	public void LoadCharacterData()
	{
		LoadTime();

		skills.LoadModifiers();
		stats.CollectStats();
		
		GameObject p = GameObject.FindWithTag("Player");
		TouchControl touch = p.GetComponent<TouchControl>();
		
		// Missing calibration defaults to zero on each axis.
		touch.tilt.calibrate.x = PlayerPrefs.GetFloat("Tilt Calibrate X", 0);
		touch.tilt.calibrate.y = PlayerPrefs.GetFloat("Tilt Calibrate Y", 0);
		touch.tilt.calibrate.z = PlayerPrefs.GetFloat("Tilt Calibrate Z", 0);

		Notify.Notification(Language.Get("Loading_label", this), Color.green);
		Debug.Log("Load Succesfull");
	}
	
	public void DeleteCharacterData()
	{

		CharPrefs.Current().Reset();
		
		Debug.Log("Deleted Succesfull");
	}

	public void LoadTime()
	{
		IWorldPersistence persistence = terrain.world.persistence;

		// If the time file is missing or unreadable, dayStart keeps its current value.
		try
		{
			time.dayStart = persistence.LoadFloat("time.dat");
		}
		catch (Exception)
		{
			// Use default
		}
	}

	public void SaveTime()
	{
		IWorldPersistence persistence = terrain.world.persistence;
		
		// Saves the current time, which LoadTime reads back as the day start.
		persistence.Save("time.dat", time.time);
	}
}
