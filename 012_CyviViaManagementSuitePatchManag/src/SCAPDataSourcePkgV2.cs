/*
 * Validates a zipped SCAP 1.2 package in which all content sits in a single data-stream collection
 * file rather than in separately named files. IsValid extracts the archive, scans each file to
 * find a data-stream-collection root in the SCAP 1.2 source namespace, records the first match as
 * the content file, and then counts XCCDF 1.2 rules in it. The separate OVAL, CPE and patch file
 * names needed by the shared interface return empty strings because this format has no separate
 * files. SourcePrefix, VulIDPrefix and the result-file names all derive from the name of the
 * data-stream file.
 */
using System;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.PatchManagement
{
    public class SCAPDataSourcePkgV2 : SCAPDataSourcePkgBase, ISCAPDataSourcePkg
    {
        private string m_sourcePrefix;
        private string m_vulIDPrefix;

        public SCAPDataSourcePkgV2(string sourceFile)
            : base(sourceFile)
        {
        }

        public XmlNodeList RuleNodes
        {
            get;
            private set;
        }

        private string ContentSourceFile
        {
            get;
            set;
        }

        public string SourceCpeDictionaryFile
        {
            get
            {
                return string.Empty;
            }
        }

        public string SourceCpeOvalFile
        {
            get
            {
                return string.Empty;
            }
        }

        public string SourceOvalFile
        {
            get
            {
                return string.Empty;
            }
        }

        public string SourceOvalRemediationFile
        {
            get
            {
                return string.Empty;
            }
        }

        public string SourcePatchFile
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Drops only the extension; for example "abc.xml" gives "abc". Requires SourceXCCDFFile to
        /// be set by IsV2SCAPFile first.
        /// </summary>
        public override string SourcePrefix
        {
            get
            {
                if (string.IsNullOrEmpty(m_sourcePrefix))
                {
                    m_sourcePrefix = Path.GetFileNameWithoutExtension(SourceXCCDFFile);
                }
                return m_sourcePrefix;
            }
        }

        public string SourceXCCDFFile
        {
            get;
            private set;
        }

        /// <summary>
        /// Uses the same abbreviation rules as the package format with separate files, applied to
        /// the data-stream file name: MICROSOFT and WINDOWS are shortened, later words longer than
        /// 3 characters keep only their first letter, and the result is capped at 30 characters.
        /// </summary>
        public string VulIDPrefix
        {
            get
            {
                if (string.IsNullOrEmpty(m_vulIDPrefix))
                {
                    m_vulIDPrefix = SourcePrefix.ToUpper().Replace("MICROSOFT", "MS").Replace("WINDOWS", "WIN");
                    string[] keywords = m_vulIDPrefix.Split(new char[] { ' ', '-' });   // split by ' ' and '-'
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

        public string XCCDFResults
        {
            get
            {
                return string.Format("-{0}-results.xml", SourcePrefix);
            }
        }

        public string ResultFileSuffix
        {
            get
            {
                return "-results.xml";
            }
        }

        /// <summary>
        /// On an exception only the message is logged, and errMsg stays null.
        /// </summary>
        public bool IsValid(out string errMsg)
        {
            errMsg = null;
            try
            {
                UnzipPkg();
                if (!CheckSCAPV2File(out errMsg))
                {
                    return false;
                }
                if (GetRuleCount() == 0)
                {
                    errMsg = PatchResources.GetString("SCAPContent.InvalidSourcePkg");
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                SCAPLogger.AddLogEntry(e.Message);
                return false;
            }
        }

        /// <summary>
        /// Every file in the unzip folder is tried. A file that fails to load as XML throws inside
        /// IsV2SCAPFile and is skipped by the empty catch, so stray non-XML files do not stop the
        /// scan.
        /// </summary>
        private bool CheckSCAPV2File(out string errMsg)
        {
            errMsg = null;
            int numberOfContentFileFound = 0;
            string[] files = Directory.GetFiles(UnzipFolder);
            foreach (string file in files)
            {
                try
                {
                    if (IsV2SCAPFile(file))
                    {
                        numberOfContentFileFound++;
                    }
                }
                catch { }
            }
            if (numberOfContentFileFound > 1)
            {
                errMsg = PatchResources.GetString("SCAPContent.MultiValidContents");
                return true;
            }
            else if (numberOfContentFileFound == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The root element here is the data-stream collection, not an XCCDF Benchmark, so the
        /// prefix is bound to the fixed XCCDF 1.2 namespace instead of the root's namespace, and
        /// the descendant search finds rules nested inside any component.
        /// </summary>
        private int GetRuleCount()
        {
            XmlNamespace = "xccdf";
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(ContentSourceFile);
            SrcXmlRoot = document.DocumentElement;
            XmlNamespaceMgr = new XmlNamespaceManager(document.NameTable);
            XmlNamespaceMgr.AddNamespace(XmlNamespace, "http://checklists.nist.gov/xccdf/1.2");
            RuleNodes = SrcXmlRoot.SelectNodes(string.Format("//{0}:Rule[@id]", XmlNamespace), XmlNamespaceMgr);
            return RuleNodes.Count;
        }

        /// <summary>
        /// Both the local name and the namespace must match, compared without regard to case. Only
        /// the first matching file is recorded as the content source, because later matches find
        /// SourceXCCDFFile already set.
        /// </summary>
        private bool IsV2SCAPFile(string file)
        {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(file);
            bool isV2File = document.DocumentElement.LocalName.Equals("data-stream-collection", StringComparison.OrdinalIgnoreCase)
                && document.DocumentElement.NamespaceURI.Equals("http://scap.nist.gov/schema/scap/source/1.2", StringComparison.OrdinalIgnoreCase);
            if (isV2File && string.IsNullOrEmpty(SourceXCCDFFile))
            {
                ContentSourceFile = file;
                SourceXCCDFFile = Path.GetFileName(file);
            }
            return isV2File;
        }
    }
}
