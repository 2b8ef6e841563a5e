/*
 * Grows a palm tree into the voxel world one step at a time from the sapling's position, then
 * removes its own game object. Start picks a random height and lean direction, then launches
 * GrowCheck. GrowCheck polls the block under the sapling each second and starts or stops the
 * Growing coroutine when that result changes. Growing shares the step counter with GrowCheck. Each
 * tick it lays a trunk that shifts two cells sideways, then builds the crown in layers around
 * croneCenterX/croneCenterZ, adds coconuts, and destroys the object after step height+4.
 */
using UnityEngine;
using System.Collections;
using System;
using Blocksters.Terrain.chunk;
using Blocksters.MathLib;

using System.Collections.Generic;
public class PalmPlant : MonoBehaviour {

	
	Transform tr;
	/// <summary>
	/// Number of growth steps done. It is also the vertical offset of the cell Growing writes, and
	/// the gate GrowCheck uses to recognise a sapling that has not started. It survives pauses, so
	/// a restarted Growing resumes where it stopped.
	/// </summary>
	int step;
	TerrainLoader terrain;
	IWorld world;
	BlockType type;
	bool canGrow;
	/// <summary>
	/// Records whether the Growing coroutine is running, so GrowCheck starts or stops it only when
	/// canGrow changes.
	/// </summary>
	bool growing;
	/// <summary>
	/// Seconds between growth steps. As a public field it is serialized by Unity, and a value of 0
	/// makes steps follow each other about once per frame.
	/// </summary>
	public float growEvery;
	int height;
	int orientation;
	/// <summary>
	/// Offset of the crown's center from the sapling's column in x and z. It is set at step 0 to
	/// two cells in the lean direction, which matches the final trunk offset, so the crown sits on
	/// the trunk top.
	/// </summary>
	int croneCenterX;
	int croneCenterZ;
	
	public void Start() {
		tr = gameObject.transform;
		// If no object is tagged Terrain, terrainObj is null and the next line throws.
		GameObject terrainObj = GameObject.FindGameObjectWithTag("Terrain");
		terrain = terrainObj.GetComponent<TerrainLoader>();
		world = terrain.world;
		
		// The int overload of Random.Range excludes its upper bound, so height is 5 to 11.
		height = UnityEngine.Random.Range(5, 12);
		// Values 1, 2 and 3 lean the trunk toward +x, -x and +z. The final else branch in Growing
		// handles 0, leaning toward -z.
		orientation = UnityEngine.Random.Range(0, 4);
		
		growing = false;
		
		StartCoroutine(GrowCheck());
	}
	
	IEnumerator<YieldInstruction> GrowCheck() {
		// The first check comes after two seconds, then the loop polls once per second.
		yield return new WaitForSeconds(2);
		while(true) {
			int x = Mathf.FloorToInt(tr.position.x);
			int y = Mathf.FloorToInt(tr.position.y);
			int z = Mathf.FloorToInt(tr.position.z);
			
			type = world[x, y, z].type;
			canGrow = type.name != "Unknown";
			if(canGrow && !growing) {
				// Started and stopped by name because Unity's StopCoroutine(string) only stops
				// coroutines started with the string overload.
				StartCoroutine("Growing");
				growing = true;
			}
			else if(!canGrow && growing) {
				StopCoroutine("Growing");
				growing = false;
			}
			// Step 0 writes bark into the sapling's own cell, so the name check only applies
			// before growth begins. An Unknown cell pauses growth instead.
			if(step==0 && canGrow && type.name != "Palm Plant") {
				Destroy(gameObject);
			}
			
			yield return new WaitForSeconds(1);
		}
	}
	
