// Stand-in for BestHTTP's connection type, named by the HTTPConnectionRecycledDelegate in src/BestHTTP. The fragments only name these types, so it has no members.
namespace BestHTTP.Connections
{
    public abstract class ConnectionBase
    {
    }
}
