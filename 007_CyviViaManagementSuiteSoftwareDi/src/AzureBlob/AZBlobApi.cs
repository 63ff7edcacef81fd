/*
 * Gives access to an Azure blob container used as a package store, for listing folders and files,
 * checking that a file exists, reading and downloading files, and issuing read URLs that expire.
 * GetInstance reads the container's credential from the database and decrypts the access key. The
 * private constructor then uses GetBlobContainer to build a client, either from a connection
 * string or from an account name and key, depending on the credential type. Instances are cached
 * by container name and rechecked against the CloudStorage table on each lookup. They are dropped
 * when that row is gone or when a listing fails. TestConnection builds a container from a
 * credential id without touching the cache.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Web;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Diagnostics;
using CyviVia.ManagementSuite.Information.Security;
using Microsoft.Azure.Storage.Blob;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.AzureBlob
{
    public class AZBlobApi : ICloudPackageApi
    {
        /// <summary>
        /// Instances keyed by container name, created lazily on the first GetInstance call.
        /// GetInstance and GetCloudFileList both remove entries from it.
        /// </summary>
        private static Dictionary<string, AZBlobApi> _gApi;
        private Microsoft.Azure.Storage.Blob.CloudBlobContainer _blobContainer;

        /// <summary>
        /// Values of CloudStorageCredential.Type. With 2, AccessKey holds a whole connection
        /// string. With 3 or 4, AccessKey holds an account key used with UniqueName over HTTPS or
        /// HTTP.
        /// </summary>
        private const int CredentialTypeConnectionString = 2;
        private const int CredentialTypeKeyHttps = 3;
        private const int CredentialTypeKeyHttp = 4;

        public enum TransProtocol
        {
            UNKOWN = -1,
            HTTP,
            HTTPS
        }

        public static AZBlobApi GetInstance(string blobContainer)
        {
            AZBlobApi client = null;
            try
            {
                if (_gApi == null)
                    _gApi = new Dictionary<string, AZBlobApi>();
                // A cached instance is returned only while its container still has a CloudStorage
                // row with Type=2. Otherwise the entry is evicted and null is returned for this
                // call, so a later call runs the credential query again.
                if (_gApi.ContainsKey(blobContainer))
                {
                    if (DBCache.db.ExecuteScalarP("select count(Storage) from CloudStorage where Storage = ? and Type=2", blobContainer) > 0)
                        return _gApi[blobContainer];
                    else
                    {
                        _gApi.Remove(blobContainer);
                        return null;
                    }
                }
                // The left join still returns the CloudStorage row when no credential is linked,
                // leaving the credential columns empty.
                const string selectSQL = @"select c.UniqueName, c.AccessKey, c.Type from CloudStorage s 
                    left join CloudStorageCredential c on s.CloudStorageCredential_Idn = c.CloudStorageCredential_Idn 
                    where s.Type=2 and s.Storage=?";
                var row = DBCache.db.ExecuteRowP(selectSQL, blobContainer);
                if (row == null)
                {
                    RollingLog.Log("AZBlobApi.GetInstance: '{0}' not exists", blobContainer);
                    return null;
                }

                string accountName = row.GetString("UniqueName");
                // The stored key is AES256-encrypted. It is decrypted here and kept as a
                // SecureString until the client is built.
                var accessKey = CryptoHelper.Decrypt(row.GetString("AccessKey"), CryptoHelper.Strength.AES256).ToSecureString();
                int credentialType = row.GetInt("Type");
                // The constructor throws when no container reference can be built. Nothing is then
                // cached, and the catch returns null.
                client = new AZBlobApi(blobContainer, accountName, accessKey, credentialType);
                _gApi.Add(blobContainer, client);
            }
            catch (Exception e)
            {
                RollingLog.Log("AZBlobApi GetInstance: exception - {0}", e.Message);
                client = null;
            }
            return client;
        }

        private AZBlobApi(string blobContainer, string accountName, SecureString accessKey, int credentialType)
        {
            // Reads the text after DefaultEndpointsProtocol= up to the next semicolon or the end
            // of the string. Exactly "http" gives HTTP, any other value gives HTTPS, and a missing
            // key gives UNKOWN. For example, "DefaultEndpointsProtocol=http;AccountName=x" gives
            // HTTP, while "Http" gives HTTPS because the comparison is case-sensitive.
            Func<string, TransProtocol> checkProtocol = (connstr)=> 
            {
                int index = connstr.IndexOf("DefaultEndpointsProtocol=");               
                if (index < 0)
                {
                    return TransProtocol.UNKOWN;
                }
                index += "DefaultEndpointsProtocol=".Length;
                int endindex = connstr.IndexOf(";", index);
                if (endindex < 0)
                    endindex = connstr.Length;
                string protoclstr = connstr.Substring(index, endindex - index);
                if (protoclstr == "http")
                    return TransProtocol.HTTP;
                else
                    return TransProtocol.HTTPS;
            };
            _blobContainer = GetBlobContainer(blobContainer, accountName, accessKey, credentialType);
            // Key credentials take the protocol from their type. Every other type, connection
            // strings included, has the decrypted key text parsed.
            _protocol = credentialType == CredentialTypeKeyHttp ? TransProtocol.HTTP
                : credentialType == CredentialTypeKeyHttps ? TransProtocol.HTTPS
                : checkProtocol(accessKey.ToUnSecureString());
            // Throwing here keeps GetInstance from caching an instance without a container.
            if (_blobContainer == null)
                throw new Exception("AZBlobApi constructor exception");
        }

        private static Microsoft.Azure.Storage.Blob.CloudBlobContainer GetBlobContainer(string blobContainer, string accountName, SecureString accessKey, int credentialType)
        {
            try
            {
                var tls = TLSHandlerSingleton.Instance;
                Microsoft.Azure.Storage.Blob.CloudBlobClient cloudBobClient = null;
                // An unknown credential type is logged and yields null, which the constructor
                // turns into an exception.
                switch (credentialType)
                {
                    case CredentialTypeConnectionString:
                        cloudBobClient = GetBlobClientByConnectionString(accessKey);
                        break;
                    case CredentialTypeKeyHttps:
                    case CredentialTypeKeyHttp:
                        cloudBobClient = GetBlobClientByAccessKey(accountName, accessKey, credentialType == CredentialTypeKeyHttps);
                        break;
                    default:
                        RollingLog.Log("Invalid Azure storage credential type={0}", credentialType);
                        return null;
                }

                // GetContainerReference only builds a local reference and sends no request. A
                // missing container or a wrong key therefore shows up only on the first real
                // operation.
                if (cloudBobClient != null)
                    return cloudBobClient.GetContainerReference(blobContainer);
            }
            catch (Exception e)
            {
                RollingLog.Log("AZBlobApi: exception - {0}", e.Message);
            }
            return null;
        }

        private static Microsoft.Azure.Storage.Blob.CloudBlobClient GetBlobClientByConnectionString(SecureString connString)
        {
            Microsoft.Azure.Storage.CloudStorageAccount storageAcct;
            // TryParse returns false on a malformed string instead of throwing, so the caller
            // receives null.
            if (Microsoft.Azure.Storage.CloudStorageAccount.TryParse(connString.ToUnSecureString(), out storageAcct))
            {
                return storageAcct.CreateCloudBlobClient() ;
            }
            RollingLog.Log("GetBlobClientByConnectionString: TryParse failed on {0}", connString);
            return null;    
        }

        private static Microsoft.Azure.Storage.Blob.CloudBlobClient GetBlobClientByAccessKey(string accountName, SecureString key, bool bIsHttps)
        {
            // The account name and decrypted key form shared-key credentials, and bIsHttps chooses
            // the endpoint scheme.
            var storageCredentials = new Microsoft.Azure.Storage.Auth.StorageCredentials(accountName, key.ToUnSecureString());
            var storageAcct = new Microsoft.Azure.Storage.CloudStorageAccount(
               storageCredentials, bIsHttps);
            if (storageAcct != null)
                return storageAcct.CreateCloudBlobClient();
            RollingLog.Log("GetBlobClientByAccessKey: failed on account='{0}'", accountName);
            return null;

        }
        public TransProtocol Protocol
        {
            get
            {
                return _protocol;
            }
        }
        /// <summary>
        /// Stays UNKOWN only when a non-key credential string has no DefaultEndpointsProtocol
        /// entry.
        /// </summary>
        private TransProtocol _protocol = TransProtocol.UNKOWN;

        public string GetTempFileName()
        {
            // not supported in this implementation
            return null;
        }


        /// <summary>
        /// Lists the immediate subfolders and blobs under dir, one page per continuation token, and
        /// keeps only each item's last path segment. The filter is a semicolon-separated list such
        /// as "*.exe;*.msi", and "*.*" takes every block blob. On an exception it returns false
        /// along with whatever was gathered so far. It also evicts this container from the cache,
        /// so the next GetInstance call rebuilds it.
        /// </summary>
        public bool GetCloudFileList(string dir, string filter, ref string[] dirs, ref string[] files)
        {
            // Trailing slashes are trimmed so that a folder URI like "/container/pkgs/app/" yields
            // "app" and "/container/pkgs/setup.exe" yields "setup.exe". The result is URL-decoded,
            // and an empty string is returned when the only slash is the leading one.
            Func<string, string> getName = (path) =>
            {
                string decoded = HttpUtility.UrlDecode(path.TrimEnd(new char[] { '/' }));
                int last = decoded.LastIndexOf('/');
                if(last > 0)
                    return decoded.Substring(last+1);
                else
                    return string.Empty;
            };
            bool ret = true;
            string[] filters = filter.Split(';');
            var vdirs = new List<string>();
            var vfiles = new List<string>();
            Microsoft.Azure.Storage.Blob.BlobContinuationToken continuationToken = null;
            try
            {
                // get directory's reference
                Microsoft.Azure.Storage.Blob.CloudBlobDirectory root = _blobContainer.GetDirectoryReference(dir);                do
                {
                    // The default hierarchical listing returns virtual directories and blobs at
                    // this level only, not blobs in deeper folders.
                    var result = root.ListBlobsSegmented(continuationToken);
                    continuationToken = result.ContinuationToken;

                    //list directory
                    foreach (Microsoft.Azure.Storage.Blob.IListBlobItem blobItem in result.Results.OfType<Microsoft.Azure.Storage.Blob.CloudBlobDirectory>())
                    {
                        vdirs.Add(getName(blobItem.Uri.AbsolutePath));
                    }

                    //list file
                    foreach (string fileType in filters)
                    {
                        // "*.*" adds every block blob in the page and stops checking the remaining
                        // patterns, so later patterns cannot add those blobs again.
                        if(fileType == "*.*")
                        {
                            foreach (Microsoft.Azure.Storage.Blob.IListBlobItem blobItem in result.Results.OfType<Microsoft.Azure.Storage.Blob.CloudBlockBlob>())
                            {
                                vfiles.Add(getName(blobItem.Uri.AbsolutePath));
                            }
                            break; // found everything, so done
                        }
                        else
                        {
                            // Leading asterisks are stripped, and the rest is compared
                            // case-sensitively with the extension, including its dot. For example,
                            // "*.msi" becomes ".msi", which matches "a.msi" but not "a.MSI".
                            var nameFilter = fileType.TrimStart(new char[] { '*' });
                            var fileList = result.Results.OfType<Microsoft.Azure.Storage.Blob.CloudBlockBlob>()
                                .Where(b => Path.GetExtension(b.Name).Equals(nameFilter));
                            foreach (Microsoft.Azure.Storage.Blob.IListBlobItem blobItem in fileList)
                            {
                                vfiles.Add(getName(blobItem.Uri.AbsolutePath));
                            }
                        }
                    }
                }while (continuationToken != null);
            }
            catch (Exception e)
            {
                RollingLog.Log("AZBlobApi.GetCloudFileList: exception - {0}", e.Message);
                ret = false;
                _gApi.Remove(_blobContainer.Name);
            }
            dirs = vdirs.ToArray();
            files = vfiles.ToArray();
            return ret;
        }

        public bool IsFileExists(string path)
        {
            try
            {
                // FetchAttributes sends a request for the blob's properties. Any failure, not only
                // a missing blob, is reported as false.
                var blob = _blobContainer.GetBlobReference(path);
                blob.FetchAttributes();
                return true;
            }
            catch
            {
                return false;
            }
        }

        public string DisplayRegion()
        {
            return string.Empty;
        }
        public Stream GetFileReadStream(string path, ref long fileSize, ref DateTime? fileTime)
        {
            try
            {
                var blob = _blobContainer.GetBlobReference(path);
                // Properties are fetched before the stream opens so that size and modification
                // time can be returned with it. The time is the DateTime part of the
                // DateTimeOffset. On failure null is returned, and fileSize may already have been
                // set.
                blob.FetchAttributes();
                fileSize = blob.Properties.Length;
                fileTime = blob.Properties.LastModified.Value.DateTime;

                return blob.OpenRead();
            }
            catch(Exception e)
            {
                RollingLog.Log("AZBlobApi.GetFileReadStream: exception - {0}", e.Message);
                return null;
            }
        }//GetFileReadStream

        /// <summary>
        /// Builds a read-only shared access signature for the blob that expires at date, and
        /// appends its query string to the blob URI. A date of Unspecified kind is treated as local
        /// time when it is converted to DateTimeOffset. An empty string is returned on failure.
        /// </summary>
        public string GetDownloadURL(string path, DateTime date, int protocol)
        {
            try
            {
                var cloudBlob = _blobContainer.GetBlobReference(path);
                var policy = new Microsoft.Azure.Storage.Blob.SharedAccessBlobPolicy
                {
                    Permissions = Microsoft.Azure.Storage.Blob.SharedAccessBlobPermissions.Read,
                    SharedAccessExpiryTime = date
                };
                var sas = cloudBlob.GetSharedAccessSignature(policy);
                return cloudBlob.Uri?.ToString() + sas;
            }
            catch (Exception e)
            {
                RollingLog.Log("AZBlobApi.GetDownloadURL: exception - {0}", e.Message);
                return string.Empty;
            }
        }//GetDownloadURL

        public bool DownloadFileToLocal(string path, string localPath, bool bOverWriteExists)
        {
            try
            {
                // An existing file is deleted only when overwriting is allowed. If the file is
                // still there, FileMode.CreateNew makes the download throw, so the method returns
                // false.
                if (bOverWriteExists && File.Exists(localPath))
                    File.Delete(localPath);

                var blob = _blobContainer.GetBlobReference(path);
                blob.DownloadToFile(localPath, FileMode.CreateNew);

                return true;
            }
            catch (Exception e)
            {
                RollingLog.Log("AZBlobApi.DownloadFileToLocal: exception - {0}", e.Message);
                return false;
            }
        }

        /// <summary>
        /// Checks a credential id against a container name by building a fresh container reference
        /// and requesting one page of its listing. Returns true only when that request succeeds.
        /// All errors are logged rather than thrown.
        /// </summary>
        public static bool TestConnection(string blobContainer, int credentialId)
        {
            bool ret = false;
            try
            {
                const string selectSQL = @"select UniqueName, AccessKey, Type from CloudStorageCredential where CloudStorageCredential_Idn=?";
                var row = DBCache.db.ExecuteRowP(selectSQL, credentialId);
                if (row != null)
                {
                    string accountName = row.GetString("UniqueName");
                    var accessKey = CryptoHelper.Decrypt(row.GetString("AccessKey"), CryptoHelper.Strength.AES256).ToSecureString();
                    int credentialType = row.GetInt("Type");
                    var client = GetBlobContainer(blobContainer, accountName, accessKey, credentialType);
                    try
                    {
                        // This is the first request actually sent to the service, so it is what
                        // proves that the account, key and container work together. A null
                        // container from an unknown credential type also fails here and is logged.
                        var result = client.ListBlobsSegmented(null);
                        ret = true;
                    }
                    catch (Exception e)
                    {
                        RollingLog.Log("TestConnection: exception - {0}", e.Message);
                    }
                    accessKey = null;
                }
            }
            catch (Exception e)
            {
                RollingLog.Log("S3BucketApi.TestConnection: exception - {0}", e.Message);
            }
            return ret;
        }
    }
}
