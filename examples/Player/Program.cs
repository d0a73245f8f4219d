using System;
using System.IO;
using System.Threading;

namespace FurFight.Player
{
    /// <summary>
    /// The start of the game: does the Unity player's part. It builds the scenes from the host's
    /// tables, loads build index 0 and runs frames, reading typed commands from standard input.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var host = new Host(Console.Out);
            host.Start();

            if (Console.IsInputRedirected)
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                {
                    if (!host.Execute(line))
                    {
                        break;
                    }
                }
            }
            else
            {
                Console.WriteLine("FurFight is running. Type 'help' for the commands.");
                RunInteractive(host);
            }

            host.Stop();
            return 0;
        }

        private static void RunInteractive(Host host)
        {
            var line = new System.Text.StringBuilder();
            while (true)
            {
                while (Console.KeyAvailable)
                {
                    ConsoleKeyInfo key = Console.ReadKey();
                    if (key.Key != ConsoleKey.Enter)
                    {
                        line.Append(key.KeyChar);
                        continue;
                    }

                    Console.WriteLine();
                    if (!host.Execute(line.ToString()))
                    {
                        return;
                    }

                    line.Clear();
                }

                host.Frame();
                Thread.Sleep(15);
            }
        }
    }
}
