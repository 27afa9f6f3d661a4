// Stand-in for BestHTTP's Socket.IO types, named by the callbacks in src/BestHTTP/SocketIO. The fragments only name these types, so they have no members.
namespace BestHTTP.SocketIO
{
    public sealed class Socket
    {
    }

    public sealed class Packet
    {
    }
}
