// Stand-in for PUN 1.x small global types: PunRPC, PhotonTargets, DisconnectCause, PhotonMessageInfo, NetworkingPeer.
using System;

/// <summary>Marks a method that PhotonView.RPC may call by name.</summary>
[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public enum PhotonTargets
{
    All,
    Others,
    MasterClient,
    AllBuffered,
    OthersBuffered,
    AllViaServer,
    AllBufferedViaServer
}

public enum DisconnectCause
{
    ExceptionOnConnect,
    DisconnectByServer,
    ServerTimeout,
    ClientTimeout
}

public struct PhotonMessageInfo
{
    public readonly PhotonPlayer sender;
    public readonly double timestamp;
    public readonly PhotonView photonView;

    public PhotonMessageInfo(PhotonPlayer sender, double timestamp, PhotonView view)
    {
        this.sender = sender;
        this.timestamp = timestamp;
        photonView = view;
    }

    public override string ToString()
    {
        return string.Format("[PhotonMessageInfo: Sender='{0}' Timestamp={1}]", sender, timestamp);
    }
}

/// <summary>The client's connection object; the game reads only the region it is connected to.</summary>
public class NetworkingPeer
{
    public CloudRegionCode CloudRegion { get; internal set; } = CloudRegionCode.none;
}
