/*
 * Builds a one-time request code from a random letter and a random 32-bit value whose top byte
 * carries the operation code. It then checks a returned authorization code against the base
 * class's salted encoding of that request code. Both random parts are fixed at construction, so
 * each instance validates only against its own request code.
 */
using CyviVia.ManagementSuite.Data;
using System;

namespace CyviVia.ManagementSuite.EPS.Client
{
    public class AuthorizationCodeRequest : AuthorizationCode
    {
        private readonly char code1;
        private readonly uint code2;

        public AuthorizationCodeRequest(string SharedSecret, uint OperationCode)
            :base(SharedSecret)
        {
            // NextRandom excludes its upper bound, so the letter falls between 'g' and 'y'.
            this.code1 = (char)('a' + NextRandom(6, 25));
            // The random part lies in 0x100000..0xFFFFFE and fills the low 24 bits; the shift
            // keeps only OperationCode's low 8 bits, in the top byte.
            this.code2 = (uint)NextRandom(1048576, 16777215) | OperationCode << 24;
        }

        private static int NextRandom(int minValue, int maxValue)
        {
            uint range = (uint)(maxValue - minValue);
            // Gives 2^32 mod range; rejecting values above MaxValue minus it keeps the modulo
            // result unbiased.
            uint remainder = (uint.MaxValue % range + 1) % range;
            byte[] buffer = new byte[4];
            using (System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
            {
                uint value;
                do
                {
                    rng.GetBytes(buffer);
                    value = BitConverter.ToUInt32(buffer, 0);
                }
                while (value > uint.MaxValue - remainder);
                // The result lies in [minValue, maxValue).
                return (int)(minValue + value % range);
            }
        }

        private static uint GenerateObfuscationKey(string SharedSecret)
        {
            try
            {
                byte[] keyBytes = System.Text.Encoding.UTF8.GetBytes(SharedSecret);
                using (System.Security.Cryptography.SHA1Managed sha = new System.Security.Cryptography.SHA1Managed())
                {
                    return BitConverter.ToUInt32(sha.ComputeHash(keyBytes, 0, keyBytes.Length), 2);
                }
            }
            catch
            {
                return 0;
            }
        }

        public string GetRequestCode
        {
            get
            {
                // A letter plus eight zero-padded lowercase hex digits, for example "g" +
                // "07100000".
                return string.Concat(code1.ToString(), code2.ToString("x8"));
            }
        }

        public bool ValidateAuthorizationCode(string authorizationCode)
        {
            string requestCode = GetRequestCode;
            // Requires an exact, case-sensitive match with the lowercase hex form.
            return String.Compare(String.Format("{0:x}", EncodeStringWithSalt(requestCode)), authorizationCode) == 0;
        }
    }
}
