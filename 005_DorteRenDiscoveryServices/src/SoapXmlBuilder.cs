/*
 * Builds a SOAP envelope as an XmlDocument whose body holds one element named after the action,
 * then lets callers chain calls that append parameter elements to that action element. GetMessage
 * returns the document for sending.
 */
using System.Xml;

namespace DorteRen.DiscoveryServices {
    public class SoapXmlBuilder {
        /// <summary>
        /// The {0} placeholder fills both the opening and closing tag, so the action must be a
        /// valid XML element name or LoadXml throws.
        /// </summary>
        private const string SOAP_FORMAT = "<?xml version=\"1.0\" " +
                "encoding=\"utf-8\"?><soap:Envelope " +
                "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" " +
                "xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" " +
                " xmlns:ns2 = \"http://www.w3.org/2001/09/soap-encoding\" " +
                "xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                "<soap:Body><{0} xmlns=\"http://tempuri.org/\"></{0}></soap:Body></soap:Envelope>";

        private const string NAMESPACE_URI = "http://tempuri.org/";

        private readonly XmlDocument envelope;
        private readonly string _action; 

        public SoapXmlBuilder(string action)
        {
            _action = action;
            envelope = new XmlDocument();
            var xmlString = string.Format(SOAP_FORMAT, _action);
            envelope.LoadXml(xmlString);
        }

        public SoapXmlBuilder AddIntArrayParameter(string name, int[] values)
        {
            // The action element is the first match in document order, so a parameter sharing its
            // name does not shadow it.
            var xmlActionNode = (XmlElement)envelope.GetElementsByTagName(_action)[0];
            var xmlArrayParam = envelope.CreateElement(name, NAMESPACE_URI);
            // Each value becomes an int child: {3, 5} gives <name><int>3</int><int>5</int></name>,
            // and an empty array leaves the element empty.
            foreach (var value in values)
            {
                var xmlArrayItem = envelope.CreateElement("int", NAMESPACE_URI);
                xmlArrayItem.InnerText = value.ToString();
                xmlArrayParam.AppendChild(xmlArrayItem);
            }
            xmlActionNode.AppendChild(xmlArrayParam);
            return this;

        }

        public SoapXmlBuilder AddParameter(string name, string value)
        {
            var xmlActionNode = (XmlElement)envelope.GetElementsByTagName(_action)[0];
            var xmlParam = envelope.CreateElement(name, NAMESPACE_URI);
            xmlParam.InnerText = value;
            xmlActionNode.AppendChild(xmlParam);
            return this;
        }

        public XmlDocument GetMessage()
        {
            // Returns the live document, so later Add calls still change a message already
            // returned.
            return this.envelope;
        }


    }
}
