// The game's own block light levels, stored in Block.light.
namespace Blocksters.Terrain.chunk
{
    public static class BlockLight
    {
        public const byte DARK = 0;
    }
}
