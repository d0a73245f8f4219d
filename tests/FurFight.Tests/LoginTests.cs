/*
 * Checks that logging in on a device whose account the server state marks as banned ends with the
 * status text the player reads, caught from the connection-status event.
 */
using System;
using System.IO;
using FurFight.Framework.Constans;
using FurFight.Framework.EventSystem;
using FurFight.Framework.Server.Commands;
using PlayFab;
using PlayFab.Internal;
using UnityEngine;
using Xunit;

namespace FurFight.Tests
{
    /// <summary>
    /// The login error codes that LoginCommand turns into the status the player reads.
    /// </summary>
    [Collection(InProcess.Name)]
    public sealed class LoginTests
    {
        [Fact]
        public void ABannedAccountIsToldSo()
        {
            using (var game = new InProcess())
            {
                // WriteServerState also resets the server state held in memory, so the next login
                // reads this file.
                game.WriteServerState("{\"Logins\":{\"AndroidDevice:device-1\":\"B1\"},\"Accounts\":{\"B1\":{\"PlayFabId\":\"B1\",\"Banned\":true}}}");
                PlayFabSettings.TitleId = GameConstants.PLAYFAB_TITLE;

                string status = null;
                Action<string> listener = text => status = text;
                // The listener must be added before Execute; each status raised overwrites the
                // last, so the assertion sees the final one.
                EventHolder.Dispatcher.AddListener(GlobalEvents.ConnectionStatusChanged, listener);
                new LoginCommand().Execute();
                Engine.Run(0.5f);
                // The dispatcher is static and outlives this test, so the listener is taken off.
                EventHolder.Dispatcher.RemoveListener(GlobalEvents.ConnectionStatusChanged, listener);

                Assert.Equal("Account banned", status);
            }
        }
    }
}
