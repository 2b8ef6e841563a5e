// The game's own world store, written once over named byte files; MemoryWorldPersistence and
// FSWorldPersistence say where the files are kept.
using System.Collections.Generic;
using System.IO;
using Blocksters.MathLib;
using UnityEngine;

namespace Blocksters.Terrain.chunk
{
    /// <summary>
    /// Subclasses deal only in whole byte arrays keyed by file name: each save builds its file in
    /// memory and hands it to Write in one call, and each load gets the full array from Read and
    /// parses it from a MemoryStream.
    /// </summary>
    public abstract class WorldPersistence : IWorldPersistence
    {
        private const string BlocksFile = "blocks.dat";
        private const string BedsFile = "beds.dat";
        private const string ChestsFile = "chests.dat";

        public abstract string seed { get; }
        public abstract WorldMode Mode { get; set; }

        /// <summary>The bytes saved under file, or null when there are none.</summary>
        protected abstract byte[] Read(string file);
        protected abstract void Write(string file, byte[] bytes);

        /// <summary>
        /// Open is called with required true, so this throws FileNotFoundException when nothing is
        /// saved under file. A file shorter than four bytes makes ReadSingle throw
        /// EndOfStreamException.
        /// </summary>
        public float LoadFloat(string file)
        {
            return Open(file, true).ReadSingle();
        }

        public void Save(string file, float value)
        {
            BinaryWriter w = Create();
            w.Write(value);
            Close(file, w);
        }

        public Vector3 Load(string file)
        {
            // Reads x, y and z in the order Save(string, Vector3) writes them, twelve bytes in
            // all.
            BinaryReader r = Open(file, true);
            return new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
        }

        public void Save(string file, Vector3 value)
        {
            BinaryWriter w = Create();
            w.Write(value.x);
            w.Write(value.y);
            w.Write(value.z);
            Close(file, w);
        }

        /// <summary>
        /// The layout is an Int32 count, then for each block a twelve-byte position followed by
        /// type id, data and light, read back as single bytes. The type byte indexes
        /// BlockTypes.blocks.
        /// </summary>
        public Dictionary<Vector3i, Block> LoadBlocks()
        {
            Dictionary<Vector3i, Block> blocks = new Dictionary<Vector3i, Block>(new Vector3iEqualityComparer());
            BinaryReader r = Open(BlocksFile, false);
            // When nothing is saved, r is null and n starts at 0, so the loop never reads and the
            // result is an empty dictionary. A stored count of 2 reads exactly two entries.
            for (int n = r == null ? 0 : r.ReadInt32(); n > 0; n--)
            {
                Vector3i p = ReadVector(r);
                // A repeated position, as judged by Vector3iEqualityComparer, replaces the earlier
                // entry instead of throwing.
                blocks[p] = new Block(BlockTypes.blocks[r.ReadByte()], r.ReadByte(), r.ReadByte());
            }
            return blocks;
        }

        public void SaveBlocks(Dictionary<Vector3i, Block> blocks)
        {
            BinaryWriter w = Create();
            // The count goes first so LoadBlocks knows how many entries follow. Entries are
            // written in the dictionary's enumeration order.
            w.Write(blocks.Count);
            foreach (KeyValuePair<Vector3i, Block> pair in blocks)
            {
                WriteVector(w, pair.Key);
                w.Write(pair.Value.type.id);
                w.Write(pair.Value.data);
                w.Write(pair.Value.light);
            }
            Close(BlocksFile, w);
        }

        public List<Bed> LoadBeds()
        {
            List<Bed> beds = new List<Bed>();
            BinaryReader r = Open(BedsFile, false);
            for (int n = r == null ? 0 : r.ReadInt32(); n > 0; n--)
            {
                // Object initializers run in order, so name is read before coord, matching the
                // order SaveBeds writes them.
                beds.Add(new Bed { name = r.ReadString(), coord = ReadVector(r) });
            }
            return beds;
        }

        public void SaveBeds(List<Bed> beds)
        {
            BinaryWriter w = Create();
            w.Write(beds.Count);
            foreach (Bed bed in beds)
            {
                // BinaryWriter writes the string with a length prefix, which ReadString in
                // LoadBeds relies on.
                w.Write(bed.name);
                WriteVector(w, bed.coord);
            }
            Close(BedsFile, w);
        }

        public Dictionary<Vector3i, List<LootItem>> LoadChests()
        {
            Dictionary<Vector3i, List<LootItem>> chests = new Dictionary<Vector3i, List<LootItem>>(new Vector3iEqualityComparer());
            BinaryReader r = Open(ChestsFile, false);
            for (int n = r == null ? 0 : r.ReadInt32(); n > 0; n--)
            {
                Vector3i p = ReadVector(r);
                List<LootItem> items = new List<LootItem>();
                // Each chest carries its own nested Int32 item count. A chest saved with zero
                // items loads as an empty list.
                for (int i = r.ReadInt32(); i > 0; i--)
                {
                    // The name, data byte and Int32 count must stay in the same order as the
                    // writes in SaveChests.
                    items.Add(new LootItem { name = r.ReadString(), data = r.ReadByte(), count = r.ReadInt32() });
                }
                chests[p] = items;
            }
            return chests;
        }

        public void SaveChests(Dictionary<Vector3i, List<LootItem>> chests)
        {
            BinaryWriter w = Create();
            w.Write(chests.Count);
            foreach (KeyValuePair<Vector3i, List<LootItem>> pair in chests)
            {
                WriteVector(w, pair.Key);
                w.Write(pair.Value.Count);
                foreach (LootItem item in pair.Value)
                {
                    // An empty slot may have no name.
                    w.Write(item.name ?? string.Empty);
                    w.Write(item.data);
                    w.Write(item.count);
                }
            }
            Close(ChestsFile, w);
        }

        /// <summary>
        /// The required flag separates the two kinds of load: single values throw on a missing
        /// file, while block, bed and chest lists get null and come back empty.
        /// </summary>
        private BinaryReader Open(string file, bool required)
        {
            byte[] bytes = Read(file);
            if (bytes == null)
            {
                if (required)
                    throw new FileNotFoundException("Nothing saved as " + file, file);
                return null;
            }
            return new BinaryReader(new MemoryStream(bytes));
        }

        private static BinaryWriter Create()
        {
            return new BinaryWriter(new MemoryStream());
        }

        private void Close(string file, BinaryWriter w)
        {
            // The cast holds because Create always builds the writer over a MemoryStream. ToArray
            // copies only the bytes written so far.
            Write(file, ((MemoryStream)w.BaseStream).ToArray());
        }

        private static Vector3i ReadVector(BinaryReader r)
        {
            // Reads twelve bytes in X, Y, Z order, mirroring WriteVector.
            return new Vector3i(r.ReadInt32(), r.ReadInt32(), r.ReadInt32());
        }

        private static void WriteVector(BinaryWriter w, Vector3i v)
        {
            w.Write(v.X);
            w.Write(v.Y);
            w.Write(v.Z);
        }
    }
}
