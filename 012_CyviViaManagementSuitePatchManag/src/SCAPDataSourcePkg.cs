/*
 * Validates a zipped SCAP content package that ships as separate files and exposes the paths and
 * names derived from it. IsValid drives the flow: the base class extracts the archive,
 * PreprocessDatasource sorts the extracted files by suffix into Content (full path) and Source
 * (file name) properties, IsRequiredFilesThere checks that the mandatory ones exist, and
 * GetRuleCount loads the XCCDF document. GetRuleCount also stores the root element, namespace
 * prefix and namespace manager in the base class, so IsValid must succeed before GetScoreProfileID
 * or RuleNodes are used. SourcePrefix and VulIDPrefix are computed from the XCCDF file name on
 * first read and then cached.
 */
using System;
using System.Text;
using System.IO;
using System.Xml;
using System.IO.Compression;
using System.Windows.Forms;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.PatchManagement
{
    public class SCAPDataSourcePkg : SCAPDataSourcePkgBase, ISCAPDataSourcePkg
    {
        private string m_SourcePrefix;
        private string m_vulIDPrefix;

        /// <summary>
        /// Strips the "-xccdf" suffix (6 characters) from the XCCDF file name, so it needs
        /// ContentSourceFile to be set by PreprocessDatasource first; for example "abc-xccdf.xml"
        /// gives "abc-xccdf" and then "abc".
        /// </summary>
        public override string SourcePrefix
        {
            get
            {
                if (string.IsNullOrEmpty(m_SourcePrefix))
                {
                    m_SourcePrefix = Path.GetFileNameWithoutExtension(ContentSourceFile); // abc-xccdf.xml
                    m_SourcePrefix = m_SourcePrefix.Substring(0, m_SourcePrefix.Length - 6); // abc
                }
                return m_SourcePrefix;
            }
        }

        public string XCCDFResults
        {
            get
            {
                return string.Format("-{0}-xccdf-results.xml", SourcePrefix);
            }
        }

        /// <summary>
        /// Builds a short upper-case prefix: MICROSOFT becomes MS and WINDOWS becomes WIN, the
        /// first word separated by space or hyphen is kept whole, later words longer than 3
        /// characters contribute only their first letter, and shorter ones are kept whole. For
        /// example "Windows-7-Security-Baseline" becomes "WIN-7-SECURITY-BASELINE", which splits
        /// into WIN, 7, SECURITY and BASELINE and gives "WIN7SB". The result is cut to 30
        /// characters and cached.
        /// </summary>
        public string VulIDPrefix
        {
            get
            {
                if (string.IsNullOrEmpty(m_vulIDPrefix))
                {
                    m_vulIDPrefix = SourcePrefix.ToUpper().Replace("MICROSOFT", "MS").Replace("WINDOWS", "WIN");
                    // split by ' ' and '-'
                    string[] keywords = m_vulIDPrefix.Split(new char[] { ' ', '-' });
                    m_vulIDPrefix = keywords[0];
                    for (int i = 1; i < keywords.Length; i++)
                    {
                        if (keywords[i].Length > 3)
                        {
                            m_vulIDPrefix += keywords[i][0].ToString();
                        }
                        else
                        {
                            m_vulIDPrefix += keywords[i];
                        }
                    }
                    if (m_vulIDPrefix.Length > 30)
                    {
                        m_vulIDPrefix = m_vulIDPrefix.Substring(0, 30); 
                    }
                }
                return m_vulIDPrefix;
            }
        }

        public string ContentSourceFile { get; private set; }

        public string SourceXCCDFFile { get; private set; }

        public string ContentPatchFile { get; private set; }

        public string SourcePatchFile { get; private set; }

        public string ContentOvalFile { get; private set; }

        public string SourceOvalFile { get; private set; }

        public string ContentCpeOvalFile { get; private set; }

        public string SourceCpeOvalFile { get; private set; }

        public string ContentCpeDictionaryFile { get; private set; }

        public string SourceCpeDictionaryFile { get; private set; }

        public string ContentOvalRemediationFile { get; private set; }

        public string SourceOvalRemediationFile { get; private set; }

        public XmlNodeList RuleNodes { get; private set; }

        public string ResultFileSuffix
        {
            get
            {
                return "-xccdf-results.xml";
            }
        }

        public SCAPDataSourcePkg(string zipFile)
            : base(zipFile)
        {
            m_zipFile = zipFile;
        }

        /// <summary>
        /// The order is fixed: extract, classify files, check required files, then parse rules. Any
        /// exception is logged in full, and the caller only receives a generic message.
        /// </summary>
        public bool IsValid(out string errMsg)
        {
            errMsg = string.Empty;
            try
            {
                UnzipPkg();
                PreprocessDatasource();
                bool valid = IsRequiredFilesThere(out errMsg);
                if (!valid)
                {
                    return valid;
                }
                if (GetRuleCount() == 0)
                {
                    errMsg = PatchResources.GetString("SCAPContent.InvalidSourcePkg");
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                SCAPLogger.AddLogEntry(ex.ToString());
                errMsg = PatchResources.GetString("SCAPContent.CommonError");
                return false;
            }
        }

        /// <summary>
        /// Only the top level of the unzip folder is scanned. If several files share a suffix, the
        /// last one returned wins. "-cpe-oval.xml" is tested before "-oval.xml" because a CPE OVAL
        /// file name also ends with "-oval.xml" and would otherwise be taken as the main OVAL file.
        /// </summary>
        private void PreprocessDatasource()
        {
            string[] files = Directory.GetFiles(UnzipFolder);
            foreach (string file in files)
            {
                if (file.EndsWith("-xccdf.xml", StringComparison.OrdinalIgnoreCase))
                {
                    ContentSourceFile = file;
                    SourceXCCDFFile = Path.GetFileName(file);
                }
                else if (file.EndsWith("-patches.xml", StringComparison.OrdinalIgnoreCase))
                {
                    ContentPatchFile = file;
                    SourcePatchFile = Path.GetFileName(file);
                }
                else if (file.EndsWith("-cpe-oval.xml", StringComparison.OrdinalIgnoreCase))
                {
                    ContentCpeOvalFile = file;
                    SourceCpeOvalFile = Path.GetFileName(file);
                }
                else if (file.EndsWith("-cpe-dictionary.xml", StringComparison.OrdinalIgnoreCase))
                {
                    ContentCpeDictionaryFile = file;
                    SourceCpeDictionaryFile = Path.GetFileName(file);
                }
                else if (file.EndsWith("-oval-Remediation.xml", StringComparison.OrdinalIgnoreCase))
                {
                    ContentOvalRemediationFile = file;
                    SourceOvalRemediationFile = Path.GetFileName(file);
                }
                else if (file.EndsWith("-oval.xml", StringComparison.OrdinalIgnoreCase))
                {
                    ContentOvalFile = file;
                    SourceOvalFile = Path.GetFileName(file);
                }
            }
        }

        /// <summary>
        /// Reports only the first missing file. The patches and remediation files are optional and
        /// are not checked here.
        /// </summary>
        private bool IsRequiredFilesThere(out string errMsg)
        {
            errMsg = string.Empty;
            if ( string.IsNullOrEmpty(ContentSourceFile))
            {
                errMsg = string.Format(PatchResources.GetString("SCAPContent.NotFindFileFmt"), "-xccdf");
                return false;
            }
            if (string.IsNullOrEmpty(SourceOvalFile))
            {
                errMsg = string.Format(PatchResources.GetString("SCAPContent.NotFindFileFmt"), "-oval");
                return false;
            }
            if (string.IsNullOrEmpty(SourceCpeOvalFile))
            {
                errMsg = string.Format(PatchResources.GetString("SCAPContent.NotFindFileFmt"), "-cpe-oval");
                return false;
            }
            if (string.IsNullOrEmpty(SourceCpeDictionaryFile))
            {
                errMsg = string.Format(PatchResources.GetString("SCAPContent.NotFindFileFmt"), "-cpe-dictionary");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Binds the prefix "cns" to the root element's own namespace, because XPath cannot match
        /// elements in a default namespace without a prefix. It first looks for rules that carry a
        /// CCE ident. Only when none are found does it fall back to every Rule that has an id, so
        /// RuleNodes holds whichever set matched.
        /// </summary>
        private int GetRuleCount()
        {
            XmlNamespace = "cns";
            XmlDocument document = new XmlDocument();
            // Clearing the resolver stops the loader from fetching external DTDs or entities
            // referenced by the document.
            document.XmlResolver = null;
            document.Load(ContentSourceFile);
            SrcXmlRoot = document.DocumentElement;
            XmlNamespaceMgr = new XmlNamespaceManager(document.NameTable);
            XmlNamespaceMgr.AddNamespace(XmlNamespace, SrcXmlRoot.NamespaceURI);
            RuleNodes = SrcXmlRoot.SelectNodes(string.Format("//{0}:Rule[./{0}:ident[@system=\"http://cce.mitre.org\"]]",
                XmlNamespace), XmlNamespaceMgr);
            if (RuleNodes == null || RuleNodes.Count == 0)
            {
                RuleNodes = SrcXmlRoot.SelectNodes(string.Format("//{0}:Rule[@id]", XmlNamespace), XmlNamespaceMgr);
            }
            return RuleNodes.Count;
        }

        /// <summary>
        /// The initial values are overwritten once the FileInfo is read. The file's length in bytes
        /// is cast to int.
        /// </summary>
        public void GetFileInfomation(string file, out int size, out DateTime createDate)
        {
            size = 0;
            createDate = DateTime.Now;
            FileInfo fileInfo = new FileInfo(file);
            size = (int)fileInfo.Length;
            createDate = fileInfo.CreationTime;
        }
    }
}
