// Stand-in for the patch business layer's antivirus definition bases: the folders under ldlogon that hold each kind of
// antivirus definition files the agents update from, their pilot copies (tried on pilot devices first) and their
// backups, and the console control that shows them.
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.PatchBiz.XML
{
    /// <summary>
    /// One kind of antivirus definition files: its folder under ldlogon (Folder), the pilot folder (Folder + "Pilot")
    /// and the backups (Folder + "Backup", one subfolder a backup, named by its date). This base names every kind:
    /// clearing its download flag clears all of them.
    /// </summary>
    public class AVDefBases
    {
        const string Application = "AVDefBases";
        static readonly string[] Kinds = { "avdefs", "avdefs_pre97", "avdefs_sdk", "avdefs_mac_kes8", "avdefs_mac_kes10" };

        /// <summary>
        /// The kind's folder name under ldlogon (null for all kinds).
        /// </summary>
        public virtual string Folder
        {
            get { return null; }
        }

        public string BasesPath
        {
            get { return Path.Combine(GlobalBiz.LDLogon, Folder); }
        }

        public string PilotPath
        {
            get { return Path.Combine(GlobalBiz.LDLogon, Folder + "Pilot"); }
        }

        public string BackupPath
        {
            get { return Path.Combine(GlobalBiz.LDLogon, Folder + "Backup"); }
        }

        static string Get(string key, string otherwise)
        {
            try
            {
                return new KeyValue.KeyValue().GetStringValue2(DBCache.idb, Application, key);
            }
            catch (KeyValue.KeyValueException)
            {
                return otherwise;
            }
        }

        static void Set(string key, string value)
        {
            new KeyValue.KeyValue().SetStringValue2(DBCache.idb, Application, key, value);
        }

        /// <summary>
        /// Whether the next definitions download fetches this kind.
        /// </summary>
        public bool SetToDownloadBases
        {
            get { return Folder != null && Get(Folder + ".Download", "False") == "True"; }
            set
            {
                foreach (string kind in Folder == null ? Kinds : new[] { Folder })
                    Set(kind + ".Download", value.ToString());
            }
        }

        /// <summary>
        /// When the pilot of the current pilot definitions began (MinValue: none).
        /// </summary>
        public DateTime AVStartTime
        {
            get
            {
                DateTime time;
                return DateTime.TryParse(Get(Folder + ".PilotStart", ""), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out time) ? time : DateTime.MinValue;
            }
            set { Set(Folder + ".PilotStart", value.ToString("o", CultureInfo.InvariantCulture)); }
        }

        public bool PilotDataExists
        {
            get { return Directory.Exists(PilotPath) && Directory.EnumerateFileSystemEntries(PilotPath).Any(); }
        }

        public void RemovePilotData()
        {
            if (Directory.Exists(PilotPath))
                Directory.Delete(PilotPath, true);
            AVStartTime = DateTime.MinValue;
        }

        /// <summary>
        /// Moves the pilot definitions into the bases (keeping the replaced ones as a backup when asked).
        /// </summary>
        public void CopyPilotToBases(bool backupPrevious)
        {
            if (!PilotDataExists)
                return;
            if (backupPrevious && Directory.Exists(BasesPath))
                CopyFolder(BasesPath, Path.Combine(BackupPath, DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture)));
            CopyFolder(PilotPath, BasesPath);
            RemovePilotData();
        }

        static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
            foreach (string folder in Directory.GetDirectories(from))
                CopyFolder(folder, Path.Combine(to, Path.GetFileName(folder)));
        }

        /// <summary>
        /// The backup folders, newest first.
        /// </summary>
        public ArrayList GetAVBackups()
        {
            ArrayList backups = new ArrayList();
            if (Directory.Exists(BackupPath))
                backups.AddRange(Directory.GetDirectories(BackupPath).OrderByDescending(d => Path.GetFileName(d), StringComparer.Ordinal).ToArray());
            return backups;
        }

        /// <summary>
        /// Deletes the backups beyond the newest ones to keep.
        /// </summary>
        public void RemoveExtraBackups(ArrayList backups, int numberToKeep)
        {
            for (int i = Math.Max(0, numberToKeep); i < backups.Count; i++)
                if (Directory.Exists((string)backups[i]))
                    Directory.Delete((string)backups[i], true);
        }

        /// <summary>
        /// The newest definition file's date in a folder, or MinValue when it holds none.
        /// </summary>
        public static DateTime NewestFileDate(string folder)
        {
            if (!Directory.Exists(folder))
                return DateTime.MinValue;
            return Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Select(File.GetLastWriteTime).DefaultIfEmpty(DateTime.MinValue).Max();
        }
    }

    public class AVDefWinBases : AVDefBases
    {
        public override string Folder { get { return "avdefs"; } }
    }

    public class AVDefWinPre97Bases : AVDefBases
    {
        public override string Folder { get { return "avdefs_pre97"; } }
    }

    public class AVDefWinSDKBases : AVDefBases
    {
        public override string Folder { get { return "avdefs_sdk"; } }
    }

    public class AVDefMacKES8Bases : AVDefBases
    {
        public override string Folder { get { return "avdefs_mac_kes8"; } }
    }

    public class AVDefMacKES10Bases : AVDefBases
    {
        public override string Folder { get { return "avdefs_mac_kes10"; } }
    }

    /// <summary>
    /// The pilot copy of a kind (its pilot folder as the bases).
    /// </summary>
    public class AVDefWinPilotBases : AVDefWinBases
    {
        public override string Folder { get { return base.Folder + "Pilot"; } }
    }

    public class AVDefWinPre97PilotBases : AVDefWinPre97Bases
    {
        public override string Folder { get { return base.Folder + "Pilot"; } }
    }

    public class AVDefMacKES8PilotBases : AVDefMacKES8Bases
    {
        public override string Folder { get { return base.Folder + "Pilot"; } }
    }

    public class AVDefMacKES10PilotBases : AVDefMacKES10Bases
    {
        public override string Folder { get { return base.Folder + "Pilot"; } }
    }

    /// <summary>
    /// Shows one kind of definition bases: the date of its definitions, of its pilot definitions, its backups, and
    /// whether to alert when they are out of date.
    /// </summary>
    public class BasesInfo : UserControl
    {
        public delegate void SomethingChangedDelegate();

        public event SomethingChangedDelegate SomethingChangedEvent;

        readonly Label labelBases = new Label();
        readonly Label labelPilot = new Label();
        readonly ListBox listBackups = new ListBox();
        readonly CheckBox checkBoxAlert = new CheckBox();
        AVDefBases _bases;
        AVDefBases _pilotBases;

        public BasesInfo()
        {
            labelBases.SetBounds(4, 4, 360, 18);
            labelPilot.SetBounds(4, 24, 360, 18);
            listBackups.SetBounds(4, 46, 360, 60);
            checkBoxAlert.SetBounds(4, 110, 360, 20);
            checkBoxAlert.Text = PatchResources.GetString("AVBases.AlertIfOutOfDate");
            checkBoxAlert.CheckedChanged += delegate { if (SomethingChangedEvent != null) SomethingChangedEvent(); };
            Controls.AddRange(new Control[] { labelBases, labelPilot, listBackups, checkBoxAlert });
            Size = new Size(370, 134);
        }

        public bool AlertIfDefsOutOfDate
        {
            get { return checkBoxAlert.Checked; }
            set { checkBoxAlert.Checked = value; }
        }

        public void LoadSettings(AVDefBases bases, AVDefBases pilotBases, bool backupPrevious, bool pilotOnly, bool alertIfDefsOutOfDate)
        {
            _bases = bases;
            _pilotBases = pilotBases;
            AlertIfDefsOutOfDate = alertIfDefsOutOfDate;
            LoadPatternfileInfo(backupPrevious);
            UpdatePilotControls(pilotOnly);
        }

        /// <summary>
        /// Shows the dates of the definitions and the backups as they are on disk.
        /// </summary>
        public void LoadPatternfileInfo(bool showBackups)
        {
            if (_bases == null)
                return;
            labelBases.Text = DateText(AVDefBases.NewestFileDate(_bases.BasesPath));
            labelPilot.Text = _pilotBases == null ? "" : DateText(AVDefBases.NewestFileDate(_pilotBases.BasesPath));
            listBackups.Items.Clear();
            foreach (string backup in _bases.GetAVBackups())
                listBackups.Items.Add(Path.GetFileName(backup));
            UpdateBackupControls(showBackups);
        }

        static string DateText(DateTime date)
        {
            return date == DateTime.MinValue ? PatchResources.GetString("AVBases.None") : date.ToString(CultureInfo.CurrentCulture);
        }

        public void UpdateBackupControls(bool enable)
        {
            listBackups.Enabled = enable;
        }

        public void UpdatePilotControls(bool enable)
        {
            labelPilot.Enabled = enable;
        }

        public void ClearpilotInfo()
        {
            labelPilot.Text = "";
        }

        public void HideAlertCheckbox()
        {
            checkBoxAlert.Visible = false;
        }

        public void HidePilotInfo()
        {
            labelPilot.Visible = false;
        }

        public void HideBackups()
        {
            listBackups.Visible = false;
        }
    }
}
