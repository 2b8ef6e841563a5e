/*
 * Every second, adds recoverSpeed to the stat after the equipment adjusts it for the chosen
 * modifier.
 */
using System.Collections;
using UnityEngine;

public class RecoverStat : MonoBehaviour
{
	public CharStat stat;
	public float recoverSpeed;
	public InvStat.Identifier modifier;
	public InvEquipment equipment;

	IEnumerator Start()
	{
		while(true)
		{
			yield return new WaitForSeconds(1);

			var adjust = equipment.ApplyStats(modifier, recoverSpeed);

			stat.Value += adjust;
		}
	}
}
