// The game's own world interface: blocks by world coordinate, streaming round the player, beds, chests, saving.
using System.Collections.Generic;
using Blocksters.MathLib;

namespace Blocksters.Terrain.chunk
{
    /// <summary>
    /// PriorityWorld raises this from its worker thread, not from the caller's thread.
    /// </summary>
    public delegate void ChunkDroppedEventHandler(Chunk chunk);
    /// <summary>
    /// PriorityWorld passes 0 for a newly streamed chunk and 10 for a chunk redrawn after Modify.
    /// </summary>
    public delegate void ChunkLoadedEventHandler(Chunk chunk, int priority);
    public delegate void BlockPlacedDelegate(Vector3i position, Block block);
    public delegate void OnBedChangedDelegate();

    public interface IWorld
    {
        event ChunkDroppedEventHandler ChunkDroppedEvent;
        event ChunkLoadedEventHandler ChunkLoadedEvent;
        event BlockPlacedDelegate BlockPlacedEvent;
        event OnBedChangedDelegate BedChanged;

        /// <summary>
        /// PriorityWorld answers with an Unknown block wherever no chunk is loaded.
        /// </summary>
        Block this[int wx, int wy, int wz] { get; set; }
        Block this[Vector3i voxel] { get; set; }

        Vector3i MinVisibleRadius { get; }
        Vector3i MaxVisibleRadius { get; }
        void SetVisibleRadii(Vector3i MinVisibleRadius, Vector3i MaxVisibleRadius);

        void InitPlayer(Vector3i point);
        void FollowPlayer(Vector3i point);

        void Save();
        void Stop();

        /// <summary>
        /// In PriorityWorld this counts queued, in-progress and not-yet-announced dropped chunks.
        /// </summary>
        int Pending();
        int ChunkCount { get; }

        WorldMode Mode { get; set; }

        void AddBed(Bed bed);
        void removeBed(Vector3i bed);
        List<Bed> GetBeds();

        List<LootItem> GetChestContent(Vector3i chestCoord);
        void SetChestContent(Vector3i chestCoord, List<LootItem> items);
        void DeleteChest(Vector3i chestCoord);

        /// <summary>
        /// Setting this in PriorityWorld reloads the changed blocks, beds and chests from the new
        /// store.
        /// </summary>
        IWorldPersistence persistence { get; set; }

        void Modify(Dictionary<Vector3i, Block> blocks);
    }
}
