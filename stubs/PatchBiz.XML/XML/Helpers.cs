// Stand-in for the patch business layer's definition-XML helpers: streams over files and URLs, UNC share checks,
// the CRC-32 file checksum, enums and contracts the import and task code shares.
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.PatchBiz.XML
{
    public delegate void ProgressEventHandler(int processedCount, bool successful, string message);

    public delegate void ProgressCompleteHandler();

    /// <summary>
    /// What importing one file gave.
    /// </summary>
    public enum ImportResult
    {
        irSuccess,
        irFailed,
        irCancelled
    }

    /// <summary>
    /// A file importer the console's import offers legacy files to: TryRead says whether it can read the file,
    /// Import imports it into the context SetContext gave (a group, or null).
    /// </summary>
    public interface ILegacyFileImport
    {
        void SetContext(object context);
        bool TryRead(string fileName);
        ImportResult Import(string fileName);
    }

    /// <summary>
    /// The dialog that asks whether an imported definition overwrites the stored one.
    /// </summary>
    public interface IOverwriteVulnerabilityForm
    {
        string VulnerabilityLabel { get; set; }
        bool ApplyToALL { get; }
        System.Windows.Forms.DialogResult ShowDialog();
    }

    /// <summary>
    /// What importing definitions needs from the console and the store, so that tests can replace it.
    /// </summary>
    public interface IImportVulManagerData
    {
        void SendProgressEvent(ProgressEventTypes type, string message);
        VulnerabilityXML Deserialize(string filename);
        Vulnerability FindVulnerability(string vulID, string vulLang);
        IOverwriteVulnerabilityForm GetOverwriteVulnerabilityForm();
        bool SaveVulnerability(VulnerabilityXML vxml, VulnerabilityXML.PromptCallback callback);
        void UpdateDependencies(ArrayList dependencies);
    }

    /// <summary>
    /// Paths and URLs of patch files and result files: reading, writing, moving and cleaning up.
    /// </summary>
    public static class StreamHelper
    {
        /// <summary>
        /// The last failure's message, or "" after a call that worked.
        /// </summary>
        public static string LastError = "";

        static bool IsUrl(string path)
        {
            return path.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
                || path.StartsWith("https://", StringComparison.OrdinalIgnoreCase)
                || path.StartsWith("ftp://", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The path with one trailing separator: "/" for URLs, the separator it already uses for folders.
        /// </summary>
        public static string AddSlash(string path)
        {
            if (string.IsNullOrEmpty(path))
                return path;
            if (path.EndsWith("/") || path.EndsWith("\\"))
                return path;
            if (IsUrl(path) || (path.IndexOf('/') >= 0 && path.IndexOf('\\') < 0))
                return path + "/";
            return path + "\\";
        }

        /// <summary>
        /// The last part of a path or URL (after the last "/" or "\").
        /// </summary>
        public static string GetFilename(string path)
        {
            if (path == null)
                return null;
            int index = path.LastIndexOfAny(new[] { '/', '\\' });
            return index < 0 ? path : path.Substring(index + 1);
        }

        /// <summary>
        /// A stream to read the file or URL.
        /// </summary>
        public static Stream GetStreamForPath(string path)
        {
            long size;
            return (Stream)GetStreamForPath(path, out size, IsUrl(path) ? WebRequestMethods.Http.Get : null, null);
        }

        /// <summary>
        /// Reads the file or URL (method GET or null), or sends data to it (PUT, POST); the result is the stream to
        /// read, and size its length (-1 when not known). A failure is kept in LastError and gives an empty stream.
        /// </summary>
        public static IDisposable GetStreamForPath(string path, out long size, string method, byte[] data)
        {
            LastError = "";
            size = -1;
            try
            {
                if (!IsUrl(path))
                {
                    if (data != null)
                    {
                        File.WriteAllBytes(path, data);
                        size = data.Length;
                        return new MemoryStream();
                    }
                    FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
                    size = file.Length;
                    return file;
                }
                WebRequest request = WebRequest.Create(path);
                if (!string.IsNullOrEmpty(method))
                    request.Method = method;
                if (data != null)
                {
                    request.ContentLength = data.Length;
                    using (Stream body = request.GetRequestStream())
                        body.Write(data, 0, data.Length);
                }
                WebResponse response = request.GetResponse();
                size = response.ContentLength;
                return response.GetResponseStream();
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                return new MemoryStream();
            }
        }

        /// <summary>
        /// Deletes the files of the folder that match the pattern and are older than the given days (0: all).
        /// </summary>
        public static void DeleteOldFiles(string folder, string pattern, int daysOld)
        {
            if (!Directory.Exists(folder))
                return;
            DateTime limit = DateTime.Now.AddDays(-daysOld);
            foreach (string file in Directory.GetFiles(folder, pattern))
                if (daysOld <= 0 || File.GetLastWriteTime(file) < limit)
                    DeleteFile(file);
        }

        public static void DeleteFile(string file)
        {
            LastError = "";
            try
            {
                if (File.Exists(file))
                {
                    File.SetAttributes(file, FileAttributes.Normal);
                    File.Delete(file);
                }
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
            }
        }

        /// <summary>
        /// Moves the file, replacing the target; false (with LastError) when it could not.
        /// </summary>
        public static bool MoveFile(string source, string target)
        {
            LastError = "";
            try
            {
                string folder = Path.GetDirectoryName(target);
                if (!string.IsNullOrEmpty(folder))
                    Directory.CreateDirectory(folder);
                if (File.Exists(target))
                    File.Delete(target);
                File.Move(source, target);
                return true;
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                return false;
            }
        }
    }

    /// <summary>
    /// Connections to the patch share. This machine has no SMB client: a share is usable when its folder can be
    /// reached as a path already (a local folder or a mounted one).
    /// </summary>
    public static class UNCUtils
    {
        public enum ConnectResult
        {
            Success,
            AlreadyExists,
            Error,
            InvalidUNCPath,
            errInvalidPassword,
            errInvalidUsername
        }

        /// <summary>
        /// The share part (\\server\share) of a path under a share; other paths unchanged.
        /// </summary>
        public static string GetUNCFromPatchDir(string path)
        {
            if (string.IsNullOrEmpty(path) || !path.StartsWith("\\\\"))
                return path;
            string[] parts = path.Substring(2).Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            return parts.Length < 2 ? path : "\\\\" + parts[0] + "\\" + parts[1];
        }

        /// <summary>
        /// AlreadyExists when the folder is reachable already, InvalidUNCPath for a share path without a share name
        /// or an empty path, Error when the share cannot be reached.
        /// </summary>
        public static ConnectResult Connect(string path, string username, string password)
        {
            if (string.IsNullOrEmpty(path))
                return ConnectResult.InvalidUNCPath;
            if (path.StartsWith("\\\\") && GetUNCFromPatchDir(path) == path && path.Substring(2).Split('\\').Length < 2)
                return ConnectResult.InvalidUNCPath;
            if (Directory.Exists(path) || Directory.Exists(GetUNCFromPatchDir(path)))
                return ConnectResult.AlreadyExists;
            return ConnectResult.Error;
        }

        public static void Disconnect(string path)
        {
        }
    }

    /// <summary>
    /// CRC-32 (IEEE 802.3, reflected, polynomial 0xEDB88320) as a hash algorithm; the hash is the four bytes of the
    /// checksum, lowest first.
    /// </summary>
    public class CRC32 : HashAlgorithm
    {
        static readonly uint[] table = MakeTable();
        uint crc;

        public CRC32()
        {
            HashSizeValue = 32;
            Initialize();
        }

        static uint[] MakeTable()
        {
            uint[] result = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint value = i;
                for (int bit = 0; bit < 8; bit++)
                    value = (value & 1) != 0 ? 0xEDB88320 ^ (value >> 1) : value >> 1;
                result[i] = value;
            }
            return result;
        }

        public override void Initialize()
        {
            crc = 0xFFFFFFFF;
        }

        protected override void HashCore(byte[] array, int ibStart, int cbSize)
        {
            for (int i = ibStart; i < ibStart + cbSize; i++)
                crc = table[(crc ^ array[i]) & 0xFF] ^ (crc >> 8);
        }

        protected override byte[] HashFinal()
        {
            uint value = ~crc;
            return new[] { (byte)value, (byte)(value >> 8), (byte)(value >> 16), (byte)(value >> 24) };
        }
    }
}
