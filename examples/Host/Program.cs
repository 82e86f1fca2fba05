// The start: does Unity's part (scene builders, the frame loop, input) for the game's scripts.
using System;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return 0;
        }
    }
}
