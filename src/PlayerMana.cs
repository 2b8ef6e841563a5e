/*
 * Raises mana's base maximum, then refills mana to the new maximum.
 */
using UnityEngine;

public class PlayerMana : MonoBehaviour
{
	public CharStat mana;

	void Start () {	}

	public void AddjustMaxMana(float adj)
	{
		mana.BaseMaxValue	+= adj;
		mana.Value			 = mana.MaxValue;
	}
}
