// Stand-in for PUN 1.x PhotonPlayer: one instance per actor, with its name and custom properties.
using ExitGames.Client.Photon;

public class PhotonPlayer
{
    private Hashtable properties = new Hashtable();

    internal PhotonPlayer(bool isLocal, int id, string name)
    {
        this.isLocal = isLocal;
        ID = id;
        this.name = name ?? string.Empty;
    }

    /// <summary>Actor number in the current room; -1 for the local player outside a room.</summary>
    public int ID { get; internal set; }

    public string name { get; internal set; }

    public bool isLocal { get; private set; }

    public bool isMasterClient { get { return PhotonNetwork.masterClient == this; } }

    /// <summary>The room the player is in (server side); null outside a room.</summary>
    internal Room room;

    /// <summary>The process that holds this player, when it is another one sharing the server file; null for this process's.</summary>
    internal string client;

    public Hashtable customProperties
    {
        get { return properties; }
        set { properties = value ?? new Hashtable(); }
    }

    /// <summary>Merges the given properties into this player's (a null value removes the key) and tells the room.</summary>
    public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        if (propertiesToSet == null) return;
        if (expectedValues != null)
        {
            foreach (var pair in expectedValues)
            {
                if (!Equals(properties[pair.Key], pair.Value)) return;
            }
        }
        var changed = new Hashtable(propertiesToSet);
        PhotonNetwork.MergeProperties(properties, changed);
        if (room != null) PhotonNetwork.NotifyPlayerProperties(room, this, changed);
    }

    public override string ToString()
    {
        return string.Format("#{0:00} '{1}'", ID, name);
    }
}
