/*
 * Grows a tree of terrain blocks upward from the cell where this object sits. Start links to the
 * terrain world, builds the bark, leaves and apple blocks, and picks a random height. GrowCheck
 * then checks once a second the block at the object's position. It starts or stops the
 * GrowingApples coroutine depending on whether that block's type is known. GrowingApples places
 * one growth stage every growEvery seconds and destroys the object once the last stage is done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Blocksters.Terrain.chunk;
using Blocksters.MathLib;


public class ApplePlant:MonoBehaviour
{
	
	// Instance of Transform class
	private Transform tr;
	
	//Current growth step
	private int step;

	//Links to terrain
	private TerrainLoader terrain;
	private IWorld world;
	private Block barkBlock,appleLeavesBlock,appleBlock;
	private BlockType type;

	private bool canGrow; 
	private bool growing;


	public float growEvery;

	private int height;

	#region MonoBehaviour Callbacks
	
	// Method invoked by engine after Awake
	public void Start()
	{
		//Get instace of Transform class
		tr = gameObject.transform;

		//Link to terrain
		terrain = GameObject.FindGameObjectWithTag("Terrain").GetComponent<TerrainLoader>();
		world = terrain.world;
		barkBlock = GetBarkBlock();
		appleLeavesBlock = GetAppleLeavesBlock();
		appleBlock = GetAppleBlock();

		//Random height of the tree
		height = UnityEngine.Random.Range(6, 10);

		growing = false;
		StartCoroutine(GrowCheck());
	}
	
#endregion
	private IEnumerator<YieldInstruction> GrowCheck()
	{
		yield return new WaitForSeconds(2f);
		Debug.Log("Going to grow");
		while (true) {
			int x = Mathf.FloorToInt(tr.position.x);
			int y = Mathf.FloorToInt(tr.position.y);
			int z = Mathf.FloorToInt(tr.position.z);

			type = world[x,y,z].type;

			// Any block type other than "Unknown" allows growth.
			canGrow =  type.name != "Unknown";

			if (canGrow && !growing) {	
				Debug.Log("Starting to grow");
				// The coroutine is started by its name so that StopCoroutine with the same string
				// can stop it; both strings must match the method name.
				StartCoroutine("GrowingApples");
				growing = true;
	
			} else if (!canGrow && growing) {
				StopCoroutine("GrowingApples"); 
				growing = false;
		
			}

			// Before the first stage has been placed, a known block that is not the plant removes
			// the object.
			if (step == 0 && canGrow && type.name != "Apple Tree Plant") {
				Destroy(gameObject);
			}

			yield return new WaitForSeconds(1);
		}
	}


	private IEnumerator GrowingApples()
	{
		while(true) {
			yield return new WaitForSeconds(growEvery);
			int x = Mathf.FloorToInt(tr.position.x);
			// The row rises with step; for height 6, bark goes at steps 0 to 3, the leaf cluster
			// at step 4 and the apples at step 5.
			int y = Mathf.FloorToInt(tr.position.y + step);
			int z = Mathf.FloorToInt(tr.position.z);

			// Trunk
			if (step < height - 2) {
				world[x, y, z] = barkBlock;
			}

			//Apple and leaves cluster
			if (step == height - 2) {

				Dictionary<Vector3i, Block> delta = new Dictionary<Vector3i, Block>(new Vector3iEqualityComparer());

				int radius = 4;
				// Cells whose squared distance from the centre is below 21 become leaves, so the
				// ball reaches slightly past radius 4.
				int radius2 = radius * radius + 5;
				for (int xx = -radius; xx <= radius; xx++) {
					for (int yy = -radius; yy <= radius; yy++) {
						for (int zz = -radius; zz <= radius; zz++) {
							float sqrMag = new Vector3(xx, yy, zz).sqrMagnitude;

							if (sqrMag < radius2) {
								// The centre column is skipped because the trunk and top leaves
								// below add those keys, and Dictionary.Add throws on a duplicate
								// key.
								if (xx + x != x || zz + z != z) {
									delta.Add(new Vector3i(xx + x, yy + y + 3, zz + z), appleLeavesBlock);
								}
							}
						}
					}
				}

				delta.Add(new Vector3i(x, y, z), barkBlock);
				delta.Add(new Vector3i(x, y + 1, z), barkBlock);
				delta.Add(new Vector3i(x, y + 2, z), barkBlock);
				delta.Add(new Vector3i(x, y + 3, z), barkBlock);
				delta.Add(new Vector3i(x, y + 4, z), barkBlock);
				delta.Add(new Vector3i(x, y + 5, z), barkBlock);

				delta.Add(new Vector3i(x, y + 6, z), appleLeavesBlock);
				delta.Add(new Vector3i(x, y + 7, z), appleLeavesBlock);
				delta.Add(new Vector3i(x, y + 8, z), appleLeavesBlock);

				world.Modify(delta);
			}

			//Apples at 4 branches on top of tree
			if (step == height - 1) {

				Dictionary<Vector3i, Block> delta = new Dictionary<Vector3i, Block>(new Vector3iEqualityComparer());

				// The apples sit two rows below the current one, two cells from the trunk along x
				// and z.
				delta.Add(new Vector3i(x + 2, y - 2, z), appleBlock);
				delta.Add(new Vector3i(x - 2, y - 2, z), appleBlock);
				delta.Add(new Vector3i(x, y - 2, z - 2), appleBlock);
				delta.Add(new Vector3i(x, y - 2, z + 2), appleBlock);

				world.Modify(delta);
			}
			step++;
			if (step >= height) {

				//Destroy apple tree seed
				Destroy(gameObject);
			}
			Debug.Log("Apple tree is growed up");
		}
	}


	#region Block type
	protected Block GetBarkBlock()
	{
		// If constructing the block throws, a BlockTypes.None block is returned instead.
		try {	
			return new Block(BlockTypes.Bark);
		} catch (System.Exception e) {
			return new Block(BlockTypes.None);
		}
		
	}
	
	protected Block GetAppleLeavesBlock()
	{
		try {
			return new Block(BlockTypes.Leaves);
		} catch (System.Exception e) {
			return new Block(BlockTypes.None);
		}
	}
	
	protected Block GetAppleBlock()
	{
		try {
			return new Block(BlockTypes.Apple);
		} catch (System.Exception e) {
			return new Block(BlockTypes.None);
		}
	}

	#endregion
}
