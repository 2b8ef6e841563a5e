// The game's own block registry: every block kind, by static field, by name and by id (its index in blocks).
using System.Collections.Generic;
using Blocksters.Terrain.renderer;
using DS = Blocksters.Terrain.chunk.BlockType.DigSound;

namespace Blocksters.Terrain.chunk
{
    /// <summary>
    /// Static fields initialise in the order they are written, so each Add call takes the next id:
    /// None is 0, Unknown 1, Rock 2, and so on to Safebox at 32. The named array then runs from
    /// Forgotten Grass at 33 to Spruce Plant at 51, giving 52 kinds. Moving or inserting a field
    /// changes the id of every kind after it.
    /// </summary>
    public static class BlockTypes
    {
        /// <summary>Every block kind, ordered by id.</summary>
        public static readonly List<BlockType> blocks = new List<BlockType>();
        /// <summary>
        /// Both collections must be declared above the first Add call, because initialisers run top
        /// to bottom and Add writes to both. Dictionary.Add throws on a repeated name, which fails
        /// the whole class's static initialisation.
        /// </summary>
        private static readonly Dictionary<string, BlockType> byName = new Dictionary<string, BlockType>();

        // Models: 0 not drawn, 1 cube, 2 crossed planes, 3 liquid, 5 door, 6 ladder.
        // Materials: 0 opaque, 1 see-through (leaves, plants, liquids).
        //                                           name   model solid strength sound  top side bottom hue material
        public static readonly BlockType None = Add("None", 0, false, 0, DS.None, 0, 0, 0, 0, 0);
        /// <summary>What the world holds where no chunk is loaded: solid, so nothing falls into it, and not diggable.</summary>
        public static readonly BlockType Unknown = Add("Unknown", 0, true, 0, DS.None, 0, 0, 0, 0, 0);
        /// <summary>
        /// Rock is model 1 with strength 3, so the constructor makes it diggable with particles; it
        /// takes three seconds to dig by hand.
        /// </summary>
        public static readonly BlockType Rock = Add("Rock", 1, true, 3f, DS.Rock, 0, 0, 0, 0, 0);
        public static readonly BlockType Dirt = Add("Dirt", 1, true, 1f, DS.Dirt, 2, 2, 2, 0, 0);
        /// <summary>
        /// The constructor's argument order is top, side, bottom. Grass therefore gets surfaces {
        /// 3, 2, 1, 1, 1, 1 }: top 3, bottom 2, and side value 1 on all four sides.
        /// </summary>
        public static readonly BlockType Grass = Add("Grass", 1, true, 1.2f, DS.Grass, 3, 1, 2, 0, 0);
        public static readonly BlockType Sand = Add("Sand", 1, true, 0.8f, DS.Sand, 4, 4, 4, 0, 0);
        public static readonly BlockType Snow = Add("Snow", 1, true, 0.8f, DS.Snow, 6, 6, 6, 0, 0);
        /// <summary>
        /// Model 3 makes the constructor set liquid and scoopable. Strength 0 leaves it not
        /// diggable and without particles, and the same holds for Lava, Swamp and Acid.
        /// </summary>
        public static readonly BlockType Water = Add("Water", 3, false, 0, DS.None, 7, 7, 7, 0, 1);
        public static readonly BlockType Lava = Add("Lava", 3, false, 0, DS.Lava, 8, 8, 8, 0, 1);
        public static readonly BlockType Swamp = Add("Swamp", 3, false, 0, DS.None, 9, 9, 9, 0, 1);
        public static readonly BlockType Acid = Add("Acid", 3, false, 0, DS.None, 10, 10, 10, 0, 1);
        /// <summary>
        /// Top and bottom share value 11 and the sides use 12. Birch Bark and Bed reuse 11 on the
        /// faces that have it.
        /// </summary>
        public static readonly BlockType Bark = Add("Bark", 1, true, 2f, DS.Wood, 11, 12, 11, 0, 0);
        /// <summary>
        /// Leaves collide as solid but use material 1, the see-through one, like the liquids and
        /// plants.
        /// </summary>
        public static readonly BlockType Leaves = Add("Leaves", 1, true, 0.3f, DS.Jungle, 13, 13, 13, 0, 1);
        public static readonly BlockType OakLeaves = Add("Oak Leaves", 1, true, 0.3f, DS.Jungle, 14, 14, 14, 0, 1);
        public static readonly BlockType BirchBark = Add("Birch Bark", 1, true, 2f, DS.Wood, 11, 15, 11, 0, 0);
        public static readonly BlockType BirchLeaves = Add("Birch Leaves", 1, true, 0.3f, DS.Jungle, 18, 18, 18, 0, 1);
        public static readonly BlockType BaobabLeaves = Add("Baobab Leaves", 1, true, 0.3f, DS.Jungle, 19, 19, 19, 0, 1);
        public static readonly BlockType JungleLeaves = Add("Jungle Leaves", 1, true, 0.3f, DS.Jungle, 20, 20, 20, 0, 1);
        public static readonly BlockType JungleBushLeaves = Add("Jungle Bush Leaves", 1, true, 0.3f, DS.Jungle, 21, 21, 21, 0, 1);
        /// <summary>
        /// Model 2 kinds are not solid, but their strength of 0.2 still makes them diggable.
        /// </summary>
        public static readonly BlockType JungleBushGreen = Add("Jungle Bush Green", 2, false, 0.2f, DS.Jungle, 22, 22, 22, 0, 1);
        public static readonly BlockType JungleFlower = Add("Jungle Flower", 2, false, 0.2f, DS.Jungle, 23, 23, 23, 0, 1);
        public static readonly BlockType PineLeaves = Add("Pine Leaves", 1, true, 0.3f, DS.Jungle, 24, 24, 24, 0, 1);
        public static readonly BlockType PoplarLeaves = Add("Poplar Leaves", 1, true, 0.3f, DS.Jungle, 25, 25, 25, 0, 1);
        public static readonly BlockType CocoBark = Add("Coco Bark", 1, true, 2f, DS.Wood, 26, 27, 26, 0, 0);
        public static readonly BlockType CocoLeaves = Add("Coco Leaves", 1, true, 0.3f, DS.Jungle, 28, 28, 28, 0, 1);
        public static readonly BlockType CocoBean = Add("Coco Bean", 2, false, 0.2f, DS.Jungle, 29, 29, 29, 0, 1);
        public static readonly BlockType Apple = Add("Apple", 2, false, 0.2f, DS.Jungle, 30, 30, 30, 0, 1);
        public static readonly BlockType Cactus = Add("Cactus", 1, true, 0.5f, DS.Jungle, 31, 32, 31, 0, 1);
        public static readonly BlockType Paraffin = Add("Paraffin", 1, true, 0.5f, DS.Farmer, 33, 33, 33, 0, 0);
        /// <summary>
        /// A spawner keeps a MOBTypes value in its data byte, through Block's MOBTypes constructor.
        /// </summary>
        public static readonly BlockType DesertBirdSpawner = Add("Desert Bird Spawner", 2, false, 0.5f, DS.Jungle, 34, 34, 34, 0, 1);
        /// <summary>
        /// The constructor makes Wheat diggable, and the static constructor below turns that back
        /// off.
        /// </summary>
        public static readonly BlockType Wheat = Add("Wheat", 2, false, 0.2f, DS.Farmer, 35, 35, 35, 0, 1);
        /// <summary>
        /// Placing this kind through PriorityWorld.Modify also registers a bed at that coordinate.
        /// </summary>
        public static readonly BlockType Bed = Add("Bed", 1, true, 1f, DS.Wood, 36, 37, 11, 0, 0);
        public static readonly BlockType Safebox = Add("Safebox", 1, true, 2f, DS.Wood, 38, 39, 38, 0, 0);

