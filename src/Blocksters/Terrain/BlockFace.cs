// The game's own face normals, by face number (Surface.Direction: top, bottom, west, east, south, north).
using Blocksters.MathLib;

namespace Blocksters.Terrain
{
    public static class BlockFace
    {
        public static readonly Vector3i[] normal =
        {
            new Vector3i(0, 1, 0),
            new Vector3i(0, -1, 0),
            new Vector3i(-1, 0, 0),
            new Vector3i(1, 0, 0),
            new Vector3i(0, 0, -1),
            new Vector3i(0, 0, 1)
        };
    }
}
