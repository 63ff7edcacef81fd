// Stand-in for the core's signing service: signs with the core's named RSA keys, kept as keys/<name>.xml in its folder.
using System.IO;
using System.Security.Cryptography;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.PatchBiz
{
	public static class CoreSign
	{
		/// <summary>
		/// The SHA-256 RSA (PKCS#1) signature of the data with the key of that name; null when the core has no such key.
		/// </summary>
		public static byte[] SignData(byte[] data, string keyName)
		{
			string file = Path.Combine(DB.SetupPath, "keys", keyName + ".xml");
			if (!File.Exists(file))
			{
				RollingLog.Log("CoreSign: the core has no key {0}.", keyName);
				return null;
			}
			using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
			{
				rsa.FromXmlString(File.ReadAllText(file));
				return rsa.SignData(data, CryptoConfig.MapNameToOID("SHA256"));
			}
		}
	}
}
