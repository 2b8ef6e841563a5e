// The game's own chunk mesher interface.
using Blocksters.Terrain.chunk;

namespace Blocksters.Terrain.renderer
{
    public interface IChunkRenderer
    {
        /// <summary>The chunk's mesh, or null when nothing in it is visible.</summary>
        MeshParams Render(Chunk chunk);
    }
}
