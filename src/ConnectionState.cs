/*
 * Names five connection states, valued zero to four in declaration order.
 */
using System.Runtime.CompilerServices;

public enum ConnectionState
{
    Disconnected,
    Connecting,
    Connected,
    Disconnecting,
    InitializingApplication
}
