using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.Tests
{
    /// <summary>
    /// Stand-in for the core server's web side on 127.0.0.1 (a free port): each path answers with what the test's
    /// handler makes of the request; the requests it got are kept.
    /// </summary>
    public sealed class CoreServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, Func<HttpListenerRequest, string, string>> handlers = new Dictionary<string, Func<HttpListenerRequest, string, string>>(StringComparer.OrdinalIgnoreCase);

        public CoreServer()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Address = "127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add("http://" + Address + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>
        /// The host and port, as a core name in the URLs the code builds.
        /// </summary>
        public string Address { get; }

        public List<string> Requests { get; } = new List<string>();

        /// <summary>
        /// Answers requests for the path: the handler gets the request and its body and gives the response body.
        /// </summary>
        public void Answer(string path, Func<HttpListenerRequest, string, string> handler)
        {
            handlers[path] = handler;
        }

        /// <summary>
        /// Serves the file's bytes at the path, as the core's file share does.
        /// </summary>
        public void Serve(string path, byte[] file)
        {
            files[path] = file;
        }

        /// <summary>
        /// A SOAP 1.1 response to a document/literal call: the operation's result elements.
        /// </summary>
        public static string SoapResponse(string operation, string resultXml)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                "<" + operation + "Response xmlns=\"http://tempuri.org/\">" + resultXml + "</" + operation + "Response></soap:Body></soap:Envelope>";
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                lock (Requests)
                    Requests.Add(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " " + context.Request.Headers["SOAPAction"] + " " + body);
                Func<HttpListenerRequest, string, string> handler;
                byte[] answer = new byte[0];
                if (handlers.TryGetValue(context.Request.Url.AbsolutePath, out handler))
                {
                    string text = handler(context.Request, body);
                    answer = Encoding.UTF8.GetBytes(text);
                    // A page is HTML, a service's answer XML, anything else a file.
                    context.Response.ContentType = text.StartsWith("<html") ? "text/html" : text.StartsWith("<") ? "text/xml; charset=utf-8" : "application/octet-stream";
                }
                else if (files.TryGetValue(context.Request.Url.AbsolutePath, out answer))
                {
                    context.Response.ContentType = "application/octet-stream";
                }
                else
                {
                    answer = new byte[0];
                    context.Response.StatusCode = 404;
                }
                // A HEAD answer has no body: one would be read as the start of the next answer on the connection.
                if (context.Request.HttpMethod != "HEAD")
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
