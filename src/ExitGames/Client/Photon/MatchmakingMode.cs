namespace ExitGames.Client.Photon
{
    /// <summary>
    /// Options for matchmaking rules when joining a random room.
    /// </summary>
    public enum MatchmakingMode : byte
    {
        /// <summary>
        /// FillRoom is 0, so it is the value of any unset field of this type.
        /// </summary>
        FillRoom = 0,
        SerialMatching = 1,
        RandomMatching = 2
    }
}
