// The game's own terrain generator: hills from seeded noise, rock under dirt under grass, sand on
// the shores, snow up high, water below sea level, and a mob's spawner block on the ground of one
// column in each 32 by 32 of them.
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;

namespace Blocksters.Terrain.generator
{
    public class ChunkGenerator : IChunkGenerator
    {
        public const int SeaLevel = 0;
        private const int SnowLine = 24;

        private readonly Noise3D noise;
        private readonly string seed;
        private readonly Block none = new Block(BlockTypes.None);
        private readonly Block rock = new Block(BlockTypes.Rock);
        private readonly Block dirt = new Block(BlockTypes.Dirt);
        private readonly Block grass = new Block(BlockTypes.Grass);
        private readonly Block sand = new Block(BlockTypes.Sand);
        private readonly Block snow = new Block(BlockTypes.Snow);
        private readonly Block water = new Block(BlockTypes.Water);
        // The kinds of mob on the spawners: sheep, goblins and Vikings alike, a boss one time in ten.
        private static readonly MOBTypes[] mobs = { MOBTypes.Sheep, MOBTypes.Sheep, MOBTypes.Sheep, MOBTypes.Goblin, MOBTypes.Goblin,
            MOBTypes.Goblin, MOBTypes.Viking, MOBTypes.Viking, MOBTypes.Viking, MOBTypes.Goblin_Boss };

        public ChunkGenerator(string seed)
        {
            noise = new Noise3D(new Prng(seed));
            this.seed = seed;
        }

        public float GetTerrainHeight(int x, int z)
        {
            // Broad hills plus smaller bumps; mostly between -12 and 30.
            return 6 + 22 * noise.Noise(x / 96f, 0.5f, z / 96f) + 5 * noise.Noise(x / 24f, 10.5f, z / 24f);
        }

        public Block get(int x, int y, int z)
        {
            return Column(y, (int)System.Math.Floor(GetTerrainHeight(x, z)), MobAt(x, z));
        }

        public void Generate(Chunk chunk)
        {
            Vector3i o = chunk.Origin;
            for (int x = 0; x < Chunk.Size; x++)
            {
                for (int z = 0; z < Chunk.Size; z++)
                {
                    int top = (int)System.Math.Floor(GetTerrainHeight(o.X + x, o.Z + z));
                    byte mob = MobAt(o.X + x, o.Z + z);
                    for (int y = 0; y < Chunk.Size; y++)
                    {
                        chunk[x, y, z] = Column(o.Y + y, top, mob);
                    }
                }
            }
        }

        // The kind of mob (MOBTypes) whose spawner the column holds, or 0: the seed picks one column of
        // each 32 by 32 cell and its kind.
        private byte MobAt(int x, int z)
        {
            Prng prng = new Prng(seed + "/" + (x >> 5) + "/" + (z >> 5));
            if ((x & 31) != prng.Next(32) || (z & 31) != prng.Next(32))
                return 0;
            return (byte)mobs[prng.Next(mobs.Length)];
        }

        // The block at height y of a column whose top block is at top, with the spawner of mob (if any) on
        // its ground above the sea.
        private Block Column(int y, int top, byte mob)
        {
            if (y == top + 1 && mob != 0 && y > SeaLevel)
                return new Block(BlockTypes.DesertBirdSpawner, mob);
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
