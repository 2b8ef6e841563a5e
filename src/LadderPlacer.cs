using UnityEngine;
using Blocksters.Terrain.chunk;
using Blocksters.MathLib;
using Blocksters.Terrain;

/// <summary>
/// Ladder placer, subclass of Placer.
/// deals with placement of blocks that occur on a flat condition
/// </summary>
public class LadderPlacer : Placer {
	/// <summary>
	/// Holds the face that is written into the ladder's data, and is recomputed on every ray hit.
	/// </summary>
	int face = 0;
	protected int selectedFaceRay {
		get;
		set;
	}
	protected override void PlaceBlock(IWorld world, Vector3i placePos, GameObject player) {
		PlaceLadder(world, placePos);
	}
	/// <summary>
	/// Place ladder takes a block from inventory and places it in the world.
	/// </summary>
	/// <param name='world'>
	/// World.
	/// </param>
	/// <param name='placePos'>
	/// Where we are placing the ladder
	/// </param>
	void PlaceLadder(IWorld world, Vector3i placePos){
		Block equippedBlock = TakeEquippedBlock();
		// Uses the face worked out in HitBlocks rather than the raw hit face.
		byte newFace = Blocksters.Terrain.renderer.RYBUtil.setFace(equippedBlock.data,face);
		equippedBlock = new Block(equippedBlock.type,newFace,equippedBlock.light);
		
		world[placePos.X, placePos.Y, placePos.Z] = equippedBlock;
		
	}
	/// <summary>
	/// Raytraces the block to be selected to be placed. This
	/// highlights the block that filters only where the rule 
	/// is met that the other side is clear.
	/// </summary>
	/// <param name='pos'>
	/// Position.
	/// </param>
	/// <param name='dir'>
	/// Dir.
	/// </param>
	protected override void HitBlocks(Vector3 pos, Vector3 dir) {
		IWorld world = terrain.world;
		
		foreach (RayTracer.Hit hit in RayTracer.trace(pos, dir)) {
			
			// check if too far away
			double dx = hit.x + 0.5 - pos.x;
			double dy = hit.y + 0.5 - pos.y;
			double dz = hit.z + 0.5 - pos.z;
			double rd = dx * dx + dy * dy + dz * dz;
			if (rd > reach * reach) {
				renderer.enabled = false;
				return;
			}
			
			// check if we hit something
			if (RayCanHit(world[hit.x, hit.y, hit.z])) {
				// prevFace is set before anything else so the top and bottom cases below can fall
				// back to it.
				prevFace = hit.prevFace;//the prevface is data built into the hit object
				this.selectedFaceRay = hit.face; // I am setting it to this raytraced value then resetting it back to the previous of the block highlited in certain circumstances
				// deal with highlighting
				BlockType type = world[hit.x, hit.y, hit.z].type;
				
				
				
				
				this.face = this.selectedFaceRay;
				// Faces 2 to 5 are the sides, and a ladder takes the aimed side as its face.
				if (this.face == 4 || this.face == 3 || this.face == 2||this.face == 5){// This should catch the sides only which are numbered
					this.face = this.selectedFaceRay;
					// A ladder side cannot take another ladder, so the preview is hidden and
					// nothing is selected.
					if (type.name == "Ladder"){
						//don't replace the ladder
						renderer.enabled = false;//starter code for unplacable block restrictions
						return;
					}
				}
				else{ //top bottom normal replacements are retained 
					// Aiming at the top or bottom orients the ladder by the face the ray came
					// through instead.
					this.face = prevFace;
					
				}
				//check the block in right direction
				Vector3i normal = BlockFace.normal[hit.face];
				Vector3i sel = new Vector3i(hit.x + normal.X, hit.y + normal.Y, hit.z + normal.Z);
				if ( (selected.X == sel.X) && (selected.Y == sel.Y) && (selected.Z == sel.Z) && (renderer.enabled == true))
				{
					//if we are raytracing the same block so we don't need to repick the block to see it
					if (this.selectedFaceRay == 0||this.selectedFaceRay==1)//Top and Bottom should not be snapped to face
					{
						this.transform.position = new Vector3(selected.X + .5f,selected.Y+ .5f,selected.Z + .5f);
					}
					else{
						// On side faces the preview sits on the hit block itself, not in the cell
						// next to it.
						this.transform.position = new Vector3(hit.x + .5f,hit.y+ .5f,hit.z + .5f);
					}
					return;
				}
				selected = sel;
				
				// highlight the block
				if (this.selectedFaceRay == 0||this.selectedFaceRay==1)//Top and Bottom
				{
					this.transform.position = new Vector3(selected.X + .5f,selected.Y+ .5f,selected.Z + .5f);
				}
				else{
					this.transform.position = new Vector3(hit.x + .5f,hit.y+ .5f,hit.z + .5f);
				}
				renderer.enabled = true;
				return;
			}
		}
	}
}
