// The game's own streamed world: chunks round the player are generated on a worker thread, nearest
// first, with the world's changed blocks laid over them; far chunks are dropped. Changed blocks,
// beds and chests are kept in the world's persistence.
using System;
using System.Collections.Generic;
using System.Threading;
using Blocksters.MathLib;
using Blocksters.Terrain.generator;

namespace Blocksters.Terrain.chunk
{
    /// <summary>
    /// Every shared field is guarded by sync. Events are raised only after the lock is released, so
    /// handlers may call back into the world. The worker thread started in the constructor runs
    /// until Stop.
    /// </summary>
    public class PriorityWorld : IWorld
    {
        public event ChunkDroppedEventHandler ChunkDroppedEvent;
        public event ChunkLoadedEventHandler ChunkLoadedEvent;
        public event BlockPlacedDelegate BlockPlacedEvent;
        public event OnBedChangedDelegate BedChanged;

        private readonly IChunkGenerator generator;
        private readonly object sync = new object();
        /// <summary>
        /// Keys are chunk origins, each axis a multiple of 16.
        /// </summary>
        private readonly Dictionary<Vector3i, Chunk> chunks = new Dictionary<Vector3i, Chunk>(new Vector3iEqualityComparer());
        /// <summary>
        /// Holds chunk origins waiting for the worker. Run scans it to pick the nearest one to the
        /// player.
        /// </summary>
        private readonly List<Vector3i> pending = new List<Vector3i>();
        // Dropped chunks, announced from the worker thread in order with the loads (a main-thread
        // announcement would run at once, before a load still queued for the chunk).
        private readonly List<Chunk> drops = new List<Chunk>();
        /// <summary>
        /// Returned for any coordinate whose chunk is not loaded.
        /// </summary>
        private readonly Block unknown = new Block(BlockTypes.Unknown);
        private IWorldPersistence store;
        /// <summary>
        /// Holds every block ever set through Modify, kept whether or not its chunk is loaded. Run
        /// reapplies these over each new chunk, and Save stores them.
        /// </summary>
        private Dictionary<Vector3i, Block> changed;
        private List<Bed> beds;
        private Dictionary<Vector3i, List<LootItem>> chests;
        private Vector3i minRadius;
        private Vector3i maxRadius;
        private Vector3i player;
        /// <summary>
        /// Stays false until the first FollowPlayer, so SetVisibleRadii does not queue chunks
        /// around an unset player.
        /// </summary>
        private bool following;
        /// <summary>
        /// Counts chunks being generated outside the lock, so Pending still includes them.
        /// </summary>
        private int working;
        private bool stopped;

        public PriorityWorld(IChunkGenerator generator, Vector3i minRadius, Vector3i maxRadius, IWorldPersistence persistence)
        {
            this.generator = generator;
            this.minRadius = minRadius;
            this.maxRadius = maxRadius;
            // The setter must run before the thread starts, because Run reads changed as soon as a
            // chunk is generated.
            this.persistence = persistence;
            Thread thread = new Thread(Run);
            // A background thread does not keep the process alive once the foreground threads end.
            thread.IsBackground = true;
            thread.Name = "PriorityWorld";
            thread.Start();
        }

        public Block this[int wx, int wy, int wz]
        {
            get
            {
                lock (sync)
                {
                    // The mask floors negative coordinates too. For example, wx = -1 gives origin
                    // -16 and local x 15.
                    Vector3i o = Chunk.OriginOf(wx, wy, wz);
                    Chunk chunk;
                    if (chunks.TryGetValue(o, out chunk))
                        return chunk[wx - o.X, wy - o.Y, wz - o.Z];
                }
                return unknown;
            }
            set
            {
                // A single set goes through Modify, so it is recorded, redrawn and announced like
                // a batch.
                Dictionary<Vector3i, Block> one = new Dictionary<Vector3i, Block>(new Vector3iEqualityComparer());
                one[new Vector3i(wx, wy, wz)] = value;
                Modify(one);
            }
        }

