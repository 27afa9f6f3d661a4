/*
 * Declares Socket.IO error codes, event callbacks, a list-based JSON encoder contract and
 * transport states.
 */
using System.Collections.Generic;

namespace BestHTTP.SocketIO
{
    public enum SocketIOErrors
    {
        UnknownTransport = 0,
        UnknownSid = 1,
        BadHandshakeMethod = 2,
        BadRequest = 3,
        Internal = 4,
        User = 5,
        Custom = 6,
    }
}

namespace BestHTTP.SocketIO.Events
{
    public delegate void SocketIOAckCallback(Socket socket, Packet packet, params object[] args);
    public delegate void SocketIOCallback(Socket socket, Packet packet, params object[] args);
}

namespace BestHTTP.SocketIO.JsonEncoders
{
    public interface IJsonEncoder
    {
        /// <summary>
        /// Decode returns a List&lt;object&gt; and Encode takes one, so both directions use the
        /// same list shape.
        /// </summary>
        List<object> Decode(string json);
        string Encode(List<object> obj);
    }
}

namespace BestHTTP.SocketIO.Transports
{
    /// <summary>
    /// Paused = 4 is numbered after Closed = 3, so a check like state &lt; Closed excludes Paused
    /// as well.
    /// </summary>
    public enum TransportStates
    {
        Connecting = 0,
        Opening = 1,
        Open = 2,
        Closed = 3,
        Paused = 4,
    }
}
