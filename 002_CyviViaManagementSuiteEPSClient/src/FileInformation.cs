using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace CyviVia.ManagementSuite.EPS.Client
{
    /// <summary>
    /// What the file itself tells of a program: version resource, icon, size and signer.
    /// </summary>
    public class FileInformation
    {
        private readonly string path;

        public FileInformation(string path)
        {
            this.path = path;
        }

        public string FileName => Path.GetFileName(path);

        /// <summary>
        /// Each value is null when the file has no version resource or cannot be read.
        /// </summary>
        public void GetFileVersionInfo(out string description, out string version, out string company)
        {
            description = version = company = null;
            try
            {
                FileVersionInfo info = FileVersionInfo.GetVersionInfo(path);
                description = info.FileDescription;
                version = info.FileVersion;
                company = info.CompanyName;
            }
            catch (Exception e) when (e is IOException || e is ArgumentException)
            {
                // No version information.
            }
        }

        /// <summary>
        /// Null when the file gives no icon.
        /// </summary>
        public Bitmap GetIconBitmap()
        {
            try
            {
                return Icon.ExtractAssociatedIcon(path)?.ToBitmap();
            }
            catch (Exception)
            {
                // Any file the platform cannot take an icon from.
                return null;
            }
        }

        public long GetFileSize()
        {
            try
            {
                return new FileInfo(path).Length;
            }
            catch (Exception e) when (e is IOException || e is ArgumentException || e is UnauthorizedAccessException)
            {
                return 0;
            }
        }

        /// <summary>
        /// The common name of the certificate the file is signed with; null for an unsigned file.
        /// </summary>
        public string GetSignerName()
        {
            try
            {
                return new X509Certificate2(X509Certificate.CreateFromSignedFile(path)).GetNameInfo(X509NameType.SimpleName, false);
            }
            catch (Exception)
            {
                // Unsigned, unreadable, or not a signed file format.
                return null;
            }
        }
    }
}
