/*
 * Grows a spruce at the plant object's block, one vertical layer each growEvery seconds. GrowCheck
 * polls the world block every second and starts or stops Growing depending on that block, or
 * removes the object if the block is no longer a spruce plant before growth began. Growing writes
 * bark up the trunk and sends each leaf layer through world.Modify as one batch. The shared step
 * counter picks the layer, and the object destroys itself once the crown is finished.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Blocksters.MathLib;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;


public class SprucePlant : MonoBehaviour
{
	private Transform tr;
	private int step;
	
	private TerrainLoader terrain;
	private IWorld world;	

	private BlockType type;
	private bool canGrow;
	private bool growing;
	
	public float growEvery;
	
	private int height;
	private int radius;
	private int radius2;
	
	public void Start () {
		tr = gameObject.transform;
		terrain = GameObject.FindGameObjectWithTag("Terrain").GetComponent<TerrainLoader>();
		world = terrain.world;
		// The integer overload excludes the upper bound, so the trunk is 6, 7 or 8 blocks.
		height = UnityEngine.Random.Range(6, 9);
		growing = false;
		StartCoroutine(GrowCheck());
	}
		
	IEnumerator<YieldInstruction> GrowCheck()
	{
		yield return new WaitForSeconds(2f);
		
		while(true)
		{
			int x = Mathf.FloorToInt(tr.position.x);
			int y = Mathf.FloorToInt(tr.position.y);
			int z = Mathf.FloorToInt(tr.position.z);
			
			type = world[x, y, z].type;
			canGrow = type.name != "Unknown";
			
			if (canGrow && !growing)
			{
				// Started and stopped by name, because StopCoroutine with a string only stops
				// coroutines that were started by that string.
				StartCoroutine("Growing");
				growing = true;
			}
			else if (!canGrow && growing)
			{
				StopCoroutine("Growing");
				growing = false;
			}
			
			// Only while step is 0, so once a layer has been placed, a changed block no longer
			// removes the plant.
			if (step == 0 && canGrow && type.name != "Spruce Plant")
			{
				Destroy(gameObject);
			}
			
			yield return new WaitForSeconds(1f);
		}
	}

	IEnumerator Growing()
	{
		while(true)
		{
			yield return new WaitForSeconds(growEvery);
			
			int x = Mathf.FloorToInt(tr.position.x);
			// Each tick works one layer higher, because step is added to the base height.
			int y = Mathf.FloorToInt(tr.position.y + step);
			int z = Mathf.FloorToInt(tr.position.z);
			
			if (step < height)
			{
				world[x, y, z] = GetBarkBlock();
			}

			// Leaves cover the seven layers from height - 5 up to height + 1. Since height is at
			// least 6, step 0 never gets leaves.
			if(step <= height + 1 && step >= height - 5)
			{
				Dictionary<Vector3i, Block> delta = new Dictionary<Vector3i, Block>(new Vector3iEqualityComparer());
			
				if (step == height - 5)
				{
					radius = 5;
					// A cell is leafy when xx*xx + zz*zz < radius2. Here radius2 is 27, so (5,1)
					// gives 26 and is kept, while (5,2) gives 29 and is dropped.
					radius2 = (radius * radius) + 2;
				}
				else if (step == height - 4)
				{
					radius = 4;
					radius2 = (radius * radius) + 1;
				}
				else if (step == height - 3)
				{
					radius = 3;
					radius2 = (radius * radius) + 3;
				}
				else if (step == height - 2)
				{
					radius = 2;
					radius2 = (radius * radius) + 4;
				}
				else if (step == height - 1)
				{
					radius = 2;
					radius2 = (radius * radius) + 1;
				}
				else if (step == height)
				{
					radius = 1;
					radius2 = (radius * radius) + 1;
				}
				else if (step == height + 1)
				{
					radius = 1;
					radius2 = (radius * radius);
				}
				
				for(int xx = -radius; xx <= radius; ++xx)
				{
					for(int zz = -radius; zz <= radius; ++zz)
					{
						float sqrMag = (new Vector3(xx, 0, zz)).sqrMagnitude;
						if(sqrMag < radius2)
						{
							// Below the top, the centre column is skipped so trunk bark is not
							// overwritten. Each cell is added by only one of the two branches, so
							// Dictionary.Add never sees a duplicate key.
							if (xx + x != x || zz + z != z)
							{
								if(step < height)
								{
									delta.Add(new Vector3i(xx + x, y, zz + z), GetLeavesBlock());
								}
							}
							if (step >= height)
							{
								delta.Add(new Vector3i(xx + x, y, zz + z), GetLeavesBlock());
							}
						}
					}
				}

				{
					world.Modify(delta);	
				}
			}
			step += 1;
			// After height + 2 layers the object is destroyed, which also ends both coroutines.
			if (step >= height + 2)
			{
				Destroy(gameObject);
			}	
			
			Debug.Log ("Spruce tree is growed up");
		}
	}
	
	protected Block GetBarkBlock()
	{
		// If the block cannot be built, the method falls back to a None block instead of throwing.
		try
		{
			return new Block(BlockTypes.Bark);
		}
		catch (Exception ex)
		{
			return new Block(BlockTypes.None);
		}
	}
	
	protected Block GetLeavesBlock()
	{
		try
		{
			return new Block(BlockTypes.PineLeaves);
		}
		catch (Exception ex)
		{
			return new Block(BlockTypes.None);
		}
	}
}
