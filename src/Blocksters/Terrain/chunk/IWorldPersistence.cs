// The game's own world store: a world's seed and mode, its changed blocks, beds and chests, and named values.
using System.Collections.Generic;
using Blocksters.MathLib;
using UnityEngine;

namespace Blocksters.Terrain.chunk
{
    public interface IWorldPersistence
    {
        string seed { get; }
        WorldMode Mode { get; set; }

        /// <summary>Throws when nothing was saved under file.</summary>
        float LoadFloat(string file);
        void Save(string file, float value);
        /// <summary>Throws when nothing was saved under file.</summary>
        Vector3 Load(string file);
        void Save(string file, Vector3 value);

        /// <summary>Blocks that differ from the generated terrain, by world coordinate; empty when none were saved.</summary>
        Dictionary<Vector3i, Block> LoadBlocks();
        void SaveBlocks(Dictionary<Vector3i, Block> blocks);
        List<Bed> LoadBeds();
        void SaveBeds(List<Bed> beds);
        Dictionary<Vector3i, List<LootItem>> LoadChests();
        void SaveChests(Dictionary<Vector3i, List<LootItem>> chests);
    }
}
