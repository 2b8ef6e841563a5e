/*
 * Builds a world from a chunk generator and a persistence, and turns its chunk load and drop
 * events into pooled ChunkLoader objects. The handlers build a chunk's mesh on the calling thread
 * and hand scene changes to FGWorker, keyed by chunk origin, so only the newest pending job per
 * chunk runs. chunkMap holds the active loaders by origin, and chunksGO keeps idle loaders for
 * reuse. Update and OnTriggerExit make the world follow the player, and LoadWorld swaps in another
 * saved world.
 */
using UnityEngine;
using System.Collections.Generic;
using Blocksters.Terrain;
using Blocksters.Terrain.generator;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.renderer;
using Blocksters.MathLib;

[RequireComponent(typeof(FGWorker))]
public class TerrainLoader : MonoBehaviour
{
	public string Seed;

	public delegate void ChunkLoaded(int cx, int cy, int cz);
	public event ChunkLoaded chunkLoaded;
	
	public ChunkLoader chunkPrefab;
    public Transform player;
    private Stack<ChunkLoader> chunksGO = new Stack<ChunkLoader>();
    private Dictionary<Vector3i,ChunkLoader> chunkMap = new Dictionary<Vector3i,ChunkLoader>(new Vector3iEqualityComparer());
	
	public IWorld world;
	public IChunkGenerator generator;
	private IChunkRenderer ChunkRenderer = new ChunkRendererRLE3();
    private Vector3i lastPosition = new Vector3i(0,0,0);

	[HideInInspector]
	private FGWorker fgworker;

    public bool firstTime = true;

    public IWorldPersistence persistence;
    // Deep static to save some time on world respawn
    public static IWorldPersistence GlobalPersistence = null;

    public WorldManager manager;
    public int horDistance = 60;
    public int verDistance = 60;

    public void ApplyHorDistance(int horDist) {
        horDistance = horDist;
        SetVisibleRadius();
    }

    public void ApplyVerDistance(int verDist)
    {
        verDistance = verDist;
        SetVisibleRadius();
    }

    /// <summary>
    /// The outer radius is the inner one plus 16 on each axis, so 60 and 60 give (60,60,60) and
    /// (76,76,76). Nothing happens before a world exists.
    /// </summary>
    public void SetVisibleRadius() {
        if (world != null)
        world.SetVisibleRadii(new Vector3i(horDistance, verDistance, horDistance),
                              new Vector3i(horDistance + 16, verDistance + 16, horDistance + 16));
    }

	public void OnChunkDropped(Chunk chunk) {
		Vector3i id = chunk.Origin;
		
		// Drop jobs share the chunk id with load jobs, so a drop queued after a pending load
		// replaces it and only the drop runs.
		fgworker.submit(id, delegate {
			ChunkLoader loader;
			chunkMap.TryGetValue(id, out loader);
			if (loader != null) {
				GameObject go = loader.gameObject;
				go.active = false;
				go.name = "Chunk";
				loader.Clear();
				chunksGO.Push(loader);
				chunkMap.Remove(id);
			}

            GameObject MobManagerObj = GameObject.FindGameObjectWithTag("MOBManager");
            MobManagerObj.BroadcastMessage("OnChunkDropped", chunk, SendMessageOptions.DontRequireReceiver);
		});
	}
	
	public void OnChunkLoaded(Chunk chunk, int priority) {
		Vector3i id = chunk.Origin;
		string chunkName = "Chunk " + id;
		
		// Meshing happens here, before queuing, so the main thread only moves GameObjects. A null
		// mesh means the chunk has nothing to draw.
		MeshParams chunkMesh = ChunkRenderer.Render(chunk);
	
		FGWorker.Job job = delegate {
			ChunkLoader loader;
			chunkMap.TryGetValue(id, out loader);
			// A null mesh recycles any loader already shown for this chunk. With no loader,
			// nothing changes, but chunkLoaded still fires.
			if (chunkMesh == null && loader != null) {
				GameObject go = loader.gameObject;
				go.active = false;
				go.name = "Chunk";
				loader.Clear();
				chunksGO.Push(loader);
				chunkMap.Remove(id);
			} else if (chunkMesh != null) {
				// A loader is taken from chunkMap first, then from the pool, and only then
				// instantiated under this transform.
				if (loader != null) {
				} else if (chunksGO.Count > 0) {
					loader = chunksGO.Pop();
					loader.name = chunkName;
				} else {
					loader = (ChunkLoader)Object.Instantiate(chunkPrefab);
					loader.name = chunkName;
					loader.transform.parent = transform;
				}
				
				loader.Load(id.X, id.Y, id.Z, chunk, chunkMesh);
				loader.gameObject.active = true;
				chunkMap[id] = loader;
			}
			if (chunkLoaded != null)
				chunkLoaded(id.X, id.Y, id.Z);
		};

		// Priority 6 or more goes to the front of the queue, and 5 or below goes to the back.
		if (priority > 5) {
			fgworker.submitHi(id, job);
		}
		else
			fgworker.submit(id, job);
	}
	
	public void Update ()
	{
		int x = Mathf.RoundToInt(player.position.x);
        int y = Mathf.RoundToInt(player.position.y);
        int z = Mathf.RoundToInt(player.position.z);
		Vector3i playerPosition = new Vector3i(x,y,z);
		// Follows when the squared distance is over 64: moving from (0,0,0) to (6,0,6) gives 72
		// and follows, while (5,0,5) gives 50 and does not.
		if ((lastPosition - playerPosition).LengthSquared() > 8 * 8 || firstTime) {
			world.FollowPlayer(playerPosition);
            lastPosition = playerPosition;
		}
        // Cleared every frame, so only the first Update after Awake or LoadWorld forces a follow.
        firstTime = false;
    }
	
