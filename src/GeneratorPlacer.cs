using UnityEngine;
using Blocksters.Terrain.chunk;
using Blocksters.MathLib;
using Blocksters.Terrain;
/// <summary>
/// This is a subclass to allow us to place a generator block
/// or its reference
/// deals with placement of blocks
/// </summary>
public class GeneratorPlacer : Placer {
	/// <summary>
	/// Kept for parity with the other placers; placement here reads selectedFaceRay instead.
	/// </summary>
	int face = 0;
	/// <summary>
	/// Face index of the last ray hit; PlaceGenerator writes it into the block data, so the
	/// generator faces the side that was aimed at.
	/// </summary>
	protected int selectedFaceRay {
		get;
		set;
	}

	public override void OnEnable() {
		base.OnEnable();
		

		// The equipped weapon slot is expected to hold the block item, whose name must match a
		// registered BlockTypes entry.
		string name = equipment.GetItem(InvBaseItem.Slot.Weapon).baseItem.name;
		if (handTool != null) {
			Block block = new Block(BlockTypes.GetByName(name),equipment.GetItem(InvBaseItem.Slot.Weapon).data);
			// DontRequireReceiver keeps this silent when no child of the hand tool handles
			// SelectBlock.
			handTool.BroadcastMessage("SelectBlock", block, UnityEngine.SendMessageOptions.DontRequireReceiver);
		}
	}

	protected override void PlaceBlock(IWorld world, Vector3i placePos, GameObject player) {
		PlaceGenerator(world, placePos);

	}
	/// <summary>
	/// For generator placement.
	/// </summary>
	/// <param name='world'>
	/// World.
	/// </param>
	/// <param name='placePos'>
	/// Place position.
	/// </param>
	void PlaceGenerator(IWorld world, Vector3i placePos){
		Block equippedBlock = TakeEquippedBlock();
		// Writes the aimed face into the equipped block's data byte; type and light are carried
		// over unchanged.
		byte newFace = Blocksters.Terrain.renderer.RYBUtil.setFace(equippedBlock.data,selectedFaceRay);
		equippedBlock = new Block(equippedBlock.type,newFace,equippedBlock.light);

		world[placePos.X, placePos.Y, placePos.Z] = equippedBlock;

		// A radius of 1 around the block centre reaches pipe connectors in the six neighbouring
		// cells, so they can rebuild their links to the new generator.
		Collider[] whatsAroundMe = Physics.OverlapSphere(new Vector3(placePos.X + 0.5f,placePos.Y  + 0.5f,placePos.Z  + 0.5f), 1f);

		foreach (Collider theDudeAtHome in whatsAroundMe) {
			if (theDudeAtHome.CompareTag("PipeConnector")) {
				// Refresh is sent to the connector's parent, which is expected to be the pipe
				// object.
				theDudeAtHome.gameObject.transform.parent.gameObject.SendMessage("Refresh", SendMessageOptions.DontRequireReceiver);
			}
		}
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
			// Compares squared distances to skip a square root, e.g. reach 5 rejects rd above 25.
			if (rd > reach * reach) {
				renderer.enabled = false;
				return;
			}

			// check if we hit something
			if (RayCanHit(world[hit.x, hit.y, hit.z])) {
				// Stored before the same-cell early return so that placement always uses the most
				// recent face.
				selectedFaceRay = hit.face;
				// deal with highlighting
				BlockType type = world[hit.x, hit.y, hit.z].type;
			
				Vector3i normal = BlockFace.normal[hit.face];
				// The preview goes in the empty cell next to the hit face, not in the hit block.
				Vector3i sel = new Vector3i(hit.x + normal.X, hit.y + normal.Y, hit.z + normal.Z);
				// The cell is unchanged and already shown, so only the position is refreshed.
				if ( (selected.X == sel.X) && (selected.Y == sel.Y) && (selected.Z == sel.Z) && (renderer.enabled == true))
				{
					//we are raytracing the same block so we don't need to repick the block to highlight
					this.transform.position = new Vector3(selected.X + .5f,selected.Y + .5f,selected.Z + .5f);

					return;
				}
				selected = sel;

				// highlight the block
				renderer.enabled = true;
				return;
			}
		}
	}

}
