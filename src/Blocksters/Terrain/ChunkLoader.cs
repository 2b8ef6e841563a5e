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

        // The sapling blocks in PlantPlacer.PlantType order, and the grounds each grows on (as PlantPlacer checks them).
        static readonly string[] saplings = { "Oak Tree Plant", "Apple Tree Plant", "Cactus Plant", "Acacia Plant", "Birch Plant", "Palm Plant", "Poplar Plant", "Baobab Plant", "Jungle Tree Plant", "Spruce Plant", "Pine Plant", "Jungle Bush Plant" };
        const string Grass = "|Dirt|Grass|Forgotten Grass|", Sand = "|Sand|", Snow = "|Snow|";
        static readonly string[] grounds = { Grass, Grass, Sand, Sand, Grass, Sand, Sand + Grass, Sand + Grass, Grass, Snow, Snow, Grass };

        /// <summary>Places the object at the chunk's origin (x, y, z) and gives it the chunk's mesh (none when mesh is null).</summary>
        public void Load(int x, int y, int z, Chunk chunk, MeshParams mesh)
        {
            if (this.chunk != chunk)
                StartPlants(x, y, z, chunk);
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

        // A chunk streamed in (not redrawn) starts the plant of each saved sapling on its ground, as its placer does
        // when it places one: an object named after the plant, at the cell's corner, growing every 60 s (the placer's default).
        void StartPlants(int cx, int cy, int cz, Chunk chunk)
        {
            for (int x = 0; x < Chunk.Size; x++)
                for (int y = 0; y < Chunk.Size; y++)
                    for (int z = 0; z < Chunk.Size; z++)
                    {
                        int kind = System.Array.IndexOf(saplings, chunk[x, y, z].type.name);
                        if (kind < 0 || !grounds[kind].Contains("|" + chunk.World[cx + x, cy + y - 1, cz + z].type.name + "|"))
                            continue;
                        string name = (PlantPlacer.PlantType)kind + "Plant";
                        GameObject plant = new GameObject(name);
                        plant.transform.position = new Vector3(cx + x, cy + y, cz + z);
                        Component grower = plant.AddComponent(System.Type.GetType(name));
                        grower.GetType().GetField("growEvery").SetValue(grower, 60f);
                    }
        }

        public void Clear()
        {
            chunk = null;
            GetComponent<MeshFilter>().mesh = null;
        }
    }
}
