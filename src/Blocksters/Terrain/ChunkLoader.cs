// The game's own chunk object: shows one chunk's mesh at the chunk's place; TerrainLoader pools them.
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.renderer;
using UnityEngine;

namespace Blocksters.Terrain
{
    [RequireComponent(typeof(MeshFilter))]
    [RequireComponent(typeof(MeshRenderer))]
    public class ChunkLoader : MonoBehaviour
    {
        public Chunk chunk;

        /// <summary>Places the object at the chunk's origin (x, y, z) and gives it the chunk's mesh (none when mesh is null).</summary>
        public void Load(int x, int y, int z, Chunk chunk, MeshParams mesh)
        {
            this.chunk = chunk;
            transform.position = new Vector3(x, y, z);
            if (mesh == null)
            {
                GetComponent<MeshFilter>().mesh = null;
                return;
            }
            Mesh m = new Mesh();
            m.vertices = mesh.vertices.ToArray();
            m.uv = mesh.uv.ToArray();
            m.colors32 = mesh.colors.ToArray();
            m.triangles = mesh.triangles.ToArray();
            m.RecalculateNormals();
            GetComponent<MeshFilter>().mesh = m;
        }

        public void Clear()
        {
            chunk = null;
            GetComponent<MeshFilter>().mesh = null;
        }
    }
}