    // The ray exiting the chunk system is the same as the player
    // exiting the same chuks system.
    // Forcing player's movement update with that ray allow the terrain
    // to come back to him whenever he trys to go out bounds
    void OnTriggerExit(Collider other) {
        if (player.gameObject == other.gameObject) {
            int x = Mathf.RoundToInt(player.position.x);
            int y = Mathf.RoundToInt(player.position.y);
            int z = Mathf.RoundToInt(player.position.z);
            world.FollowPlayer(new Vector3i(x,y,z));
        }
    }
	
	/// <summary>
	/// Walks the voxels along the segment and compares the squared distance from start to each
	/// voxel centre. With start (0,0,0) and end (3,0,0) the range is 9; a voxel at x = 3 has its
	/// centre 3.5 away, squared 12.25, so the walk returns false before testing it. The first solid
	/// voxel within range returns true.
	/// </summary>
	public bool RayCastForSolid(Vector3 start, Vector3 end) {
		Vector3 deltaVec = end - start;
		float targetRange = deltaVec.sqrMagnitude;
		foreach (RayTracer.Hit hit in RayTracer.trace(start,deltaVec)) {
			double dx = hit.x + 0.5 - start.x;
			double dy = hit.y + 0.5 - start.y;
			double dz = hit.z + 0.5 - start.z;
			double distSquared = dx*dx + dy*dy + dz*dz;
			if (distSquared > targetRange)
				return false;
			if (world[hit.x,hit.y,hit.z].IsSolid)
				return true;
		}
		return false;
	}

    public static WorldMode Mode
    {
        get {
            if (GlobalPersistence == null)
                return WorldMode.Unset;
            return GlobalPersistence.Mode;
        }
    }

    /// <summary>
    /// Every active loader is pooled and its chunk is reported dropped. The map is cleared only
    /// after the loop, because removing entries while enumerating it would throw.
    /// </summary>
    private void DropAllChunks()
    {
        GameObject MobManagerObj = GameObject.FindGameObjectWithTag("MOBManager");

        foreach(var pair in chunkMap)
        {
            ChunkLoader loader = pair.Value;


            MobManagerObj.BroadcastMessage("OnChunkDropped", loader.chunk, SendMessageOptions.DontRequireReceiver);

            GameObject go = loader.gameObject;
            go.active = false;
            go.name = "Chunk";
            loader.Clear();
            chunksGO.Push(loader);
        }

        chunkMap.Clear();
    }


    private void NotifyWorldReload()
    {
        GameObject[] objectList = (GameObject[])FindObjectsOfType(typeof(GameObject));
        foreach (GameObject go in objectList) {
            go.SendMessage("OnReloadWorld",SendMessageOptions.DontRequireReceiver);
        }
    }

    public void  LoadWorld(string name)
    {
        Debug.Log("Loading world " + name);

        persistence = manager.Load(name);
        GlobalPersistence = persistence;

	    // The handlers leave the old world before it stops, so events the old world raises later
	    // do not reach this loader.
	    world.ChunkLoadedEvent  -= OnChunkLoaded;
	    world.ChunkDroppedEvent -= OnChunkDropped;

	    world.Stop();
	    StopAllCoroutines();
	    DropAllChunks();

	    string seed = GlobalPersistence.seed;

	    generator = new ChunkGenerator(seed);
	    world = new PriorityWorld(generator, new Vector3i(horDistance, verDistance, horDistance),
	                              new Vector3i(horDistance + 16, verDistance + 16, horDistance + 16), persistence);

	    // update event listeners.
	    world.ChunkLoadedEvent  += OnChunkLoaded;
	    world.ChunkDroppedEvent += OnChunkDropped;

	    NotifyWorldReload();
	    // Forces FollowPlayer on the next Update, so the new world starts loading around the
	    // player.
	    firstTime = true;
    }

	// Use this for initialization
	void Awake ()
	{
		fgworker = GetComponent<FGWorker>();
		
        // Seed order: the Seed field if it is non-empty, else the shared persistence's seed, else
        // "Menu".
        string seed = "Menu";

		if (Seed != null && Seed != string.Empty)
            seed = Seed;
        else if (GlobalPersistence != null)
            seed = GlobalPersistence.seed;
        Debug.Log("Seed is " + seed);

		generator = new ChunkGenerator(seed);
		
        // Persistence follows the same order. A non-empty Seed always gets fresh in-memory
        // storage, ignoring any shared persistence.
        if (Seed != null && Seed != string.Empty)
            persistence = new MemoryWorldPersistence(Seed);
        else if (GlobalPersistence != null)
            persistence = GlobalPersistence;
        else
            persistence = new MemoryWorldPersistence(seed);


		world = new PriorityWorld(generator, new Vector3i(horDistance, verDistance, horDistance), 
			                      new Vector3i(horDistance + 16, verDistance + 16, horDistance + 16), persistence);
	
		world.ChunkLoadedEvent  += OnChunkLoaded;
		world.ChunkDroppedEvent += OnChunkDropped;

        firstTime = true;
	}

    public void Save()
    {
        world.Save();
    }

    public IWorld getWorld() {
        return world;
    }

	void OnDestroy() {
		world.Stop();
	}

	/// <summary>
	/// OnDisable also runs before OnDestroy when an enabled object is destroyed, so Stop can be
	/// called twice.
	/// </summary>
	void OnDisable() {
		world.Stop();
	}
}
