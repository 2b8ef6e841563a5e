/*
 * Handles the player's damage, death and recovery through the health stat. Hits flow from Attacked
 * to GetAttacked to AddjustCurrentHealth, and falls and earthquakes enter partway along that path.
 * HealthChanged reacts once per death when health drops below 1. The hittable flag gives ten
 * seconds of grace after start and after RespawnPlayer; during that time damage is ignored, but
 * healing still applies. In Hardcore mode, death spends a Dragon Heart and drops the inventory, or
 * ends the game when no heart is left.
 */
using UnityEngine;
using System.Collections;

public class PlayerHealth : MonoBehaviour
{
	public float fallDamageSpeed = 10;
	public float fallDamage = 1f;

	public InvEquipment		equipment;
	private float _armor;
	public float armor
	{
		get {
			return equipment.ApplyStats(InvStat.Identifier.Armor, _armor);
		}
	}

	public CharStat health;
	public CharStat breath;
	public CharStat mana;

	public bool vibrateWhenHit;
	
	public int earthQuakeMinFreaquency;
	public int earthQuakeMaxFreaquency;
	
	public TerrainLoader	worldLoader;
	public CameraEffect		cameraEffect;
	public Transform Player;
	
	public float maxFall;
	
	public AudioClip[] 	damageSounds;
	public AudioClip[] 	dieSounds;
	
	public GameObject	soundSource;
	public GameObject	earthQuakeSoundSource;
	
	public GameObject[]		shieldsTools;
	public CharacterMotor 	motor;

	public GameSettings 	settings;

	public GUIShaking 		guiShaking;

	public DayTimeManager	dayTime;

	public UILabel			dieButtonLabel;
	public UILabel			dieLable;
	public UIButtonMessage	dieButton;

	public HardcoreMode hardcore;
	public InventoryCollector inventory;

	private bool ifDie = false;
	public bool hittable = true;

	void Start ()
	{
		hittable = false;

		// In PlantCatcher mode the grace period never ends, and AddjustCurrentHealth ignores every
		// change there anyway.
		if(TerrainLoader.Mode != Blocksters.Terrain.chunk.WorldMode.PlantCatcher)
			StartCoroutine(Hittable());

		health.StatChanged += HealthChanged;

		StartCoroutine(EarthQuake()); //Enables Earth Quakes
	}
	
	/// <summary>
	/// Damage arrives as a negative number, and armor is added to it. The result is clamped to at
	/// least 5 damage. Example: -12 with armor 9 gives -3, which is raised to -5. Any active shield
	/// receives the hit instead of the player.
	/// </summary>
	public void Attacked(float adj, bool mob)
	{
		adj += armor;

		if(adj >= -5f)
		{
			adj = -5f;
		}
		
		bool protect = false;
		foreach(GameObject shieldTool in shieldsTools)
		{
			if(shieldTool.active)
			{
				shieldTool.SendMessage("Protect",adj,SendMessageOptions.DontRequireReceiver);
				protect = true;
			}	
		}
		
		if(!protect)
		{
			GetAttacked(adj,false);
		}
	}
	
	
	public void GetAttacked(float adj, bool mob) //Adds damage taken
	{
		AddjustCurrentHealth(adj);

		if(settings.enableSound && hittable)
		{
			soundSource.audio.clip = damageSounds[Random.Range(0,damageSounds.Length)];
			soundSource.audio.Play();
		}

		// The value is scaled down by a thousand, so -5 damage sends -0.005.
		BroadcastMessage("GetHit",adj*0.001);

		if(!guiShaking.shake)
			StartCoroutine(GUIShake());
	}
	
	void OnTerrainColliderHit(Blocksters.Terrain.collider.TerrainColliderHit hit)
	{
		if(motor.movement.velocity.y < -28)
		{
			maxFall = motor.movement.velocity.y;
			FallCheck(maxFall);
		}
	}
	
	/// <summary>
	/// The thresholds are cumulative, so a harder landing also passes every lower check. With
	/// fallDamage 1, a speed of -37 applies -37 times 38, about -1406, while -30 hits only the last
	/// branch. OnTerrainColliderHit calls this only below -28, so the last branch always applies
	/// there.
	/// </summary>
	public void FallCheck(float fall)
	{
		if(fall < -36)
		{
			AddjustCurrentHealth(fall * fallDamage * 20);
		}
		if(fall < -35)
		{
			AddjustCurrentHealth(fall * fallDamage * 10);
		}
		if(fall < -33)
		{
			AddjustCurrentHealth(fall * fallDamage * 5);
		}
		if(fall < -31)
		{
			AddjustCurrentHealth(fall * fallDamage * 2 );
		}
		if(fall < -28)
		{
			AddjustCurrentHealth(fall * fallDamage);
		}

		if(settings.enableSound && hittable)
		{
			soundSource.audio.clip = damageSounds[Random.Range(0,damageSounds.Length)];
			soundSource.audio.Play();
		}
		
		if(!guiShaking.shake)
			StartCoroutine(GUIShake());

		if(settings.enableSound && hittable)
		{
			soundSource.audio.clip = damageSounds[Random.Range(0,damageSounds.Length)];
			soundSource.audio.Play();
		}
	}
	
