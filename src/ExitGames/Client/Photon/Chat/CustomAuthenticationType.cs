/// <summary>
/// Options for authentication modes. This is an optional setting.
/// </summary>
/// <remarks>
/// To enable a simpler start, Custom Authentication is described
/// with in the Exit Games forum until we have the time to provide
/// a server-side sample.
/// </remarks>
namespace ExitGames.Client.Photon.Chat
{
    /// <summary>
    /// Backed by byte. None takes 255, the highest byte value, so new modes can use 3 to 254
    /// without changing None or the existing numbers.
    /// </summary>
    public enum CustomAuthenticationType : byte
    {
        /// <summary>Use a custom authentification service. Currently the only implemented option.</summary>
        Custom = 0,

        /// <summary>Authenticates users by their Steam Account. Set auth values accordingly (UserID and AuthParameters).</summary>
        Steam = 1,

        /// <summary>Authenticates users by their Facebook Account. Set auth values accordingly (Token).</summary>
        Facebook = 2,

        /// <summary>Disables custom authentification. Same as not providing any AuthenticationValues for connect (more specifically the value for key AuthenticationValue.AuthType will be null on the server).</summary>
        None = byte.MaxValue
    }
}
