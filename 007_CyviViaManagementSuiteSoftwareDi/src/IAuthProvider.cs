/*
 * Declares two contracts. One looks up HTTP credentials for a URL, returns them through out
 * parameters and reports success as a bool. The other lists, checks, reads and downloads files in
 * cloud storage.
 */
using System;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public interface IAuthProvider
    {
        bool GetHttpAuthCredentils(string url, out string username, out string password);
    }

    public interface ICloudPackageApi
    {
        /// <summary>
        /// The dirs and files arrays are passed by ref, so the call can replace the caller's arrays
        /// with new ones.
        /// </summary>
        bool GetCloudFileList(string dir, string filter, ref string[] dirs, ref string[] files);

        bool IsFileExists(string path);

        string DisplayRegion();

        System.IO.Stream GetFileReadStream(string path, ref long fileSize, ref DateTime? fileTime);

        string GetDownloadURL(string path, DateTime date, int protocol);

        bool DownloadFileToLocal(string path, string localPath, bool bOverWriteExists);

        string GetTempFileName();
    }
}
