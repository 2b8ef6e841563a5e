/*
 * Places the equipped block as the base placer does, then, depending on plantType and the exact
 * name of the block type directly below, spawns a new GameObject carrying the matching plant
 * component and hands it this placer's growEvery. The block is written first and stays whatever
 * the ground, so on unsuitable ground it is placed with no plant object. Each plant type has one
 * branch; Dirt, Grass, Forgotten Grass, Sand and Snow are the only grounds named.
 */
using UnityEngine;

using Blocksters.MathLib;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;

public class PlantPlacer : Placer 
{
	/// <summary>
	/// Selects the single branch of PlaceBlock that runs; each value has its own plant component
	/// and ground list.
	/// </summary>
	public enum PlantType
	{
		Oak,
		Apple,
		Cactus,
		Acacia,
		Birch,
		Palm,
		Poplar,
		Baobab,
		JungleTree,
		Spruce,
		Pine,
		JungleBush
	};
	
	/// <summary>
	/// Defaults to Oak; set per instance, so one placer spawns one plant kind.
	/// </summary>
	public PlantType plantType = PlantType.Oak;
	/// <summary>
	/// Copied unchanged onto each spawned plant component at placement time.
	/// </summary>
	public float growEvery = 60.0f;
	
	/// <summary>
	/// Overrides only the world write, so the overlap check, experience message, animation and
	/// sound from Placer still run before it.
	/// </summary>
	protected override void PlaceBlock(Blocksters.Terrain.chunk.IWorld world, Vector3i placePos, GameObject player)
	{
		Block placeBlock = TakeEquippedBlock();
		
		//place a sapling down
		world[placePos.X, placePos.Y, placePos.Z] = placeBlock;
		// Read after the write and one cell down; names are compared with exact, case-sensitive
		// string equality, so a differently spelled type never matches.
		BlockType blockBeneath = world[placePos.X, placePos.Y-1, placePos.Z].type;
		
		//OAK
		if(plantType == PlantType.Oak)
		{
			// Oak takes Dirt, Grass or Forgotten Grass; Apple, Birch, JungleTree and JungleBush
			// use the same three.
			if(blockBeneath.name == "Dirt" || blockBeneath.name == "Grass" || blockBeneath.name == "Forgotten Grass" )
			{
				GameObject plant = new GameObject("OakPlant");
				// The object sits at the cell's integer corner, not the +0.5 centre used for the
				// selector.
				plant.transform.position = new Vector3(placePos.X,placePos.Y,placePos.Z);
				// AddComponent already returns the component; GetComponent on this fresh object
				// fetches that same one to set growEvery.
				plant.AddComponent<OakPlant>();
				OakPlant oakPlant = plant.GetComponent<OakPlant>();
				oakPlant.growEvery = growEvery;
			}
		}
		else if(plantType == PlantType.Apple)
		{
			if(blockBeneath.name == "Dirt" || blockBeneath.name == "Grass" || blockBeneath.name == "Forgotten Grass" )
			{
				GameObject plant = new GameObject("ApplePlant");
				plant.transform.position = new Vector3(placePos.X,placePos.Y,placePos.Z);
				plant.AddComponent<ApplePlant>();
				ApplePlant applePlant = plant.GetComponent<ApplePlant>();
				applePlant.growEvery = growEvery;
			}
		}
		else if(plantType == PlantType.Cactus)
		{
			// Cactus, Acacia and Palm grow only on Sand.
			if(blockBeneath.name == "Sand")
			{
				GameObject plant = new GameObject("CactusPlant");
				plant.transform.position = new Vector3(placePos.X,placePos.Y,placePos.Z);
				plant.AddComponent<CactusPlant>();
				CactusPlant cactusPlant = plant.GetComponent<CactusPlant>();
				cactusPlant.growEvery = growEvery;
			}
		}
		else if(plantType == PlantType.Acacia)
		{
			if(blockBeneath.name == "Sand")
			{
				GameObject plant = new GameObject("AcaciaPlant");
				plant.transform.position = new Vector3(placePos.X,placePos.Y,placePos.Z);
				plant.AddComponent<AcaciaPlant>();
				AcaciaPlant acaciaPlant = plant.GetComponent<AcaciaPlant>();
				acaciaPlant.growEvery = growEvery;
			}
		}
		else if(plantType == PlantType.Birch)
		{
			if(blockBeneath.name == "Dirt" || blockBeneath.name == "Grass" || blockBeneath.name == "Forgotten Grass" )
			{
				GameObject plant = new GameObject("BirchPlant");
				plant.transform.position = new Vector3(placePos.X,placePos.Y,placePos.Z);
				plant.AddComponent<BirchPlant>();
				BirchPlant birchPlant = plant.GetComponent<BirchPlant>();
				birchPlant.growEvery = growEvery;
			}
		}
		else if(plantType == PlantType.Palm)
		{
			if(blockBeneath.name == "Sand")
			{
				GameObject plant = new GameObject("PalmPlant");
				plant.transform.position = new Vector3(placePos.X,placePos.Y,placePos.Z);
				plant.AddComponent<PalmPlant>();
				PalmPlant palmPlant = plant.GetComponent<PalmPlant>();
				palmPlant.growEvery = growEvery;
			}
		}
		else if(plantType == PlantType.Poplar)
		{
			// Poplar and Baobab accept Sand as well as the three soil types.
			if(blockBeneath.name == "Sand" || blockBeneath.name == "Dirt" || blockBeneath.name == "Grass" || blockBeneath.name == "Forgotten Grass" )
			{
				GameObject plant = new GameObject("PoplarPlant");
				plant.transform.position = new Vector3(placePos.X,placePos.Y,placePos.Z);
				plant.AddComponent<PoplarPlant>();
				PoplarPlant poplarPlant = plant.GetComponent<PoplarPlant>();
				poplarPlant.growEvery = growEvery;
			}
		}
		else if(plantType == PlantType.Baobab)
		{
			if(blockBeneath.name == "Sand" || blockBeneath.name == "Dirt" || blockBeneath.name == "Grass" || blockBeneath.name == "Forgotten Grass" )
			{
				GameObject plant = new GameObject("BaobabPlant");
				plant.transform.position = new Vector3(placePos.X,placePos.Y,placePos.Z);
				plant.AddComponent<BaobabPlant>();
				BaobabPlant baobabPlant = plant.GetComponent<BaobabPlant>();
				baobabPlant.growEvery = growEvery;
			}
		}
		else if(plantType == PlantType.JungleTree)
		{
			if(blockBeneath.name == "Dirt" || blockBeneath.name == "Grass" || blockBeneath.name == "Forgotten Grass" )
			{
				GameObject plant = new GameObject("JungleTreePlant");
				plant.transform.position = new Vector3(placePos.X,placePos.Y,placePos.Z);
				plant.AddComponent<JungleTreePlant>();
				JungleTreePlant jungleTreePlant = plant.GetComponent<JungleTreePlant>();
				jungleTreePlant.growEvery = growEvery;
			}
		}
		else if(plantType == PlantType.Spruce)
		{
			// Spruce and Pine need Snow beneath.
			if(blockBeneath.name == "Snow")
			{
				GameObject plant = new GameObject("SprucePlant");
				plant.transform.position = new Vector3(placePos.X,placePos.Y,placePos.Z);
				plant.AddComponent<SprucePlant>();
				SprucePlant sprucePlant = plant.GetComponent<SprucePlant>();
				sprucePlant.growEvery = growEvery;
			}
		}
		else if(plantType == PlantType.Pine)
		{
			if(blockBeneath.name == "Snow")
			{
				GameObject plant = new GameObject("PinePlant");
				plant.transform.position = new Vector3(placePos.X,placePos.Y,placePos.Z);
				plant.AddComponent<PinePlant>();
				PinePlant pinePlant = plant.GetComponent<PinePlant>();
				pinePlant.growEvery = growEvery;
			}
		}
		else if(plantType == PlantType.JungleBush)
		{
			// Last branch; a plantType value outside the enum falls through every branch and
			// spawns nothing, leaving just the block.
			if(blockBeneath.name == "Dirt" || blockBeneath.name == "Grass" || blockBeneath.name == "Forgotten Grass" )
			{
				GameObject plant = new GameObject("JungleBushPlant");
				plant.transform.position = new Vector3(placePos.X,placePos.Y,placePos.Z);
				plant.AddComponent<JungleBushPlant>();
				JungleBushPlant jungleBushPlant = plant.GetComponent<JungleBushPlant>();
				jungleBushPlant.growEvery = growEvery;
			}
		}
	}
}
