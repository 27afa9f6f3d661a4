// Stand-in for BestHTTP's HTTPRequest: real HTTP through System.Net.Http, finished on the main thread by HTTPManager.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace BestHTTP
{
    public sealed class HTTPRequest
    {
        private static readonly HttpClient client = new HttpClient();

        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public HTTPRequest(Uri uri) : this(uri, HTTPMethods.Get, null) { }

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback) : this(uri, HTTPMethods.Get, callback) { }

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            MethodType = methodType;
            Callback = callback;
        }

        public Uri Uri { get; set; }
        public HTTPMethods MethodType { get; set; }
        public OnRequestFinishedDelegate Callback { get; set; }
        /// <summary>Sent as the body (application/json) when set.</summary>
        public byte[] RawData { get; set; }

        public HTTPRequestStates State { get; private set; }
        public HTTPResponse Response { get; private set; }
        public Exception Exception { get; private set; }

        /// <summary>Form field, sent form-url-encoded when there is no RawData.</summary>
        public void AddField(string name, string value)
        {
            fields.Add(new KeyValuePair<string, string>(name, value));
        }

        /// <summary>
        /// Starts the request in the background and returns at once; the Callback runs on the main
        /// thread in a later HTTPManager.OnUpdate.
        /// </summary>
        public HTTPRequest Send()
        {
            State = HTTPRequestStates.Queued;
            Response = null;
            Exception = null;
            HTTPManager.EnsureUpdateDelegator();

            HttpRequestMessage message = new HttpRequestMessage(ToHttpMethod(), Uri);
            if (RawData != null)
            {
                message.Content = new ByteArrayContent(RawData);
                message.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
            }
            else if (fields.Count > 0)
            {
                message.Content = new FormUrlEncodedContent(fields);
            }

            State = HTTPRequestStates.Processing;
            Task.Run(() => Transfer(message));
            return this;
        }

        private HttpMethod ToHttpMethod()
        {
            switch (MethodType)
            {
                case HTTPMethods.Head: return HttpMethod.Head;
                case HTTPMethods.Post: return HttpMethod.Post;
                case HTTPMethods.Put: return HttpMethod.Put;
                case HTTPMethods.Delete: return HttpMethod.Delete;
                case HTTPMethods.Patch: return HttpMethod.Patch;
                default:
                    // A Get request that carries a body goes out as a Post.
                    return RawData != null || fields.Count > 0 ? HttpMethod.Post : HttpMethod.Get;
            }
        }

        private async Task Transfer(HttpRequestMessage message)
        {
            HTTPResponse response = null;
            Exception error = null;
            try
            {
                using (message)
                using (HttpResponseMessage reply = await client.SendAsync(message))
                {
                    byte[] data = await reply.Content.ReadAsByteArrayAsync();
                    int status = (int)reply.StatusCode;
                    response = new HTTPResponse
                    {
                        StatusCode = status,
                        IsSuccess = (status >= 200 && status < 300) || status == 304,
                        Message = reply.ReasonPhrase,
                        Data = data,
                        DataAsText = Encoding.UTF8.GetString(data),
                    };
                }
            }
            catch (Exception e)
            {
                error = e;
            }
            HTTPManager.Finished(() => Finish(response, error));
        }

        // Runs on the main thread: the request's results become visible just before its Callback.
        private void Finish(HTTPResponse response, Exception error)
        {
            Response = response;
            Exception = error;
            // Every failure, a timeout of the shared HttpClient included, ends in Error here,
            // whereas BestHTTP reports timeouts and aborts with their own states such as TimedOut
            // and Aborted.
            State = error == null ? HTTPRequestStates.Finished : HTTPRequestStates.Error;
            if (Callback != null)
                Callback(this, Response);
        }
    }
}
