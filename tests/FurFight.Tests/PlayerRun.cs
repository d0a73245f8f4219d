using System;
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
            File.WriteAllText(Path.Combine(DataPath, "PlayFabServer.json"), json);
        }

        public string ServerState()
        {
            return File.ReadAllText(Path.Combine(DataPath, "PlayFabServer.json"));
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