        // Blocks the game names only by name.
        private static readonly BlockType[] named =
        {
            Add("Forgotten Grass", 1, true, 1.2f, DS.Grass, 17, 16, 2, 0, 0),
            Add("TNT", 1, true, 0.5f, DS.Farmer, 40, 41, 40, 0, 0),
            Add("Wood Door", 5, true, 1.5f, DS.Wood, 42, 42, 42, 0, 1),
            Add("Fence", 1, true, 1.5f, DS.Wood, 43, 43, 43, 0, 1),
            Add("Ladder", 6, false, 0.5f, DS.Wood, 44, 44, 44, 0, 1),
            Add("Electric Pipe", 1, true, 1f, DS.Rockier, 45, 45, 45, 0, 1),
            Add("Generator", 1, true, 2f, DS.Rockier, 46, 47, 46, 0, 0),
            // Saplings: a plant component placed on one grows it into its tree.
            Add("Acacia Plant", 2, false, 0.2f, DS.Jungle, 48, 48, 48, 0, 1),
            Add("Apple Tree Plant", 2, false, 0.2f, DS.Jungle, 49, 49, 49, 0, 1),
            Add("Baobab Plant", 2, false, 0.2f, DS.Jungle, 50, 50, 50, 0, 1),
            Add("Birch Plant", 2, false, 0.2f, DS.Jungle, 51, 51, 51, 0, 1),
            Add("Cactus Plant", 2, false, 0.2f, DS.Jungle, 52, 52, 52, 0, 1),
            Add("Jungle Bush Plant", 2, false, 0.2f, DS.Jungle, 53, 53, 53, 0, 1),
            Add("Jungle Tree Plant", 2, false, 0.2f, DS.Jungle, 54, 54, 54, 0, 1),
            Add("Oak Tree Plant", 2, false, 0.2f, DS.Jungle, 55, 55, 55, 0, 1),
            Add("Palm Plant", 2, false, 0.2f, DS.Jungle, 56, 56, 56, 0, 1),
            Add("Pine Plant", 2, false, 0.2f, DS.Jungle, 57, 57, 57, 0, 1),
            Add("Poplar Plant", 2, false, 0.2f, DS.Jungle, 58, 58, 58, 0, 1),
            Add("Spruce Plant", 2, false, 0.2f, DS.Jungle, 59, 59, 59, 0, 1)
        };

