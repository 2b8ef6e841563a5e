using UnityEngine;
using Blocksters.Terrain.chunk;
using Blocksters.MathLib;
using Blocksters.Terrain;

/// <summary>
/// Subclass to allow us to place a pipe block or its reference
/// deals with placement of blocks
/// </summary>
public class PipePlacer : Placer {
	/// <summary>
	/// Kept for parity with the other placers; placement here reads selectedFaceRay instead.
	/// </summary>
	int face = 0;
	protected int selectedFaceRay {
		get;
		set;
	}

	protected override void PlaceBlock(IWorld world, Vector3i placePos, GameObject player) {
		PlacePipe(world, placePos);

	}
	/// <summary>
	/// Places the block of pipe.
	/// </summary>
	/// <param name='world'>
	/// World.
	/// </param>
	/// <param name='placePos'>
	/// Place position.
	/// </param>
	void PlacePipe(IWorld world, Vector3i placePos){
		Block equippedBlock = TakeEquippedBlock();
		// The pipe is oriented along the aimed face, just like a generator.
		byte newFace = Blocksters.Terrain.renderer.RYBUtil.setFace(equippedBlock.data,selectedFaceRay);
		equippedBlock = new Block(equippedBlock.type,newFace,equippedBlock.light);

		world[placePos.X, placePos.Y, placePos.Z] = equippedBlock;
	}
	/// <summary>
	/// Hit blocks to trigger the animation. Also highlights the block to be placed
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
				// Set before the same-cell early return so that placement always uses the latest
				// face.
				selectedFaceRay = hit.face;
				// deal with highlighting
				BlockType type = world[hit.x, hit.y, hit.z].type;
				//if looking at a block 
				Vector3i normal = BlockFace.normal[hit.face];
				Vector3i sel = new Vector3i(hit.x + normal.X, hit.y + normal.Y, hit.z + normal.Z);
				// The cell is the same and the preview is already showing, so only the position is
				// snapped again.
				if ( (selected.X == sel.X) && (selected.Y == sel.Y) && (selected.Z == sel.Z) && (renderer.enabled == true))
				{
					this.transform.position = new Vector3(selected.X + .5f,selected.Y + .5f,selected.Z + .5f);//how we snap the block to the face were looking at.
					return;
				}
				// A new target cell is remembered and the preview snapped onto it.
				selected = sel;
				this.transform.position = new Vector3(selected.X + .5f,selected.Y + .5f,selected.Z + .5f);

				// highlight the block
				renderer.enabled = true;
				return;
			}
		}
	}

}
