// The game's own terrain generator: hills from seeded noise, rock under dirt under grass, sand on
// the shores, snow up high, water below sea level.
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;

namespace Blocksters.Terrain.generator
{
    public class ChunkGenerator : IChunkGenerator
    {
        public const int SeaLevel = 0;
        private const int SnowLine = 24;

        private readonly Noise3D noise;
        private readonly Block none = new Block(BlockTypes.None);
        private readonly Block rock = new Block(BlockTypes.Rock);
        private readonly Block dirt = new Block(BlockTypes.Dirt);
        private readonly Block grass = new Block(BlockTypes.Grass);
        private readonly Block sand = new Block(BlockTypes.Sand);
        private readonly Block snow = new Block(BlockTypes.Snow);
        private readonly Block water = new Block(BlockTypes.Water);

        public ChunkGenerator(string seed)
        {
            noise = new Noise3D(new Prng(seed));
        }

        public float GetTerrainHeight(int x, int z)
        {
            // Broad hills plus smaller bumps; mostly between -12 and 30.
            return 6 + 22 * noise.Noise(x / 96f, 0.5f, z / 96f) + 5 * noise.Noise(x / 24f, 10.5f, z / 24f);
        }

        public Block get(int x, int y, int z)
        {
            return Column(y, (int)System.Math.Floor(GetTerrainHeight(x, z)));
        }

        public void Generate(Chunk chunk)
        {
            Vector3i o = chunk.Origin;
            for (int x = 0; x < Chunk.Size; x++)
            {
                for (int z = 0; z < Chunk.Size; z++)
                {
                    int top = (int)System.Math.Floor(GetTerrainHeight(o.X + x, o.Z + z));
                    for (int y = 0; y < Chunk.Size; y++)
                    {
                        chunk[x, y, z] = Column(o.Y + y, top);
                    }
                }
            }
        }

        // The block at height y of a column whose top block is at top.
        private Block Column(int y, int top)
        {
            if (y > top)
                return y <= SeaLevel ? water : none;
            if (y == top)
            {
                if (top <= SeaLevel + 1)
                    return sand;
                return top >= SnowLine ? snow : grass;
            }
            if (y > top - 4)
                return top <= SeaLevel + 1 ? sand : dirt;
            return rock;
        }
    }
}
