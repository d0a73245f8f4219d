/// <summary>
/// List of options to define what should get synced by a PhotonTransformView.
/// </summary>
public enum OnSerializeTransform
{
    /// <summary>Only position is synced.</summary>
    OnlyPosition,

    /// <summary>Only rotation of the transform is synced.</summary>
    OnlyRotation,

    /// <summary>Only scale of the transform is synced.</summary>
    OnlyScale,

    /// <summary>A combination of position and rotation is synced.</summary>
    PositionAndRotation,

    /// <summary>position, rotation and scale are synced.</summary>
    All
}
