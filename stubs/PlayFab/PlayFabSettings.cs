// Stand-in for PlayFab's PlayFabSettings: the title id the game sets before it logs in.
namespace PlayFab
{
    public static class PlayFabSettings
    {
        public static string TitleId { get; set; }
    }
}
