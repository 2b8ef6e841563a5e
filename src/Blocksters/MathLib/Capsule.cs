// The game's own upright capsule (a character's body) for overlap tests against voxels.
using System;

namespace Blocksters.MathLib
{
    public class Capsule
    {
        private readonly Vector3d center;
        private readonly double height;
        private readonly double radius;

        /// <summary>An upright capsule of the given total height, its middle at centre.</summary>
        public Capsule(Vector3d centre, float height, float radius)
        {
            center = centre;
            this.height = height;
            this.radius = radius;
        }

        /// <summary>
        /// Whether the capsule reaches into the unit cube of a voxel. dist is how deep the
        /// capsule's bounding box goes into the cube along each axis; h is the height above the
        /// capsule's bottom of the axis point nearest the cube.
        /// </summary>
        public bool CollidesVoxel(Vector3i voxel, out Vector3d dist, out float h)
        {
            double bottom = center.Y - height / 2;
            double top = center.Y + height / 2;
            dist = new Vector3d(
                Overlap(center.X - radius, center.X + radius, voxel.X),
                Overlap(bottom, top, voxel.Y),
                Overlap(center.Z - radius, center.Z + radius, voxel.Z));

            // The axis segment runs between the centres of the two end spheres.
            double low = bottom + Math.Min(radius, height / 2);
            double high = top - Math.Min(radius, height / 2);
            double y = Math.Max(low, Math.Min(high, voxel.Y + 0.5));
            h = (float)(y - bottom);

            // Distance from that axis point to the cube.
            double dx = Math.Max(voxel.X - center.X, Math.Max(0, center.X - (voxel.X + 1)));
            double dy = Math.Max(voxel.Y - y, Math.Max(0, y - (voxel.Y + 1)));
            double dz = Math.Max(voxel.Z - center.Z, Math.Max(0, center.Z - (voxel.Z + 1)));
            return dx * dx + dy * dy + dz * dz < radius * radius;
        }

        // How far the span [min, max] reaches into [cell, cell + 1]; 0 or less when apart.
        private static double Overlap(double min, double max, int cell)
        {
            return Math.Min(max, cell + 1) - Math.Max(min, cell);
        }
    }
}
