/// <summary>Options for optimized server updates for a PhotonView.</summary>
public enum ViewSynchronization
{
    /// <summary>No automatic synchronization.</summary>
    Off,

    /// <summary>When you send, you know what gets compared and only differences are sent.</summary>
    ReliableDeltaCompressed,

    /// <summary>Doesn't check for differences over time. Sends every update (very often). Unreliable.</summary>
    Unreliable,

    /// <summary>Only sends updates which are different (also over time). Unreliable.</summary>
    UnreliableOnChange
}
