// Stand-in for BestHTTP's Server-Sent Events types, named by the delegates in src/BestHTTP/ServerSentEvents. The fragments only name these types, so they have no members.
namespace BestHTTP.ServerSentEvents
{
    public sealed class EventSource
    {
    }

    public sealed class Message
    {
    }
}
