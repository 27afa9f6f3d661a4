/*
 * Declares SignalR's connection and message enums, callback delegates, and the contracts for hubs,
 * JSON encoding and server messages. A hub sends through Call, receives through OnMethod and
 * OnMessage, and checks sent ids as ulong, the same type as IHubMessage.InvocationId. The
 * IJsonEncoder here decodes into a dictionary, unlike the Socket.IO interface of the same name, so
 * a file importing both namespaces must qualify it.
 */
using System.Collections.Generic;

namespace BestHTTP.SignalR
{
    /// <summary>
    /// Reconnecting = 5 follows Connected = 4, and Closed = 6 is highest, so a check such as state
    /// &gt;= Connected also matches Reconnecting and Closed.
    /// </summary>
    public enum ConnectionStates
    {
        Initial = 0,
        Authenticating = 1,
        Negotiating = 2,
        Connecting = 3,
        Connected = 4,
        Reconnecting = 5,
        Closed = 6,
    }

    public enum MessageTypes
    {
        KeepAlive = 0,
        Data = 1,
        Multiple = 2,
        Result = 3,
        Failure = 4,
        MethodCall = 5,
        Progress = 6,
    }

    public delegate void OnClosedDelegate(Connection connection);
    public delegate void OnConnectedDelegate(Connection connection);
    /// <summary>
    /// Shares its name with the ServerSentEvents OnErrorDelegate but takes a Connection, so files
    /// using both namespaces must qualify it.
    /// </summary>
    public delegate void OnErrorDelegate(Connection connection, string error);
    public delegate void OnNonHubMessageDelegate(Connection connection, object data);
    public delegate void OnPrepareRequestDelegate(Connection connection, HTTPRequest req, RequestTypes type);
    public delegate void OnStateChanged(Connection connection, ConnectionStates oldState, ConnectionStates newState);

    /// <summary>
    /// Backed by byte; Protocol_2_0 is 0, which is also the default value.
    /// </summary>
    public enum ProtocolVersions : byte
    {
        Protocol_2_0 = 0,
        Protocol_2_1 = 1,
        Protocol_2_2 = 2,
    }

    public enum RequestTypes
    {
        Negotiate = 0,
        Connect = 1,
        Start = 2,
        Poll = 3,
        Send = 4,
        Reconnect = 5,
        Abort = 6,
        Ping = 7,
    }

    public enum TransportTypes
    {
        WebSocket = 0,
        ServerSentEvents = 1,
        LongPoll = 2,
    }
}

namespace BestHTTP.SignalR.Authentication
{
    public delegate void OnAuthenticationFailedDelegate(IAuthenticationProvider provider, string reason);
    public delegate void OnAuthenticationSuccededDelegate(IAuthenticationProvider provider);
}

namespace BestHTTP.SignalR.Hubs
{
    public interface IHub
    {
        Connection Connection { get; set; }
        bool Call(BestHTTP.SignalR.Messages.ClientMessage msg);
        /// <summary>
        /// Takes a ulong, the same type as IHubMessage.InvocationId, so ids compare without
        /// conversion.
        /// </summary>
        bool HasSentMessageId(ulong id);
        void Close();
        void OnMethod(BestHTTP.SignalR.Messages.MethodCallMessage msg);
        void OnMessage(BestHTTP.SignalR.Messages.IServerMessage msg);
    }

    public delegate void OnMethodCallCallbackDelegate(Hub hub, BestHTTP.SignalR.Messages.MethodCallMessage methodCall);
    /// <summary>
    /// Because args is params, callers may pass arguments directly; with none passed, args arrives
    /// as an empty array.
    /// </summary>
    public delegate void OnMethodCallDelegate(Hub hub, string method, params object[] args);
    public delegate void OnMethodFailedDelegate(Hub hub, BestHTTP.SignalR.Messages.ClientMessage originalMessage, BestHTTP.SignalR.Messages.FailureMessage error);
    public delegate void OnMethodProgressDelegate(Hub hub, BestHTTP.SignalR.Messages.ClientMessage originialMessage, BestHTTP.SignalR.Messages.ProgressMessage progress);
    public delegate void OnMethodResultDelegate(Hub hub, BestHTTP.SignalR.Messages.ClientMessage originalMessage, BestHTTP.SignalR.Messages.ResultMessage result);
}

namespace BestHTTP.SignalR.JsonEncoders
{
    public interface IJsonEncoder
    {
        string Encode(object obj);
        IDictionary<string, object> DecodeMessage(string json);
    }
}

namespace BestHTTP.SignalR.Messages
{
    public interface IHubMessage
    {
        ulong InvocationId { get; }
    }

    public interface IServerMessage
    {
        MessageTypes Type { get; }
        void Parse(object data);
    }
}

namespace BestHTTP.SignalR.Transports
{
    public delegate void OnTransportStateChangedDelegate(TransportBase transport, TransportStates oldState, TransportStates newState);
}
