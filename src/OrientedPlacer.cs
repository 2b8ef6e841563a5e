using UnityEngine;
using Blocksters.Terrain.chunk;
using Blocksters.MathLib;
using Blocksters.Terrain;

/// <summary>
///  placer subclass that orients the placed block by the previous face.
/// Which is used for placement of oriented blocks piping and ladders for example
/// </summary>
public class OrientedPlacer : Placer {
	protected override void PlaceBlock(IWorld world, Vector3i placePos, GameObject player) {
		Block equippedBlock = TakeEquippedBlock();
		// Top and bottom faces (0 and 1) are replaced by face 4, so the placed block always faces
		// a side.
		int face = prevFace;
		if (face == 0 || face == 1) {
			face = 4;
		}
		byte newFace = Blocksters.Terrain.renderer.RYBUtil.setFace(equippedBlock.data,face);
		equippedBlock = new Block(equippedBlock.type,newFace,equippedBlock.light);

		world[placePos.X, placePos.Y, placePos.Z] = equippedBlock;
	}
}
