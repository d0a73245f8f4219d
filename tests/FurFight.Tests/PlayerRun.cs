using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace FurFight.Tests
{
    /// <summary>
    /// Starts the game's host in its own process on a data folder of its own, types the commands
    /// into it and keeps what it printed.
    /// </summary>
    public sealed class PlayerRun
    {
        public string DataPath { get; }
        public string DeviceId { get; set; } = "device-1";
        public string Output { get; private set; }
        public string Log { get; private set; }

        /// <summary>
        /// Further settings for the game's process, e.g. FURFIGHT_SERVER for a server shared with
        /// another run (ServerState and WriteServerState then use that file).
        /// </summary>
        public Dictionary<string, string> Settings { get; } = new Dictionary<string, string>();

        private string ServerFile
        {
            get { return Settings.TryGetValue("FURFIGHT_SERVER", out string file) ? file : Path.Combine(DataPath, "PlayFabServer.json"); }
        }

        public PlayerRun()
        {
            DataPath = Path.Combine(Path.GetTempPath(), "furfight-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataPath);
        }

        /// <summary>
        /// The server stand-in's state, as the game's team would have left it before the start.
        /// </summary>
        public void WriteServerState(string json)
        {
            File.WriteAllText(ServerFile, json);
        }

        public string ServerState()
        {
            return File.ReadAllText(ServerFile);
        }

        public string PlayerPrefs()
        {
            return File.ReadAllText(Path.Combine(DataPath, "PlayerPrefs.json"));
        }

        private Process process;
        private readonly StringBuilder output = new StringBuilder();
        private readonly StringBuilder log = new StringBuilder();
        private int prints;

        public string Run(params string[] commands)
        {
            Start();
            foreach (string command in commands)
            {
                process.StandardInput.WriteLine(command);
            }

            return Finish();
        }

        /// <summary>
        /// Starts the game and leaves it waiting on its input, for Step and Finish; it runs no
        /// frames between steps, as another run's game takes its turn.
        /// </summary>
        public void Start()
        {
            var start = new ProcessStartInfo("dotnet", "exec \"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            start.Environment["FURFIGHT_DATA"] = DataPath;
            start.Environment["FURFIGHT_DEVICE_ID"] = DeviceId;
            // A game run in this process may have set it for its own location stand-in.
            start.Environment.Remove("FURFIGHT_LOCATION_URL");
            foreach (KeyValuePair<string, string> setting in Settings)
            {
                start.Environment[setting.Key] = setting.Value;
            }

            output.Clear();
            log.Clear();
            prints = 0;
            process = Process.Start(start);
            process.OutputDataReceived += (sender, line) => Keep(output, line.Data);
            process.ErrorDataReceived += (sender, line) => Keep(log, line.Data);
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
        }

        /// <summary>
        /// Types the commands and a print into the started game; returns that print once the game
        /// has run them.
        /// </summary>
        public string Step(params string[] commands)
        {
            foreach (string command in commands.Append("print"))
            {
                process.StandardInput.WriteLine(command);
            }

            process.StandardInput.Flush();
            prints += commands.Count(c => c.Trim() == "print") + 1;
            var clock = Stopwatch.StartNew();
            string text;
            while (Regex.Matches(text = Text(output), "^errors: ", RegexOptions.Multiline).Count < prints)
            {
                if (process.HasExited || clock.Elapsed.TotalSeconds > 120)
                {
                    throw new InvalidOperationException("the game stopped before the step ended:\n" + text + Text(log));
                }

                Thread.Sleep(10);
            }

            return text.Substring(text.LastIndexOf("== scene", StringComparison.Ordinal));
        }

        /// <summary>
        /// Ends the started game's input, so it quits, and keeps what it printed.
        /// </summary>
        public string Finish()
        {
            process.StandardInput.Close();
            if (!process.WaitForExit(120000))
            {
                process.Kill(true);
            }

            process.WaitForExit();
            process.Dispose();
            Output = Text(output);
            Log = Text(log);
            return Output;
        }

        private static void Keep(StringBuilder text, string line)
        {
            if (line != null)
            {
                lock (text)
                {
                    text.AppendLine(line);
                }
            }
        }

        private static string Text(StringBuilder text)
        {
            lock (text)
            {
                return text.ToString();
            }
        }
    }
}
