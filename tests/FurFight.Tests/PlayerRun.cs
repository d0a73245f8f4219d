using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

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

        public string Run(params string[] commands)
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
            foreach (KeyValuePair<string, string> setting in Settings)
            {
                start.Environment[setting.Key] = setting.Value;
            }

            using (Process process = Process.Start(start))
            {
                Task<string> output = process.StandardOutput.ReadToEndAsync();
                Task<string> log = process.StandardError.ReadToEndAsync();
                foreach (string command in commands)
                {
                    process.StandardInput.WriteLine(command);
                }

                process.StandardInput.Close();
                if (!process.WaitForExit(120000))
                {
                    process.Kill(true);
                }

                Output = output.Result;
                Log = log.Result;
            }

            return Output;
        }
    }
}
