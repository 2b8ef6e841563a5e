// Stand-in for the UFPS smooth random source (vp_SmoothRandom): noise that drifts smoothly with time.
using UnityEngine;

public static class vp_SmoothRandom
{
    // Each axis in -1..1, changing smoothly as time goes on; a higher speed changes it faster.
    public static Vector3 GetVector3Centered(float speed)
    {
        float t = Time.time * speed;
        return new Vector3(Noise(t, 0), Noise(t, 1), Noise(t, 2));
    }

    // Two octaves of value noise: random values at whole numbers, eased in between; -1..1.
    static float Noise(float t, int axis)
    {
        return (Value(t, axis) * 2f + Value(t * 2.03f, axis + 3)) / 3f;
    }

    static float Value(float t, int axis)
    {
        int i = Mathf.FloorToInt(t);
        float f = t - i;
        float u = f * f * (3f - 2f * f);
        return Mathf.Lerp(Hash(i, axis), Hash(i + 1, axis), u);
    }

    // A fixed random value in -1..1 for a lattice point.
    static float Hash(int i, int axis)
    {
        unchecked
        {
            uint h = (uint)i * 374761393u + (uint)axis * 668265263u;
            h = (h ^ (h >> 13)) * 1274126177u;
            h ^= h >> 16;
            return (h & 0xFFFFFF) / (float)0xFFFFFF * 2f - 1f;
        }
    }
}
