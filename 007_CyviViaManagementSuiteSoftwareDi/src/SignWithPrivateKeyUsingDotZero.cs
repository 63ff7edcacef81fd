using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// This class is used to encapsulate key storage, and provide a static method for people to sign data using a .0 file with the name of 
    /// the key file stored on disk.
    /// </summary>
    public class SignWithPrivateKeyUsingDotZero
    {
        /// <summary>
        /// Keys are upper-cased .0 names. Loaded providers stay for the life of the process, and
        /// failed names are stored with the time of their last failure.
        /// </summary>
        private static Dictionary<string, RSACryptoServiceProvider> _map = new Dictionary<string, RSACryptoServiceProvider>();
        private static Dictionary<string, DateTime> _failedTimerMap = new Dictionary<string, DateTime>();
        #region Methods
        /// <summary>
        /// This function takes a blob of data, signs it with the password-protected private key mentioned above (it will pull the password from that key too)
        /// This function will return null if the key file and the key referenced by "dotZeroFileName" is not there,
        /// or if it throws an exception during signing.
        /// </summary>
        /// <param name="dataToSign">The blob of data to be signed</param>
        /// <returns>A signed signature in byte array form that maches the input data</returns>
        public static byte[] MySign(byte[] dataToSign, string dotZeroFileName)
        {
            // Upper-casing makes lookups case-insensitive and matches the upper-case name the key
            // scan compares against.
            dotZeroFileName = dotZeroFileName.ToUpper();
            if (!_map.ContainsKey(dotZeroFileName))
            {
                if (_failedTimerMap.ContainsKey(dotZeroFileName))
                {
                    // After a failure, retries for the same name are refused for 600 seconds (10
                    // minutes); after that the key folder is scanned again.
                    if (((TimeSpan)(DateTime.Now - _failedTimerMap[dotZeroFileName])).TotalSeconds < 600)
                    {
                        RollingLog.Log("_map does not contain {0}, _failedTimerMap shows timestamp less than 10 min, returning null", dotZeroFileName);
                        return null; //We've already failed for this file, we don't need to keep trying
                    }
                }
                RSACryptoServiceProvider tempCryptoProvider =
                        SignWithPrivateKey.GetCryptoProvider(dotZeroFileName);

                if (tempCryptoProvider != null)
                {
                    _map.Add(dotZeroFileName, tempCryptoProvider);
                    RollingLog.Log("Added crypto provider to map for {0}", dotZeroFileName);
                }
                else
                {
                    if (_failedTimerMap.ContainsKey(dotZeroFileName))
                    {
                        _failedTimerMap[dotZeroFileName] = DateTime.Now;
                        RollingLog.Log("Updated failed time for {0}", dotZeroFileName);
                    }
                    else
                    {
                        _failedTimerMap.Add(dotZeroFileName, DateTime.Now);
                        RollingLog.Log("Added {0} to failed timer map", dotZeroFileName);
                    }
                    return null;
                }
            }
            // SHA-256 with PKCS#1 v1.5 padding. The signature is as long as the key modulus, e.g.
            // 256 bytes for a 2048-bit key.
            byte[] sig = _map[dotZeroFileName].SignData(dataToSign, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            return sig;
        }
        #endregion
    }
}
