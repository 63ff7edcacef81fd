using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.OpenSsl;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Data.SqlClient;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using System.IO;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// Holds a single key at a time in static fields. Every key file read overwrites _password and
    /// _hash.
    /// </summary>
    public class SignWithPrivateKey
    {
        #region private members

        private static PasswordFinder _passwordFinder = new PasswordFinder();
        private static bool _initialized = false;
        private static RSACryptoServiceProvider _key = null;
        internal static String _password = null;
        private static String _hash = null;


        #region private methods
        private static string GetKeyPath()
        {
            string keyFilePath = 
                System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);

            keyFilePath += @"\CyviVia\Shared Files\keys";

            return keyFilePath;
        }

        /// <summary>
        /// Scans every *.key file in the keys folder. It returns the first file whose Hash= value,
        /// upper-cased with ".0" appended, equals dotZeroName; for example, Hash=ab12 matches
        /// "AB12.0". The comparison is exact, so the caller must pass the name upper-cased. Returns
        /// null when nothing matches, and a file lacking Key= or Hash= throws and ends the scan.
        /// </summary>
        private static string GetKeyFileByDotZero(String dotZeroName)
        {
            string[] keyFileNames;
            string fileExtension = "*.key";
            String privateKeyStorageDirectory = GetKeyPath();

            keyFileNames = Directory.GetFiles(privateKeyStorageDirectory, fileExtension);

            foreach (string keyFileName in keyFileNames)
            {
                // GetFiles already returns full paths, so Combine yields keyFileName unchanged.
                string fileToOpen = Path.Combine(privateKeyStorageDirectory, keyFileName);

                // Read in the password and hash (1 of 2)
                //This is an optimization, doing password and hash now so don't have to open and read the file twice, if file is not closed here it causes a num of problems
                //(file open, sharing violation, etc)
                byte[] keyFileBytes = File.ReadAllBytes(fileToOpen);
                MemoryStream stream = new MemoryStream(keyFileBytes);
                GetPasswordAndHashFromKeyFile(fileToOpen, stream);
                String WinVerifyTrustName = _hash;
                WinVerifyTrustName = WinVerifyTrustName.ToUpper();
                WinVerifyTrustName += ".0";

                if (dotZeroName == WinVerifyTrustName)
                {
                    return fileToOpen;
                }
            }

            return null;
        }

        /// <summary>
        /// Reading stops as soon as both values are set. Either value missing throws; the other
        /// value may already be set at that point.
        /// </summary>
        private static void GetPasswordAndHashFromKeyFile(String filename, Stream stream)
        {
            string keyFlag = "Key=";
            string hashFlag = "Hash=";

            _password = null;
            _hash = null;

            stream.Position = 0;

            TextReader reader = new StreamReader(stream);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.StartsWith(hashFlag))
                    _hash = line.Substring(hashFlag.Length).Trim();

                else if (line.StartsWith(keyFlag))
                    _password = line.Substring(keyFlag.Length).Trim();

                // break if we read everything.
                if (_hash != null && _password != null)
                    break;
            }

            // Rewinding here lets the caller read the PEM block from the start of the same stream.
            stream.Position = 0;

            if (_password == null)
                throw new Exception(string.Format("\"{0}\" not found in \"{1}\"", keyFlag, filename));

            if (_hash == null)
                throw new Exception(string.Format("\"{0}\" not found in \"{1}\"", hashFlag, filename));
        }

        #endregion
        #endregion






        #region Methods

        /// <summary>
        /// A function to clear the password and hash
        /// </summary>
        public static void Clear()
        {
            _initialized = false;
            _password = null;
            _hash = null;
            _key = null;
        }

        /// <summary>
        /// A function to read in the private key, parse it, and store it in memory
        /// </summary>
        private static void Initialize(String dotZeroFile)
        {
            // A failure is logged, not thrown. It leaves _initialized false and _key null, and
            // GetCryptoProvider then returns null.
            if (!_initialized)
            {
                try
                {
                    String filename = GetKeyFileByDotZero(dotZeroFile);
                    if (filename == null)
                        return;

                    //read the stuff
                    byte[] keyFileBytes = File.ReadAllBytes(filename);
                    MemoryStream stream = new MemoryStream(keyFileBytes);
                    GetPasswordAndHashFromKeyFile(filename, stream);
                    TextReader reader = new System.IO.StreamReader(stream);

                    // The reader asks _passwordFinder for the password, which returns the
                    // _password just read from this file, so this must come after
                    // GetPasswordAndHashFromKeyFile.
                    PemReader pr2 = new PemReader(reader, _passwordFinder);
                    RsaPrivateCrtKeyParameters _privateKeyParams = (RsaPrivateCrtKeyParameters)pr2.ReadObject();

                    RSAParameters nativeParams = DotNetUtilities.ToRSAParameters(_privateKeyParams);

                    _key = new RSACryptoServiceProvider();
                    _key.ImportParameters(nativeParams);

                }

                catch (Exception ex)
                {
                    RollingLog.Log("Failed to initialize signing key: {0}", ex.Message);
                    return;
                }
                _initialized = true;
            }

        }

        /// <summary>
        /// Uses the .0 file name to find the matching key file in the shared keys folder and loads its private key, reading the password and hash from that file
        /// </summary>
        /// <param name="dotZeroFile">The name of the file that's expected to sign the data</param>
        /// <returns>A private key in the form of the class RSACryptoServiceProvider</returns>
        public static RSACryptoServiceProvider GetCryptoProvider(string dotZeroFile)
        {
            // Clear forces a fresh scan of the key folder on every call. Keeping providers between
            // calls is done by SignWithPrivateKeyUsingDotZero.
            Clear();
            Initialize(dotZeroFile);

            return _key;
        }
        #endregion

    }
}
