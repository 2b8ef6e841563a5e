/*
 * Places the player when the scene starts. The last saved position is used if it can be loaded,
 * otherwise a spawn point is computed. A spawn point is the most recently listed bed, raised two
 * blocks, or the first open air above the generated terrain at column (0, 0). After a move, the
 * world is told to follow the player's block. SaveLastPos writes the position under the same key
 * that Start reads.
 */
using UnityEngine;
using System;
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;

public class TerrainAwareSpawner : MonoBehaviour
{
    public TerrainLoader terrain;
    public int spawnOffset = 0;

    public PlayerStateSave state;

    public GameObject bedNamePanel;
    public UILabel bedNameLable;

    private Blocksters.MathLib.Vector3i GetSpawnPoint()
    {
		var beds = terrain.world.GetBeds();
		var generator = terrain.generator;
		int x = 0;
		int z = 0;
		int y = 0;
		if (beds.Count > 0)
		{
			// Only the last entry in the bed list is used.
			var bed = beds[beds.Count - 1];
            x = bed.coord.X;
            y = bed.coord.Y;
            z = bed.coord.Z;
			return new Blocksters.MathLib.Vector3i(x, y + 2, z);
		}
        // The bed branch returns early, so x and z are still 0 here and the fallback column is
        // always the origin.
        float height = generator.GetTerrainHeight(x, z);
        y = Mathf.FloorToInt(height);

        // Climbs from terrain height until two stacked cells are non-solid, and returns the upper
        // one. This reads generator output, not the edited world.
        Block solidBlock = generator.get(x, y, z);
        y += 1;
        Block air = generator.get(x, y, z);
        while (solidBlock.IsSolid || air.IsSolid) {
            y += 1;
            solidBlock = air;
            air = generator.get(x, y, z);
        }
        
        return new Blocksters.MathLib.Vector3i(x, y, z);
    }
    
    private void Respawn()
    {
        var point = GetSpawnPoint();
        // Adding 0.5 to X and Z puts the player in the centre of the block rather than on its
        // corner.
        transform.position = new Vector3(point.X + 0.5f, point.Y, point.Z + 0.5f);
		terrain.world.FollowPlayer(new Blocksters.MathLib.Vector3i(Mathf.FloorToInt(transform.position.x),
						  Mathf.FloorToInt(transform.position.y),
						  Mathf.FloorToInt(transform.position.z)));
    }
    
    /// <summary>
    /// Uses the given bed instead of the bed list, with the same two-block lift as GetSpawnPoint.
    /// </summary>
    private void RespawnAt(Bed bed)
    {
        var point = bed.coord;
		transform.position = new Vector3(point.X + 0.5f, point.Y+2, point.Z + 0.5f);
		terrain.world.FollowPlayer(new Blocksters.MathLib.Vector3i(Mathf.FloorToInt(transform.position.x),
						  Mathf.FloorToInt(transform.position.y),
						  Mathf.FloorToInt(transform.position.z)));
    }

    private void Start()
    {
        try {
            // Any exception from loading, including a missing save, falls through to a fresh
            // Respawn.
            Vector3 pos = terrain.world.persistence.Load("last.pos");
            transform.position = pos;
        }
        catch (Exception) {
            Respawn();
        }
    }
    
    public void SaveLastPos()
    {
        // Guards against running when terrain or its world is not set, so nothing is saved then.
        if (terrain != null && terrain.world != null)
        {
            terrain.world.persistence.Save("last.pos", transform.position);
        }
    }
}
