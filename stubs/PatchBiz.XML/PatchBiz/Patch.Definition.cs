// Stand-in for the patch business layer's patch (rule): this part holds what the definition XML carries for a rule
// (file, hashes, commands, detection files and keys, uninstall information, products, platforms, package options) and
// keeps it in the Patch row's PatchData column as the rule's XML (the same <Patch> element the definition XML has).
// The rest of Patch (row, state, install status, downloads) stands in stubs/PatchBiz.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz.XML;

namespace CyviVia.ManagementSuite.PatchBiz
{
    public partial class Patch
    {
        public string Name = "";
        public string URL = "";
        public string UniqueFilename = "";
        /// <summary>
        /// Base64 MD5 of the patch file.
        /// </summary>
        public string Hash = "";
        public string Sha1 = "";
        public string Sha256 = "";
        public long Size;
        public RebootEnum Reboot;
        public CanRunSilentEnum CanRunSilent;
        public DownloadEnum Download;
        /// <summary>
        /// 0: repair with the patch file, 1: repair by commands alone, 2: detection only.
        /// </summary>
        public int repairModeIndex;
        public string Comments = "";
        public ScriptXML Advanced = new ScriptXML();
        public ArrayList Commands = new ArrayList();
        public PatchUninstallXML UninstallInfo = new PatchUninstallXML();
        public ArrayList AssociatedFileXMLs = new ArrayList();
        public ArrayList AssociatedRegistryKeyXMLs = new ArrayList();
        public ArrayList AssociatedProductIDs = new ArrayList();
        public ArrayList AssociatedPlatformPrefixes = new ArrayList();
        public ArrayList CustomVariables = new ArrayList();
        public SupercededByXML SupercededBy = new SupercededByXML();
        /// <summary>
        /// The definition the rule belongs to.
        /// </summary>
        public VulnerabilityXML AssociatedVulnerabilityXML;

        // A software distribution package's rule.
        public string CommandLine = "";
        public List<NameValuePairXML> AdditionalConfig = new List<NameValuePairXML>();
        public List<AdditionalFile> AdditionalFiles = new List<AdditionalFile>();
        public string PrereqPackageFileString;
        public string PrereqCommandLine = "";
        public string QueryFilter;
        public List<string> PreInstall = new List<string>();
        public List<string> Processes = new List<string>();

        public bool CanRepair
        {
            get { return repairModeIndex != 2; }
        }

        public bool CanRepairWithoutPatch
        {
            get { return repairModeIndex == 1; }
        }

        public void AddCommand(PatchCommand command)
        {
            if (Commands == null)
                Commands = new ArrayList();
            Commands.Add(command);
        }

        public void AddUninstallCommand(PatchCommand command)
        {
            if (UninstallInfo.Commands == null)
                UninstallInfo.Commands = new ArrayList();
            UninstallInfo.Commands.Add(command);
        }

        /// <summary>
        /// The commands as the UTF-8 XML the definition writes them in (&lt;Commands&gt;&lt;Command Type=".."&gt;...).
        /// </summary>
        public static byte[] GetCommandsAsBytes(ArrayList commands)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(PatchCommand[]), new XmlRootAttribute("Commands"));
            PatchCommand[] list = commands == null ? new PatchCommand[0] : (PatchCommand[])commands.ToArray(typeof(PatchCommand));
            using (MemoryStream stream = new MemoryStream())
            {
                serializer.Serialize(stream, list);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// The rule's content as UTF-8 XML (a &lt;Patch&gt; element).
        /// </summary>
        public byte[] GetBlobDataAsBytes()
        {
            return Encoding.UTF8.GetBytes(new PatchXML(this).Serialize());
        }

        /// <summary>
        /// Takes the content from the row's PatchData column, when it has one.
        /// </summary>
        public void GetBlobDataFromRow(DataRow row)
        {
            if (row == null || !row.Table.Columns.Contains("PatchData") || row["PatchData"] == DBNull.Value)
                return;
            object data = row["PatchData"];
            string xml = data is byte[] ? Encoding.UTF8.GetString((byte[])data) : Convert.ToString(data);
            if (!string.IsNullOrEmpty(xml))
                TakeContentOf(PatchXML.DeserializeRule(xml)._patch);
        }

        /// <summary>
        /// Loads the content from this patch's row.
        /// </summary>
        public void GetBlobData()
        {
            GetBlobDataFromRow(DBCache.db.ExecuteRowP("select PatchData from Patch where Patch_Idn = ?", ID));
        }

        /// <summary>
        /// Writes the content into this patch's row, and whether it carries custom variables (HasCustomVariables, by which
        /// the custom variables editor finds the definitions); false when it has none.
        /// </summary>
        public bool SaveBlobData()
        {
            return DBCache.db.ExecuteNonQueryP("update Patch set PatchData = ?, HasCustomVariables = ? where Patch_Idn = ?", GetBlobDataAsBytes(), CustomVariables.Count > 0, ID) > 0;
        }

        /// <summary>
        /// Drops the detection files and keys (of the rule and of its removal) and saves.
        /// </summary>
        public bool RemoveAssociatedRegKeysAndFilesFromDatabase()
        {
            AssociatedFileXMLs = new ArrayList();
            AssociatedRegistryKeyXMLs = new ArrayList();
            UninstallInfo.AssociatedFiles = new ArrayList();
            UninstallInfo.AssociatedRegistryKeys = new ArrayList();
            return SaveBlobData();
        }

        /// <summary>
        /// Takes a deep copy of another patch's definition content (through its XML), so that the two share no lists.
        /// </summary>
        public void CopyContentFrom(Patch other)
        {
            VulnerabilityXML vulnerability = other.AssociatedVulnerabilityXML;
            TakeContentOf(PatchXML.DeserializeRule(new PatchXML(other).Serialize())._patch);
            AssociatedVulnerabilityXML = vulnerability;
        }

        /// <summary>
        /// Takes the definition content of another patch (the rule part, not its row or state).
        /// </summary>
        internal void TakeContentOf(Patch other)
        {
            Name = other.Name;
            URL = other.URL;
            UniqueFilename = other.UniqueFilename;
            Hash = other.Hash;
            Sha1 = other.Sha1;
            Sha256 = other.Sha256;
            Size = other.Size;
            Reboot = other.Reboot;
            CanRunSilent = other.CanRunSilent;
            Download = other.Download;
            repairModeIndex = other.repairModeIndex;
            Comments = other.Comments;
            Advanced = other.Advanced;
            Commands = other.Commands;
            UninstallInfo = other.UninstallInfo;
            AssociatedFileXMLs = other.AssociatedFileXMLs;
            AssociatedRegistryKeyXMLs = other.AssociatedRegistryKeyXMLs;
            AssociatedProductIDs = other.AssociatedProductIDs;
            AssociatedPlatformPrefixes = other.AssociatedPlatformPrefixes;
            CustomVariables = other.CustomVariables;
            SupercededBy = other.SupercededBy;
            CommandLine = other.CommandLine;
            AdditionalConfig = other.AdditionalConfig;
            AdditionalFiles = other.AdditionalFiles;
            PrereqPackageFileString = other.PrereqPackageFileString;
            PrereqCommandLine = other.PrereqCommandLine;
            QueryFilter = other.QueryFilter;
            PreInstall = other.PreInstall;
            Processes = other.Processes;
        }
    }
}
