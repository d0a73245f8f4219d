/// <summary>
/// Available server (types) for internally used field: server.
/// </summary>
public enum ServerConnection
{
    /// <summary>Use this server to connect to Photon's MasterServer.</summary>
    MasterServer,

    /// <summary>Use this server to connect to Photon's GameServer.</summary>
    GameServer,

    /// <summary>Internal use only.</summary>
    NameServer
}
