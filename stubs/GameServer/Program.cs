// Stand-in for the game server: a static file server for the sample data in data/.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    /// <summary>
    /// Serves the files of a folder by request path (also for proxied requests, whatever their host).
    /// </summary>
    public class StaticFileServer
    {
        private HttpListener listener;
        private string dataDir;

        /// <summary>The port listened on.</summary>
        public int Port { get; private set; }

        /// <summary>Starts listening on http://*:port/; port 0 picks a free one.</summary>
        public void Start(int port, string dataDir)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            this.dataDir = Path.GetFullPath(dataDir);
            listener = new HttpListener();
            listener.Prefixes.Add("http://*:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    // A request cut off by Stop or by its client must not end the process.
                    try { Answer(context); }
                    catch (Exception) { }
                });
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var response = context.Response;
            var path = Path.Combine(dataDir, Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/'));
            if (File.Exists(path))
            {
                var bytes = File.ReadAllBytes(path);
                response.ContentType = path.EndsWith(".json") ? "application/json"
                    : path.EndsWith(".mp3") ? "audio/mpeg" : "application/octet-stream";
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            else
            {
                response.StatusCode = 404;
            }
            Console.WriteLine(response.StatusCode + " " + context.Request.Url.AbsolutePath);
            response.Close();
        }
    }

    public static class Program
    {
        /// <summary>Usage: GameServer [--port N] [--data DIR]</summary>
        public static void Main(string[] args)
        {
            int port = 8080;
            string data = Path.Combine(AppContext.BaseDirectory, "data");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--data") data = args[i + 1];
            }
            var server = new StaticFileServer();
            server.Start(port, data);
            Console.WriteLine("Game server on port " + server.Port + " serving " + Path.GetFullPath(data));
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