        public Block this[Vector3i voxel]
        {
            get { return this[voxel.X, voxel.Y, voxel.Z]; }
            set { this[voxel.X, voxel.Y, voxel.Z] = value; }
        }

        /// <summary>Sets the blocks, keeps them as changes, then redraws each loaded chunk they touch once.</summary>
        public void Modify(Dictionary<Vector3i, Block> blocks)
        {
            List<Chunk> redraw = new List<Chunk>();
            lock (sync)
            {
                foreach (KeyValuePair<Vector3i, Block> pair in blocks)
                {
                    Vector3i p = pair.Key;
                    // The change is recorded even when no chunk holds p, so it appears once that
                    // chunk is generated.
                    changed[p] = pair.Value;
                    // A block on a chunk's edge changes the faces of the chunk next to it too.
                    for (int i = 0; i < 7; i++)
                    {
                        // Step 0 is the block itself and steps 1 to 6 are its neighbours. At p =
                        // (15,3,0), the neighbour (16,3,0) lies in chunk (16,0,0), which is queued
                        // for redraw as well. For p = (5,5,5), every step lands in the same chunk.
                        Vector3i n = i == 0 ? p : p + BlockFace.normal[i - 1];
                        Vector3i o = Chunk.OriginOf(n.X, n.Y, n.Z);
                        Chunk chunk;
                        if (!chunks.TryGetValue(o, out chunk))
                            continue;
                        // Only the block's own chunk is written. Neighbour chunks are only
                        // redrawn.
                        if (i == 0)
                            chunk[p.X - o.X, p.Y - o.Y, p.Z - o.Z] = pair.Value;
                        // The Contains check keeps each chunk once, however many blocks or
                        // neighbours touch it.
                        if (!redraw.Contains(chunk))
                            redraw.Add(chunk);
                    }
                }
            }
            // This part runs outside the lock. AddBed ignores a bed already at that coordinate.
            foreach (KeyValuePair<Vector3i, Block> pair in blocks)
            {
                if (pair.Value.type == BlockTypes.Bed)
                    AddBed(new Bed { name = "Bed " + pair.Key, coord = pair.Key });
                if (BlockPlacedEvent != null)
                    BlockPlacedEvent(pair.Key, pair.Value);
            }
            foreach (Chunk chunk in redraw)
            {
                // This is raised on the caller's thread with priority 10.
                if (ChunkLoadedEvent != null)
                    ChunkLoadedEvent(chunk, 10);
            }
        }

        public Vector3i MinVisibleRadius
        {
            get { return minRadius; }
        }

        public Vector3i MaxVisibleRadius
        {
            get { return maxRadius; }
        }

        public void SetVisibleRadii(Vector3i MinVisibleRadius, Vector3i MaxVisibleRadius)
        {
            minRadius = MinVisibleRadius;
            maxRadius = MaxVisibleRadius;
            // Re-following applies the new radii at once: it drops chunks beyond the new outer
            // radius and queues missing chunks inside the new inner one.
            if (following)
                FollowPlayer(player);
        }

        public void InitPlayer(Vector3i point)
        {
            // This behaves exactly like FollowPlayer.
            FollowPlayer(point);
        }

