/*
 * Runs a throwaway HTTP server on a free loopback port so tests can see exactly what client code
 * sends. A background task accepts each request, reads its whole body as UTF-8 and passes the
 * request and the body to the reply callback. It writes the callback's string back as the
 * response. Disposing closes the listener, which ends the loop.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace 语音合成助手.Tests
{
    /// <summary>
    /// A small HttpListener on 127.0.0.1 that answers every request with what reply makes of it.
    /// </summary>
    public sealed class EchoServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        /// <summary>
        /// Has no trailing slash, so callers can append paths directly.
        /// </summary>
        public string BaseUrl { get; } = "http://127.0.0.1:" + FreePort();

        public EchoServer(Func<HttpListenerRequest, string, string> reply)
        {
            listener.Prefixes.Add(BaseUrl + "/");
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    // Closing the listener makes GetContextAsync throw, and that ends the loop
                    // instead of crashing the task.
                    try { context = await listener.GetContextAsync(); } catch { return; }
                    string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    byte[] data = Encoding.UTF8.GetBytes(reply(context.Request, body));
                    context.Response.OutputStream.Write(data, 0, data.Length);
                    // Closing the response sends it to the client.
                    context.Response.Close();
                }
            });
        }

        /// <summary>
        /// Binding to port 0 lets the OS pick an unused port, which is read back and released for
        /// later use.
        /// </summary>
        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose() => listener.Close();
    }
}
