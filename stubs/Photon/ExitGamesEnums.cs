// Stand-in for the ExitGames.Client.Photon enums the chat code names: ConnectionProtocol and DebugLevel.
namespace ExitGames.Client.Photon
{
    public enum ConnectionProtocol : byte
    {
        Udp = 0,
        Tcp = 1
    }

    public enum DebugLevel : byte
    {
        OFF = 0,
        ERROR = 1,
        WARNING = 2,
        INFO = 3,
        ALL = 5
    }
}
