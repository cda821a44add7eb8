using System;

namespace Example
{
    /// <summary>Plays the game from stdin commands, printing the screen after each.</summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var game = new Game(args);
            Console.Write(game.Screen());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                Console.Write(game.Run(line));
                if (UnityEngine.StandIn.HasQuit) return;
            }
            Console.Write(game.Run("quit"));
        }
    }
}