	public IEnumerator EarthQuake() //Continues Enumerator for getting Earth Quake Effects.
	{
		while (true)
		{
			// The integer Range excludes its maximum, so the wait runs from min to max minus one
			// seconds.
			yield return new WaitForSeconds(Random.Range(earthQuakeMinFreaquency,earthQuakeMaxFreaquency));
			
			cameraEffect.DoEarthQuake(Random.Range(0.01f,0.1f),Random.Range(0.01f,0.1f),Random.Range(10,40));
			
			yield return new WaitForSeconds(2f);
			
			// While the quake lasts, each pass warns the player and waits 2 to 5 seconds. It then
			// deals 1 to 9 damage if the player is grounded, and plays the quake sound only while
			// m_EarthQuakeTime is above 5.
			while(cameraEffect.isEarthQuakeActive)
			{
				Notify.Notification(Language.Get("EarthQuake_Warning_label", this), Color.red);
				yield return new WaitForSeconds(Random.Range(2,6));
				
				if(motor.grounded)
				{
					GetAttacked(-Random.Range(1,10),false);
				}
				if(cameraEffect.isEarthQuakeActive && cameraEffect.m_EarthQuakeTime > 5f)
				{
					if(!earthQuakeSoundSource.audio.isPlaying)
						earthQuakeSoundSource.audio.Play();
				}
				else if(earthQuakeSoundSource.audio.isPlaying)
				{
					earthQuakeSoundSource.audio.Stop();
				}
			}
			
		}
	}
	
	IEnumerator GUIShake()
	{
		guiShaking.enabled = true;
		guiShaking.shake = true;
		yield return new WaitForSeconds(1f);
		guiShaking.shake = false;
		guiShaking.enabled = false;
	}
	
	public void HealthChanged(float value, float maxValue) {
		// ifDie blocks repeat deaths until RespawnPlayer clears it.
		if(value < 1 && !ifDie)
		{
			Debug.Log("current Health "+value);
			
			GameObject.FindWithTag("Settings").SendMessage("DiePanel");
			ifDie = true;

			hittable = false;

			if(settings.enableSound)
			{
				soundSource.audio.clip = dieSounds[Random.Range(0,dieSounds.Length)];
				soundSource.audio.Play();
			}

			if(TerrainLoader.Mode == Blocksters.Terrain.chunk.WorldMode.Hardcore)
			{
				HardcoreDie();
			}
		}
	}

	int hearthCount
	{
		get { return inventory.Count("Dragon Heart", 0); }
	}

	/// <summary>
	/// Drops every stored item except Dragon Hearts at the floored block position under the player.
	/// It then unequips everything and empties each slot that holds no Dragon Heart.
	/// </summary>
	void DropInventory()
	{
		var pos 	= transform.position;
		var blockXYZ 	= new Blocksters.MathLib.Vector3i(Mathf.FloorToInt(pos.x),Mathf.FloorToInt(pos.y),Mathf.FloorToInt(pos.z));

		foreach(InvGameItem item in inventory.storage)
		{
			if(item != null && item.baseItem.name != "Dragon Heart")
			{
				inventory.DropLoot(blockXYZ, item, true);
			}
		}

		equipment.UnequipAll();

		for(int i = 0; i < inventory.storage.size; i++)
		{
			if(inventory.storage[i] == null || inventory.storage[i].baseItem.name != "Dragon Heart")
				inventory.storage[i] = null;
		}
	}
	
	void HardcoreDie()
	{
		// Spending a heart lets the game continue; without one, the die button is rewired to exit
		// without saving.
		if(hearthCount > 0)
		{
			inventory.Collect("Dragon Heart", 0, -1);
			DropInventory();
		}
		else
		{
			hardcore.HardcoreReset();
			
			SendMessage("StopCoroutines");
		
			dieButton.target = GameObject.FindWithTag("Settings");
			dieButton.functionName = "ExitToMenuWithoutSaving";
			dieButtonLabel.text = Language.Get("Exit_To_Menu_Button");
			dieLable.text = Language.Get("GameOver");
		}
	}

	private void AddjustCurrentHealth(float adj)
	{
		// This is parsed as (not hittable and not healing) or PlantCatcher.
		if(!hittable && adj <= 0 || TerrainLoader.Mode == Blocksters.Terrain.chunk.WorldMode.PlantCatcher)
			return;

		health.Value += adj;
	}
	
	void RespawnPlayer() //Called By Trigger at Fade . Fadeing function.
	{
		Debug.Log("Respawning player");

		GameObject fade = GameObject.FindWithTag("Fade");
		FadeDie fd = fade.GetComponent<FadeDie>();
		fd.FadeBack(2f);
		ifDie = false;
		SendMessage("Respawn");
		SendMessage("LostExp");
		
		breath.Value = breath.MaxValue;
		
		Debug.Log("Adjusting Health");
		// Health is refilled while hittable is still false, which the guard allows because the
		// change is positive.
		health.Value = health.MaxValue;
		GameObject.FindWithTag("Settings").SendMessage("GameMode");
		
		StartCoroutine(Hittable());
	}
	
	IEnumerator Hittable()
	{
		yield return new WaitForSeconds(10);
		hittable = true;
	}

	public void HealthLevelUp(int adj)
	{
		health.BaseMaxValue += adj;
		health.Value = health.MaxValue;
	}

	public void Sleep()
	{
		StartCoroutine(HaveSleep());
	}

	/// <summary>
	/// Fades to black, advances the day after two seconds, then refills health, breath and mana.
	/// </summary>
	IEnumerator HaveSleep()
	{
		Fade.DoFade(Color.black, 2f, 2f, 2f);
		yield return new WaitForSeconds(2f);
	
		dayTime.Sleep(0.33f);

		health.Value = health.MaxValue;
		breath.Value = breath.MaxValue;
		mana.Value = mana.MaxValue;
	}
}
