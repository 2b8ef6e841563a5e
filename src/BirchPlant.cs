/*
 * Grows a birch tree into the voxel world one layer at a time from the cell where this object
 * stands, then removes itself. Start caches the world from the TerrainLoader on the object tagged
 * Terrain, picks a random trunk height and launches GrowCheck. GrowCheck polls the plant's cell
 * once a second and starts or stops the Growing coroutine by name. Growing writes bark or leaves
 * at step cells above the base every growEvery seconds. The shared step field keeps progress
 * across pauses, so a restarted Growing resumes on the layer it stopped at.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;

public class BirchPlant : MonoBehaviour {

	private Transform tr;
	/// <summary>
	/// Number of growth steps already done. It is the vertical offset of the next layer, and while
	/// it is zero GrowCheck treats the plant as not yet built.
	/// </summary>
	private int step = 0;
	private TerrainLoader terrain;
	private IWorld world;
	private Block barkBlock;
	private Block leavesBlock;
	private BlockType type;
	private bool canGrow = false;
	/// <summary>
	/// Lets GrowCheck call StartCoroutine or StopCoroutine only when canGrow changes, not on every
	/// poll.
	/// </summary>
	private bool growing = false;

	public float growEvery;
	private int height;

	public void Start(){

		tr = gameObject.transform;
		
		// An object tagged Terrain with a TerrainLoader must exist when Start runs. The world
		// reference is read once here and shared by both coroutines.
		terrain = GameObject.FindGameObjectWithTag("Terrain").GetComponent<TerrainLoader>();
		world = terrain.world;
		barkBlock = GetBarkBlock();
		leavesBlock = GetBirchLeavesBlock();

		// Integer Random.Range excludes its upper bound, so height is 4 to 7.
		height = Random.Range(4, 8);
		growing = false;
		
		StartCoroutine(GrowCheck());
	}
	
	IEnumerator<YieldInstruction> GrowCheck() {
		yield return new WaitForSeconds(2);
		Debug.Log("Going to grow");
		
		while(true){
			int x = Mathf.FloorToInt(tr.position.x);
			int y = Mathf.FloorToInt(tr.position.y);
			int z = Mathf.FloorToInt(tr.position.z);
			
			type = world[x, y, z].type;
			
			// A block type named Unknown at the plant's cell pauses growth; any other name allows
			// it.
			canGrow = (type.name != "Unknown");
			
			if(canGrow && !growing){
				Debug.Log("Starting to grow");
				// Started by name so the matching StopCoroutine string can stop it. A restart
				// begins a fresh Growing that waits growEvery again before its next step.
				StartCoroutine("Growing");
				growing = true;
			}else if(!canGrow && growing){
				StopCoroutine("Growing");
				growing = false;
			}
			if(step == 0 && canGrow && type.name != "Birch Plant"){
				// Before the first step, any known block other than Birch Plant at this cell
				// removes the object and with it both coroutines.
				Destroy(gameObject);
			}
			yield return new WaitForSeconds(1);
		}
	}
	
	IEnumerator Growing() {
		while(true){
			yield return new WaitForSeconds(growEvery);

			int x = Mathf.FloorToInt(tr.position.x);
			// Each step's layer sits step cells above the base, so the trunk rises one block per
			// step.
			int y = Mathf.FloorToInt(tr.position.y + step);
			int z = Mathf.FloorToInt(tr.position.z);
			
			//bark
			if(step < (height + 4)){
				// Bark is placed on steps 0 to height+3, giving a trunk of height+4 blocks. The
				// last step leaves its cell for a canopy leaf instead.
				world[x, y, z] = barkBlock;
			}
			
			//first layer of birch leaves
			if(step == height){
				
				// At step height a four-leaf cross is added around the trunk. Dictionary.Add
				// throws on a repeated key, so every coordinate in a batch must be a different
				// cell.
				Dictionary<Vector3i, Block> delta = new Dictionary<Vector3i, Block>(new Vector3iEqualityComparer());
				
				delta.Add(new Vector3i(x, y, z+1), leavesBlock);
				delta.Add(new Vector3i(x+1, y, z), leavesBlock);
				delta.Add(new Vector3i(x, y, z-1), leavesBlock);
				delta.Add(new Vector3i(x-1, y, z), leavesBlock);
				
				world.Modify(delta);			
			}
			
			//second layer of birch leaves
			if(step == (height + 4)){
				
				// The canopy is written on the last step and centred just above the trunk top. For
				// height 5 that centre is base+9, and leaves run from y-3 (base+6) up to a single
				// leaf at y+2 (base+11).
				Dictionary<Vector3i, Block> delta = new Dictionary<Vector3i, Block>(new Vector3iEqualityComparer());
				
				delta.Add(new Vector3i(x+2, y-3, z), leavesBlock);
				delta.Add(new Vector3i(x-2, y-3, z), leavesBlock);
				delta.Add(new Vector3i(x, y-3, z-2), leavesBlock);
				delta.Add(new Vector3i(x, y-3, z+2), leavesBlock);
				delta.Add(new Vector3i(x, y-3, z+1), leavesBlock);
				delta.Add(new Vector3i(x+1, y-3, z), leavesBlock);
				delta.Add(new Vector3i(x, y-3, z-1), leavesBlock);
				delta.Add(new Vector3i(x-1, y-3, z), leavesBlock);
				delta.Add(new Vector3i(x+1, y-3, z+1), leavesBlock);
				delta.Add(new Vector3i(x-1, y-3, z-1), leavesBlock);
				delta.Add(new Vector3i(x+1, y-3, z-1), leavesBlock);
				delta.Add(new Vector3i(x-1, y-3, z+1), leavesBlock);
				delta.Add(new Vector3i(x, y-2, z+1), leavesBlock);
				delta.Add(new Vector3i(x+1, y-2, z), leavesBlock);
				delta.Add(new Vector3i(x, y-2, z-1), leavesBlock);
				delta.Add(new Vector3i(x-1, y-2, z), leavesBlock);
				delta.Add(new Vector3i(x+1, y-2, z+1), leavesBlock);
				delta.Add(new Vector3i(x-1, y-2, z-1), leavesBlock);
				delta.Add(new Vector3i(x+1, y-2, z-1), leavesBlock);
				delta.Add(new Vector3i(x-1, y-2, z+1), leavesBlock);
				delta.Add(new Vector3i(x+2, y-2, z), leavesBlock);
				delta.Add(new Vector3i(x-2, y-2, z), leavesBlock);
				delta.Add(new Vector3i(x, y-2, z+2), leavesBlock);
				delta.Add(new Vector3i(x, y-2, z-2), leavesBlock);
				delta.Add(new Vector3i(x+3, y-2, z), leavesBlock);
				delta.Add(new Vector3i(x-3, y-2, z), leavesBlock);
				delta.Add(new Vector3i(x, y-2, z+3), leavesBlock);
				delta.Add(new Vector3i(x, y-2, z-3), leavesBlock);
				delta.Add(new Vector3i(x+1, y-2, z+2), leavesBlock);
				delta.Add(new Vector3i(x+2, y-2, z+1), leavesBlock);
				delta.Add(new Vector3i(x+2, y-2, z-1), leavesBlock);
				delta.Add(new Vector3i(x-1, y-2, z+2), leavesBlock);
				delta.Add(new Vector3i(x-1, y-2, z-2), leavesBlock);
				delta.Add(new Vector3i(x-2, y-2, z-1), leavesBlock);
				delta.Add(new Vector3i(x-2, y-2, z+1), leavesBlock);
				delta.Add(new Vector3i(x+1, y-2, z-2), leavesBlock);
				delta.Add(new Vector3i(x, y-1, z+1), leavesBlock);
				delta.Add(new Vector3i(x+1, y-1, z), leavesBlock);
				delta.Add(new Vector3i(x, y-1, z-1), leavesBlock);
				delta.Add(new Vector3i(x-1, y-1, z), leavesBlock);
				delta.Add(new Vector3i(x+1, y-1, z+1), leavesBlock);
				delta.Add(new Vector3i(x-1, y-1, z-1), leavesBlock);
				delta.Add(new Vector3i(x+1, y-1, z-1), leavesBlock);
				delta.Add(new Vector3i(x-1, y-1, z+1), leavesBlock);
				delta.Add(new Vector3i(x+2, y-1, z), leavesBlock);
				delta.Add(new Vector3i(x-2, y-1, z), leavesBlock);
				delta.Add(new Vector3i(x, y-1, z+2), leavesBlock);
				delta.Add(new Vector3i(x, y-1, z-2), leavesBlock);
				delta.Add(new Vector3i(x+3, y-1, z), leavesBlock);
				delta.Add(new Vector3i(x-3, y-1, z), leavesBlock);
				delta.Add(new Vector3i(x, y-1, z+3), leavesBlock);
				delta.Add(new Vector3i(x, y-1, z-3), leavesBlock);
				delta.Add(new Vector3i(x+1, y-1, z+2), leavesBlock);
				delta.Add(new Vector3i(x+2, y-1, z+1), leavesBlock);
				delta.Add(new Vector3i(x+2, y-1, z-1), leavesBlock);
				delta.Add(new Vector3i(x-1, y-1, z+2), leavesBlock);
				delta.Add(new Vector3i(x-1, y-1, z-2), leavesBlock);
				delta.Add(new Vector3i(x-2, y-1, z-1), leavesBlock);
				delta.Add(new Vector3i(x-2, y-1, z+1), leavesBlock);
				delta.Add(new Vector3i(x+1, y-1, z-2), leavesBlock);
				delta.Add(new Vector3i(x, y, z), leavesBlock);
				delta.Add(new Vector3i(x, y, z+1), leavesBlock);
				delta.Add(new Vector3i(x+1, y, z), leavesBlock);
				delta.Add(new Vector3i(x, y, z-1), leavesBlock);
				delta.Add(new Vector3i(x-1, y, z), leavesBlock);
				delta.Add(new Vector3i(x+1, y, z+1), leavesBlock);
				delta.Add(new Vector3i(x-1, y, z-1), leavesBlock);
				delta.Add(new Vector3i(x+1, y, z-1), leavesBlock);
				delta.Add(new Vector3i(x-1, y, z+1), leavesBlock);
				delta.Add(new Vector3i(x+2, y, z), leavesBlock);
				delta.Add(new Vector3i(x-2, y, z), leavesBlock);
				delta.Add(new Vector3i(x, y, z+2), leavesBlock);
				delta.Add(new Vector3i(x, y, z-2), leavesBlock);
				delta.Add(new Vector3i(x, y+1, z), leavesBlock);
				delta.Add(new Vector3i(x, y+1, z+1), leavesBlock);
				delta.Add(new Vector3i(x+1, y+1, z), leavesBlock);
				delta.Add(new Vector3i(x, y+1, z-1), leavesBlock);
				delta.Add(new Vector3i(x-1, y+1, z), leavesBlock);
				delta.Add(new Vector3i(x, y+2, z), leavesBlock);
				
				// Extra leaves below the main canopy: single cells three out on each axis at y-3,
				// plus short hanging strands, the lowest at y-7 on the -z side.
				delta.Add(new Vector3i(x+3, y-3, z), leavesBlock);
				delta.Add(new Vector3i(x-3, y-3, z), leavesBlock);
				delta.Add(new Vector3i(x, y-3, z+3), leavesBlock);
				delta.Add(new Vector3i(x, y-3, z-3), leavesBlock);
				delta.Add(new Vector3i(x+3, y-4, z), leavesBlock);
				delta.Add(new Vector3i(x-3, y-4, z), leavesBlock);
				delta.Add(new Vector3i(x, y-4, z+3), leavesBlock);
				delta.Add(new Vector3i(x, y-4, z+4), leavesBlock);
				delta.Add(new Vector3i(x, y-5, z+4), leavesBlock);
				delta.Add(new Vector3i(x, y-6, z+4), leavesBlock);
				delta.Add(new Vector3i(x, y-4, z-3), leavesBlock);
				delta.Add(new Vector3i(x+3, y-5, z), leavesBlock);
				delta.Add(new Vector3i(x, y-5, z-3), leavesBlock);
				delta.Add(new Vector3i(x, y-6, z-3), leavesBlock);
				delta.Add(new Vector3i(x, y-6, z-4), leavesBlock);
				delta.Add(new Vector3i(x, y-7, z-4), leavesBlock);
				
				world.Modify(delta);	
			}
			
			step++;
			
			// After the canopy step, step equals height+5 and the object is destroyed; for height
			// 5 that is ten steps. The log line below still runs because Destroy is deferred to
			// the end of the frame.
			if(step >= (height + 5)){
				Destroy(gameObject);
			}
			
			Debug.Log("Birch tree is growed up");
		}
	}
	
	/// <summary>
	/// Builds the trunk block, falling back to a None block if construction throws. The leaves
	/// getter below uses the same pattern.
	/// </summary>
	protected Block GetBarkBlock() {
		try {
			return new Block(BlockTypes.BirchBark);
		}
		catch(System.Exception){
			return new Block(BlockTypes.None);
		}
	}
	
	protected Block GetBirchLeavesBlock() {
		try {
			return new Block(BlockTypes.BirchLeaves);
		}
		catch(System.Exception){
			return new Block(BlockTypes.None);
		}
	}
}
