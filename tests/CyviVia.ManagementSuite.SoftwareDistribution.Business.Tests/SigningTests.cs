using System;
using System.IO;
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using Xunit;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.Tests
{
    /// <summary>
    /// Signing with the private key that a ".0" name (the key's hash) picks from the core's key folder.
    /// </summary>
    public class SigningTests
    {
        // The key folder is "<Program Files>\CyviVia\Shared Files\keys"; Mono has no Program Files folder, so
        // the code looks for that name in the current folder.
        const string KeyFolder = @"\CyviVia\Shared Files\keys";

        [Fact]
        public void SignsWithTheKeyFileWhoseHashIsNamed()
        {
            AsymmetricCipherKeyPair pair = NewKeyPair();
            byte[] data = System.Text.Encoding.UTF8.GetBytes("policy contents");
            byte[] signature = InKeyFolder(pair, "5AD3C1E0", "s3cret", () => SignWithPrivateKeyUsingDotZero.MySign(data, "5ad3c1e0.0"));

            using (RSACryptoServiceProvider verifier = new RSACryptoServiceProvider())
            {
                verifier.ImportParameters(DotNetUtilities.ToRSAParameters((RsaKeyParameters)pair.Public));
                Assert.True(verifier.VerifyData(data, CryptoConfig.MapNameToOID("SHA256"), signature));
            }
        }

        [Fact]
        public void UnknownKeyNameSignsNothing()
        {
            byte[] signature = InKeyFolder(NewKeyPair(), "0BADF00D", "pw", () => SignWithPrivateKeyUsingDotZero.MySign(new byte[] { 1 }, "12345678.0"));

            Assert.Null(signature);
        }

        static AsymmetricCipherKeyPair NewKeyPair()
        {
            RsaKeyPairGenerator generator = new RsaKeyPairGenerator();
            generator.Init(new KeyGenerationParameters(new SecureRandom(), 1024));
            return generator.GenerateKeyPair();
        }

        /// <summary>
        /// Writes a key file (its hash, its password and the password-protected PKCS#8 key) where the code reads
        /// it, and runs the call there.
        /// </summary>
        static T InKeyFolder<T>(AsymmetricCipherKeyPair pair, string hash, string password, Func<T> call)
        {
            StringWriter pem = new StringWriter();
            PemWriter writer = new PemWriter(pem);
            writer.WriteObject(new Pkcs8Generator(pair.Private, Pkcs8Generator.PbeSha1_3DES) { Password = password.ToCharArray() });
            writer.Writer.Flush();
            string keyFile = "Hash=" + hash + "\r\nKey=" + password + "\r\n" + pem;

            string root = Path.Combine(Path.GetTempPath(), "swdkeys-" + Guid.NewGuid().ToString("N"));
            // The code joins the folder to the names it lists, which already start with the folder.
            foreach (string folder in new[] { Path.Combine(root, KeyFolder), Path.Combine(root, KeyFolder, KeyFolder) })
            {
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, hash + ".key"), keyFile);
            }
            lock (typeof(SigningTests))
            {
                string current = Environment.CurrentDirectory;
                try
                {
                    Environment.CurrentDirectory = root;
                    return call();
                }
                finally
                {
                    Environment.CurrentDirectory = current;
                    Directory.Delete(root, true);
                }
            }
        }
    }
}
