// The game's own world folder: seed.txt and mode.txt say it is a world; the other files hold its
// changed blocks, beds, chests and named values.
using System;
using System.IO;

namespace Blocksters.Terrain.chunk
{
    public class FSWorldPersistence : WorldPersistence
    {
        private const string SeedFile = "seed.txt";
        private const string ModeFile = "mode.txt";

        private readonly DirectoryInfo directory;
        private readonly string worldSeed;
        private WorldMode mode;

        /// <summary>Opens the world kept in directory; throws when the folder holds no world.</summary>
        public FSWorldPersistence(DirectoryInfo directory)
        {
            this.directory = directory;
            worldSeed = File.ReadAllText(PathOf(SeedFile));
            mode = (WorldMode)Enum.Parse(typeof(WorldMode), File.ReadAllText(PathOf(ModeFile)));
        }

        /// <summary>Makes a new world in directory: the folder, its seed and its mode (Unset until Mode is set) are written at once.</summary>
        public FSWorldPersistence(DirectoryInfo directory, string seed)
        {
            this.directory = directory;
            worldSeed = seed;
            directory.Create();
            File.WriteAllText(PathOf(SeedFile), seed);
            Mode = WorldMode.Unset;
        }

        public override string seed
        {
            get { return worldSeed; }
        }

        public override WorldMode Mode
        {
            get { return mode; }
            set
            {
                mode = value;
                File.WriteAllText(PathOf(ModeFile), value.ToString());
            }
        }

        protected override byte[] Read(string file)
        {
            string path = PathOf(file);
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        protected override void Write(string file, byte[] bytes)
        {
            File.WriteAllBytes(PathOf(file), bytes);
        }

        private string PathOf(string file)
        {
            return Path.Combine(directory.FullName, file);
        }
    }
}
