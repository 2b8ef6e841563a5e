/*
 * Places the equipped block only when the cell below is Dirt; otherwise nothing is placed or
 * taken.
 */
using UnityEngine;

using Blocksters.MathLib;
using Blocksters.Terrain.chunk;

public class FarmPlacer : Placer {

  protected override void PlaceBlock(IWorld world, Vector3i placePos, GameObject player)
  {
    BlockType block = world[placePos.X, placePos.Y - 1, placePos.Z].type;
    
    if (block.name == "Dirt")
    {
      Block soil = TakeEquippedBlock();
      world[placePos.X, placePos.Y, placePos.Z] = soil;
    }    
  }
}
