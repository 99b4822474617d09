/*
 * Uses GAME_DATA, or a party-game folder under local application data, as the persistent data
 * path, then starts the game with console output and runs each input line until end of input or a
 * quit.
 */
using System;
using System.IO;

namespace Host
{
    /// <summary>Starts the game and turns typed commands, one a line, into touches and frames.</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = Environment.GetEnvironmentVariable("GAME_DATA");
            if (string.IsNullOrEmpty(data))
            {
                data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "party-game");
            }
            var host = new GameHost(Console.WriteLine);
            host.Start(data);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!host.Execute(line)) break;
            }
            return 0;
        }
    }
}
