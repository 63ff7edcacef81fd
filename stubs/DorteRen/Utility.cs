// Stand-in for DorteRen.Utility: address, date, XML and file helpers of the scanners.
using System;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Xml;

namespace DorteRen.Utility
{
    public static class MP_IPFuncs
    {
        /// <summary>"10.0.0.1" gives "010.000.000.001"; what is not a dotted IPv4 address stays as it is.</summary>
        public static string PadIP(string sIP)
        {
            return Map(sIP, "000");
        }

        public static string UnPadIP(string sIP)
        {
            return Map(sIP, "0");
        }

        private static string Map(string sIP, string format)
        {
            string[] parts = sIP.Split('.');
            if (parts.Length != 4)
                return sIP;
            for (int i = 0; i < 4; i++)
            {
                byte b;
                if (!byte.TryParse(parts[i], out b))
                    return sIP;
                parts[i] = b.ToString(format);
            }
            return string.Join(".", parts);
        }
    }

    public static class NetworkCheck
    {
        public static bool IsPingable(string sAddress)
        {
            try
            {
                using (Ping ping = new Ping())
                    return ping.Send(sAddress, 1000).Status == IPStatus.Success;
            }
            catch
            {
                return false;
            }
        }
    }

    public static class Dates
    {
        public static string GetAmericanStringFromDate(DateTime dt)
        {
            return dt.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }

    public static class XmlStuff
    {
        public static string ConvertXmlDocToString(XmlDocument doc)
        {
            return doc.OuterXml;
        }
    }

    public static class MPFile
    {
        public static bool SaveScanFile(string sFile, string sXml)
        {
            try
            {
                File.WriteAllText(sFile, sXml);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }

    /// <summary>An OID that a scan asked for.</summary>
    public class OIDScanElement
    {
        public OIDScanElement(string sOid)
        {
            Oid = sOid;
        }

        public string Oid { get; private set; }
    }

    /// <summary>
    /// Stand-in for the script engine that post-processes values: there is no script engine here,
    /// so Execute reports an error and gives the value back unchanged.
    /// </summary>
    public class ScriptControl
    {
        public string Code { get; set; }
        public string Error { get; private set; } = "";

        public string Execute(string sValue)
        {
            Error = "No script engine is available.";
            return sValue;
        }
    }
}
