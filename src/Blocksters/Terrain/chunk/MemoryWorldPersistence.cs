// The game's own in-memory world store: a world that is not kept once the program ends.
using System.Collections.Generic;

namespace Blocksters.Terrain.chunk
{
    /// <summary>
    /// Read gives null for a name never written, as the folder store does for a missing file. Mode
    /// starts at WorldMode's default value, because nothing writes Unset here.
    /// </summary>
    public class MemoryWorldPersistence : WorldPersistence
    {
        private readonly string worldSeed;
        private readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();

        public MemoryWorldPersistence(string seed)
        {
            worldSeed = seed;
        }

        public override string seed
        {
            get { return worldSeed; }
        }

        public override WorldMode Mode { get; set; }

        protected override byte[] Read(string file)
        {
            byte[] bytes;
            // TryGetValue leaves bytes null when the name is absent.
            files.TryGetValue(file, out bytes);
            return bytes;
        }

        protected override void Write(string file, byte[] bytes)
        {
            // The array reference itself is kept, and a later write under the same name replaces
            // it.
            files[file] = bytes;
        }
    }
}
