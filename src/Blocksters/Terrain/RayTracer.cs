// The game's own voxel ray traversal: the cells a ray passes through, in order, from its start.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Blocksters.Terrain
{
    public static class RayTracer
    {
        public struct Hit
        {
            public int x, y, z;
            /// <summary>The face the ray entered this cell through (BlockFace numbering): cell + normal[face] is the cell before.</summary>
            public int face;
            /// <summary>The face of the step before.</summary>
            public int prevFace;
        }

        /// <summary>
        /// Walks the grid cell by cell (Amanatides and Woo). The walk does not end by itself: the
        /// caller stops when the cells get too far. dir need not be normalised; a zero dir gives
        /// the start cell only.
        /// </summary>
        public static IEnumerable<Hit> trace(Vector3 pos, Vector3 dir)
        {
            int x = (int)Math.Floor(pos.x), y = (int)Math.Floor(pos.y), z = (int)Math.Floor(pos.z);
            int sx = Math.Sign(dir.x), sy = Math.Sign(dir.y), sz = Math.Sign(dir.z);
            double dx = sx == 0 ? double.PositiveInfinity : 1.0 / Math.Abs(dir.x);
            double dy = sy == 0 ? double.PositiveInfinity : 1.0 / Math.Abs(dir.y);
            double dz = sz == 0 ? double.PositiveInfinity : 1.0 / Math.Abs(dir.z);
            double tx = sx == 0 ? dx : Boundary(pos.x, x, sx) * dx;
            double ty = sy == 0 ? dy : Boundary(pos.y, y, sy) * dy;
            double tz = sz == 0 ? dz : Boundary(pos.z, z, sz) * dz;

            // Stepping +x enters through the west face (2), -x through the east (3); +y the bottom (1),
            // -y the top (0); +z the south (4), -z the north (5).
            int fx = sx > 0 ? 2 : 3, fy = sy > 0 ? 1 : 0, fz = sz > 0 ? 4 : 5;
            float ax = Math.Abs(dir.x), ay = Math.Abs(dir.y), az = Math.Abs(dir.z);
            int face = ay >= ax && ay >= az ? fy : (ax >= az ? fx : fz);
            int prevFace = face;

            yield return new Hit { x = x, y = y, z = z, face = face, prevFace = prevFace };
            if (sx == 0 && sy == 0 && sz == 0)
                yield break;

            while (true)
            {
                prevFace = face;
                if (tx <= ty && tx <= tz)
                {
                    x += sx;
                    tx += dx;
                    face = fx;
                }
                else if (ty <= tz)
                {
                    y += sy;
                    ty += dy;
                    face = fy;
                }
                else
                {
                    z += sz;
                    tz += dz;
                    face = fz;
                }
                yield return new Hit { x = x, y = y, z = z, face = face, prevFace = prevFace };
            }
        }

        // Distance along one axis to the first cell boundary in the step direction.
        private static double Boundary(float p, int cell, int step)
        {
            return step > 0 ? cell + 1 - p : p - cell;
        }
    }
}
