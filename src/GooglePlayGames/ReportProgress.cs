/*
 * Delegate shape for reporting a double progress value for an id, answering through a bool
 * callback.
 */
namespace GooglePlayGames
{
    internal delegate void ReportProgress(string id, double progress, System.Action<bool> callback);
}
