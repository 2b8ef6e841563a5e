// The game's own integer vector: a voxel or chunk coordinate.
namespace Blocksters.MathLib
{
    public struct Vector3i
    {
        public int X;
        public int Y;
        public int Z;

        public Vector3i(int x, int y, int z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Integer math with no square root; components beyond about 26,754 in size overflow int.
        /// </summary>
        public int LengthSquared()
        {
            return X * X + Y * Y + Z * Z;
        }

        public static Vector3i operator +(Vector3i a, Vector3i b)
        {
            return new Vector3i(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        public static Vector3i operator -(Vector3i a, Vector3i b)
        {
            return new Vector3i(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        public override string ToString()
        {
            // Writes (1, 2, 3) for X = 1, Y = 2, Z = 3.
            return "(" + X + ", " + Y + ", " + Z + ")";
        }
    }
}
