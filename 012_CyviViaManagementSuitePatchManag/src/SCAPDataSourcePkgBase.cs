/*
 * Holds what both package formats share: extracting the zip into a per-package folder, deleting it
 * again, copying the original archive into the patch store, and choosing a scoring profile.
 * Derived classes supply SourcePrefix and must fill SrcXmlRoot, XmlNamespace and XmlNamespaceMgr
 * while parsing before GetScoreProfileID is called. Failures in file operations are logged through
 * SCAPLogger and not rethrown.
 */
using System;
using System.IO;
using System.Xml;
using System.IO.Compression;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement
{
    public abstract class SCAPDataSourcePkgBase
    {
        protected string m_zipFile;
        protected string m_unzipFolder;

        public SCAPDataSourcePkgBase(string zipFile)
        {
            m_zipFile = zipFile;
        }

        protected XmlElement SrcXmlRoot { get; set; }

        public string XmlNamespace { get; protected set; }

        public XmlNamespaceManager XmlNamespaceMgr { get; protected set; }

        /// <summary>
        /// The path is computed on first use and cached: it is the user's writable local folder
        /// combined with the zip's name without extension, so two packages with the same file name
        /// share one folder.
        /// </summary>
        public string UnzipFolder
        {
            get
            {
                if (string.IsNullOrEmpty(m_unzipFolder))
                {
                    string tmpFolder = CyviVia.ManagementSuite.WinConsole.Global.UserLocalComputerWriteableFolder;
                    string fileNameWithouExtension = Path.GetFileNameWithoutExtension(m_zipFile);
                    m_unzipFolder = Path.Combine(tmpFolder, fileNameWithouExtension);
                }
                return m_unzipFolder;
            }
        }

        public abstract string SourcePrefix { get; }

        /// <summary>
        /// Depends on SourcePrefix, so the derived class must have found its content file first.
        /// </summary>
        public string DestPkgFileName
        {
            get
            {
                return Path.Combine(SCAPUtil.PatchSavedPath, SourcePrefix + ".zip");
            }
        }

        public void DeleteUnzipFolder()
        {
            try
            {
                if (Directory.Exists(UnzipFolder))
                {
                    Directory.Delete(UnzipFolder, true);
                }
            }
            catch (Exception ex)
            {
                SCAPLogger.AddLogEntry(ex.ToString());
            }
        }

        /// <summary>
        /// Any earlier extraction is removed first so that stale files cannot be picked up when the
        /// folder is scanned, and so that ExtractToDirectory does not fail on files that already
        /// exist. Errors are logged with their message only and not rethrown, so callers find out
        /// only when the folder turns out to be empty or missing.
        /// </summary>
        protected void UnzipPkg()
        {
            try
            {
                DeleteUnzipFolder();
                Directory.CreateDirectory(UnzipFolder);
                ZipFile.ExtractToDirectory(m_zipFile, UnzipFolder);
                SCAPLogger.AddLogEntry("Unzipping completed successfully.");
            }
            catch (Exception ex)
            {
                SCAPLogger.AddLogEntry("Failed to unzip file: " + ex.Message);
            }
        }

        /// <summary>
        /// Uses the document and namespace manager stored during parsing. With one Profile its id
        /// is returned; with several, the first one carrying an "extends" attribute is returned;
        /// otherwise the result is null.
        /// </summary>
        public virtual string GetScoreProfileID()
        {
            XmlNodeList profileNodeList = SrcXmlRoot.SelectNodes(string.Format("//{0}:Profile[@id]", XmlNamespace), XmlNamespaceMgr);
            if (profileNodeList == null || profileNodeList.Count == 0)
            {
                return null;
            }
            if (profileNodeList.Count == 1)
            {
                return profileNodeList[0].Attributes["id"].Value;
            }
            else
            {
                foreach (XmlNode node in profileNodeList)
                {
                    XmlElement profileElem = node as XmlElement;
                    if (profileElem != null && profileElem.HasAttribute("extends"))
                    {
                        return profileElem.Attributes["id"].Value;
                    }
                }
            }
            return null;
        }

        public void CopySourcePkgToPatchFolder()
        {
            try
            {
                // Overwrites any earlier copy stored under the same prefix.
                File.Copy(m_zipFile, DestPkgFileName, true);
            }
            catch (Exception ex)
            {
                SCAPLogger.AddLogEntry(ex.ToString());
            }
        }
    }
}
