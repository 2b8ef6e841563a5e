// The game's own chunk mesh data, made off the main thread and turned into a Mesh on it (ChunkLoader.Load).
using System.Collections.Generic;
using UnityEngine;

namespace Blocksters.Terrain.renderer
{
    public class MeshParams
    {
        /// <summary>Relative to the chunk's origin.</summary>
        public List<Vector3> vertices = new List<Vector3>();
        public List<Vector2> uv = new List<Vector2>();
        public List<Color32> colors = new List<Color32>();
        public List<int> triangles = new List<int>();
    }
}
