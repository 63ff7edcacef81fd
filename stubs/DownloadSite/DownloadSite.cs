// Stand-in for the vendors' download sites (the Office deployment tool's page and installer): serves a folder over
// HTTP on 127.0.0.1, a file whole or in byte ranges, a folder as a page of links to its files.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace DownloadSite
{
    public class DownloadServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly string root;

        /// <summary>
        /// Serves the folder at http://127.0.0.1:&lt;port&gt;/ until disposed.
        /// </summary>
        public DownloadServer(string folder, int port)
        {
            root = Path.GetFullPath(folder);
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Url { get; }

        /// <summary>
        /// DownloadSite.exe &lt;folder&gt; &lt;port&gt;: serves the folder until the program is stopped.
        /// </summary>
        static void Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: DownloadSite.exe <folder> <port>");
                return;
            }
            var site = new DownloadServer(args[0], int.Parse(args[1]));
            Console.WriteLine("Serving {0} at {1}", site.root, site.Url);
            Thread.Sleep(Timeout.Infinite);
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                string path = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/')));
                if (!path.StartsWith(root))
                    response.StatusCode = 404;
                else if (Directory.Exists(path))
                    SendPage(response, path);
                else if (File.Exists(path))
                    SendFile(response, path, context.Request.Headers["Range"]);
                else
                    response.StatusCode = 404;
            }
            catch (Exception)
            {
                // The client went away before the answer was sent, as a size query does.
            }
            finally
            {
                try { response.Close(); } catch (Exception) { }
            }
        }

        void SendPage(HttpListenerResponse response, string folder)
        {
            var page = new StringBuilder("<html><body>\n");
            foreach (string entry in Directory.GetFileSystemEntries(folder).OrderBy(e => e))
            {
                string relative = entry.Substring(root.Length).TrimStart(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '/');
                page.AppendFormat("<a href=\"{0}{1}\">{2}</a><br/>\n", Url, Uri.EscapeUriString(relative), WebUtility.HtmlEncode(Path.GetFileName(entry)));
            }
            byte[] body = Encoding.UTF8.GetBytes(page.Append("</body></html>\n").ToString());
            response.ContentType = "text/html; charset=utf-8";
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
        }

        /// <summary>
        /// A range "bytes=first-last" (last may be missing or past the end) gets 206 and those bytes.
        /// </summary>
        static void SendFile(HttpListenerResponse response, string file, string range)
        {
            using (FileStream stream = File.OpenRead(file))
            {
                long first = 0, last = stream.Length - 1;
                if (range != null && range.StartsWith("bytes="))
                {
                    string[] bounds = range.Substring(6).Split('-');
                    first = long.Parse(bounds[0]);
                    if (bounds[1].Length > 0)
                        last = Math.Min(last, long.Parse(bounds[1]));
                    response.StatusCode = 206;
                    response.AddHeader("Content-Range", string.Format("bytes {0}-{1}/{2}", first, last, stream.Length));
                }
                response.ContentType = "application/octet-stream";
                response.AddHeader("Accept-Ranges", "bytes");
                response.ContentLength64 = last - first + 1;
                stream.Position = first;
                byte[] buffer = new byte[65536];
                for (long left = last - first + 1; left > 0;)
                {
                    int read = stream.Read(buffer, 0, (int)Math.Min(buffer.Length, left));
                    response.OutputStream.Write(buffer, 0, read);
                    left -= read;
                }
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
