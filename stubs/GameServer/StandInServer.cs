// Stand-in for the game's server: answers each route on 127.0.0.1 with a reply file from a folder (see README.md).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public sealed class StandInServer : IDisposable
    {
        private readonly string repliesFolder;
        private readonly HttpListener listener = new HttpListener();
        private readonly List<ReceivedRequest> received = new List<ReceivedRequest>();

        /// <summary>Listens on http://127.0.0.1:port/ (port 0 picks a free one) until disposed.</summary>
        public StandInServer(string repliesFolder, int port = 0)
        {
            this.repliesFolder = repliesFolder;
            Port = port != 0 ? port : FreePort();
            BaseAddress = "http://127.0.0.1:" + Port + "/";
            listener.Prefixes.Add(BaseAddress);
            listener.Start();
            Task.Run(Serve);
        }

        public int Port { get; }
        public string BaseAddress { get; }

        /// <summary>A copy of the requests received so far, in arrival order.</summary>
        public IReadOnlyList<ReceivedRequest> Received
        {
            get { lock (received) return received.ToArray(); }
        }

        public void Dispose()
        {
            listener.Close();
        }

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private async Task Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return; // disposed
                }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string body;
            using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();
            string route = Uri.UnescapeDataString(context.Request.Url.AbsolutePath.Substring(1));
            string module = ModuleOf(body);
            lock (received)
                received.Add(new ReceivedRequest(route, module, body));

            string file = module != null ? Path.Combine(repliesFolder, route + "." + module + ".json") : null;
            if (file == null || !File.Exists(file))
                file = Path.Combine(repliesFolder, route + ".json");

            HttpListenerResponse response = context.Response;
            if (File.Exists(file))
            {
                byte[] reply = File.ReadAllBytes(file);
                response.StatusCode = 200;
                response.ContentType = "application/json";
                response.ContentLength64 = reply.Length;
                response.OutputStream.Write(reply, 0, reply.Length);
            }
            else
            {
                response.StatusCode = 404;
                response.ContentLength64 = 0;
            }
            response.Close();
        }

        // The "module" string of a JSON object body; null for form-encoded, empty or other bodies.
        private static string ModuleOf(string body)
        {
            if (!body.TrimStart().StartsWith("{"))
                return null;
            try
            {
                JToken module = JObject.Parse(body)["module"];
                return module != null && module.Type == JTokenType.String ? (string)module : null;
            }
            catch (JsonReaderException)
            {
                return null;
            }
        }
    }
}
