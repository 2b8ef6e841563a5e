// The game's own block kind: its name, how it is dug, drawn and collided with.
using Blocksters.Terrain.renderer;

namespace Blocksters.Terrain.chunk
{
    public class BlockType
    {
        public enum DigSound { None, Grass, Dirt, Stone, Sand, Wood, Snow, Glass, Ice, Iron, Farmer, Gravel, Jungle, Rock, Rockier, Lava }

        public enum Shape { Cube, Slab }

        public byte id;
        public string name;
        /// <summary>0 not drawn, 1 cube, 2 crossed planes (plants), 3 liquid, 6 ladder.</summary>
        public int model;
        public bool solid;
        public bool liquid;
        public bool diggable;
        public bool scoopable;
        /// <summary>Seconds to dig with bare hands.</summary>
        public float strength;
        public bool HasParticles;
        public DigSound digSound;
        public Shape shape;
        /// <summary>By Surface.Direction: top, bottom, west, east, south, north.</summary>
        public Surface[] surfaces;

        public BlockType(byte id, string name, int model, bool solid, float strength, DigSound digSound, Surface[] surfaces)
        {
            this.id = id;
            this.name = name;
            this.model = model;
            this.solid = solid;
            this.strength = strength;
            this.digSound = digSound;
            this.surfaces = surfaces;
            liquid = model == 3;
            scoopable = liquid;
            diggable = strength > 0;
            HasParticles = diggable && model == 1;
        }

        /// <summary>
        /// The surface shown on a face. An oriented block (its face set in data) turns its sides so
        /// that its north side looks out through the face it was placed on.
        /// </summary>
        public Surface GetSurface(int direction, byte data)
        {
            int face = RYBUtil.getFace(data);
            if (direction >= 2 && face >= 2)
            {
                int[] sides = SideTurns[face - 2];
                direction = sides[direction - 2];
            }
            return surfaces[direction];
        }

        // For a front on west, east, south or north: which own side each world side shows.
        private static readonly int[][] SideTurns =
        {
            new int[] { 5, 4, 2, 3 },
            new int[] { 4, 5, 3, 2 },
            new int[] { 3, 2, 5, 4 },
            new int[] { 2, 3, 4, 5 }
        };

        public override string ToString()
        {
            return name;
        }
    }
}
