/*
 * Fills the stats panel's labels from the character's stats and skill modifiers. It also colours
 * the upgrade buttons active or inactive, depending on whether skill points remain and on
 * per-skill caps. Start subscribes CollectStats to the level-up event and runs it once. Each
 * level-up handler checks the same conditions, applies its change, spends one skill point and
 * calls CollectStats so the panel matches the new values.
 */
using Blocksters.Terrain.chunk;
using UnityEngine;

public class StatsCollector : MonoBehaviour
{

	public PlayerHealth health;
	public CharStat healthStat;
	public CharStat breathStat;
	public CharStat manaStat;
	public Experience experience;
	public SkillsModifier skills;
	public DayTimeManager time;
	public InvEquipment equipment;
	/// <summary>
	/// Base size plus the skill's loot distance, then passed through the equipment's LootDistance
	/// adjustment.
	/// </summary>
	public float colliderSize {get{ return equipment.ApplyStats(InvStat.Identifier.LootDistance, _colliderSize + skills.lootDistance); }}
	public UILabel healthStats;
	public UILabel manaStats;
	
	public UILabel flySpeedStats;
	public UILabel swordAttackStats;
	public UILabel magicAttackStats;
	public UILabel bowAttackStats;
	public UILabel digSpeedStats;
	public UILabel lootStats;
	public UILabel controlStats;
	public UILabel bowStats;
	public UILabel gunStats;
	public UILabel breathStats;
	
	public UIWidget[] buttons;
	public UIWidget[] lootButtons;
	public UIWidget[] walkButtons;
	public UIWidget[] flyButtons;
	public UIWidget[] digButtons;
	public Color activeColor;
	public Color notActiveColor;
	
	
	
	public float _colliderSize;
	public UILabel skillPointsLabel;
	
	public void Start()
	{
		// stat and experience are separate fields. Only stat's level-up event refreshes the panel;
		// skill point changes rely on the handlers calling CollectStats.
		stat.LvlUpAction += CollectStats;
		CollectStats();
	}
	
	public Experience stat;
	
	public void CollectStats()
	{
		string health = healthStat.Value.ToString("F1");
		string maxHealth = healthStat.MaxValue.ToString("F1");
		
		string maxBreath = breathStat.MaxValue.ToString("F1");
		
		string mana = manaStat.Value.ToString("F1");
		string maxMana =  manaStat.MaxValue.ToString("F1");
		
		string flySpeed = skills.flySpeed.ToString("F1");
		string swordAttack = skills.swordDamage.ToString("F1");
		string magicAttack = skills.magicDamage.ToString("F1");
		string bowAttack = skills.bowDamage.ToString("F1");
		string lootDistance = skills.lootDistance.ToString("F1");
		string walkSpeed = skills.forwardSpeed.ToString("F2");
		string bowForce = skills.bowForce.ToString("F1");
		string gunForce = skills.gunPower.ToString("F1");
		// Lerp clamps digSpeed to 0..1 and maps it from 10 down to 0. A digSpeed of 0.2 displays
		// 8.0, and 1 displays 0.0.
		string SpeedDiging = Mathf.Lerp(10, 0, skills.digSpeed).ToString("F1");
		
		// [00FF00] is a colour tag in the label text that shows the numbers in green.
		healthStats.text = Language.Get("Health") + " [00FF00]" + health + " / " + maxHealth;
		breathStats.text = Language.Get("Breath") + " [00FF00]" + maxBreath;
		manaStats.text = Language.Get("Mana") + " [00FF00]" + mana + " / " + maxMana;
		
		flySpeedStats.text = Language.Get("Fly_Speed") + " [00FF00]+" + flySpeed;
		swordAttackStats.text = Language.Get("Sword_Damage") + " [00FF00]+" + swordAttack;
		magicAttackStats.text = Language.Get("Magic_Damage") + " [00FF00]+" + magicAttack;
		bowAttackStats.text = Language.Get("Arrow_Damage") + " [00FF00]+" + bowAttack;
		digSpeedStats.text = Language.Get("Dig_Speed") + " [00FF00]" + SpeedDiging;
		
		gunStats.text = Language.Get("Gun_Power") + " [00FF00]+" + gunForce;
		lootStats.text = Language.Get("Loot_Distance") + " [00FF00]+" + lootDistance;
		controlStats.text = Language.Get("Walk_Speed") + " [00FF00]+" + walkSpeed;
		bowStats.text = Language.Get("Bow_Shoot_Force") + " [00FF00]+" + bowForce;
		
		
		// The point counter appears only while points remain.
		skillPointsLabel.gameObject.SetActive(experience.skillPoints > 0);
		skillPointsLabel.text = experience.skillPoints.ToString();
		
		foreach(UIWidget button in buttons)
		{
			if(experience.skillPoints > 0)
			{
				button.color = activeColor;
			}
			else
			{
				button.color = notActiveColor;
			}
		} 
		
		foreach(UIWidget button in lootButtons)
		{
			// These caps (loot below 6, walk below 4, fly below 10, dig above 0.2) match the
			// checks in the corresponding handlers. Change both together, or buttons will look
			// active while the click does nothing.
			if(experience.skillPoints > 0 && skills.lootDistance < 6)
			{
				button.color = activeColor;
			}
			else
			{
				button.color = notActiveColor;
			}
		} 
		
		foreach(UIWidget button in walkButtons)
		{
			if(experience.skillPoints > 0 && skills.forwardSpeed < 4)
			{
				button.color = activeColor;
			}
			else
			{
				button.color = notActiveColor;
			}
		} 
		foreach(UIWidget button in flyButtons)
		{
			if(experience.skillPoints > 0 && skills.flySpeed < 10)
			{
				button.color = activeColor;
			}
			else
			{
				button.color = notActiveColor;
			}
		} 
		foreach(UIWidget button in digButtons)
		{
			if(experience.skillPoints > 0 && skills.digSpeed > 0.2)
			{
				button.color = activeColor;
			}
			else
			{
				button.color = notActiveColor;
			}
		} 
	}
	
