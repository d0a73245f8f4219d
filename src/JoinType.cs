/// <summary>
/// Ways of entering a room.
/// </summary>
internal enum JoinType
{
    /// <summary>
    /// The explicit values fix each member's number, so reordering the members leaves them
    /// unchanged.
    /// </summary>
    CreateGame = 0,

    JoinGame = 1,

    JoinRandomGame = 2,

    JoinOrCreateOnDemand = 3
}
