/*
 * Declares WebSocket event callbacks and the IExtension contract. Through IExtension an extension
 * adds negotiation data to an HTTPRequest, reads the result from a WebSocketResponse, sets frame
 * header bits, and encodes or decodes payloads.
 */
namespace BestHTTP.WebSocket
{
    public delegate void OnWebSocketBinaryDelegate(WebSocket webSocket, byte[] data);
    /// <summary>
    /// The close code is a ushort, so it is limited to 0 to 65535.
    /// </summary>
    public delegate void OnWebSocketClosedDelegate(WebSocket webSocket, ushort code, string message);
    public delegate void OnWebSocketErrorDelegate(WebSocket webSocket, System.Exception ex);
    public delegate void OnWebSocketErrorDescriptionDelegate(WebSocket webSocket, string reason);
    public delegate void OnWebSocketIncompleteFrameDelegate(WebSocket webSocket, BestHTTP.WebSocket.Frames.WebSocketFrameReader frame);
    public delegate void OnWebSocketMessageDelegate(WebSocket webSocket, string message);
    public delegate void OnWebSocketOpenDelegate(WebSocket webSocket);
}

namespace BestHTTP.WebSocket.Extensions
{
    public interface IExtension
    {
        void AddNegotiation(HTTPRequest request);
        bool ParseNegotiation(WebSocketResponse resp);
        /// <summary>
        /// Receives the current header byte as inFlag and returns the byte to use, so an extension
        /// can set its own bits on top of it.
        /// </summary>
        byte GetFrameHeader(BestHTTP.WebSocket.Frames.WebSocketFrame writer, byte inFlag);
        byte[] Encode(BestHTTP.WebSocket.Frames.WebSocketFrame writer);
        byte[] Decode(byte header, byte[] data);
    }
}