	private void BreathSkillLevelUp()
	{
		// Without a spare point, the call changes nothing and the panel is not refreshed.
		if(experience.skillPoints > 0)
		{
			
			// Breath raises the stat's base maximum directly by 1 instead of going through the
			// skill modifiers.
			breathStat.BaseMaxValue += 1;
			experience.skillPoints--;
			
			CollectStats();
		}
	}
	
	private void LootSkillLevelUp()
	{
		if(experience.skillPoints > 0 && skills.lootDistance < 6)
		{
			
			
			skills.LootDistanceModifier(0.1f);
			experience.skillPoints--;
			
			CollectStats();
		}
	}
	
	private void FlySkillLevelUp()
	{
		if(experience.skillPoints > 0 && skills.flySpeed < 10)
		{
			
			
			skills.FlySpeedModifier(0.1f);
			experience.skillPoints--;
			
			CollectStats();
		}
	}
	
	private void HealthLevelUp()
	{
		if(experience.skillPoints > 0)
		{
			// Health and mana are raised by sending a message to the Player-tagged object with an
			// amount of 10.
			GameObject.FindWithTag("Player").SendMessage("HealthLevelUp", 10);
			experience.skillPoints--;
			
			
			CollectStats();
		}
	}
	
	private void ManaLevelUp()
	{
		if(experience.skillPoints > 0)
		{
			GameObject.FindWithTag("Player").SendMessage("AddjustMaxMana", 10f);
			experience.skillPoints--;
			
			CollectStats();
		}
	}
	
	private void SwordAttackLevelUp()
	{
		if(experience.skillPoints > 0)
		{
			skills.AttackModifier(1);
			experience.skillPoints--;
			
			
			CollectStats();
		}
	}
	
	private void MagicAttackLevelUp()
	{
		if(experience.skillPoints > 0)
		{
			skills.MagicModifier(1);
			experience.skillPoints--;
			
			CollectStats();
		}
	}
	
	private void BowAttackLevelUp()
	{
		if(experience.skillPoints > 0)
		{
			skills.BowDamageModifier(1);
			experience.skillPoints--;
			
			CollectStats();
		}
	}
	
	private void BowShootPowerLevelUp()
	{
		if(experience.skillPoints > 0)
		{
			skills.BowForceModifier(10);
			experience.skillPoints--;
			
			CollectStats();
		}
	}
	
	private void GunAttackLevelUp()
	{
		if(experience.skillPoints > 0)
		{
			skills.GunPowerModifier(1);
			experience.skillPoints--;
			
			CollectStats();
		}
	}
	
	private void DigSpeedLevelUp()
	{
		if(experience.skillPoints > 0 && skills.digSpeed > 0.2)
		{
			
			skills.DigSpeedModifier(0.01f);
			experience.skillPoints--;
			
			CollectStats();
		}
	}
	
	private void MoveSpeedLevelUp()
	{
		if(experience.skillPoints > 0 && skills.forwardSpeed < 4)
		{
			// Forward, backward and sideways speeds all grow, but only forward speed is checked
			// against the cap of 4.
			skills.ForwardSpeedModifier(0.05f);
			skills.BackwardSpeedModifier(0.040000003f);
			skills.SidewaySpeedModifier(0.040000003f);
			
			experience.skillPoints--;
			
			CollectStats();
		}
	}
	
}
