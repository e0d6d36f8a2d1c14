// The start: plays the host's part for the game's code on the engine stand-in. It builds the scene,
// then runs the user's input commands (a script file, else standard input), one a line.
using System;
using System.IO;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = "persistent";
            TextReader input = Console.In;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length)
                {
                    data = args[++i];
                }
                else
                {
                    input = new StreamReader(args[i]);
                }
            }
            Directory.CreateDirectory(data);
            Host.Reset();
            Host.DataPath = data;
            GameScene.Build();

            string line;
            while ((line = input.ReadLine()) != null)
            {
                Script.Execute(line, Console.Out);
                if (Host.QuitRequested)
                {
                    break;
                }
            }
            return 0;
        }
    }
}
