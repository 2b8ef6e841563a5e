// The game's own terrain generator interface: the untouched terrain of a seed, block by block.
using Blocksters.Terrain.chunk;

namespace Blocksters.Terrain.generator
{
    public interface IChunkGenerator
    {
        /// <summary>The height of the ground surface at a column: the top block is at floor(height).</summary>
        float GetTerrainHeight(int x, int z);

        /// <summary>The generated block at a world coordinate.</summary>
        Block get(int x, int y, int z);

        /// <summary>Fills a chunk with generated blocks.</summary>
        void Generate(Chunk chunk);
    }
}
