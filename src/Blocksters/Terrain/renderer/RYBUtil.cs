// The game's own block-data and colour helpers: the face kept in a block's data, RYB tints to RGB.
using UnityEngine;

namespace Blocksters.Terrain.renderer
{
    public static class RYBUtil
    {
        // The face (0..5) is kept in the top three bits of the data byte; the low five are the block's own.
        public static int getFace(byte data)
        {
            return (data >> 5) & 7;
        }

        public static byte setFace(byte data, int face)
        {
            return (byte)((data & 0x1F) | (face << 5));
        }

        // Corners of the painter's (RYB) colour wheel and the RGB hues they map to, in degrees.
        private static readonly float[] RybHues = { 0, 60, 120, 180, 240, 300, 360 };
        private static readonly float[] RgbHues = { 0, 30, 60, 120, 240, 280, 360 };

        /// <summary>Hue 0 is white (no tint); 1..255 go once round the RYB wheel from red.</summary>
        public static Color32 ToRGB32(byte hue)
        {
            if (hue == 0)
                return new Color32(255, 255, 255, 255);
            float ryb = (hue - 1) * 360f / 255f;
            int i = 0;
            while (ryb > RybHues[i + 1])
                i++;
            float h = RgbHues[i] + (ryb - RybHues[i]) / 60f * (RgbHues[i + 1] - RgbHues[i]);
            // Fully saturated, full value: one channel 255, one 0, one between.
            float f = (h / 60f) % 1f;
            byte up = (byte)(255 * f), down = (byte)(255 * (1 - f));
            switch ((int)(h / 60f) % 6)
            {
                case 0: return new Color32(255, up, 0, 255);
                case 1: return new Color32(down, 255, 0, 255);
                case 2: return new Color32(0, 255, up, 255);
                case 3: return new Color32(0, down, 255, 255);
                case 4: return new Color32(up, 0, 255, 255);
                default: return new Color32(255, 0, down, 255);
            }
        }
    }
}