        /// <summary>
        /// Drops the chunks outside the outer radius and queues the missing chunks inside the inner
        /// one; the worker thread loads them nearest first.
        /// </summary>
        public void FollowPlayer(Vector3i point)
        {
            List<Chunk> dropped = new List<Chunk>();
            lock (sync)
            {
                player = point;
                following = true;
                foreach (Chunk chunk in chunks.Values)
                {
                    // Dropping tests the outer radius, while queueing below uses the inner one.
                    // Chunks between the two stay loaded but are not requested.
                    if (!Within(chunk.Origin, maxRadius))
                        dropped.Add(chunk);
                }
                foreach (Chunk chunk in dropped)
                    chunks.Remove(chunk.Origin);
                // The worker announces these drops, not this thread.
                drops.AddRange(dropped);
                // Queued chunks that have fallen outside the inner radius are no longer wanted.
                pending.RemoveAll(o => !Within(o, minRadius));

                // The start is floored to a chunk origin, and the loops step 16 up to point plus
                // radius inclusive. With point.X = 20 and radius 20, low is 0 and x takes 0, 16
                // and 32; 48 is past 40.
                Vector3i low = Chunk.OriginOf(point.X - minRadius.X, point.Y - minRadius.Y, point.Z - minRadius.Z);
                for (int x = low.X; x <= point.X + minRadius.X; x += Chunk.Size)
                    for (int y = low.Y; y <= point.Y + minRadius.Y; y += Chunk.Size)
                        for (int z = low.Z; z <= point.Z + minRadius.Z; z += Chunk.Size)
                        {
                            Vector3i o = new Vector3i(x, y, z);
                            if (!chunks.ContainsKey(o) && !pending.Contains(o))
                                pending.Add(o);
                        }
                // This wakes the worker waiting in Run.
                Monitor.PulseAll(sync);
            }
        }

        // Whether a chunk reaches into the box of the given radius round the player.
        private bool Within(Vector3i o, Vector3i radius)
        {
            // A chunk covers o to o + 15. With player.X = 20 and radius 20, the box is 0..40, so
            // chunk 32 is inside while -16 and 48 are outside. That agrees with the loop above.
            return o.X <= player.X + radius.X && o.X + Chunk.Size > player.X - radius.X
                && o.Y <= player.Y + radius.Y && o.Y + Chunk.Size > player.Y - radius.Y
                && o.Z <= player.Z + radius.Z && o.Z + Chunk.Size > player.Z - radius.Z;
        }

        private int DistanceSquared(Vector3i o)
        {
            int h = Chunk.Size / 2;
            // The distance is measured from the chunk's centre. Squaring it keeps the arithmetic
            // in integers.
            return (new Vector3i(o.X + h, o.Y + h, o.Z + h) - player).LengthSquared();
        }

        private void Run()
        {
            while (true)
            {
                Vector3i o;
                Chunk[] gone;
                lock (sync)
                {
                    // The loop rechecks its condition after every wake.
                    while (!stopped && pending.Count == 0 && drops.Count == 0)
                        Monitor.Wait(sync);
                    if (stopped)
                        return;
                    // Drops are copied and cleared under the lock, then announced outside it.
                    gone = drops.ToArray();
                    drops.Clear();
                }
                foreach (Chunk dropped in gone)
                {
                    if (ChunkDroppedEvent != null)
                        ChunkDroppedEvent(dropped);
                }
                lock (sync)
                {
                    // A wake with only drops to announce goes back to waiting.
                    if (pending.Count == 0)
                        continue;
                    int best = 0;
                    for (int i = 1; i < pending.Count; i++)
                    {
                        // Distances use the player's current position, so a player move reorders
                        // the queue.
                        if (DistanceSquared(pending[i]) < DistanceSquared(pending[best]))
                            best = i;
                    }
                    o = pending[best];
                    pending.RemoveAt(best);
                    working++;
                }

                Chunk chunk = new Chunk(o);
                chunk.World = this;
                // Generation runs without the lock, so reads and edits on other threads are not
                // held up.
                generator.Generate(chunk);
                lock (sync)
                {
                    working--;
                    // The result is discarded if Stop was called, the player moved out of the
                    // outer radius, or the chunk is already present.
                    if (stopped || !Within(o, maxRadius) || chunks.ContainsKey(o))
                        continue;
                    // Every recorded change is tested against this chunk, so this cost grows with
                    // the number of changes.
                    foreach (KeyValuePair<Vector3i, Block> pair in changed)
                    {
                        Vector3i p = pair.Key;
                        if (p.X >= o.X && p.X < o.X + Chunk.Size && p.Y >= o.Y && p.Y < o.Y + Chunk.Size
                            && p.Z >= o.Z && p.Z < o.Z + Chunk.Size)
                            chunk[p.X - o.X, p.Y - o.Y, p.Z - o.Z] = pair.Value;
                    }
                    // The chunk is published only after the overlay, so readers never see it
                    // without its changes.
                    chunks[o] = chunk;
                }
                // A failing handler is logged here, and the worker moves on to the next chunk.
                try
                {
                    // Streamed chunks queue in the order they are made (nearest first); only a changed
                    // chunk's redraw (Modify, 10) goes to the front.
                    if (ChunkLoadedEvent != null)
                        ChunkLoadedEvent(chunk, 0);
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogError(e.ToString());
                }
            }
        }

