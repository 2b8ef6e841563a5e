// The game's own face look: atlas tile, RYB tint and material slot of one side of a block.
namespace Blocksters.Terrain.renderer
{
    public struct Surface
    {
        /// <summary>Face numbers, as used by BlockType.GetSurface, RayTracer.Hit.face and BlockFace.normal.</summary>
        public enum Direction { Top, Bottom, West, East, South, North }

        /// <summary>Index into MeshBuilder.textureUv.</summary>
        public int Texture;
        /// <summary>0 is no tint; see RYBUtil.ToRGB32.</summary>
        public byte Hue;
        /// <summary>0 opaque, 1 see-through.</summary>
        public int Material;

        public Surface(int texture, byte hue, int material)
        {
            Texture = texture;
            Hue = hue;
            Material = material;
        }
    }
}
