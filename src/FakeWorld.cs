/*
 * Implements IWorld with no stored terrain: every block below y = 0 reads as rock, everything else
 * reads as empty, and writes are discarded. The counts and radii are constant. Its events are
 * declared but never raised here, and the bed, chest and Modify members throw
 * NotImplementedException.
 */
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using Blocksters.MathLib;
using System.Collections.Generic;


public class FakeWorld : IWorld
{
	#region IWorld implementation
	
	public event ChunkDroppedEventHandler ChunkDroppedEvent;
	public event ChunkLoadedEventHandler ChunkLoadedEvent;
	public event BlockPlacedDelegate BlockPlacedEvent;
	public event OnBedChangedDelegate BedChanged;
	
	public Block this[int wx, int wy, int wz]
	{
		get
		{
			// Only the height decides the block: (5,-1,5) is rock and (5,0,5) is none.
			if (wy < 0)
				return new Block(BlockTypes.Rock);
			else
				return new Block(BlockTypes.None);
		}
		// Values are dropped, so a later read still returns the height-based block.
		set
		{
		}
	}

	public Block this[Vector3i voxel] {
		get {
			return this[voxel.X,voxel.Y,voxel.Z];
		}
		set {
			this[voxel.X,voxel.Y,voxel.Z] = value;
		}
	}

	
	public Vector3i MinVisibleRadius {
		get {
			return new Vector3i(100,100,100);
		}
	}

	public Vector3i MaxVisibleRadius {
		get {
			return new Vector3i(100,100,100);
		}
	}
	/// <summary>
	/// Arguments are ignored, and both radius getters keep returning (100,100,100).
	/// </summary>
	public void SetVisibleRadii(Vector3i MinVisibleRadius, Vector3i MaxVisibleRadius)
	{
	}

	
	public void InitPlayer(Vector3i point)
	{
	}

	public void FollowPlayer(Vector3i point)
	{
	}

	public void Save() {
	}
	
	public void Stop()
	{		
	}

	public int Pending()
	{
		return 0;
	}

	public int ChunkCount
	{
		get {
			return 0;
		}
	}
	
	/// <summary>
	/// This is the only member that keeps a value between calls.
	/// </summary>
	public WorldMode Mode {
		get;
		set;
	}

    public void AddBed(Bed bed)
    {
        throw new System.NotImplementedException();
    }

    public void removeBed(Vector3i bed)
    {
        throw new System.NotImplementedException();
    }

    public List<Bed> GetBeds()
    {
        throw new System.NotImplementedException();
    }

    public List<LootItem> GetChestContent(Vector3i chestCoord)
    {
        throw new System.NotImplementedException();
    }

    public void SetChestContent(Vector3i chestCoord, List<LootItem> items)
    {
        throw new System.NotImplementedException();
    }

    public void DeleteChest(Vector3i chestCoord)
    {
        throw new System.NotImplementedException();
    }

    public IWorldPersistence persistence
    {
        get
        {
            // Each read builds a new object with the same seed string, so two reads never return
            // the same instance. The setter ignores its value.
            return new MemoryWorldPersistence("seed");
        }
        set
        {
        }
    }

    public void Modify(Dictionary<Vector3i, Block> blocks)
    {
        throw new System.NotImplementedException();
    }


    #endregion
}
