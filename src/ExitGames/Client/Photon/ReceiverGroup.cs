namespace ExitGames.Client.Photon
{
    /// <summary>
    /// Groups of players that receive an event.
    /// </summary>
    public enum ReceiverGroup : byte
    {
        /// <summary>
        /// Others is 0, so it is the value of any unset field of this type.
        /// </summary>
        Others = 0,
        All = 1,
        MasterClient = 2
    }
}
