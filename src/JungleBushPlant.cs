/*
 * Grows a low jungle bush at this object's cell as 2 to 4 stacked layers of randomly scattered
 * leaves, then removes itself. GrowCheck follows the same polling rules as the other plants, keyed
 * on the block type Jungle Bush Plant, and Growing adds one layer per step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;

public class JungleBushPlant : MonoBehaviour {

	private Transform tr;
	private int step = 0;
	private TerrainLoader terrain;
	private IWorld world;
	private BlockType type;
	private bool canGrow = false;
	private bool growing = false;

	public float growEvery;
	private int height;
	private int radius;
	private int count;
	private int rand;

	public void Start(){

		tr = gameObject.transform;
		
		terrain = GameObject.FindGameObjectWithTag("Terrain").GetComponent<TerrainLoader>();
		world = terrain.world;

		// Range excludes the upper bound, so height is 1 to 3 and radius is 2 or 3.
		height = Random.Range(1, 4);	
		radius = Random.Range(2, 4);	
		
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
			if(step == 0 && canGrow && type.name != "Jungle Bush Plant"){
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
				// A leaf is placed at the base cell first; the scatter that follows may overwrite
				// it with either leaf kind.
				world[x, y, z] = GetLeavesBlock();
			}
			
			//spread
			if(step <= height){
				
				Dictionary<Vector3i, Block> delta = new Dictionary<Vector3i, Block>(new Vector3iEqualityComparer());
				
				// Tries per layer: 10 for radius 2, 25 for radius 3.
				if(radius == 2){
					count = 10;
				}else if(radius == 3){
					count = 25;
				}
				for(int i = 0; i < count; i++){
					Vector2 random = Random.insideUnitCircle*radius;
				
					// Offsets are floored, so a sample of (1.7, -0.4) lands at (+1, -1), shifting
					// the scatter toward negative x and z.
					int random_x = Mathf.FloorToInt(random.x);
					int random_z = Mathf.FloorToInt(random.y);

					// Picks either leaf type with equal odds.
					rand = Random.Range(0, 2);
					// A repeated offset makes Add throw. The exception is swallowed, so the first
					// pick for a cell wins and a layer can hold fewer than count blocks.
					try{
						if(rand == 0){
							delta.Add(new Vector3i(x+random_x, y, z+random_z), GetLeavesBlock());
						}else{
							delta.Add(new Vector3i(x+random_x, y, z+random_z), GetTrLeavesBlock());
						}
					}catch(System.Exception){
						
					}
				}
				
				world.Modify(delta);
			}
			
			
			step++;
			
			// Layers run for steps 0 to height, so height 2 builds three layers before the object
			// is destroyed.
			if(step >= (height + 1)){
				Destroy(gameObject);
			}
			
			Debug.Log("Jungle bush is growed up");
		}
	}
	
	protected Block GetLeavesBlock() {
		try {
			return new Block(BlockTypes.JungleBushLeaves);
		}
		catch(System.Exception){
			return new Block(BlockTypes.None);
		}
	}
	
	protected Block GetTrLeavesBlock() {
		try {
			return new Block(BlockTypes.JungleBushGreen);
		}
		catch(System.Exception){
			return new Block(BlockTypes.None);
		}
	}
}
