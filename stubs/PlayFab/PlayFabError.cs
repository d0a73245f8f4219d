// Stand-in for PlayFab's PlayFabError and PlayFabErrorCode: what an error callback receives.
using System.Collections.Generic;
using System.Linq;

namespace PlayFab
{
    // PlayFab's names. The game compares only 1000, 1001, 1002 and 1004; the other numbers are this stand-in's.
    public enum PlayFabErrorCode
    {
        Unknown = 1,
        InvalidParams = 1000,
        AccountNotFound = 1001,
        AccountBanned = 1002,
        InvalidTitleId = 1004,
        AccountAlreadyLinked = 1011,
        ItemNotFound = 1047,
        NameNotAvailable = 1058,
        InsufficientFunds = 1059,
        WrongVirtualCurrency = 1066,
        WrongPrice = 1067,
        StoreNotFound = 1071,
        NotAuthenticated = 1074,
        CloudScriptNotFound = 1123,
        UsersAlreadyFriends = 1183
    }

    public class PlayFabError
    {
        public int HttpCode;
        public PlayFabErrorCode Error;
        // The error's name ("InsufficientFunds"): the game shows it with spaces put before the capitals.
        public string ErrorMessage;
        public Dictionary<string, List<string>> ErrorDetails;

        internal PlayFabError(PlayFabErrorCode code, string details)
        {
            Error = code;
            ErrorMessage = code.ToString();
            HttpCode = code == PlayFabErrorCode.NotAuthenticated ? 401 : code == PlayFabErrorCode.Unknown ? 500 : 400;
            if (!string.IsNullOrEmpty(details))
            {
                ErrorDetails = new Dictionary<string, List<string>> { { code.ToString(), new List<string> { details } } };
            }
        }

        public override string ToString()
        {
            string text = "PlayFabError " + (int)Error + " " + ErrorMessage + " (HTTP " + HttpCode + ")";
            if (ErrorDetails != null)
            {
                text += ": " + string.Join("; ", ErrorDetails.SelectMany(d => d.Value));
            }
            return text;
        }
    }
}
