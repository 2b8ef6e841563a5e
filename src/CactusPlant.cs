/*
 * Grows a cactus at the cell where this object stands, using the same Start, GrowCheck and Growing
 * pattern as the birch. GrowCheck polls the cell each second and pauses growth while the block
 * type reads Unknown. Before the first step, it removes the object if a known block other than
 * Cactus Plant is there. Growing builds one horizontal layer per step and destroys the object once
 * six layers exist.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;

public class CactusPlant : MonoBehaviour {

	private Transform tr;
	private int step = 0;
	private TerrainLoader terrain;
	private IWorld world;
	private Block cactusBlock;
	private BlockType type;
	private bool canGrow = false;
	private bool growing = false;

	public float growEvery;

	public void Start(){

		tr = gameObject.transform;
		
		terrain = GameObject.FindGameObjectWithTag("Terrain").GetComponent<TerrainLoader>();
		world = terrain.world;
		cactusBlock = GetCactusBlock();

		growing = false;
		
		StartCoroutine(GrowCheck());
	}
	
	IEnumerator<YieldInstruction> GrowCheck() {
		yield return new WaitForSeconds(2);
		
		while(true){
			int x = Mathf.FloorToInt(tr.position.x);
			int y = Mathf.FloorToInt(tr.position.y);
			int z = Mathf.FloorToInt(tr.position.z);
			
			type = world[x, y, z].type;
			
			canGrow = (type.name != "Unknown");
			
			if(canGrow && !growing){
				StartCoroutine("Growing");
				growing = true;
			}else if(!canGrow && growing){
				StopCoroutine("Growing");
				growing = false;
			}
			if(step == 0 && canGrow && type.name != "Cactus Plant"){
				Destroy(gameObject);
			}
			yield return new WaitForSeconds(1);
		}
	}
	
	IEnumerator Growing() {
		while(true){
			yield return new WaitForSeconds(growEvery);

			int x = Mathf.FloorToInt(tr.position.x);
			int y = Mathf.FloorToInt(tr.position.y + step);
			int z = Mathf.FloorToInt(tr.position.z);
			
			//first block
			if(step == 0){
				// Step 0 places only the trunk base.
				world[x, y, z] = cactusBlock;
			}
			
			//second part of cactus
			if(step == 1){
				
				// Step 1 adds the trunk block plus arms reaching sideways two cells toward -z and
				// +x.
				Dictionary<Vector3i, Block> delta = new Dictionary<Vector3i, Block>(new Vector3iEqualityComparer());
				
				delta.Add(new Vector3i(x, y, z), cactusBlock);
				delta.Add(new Vector3i(x, y, z-2), cactusBlock);
				delta.Add(new Vector3i(x, y, z-1), cactusBlock);
				delta.Add(new Vector3i(x+1, y, z), cactusBlock);
				delta.Add(new Vector3i(x+2, y, z), cactusBlock);
				
				world.Modify(delta);			
			}
			
			//third part of cactus
			if(step == 2){
				
				// Step 2 adds the trunk, the -x arm and a +z arm, and raises the -z and +x arms at
				// distance 2. Each arm turns upward once it is two cells from the trunk.
				Dictionary<Vector3i, Block> delta = new Dictionary<Vector3i, Block>(new Vector3iEqualityComparer());
				
				delta.Add(new Vector3i(x, y, z), cactusBlock);
				delta.Add(new Vector3i(x-2, y, z), cactusBlock);
				delta.Add(new Vector3i(x-1, y, z), cactusBlock);
				delta.Add(new Vector3i(x, y, z-2), cactusBlock);
				delta.Add(new Vector3i(x+2, y, z), cactusBlock);
				delta.Add(new Vector3i(x, y, z+1), cactusBlock);
				delta.Add(new Vector3i(x, y, z+2), cactusBlock);
				
				world.Modify(delta);	
			}
			
			//fourth part of cactus
			if(step == 3){
				
				// Steps 3 and 4 keep extending the trunk and the arms still rising, with the -x
				// arm the last to stop.
				Dictionary<Vector3i, Block> delta = new Dictionary<Vector3i, Block>(new Vector3iEqualityComparer());
				
				delta.Add(new Vector3i(x, y, z), cactusBlock);
				delta.Add(new Vector3i(x-2, y, z), cactusBlock);
				delta.Add(new Vector3i(x, y, z-2), cactusBlock);
				delta.Add(new Vector3i(x, y, z+2), cactusBlock);
				
				world.Modify(delta);	
			}
			
			//fifth part of cactus
			if(step == 4){
				
				Dictionary<Vector3i, Block> delta = new Dictionary<Vector3i, Block>(new Vector3iEqualityComparer());
				
				delta.Add(new Vector3i(x, y, z), cactusBlock);
				delta.Add(new Vector3i(x-2, y, z), cactusBlock);
				
				world.Modify(delta);	
			}
			
			//sixth part of cactus
			if(step == 5){
				world[x, y, z] = cactusBlock;
			}
			
			
			step++;
			
			// Steps 0 to 5 leave a trunk six blocks tall, ending at base+5, before the object
			// removes itself.
			if(step >= 6){
				Destroy(gameObject);
			}
			
			Debug.Log("Cactus is growed up");
		}
	}
	
	/// <summary>
	/// Returns a None block if building the cactus block throws.
	/// </summary>
	protected Block GetCactusBlock() {
		try {
			return new Block(BlockTypes.Cactus);
		}
		catch(System.Exception){
			return new Block(BlockTypes.None);
		}
	}
}
