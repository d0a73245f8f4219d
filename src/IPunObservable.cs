using UnityEngine;
using ExitGames.Client.Photon;   // required to implement OnPhotonSerializeView which uses the PhotonStream class


/// <summary>
/// Defines the methods needed for a PhotonView observable.
/// </summary>
/// <remarks>
/// The <see cref="PhotonView"/> component can track and send any custom Component that implements this
/// interface. There is no additional setup, the observed Component is automatically found. The
/// PhotonView.observed field must be set accordingly.
/// </remarks>
public interface IPunObservable
{
    /// <summary>
    /// Called by PUN several times per second, so that your script can write and read synchronization data for the PhotonView.
    /// </summary>
    /// <param name="stream">
    /// The bit-stream used to write or read the synchronization values.
    /// </param>
    /// <param name="info">
    /// Contains <see cref="PhotonMessageInfo"/> about the message.
    /// </param>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}
