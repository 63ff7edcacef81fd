using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.Tests
{
    /// <summary>
    /// Stand-in for the core server's web side on 127.0.0.1 (a free port, or the secure site on port 443): each path
    /// answers with what the test's handler makes of the request; the requests it got are kept.
    /// </summary>
    public sealed class CoreServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, Func<HttpListenerRequest, string, string>> handlers = new Dictionary<string, Func<HttpListenerRequest, string, string>>(StringComparer.OrdinalIgnoreCase);

        public CoreServer() : this(false)
        {
        }

        /// <summary>
        /// A secure core is https://127.0.0.1 (the code's https URLs name no port), with a certificate made for this
        /// process and trusted by it.
        /// </summary>
        public CoreServer(bool secure)
        {
            if (secure)
            {
                Address = "127.0.0.1";
                configuration = configuration ?? MakeTrustedCertificate();
                listener.Prefixes.Add("https://127.0.0.1:443/");
            }
            else
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Address = "127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                listener.Prefixes.Add("http://" + Address + "/");
            }
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        static string configuration;

        /// <summary>
        /// Mono keeps a listener's certificate and key, and a user's trusted roots, under the user's configuration
        /// folder: for this process that is a folder of its own in the temp folder, holding a certificate for
        /// 127.0.0.1 made by openssl.
        /// </summary>
        static string MakeTrustedCertificate()
        {
            string folder = Path.Combine(Path.GetTempPath(), "swd-tls-" + Guid.NewGuid().ToString("N"));
            string mono = Path.Combine(folder, ".mono");
            Directory.CreateDirectory(Path.Combine(mono, "httplistener"));
            Directory.CreateDirectory(Path.Combine(mono, "new-certs", "Trust"));
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => Directory.Delete(folder, true);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
            string key = Path.Combine(folder, "core.key"), certificate = Path.Combine(folder, "core.pem");
            // Mono hands the key to its TLS engine with each number at full length: a key with a shorter one (a leading
            // zero byte, about one key in forty) fails every handshake, so such a key is made again.
            do
                OpenSsl("genrsa -traditional -out " + key + " 2048");
            while (!OpenSsl("asn1parse -in " + key).Split('\n').Where(l => l.Contains("INTEGER"))
                .All(l => new[] { 2, 6, 256, 512 }.Contains(l.Substring(l.LastIndexOf(':') + 1).Trim().Length)));
            OpenSsl("req -x509 -new -key " + key + " -days 2 -subj /CN=127.0.0.1 -addext subjectAltName=IP:127.0.0.1 -out " + certificate);
            OpenSsl("x509 -in " + certificate + " -outform DER -out " + Path.Combine(mono, "httplistener", "443.cer"));
            OpenSsl("rsa -in " + key + " -outform PVK -pvk-none -out " + Path.Combine(mono, "httplistener", "443.pvk"));
            File.Copy(certificate, Path.Combine(mono, "new-certs", "Trust", OpenSsl("x509 -noout -subject_hash -in " + certificate).Trim() + ".0"));
            return folder;
        }

        static string OpenSsl(string arguments)
        {
            using (Process openssl = Process.Start(new ProcessStartInfo("openssl", arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true }))
            {
                string output = openssl.StandardOutput.ReadToEnd(), error = openssl.StandardError.ReadToEnd();
                openssl.WaitForExit();
                if (openssl.ExitCode != 0)
                    throw new InvalidOperationException("openssl " + arguments + ": " + error);
                return output;
            }
        }

        /// <summary>
        /// The host and port, as a core name in the URLs the code builds.
        /// </summary>
        public string Address { get; }

        public List<string> Requests { get; } = new List<string>();

        /// <summary>
        /// The folder of the core's files share, served as /cyvivia/files/.
        /// </summary>
        public string Share { get; set; }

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
                else if (files.TryGetValue(context.Request.Url.AbsolutePath, out answer) || (answer = ShareFile(context.Request.Url)) != null)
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

        byte[] ShareFile(Uri url)
        {
            string path = Uri.UnescapeDataString(url.AbsolutePath);
            if (Share == null || !path.StartsWith("/cyvivia/files/", StringComparison.OrdinalIgnoreCase))
                return null;
            string file = Path.Combine(Share, path.Substring("/cyvivia/files/".Length));
            return File.Exists(file) ? File.ReadAllBytes(file) : null;
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
