// Stand-in for BestHTTP's SignalR types, named by the delegates and interfaces in src/BestHTTP/SignalR. The fragments only name these types, so they have no members.
namespace BestHTTP.SignalR
{
    public sealed class Connection
    {
    }
}

namespace BestHTTP.SignalR.Authentication
{
    public interface IAuthenticationProvider
    {
    }
}

namespace BestHTTP.SignalR.Hubs
{
    public class Hub
    {
    }
}

namespace BestHTTP.SignalR.Messages
{
    public sealed class ClientMessage
    {
    }

    public sealed class MethodCallMessage
    {
    }

    public sealed class FailureMessage
    {
    }

    public sealed class ProgressMessage
    {
    }

    public sealed class ResultMessage
    {
    }
}

namespace BestHTTP.SignalR.Transports
{
    public abstract class TransportBase
    {
    }

    public enum TransportStates
    {
    }
}
