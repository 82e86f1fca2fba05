// The start: does Unity's part for the game's scripts (scene builders, the frame loop, input), driven by
// commands on standard input (see README).
using System;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Start();
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                string output = Commands.Execute(line);
                if (!string.IsNullOrEmpty(output)) Console.WriteLine(output);
            }
            return 0;
        }

        // Registers every scene's builder and loads MAIN, as the player does at launch.
        public static void Start()
        {
            MainScene.Register();
            LevelScene.Register();
            Commands.Load("MAIN");
        }
    }
}
