using System;
using System.Globalization;

namespace CyviVia.ManagementSuite.EPS.Client
{
    /// <summary>
    /// The console's side: turns a client's request code into the authorization code that
    /// AuthorizationCodeRequest.ValidateAuthorizationCode accepts.
    /// </summary>
    public class AuthorizationCodeReply : AuthorizationCode
    {
        public AuthorizationCodeReply(string SharedSecret)
            : base(SharedSecret)
        {
        }

        /// <summary>
        /// Returns null when the text is no request code: a letter from 'g' to 'y' and eight hex
        /// digits. operation is the request's bits 24-31.
        /// </summary>
        public string GenerateAuthorizationCode(string requestCode, out uint operation)
        {
            operation = 0;
            string code = requestCode.Trim().ToLowerInvariant();
            if (code.Length != RequestCodeLength || code[0] < 'g' || code[0] > 'y'
                || !uint.TryParse(code.Substring(1), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out uint number))
            {
                return null;
            }
            operation = number >> 24;
            return String.Format("{0:x}", EncodeStringWithSalt(code));
        }
    }
}
