// The game's own comparer for Vector3i dictionary keys.
using System.Collections.Generic;

namespace Blocksters.MathLib
{
    public class Vector3iEqualityComparer : IEqualityComparer<Vector3i>
    {
        public bool Equals(Vector3i a, Vector3i b)
        {
            return a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        }

        public int GetHashCode(Vector3i v)
        {
            // Each axis gets its own large multiplier before the XOR, so (1, 2, 0) and (2, 1, 0)
            // hash differently; products wrap on overflow.
            return (v.X * 73856093) ^ (v.Y * 19349663) ^ (v.Z * 83492791);
        }
    }
}