        // Wheat is worked by the hoe alone: the hoe's ray stops at diggable blocks and digs only wheat.
        static BlockTypes()
        {
            // The static constructor runs after every field initialiser, so Wheat already exists
            // here. This overrides the diggable = strength > 0 the BlockType constructor set.
            // HasParticles is already false because Wheat is model 2.
            Wheat.diggable = false;
        }

        /// <summary>Throws KeyNotFoundException for a name that is no block.</summary>
        public static BlockType GetByName(string name)
        {
            // The lookup is an exact, case-sensitive match on the name passed to Add, for example
            // "Oak Leaves" with its space.
            return byName[name];
        }

        /// <summary>
        /// Builds one kind, appends it to blocks and indexes it by name. The hue and material
        /// passed here go into every one of its six surfaces.
        /// </summary>
        private static BlockType Add(string name, int model, bool solid, float strength, DS sound,
                                     int top, int side, int bottom, byte hue, int material)
        {
            // A single side value is built once and fills all four side slots.
            Surface s = new Surface(side, hue, material);
            // Slot order follows BlockType.surfaces: top, bottom, then west, east, south and
            // north.
            Surface[] surfaces = { new Surface(top, hue, material), new Surface(bottom, hue, material), s, s, s, s };
            // The id is the count before appending, so blocks[id] is this kind. The byte cast
            // limits ids to 0..255.
            BlockType type = new BlockType((byte)blocks.Count, name, model, solid, strength, sound, surfaces);
            blocks.Add(type);
            byName.Add(name, type);
            return type;
        }
    }
}
