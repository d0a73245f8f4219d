namespace ExitGames.Client.Photon
{
    /// <summary>
    /// Modes of joining a room.
    /// </summary>
    public enum JoinMode : byte
    {
        /// <summary>
        /// Backed by byte, so a new mode must stay within 0 to 255 and keep the existing numbers.
        /// </summary>
        Default = 0,
        CreateIfNotExists = 1,
        JoinOrRejoin = 2,
        RejoinOnly = 3
    }
}
