/*
 * In Survival mode this stat always reads as full, and any write stores MaxValue; other modes use
 * CharStat's normal value.
 */
using Blocksters.Terrain.chunk;
using UnityEngine;

public class SurvivalCharStat : CharStat 
{
	public override float Value
	{
		get {
			if(TerrainLoader.Mode == WorldMode.Survival)
			{
				return MaxValue;
			}
			return base.Value;
		}
		set {
			if(TerrainLoader.Mode == WorldMode.Survival)
			{
				base.Value = MaxValue;
			}
			else
			{
				base.Value = value;
			}
		}
	}
	
}
