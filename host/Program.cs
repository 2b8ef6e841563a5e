// The start: plays the engine's part for the game (see README).
using System;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.WriteLine("host");
            return 0;
        }
    }
}