        public void Save()
        {
            lock (sync)
            {
                // The live collections are passed while the lock is held.
                store.SaveBlocks(changed);
                store.SaveBeds(beds);
                store.SaveChests(chests);
            }
        }

        /// <summary>Ends the worker thread; chunks already loaded stay.</summary>
        public void Stop()
        {
            lock (sync)
            {
                // The worker returns at its next check, and a chunk still generating is discarded.
                stopped = true;
                Monitor.PulseAll(sync);
            }
        }

        /// <summary>Chunks waiting to be loaded or being loaded.</summary>
        public int Pending()
        {
            lock (sync)
            {
                // The count includes drops not yet announced, so zero means the worker has nothing
                // left to do.
                return pending.Count + working + drops.Count;
            }
        }

        public int ChunkCount
        {
            get
            {
                lock (sync)
                {
                    return chunks.Count;
                }
            }
        }

        public WorldMode Mode
        {
            get { return store.Mode; }
            set { store.Mode = value; }
        }

        public void AddBed(Bed bed)
        {
            lock (sync)
            {
                // A bed at a coordinate already present is ignored, and no BedChanged is raised
                // for it.
                if (beds.Exists(b => b.coord.X == bed.coord.X && b.coord.Y == bed.coord.Y && b.coord.Z == bed.coord.Z))
                    return;
                beds.Add(bed);
            }
            if (BedChanged != null)
                BedChanged();
        }

        public void removeBed(Vector3i bed)
        {
            lock (sync)
            {
                // BedChanged is raised even when no bed matched.
                beds.RemoveAll(b => b.coord.X == bed.X && b.coord.Y == bed.Y && b.coord.Z == bed.Z);
            }
            if (BedChanged != null)
                BedChanged();
        }

        public List<Bed> GetBeds()
        {
            lock (sync)
            {
                // The list is copied, but the Bed objects in it are shared.
                return new List<Bed>(beds);
            }
        }

        /// <summary>The chest's stacks; an empty list for a chest that holds nothing yet.</summary>
        public List<LootItem> GetChestContent(Vector3i chestCoord)
        {
            lock (sync)
            {
                List<LootItem> items;
                // A stored list is returned itself, not a copy. The empty list for a new chest is
                // not stored, so SetChestContent is needed to keep it.
                return chests.TryGetValue(chestCoord, out items) ? items : new List<LootItem>();
            }
        }

        public void SetChestContent(Vector3i chestCoord, List<LootItem> items)
        {
            lock (sync)
            {
                // The caller's list is stored by reference.
                chests[chestCoord] = items;
            }
        }

        public void DeleteChest(Vector3i chestCoord)
        {
            lock (sync)
            {
                // A missing chest is simply ignored.
                chests.Remove(chestCoord);
            }
        }

        /// <summary>Setting it reads that store's changed blocks, beds and chests.</summary>
        public IWorldPersistence persistence
        {
            get { return store; }
            set
            {
                lock (sync)
                {
                    store = value;
                    // In-memory state is replaced wholesale. Chunks already loaded keep the blocks
                    // they had.
                    changed = value.LoadBlocks();
                    beds = value.LoadBeds();
                    chests = value.LoadChests();
                }
            }
        }
    }
}
