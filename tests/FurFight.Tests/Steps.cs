using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace FurFight.Tests
{
    /// <summary>
    /// Command lists shared by the menu jobs' tests: a first start that signs up with a name, a
    /// later start, and the server account of a display name.
    /// </summary>
    internal static class Steps
    {
        internal const string Friends = "tap MenuGUI.ToFriendsListPopup";
        internal const string CloseFriends = "click Canvas/PopupsWindow/backButton";
        internal const string Panel = "Canvas/PopupsWindow/friendsPanelViewer/";

        /// <summary>
        /// From the main window through the play window and the character select to the lobby.
        /// </summary>
        internal static readonly string[] QuickPlay =
        {
            "click Canvas/MainMenu/playButton", "click Canvas/PlayWindow/quickPlayButton", "click Canvas/CharacterSelectWindow/confirmButton"
        };

        /// <summary>
        /// A first start: the name is typed and sent, then the commands run and the game quits.
        /// </summary>
        internal static string[] SignUp(string name, params string[] then)
        {
            return new[] { "until MainMenu 30", "type Canvas/LoginWindow/loginInputPanel/loginNameField " + name,
                "click Canvas/LoginWindow/loginInputPanel/loginButton", "wait 3" }.Concat(then).Append("quit").ToArray();
        }

        /// <summary>
        /// A later start: the saved name leads straight to the main window.
        /// </summary>
        internal static string[] Start(params string[] then)
        {
            return new[] { "until MainMenu 30", "wait 0.5" }.Concat(then).Append("quit").ToArray();
        }

        /// <summary>
        /// Typing a friend's name in the friends panel and adding them.
        /// </summary>
        internal static string[] AddFriend(string name)
        {
            return new[] { Friends, "type " + Panel + "addFriendInputField " + name, "click " + Panel + "addFriendButton", "wait 1", CloseFriends };
        }

        internal static string[] Screens(string output)
        {
            return output.Split("== scene");
        }

        internal static JObject Account(JObject state, string displayName)
        {
            return (JObject)state["Accounts"].Children<JProperty>().Select(p => p.Value).First(a => (string)a["DisplayName"] == displayName);
        }

        /// <summary>
        /// Changes the server state (shared or not) that the run's game reads at its next start.
        /// </summary>
        internal static void EditServer(PlayerRun run, System.Action<JObject> edit)
        {
            JObject state = JObject.Parse(run.ServerState());
            edit(state);
            run.WriteServerState(state.ToString());
        }

        internal static void EditPrefs(PlayerRun run, System.Action<JObject> edit)
        {
            string file = Path.Combine(run.DataPath, "PlayerPrefs.json");
            JObject prefs = JObject.Parse(File.ReadAllText(file));
            edit(prefs);
            File.WriteAllText(file, prefs.ToString());
        }
    }
}
