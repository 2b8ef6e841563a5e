using UnityEngine;
using Blocksters.Terrain.chunk;
using Blocksters.MathLib;

/// <summary>
/// Hoe digger used to till the land.
/// </summary>
public class Hoe : Digger {
	/// <summary>
	/// When the block is hit this replaces the block with a
	/// new bloc type and struts the crop stage.
	/// </summary>
	/// <returns>
	/// The replacement block.
	/// </returns>
	/// <param name='block'>
	/// Block.
	/// </param>
	protected override Block GetReplacementBlock(Block block) {

		// Data 0 to 2 counts as growing stages; each hit moves the crop up one stage and resets
		// its light to DARK.
		if (block.data < 3) {
			return new Block(block.type, (byte)(block.data + 1), BlockLight.DARK);
		}
		else {
			// From stage 3 on, the block is cleared.
			return new Block(BlockTypes.None);
		}
	}
	/// <summary>
	/// Called when you try to destroy the block.
	/// </summary>
	/// <param name='world'>
	/// World.
	/// </param>
	/// <param name='currentBlock'>
	/// Current block.
	/// </param>
	/// <param name='block'>
	/// Block.
	/// </param>
	protected override void DestroyBlock(IWorld world, Vector3i currentBlock, Block block) {
		if (block.data >= 3) {
			// Loot drops only for a fully grown crop; hits on earlier stages give nothing.
			inventoryCollector.DropLoot(currentBlock, "Wheat Crop", block.data, 5, true);
		}

		// Runs whether or not loot dropped, so the break state never carries over to the next hit.
		UnbreakBlock();
	}
	/// <summary>
	/// The ray continues past blocks that are neither diggable nor scoopable.
	/// </summary>
	/// <returns>
	/// The ray.
	/// </returns>
	/// <param name='block'>
	/// Block.
	/// </param>
	protected override bool ContinueRay(Block block) {

		return !block.type.diggable && !block.type.scoopable;
	}
	/// <summary>
	/// If can dig return true.
	/// </summary>
	/// <returns>
	/// The dig.
	/// </returns>
	/// <param name='block'>
	/// Block.
	/// </param>
	protected override bool CanDig(Block block) {
		// Only wheat can be worked, so the hoe never digs other diggable blocks.
		return block.id == BlockTypes.Wheat.id;
	}
}
