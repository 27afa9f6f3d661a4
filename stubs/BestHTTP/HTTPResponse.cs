// Stand-in for BestHTTP's HTTPResponse: the status line and body of a server reply.
namespace BestHTTP
{
    public class HTTPResponse
    {
        public int StatusCode;
        public bool IsSuccess;
        public string Message;
        public byte[] Data;
        public string DataAsText;
    }
}
