/*
 * Grows a block tree in the voxel world, one horizontal layer at a time, from a plant object
 * sitting in the world. Start picks a random trunk height and one of two width variants, then
 * starts a watcher coroutine. Each second the watcher reads the block at the plant's cell and
 * starts or stops the growth coroutine by name. Before anything is built, it also removes the
 * plant if that cell holds a known block other than the plant. Growth places a full bark disk at
 * the base, then hollow bark rings, then a full cap with a bat spawner inside the hollow, then
 * three fixed leaf layers, and finally destroys the object; the two coroutines share step, so
 * growth resumes where it paused.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Blocksters.Terrain.chunk;
using Blocksters.MathLib;

/// <summary>
/// Component on the plant object; the floored position of its transform is the base centre that
/// every layer is placed around.
/// </summary>
public class BaobabPlant : MonoBehaviour
{
	/// <summary>
	/// Cached transform; its position is read again at every step, so each layer is centred on the
	/// current floored x and z.
	/// </summary>
	private Transform tr;
	/// <summary>
	/// Count of finished layers: steps 0 to height-1 are trunk and height to height+2 are leaves.
	/// GrowCheck reads it as well, and it survives a stop and restart of Growing.
	/// </summary>
	private int step;
	private TerrainLoader terrain;
	/// <summary>
	/// Block store, read and written by integer x, y, z and updated in batches through Modify.
	/// </summary>
	private IWorld world;
	/// <summary>
	/// Block type last read at the plant's own cell by GrowCheck.
	/// </summary>
	private Blocksters.Terrain.chunk.BlockType type;
	private bool canGrow;
	/// <summary>
	/// True while a Growing coroutine is running, so GrowCheck never starts a second copy.
	/// </summary>
	private bool growing;
    /// <summary>
    /// Seconds between layers, set on the component; it is also the delay before the first layer
    /// after every (re)start of Growing.
    /// </summary>
    public float growEvery;
	/// <summary>
	/// Number of trunk layers, 6 to 11.
	/// </summary>
	private int height;
    /// <summary>
    /// 0 gives the wide variant (radius 4 at base and cap, 3 in between), 1 the narrow one (3 and
    /// 2).
    /// </summary>
    private int tall;
    /// <summary>
    /// Half-width of the square scanned for a trunk layer.
    /// </summary>
    private int radius;
    /// <summary>
    /// Exclusive upper bound on squared horizontal distance from the centre for a bark cell in the
    /// current layer.
    /// </summary>
    private int radius2;

	/// <summary>
	/// Needs an object tagged Terrain that carries a TerrainLoader; FindGameObjectWithTag returns
	/// null when none exists, and the GetComponent call would then throw. Random.Range with int
	/// arguments excludes the upper bound, so height is 6–11 and tall is 0 or 1.
	/// </summary>
	public void Start ()
	{
		tr = gameObject.transform;
		terrain = (GameObject.FindGameObjectWithTag ("Terrain")).GetComponent<TerrainLoader> ();
		world = terrain.world;
        height = UnityEngine.Random.Range(6, 12);
        tall  = UnityEngine.Random.Range(0, 2);
		growing = false;
		StartCoroutine (GrowCheck ());
	}

	/// <summary>
	/// Watcher: waits two seconds, then polls the plant's cell once per second for as long as the
	/// object lives.
	/// </summary>
	private IEnumerator<YieldInstruction> GrowCheck ()
	{
		yield return new WaitForSeconds (2.0f);

		while (true) {
			int x = Mathf.FloorToInt (tr.position.x);
			int y = Mathf.FloorToInt (tr.position.y);
			int z = Mathf.FloorToInt (tr.position.z);
			// Reads the plant's own cell, not the cell of the layer being built.
			type = world [x, y, z].type;		

			// Any block type except one named "Unknown" lets growth run; an "Unknown" cell pauses
			// it.
			if (type.name != "Unknown") {
				canGrow = true;
			} else {
				canGrow = false;
			}

			// Growing is started by its string name because StopCoroutine with a string only stops
			// coroutines that were started that way. Stopping discards only Growing's local state.
			// A restart therefore waits growEvery again and then builds the same step.
			if (canGrow == true && growing == false) {
				StartCoroutine ("Growing");
				growing = true;
			} else if (canGrow == false && growing == true) {
				StopCoroutine ("Growing");
				growing = false;
			}
			// Applies only before the first layer. If the cell holds a known block other than the
			// plant, the object is removed and nothing is built. Step 0 fills the full base disk,
			// which includes the plant's cell, and after that step is no longer 0.
			if(step == 0 && canGrow && type.name != "Baobab Plant") {
				Destroy(gameObject);
			}

			yield return new WaitForSeconds (1f);

		}
	}

	/// <summary>
	/// Builds one layer per pass: trunk layers while step &lt; height, then three leaf layers, then
	/// removes the object.
	/// </summary>
	private IEnumerator Growing ()
	{
		while (true) {
            yield return new WaitForSeconds(growEvery);
			int x = Mathf.FloorToInt (tr.position.x);
            // step is a whole number, so y equals floor(pos.y) + step and each layer sits one
            // block above the previous one.
            int y = Mathf.FloorToInt(tr.position.y + step);
			int z = Mathf.FloorToInt (tr.position.z);

			if (step < height) {
				// One dictionary per layer, handed to world.Modify as a single batch.
				Dictionary<Vector3i, Block> delta = new Dictionary<Vector3i, Block> (new Vector3iEqualityComparer ());

				// Base layer: a full disk. With radius 4, radius2 is 21, which keeps (4,2) at 20
				// but drops (4,3) at 25. With radius 3, radius2 is 14, which keeps (3,2) at 13 but
				// drops (3,3) at 18.
				if(step == 0) {
                    if (tall == 0)
                    {
                        radius = 4;
                        radius2 = radius * radius + 5;
                    }
                    else
                    {
                        radius = 3;
                        radius2 = radius * radius + 5;
                    }
                    
				}
				else if (step == height - 1) {
                    if (tall == 0)
                    {
                        radius = 4;
                        radius2 = radius * radius + 5;
                    }
                    else
                    {
                        radius = 3;
                        radius2 = radius * radius + 5;
                    }
                    // At this step y = floor(pos.y) + height - 1, so y - height + 2 is
                    // floor(pos.y) + 1, one block above the base. For example, with pos.y 10.3 and
                    // height 8, y is 17 and the spawner lands at 11. That cell is the open centre
                    // of the first ring, and it is written directly rather than through the batch.
                    world[x, y - height + 2, z] = GetBatSpawn(); // Set bat spawner before adding branches
				}
                else
                {
                    // Middle layers form a ring: only squared distances greater than radius2 - 5
                    // and less than radius2 are kept, so the centre stays open and the trunk is
                    // hollow. With radius 3 and radius2 12, distances 8–11 remain, such as (3,0),
                    // (3,1) and (2,2). With radius 2 and radius2 7, distances 4–6 remain, such as
                    // (2,0) and (2,1).
                    if (tall == 0)
                    {
                        radius = 3;
                        radius2 = radius * radius + 3;
                    }
                    else
                    {
                        radius = 2;
                        radius2 = radius * radius + 3;
                    }
                }
				// generate branch
				for (int i = -radius; i <= radius; i++) {
					for (int j = -radius; j <= radius; j++) {
						
						float sqrDist = new Vector3 (i, 0, j).sqrMagnitude;
						// The step tests come first, so base and cap keep every cell inside
						// radius2. Middle steps fall through to the ring test.
						if (sqrDist < radius2 && step == 0) {
							delta.Add (new Vector3i (i + x, y, j + z), GetBarkBlock ());
						}else if (sqrDist < radius2 && step == height - 1) {
							delta.Add (new Vector3i (i + x, y, j + z), GetBarkBlock ());
						}else if (sqrDist < radius2 && sqrDist > radius2 - 5) {
							delta.Add (new Vector3i (i + x, y, j + z), GetBarkBlock ());
						}
					}   
				}
				world.Modify (delta);
			} else if (step == height) {
				// Leaf layers start at floor(pos.y) + height, directly above the cap, which sits
				// at height - 1.
				GenerateLowerLeavesLayer (x, y, z);
			} else if (step == height + 1) {
				GenerateCenterLeavesLayer (x, y, z);
			} else if (step == height + 2) {
				GenerateTopLeavesLayer (x, y, z);
			}

			// Advances after every pass, including leaf passes.
			step++;

			// Total layers are height + 3; for height 6 that is steps 0–8. Destroy takes effect at
			// the end of the frame, so the log line below still runs for the last layer. Removing
			// the object stops both coroutines and leaves the placed blocks in the world.
			if (step >= height + 3) {
				Destroy (gameObject);
			}

			// Runs after every layer, not only the last one.
			Debug.Log("Baobab tree is growed up");
		}		
	}

	/// <summary>
	/// Any exception while creating the bark block is caught and a None block is returned in its
	/// place. That None block is then written at those cells and Growing keeps running.
	/// </summary>
	protected Block GetBarkBlock() {
		Block block;
		try {
			block = new Block(BlockTypes.Bark);
		} catch (Exception) {
			block = new Block(BlockTypes.None);
		}
		return block;
	}

	/// <summary>
	/// Same fallback as GetBarkBlock, for the leaf block.
	/// </summary>
	protected Block GetLeavesBlock() {
		Block leaves;
		try {
			leaves = new Block(BlockTypes.BaobabLeaves);
		} catch (Exception) {
			leaves = new Block(BlockTypes.None);
		}
		return leaves;
	}

	/// <summary>
	/// Spawner block that carries the Bat mob type. Like the other getters, it returns a None block
	/// if construction throws.
	/// </summary>
	protected Block GetBatSpawn() {
		Block bat;
		try {
			bat = new Block(BlockTypes.DesertBirdSpawner, MOBTypes.Bat);
		} catch (Exception) {
			bat = new Block(BlockTypes.None);
		}
		return bat;
	}

	/// <summary>
	/// Fixed leaf pattern of 165 cells at height y. It spans x from -6 to +7 and z from -7 to +8,
	/// so it is not symmetric around the trunk. Dictionary.Add throws on a key that is already
	/// present. Every listed coordinate must stay distinct, or the exception ends Growing before
	/// step advances.
	/// </summary>
	private void GenerateLowerLeavesLayer(int x, int y, int z) {
		Dictionary<Vector3i, Block> delta = new Dictionary<Vector3i, Block> (new Vector3iEqualityComparer ());

		// Centre column along z, from z-7 to z+8.
		delta.Add (new Vector3i (x, y, z), GetLeavesBlock ());
		delta.Add (new Vector3i (x, y, z - 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x, y, z - 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x, y, z - 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x, y, z - 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x, y, z - 5), GetLeavesBlock ());
		delta.Add (new Vector3i (x, y, z - 6), GetLeavesBlock ());
		delta.Add (new Vector3i (x, y, z - 7), GetLeavesBlock ());
		delta.Add (new Vector3i (x, y, z + 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x, y, z + 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x, y, z + 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x, y, z + 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x, y, z + 5), GetLeavesBlock ());
		delta.Add (new Vector3i (x, y, z + 6), GetLeavesBlock ());
		delta.Add (new Vector3i (x, y, z + 7), GetLeavesBlock ());
		delta.Add (new Vector3i (x, y, z + 8), GetLeavesBlock ());
		
		// Quadrant with x > 0 and z >= 0, listed row by row along z; rows shorten with distance
		// from the centre, from 7 cells down to 2.
		delta.Add (new Vector3i (x + 1, y, z), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 2, y, z), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 3, y, z), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 4, y, z), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 5, y, z), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 6, y, z), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 7, y, z), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 1, y, z + 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 2, y, z + 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 3, y, z + 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 4, y, z + 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 5, y, z + 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 6, y, z + 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 7, y, z + 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 1, y, z + 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 2, y, z + 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 3, y, z + 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 4, y, z + 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 5, y, z + 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 6, y, z + 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 1, y, z + 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 2, y, z + 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 3, y, z + 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 4, y, z + 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 5, y, z + 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 6, y, z + 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 1, y, z + 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 2, y, z + 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 3, y, z + 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 4, y, z + 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 5, y, z + 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 6, y, z + 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 1, y, z + 5), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 2, y, z + 5), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 3, y, z + 5), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 4, y, z + 5), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 5, y, z + 5), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 1, y, z + 6), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 2, y, z + 6), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 3, y, z + 6), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 4, y, z + 6), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 1, y, z + 7), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 2, y, z + 7), GetLeavesBlock ());
		
		// Quadrant with x < 0 and z >= 0.
		delta.Add (new Vector3i (x - 1, y, z), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 2, y, z), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 3, y, z), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 4, y, z), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 5, y, z), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 6, y, z), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 1, y, z + 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 2, y, z + 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 3, y, z + 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 4, y, z + 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 5, y, z + 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 1, y, z + 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 2, y, z + 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 3, y, z + 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 4, y, z + 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 5, y, z + 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 6, y, z + 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 1, y, z + 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 2, y, z + 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 3, y, z + 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 4, y, z + 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 5, y, z + 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 1, y, z + 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 2, y, z + 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 3, y, z + 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 4, y, z + 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 5, y, z + 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 6, y, z + 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 1, y, z + 5), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 2, y, z + 5), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 3, y, z + 5), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 4, y, z + 5), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 5, y, z + 5), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 1, y, z + 6), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 2, y, z + 6), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 3, y, z + 6), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 4, y, z + 6), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 1, y, z + 7), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 2, y, z + 7), GetLeavesBlock ());
		
		// Quadrant with x > 0 and z < 0.
		delta.Add (new Vector3i (x + 1, y, z - 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 2, y, z - 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 3, y, z - 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 4, y, z - 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 5, y, z - 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 6, y, z - 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 7, y, z - 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 1, y, z - 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 2, y, z - 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 3, y, z - 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 4, y, z - 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 5, y, z - 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 6, y, z - 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 1, y, z - 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 2, y, z - 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 3, y, z - 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 4, y, z - 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 5, y, z - 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 6, y, z - 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 1, y, z - 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 2, y, z - 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 3, y, z - 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 4, y, z - 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 5, y, z - 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 6, y, z - 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 1, y, z - 5), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 2, y, z - 5), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 3, y, z - 5), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 4, y, z - 5), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 5, y, z - 5), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 1, y, z - 6), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 2, y, z - 6), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 3, y, z - 6), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 4, y, z - 6), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 1, y, z - 7), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 2, y, z - 7), GetLeavesBlock ());
		
		// Quadrant with x < 0 and z < 0, the smallest of the four at 31 cells.
		delta.Add (new Vector3i (x - 1, y, z - 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 2, y, z - 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 3, y, z - 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 4, y, z - 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 5, y, z - 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 1, y, z - 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 2, y, z - 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 3, y, z - 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 4, y, z - 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 1, y, z - 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 2, y, z - 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 3, y, z - 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 4, y, z - 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 5, y, z - 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 1, y, z - 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 2, y, z - 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 3, y, z - 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 4, y, z - 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 5, y, z - 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 6, y, z - 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 1, y, z - 5), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 2, y, z - 5), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 3, y, z - 5), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 4, y, z - 5), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 5, y, z - 5), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 1, y, z - 6), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 2, y, z - 6), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 3, y, z - 6), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 4, y, z - 6), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 1, y, z - 7), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 2, y, z - 7), GetLeavesBlock ());

		// The whole layer is applied in one Modify call.
		world.Modify (delta);
	}

	/// <summary>
	/// Middle leaf layer of 98 cells, spanning x from -4 to +5 and z from -6 to +6. It is built the
	/// same way as the lower layer: a centre column, then four quadrants, all with distinct keys.
	/// </summary>
	private void GenerateCenterLeavesLayer(int x, int y, int z) {
		Dictionary<Vector3i, Block> delta = new Dictionary<Vector3i, Block> (new Vector3iEqualityComparer ());

		// Centre column from z-5 to z+5; its z-6 cell is added at the end.
		delta.Add (new Vector3i (x, y, z), GetLeavesBlock ());
		delta.Add (new Vector3i (x, y, z - 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x, y, z - 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x, y, z - 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x, y, z - 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x, y, z - 5), GetLeavesBlock ());
		delta.Add (new Vector3i (x, y, z + 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x, y, z + 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x, y, z + 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x, y, z + 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x, y, z + 5), GetLeavesBlock ());
		
		// Quadrant with x > 0 and z >= 0.
		delta.Add (new Vector3i (x + 1, y, z), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 2, y, z), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 3, y, z), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 4, y, z), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 5, y, z), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 1, y, z + 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 2, y, z + 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 3, y, z + 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 4, y, z + 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 5, y, z + 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 1, y, z + 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 2, y, z + 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 3, y, z + 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 4, y, z + 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 1, y, z + 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 2, y, z + 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 3, y, z + 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 4, y, z + 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 1, y, z + 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 2, y, z + 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 3, y, z + 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 4, y, z + 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 1, y, z + 5), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 2, y, z + 5), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 3, y, z + 5), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 1, y, z + 6), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 2, y, z + 6), GetLeavesBlock ());
		
		// Quadrant with x < 0 and z >= 0.
		delta.Add (new Vector3i (x - 1, y, z), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 2, y, z), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 3, y, z), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 4, y, z), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 1, y, z + 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 2, y, z + 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 3, y, z + 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 1, y, z + 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 2, y, z + 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 3, y, z + 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 4, y, z + 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 1, y, z + 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 2, y, z + 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 3, y, z + 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 1, y, z + 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 2, y, z + 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 3, y, z + 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 4, y, z + 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 1, y, z + 5), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 2, y, z + 5), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 3, y, z + 5), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 1, y, z + 6), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 2, y, z + 6), GetLeavesBlock ());
		
		// Quadrant with x > 0 and z < 0.
		delta.Add (new Vector3i (x + 1, y, z - 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 2, y, z - 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 3, y, z - 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 4, y, z - 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 5, y, z - 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 1, y, z - 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 2, y, z - 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 3, y, z - 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 4, y, z - 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 1, y, z - 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 2, y, z - 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 3, y, z - 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 4, y, z - 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 1, y, z - 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 2, y, z - 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 3, y, z - 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 4, y, z - 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 1, y, z - 5), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 2, y, z - 5), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 3, y, z - 5), GetLeavesBlock ());
		
		// Quadrant with x < 0 and z < 0.
		delta.Add (new Vector3i (x - 1, y, z - 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 2, y, z - 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 3, y, z - 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 1, y, z - 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 2, y, z - 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 1, y, z - 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 2, y, z - 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 3, y, z - 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 1, y, z - 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 2, y, z - 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 3, y, z - 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 4, y, z - 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 1, y, z - 5), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 2, y, z - 5), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 3, y, z - 5), GetLeavesBlock ());
		
		// The two cells at z-6 are listed after the quadrants. Any new cell must not repeat one of
		// these two.
		delta.Add (new Vector3i (x, y, z - 6), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 1, y, z - 6), GetLeavesBlock ());

		// The whole layer is applied in one Modify call.
		world.Modify (delta);
	}

	/// <summary>
	/// Top leaf layer of 40 cells, spanning x from -2 to +3 and z from -4 to +4. It follows the
	/// same column-then-quadrant layout, with distinct keys.
	/// </summary>
	private void GenerateTopLeavesLayer(int x, int y, int z) {
		Dictionary<Vector3i, Block> delta = new Dictionary<Vector3i, Block> (new Vector3iEqualityComparer ());

		// Centre column from z-3 to z+3.
		delta.Add (new Vector3i (x, y, z), GetLeavesBlock ());
		delta.Add (new Vector3i (x, y, z - 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x, y, z - 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x, y, z - 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x, y, z + 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x, y, z + 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x, y, z + 3), GetLeavesBlock ());
		
		// Quadrant with x > 0 and z >= 0.
		delta.Add (new Vector3i (x + 1, y, z), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 2, y, z), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 3, y, z), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 1, y, z + 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 2, y, z + 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 3, y, z + 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 1, y, z + 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 2, y, z + 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 1, y, z + 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 2, y, z + 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 1, y, z + 4), GetLeavesBlock ());
		
		// Quadrant with x < 0 and z >= 0.
		delta.Add (new Vector3i (x - 1, y, z), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 2, y, z), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 1, y, z + 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 2, y, z + 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 1, y, z + 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 2, y, z + 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 1, y, z + 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 1, y, z + 4), GetLeavesBlock ());
		
		// Quadrant with x > 0 and z < 0.
		delta.Add (new Vector3i (x + 1, y, z - 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 2, y, z - 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 3, y, z - 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 1, y, z - 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 2, y, z - 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 1, y, z - 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 2, y, z - 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x + 1, y, z - 4), GetLeavesBlock ());
		
		// Quadrant with x < 0 and z < 0.
		delta.Add (new Vector3i (x - 1, y, z - 1), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 1, y, z - 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 2, y, z - 2), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 1, y, z - 3), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 1, y, z - 4), GetLeavesBlock ());
		delta.Add (new Vector3i (x - 2, y, z - 4), GetLeavesBlock ());

		// This is the last layer; after it step reaches height + 3 and Growing destroys the
		// object.
		world.Modify (delta);
	}
}
