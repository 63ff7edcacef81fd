/*
 * Converts stored credentials from older encrypted formats to the current one, and offers encrypt
 * and decrypt helpers for both formats. Each upgrade method reads every row of a table that still
 * has a Credentials column and decodes it with DecryptOldRC4 or RAXfer's UserInfo.GetUsers. It
 * then re-encrypts the password with EncryptV10, writes it to the Password columns while nulling
 * Credentials, and finally drops the Credentials column. All database work goes through the shared
 * DBCache.db.
 */
using System;
using System.Data;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.Shared.RAXfer;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	public class PSCredentials
	{
	    /// <summary>
	    /// Marks strings written by EncryptOldRC4; IsOldRC4Encrypted looks for it anywhere in the
	    /// string, while DecryptOldRC4 strips its length from the start.
	    /// </summary>
	    private static string Prefix_BeforeV10 { get { return ":90bsp22112:PS:DM:"; } }
		public static bool IsOldRC4Encrypted(string creds)
		{
			if(string.IsNullOrEmpty(creds))
			{
				return false;
			}
			
			return creds.Contains(Prefix_BeforeV10);
		}
		
		public static void UpgradeFileReplSourcePathCredentials()
		{
			try
			{
				// Returns early once the column has been dropped, so running the upgrade again
				// after it has finished does nothing.
				if(!((Database.Database) DBCache.db).DoesColumnExist("FileReplSourcePath","Credentials"))
					return;
				string sql = "select FileReplSourcePath_Idn, Credentials from FileReplSourcePath";
				DataTable dt = ((Database.Database) DBCache.db).ExecuteDataTable(sql);
				if(dt != null && dt.Rows.Count > 0)
				{
					foreach(DataRow row in dt.Rows)
					{
						RowHelper helper = new RowHelper(row);
						int id = helper.GetInt("FileReplSourcePath_Idn");
						string credentials = helper.GetString("Credentials");
						string[] domains = null;
						string[] users = null;
						string[] passwords = null;
						string finalPassword = null;
						// A failed decode is only logged; when the outputs are still null, the
						// check below skips the row's update.
						if(!PSCredentials.DecryptOldRC4(credentials, out domains, out users, out passwords))
						{
							RollingLog.Log("UpgradeFileReplSourcePathCredentials - Error using PSCredentials.DecryptOldRC4 to get credentials");
						}
						if (passwords != null)
						{
							// Only the first triple is kept for this table; with an empty array
							// finalPassword stays null before it is encrypted.
							if (passwords.Length > 0)
								finalPassword = passwords[0];
							finalPassword = EncryptV10(finalPassword);
							((Database.Database) DBCache.db).ExecuteUpdateP("FileReplSourcePath", new string [] {"Credentials", "Password"}, new object []{null, finalPassword}, id);
						}
					}
					((Database.Database) DBCache.db).ExecuteNonQuery("alter table FileReplSourcePath drop column credentials");
				}
			}
			catch(Exception ex)
			{
				RollingLog.Log("Unable to update FileReplSourcePath password: {0}", ex.Message);
			}
		}
		public static void UpgradePreferredServerCredentials()
		{
			try
			{
				if(!((Database.Database) DBCache.db).DoesColumnExist("PreferredServer","Credentials"))
					return;
				string sql = "select PreferredServer_Idn, Username, Credentials from PreferredServer";
				DataTable dt = ((Database.Database) DBCache.db).ExecuteDataTable(sql);
				if(dt != null || dt.Rows.Count > 0)
				{
					foreach(DataRow row in dt.Rows)
					{
						RowHelper helper = new RowHelper(row);
						int id = helper.GetInt("PreferredServer_Idn");
						string credentials = helper.GetString("Credentials");
						string[] domains = null;
						string[] users = null;
						string[] passwords = null;
						string finalPassword = null;
						string finalUsername = helper.GetString("Username");
						string writePassword = null;
						string writeUsername = null;
						// Upgrade from really old RAXfer credentials
						if(!PSCredentials.IsOldRC4Encrypted(credentials))
						{
							if(!CyviVia.Shared.RAXfer.UserInfo.GetUsers(credentials, ref domains, ref users, ref passwords))
							{
								RollingLog.Log("UpgradePreferredServerCredentials - Error using RAXfer.UserInfo.GetUsers to get credentials");
							}
						}
						else
						{
							if(!PSCredentials.DecryptOldRC4(credentials, out domains, out users, out passwords))
							{
								RollingLog.Log("UpgradePreferredServerCredentials - Error using PSCredentials.DecryptOldRC4 to get credentials");
							}
						}
						if (passwords != null)
						{
							if (passwords.Length > 0)
							{
								finalPassword = passwords[0];
								// The stored Username column wins; the decoded first user is used
								// only when that column is empty.
								if (string.IsNullOrEmpty(finalUsername))
									finalUsername = users[0];
								// A second decoded triple is kept as the write credentials and
								// stored in writeUsername and writePassword; further triples are
								// ignored.
								if (passwords.Length > 1)
								{
									writePassword = passwords[1];
									writeUsername = users[1];
								}
							}
								
							finalPassword = EncryptV10(finalPassword);
							writePassword = EncryptV10(writePassword);
							((Database.Database) DBCache.db).ExecuteUpdateP("PreferredServer", new string[] {"Credentials", "Password", "writeUsername", "writePassword"}, new object []{null, finalPassword, writeUsername, writePassword}, id);
						}
					}
					((Database.Database) DBCache.db).ExecuteNonQuery("alter table preferredserver drop column credentials");
				}
			}
			catch(Exception ex)
			{
				RollingLog.Log("Unable to update preferred server credentials, error was {0}.", ex.Message);
			}
		}
		
		/// <summary>
		/// Returns false with all outputs null for empty input. Prefixed input is decrypted and
		/// split into domain, user and password triples, filling the three arrays in parallel. Any
		/// other input is passed to RAXfer's UserInfo.GetUsers.
		/// </summary>
		public static bool DecryptOldRC4(string encryptedString, out string[] domains, out string[] users, out string[] passwords)
		{
			domains   = null;
			users     = null;
			passwords = null;
			
			if(string.IsNullOrEmpty(encryptedString))
			{
				return false;
			}
						
			if (encryptedString.Contains(Prefix_BeforeV10))
			{
				string cleanEncryptedString = encryptedString.Substring(Prefix_BeforeV10.Length);
				string decrypted = CryptoHelper.Decrypt(cleanEncryptedString, 1);
				string[] creds = decrypted.Split('|');
				// Fewer than three pieces cannot form one triple, so the outputs stay null.
				if(creds.Length < 3)
				{
					return false;
				}
				// Integer division drops leftover pieces: "D1|U1|P1|D2|U2|P2|" splits into 7
				// pieces, the last one empty, giving 7 / 3 = 2 triples.
				int credCount = creds.Length / 3;
				domains = new string[credCount];
				users = new string[credCount];
				passwords = new string[credCount];
				
				for(int i = 0; i < credCount; ++i)
				{
					int s = 3*i;
					domains[i] = creds[s];
					users[i] = creds[s+1];
					passwords[i] = creds[s+2];
				}
				
				return true;
			}
			else
			{
				return CyviVia.Shared.RAXfer.UserInfo.GetUsers(encryptedString, ref domains, ref users, ref passwords);
			}
		}
		
		public static string EncryptV10(string credentials) 
		{
			// DecryptV10 returns this placeholder on a non-core database, and this check stops it
			// from being encrypted and stored as if it were a real credential.
			if(credentials == DataStrings.DecryptNotAvailable)
			{
				throw new ApplicationException("Shouldn't be attempting to encrypt the 'decrypt not available' string");
			}
			string finalCreds = CryptoHelper.EncryptWithCore(credentials, 1);
			return finalCreds;
		}
		
		public static string DecryptV10(string encryptedCredentials) 
		{
			// Decryption happens only when the database reports IsCore; anywhere else callers
			// receive the placeholder string.
			if(!((Database.Database) DBCache.db).IsCore)
				return DataStrings.DecryptNotAvailable;
			return CryptoHelper.Decrypt(encryptedCredentials, 1);
		}
		
		/// <summary>
		/// Writes each entry as domain|user|password| and encrypts the joined string, so one entry
		/// becomes "D|U|P|" before encryption, then adds the old prefix in front.
		/// </summary>
		[Obsolete("Don't encrypt using this method anymore.  Use EncryptV10 now")]
		public static string EncryptOldRC4(string [] domains, string [] users, string [] passwords)
		{
			if(domains == null || users == null || passwords == null)
			{
				return string.Empty;
			}
			
			string creds = string.Empty;
			
			// The count comes from users, so domains and passwords must hold at least as many
			// entries, because they are read with the same index.
			int count = users.Length;
			
			for(int i = 0; i < count; ++i)
			{
				creds += domains[i];
				creds += '|';
				creds += users[i];
				creds += '|';
				creds += passwords[i];
				creds += '|';
			}
			
			creds = CryptoHelper.EncryptWithCore(creds, 1);
			
			return string.Format("{0}{1}", Prefix_BeforeV10, creds);
		}
	}
}
