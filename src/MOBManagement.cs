using System.Collections.Generic;
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;
using UnityEngine;

/// <summary>
/// The mob manager, on the object tagged "MOBManager": the kinds of mob the world knows (a spawner
/// block's data, its MOBTypes, indexes mobs; 0 is no mob; resource is the mob's prefab path under
/// Resources), and the nearest live mob of a kind, found by its tag ("Animal", "Enemy", "NPC"). Each
/// spawner block in a chunk the terrain loads round the player gets its mob, above the block; the
/// mobs of a chunk the terrain drops (TerrainLoader's OnChunkDropped) go with it, and come back when
/// it loads again.
/// </summary>
public class MOBManagement : MonoBehaviour
{
    [System.Serializable]
    public class Mob
    {
        public string resource;
    }

    public Mob[] mobs = new Mob[0];

    TerrainLoader terrain;
    Dictionary<Vector3i, GameObject> spawned = new Dictionary<Vector3i, GameObject>(new Vector3iEqualityComparer());

    void Start()
    {
        terrain = GameObject.FindGameObjectWithTag("Terrain").GetComponent<TerrainLoader>();
        terrain.chunkLoaded += OnChunkLoaded;
    }

    void OnDestroy()
    {
        if (terrain != null)
            terrain.chunkLoaded -= OnChunkLoaded;
    }

    void OnChunkLoaded(int cx, int cy, int cz)
    {
        for (int x = cx; x < cx + Chunk.Size; x++)
            for (int y = cy; y < cy + Chunk.Size; y++)
                for (int z = cz; z < cz + Chunk.Size; z++)
                {
                    Block block = terrain.world[x, y, z];
                    Vector3i at = new Vector3i(x, y, z);
                    GameObject mob;
                    if (block.type != BlockTypes.DesertBirdSpawner || block.data == 0 || block.data >= mobs.Length || (spawned.TryGetValue(at, out mob) && mob != null))
                        continue;
                    GameObject prefab = (GameObject)Resources.Load(mobs[block.data].resource);
                    spawned[at] = (GameObject)Instantiate(prefab, new Vector3(x + 0.5f, y + 1f, z + 0.5f), Quaternion.identity);
                }
    }

    void OnChunkDropped(Chunk chunk)
    {
        foreach (Vector3i at in new List<Vector3i>(spawned.Keys))
        {
            if (Chunk.OriginOf(at.X, at.Y, at.Z).Equals(chunk.Origin))
            {
                Destroy(spawned[at]);
                spawned.Remove(at);
            }
        }
    }

    public GameObject closestAnimalMob(Vector3 position)
    {
        return Closest("Animal", position);
    }

    public GameObject closestEnemyMob(Vector3 position)
    {
        return Closest("Enemy", position);
    }

    public GameObject closestNPCMob(Vector3 position)
    {
        return Closest("NPC", position);
    }

    // Null when no live mob carries the tag.
    GameObject Closest(string tag, Vector3 position)
    {
        GameObject closest = null;
        float best = float.MaxValue;
        foreach (GameObject mob in GameObject.FindGameObjectsWithTag(tag))
        {
            Health health = mob.GetComponent<Health>();
            if (health != null && health.dead)
                continue;
            float distance = (mob.transform.position - position).sqrMagnitude;
            if (distance < best)
            {
                best = distance;
                closest = mob;
            }
        }
        return closest;
    }
}
