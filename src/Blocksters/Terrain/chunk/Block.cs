// The game's own voxel: a block type with its data byte (face, growth stage, mob kind) and light.
namespace Blocksters.Terrain.chunk
{
    public struct Block
    {
        public BlockType type;
        public byte data;
        public byte light;

        public Block(BlockType type) : this(type, 0, BlockLight.DARK)
        {
        }

        public Block(BlockType type, byte data) : this(type, data, BlockLight.DARK)
        {
        }

        /// <summary>A spawner block carries the kind of mob it spawns in its data.</summary>
        public Block(BlockType type, MOBTypes mob) : this(type, (byte)mob, BlockLight.DARK)
        {
        }

        public Block(BlockType type, byte data, byte light)
        {
            this.type = type;
            this.data = data;
            this.light = light;
        }

        public byte id
        {
            get { return type.id; }
        }

        public bool IsSolid
        {
            get { return type.solid; }
        }

        public bool IsLiquid
        {
            get { return type.liquid; }
        }

        /// <summary>Two blocks are the same when type, data and light are.</summary>
        public static bool operator ==(Block a, Block b)
        {
            return a.type == b.type && a.data == b.data && a.light == b.light;
        }

        public static bool operator !=(Block a, Block b)
        {
            return !(a == b);
        }

        public override bool Equals(object o)
        {
            return o is Block && (Block)o == this;
        }

        public override int GetHashCode()
        {
            return (type == null ? 0 : type.id << 16) | (data << 8) | light;
        }
    }
}
