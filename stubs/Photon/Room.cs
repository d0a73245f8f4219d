// Stand-in for PUN 1.x Room, RoomOptions and TypedLobby; rooms live on PhotonServer for the whole process.
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class RoomOptions
{
    public byte maxPlayers;
    public bool isVisible = true;
    public bool isOpen = true;
    public Hashtable customRoomProperties;
    /// <summary>The custom properties the lobby lists: the only ones JoinRandomRoom can filter by.</summary>
    public string[] customRoomPropertiesForLobby;
}

public class TypedLobby
{
    internal static readonly TypedLobby Default = new TypedLobby(string.Empty, LobbyType.Default);

    public TypedLobby(string name, LobbyType type)
    {
        Name = name ?? string.Empty;
        Type = type;
    }

    public string Name { get; private set; }

    public LobbyType Type { get; private set; }

    internal bool SameAs(TypedLobby other)
    {
        other = other ?? Default;
        return Name == other.Name && Type == other.Type;
    }

    public override string ToString() { return string.Format("lobby '{0}'[{1}]", Name, Type); }
}

public class Room
{
    /// <summary>An RPC kept on the room for players who join later (AllBuffered, OthersBuffered...).</summary>
    public class BufferedRpc
    {
        public int ViewID;
        public string Method;
        public object[] Args;
        public PhotonPlayer Sender;
    }

    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal int masterId;
    internal int lastActorId;
    internal TypedLobby lobby;
    internal CloudRegionCode region;
    internal string version;
    internal bool offline;
    internal string[] listedInLobby;
    private readonly Hashtable properties = new Hashtable();

    internal Room(string name, RoomOptions options, TypedLobby lobby, CloudRegionCode region, string version)
    {
        this.name = name;
        options = options ?? new RoomOptions();
        maxPlayers = options.maxPlayers;
        visible = options.isVisible;
        open = options.isOpen;
        listedInLobby = options.customRoomPropertiesForLobby ?? new string[0];
        if (options.customRoomProperties != null) PhotonNetwork.MergeProperties(properties, options.customRoomProperties);
        this.lobby = lobby ?? TypedLobby.Default;
        this.region = region;
        this.version = version;
    }

    public string name { get; private set; }

    public int playerCount { get { return players.Count; } }

    /// <summary>0 means no limit.</summary>
    public byte maxPlayers { get; set; }

    /// <summary>Visible rooms can be found by JoinRandomRoom.</summary>
    public bool visible { get; set; }

    /// <summary>Closed rooms refuse every join.</summary>
    public bool open { get; set; }

    public Hashtable customProperties { get { return properties; } }

    public List<BufferedRpc> BufferedRpcs { get; } = new List<BufferedRpc>();

    /// <summary>The players in the room, by actor number.</summary>
    public PhotonPlayer[] Players { get { return players.ToArray(); } }

    public PhotonPlayer MasterClient { get { return players.Find(p => p.ID == masterId); } }

    /// <summary>Merges the given properties (a null value removes the key) and tells the room's local client.</summary>
    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        if (propertiesToSet == null) return;
        var changed = new Hashtable(propertiesToSet);
        PhotonNetwork.MergeProperties(properties, changed);
        PhotonNetwork.NotifyRoomProperties(this, changed);
    }

    public override string ToString()
    {
        return string.Format("Room: '{0}' {1}/{2} {3}{4}", name, playerCount, maxPlayers, visible ? "visible" : "hidden", open ? "" : " closed");
    }
}
