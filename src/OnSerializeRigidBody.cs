/// <summary>
/// List of options to define what should get synced by a PhotonRigidbody(2d)View.
/// </summary>
public enum OnSerializeRigidBody
{
    /// <summary>Only the velocity is synced.</summary>
    OnlyVelocity,

    /// <summary>Only the angularVelocity is synced.</summary>
    OnlyAngularVelocity,

    /// <summary>Both velocities are synced.</summary>
    All
}
