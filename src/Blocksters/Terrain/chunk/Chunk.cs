// The game's own chunk: a 16x16x16 cube of blocks whose lowest corner is at Origin (world coordinates).
using Blocksters.MathLib;

namespace Blocksters.Terrain.chunk
{
    public class Chunk
    {
        public const int Size = 16;

        private readonly Block[] blocks = new Block[Size * Size * Size];

        public Chunk(Vector3i origin)
        {
            Origin = origin;
            Block none = new Block(BlockTypes.None);
            for (int i = 0; i < blocks.Length; i++)
                blocks[i] = none;
        }

        public Vector3i Origin { get; private set; }

        /// <summary>The world the chunk belongs to, so the renderer can look across its edges; null on its own.</summary>
        public IWorld World { get; set; }

        /// <summary>Local coordinates, 0..15.</summary>
        public Block this[int x, int y, int z]
        {
            get { return blocks[(y * Size + z) * Size + x]; }
            set { blocks[(y * Size + z) * Size + x] = value; }
        }

        /// <summary>The origin of the chunk holding a world coordinate: each axis floored to a multiple of 16.</summary>
        public static Vector3i OriginOf(int wx, int wy, int wz)
        {
            return new Vector3i(wx & ~(Size - 1), wy & ~(Size - 1), wz & ~(Size - 1));
        }
    }
}
