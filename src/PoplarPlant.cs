/*
 * Grows a straight poplar from the sapling's cell, one step every growEvery seconds, then destroys
 * its own object. GrowCheck polls that cell each second and starts or pauses Growing, and the two
 * share the step counter. Growing places bark, small leaf clusters and finally a noise-shaped leaf
 * column, writing the leaves through world.Modify.
 */
using UnityEngine;
using System.Collections;
using System;
using Blocksters.Terrain.chunk;
using Blocksters.MathLib;

using System.Collections.Generic;
public class PoplarPlant : MonoBehaviour {

	/// <summary>
	/// Shared by every poplar and seeded from the current time's string.
	/// </summary>
	private static Noise3D noise = new Noise3D(new Prng(DateTime.Now.ToString()));
	 private const int widthLeafRadius = 2;
    private const int heightLeafRadius = 9;
	
	Transform tr;
	int step;
	TerrainLoader terrain;
	IWorld world;
	BlockType type;
	bool canGrow;
	bool growing;
	public float growEvery;
	int height;
	
	public void Start() {
		tr = gameObject.transform;
		GameObject terrainObj = GameObject.FindGameObjectWithTag("Terrain");
		terrain = terrainObj.GetComponent<TerrainLoader>();
		world = terrain.world;
		
		// The int overload of Random.Range excludes its upper bound, so height is 10 to 13.
		height = UnityEngine.Random.Range(10, 14);
		
		growing = false;
		
		StartCoroutine(GrowCheck());
	}
	
	IEnumerator<YieldInstruction> GrowCheck() {
		yield return new WaitForSeconds(2);
		while(true) {
			int x = Mathf.FloorToInt(tr.position.x);
			int y = Mathf.FloorToInt(tr.position.y);
			int z = Mathf.FloorToInt(tr.position.z);
			
			type = world[x, y, z].type;
			canGrow = type.name != "Unknown";
			if(canGrow && !growing) {
				StartCoroutine("Growing");
				growing = true;
			}
			else if(!canGrow && growing) {
				StopCoroutine("Growing");
				growing = false;
			}
			// Before any growth, a cell whose type is not named Poplar Plant removes the sapling.
			// An Unknown cell only pauses growth.
			if(step==0 && canGrow && type.name != "Poplar Plant") {
				Destroy(gameObject);
			}
			
			yield return new WaitForSeconds(1);
		}
	}
	
	IEnumerator Growing(){
		while(true){
		
			yield return new WaitForSeconds(growEvery);
			Dictionary<Vector3i, Block> delta = new Dictionary<Vector3i, Block>(new Vector3iEqualityComparer());
			int x = Mathf.FloorToInt(tr.position.x);
			int y = Mathf.FloorToInt(tr.position.y + step);
			int z = Mathf.FloorToInt(tr.position.z);
			
			//BARK
			if(step <= height){
				world[x, y, z] = GetBarkBlock();
			}
			
			//LEAVES
			if(step==height - 7){
				delta.Add (new Vector3i(x - 1,  y,  z - 1),GetLeavesBlock());
				delta.Add (new Vector3i(x - 1,  y,  z ),GetLeavesBlock());
			}
			
			else if(step==height - 5){
				delta.Add (new Vector3i(x ,  y,  z + 1 ),GetLeavesBlock());
				delta.Add (new Vector3i(x + 1,  y,  z ),GetLeavesBlock());
				delta.Add (new Vector3i(x + 1,  y,  z + 1),GetLeavesBlock());
			}
			else if(step==height - 3){
				delta.Add (new Vector3i(x ,  y,  z - 1),GetLeavesBlock());
				delta.Add (new Vector3i(x - 1,  y,  z ),GetLeavesBlock());
				delta.Add (new Vector3i(x - 1,  y ,  z - 1),GetLeavesBlock());
			}
			else  if(step==height - 1){
				delta.Add (new Vector3i(x - 1,  y,  z + 1),GetLeavesBlock());
				delta.Add (new Vector3i(x,  y,  z + 1),GetLeavesBlock());
			}
			else if(step == height + 1) {
                       for (int ii = -widthLeafRadius; ii <= widthLeafRadius; ii++) {
                           int tx = ii + x;
                           for (int jj = -heightLeafRadius; jj <= heightLeafRadius; jj++) {
                               int ty = jj + y;
                               for (int kk = -widthLeafRadius; kk <= widthLeafRadius; kk++) {
                                   int tz = kk + z;
                                   if (ii*ii + jj*jj + kk*kk < heightLeafRadius*heightLeafRadius) {
                                       if (noise.Noise(tx * 0.3f, ty * 0.1f, tz * 0.3f) > 0)
                                           delta[new Vector3i(tx, ty, tz)] = GetLeavesBlock();
                                   }
                               }
                           }
                       } 
						   
			 }
			
			// Called on every step, so many steps pass an empty delta.
			world.Modify(delta);
			step++;
			// After step height+1 the count reaches height+2 and the object is destroyed.
			if(step>=height+2){
				Destroy(gameObject);
			}
			Debug.Log("Poplar tree is growed up");
		}
	}
	
	protected Block GetBarkBlock()
	{
		try {
			return new Block(BlockTypes.Bark);
		} catch (Exception) {
			return new Block(BlockTypes.None);
		}
	}

	protected Block GetLeavesBlock()
	{
		try {
			return new Block(BlockTypes.PoplarLeaves);
		} catch (Exception) {
			return new Block(BlockTypes.None);
		}
	}
}
