// Stand-in for the core's sign-in service, which is not rebuilt: the token is made here for the console user.
using System;
using System.Security;
using System.Xml;

namespace SAM.Client.UI
{
    /// <summary>
    /// Where the client gets a new SAML token when the one it holds has expired.
    /// </summary>
    public static class Authentication
    {
        /// <summary>
        /// How long a token is good for.
        /// </summary>
        public static readonly TimeSpan TokenLifetime = TimeSpan.FromMinutes(20);

        /// <summary>
        /// A SAML 2.0 assertion issued by the core for the console user, valid from now for
        /// TokenLifetime (its Conditions/@NotOnOrAfter). It is not signed.
        /// </summary>
        public static string RequestSAMToken(string core)
        {
            var now = DateTime.UtcNow;
            return string.Format(
                "<saml:Assertion xmlns:saml=\"urn:oasis:names:tc:SAML:2.0:assertion\" Version=\"2.0\" ID=\"_{0:N}\" IssueInstant=\"{1}\">" +
                "<saml:Issuer>{2}</saml:Issuer><saml:Subject><saml:NameID>{3}</saml:NameID></saml:Subject>" +
                "<saml:Conditions NotBefore=\"{1}\" NotOnOrAfter=\"{4}\" /></saml:Assertion>",
                Guid.NewGuid(),
                XmlConvert.ToString(now, XmlDateTimeSerializationMode.Utc),
                SecurityElement.Escape(core),
                SecurityElement.Escape(Globals.Instance.ConsoleUser),
                XmlConvert.ToString(now + TokenLifetime, XmlDateTimeSerializationMode.Utc));
        }
    }
}
