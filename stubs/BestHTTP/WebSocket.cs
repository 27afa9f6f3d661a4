// Stand-in for BestHTTP's WebSocket types, named by the delegates and IExtension in src/BestHTTP/WebSocket. The fragments only name these types, so they have no members.
namespace BestHTTP.WebSocket
{
    public sealed class WebSocket
    {
    }

    public sealed class WebSocketResponse
    {
    }
}

namespace BestHTTP.WebSocket.Frames
{
    public sealed class WebSocketFrameReader
    {
    }

    public sealed class WebSocketFrame
    {
    }
}
