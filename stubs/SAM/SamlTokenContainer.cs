// Stand-in for the suite's RESTful client token container: tells whether a SAML token has expired.
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Xml;

namespace CyviVia.ManagementSuite.RESTful.Client
{
    public static class SamlTokenContainer
    {
        /// <summary>
        /// A token is expired from the NotOnOrAfter time of its Conditions on (SAML 1.1 and 2.0
        /// alike). A token that is not XML or names no such time cannot be trusted and counts as
        /// expired, so the caller asks for a new one.
        /// </summary>
        public static bool IsTokenExpired(SecureString token)
        {
            DateTime notOnOrAfter;
            return !TryReadExpiry(ReadToken(token), out notOnOrAfter) || DateTime.UtcNow >= notOnOrAfter;
        }

        private static string ReadToken(SecureString token)
        {
            IntPtr text = Marshal.SecureStringToBSTR(token);
            try
            {
                return Marshal.PtrToStringBSTR(text);
            }
            finally
            {
                Marshal.ZeroFreeBSTR(text);
            }
        }

        private static bool TryReadExpiry(string token, out DateTime notOnOrAfter)
        {
            notOnOrAfter = DateTime.MinValue;
            XmlDocument document = new XmlDocument { XmlResolver = null };
            try
            {
                document.LoadXml(token);
                foreach (XmlElement conditions in document.GetElementsByTagName("*"))
                {
                    if (conditions.LocalName == "Conditions" && conditions.HasAttribute("NotOnOrAfter"))
                    {
                        notOnOrAfter = XmlConvert.ToDateTime(conditions.GetAttribute("NotOnOrAfter"), XmlDateTimeSerializationMode.Utc);
                        return true;
                    }
                }
            }
            catch (XmlException)
            {
            }
            catch (FormatException)
            {
            }
            return false;
        }
    }
}
