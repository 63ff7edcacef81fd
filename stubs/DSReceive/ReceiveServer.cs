// Stand-in for the core's discovery receive web service: takes ReceiveFile SOAP calls on 127.0.0.1 and stores each record as a file.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace DSReceive
{
    public class ReceiveServer
    {
        private const string NAMESPACE_URI = "http://tempuri.org/";
        private readonly HttpListener m_Listener = new HttpListener();
        private readonly string m_Folder;

        /// <summary>Listens on the prefix (http://127.0.0.1:port/) and stores the records in the folder.</summary>
        public ReceiveServer(string sPrefix, string sFolder)
        {
            m_Listener.Prefixes.Add(sPrefix);
            m_Folder = sFolder;
            Directory.CreateDirectory(sFolder);
        }

        /// <summary>Usage: DSReceive.exe [prefix, default http://127.0.0.1:8091/] [folder, default "received"].
        /// Runs until it is ended.</summary>
        public static void Main(string[] args)
        {
            ReceiveServer server = new ReceiveServer(args.Length > 0 ? args[0] : "http://127.0.0.1:8091/", args.Length > 1 ? args[1] : "received");
            server.Start();
            Console.WriteLine("Receiving device records at " + (args.Length > 0 ? args[0] : "http://127.0.0.1:8091/"));
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            m_Listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            m_Listener.Close();
        }

        private void Serve()
        {
            while (m_Listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = m_Listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string sResult = Receive(ctx.Request);
                byte[] body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                    "<soap:Body><ReceiveFileResponse xmlns=\"" + NAMESPACE_URI + "\"><ReceiveFileResult>" + System.Security.SecurityElement.Escape(sResult) +
                    "</ReceiveFileResult></ReceiveFileResponse></soap:Body></soap:Envelope>");
                ctx.Response.ContentType = "text/xml; charset=utf-8";
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
        }

        /// <summary>Stores the sXML parameter of a ReceiveFile call; "" when stored, else the error.</summary>
        private string Receive(HttpListenerRequest request)
        {
            try
            {
                XmlDocument envelope = new XmlDocument();
                envelope.Load(request.InputStream);
                XmlNode param = envelope.GetElementsByTagName("sXML", NAMESPACE_URI)[0];
                if (param == null)
                    return "No ReceiveFile call with an sXML parameter.";
                new XmlDocument().LoadXml(param.InnerText);
                File.WriteAllText(Path.Combine(m_Folder, Guid.NewGuid().ToString() + ".xml"), param.InnerText);
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
