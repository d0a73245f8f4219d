/// <summary>Options for ownership modes (used in OnOwnerChange() calls).</summary>
public enum OwnershipOption
{
    /// <summary>This player can't change the ownership of this PhotonView.</summary>
    Fixed,

    /// <summary>Ownership can be taken away from the current owner who can't object.</summary>
    Takeover,

    /// <summary>Ownership can be requested with PhotonView.RequestOwnership but must be approved by the current owner.</summary>
    Request
}
