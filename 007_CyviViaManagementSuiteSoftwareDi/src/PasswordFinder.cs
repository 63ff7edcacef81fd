/*
 * Hands the private-key password held in SignWithPrivateKey._password to Bouncy Castle's PEM
 * reader as characters.
 */
using Org.BouncyCastle.OpenSsl;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class PasswordFinder : IPasswordFinder
    {
        public char[] GetPassword()
        {
            return SignWithPrivateKey._password.ToCharArray();
        }
    }
}
