// The console host's entry: starts the game at the main menu and runs the commands typed on standard input.
using System;
using System.Globalization;
using System.Threading;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        static void Main()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            Game.Start();
            Console.WriteLine("Console host: the main menu is loaded. Type `help` for the commands, `show` to see the screen.");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!Commands.Run(line, Console.Out)) break;
                if (Application.quitRequested)
                {
                    Console.WriteLine("The game quit (Application.Quit).");
                    break;
                }
            }
        }
    }
}
