using System;
using System.IO;
using PlayFab.Internal;
using UnityEngine;
using Xunit;

namespace FurFight.Tests
{
    /// <summary>
    /// Runs the game's classes inside the test process, on a data folder of its own. The engine
    /// and the game keep static state, so these tests run one at a time.
    /// </summary>
    public sealed class InProcess : IDisposable
    {
        public const string Name = "in process";

        public string DataPath { get; }

        public InProcess()
        {
            DataPath = Path.Combine(Path.GetTempPath(), "furfight-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataPath);
            Environment.SetEnvironmentVariable("FURFIGHT_DATA", DataPath);
            Engine.Reset();
            PlayFabServerState.Reset();
        }

        public void WriteServerState(string json)
        {
            File.WriteAllText(Path.Combine(DataPath, "PlayFabServer.json"), json);
            PlayFabServerState.Reset();
        }

        public void Dispose()
        {
            Engine.Reset();
            PlayFabServerState.Reset();
        }
    }

    [CollectionDefinition(InProcess.Name, DisableParallelization = true)]
    public sealed class InProcessCollection
    {
    }
}