	IEnumerator Growing(){
		while(true){
		
			// The wait comes first, so every step, including the first after a restart, lands
			// growEvery seconds after the loop resumes.
			yield return new WaitForSeconds(growEvery);
			int x = Mathf.FloorToInt(tr.position.x);
			// Because y rises with step, it is always the level this step builds on. The crown
			// stages below index from it, so y - 4 at step height+4 returns to the top trunk
			// level.
			int y = Mathf.FloorToInt(tr.position.y + step);
			int z = Mathf.FloorToInt(tr.position.z);				
		
			// height-height is 0 and height-(height-k) is k, so these branches match steps 0 to 4
			// for any height. The trunk shifts one cell at steps 2 and 4, then rises straight from
			// step 5 to height. With orientation 1 and base (10,20,30), bark goes at x 10 for y
			// 20-22, x 11 for y 22-24, and x 12 from y 24 up to 20+height.
			if(orientation == 1) {
				if(step==height-height) {
					// Set only at the first step, so later crown stages still have the offset
					// after a pause.
					croneCenterX = 2;
					croneCenterZ = 0;//CENTER OF THE CRONE
					world[x, y, z] = GetBarkBlock();
				}
				else if(step==height-(height-1)) {
					world[x, y, z] = GetBarkBlock();
				}
				else if(step==height-(height-2)){
					world[x, y, z] = GetBarkBlock();
					world[x+1, y, z] = GetBarkBlock();
				}
				else if(step==height-(height-3)){
					world[x+1, y, z] = GetBarkBlock();
				}
				else if(step==height-(height-4)){
					world[x+1, y, z] = GetBarkBlock();
					world[x+2, y, z] = GetBarkBlock();
				}
				else if(step<=height){
					world[x+2, y, z] = GetBarkBlock();
				}
			}
			else if(orientation == 2) {
				if(step==height-height) {
					croneCenterX = -2;
					croneCenterZ = 0;//CENTER OF THE CRONE
					world[x, y, z] = GetBarkBlock();
				}
				else if(step==height-(height-1)) {
					world[x, y, z] = GetBarkBlock();
				}
				else if(step==height-(height-2)){
					world[x, y, z] = GetBarkBlock();
					world[x-1, y, z] = GetBarkBlock();
				}
				else if(step==height-(height-3)){
					world[x-1, y, z] = GetBarkBlock();
				}
				else if(step==height-(height-4)){
					world[x-1, y, z] = GetBarkBlock();
					world[x-2, y, z] = GetBarkBlock();
				}
				else if(step<=height){
					world[x-2, y, z] = GetBarkBlock();
				}
			}
			else if(orientation == 3){
				if(step==height-height) {
					croneCenterX = 0;
					croneCenterZ = 2;//CENTER OF THE CRONE
					world[x, y, z] = GetBarkBlock();
				}
				else if(step==height-(height-1)) {
					world[x, y, z] = GetBarkBlock();
				}
				else if(step==height-(height-2)){
					world[x, y, z] = GetBarkBlock();
					world[x, y, z+1] = GetBarkBlock();
				}
				else if(step==height-(height-3)){
					world[x, y, z+1] = GetBarkBlock();
				}
				else if(step==height-(height-4)){
					world[x, y, z+1] = GetBarkBlock();
					world[x, y, z+2] = GetBarkBlock();
				}
				else if(step<=height){
					world[x, y, z+2] = GetBarkBlock();
				}
			}
			else {
				if(step==height-height) {
					croneCenterX = 0;
					croneCenterZ = -2;//CENTER OF THE CRONE
					world[x, y, z] = GetBarkBlock();
				}
				else if(step==height-(height-1)) {
					world[x, y, z] = GetBarkBlock();
				}
				else if(step==height-(height-2)){
					world[x, y, z] = GetBarkBlock();
					world[x, y, z-1] = GetBarkBlock();
				}
				else if(step==height-(height-3)){
					world[x, y, z-1] = GetBarkBlock();
				}
				else if(step==height-(height-4)){
					world[x, y, z-1] = GetBarkBlock();
					world[x, y, z-2] = GetBarkBlock();
				}
				else if(step<=height){
					world[x, y, z-2] = GetBarkBlock();
				}
			}
			// At step height, y is the top trunk cell, which is the crown center, and four leaves
			// go on its sides. Entries use Dictionary.Add, which throws on a repeated key, so each
			// stage's coordinates must stay distinct.
			if(step==height){
				Dictionary<Vector3i, Block> delta = new Dictionary<Vector3i, Block>(new Vector3iEqualityComparer());
				delta.Add (new Vector3i(x + croneCenterX,  y,  z + croneCenterZ - 1),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX - 1,  y,  z + croneCenterZ),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX,  y,  z + croneCenterZ + 1),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX + 1,  y,  z + croneCenterZ),GetPalmLeavesBlock());
				world.Modify(delta);
			}
			// A full 3x3 of leaves one level above the trunk top, including the cell over it. Step
			// height+2 repeats the same square one level higher.
			if(step==height +1) {
				
				Dictionary<Vector3i, Block> delta = new Dictionary<Vector3i, Block>(new Vector3iEqualityComparer());
				
				delta.Add (new Vector3i(x + croneCenterX,  y,  z + croneCenterZ),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX,  y,  z + croneCenterZ - 1),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX - 1,  y,  z + croneCenterZ),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX - 1,  y,  z + croneCenterZ - 1),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX - 1,  y,  z + croneCenterZ + 1),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX,  y,  z + croneCenterZ + 1),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX + 1,  y,  z + croneCenterZ),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX + 1,  y,  z + croneCenterZ - 1),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX + 1,  y,  z + croneCenterZ + 1),GetPalmLeavesBlock());
				world.Modify(delta);
			}
			
			if(step==height + 2) {
				
				Dictionary<Vector3i, Block> delta = new Dictionary<Vector3i, Block>(new Vector3iEqualityComparer());
				delta.Add (new Vector3i(x + croneCenterX,  y,  z + croneCenterZ),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX,  y,  z + croneCenterZ - 1),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX - 1,  y,  z + croneCenterZ),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX - 1,  y,  z + croneCenterZ - 1),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX - 1,  y,  z + croneCenterZ + 1),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX,  y,  z + croneCenterZ + 1),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX + 1,  y,  z + croneCenterZ),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX + 1,  y,  z + croneCenterZ - 1),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX + 1,  y,  z + croneCenterZ + 1),GetPalmLeavesBlock());
				world.Modify(delta);
			}
			// At y = top+3 this stage places a plus of five leaves and several fronds. The fronds
			// droop from y down to y - 2 and reach out to four cells from the center. Their lowest
			// tips sit at top+1, level with the first 3x3 layer.
			if(step==height + 3) {
				
				Dictionary<Vector3i, Block> delta = new Dictionary<Vector3i, Block>(new Vector3iEqualityComparer());
				delta.Add (new Vector3i(x + croneCenterX + 2,  y,  z + croneCenterZ - 1),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX + 2,  y - 1 ,  z + croneCenterZ - 1),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX + 2,  y - 1,  z + croneCenterZ - 2),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX + 3,  y - 2 ,  z + croneCenterZ - 3),GetPalmLeavesBlock());
				
				delta.Add (new Vector3i(x + croneCenterX + 3,  y - 1,  z + croneCenterZ - 1),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX + 4,  y - 2 ,  z + croneCenterZ - 1),GetPalmLeavesBlock());
				
				delta.Add (new Vector3i(x + croneCenterX ,  y,  z + croneCenterZ - 2),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX ,  y - 1 ,  z + croneCenterZ - 2),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX ,  y - 1,  z + croneCenterZ - 3),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX - 1,  y - 2 ,  z + croneCenterZ - 4),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX + 1,  y - 2 ,  z + croneCenterZ - 4),GetPalmLeavesBlock());
				
				delta.Add (new Vector3i(x + croneCenterX + 2,  y,  z + croneCenterZ + 2),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX + 2,  y - 1 ,  z + croneCenterZ + 2),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX + 3,  y - 1,  z + croneCenterZ + 3),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX + 4,  y - 2 ,  z + croneCenterZ + 2),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX + 2,  y - 2 ,  z + croneCenterZ + 4),GetPalmLeavesBlock());

				delta.Add (new Vector3i(x + croneCenterX - 1 ,  y,  z + croneCenterZ + 2),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX - 1 ,  y - 1 ,  z + croneCenterZ + 2),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX - 1,  y - 1,  z + croneCenterZ + 3),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX - 2,  y - 2 ,  z + croneCenterZ + 4),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX ,  y - 2 ,  z + croneCenterZ + 4),GetPalmLeavesBlock());
				
				delta.Add (new Vector3i(x + croneCenterX - 2 ,  y,  z + croneCenterZ + 1),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX - 2 ,  y - 1 ,  z + croneCenterZ + 1),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX - 3,  y - 1,  z + croneCenterZ + 1),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX - 4,  y - 2 ,  z + croneCenterZ + 1),GetPalmLeavesBlock());

				delta.Add (new Vector3i(x + croneCenterX - 2 ,  y,  z + croneCenterZ - 2),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX - 2 ,  y - 1 ,  z + croneCenterZ - 2),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX - 3,  y - 1,  z + croneCenterZ - 3),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX - 4,  y - 2 ,  z + croneCenterZ - 2),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX - 2,  y - 2 ,  z + croneCenterZ - 4),GetPalmLeavesBlock());
				
				delta.Add (new Vector3i(x + croneCenterX,  y,  z + croneCenterZ),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX,  y,  z + croneCenterZ - 1),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX - 1,  y,  z + croneCenterZ),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX,  y,  z + croneCenterZ + 1),GetPalmLeavesBlock());
				delta.Add (new Vector3i(x + croneCenterX + 1,  y,  z + croneCenterZ),GetPalmLeavesBlock());
				world.Modify(delta);
			}
			// Here y - 4 is the top trunk level. Coconuts fill the four diagonal cells around the
			// crown center, which the cross of leaves from step height left open.
			if(step==height + 4) {
				
				Dictionary<Vector3i, Block> delta = new Dictionary<Vector3i, Block>(new Vector3iEqualityComparer());
				delta.Add (new Vector3i(x + croneCenterX + 1,  y - 4 ,  z + croneCenterZ + 1),GetCoconutBlock());
				delta.Add (new Vector3i(x + croneCenterX + 1,  y - 4 ,  z + croneCenterZ - 1),GetCoconutBlock());
				delta.Add (new Vector3i(x + croneCenterX - 1,  y - 4,  z + croneCenterZ + 1),GetCoconutBlock());
				delta.Add (new Vector3i(x + croneCenterX - 1,  y - 4 ,  z + croneCenterZ - 1),GetCoconutBlock());
			
				world.Modify(delta);
			}
			
			
			// The increment comes before the check. With height 7, the last stage runs at step 11,
			// and step reaching 12 destroys the object, which also ends both coroutines.
			step++;
			if(step>=height+5){
				Destroy(gameObject);
			}
			// Logs on every step, not only at the end.
			Debug.Log("Palm tree is growed up");
		}
	}
	/// <summary>
	/// If the Block constructor throws, the caller writes a None block instead. The two helpers
	/// below follow the same pattern.
	/// </summary>
	protected Block GetBarkBlock()
	{
		try {
			return new Block(BlockTypes.CocoBark);
		} catch (Exception) {
			return new Block(BlockTypes.None);
		}
	}

	protected Block GetPalmLeavesBlock()
	{
		try {
			return new Block(BlockTypes.CocoLeaves);
		} catch (Exception) {
			return new Block(BlockTypes.None);
		}
	}

	protected Block GetCoconutBlock()
	{
		try {
			return new Block(BlockTypes.CocoBean);
		} catch (Exception) {
			return new Block(BlockTypes.None);
		}
	}
}
