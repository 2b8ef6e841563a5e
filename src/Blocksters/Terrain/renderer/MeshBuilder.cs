// The game's own mesh helpers: the texture atlas tiles and the quads of block faces.
using Blocksters.Terrain.chunk;
using UnityEngine;

namespace Blocksters.Terrain.renderer
{
    public static class MeshBuilder
    {
        /// <summary>Atlas tile rectangles by Surface.Texture; AtlasLoader sets them, a plain 16x16 grid until then.</summary>
        public static Rect[] textureUv = Grid(16, 16);

        private static Rect[] Grid(int across, int down)
        {
            Rect[] tiles = new Rect[across * down];
            for (int i = 0; i < tiles.Length; i++)
                tiles[i] = new Rect((float)(i % across) / across, (float)(i / across) / down, 1f / across, 1f / down);
            return tiles;
        }

        // The corners of each face of the unit cube, by face number, counter-clockwise seen from outside.
        private static readonly Vector3[][] Corners =
        {
            new Vector3[] { new Vector3(0, 1, 0), new Vector3(0, 1, 1), new Vector3(1, 1, 1), new Vector3(1, 1, 0) },
            new Vector3[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(1, 0, 1), new Vector3(0, 0, 1) },
            new Vector3[] { new Vector3(0, 0, 1), new Vector3(0, 1, 1), new Vector3(0, 1, 0), new Vector3(0, 0, 0) },
            new Vector3[] { new Vector3(1, 0, 0), new Vector3(1, 1, 0), new Vector3(1, 1, 1), new Vector3(1, 0, 1) },
            new Vector3[] { new Vector3(0, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 1, 0), new Vector3(1, 0, 0) },
            new Vector3[] { new Vector3(1, 0, 1), new Vector3(1, 1, 1), new Vector3(0, 1, 1), new Vector3(0, 0, 1) }
        };

        /// <summary>Adds one face of the block at (x, y, z).</summary>
        public static void AddFace(MeshParams mesh, int x, int y, int z, int face, Surface surface)
        {
            Vector3 at = new Vector3(x, y, z);
            Vector3[] c = Corners[face];
            AddQuad(mesh, at + c[0], at + c[1], at + c[2], at + c[3], surface);
        }

        /// <summary>Adds the two crossed planes of a plant at (x, y, z), seen from both sides.</summary>
        public static void AddCross(MeshParams mesh, int x, int y, int z, Surface surface)
        {
            Vector3 at = new Vector3(x, y, z);
            Vector3 a = at, b = at + new Vector3(1, 0, 1), c = at + new Vector3(1, 0, 0), d = at + new Vector3(0, 0, 1);
            Vector3 up = new Vector3(0, 1, 0);
            AddQuad(mesh, a, a + up, b + up, b, surface);
            AddQuad(mesh, b, b + up, a + up, a, surface);
            AddQuad(mesh, c, c + up, d + up, d, surface);
            AddQuad(mesh, d, d + up, c + up, c, surface);
        }

        private static void AddQuad(MeshParams mesh, Vector3 a, Vector3 b, Vector3 c, Vector3 d, Surface surface)
        {
            int first = mesh.vertices.Count;
            mesh.vertices.Add(a);
            mesh.vertices.Add(b);
            mesh.vertices.Add(c);
            mesh.vertices.Add(d);
            Rect uv = textureUv[surface.Texture];
            mesh.uv.Add(new Vector2(uv.xMin, uv.yMin));
            mesh.uv.Add(new Vector2(uv.xMin, uv.yMax));
            mesh.uv.Add(new Vector2(uv.xMax, uv.yMax));
            mesh.uv.Add(new Vector2(uv.xMax, uv.yMin));
            Color32 color = RYBUtil.ToRGB32(surface.Hue);
            for (int i = 0; i < 4; i++)
                mesh.colors.Add(color);
            mesh.triangles.Add(first);
            mesh.triangles.Add(first + 1);
            mesh.triangles.Add(first + 2);
            mesh.triangles.Add(first);
            mesh.triangles.Add(first + 2);
            mesh.triangles.Add(first + 3);
        }
    }
}
