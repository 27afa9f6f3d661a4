// Stand-in for the game's server (test support): one request as StandInServer received it.
namespace GameServer
{
    public sealed class ReceivedRequest
    {
        public ReceivedRequest(string route, string module, string body)
        {
            Route = route;
            Module = module;
            Body = body;
        }

        /// <summary>The URL path without its leading "/": the handler's subAddress.</summary>
        public string Route { get; }
        /// <summary>The "module" string of a JSON body; null when the body has none.</summary>
        public string Module { get; }
        /// <summary>The body as UTF-8 text ("" when empty).</summary>
        public string Body { get; }
    }
}
