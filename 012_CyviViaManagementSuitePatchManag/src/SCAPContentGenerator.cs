/*
 * Builds patch-content items from template files and a SCAP source package, and saves each one
 * through SCAPUtil.SaveVulnerabilityXML. GenerateAndImportContent runs five steps in a fixed
 * order: scanner install, benchmark data package, compliance scan, score collection, then one
 * check item per rule node of the package. Each item starts as a deserialized template whose
 * [%...%] placeholders are replaced with values from the package, such as prefixes, file names,
 * profile ID and result suffixes. Its DependsOn list names an item made in an earlier step, so the
 * items chain back to the scanner install. Progress is reported through ProcessedEvent, and the
 * unzip folder is deleted at the end whatever happens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using CyviVia.ManagementSuite.PatchBiz.XML;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement
{
    /// <summary>
    /// Holds per-run state: the source package given at construction, the Group and Platforms the
    /// caller sets before running, and the check-results template loaded by LoadTemplates.
    /// </summary>
    public class SCAPContentGenerator
    {
        /// <summary>
        /// Placeholder tokens found in the template text and swapped by plain string replacement; a
        /// token absent from a template leaves that text unchanged.
        /// </summary>
        private const string REPALCEMENT_ID = "[%ID%]";
        private const string REPLACEMENT_TITLE = "[%TITLE%]";
        private const string REPLACEMENT_FILE = "[%FILE%]";
        private const string REPLACEMENT_GROUP = "[%GROUP%]";
        private const string REPLACEMENT_FOLDER = "[%FOLDER%]";
        private const string REPLACEMENT_PROFILEID = "[%PROFILEID%]";
        private const string REPLACEMENT_XCCDFSUFIX = "[%XCCDFSuffix%]";
        private const string REPLACEMENT_RLTSUFFIX = "[%RESULTS-SUFFIX%]";
        private const string REPLACEMENT_VULIDPREFIX = "[%VULIDPREFIX%]";

        /// <summary>
        /// Source package supplying prefixes, file names, rule nodes and the XML namespace used to
        /// query them; all five steps read from it.
        /// </summary>
        private ISCAPDataSourcePkg m_srcPkg;

        /// <summary>
        /// Replaces [%GROUP%] in the group of the per-rule check items; the other four steps use
        /// the package's SourcePrefix instead.
        /// </summary>
        public string Group { get; set; }
        /// <summary>
        /// Copied onto the patch of each per-rule check item. It is enumerated once per rule, so a
        /// null list throws, and the per-rule catch then counts every rule as failed.
        /// </summary>
        public List<string> Platforms { get; set; }
        /// <summary>
        /// Counts how often each CCE ident has been seen in this run, so that repeated idents get
        /// distinct IDs; cleared at the start of the per-rule step.
        /// </summary>
        public Dictionary<string, int> VulIDRefs { get; set; }
        /// <summary>
        /// Check-results template, deserialized once per run and then mutated in place and saved
        /// again for every rule.
        /// </summary>
        private VulnerabilityXML TmplVulXml { get; set; }
        private PatchXML TmplPatch { get; set; }
        /// <summary>
        /// Unchanged copies of the template's detect script and its description, so each rule
        /// starts from text that still holds its placeholders.
        /// </summary>
        private string TmplPatchDetectScript { get; set; }
        private string TmplPatchDetectScriptDesc { get; set; }

        #region Events
        /// <summary>
        /// ProcessedEvent carries a count, a success flag and a message for each item;
        /// ProcessCompleteEvent fires once, after a run ends without an exception.
        /// </summary>
        public event ProgressEventHandler ProcessedEvent;
        public event ProgressCompleteHandler ProcessCompleteEvent;
        #endregion

        public SCAPContentGenerator(ISCAPDataSourcePkg srcPkg)
        {
            m_srcPkg = srcPkg;
            VulIDRefs = new Dictionary<string, int>();
        }

        /// <summary>
        /// Loads a template and replaces [%GROUP%] in its single group with SourcePrefix. It
        /// returns null after logging and raising a failed progress event when the template cannot
        /// be deserialized or does not hold exactly one group; callers treat null as a failed step.
        /// </summary>
        private VulnerabilityXML DesirializeVulFromTmpl(string vulXmlTmpl)
        {
            VulnerabilityXML serVulXml = VulnerabilityXML.Deserialize(vulXmlTmpl);
            if (null == serVulXml)
            {
                SCAPLogger.AddLogEntry(string.Format("Load template({0}) failed", vulXmlTmpl));
                OnContentProcessed(0, false, string.Format(PatchResources.GetString("SCAPContent.TmplLoadFmtFailed"), vulXmlTmpl));
                return null;
            }

            if (1 != serVulXml.Groups.Count)
            {
                SCAPLogger.AddLogEntry("Group count in the template does not equal 1");
                OnContentProcessed(0, false, string.Format(PatchResources.GetString("SCAPContent.TmplGroupNotEuqalOne"), vulXmlTmpl));
                return null;
            }

            // The group is rebuilt as a new string and the list is cleared and refilled, so it
            // ends with exactly this one entry.
            string strGroup = serVulXml.Groups[0].ToString();
            strGroup = strGroup.Replace(REPLACEMENT_GROUP, m_srcPkg.SourcePrefix);
            serVulXml.Groups.Clear();
            serVulXml.Groups.Add(strGroup);

            return serVulXml;
        }

        /// <summary>
        /// Creates or updates the scanner install item, which has no dependency and is the root of
        /// the chain.
        /// </summary>
        private bool GenerateSCAPScannerInstallContent()
        {
            VulnerabilityXML serVulXml = DesirializeVulFromTmpl(SCAPUtil.TmplSCAPInstall);
            if (null == serVulXml)
            {
                return false;
            }

            //if vulID exists in database, it will be updated
            Vulnerability vul = Vulnerability.Find(SCAPUtil.VULID_SCANNER_INSTALL, serVulXml.Lang);
            if (null != vul)
            {
                VulnerabilityXML xmlVul = new VulnerabilityXML(vul);
                ArrayList groups = xmlVul.Groups;
                // Groups already on the stored item are carried over, skipping any that match the
                // template's group ignoring case, so a re-import keeps earlier group memberships
                // without duplicating the template's group.
                foreach (string strGrp in groups)
                {
                    if (!strGrp.Equals(serVulXml.Groups[0].ToString(), StringComparison.CurrentCultureIgnoreCase))
                    {
                        serVulXml.Groups.Add(strGrp);
                    }
                }
            }

            PatchXML patch = (serVulXml.AssociatedPatches[0] as PatchXML);
            if (null == patch)
            {
                return false;
            }
            // The template's download URL is overwritten with SCAT_DOWNLOAD_URL.
            patch.URL = SCAPUtil.SCAT_DOWNLOAD_URL;

            bool bSuccessful = SCAPUtil.SaveVulnerabilityXML(serVulXml);
            // The progress count is 0 for these single-item steps; only the per-rule step passes a
            // running count.
            OnContentProcessed(0, bSuccessful, String.Format(PatchResources.GetString("SCAPContent.ProcessingContentFmt"), serVulXml.Vul_ID));

            return bSuccessful;
        }

        /// <summary>
        /// Creates the benchmark data-package item, which depends on the scanner install, lists the
        /// package's source files and is named from the package's prefixes.
        /// </summary>
        private bool GenerateSCAPDataPackageContent()
        {
            VulnerabilityXML serVulXml = DesirializeVulFromTmpl(SCAPUtil.TmplSCAPDataSource);
            if (null == serVulXml)
            {
                return false;
            }

            serVulXml.PublishDate = System.DateTime.Now;
            serVulXml.Vul_ID = serVulXml.Vul_ID.Replace(REPLACEMENT_GROUP, m_srcPkg.VulIDPrefix);
            serVulXml.DependsOn.Clear();
            serVulXml.DependsOn.Add(SCAPUtil.VULID_SCANNER_INSTALL);

            if (0 >= serVulXml.AssociatedPatches.Count)
            {
                return false;
            }
            PatchXML patch = (serVulXml.AssociatedPatches[0] as PatchXML);
            if (null == patch)
            {
                return false;
            }
            patch.Name = patch.Name.Replace(REPLACEMENT_GROUP, m_srcPkg.SourcePrefix);
            patch.UniqueFilename = patch.UniqueFilename.Replace(REPLACEMENT_GROUP, m_srcPkg.SourcePrefix);

            if (0 >= patch.AssociatedFiles.Count)
            {
                return false;
            }
            // The template's first associated file serves only as a path pattern holding [%FILE%]
            // and [%FOLDER%]. For example, pattern X\[%FOLDER%]\[%FILE%] with SourcePrefix P and
            // SourceOvalFile o.xml gives X\P\o.xml.
            VA_FileXML tmpVAFile = (patch.AssociatedFiles[0] as VA_FileXML);
            if (null == tmpVAFile)
            {
                return false;
            }
            string strRepl = tmpVAFile.Path;
            patch.AssociatedFiles.Clear();

            // Each of the six optional source files is added only when its name is non-empty, so
            // the item lists from zero to six files, in this fixed order.
            if (!string.IsNullOrEmpty(m_srcPkg.SourceXCCDFFile))
            {
                patch.AssociatedFiles.Add(new VA_FileXML(){
                    CommandID = "c",
                    Path = strRepl.Replace(REPLACEMENT_FILE, m_srcPkg.SourceXCCDFFile).Replace(REPLACEMENT_FOLDER, m_srcPkg.SourcePrefix)
                });
            }
            if (!string.IsNullOrEmpty(m_srcPkg.SourceOvalFile))
            {
                patch.AssociatedFiles.Add(new VA_FileXML() 
                {
                    CommandID = "c",
                    Path = strRepl.Replace(REPLACEMENT_FILE, m_srcPkg.SourceOvalFile).Replace(REPLACEMENT_FOLDER, m_srcPkg.SourcePrefix)
                });
            }
            if (!string.IsNullOrEmpty(m_srcPkg.SourceCpeOvalFile))
            {
                patch.AssociatedFiles.Add(new VA_FileXML()
                {
                    CommandID = "c",
                    Path = strRepl.Replace(REPLACEMENT_FILE, m_srcPkg.SourceCpeOvalFile).Replace(REPLACEMENT_FOLDER, m_srcPkg.SourcePrefix)
                });
            }
            if (!string.IsNullOrEmpty(m_srcPkg.SourceCpeDictionaryFile))
            {
                patch.AssociatedFiles.Add(new VA_FileXML()
                {
                    CommandID = "c",
                    Path = strRepl.Replace(REPLACEMENT_FILE, m_srcPkg.SourceCpeDictionaryFile).Replace(REPLACEMENT_FOLDER, m_srcPkg.SourcePrefix)
                });
            }
            if (!string.IsNullOrEmpty(m_srcPkg.SourcePatchFile))
            {
                patch.AssociatedFiles.Add(new VA_FileXML()
                {
                    CommandID = "c",
                    Path = strRepl.Replace(REPLACEMENT_FILE, m_srcPkg.SourcePatchFile).Replace(REPLACEMENT_FOLDER, m_srcPkg.SourcePrefix)
                });
            }
            if (!string.IsNullOrEmpty(m_srcPkg.SourceOvalRemediationFile))
            {
                patch.AssociatedFiles.Add(new VA_FileXML()
                {
                    CommandID = "c",
                    Path = strRepl.Replace(REPLACEMENT_FILE, m_srcPkg.SourceOvalRemediationFile).Replace(REPLACEMENT_FOLDER, m_srcPkg.SourcePrefix)
                });
            }

            // The package files are copied into the patch folder before the item is saved.
            m_srcPkg.CopySourcePkgToPatchFolder();

            foreach (object obj in patch.Commands)
            {
                PatchCommand patchCmd = obj as PatchCommand;
                if (null == patchCmd)
                {
                    continue;
                }
                // Only the first UNZIPFILE command is edited, and within it only the first
                // destination argument, whose [%FOLDER%] becomes SourcePrefix, the same folder
                // used in the file paths above.
                if (patchCmd.Type.Equals("UNZIPFILE", StringComparison.OrdinalIgnoreCase))
                {
                    foreach (object arg in patchCmd.Arguments)
                    {
                        PatchCommandArg cmdArg = arg as PatchCommandArg;
                        if ((null != cmdArg) && 
                            (cmdArg.Name.Equals("destination", StringComparison.OrdinalIgnoreCase)))
                        {
                            cmdArg.ValueSerialized = cmdArg.ValueSerialized.Replace(REPLACEMENT_FOLDER, m_srcPkg.SourcePrefix);
                            break;
                        }
                    }

                    break;
                }
            }

            bool bSuccessful = SCAPUtil.SaveVulnerabilityXML(serVulXml);
            OnContentProcessed(0, bSuccessful, String.Format(PatchResources.GetString("SCAPContent.ProcessingContentFmt"), serVulXml.Vul_ID));

            return bSuccessful;
        }

        /// <summary>
        /// Creates the compliance-scan item. It depends on the data package by the ID built from
        /// VULID_FMT_DATAPACKAGE; for example, prefix P gives "Install P benchmark".
        /// </summary>
        private bool GenerateSCAPComplianceResultsContent()
        {
            VulnerabilityXML serVulXml = DesirializeVulFromTmpl(SCAPUtil.TmplSCAPComplianceResults);
            if (null == serVulXml)
            {
                return false;
            }

            serVulXml.PublishDate = System.DateTime.Now;
            serVulXml.Vul_ID = serVulXml.Vul_ID.Replace(REPLACEMENT_GROUP, m_srcPkg.VulIDPrefix);
            serVulXml.Title = serVulXml.Title.Replace(REPLACEMENT_GROUP, m_srcPkg.SourcePrefix);
            if (0 >= serVulXml.AssociatedPatches.Count)
            {
                return false;
            }
            serVulXml.DependsOn.Clear();
            serVulXml.DependsOn.Add(string.Format(SCAPUtil.VULID_FMT_DATAPACKAGE, m_srcPkg.VulIDPrefix));

            PatchXML patch = (serVulXml.AssociatedPatches[0] as PatchXML);
            if (null == patch)
            {
                return false;
            }
            patch.Name = patch.Name.Replace(REPLACEMENT_GROUP, m_srcPkg.SourcePrefix);
            patch.UniqueFilename = patch.UniqueFilename.Replace(REPLACEMENT_GROUP, m_srcPkg.SourcePrefix);
            string strDetScript = patch.Advanced.DetectScript;
            // [%GROUP%] and [%RESULTS-SUFFIX%] in the detect script are filled from SourcePrefix
            // and ResultFileSuffix.
            patch.Advanced.DetectScript = strDetScript.Replace(REPLACEMENT_GROUP, m_srcPkg.SourcePrefix)
                .Replace(REPLACEMENT_RLTSUFFIX, m_srcPkg.ResultFileSuffix);

            foreach (object obj in patch.Commands)
            {
                PatchCommand patchCmd = obj as PatchCommand;
                if (null == patchCmd)
                {
                    continue;
                }
                // Only the first Execute command is edited, and within it only the first ARGS
                // argument gets its [%FOLDER%] replaced.
                if (patchCmd.Type.Equals("Execute", StringComparison.OrdinalIgnoreCase))
                {
                    foreach (object arg in patchCmd.Arguments)
                    {
                        PatchCommandArg cmdArg = arg as PatchCommandArg;
                        if ((null != cmdArg) &&
                            (cmdArg.Name.Equals("ARGS", StringComparison.OrdinalIgnoreCase)))
                        {
                            cmdArg.ValueSerialized = cmdArg.ValueSerialized.Replace(REPLACEMENT_FOLDER, m_srcPkg.SourcePrefix);
                            break;
                        }
                    }

                    break;
                }
            }

            bool bSuccessful = SCAPUtil.SaveVulnerabilityXML(serVulXml);
            OnContentProcessed(0, bSuccessful, String.Format(PatchResources.GetString("SCAPContent.ProcessingContentFmt"), serVulXml.Vul_ID));

            return bSuccessful;
        }

        /// <summary>
        /// Creates the score-collection item. Its ID is built wholly from VULID_FMT_COLLECTSCORE,
        /// so prefix P gives "P-COLLECT-SCORE", and it depends on "Scan for P compliance".
        /// </summary>
        private bool GenerateSCAPCollectScoreContent()
        {
            VulnerabilityXML serVulXml = DesirializeVulFromTmpl(SCAPUtil.TmplSCAPCollectScore);
            if (null == serVulXml)
            {
                return false;
            }
            serVulXml.PublishDate = System.DateTime.Now;
            serVulXml.Vul_ID = string.Format(SCAPUtil.VULID_FMT_COLLECTSCORE, m_srcPkg.VulIDPrefix);
            serVulXml.Title = serVulXml.Title.Replace(REPLACEMENT_GROUP, m_srcPkg.SourcePrefix);
            serVulXml.Description = serVulXml.Description.Replace(REPLACEMENT_GROUP, m_srcPkg.SourcePrefix);
            serVulXml.DependsOn.Clear();
            serVulXml.DependsOn.Add(string.Format(SCAPUtil.VULID_FMT_COMPRESULTS, m_srcPkg.VulIDPrefix));

            if (0 >= serVulXml.AssociatedPatches.Count)
            {
                return false;
            }

            // Picks the first PatchXML entry whose name is not Dependency, ignoring case. When no
            // entry qualifies, patch keeps the last entry's cast, which may be a Dependency patch
            // or null.
            PatchXML patch = null;
            foreach (object obj in serVulXml.AssociatedPatches)
            {
                patch = (obj as PatchXML);
                if ((null != patch) && (!patch.Name.Equals("Dependency", StringComparison.OrdinalIgnoreCase)))
                {
                    break;
                }
            }
            if (null == patch)
            {
                return false;
            }

            patch.Name = patch.Name.Replace(REPLACEMENT_GROUP, m_srcPkg.SourcePrefix);
            string strDetScript = patch.Advanced.DetectScript;
            string profileID = m_srcPkg.GetScoreProfileID();
            // The step fails without saving when the package yields no score profile ID.
            if (string.IsNullOrEmpty(profileID)) return false;
            // Fills the XCCDF results suffix, the score profile ID and VulIDPrefix into the detect
            // script.
            strDetScript = strDetScript.Replace(REPLACEMENT_XCCDFSUFIX, m_srcPkg.XCCDFResults);
            strDetScript = strDetScript.Replace(REPLACEMENT_PROFILEID, profileID);
            strDetScript = strDetScript.Replace(REPLACEMENT_VULIDPREFIX, m_srcPkg.VulIDPrefix);
            patch.Advanced.DetectScript = strDetScript;
            CustomVariableXML tmpVar = patch.CustomVariables[0] as CustomVariableXML;
            if (null == tmpVar)
            {
                return false;
            }
            // The first custom variable's name receives VulIDPrefix.
            tmpVar.Name = tmpVar.Name.Replace(REPLACEMENT_VULIDPREFIX, m_srcPkg.VulIDPrefix);

            bool bSuccessful = SCAPUtil.SaveVulnerabilityXML(serVulXml);
            OnContentProcessed(0, bSuccessful, String.Format(PatchResources.GetString("SCAPContent.ProcessingContentFmt"), serVulXml.Vul_ID));

            return bSuccessful;
        }

        /// <summary>
        /// Creates one check item per rule node, after LoadTemplates has succeeded. Each rule runs
        /// inside its own try, so an exception only marks that rule as failed and the loop goes on.
        /// The method returns true once the loop ends, whatever the failure count, and its last
        /// event reports the processed, succeeded and failed counts.
        /// </summary>
        private bool GenerateSCAPGetResultContent()
        {
            VulIDRefs.Clear();

            SCAPLogger.AddLogEntry(string.Format("Loading SCAP content template: {0}", SCAPUtil.TmplSCAPCheckResults));
            if (!LoadTemplates())
            {
                OnContentProcessed(0, false, String.Format(PatchResources.GetString("SCAPContent.TmplLoadFmtFailed"), SCAPUtil.TmplSCAPCheckResults));
                return false;
            }

            int failedCount = 0;
            int succeedCount = 0;
            int processedCount = 0;
            foreach (XmlNode ruleNode in m_srcPkg.RuleNodes)
            {
                ++processedCount;

                string ruleID = ruleNode.Attributes["id"].Value;

                bool bSuccessful = false;
                try
                {
                    bSuccessful = ProcessSingleContent(ruleNode);
                }
                catch (Exception ex)
                {
                    bSuccessful = false;
                    SCAPLogger.AddLogEntry(ex.ToString());
                }
                if (!bSuccessful)
                {
                    failedCount++;
                    SCAPLogger.AddLogEntry(string.Format("Failed to process rule(id={0})", ruleID));
                }
                else
                {
                    succeedCount++;
                    SCAPLogger.AddLogEntry(string.Format("Succeeded in processing rule(id={0})", ruleID));
                }

                // The message uses TmplVulXml.Vul_ID, which is this rule's ID, or the previous
                // rule's when this one failed before its ID was set.
                OnContentProcessed(processedCount, bSuccessful, String.Format(PatchResources.GetString("SCAPContent.ProcessingContentFmt"), TmplVulXml.Vul_ID));
            }

            OnContentProcessed(processedCount, true, string.Format(PatchResources.GetString("SCAPContent.ProcessCompletedFmt"), processedCount, succeedCount, failedCount));
            return true;
        }

        /// <summary>
        /// Runs the five steps in dependency order. Their return values are not checked, so a step
        /// that returns false does not stop the later ones. An exception ends the run and skips
        /// ProcessCompleteEvent, while the finally block writes the log end and deletes the unzip
        /// folder in every case.
        /// </summary>
        public void GenerateAndImportContent()
        {
            try
            {
                GenerateSCAPScannerInstallContent();
                GenerateSCAPDataPackageContent();
                GenerateSCAPComplianceResultsContent();
                GenerateSCAPCollectScoreContent();
                GenerateSCAPGetResultContent();
            }
            catch (Exception ex)
            {
                SCAPLogger.AddLogEntry(ex.Message);
                return;
            }
            finally
            {
                SCAPLogger.WriteEndInfo();
                m_srcPkg.DeleteUnzipFolder();
            }

            OnProcessCompleted();
        }

        protected virtual void OnContentProcessed(int processedCount, bool bSuccessful, string progressMsg)
        {
            // Raises ProcessedEvent only when it has subscribers.
            if (null != ProcessedEvent)
            {
                ProcessedEvent(processedCount, bSuccessful, progressMsg);
            }
        }

        protected virtual void OnProcessCompleted()
        {
            if (null != ProcessCompleteEvent)
            {
                ProcessCompleteEvent();
            }
        }

        /// <summary>
        /// Loads the check-results template into the shared fields and requires exactly one
        /// associated patch, which must be a PatchXML. Exceptions are logged and turned into false.
        /// </summary>
        private bool LoadTemplates()
        {
            try
            {
                TmplVulXml = VulnerabilityXML.Deserialize(SCAPUtil.TmplSCAPCheckResults);
                if (null == TmplVulXml)
                {
                    SCAPLogger.AddLogEntry(string.Format("Failed to load template: {0}", SCAPUtil.TmplSCAPCheckResults));
                    return false;
                }

                if (1 != TmplVulXml.AssociatedPatches.Count)
                {
                    return false;
                }
                TmplPatch = TmplVulXml.AssociatedPatches[0] as PatchXML;
                if (null == TmplPatch)
                {
                    return false;
                }
                // The original texts are kept because ProcessSingleContent overwrites the patch's
                // copies for every rule.
                TmplPatchDetectScript = TmplPatch.Advanced.DetectScript;
                TmplPatchDetectScriptDesc = TmplPatch.Advanced.DetectScriptDescription;

                return true;
            }
            catch (Exception ex)
            {
                SCAPLogger.AddLogEntry(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Fills the shared template from one XCCDF rule element and saves it. The rule needs an id
        /// attribute and title and description children in the package namespace; if any is
        /// missing, the rule fails.
        /// </summary>
        private bool ProcessSingleContent(XmlNode ruleNode)
        {
            SCAPLogger.AddLogEntry("Generating new content");

            XmlElement ruleElem = ruleNode as XmlElement;
            if (null == ruleElem)
            {
                return false;
            }

            XmlAttribute ruleIDAttr = ruleElem.Attributes["id"];
            if (null == ruleIDAttr)
            {
                SCAPLogger.AddLogEntry("[id] attribute not found for this rule");
                return false;
            }
            string strRuleID = ruleIDAttr.Value;

            XmlNode titleNode = ruleElem.SelectSingleNode(m_srcPkg.XmlNamespace + ":title", m_srcPkg.XmlNamespaceMgr);
            if (null == titleNode)
            {
                SCAPLogger.AddLogEntry("[title] element not found for this rule");
                return false;
            }
            string strTitle = titleNode.InnerText;

            XmlNode descNode = ruleElem.SelectSingleNode(m_srcPkg.XmlNamespace + ":description", m_srcPkg.XmlNamespaceMgr);
            if (null == descNode)
            {
                SCAPLogger.AddLogEntry("[description] element not found for this rule");
                return false;
            }
            string strDesc = descNode.InnerText;

            string ident = string.Empty;
            string identKey;
            // With a CCE ident and VulIDPrefix P, ident C1 gives P-C1 the first time, P-C1_1 the
            // second and P-C1_2 the third. Without an ident, the ID is the hex hash of the rule
            // id, with no prefix.
            XmlNode identNode = ruleElem.SelectSingleNode(m_srcPkg.XmlNamespace + ":ident[@system=\"http://cce.mitre.org\"]", m_srcPkg.XmlNamespaceMgr);
            if (null == identNode)
            {
                identKey = SCAPUtil.GetStringHash(strRuleID);
            }
            else
            {
                ident = identNode.InnerText;
                identKey = ident;
                if (VulIDRefs.ContainsKey(ident))
                {
                    int refCounts = VulIDRefs[ident] + 1;
                    VulIDRefs[ident] = refCounts;
                    identKey = ident + "_" + refCounts;
                }
                else
                {
                    VulIDRefs.Add(ident, 0);
                }
                identKey = string.Format("{0}-{1}", m_srcPkg.VulIDPrefix, identKey);
            }

            // [%GROUP%] is replaced in place in the shared template, so after the first rule the
            // group no longer holds the token and later rules leave it as it is.
            string strGroup = TmplVulXml.Groups[0].ToString();
            TmplVulXml.Groups[0] = strGroup.Replace(REPLACEMENT_GROUP, this.Group);
            TmplVulXml.Title = strTitle;
            TmplVulXml.Description = strDesc;
            TmplVulXml.PublishDate = System.DateTime.Now;
            TmplVulXml.Vul_ID = identKey;
            TmplVulXml.DependsOn.Clear();
            TmplVulXml.DependsOn.Add(string.Format(SCAPUtil.VULID_FMT_COMPRESULTS, m_srcPkg.VulIDPrefix));

            TmplPatch.Name = string.Format("{0} Check", strRuleID);
            // Detect script and description are rebuilt from the saved originals each time, so
            // each rule gets its own rule ID and XCCDF results suffix.
            TmplPatch.Advanced.DetectScript = TmplPatchDetectScript.Replace(REPLACEMENT_TITLE, strRuleID)
                .Replace(REPLACEMENT_XCCDFSUFIX, m_srcPkg.XCCDFResults);
            TmplPatch.Advanced.DetectScriptDescription = TmplPatchDetectScriptDesc.Replace(REPALCEMENT_ID, strRuleID);

            // Platforms are cleared and copied again for each rule, so none are left over from the
            // previous rule.
            TmplPatch.AssociatedPlatforms.Clear();
            foreach (string strPlatform in this.Platforms)
            {
                TmplPatch.AssociatedPlatforms.Add(strPlatform);
            }

            SCAPLogger.AddLogEntry("Saving the generated content");
            if (!SCAPUtil.SaveVulnerabilityXML(TmplVulXml))
            {
                SCAPLogger.AddLogEntry("Failed to save content to database");
                return false;
            }
            SCAPLogger.AddLogEntry("Succeed in saving content to database");

            return true;
        }
    }
}
