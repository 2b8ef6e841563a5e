using System.Collections.Generic;
using UnityEngine;
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;

/// <summary>
/// Puts the object of a block (the prefab at Resources "Blocks/&lt;block name&gt;": TNT, door, fence,
/// pipe, ladder) at its cell when the block is placed or its chunk is loaded, and removes the one
/// there when the block is replaced (TNT removes its own).
/// </summary>
public class BlockObjects : MonoBehaviour
{
    public TerrainLoader terrain;
    IWorld world;
    Dictionary<Vector3i, GameObject> placed = new Dictionary<Vector3i, GameObject>(new Vector3iEqualityComparer());
    Dictionary<BlockType, GameObject> prefabs = new Dictionary<BlockType, GameObject>();

    void Start()
    {
        terrain.chunkLoaded += OnChunkLoaded;
    }

    void Update()
    {
        // The world is made anew when another world is loaded.
        if (world != terrain.world)
        {
            if (world != null)
                world.BlockPlacedEvent -= OnBlockPlaced;
            world = terrain.world;
            world.BlockPlacedEvent += OnBlockPlaced;
        }
    }

    void OnBlockPlaced(Vector3i position, Block block)
    {
        GameObject old;
        if (placed.TryGetValue(position, out old))
        {
            // TNT ends its own object (Tnt.TntCheck), 3 s after its blast.
            if (old.GetComponent<Tnt>() == null)
                Destroy(old);
            placed.Remove(position);
        }
        Place(position, block.type);
    }

    void OnChunkLoaded(int cx, int cy, int cz)
    {
        for (int x = cx; x < cx + Chunk.Size; x++)
            for (int y = cy; y < cy + Chunk.Size; y++)
                for (int z = cz; z < cz + Chunk.Size; z++)
                {
                    Vector3i position = new Vector3i(x, y, z);
                    if (!placed.ContainsKey(position))
                        Place(position, terrain.world[x, y, z].type);
                }
    }

    void Place(Vector3i position, BlockType type)
    {
        GameObject prefab;
        if (!prefabs.TryGetValue(type, out prefab))
            prefabs[type] = prefab = Resources.Load("Blocks/" + type.name) as GameObject;
        if (prefab != null)
            placed[position] = (GameObject)Instantiate(prefab, new Vector3(position.X, position.Y, position.Z), Quaternion.identity);
    }
}
