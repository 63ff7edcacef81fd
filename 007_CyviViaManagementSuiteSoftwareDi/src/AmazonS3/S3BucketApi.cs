/*
 * Gives the package code access to one Amazon S3 bucket per storage name. The static GetInstance
 * looks up the bucket's region and encrypted key pair in the CloudStorage tables, decrypts them
 * and caches one instance per bucket in a static dictionary. Each instance builds its
 * AmazonS3Client in the constructor, then serves listings, existence checks, read streams,
 * presigned URLs and local downloads against that bucket. Listing works through shared instance
 * state: GetCloudFileList sets _filters and clears _directories and _files, LoadFolder fills them
 * through LoadFromDirectory, and GetCloudFileList then projects their names. A failed listing
 * evicts the instance from the cache, so the next GetInstance builds a new one.
 */
using Amazon;
using Amazon.S3;
using Amazon.S3.IO;
using Amazon.S3.Model;
using Amazon.S3.Transfer;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Diagnostics;
using CyviVia.ManagementSuite.Information.Security;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.AmazonS3
{
    public class S3BucketApi : ICloudPackageApi
    {
        private static Dictionary<string, S3BucketApi> _gClients;
        private IAmazonS3 _client;
        /// <summary>
        /// Path of the most recent temp file written by ReadLargeFile and returned by
        /// GetTempFileName; each large read replaces it, and it stays null until the first one.
        /// </summary>
        private string _tempFileName;

        public static S3BucketApi GetInstance(string bucket)
        {
            S3BucketApi client = null;
            try
            {
                if (_gClients == null)
                    _gClients = new Dictionary<string, S3BucketApi>();
                // A cached instance is returned only while a Type=1 CloudStorage row for the
                // bucket still exists; otherwise the entry is dropped and this call returns null,
                // so a later call queries the database afresh.
                if(_gClients.ContainsKey(bucket))
                {
                    if (DBCache.db.ExecuteScalarP("select count(Storage) from CloudStorage where Storage = ? and Type=1", bucket) > 0)
                        return _gClients[bucket];
                    else
                    {
                        _gClients.Remove(bucket);
                        return null;
                    }
                }
                // Type=1 selects S3 storage rows, the same filter as the cache check above, and
                // the joined credential row supplies the encrypted key pair.
                const string selectSQL = @"select s.Region, c.AccessKey, c.SecurityKey from CloudStorage s 
                    left join CloudStorageCredential c on s.CloudStorageCredential_Idn = c.CloudStorageCredential_Idn 
                    where s.Type=1 and s.Storage=?";
                var row = DBCache.db.ExecuteRowP(selectSQL, bucket);
                if (row == null)
                {
                    RollingLog.Log("S3BucketApi GetInstance: '{0}' not exists", bucket);
                    return null;
                }
                    
                string region = row.GetString("Region");
                // The keys are kept on the instance as SecureString values and turned back into
                // plain strings only when ConnectToS3 builds the AWS credentials.
                SecureString accessKey = CryptoHelper.Decrypt(row.GetString("AccessKey"), CryptoHelper.Strength.AES256).ToSecureString();
                SecureString securityKey = CryptoHelper.Decrypt(row.GetString("SecurityKey"), CryptoHelper.Strength.AES256).ToSecureString();
                // GetBySystemName expects a system name such as us-east-1; any exception from
                // decryption, the region lookup or construction lands in the catch below, so
                // nothing is cached and null is returned.
                client = new S3BucketApi(bucket, accessKey, securityKey, RegionEndpoint.GetBySystemName(region));
                _gClients.Add(bucket, client);
            }
            catch (Exception e)
            {
                RollingLog.Log("S3BucketApi GetInstance: exception - {0}", e.Message);
                client = null;
            }
            return client;
        }

        private SecureString _accessKey { get; set; }
        private SecureString _securityKey { get; set; }
        private RegionEndpoint _region { get; set; }
        private S3DirectoryInfo _root { get; set; }
        private string[] _filters { get; set; }
        private string _bucketName { get; set; } = string.Empty;
        private IEnumerable<S3DirectoryInfo> _directories { get; set; } = Enumerable.Empty<S3DirectoryInfo>();

        private IEnumerable<S3FileInfo> _files { get; set; } = Enumerable.Empty<S3FileInfo>();

        private S3BucketApi(string bucketName, SecureString accessKey, SecureString securityKey, RegionEndpoint region)
        {
            _bucketName = bucketName;
            _accessKey = accessKey;
            _securityKey = securityKey;
            _region = region;
            _tempFileName = null;
            // Connect first, because LoadRootDirectory checks _client and skips building _root
            // when the connection failed.
            ConnectToS3();
            LoadRootDirectory();
        }

        /// <summary>
        /// On failure _client is left null, which is the condition LoadRootDirectory tests for.
        /// </summary>
        private void ConnectToS3()
        {
            try
            {
                var awsCredentials = new Amazon.Runtime.BasicAWSCredentials(_accessKey.ToUnSecureString(), _securityKey.ToUnSecureString());
                var tls = TLSHandlerSingleton.Instance;

                _client = new AmazonS3Client(awsCredentials, _region);
                
            }
            catch (Exception e)
            {
                e.LogExceptionWithStackAndPrefix("S3BucketApi.ConnectToS3: Failed to connect to S3 bucket [" + _bucketName + "], failure was:");
                _client = null;
            }
        }

        private bool IsRootFolder(string folderName)
        {
            return folderName == _root.Name;
        }

        /// <summary>
        /// Directories are sorted by name from Z to A. Files are gathered one filter pattern at a
        /// time, top level only, with each batch sorted descending, so for "*.msi;*.exe" all .msi
        /// names come before all .exe names, and a file matching two patterns appears twice. Keys
        /// containing _$folder$ are skipped so they are not listed as files.
        /// </summary>
        private void LoadFromDirectory(S3DirectoryInfo fromDir)
        {
            var tempFiles = new List<S3FileInfo>();
            _directories = fromDir
                .GetDirectories()
                .OrderByDescending(d => d.Name);

            foreach (var filterType in _filters)
                tempFiles.AddRange(
                    from f in fromDir.GetFiles(filterType, SearchOption.TopDirectoryOnly)
                    where f.Name.Contains("_$folder$") == false
                    orderby f.Name descending
                    select f);

            _files = tempFiles;
        }

        /// <summary>
        /// Only builds the S3DirectoryInfo for the bucket root; its Name is what IsRootFolder
        /// compares against.
        /// </summary>
        private void LoadRootDirectory()
        {
            try
            {

                if (_client == null)
                {
                    RollingLog.Log("S3BucketApi.LoadRootDirectory: Unable to load root bucket directory, S3 client is not connected");
                    return;
                }
                _root = new S3DirectoryInfo(_client, _bucketName);
            }
            catch (Exception e)
            {
                e.LogExceptionWithStackAndPrefix("S3BucketApi.LoadRootDirectory: Failed to load bucket information for [" + _root.Name + "], failure was:");
                _directories = Enumerable.Empty<S3DirectoryInfo>();
                _files = Enumerable.Empty<S3FileInfo>();
            }
        }

        public string DisplayRegion()
        {
            return _region.DisplayName;
        }

        /// <summary>
        /// filter is a semicolon list of wildcard patterns, so "*.msi;*.exe" gives two GetFiles
        /// passes. State is reset before loading, so a failed LoadFolder returns empty arrays
        /// together with false.
        /// </summary>
        public bool GetCloudFileList(string dir, string filter, ref string[] dirs, ref string[] files)
        {
            _filters = filter.Split(';');
            _directories = Enumerable.Empty<S3DirectoryInfo>();
            _files = Enumerable.Empty<S3FileInfo>();
            var ret = LoadFolder(dir);
            dirs = _directories.Select(item => item.Name).ToArray();
            files = _files.Select(item => item.Name).ToArray();
            return ret;
        }

        public bool IsFileExists(string path)
        {
            try
            {
                var file = new S3FileInfo(_client, _bucketName, path);
                return file.Exists;
            }
            catch(Exception e)
            {
                RollingLog.Log("IsFileExists: exception -{0}", e.Message);
                return false;
            }
        }

        public string GetTempFileName()
        {
            return _tempFileName;
        }

        private Stream ReadLargeFile(string path)
        {
            // Path.GetTempFileName creates an empty file with a unique name, which the download
            // below then fills.
            string temp = Path.GetTempFileName();
            ITransferUtility utility = new TransferUtility(_client);
            // The whole object is written to disk before the stream is opened, so the caller reads
            // the local copy rather than the network.
            utility.Download(temp, _bucketName, path);
            // Read Stream from temp file
            FileStream readFileStream = new FileStream(temp, FileMode.Open, FileAccess.Read);
            if (readFileStream != null)
            {
                RollingLog.Log("ReadLargeFile: download was successful for file: " + path);
            }
            // Recorded so the caller can find the local copy through GetTempFileName; the
            // read-only FileStream keeps the file open until the caller disposes it.
            _tempFileName = temp;
            return readFileStream;
        }

        public Stream GetFileReadStream(string path, ref long fileSize, ref DateTime? fileTime)
        {
            // Size and timestamp are reported through the ref parameters before any stream is
            // opened, so they are set even when the fallback download is taken.
            var file = new S3FileInfo(_client, _bucketName, path);
            if (file.Exists)
            {
                //'AmazonS3Exception: Unable to read data from the transport connection: The connection was closed'
                //seems to indicate the s3 file is too large to open, download to local and serve from there
                fileSize = file.Length;
                fileTime = file.LastWriteTime;
                try
                {
                    // Objects of 2,147,483,648 bytes (2 GiB) or more go straight to a local temp
                    // copy; smaller ones stream directly from S3.
                    if (file.Length >= 2147483648)
                    {
                        var readStream = ReadLargeFile(path.Replace('\\', '/'));
                        return readStream;
                    }
                    else
                    {
                        return file.OpenRead();
                    }
                }
                catch (Exception e)
                {
                    // Any failure opening the direct stream retries with a full local download; an
                    // exception from that retry is not caught and reaches the caller.
                    RollingLog.Log("GetFileReadStream: " + path + " failed with exception " + e.Message + ", attempting to download large file");
                    var readStream = ReadLargeFile(path.Replace('\\', '/'));
                    return readStream;
                }
            }
            else
            {
                RollingLog.Log("GetFileReadStream: Not exists - buket={0}, file={1}", _bucketName, path);
                // A missing object is reported as size -1, no timestamp and a null stream.
                fileSize = -1;
                fileTime = null;
                return null;
            }
        }//GetFileReadStream

        /// <summary>
        /// A protocol value of 1 gives an HTTPS URL and every other value gives HTTP. Backslashes
        /// become '/', so pkgs\app.msi maps to the key pkgs/app.msi. date is the expiry of the
        /// signed URL, and any failure yields an empty string instead of an exception.
        /// </summary>
        public string GetDownloadURL(string path, DateTime date, int protocol)
        {
            try
            {
                string sKey = path.Replace('\\', '/');
                GetPreSignedUrlRequest request = new GetPreSignedUrlRequest
                {
                    BucketName = _bucketName,
                    Key = sKey,
                    Expires = date,
                    Protocol = protocol == 1 ? Protocol.HTTPS : Protocol.HTTP
                };
                return _client.GetPreSignedURL(request);
            }
            catch (Exception e)
            {
                RollingLog.Log("GetDownloadURL: exception - {0}", e.Message);
                return string.Empty;
            }
        }//GetDownloadURL

        /// <summary>
        /// When bOverWriteExists is true, an existing local file is deleted first; otherwise an
        /// existing file is left for CopyToLocal to deal with. All errors are logged and turned
        /// into false.
        /// </summary>
        public bool DownloadFileToLocal(string path, string localPath, bool bOverWriteExists)
        {
            try
            {
                if (bOverWriteExists && File.Exists(localPath))
                    File.Delete(localPath);

                var file = new S3FileInfo(_client, _bucketName, path);
                file.CopyToLocal(localPath);
                return true;
            }
            catch (Exception e)
            {
                RollingLog.Log("DownloadFileToLocal: exception -{0}", e.Message);
                return false;
            }
        }

        /// <summary>
        /// Load folder content
        /// </summary>
        /// <param name="folderName">Folder name</param>
        /// <returns>True if able to load, otherwise return false</returns>
        internal bool LoadFolder(string folderName)
        {
            try
            {
                S3DirectoryInfo directory;
                // A folder name equal to the root's Name lists the bucket root; any other name is
                // treated as a directory path inside the bucket.
                if (IsRootFolder(folderName))
                {
                    directory = new S3DirectoryInfo(_client, _bucketName);
                }
                else
                {
                    directory = new S3DirectoryInfo(_client, _bucketName,folderName);
                }

                LoadFromDirectory(directory);                
                return true;
            }
            catch (Exception e)
            {
                e.LogExceptionWithStackAndPrefix("S3BucketApi.LoadFolder: Failed to load bucket information for [" + folderName + "], failure was:");
                _directories = Enumerable.Empty<S3DirectoryInfo>();
                _files = Enumerable.Empty<S3FileInfo>();
                // Evicting the bucket makes the next GetInstance build a fresh client instead of
                // reusing this instance.
                _gClients.Remove(_bucketName);
                return false;
            }
        }

        /// <summary>
        /// Converts a region system name such as us-east-1 into the SDK's display name for that
        /// region.
        /// </summary>
        public static string RegionSysNameToDispName(string systemName)
        {
            return RegionEndpoint.GetBySystemName(systemName).DisplayName;
        }

        /// <summary>
        /// Checks a bucket, region and credential id before anything is stored. It reads the key
        /// pair straight from CloudStorageCredential, builds a throwaway client that is never
        /// cached, and counts a successful root directory listing as success. Listing errors are
        /// logged by the inner catch and database, decryption or region errors by the outer one;
        /// both leave false.
        /// </summary>
        public static bool TestConnection(string bucket, string region_sysname, int s3credentialId)
        {
            bool ret = false; 
            try
            {
                const string selectSQL = @"select AccessKey, SecurityKey from CloudStorageCredential where CloudStorageCredential_Idn=?";
                var row = DBCache.db.ExecuteRowP(selectSQL, s3credentialId);
                if (row != null)
                {
                    string accessKey = CryptoHelper.Decrypt(row.GetString("AccessKey"), CryptoHelper.Strength.AES256);
                    string securityKey = CryptoHelper.Decrypt(row.GetString("SecurityKey"), CryptoHelper.Strength.AES256);
                    var region = RegionEndpoint.GetBySystemName(region_sysname);
                    var client = new AmazonS3Client(accessKey, securityKey, region);
                    var root = new S3DirectoryInfo(client, bucket);
                    try
                    {
                        root.GetDirectories();
                        ret = true;
                    }
                    catch(Exception ignore)
                    {
                        RollingLog.Log("TestConnection: exception - {0}", ignore.Message);
                    }
                    accessKey = string.Empty;
                    accessKey = null;
                    securityKey = string.Empty;
                    securityKey = null;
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
