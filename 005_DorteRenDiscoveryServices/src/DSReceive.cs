using System.IO;
using System.Net;
using System.Xml;

namespace DorteRen.DiscoveryServices.DSReceive
{
    /// <summary>The core's web service that takes the scanners' device records.</summary>
    public interface IDSReceive
    {
        string Url { get; set; }

        /// <summary>"" when the core took the record, else its error.</summary>
        string ReceiveFile(string sXML);
    }

    /// <summary>The SOAP client of the receive service: posts SoapXmlBuilder's ReceiveFile envelope.</summary>
    public class DSReceiveService : IDSReceive
    {
        private const string NAMESPACE_URI = "http://tempuri.org/";

        public string Url { get; set; }

        public string ReceiveFile(string sXML)
        {
            XmlDocument envelope = new SoapXmlBuilder("ReceiveFile").AddParameter("sXML", sXML).GetMessage();
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url);
            request.Method = "POST";
            request.ContentType = "text/xml; charset=utf-8";
            request.Headers.Add("SOAPAction", "\"" + NAMESPACE_URI + "ReceiveFile\"");
            using (Stream s = request.GetRequestStream())
                envelope.Save(s);
            XmlDocument response = new XmlDocument();
            using (WebResponse r = request.GetResponse())
                response.Load(r.GetResponseStream());
            XmlNode result = response.GetElementsByTagName("ReceiveFileResult", NAMESPACE_URI)[0];
            return result == null ? "" : result.InnerText;
        }
    }
}
