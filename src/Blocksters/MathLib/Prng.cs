// The game's own pseudo-random generator: the same seed string always gives the same sequence.
namespace Blocksters.MathLib
{
    public class Prng
    {
        private ulong state;

        public Prng(string seed)
        {
            // FNV-1a over the characters: string.GetHashCode differs between runs.
            ulong h = 14695981039346656037UL;
            foreach (char c in seed)
            {
                h = (h ^ c) * 1099511628211UL;
            }
            state = h == 0 ? 1 : h;
        }

        /// <summary>xorshift64*.</summary>
        public uint Next()
        {
            state ^= state >> 12;
            state ^= state << 25;
            state ^= state >> 27;
            return (uint)((state * 2685821657736338717UL) >> 32);
        }

        /// <summary>0 (inclusive) to max (exclusive).</summary>
        public int Next(int max)
        {
            return (int)(Next() % (uint)max);
        }
    }
}
