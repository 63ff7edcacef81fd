using System;
using System.Security.Cryptography;
using System.Text;

namespace CyviVia.ManagementSuite.EPS.Client
{
    /// <summary>
    /// Common part of the request code (the client's side) and of the authorization code (the
    /// console's side): both are keyed with the shared secret, the lower-cased core server name.
    /// </summary>
    public class AuthorizationCode
    {
        /// <summary>
        /// A request code is one letter and eight hex digits.
        /// </summary>
        protected const int RequestCodeLength = 9;

        private readonly byte[] key;

        public AuthorizationCode(string SharedSecret)
        {
            using (SHA1 sha = SHA1.Create())
            {
                key = sha.ComputeHash(Encoding.UTF8.GetBytes(SharedSecret ?? ""));
            }
        }

        /// <summary>
        /// The first 32 bits of the HMAC-SHA1 of the text under the secret's key.
        /// </summary>
        protected uint EncodeStringWithSalt(string text)
        {
            using (HMACSHA1 hmac = new HMACSHA1(key))
            {
                return BitConverter.ToUInt32(hmac.ComputeHash(Encoding.UTF8.GetBytes(text)), 0);
            }
        }

        /// <summary>
        /// White space around a pasted code does not count towards the length it needs.
        /// </summary>
        public static int GetMinimalExpectedLength(string code)
        {
            return RequestCodeLength + code.Length - code.Trim().Length;
        }
    }
}
