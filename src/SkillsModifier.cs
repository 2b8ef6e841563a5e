/*
 * Holds per-character stat modifiers that are stored through CharPrefs. LoadModifiers must run
 * before the fields mean anything. On a character's first start, Init derives each modifier from
 * older stored stats and saves the results; otherwise Load reads the saved modifiers back. The
 * adjuster methods change the fields in memory only, and nothing is stored until SaveModifiers
 * runs, which writes every field and then calls Save.
 */
using UnityEngine;


public class SkillsModifier : MonoBehaviour {
	public float swordDamage = 0f;
	public float magicDamage = 0f;
	public float flySpeed = 0f;
	public float bowForce = 0f;
	public float bowDamage = 0f;
	public float lootDistance = 0f;
	public float forwardSpeed = 0f;
	public float backwardSpeed = 0f;
	public float sidewaySpeed = 0f;
	public float digSpeed = 0f;
	public float gunPower = 0f;

	bool firstStart;

	public void LoadModifiers()
	{
		// A missing flag counts as a first start, because the default is 1.
		firstStart = (CharPrefs.Current().GetInt("First Start", 1) == 1);
		if (firstStart)
		{
			Init();
		}
		else
		{
			Load();
		}
	}

	void Init()
	{
		// Each base stat is reduced so that its default becomes a modifier of 1: a stored 10 gives
		// 10 - 9 = 1, and a stored 15 would give 6.
		swordDamage = CharPrefs.Current().GetFloat("Sword Damage "+0, 10f);
		swordDamage -= 9;

		magicDamage = CharPrefs.Current().GetFloat("Magic Damage "+0, 20f);
		magicDamage -= 19;

		flySpeed = CharPrefs.Current().GetFloat("Flying Speed", 5f);
		flySpeed -= 4;

		bowForce = CharPrefs.Current().GetFloat("Bow Shoot Force", 20f);
		bowForce -= 19;

		bowDamage = CharPrefs.Current().GetFloat("Bow Damage", 5f);
		bowDamage -= 4;

		lootDistance = CharPrefs.Current().GetFloat("Loot Distance", 4f);
		lootDistance -= 3;
		
		forwardSpeed = CharPrefs.Current().GetFloat("Forward Speed", 6f);
		forwardSpeed -= 5;
		
		backwardSpeed = CharPrefs.Current().GetFloat("Backward Speed", 4f);
		backwardSpeed -= 3;
		
		sidewaySpeed = CharPrefs.Current().GetFloat("Sideway Speed", 4f);
		sidewaySpeed -= 3;
		
		// Dig speed and gun power are read with no offset, from the same keys that SaveModifiers
		// writes.
		digSpeed = CharPrefs.Current().GetFloat("Digging Speed modifier", 1f);

		gunPower = CharPrefs.Current().GetFloat("Gun Power modifier", 0f);

		// Clearing the flag before saving makes the next LoadModifiers call take the Load path.
		firstStart = false;
		CharPrefs.Current().SetInt("First Start", firstStart ? 1 : 0);

		SaveModifiers();
		Debug.Log("Modifiers initialized");
	}
	
	public void SaveModifiers()
	{
		CharPrefs.Current().SetFloat("Sword modifier", swordDamage);
		CharPrefs.Current().SetFloat("Magic modifier", magicDamage);
		
		CharPrefs.Current().SetFloat("Fly Speed modifier", flySpeed);
		
		CharPrefs.Current().SetFloat("Bow Force modifier", bowForce);
		CharPrefs.Current().SetFloat("Bow Damage modifier", bowDamage);
		
		CharPrefs.Current().SetFloat("Loot Distance modifier", lootDistance);
		
		CharPrefs.Current().SetFloat("Forward Speed modifier", forwardSpeed);
		CharPrefs.Current().SetFloat("Backward Speed modifier", backwardSpeed);
		CharPrefs.Current().SetFloat("Sideway Speed modifier", sidewaySpeed);

		CharPrefs.Current().SetFloat("Digging Speed modifier", digSpeed);

		CharPrefs.Current().SetFloat("Gun Power modifier", gunPower);
		// Save is called only after every modifier key has been set.
		CharPrefs.Current().Save();
	
		Debug.Log("Modifiers saved");
	}

	void Load()
	{
		// A default of 1 applies to any key that was never saved; gun power alone defaults to 0.
		swordDamage = CharPrefs.Current().GetFloat("Sword modifier", 1f);
		magicDamage = CharPrefs.Current().GetFloat("Magic modifier", 1f);
		flySpeed = CharPrefs.Current().GetFloat("Fly Speed modifier", 1f);
		bowForce = CharPrefs.Current().GetFloat("Bow Force modifier", 1f);
		bowDamage = CharPrefs.Current().GetFloat("Bow Damage modifier", 1f);
		lootDistance = CharPrefs.Current().GetFloat("Loot Distance modifier", 1f);
		forwardSpeed = CharPrefs.Current().GetFloat("Forward Speed modifier", 1f);
		backwardSpeed = CharPrefs.Current().GetFloat("Backward Speed modifier", 1f);
		sidewaySpeed = CharPrefs.Current().GetFloat("Sideway Speed modifier", 1f);
		digSpeed = CharPrefs.Current().GetFloat("Digging Speed modifier", 1f);
		gunPower = CharPrefs.Current().GetFloat("Gun Power modifier", 0f);
		// corrupted data fix
		if(digSpeed <= 0.1)
		{
			// A dig speed at or below 0.1 is reset to 1 and written back at once, so the reset
			// holds on the next load.
			digSpeed = 1f;
			SaveModifiers();
		}

		Debug.Log("Modifiers loaded");
	}

	public void AttackModifier(float damage)
	{
		// Each adjuster adds its argument to one field, and callers must call SaveModifiers to
		// keep the change.
		swordDamage += damage;
		Debug.Log("Adjusting sword modifier");
	}

	public void MagicModifier(float damage)
	{
		magicDamage += damage;
		Debug.Log("Adjusting magic modifier");
	}

	public void FlySpeedModifier(float speed)
	{
		flySpeed += speed;
		Debug.Log("Adjusting flying modifier");
	}

	public void BowForceModifier(float force)
	{
		bowForce += force;
		Debug.Log("Adjusting bow force modifier");
	}

	public void BowDamageModifier(float damage)
	{
		bowDamage += damage;
		Debug.Log("Adjusting bow damage modifier");
	}

	public void LootDistanceModifier(float distance)
	{
		lootDistance += distance;
		Debug.Log("Adjusting loot modifier");
	}

	public void ForwardSpeedModifier(float speed)
	{
		forwardSpeed += speed;
		Debug.Log("Adjusting speed modifier");
	}

	public void BackwardSpeedModifier(float speed)
	{
		backwardSpeed += speed;
		Debug.Log("Adjusting speed modifier");
	}

	public void SidewaySpeedModifier(float speed)
	{
		sidewaySpeed += speed;
		Debug.Log("Adjusting speed modifier");
	}

	public void DigSpeedModifier(float speed)
	{
		// Unlike the other adjusters this one subtracts, so a positive speed lowers digSpeed: 1 -
		// 0.2 = 0.8.
		digSpeed  -= speed;
		Debug.Log("Adjusting dig speed modifier");
	}

	public void GunPowerModifier(float power)
	{
		gunPower += power;
		Debug.Log("Adjusting gun power modifier");
	}

}
