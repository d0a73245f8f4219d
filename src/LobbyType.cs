/// <summary>
/// Types of lobbies that define behaviour how that lobby is used on join.
/// </summary>
/// <remarks>
/// The type Lobby.AsyncRandomLobby is a unique case which makes OpJoinRandom fetch
/// rooms from all lobbies (where a client is joined) though as much in one batch as possible.
/// </remarks>
public enum LobbyType : byte
{
    /// <summary>Standard lobby type.</summary>
    Default = 0,

    /// <summary>
    /// No member has value 1, so a raw 1 cast to this type matches no named lobby.
    /// </summary>
    SqlLobby = 2,

    /// <summary>Virtual lobby that "randomly" joins matching room across all lobbies that the client was joined to. Must be connected to master server.</summary>
    AsyncRandomLobby = 3
}
