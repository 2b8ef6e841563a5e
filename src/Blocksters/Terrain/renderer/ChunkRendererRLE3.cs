// The game's own chunk mesher: the faces of each block that are not hidden by a full opaque
// neighbour (across chunk edges too), crossed planes for plants.
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;

namespace Blocksters.Terrain.renderer
{
    public class ChunkRendererRLE3 : IChunkRenderer
    {
        public MeshParams Render(Chunk chunk)
        {
            MeshParams mesh = new MeshParams();
            int n = Chunk.Size;
            for (int y = 0; y < n; y++)
                for (int z = 0; z < n; z++)
                    for (int x = 0; x < n; x++)
                    {
                        Block block = chunk[x, y, z];
                        BlockType type = block.type;
                        if (type.model == 0)
                            continue;
                        if (type.model == 2)
                        {
                            MeshBuilder.AddCross(mesh, x, y, z, type.GetSurface(0, block.data));
                            continue;
                        }
                        for (int face = 0; face < 6; face++)
                        {
                            Vector3i d = BlockFace.normal[face];
                            BlockType next = Neighbour(chunk, x + d.X, y + d.Y, z + d.Z).type;
                            // Liquid is hidden behind liquid of its own kind.
                            if (Hides(next) || (type.liquid && next == type))
                                continue;
                            MeshBuilder.AddFace(mesh, x, y, z, face, type.GetSurface(face, block.data));
                        }
                    }
            return mesh.vertices.Count == 0 ? null : mesh;
        }

        // A full opaque cube hides the face next to it.
        private static bool Hides(BlockType type)
        {
            return type.model == 1 && type.solid && type.GetSurface(0, 0).Material == 0;
        }

        private static Block Neighbour(Chunk chunk, int x, int y, int z)
        {
            int n = Chunk.Size;
            if (x >= 0 && x < n && y >= 0 && y < n && z >= 0 && z < n)
                return chunk[x, y, z];
            if (chunk.World == null)
                return new Block(BlockTypes.None);
            Vector3i o = chunk.Origin;
            return chunk.World[o.X + x, o.Y + y, o.Z + z];
        }
    }
}
