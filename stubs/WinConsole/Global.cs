// Stand-in for the console's global state: the main window, the signed-in console user, the licence answers
// (a licence server that always refuses), the shared image list and the saved list settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CyviVia.ManagementSuite.WinConsole.Groups;

namespace CyviVia.ManagementSuite.WinConsole
{
    public static class Global
    {
        private static readonly Hashtable _hashtables = new Hashtable();

        public static FormMain MainForm { get; set; }

        /// <summary>The licence server; a test may put a new one (which refuses all) in place.</summary>
        public static LicenseManager LicenseManager { get; set; } = new LicenseManager();

        /// <summary>Whether the named product module is licensed; the stand-in licence server refuses all.</summary>
        public static bool IsLicenseAuthorized(string module)
        {
            return LicenseManager.GetLicense(module, null).IsAuthorized;
        }

        // Console editions limited to some modules; this console is none of them.
        public static bool InventoryOnly { get { return false; } }
        public static bool PatchOnly { get { return false; } }
        public static bool RemoteControlOnly { get { return false; } }
        public static bool RcInvOnly { get { return false; } }
        public static bool RcInvSwdOnly { get { return false; } }

        public static bool EnableLta { get; set; }
        public static bool BackgroundDiscovery { get; set; }
        public static bool BackgroundDiscoveryUseDns { get; set; }

        /// <summary>Name of the core server the console works with: this machine.</summary>
        public static string Core
        {
            get { return Environment.MachineName; }
        }

        /// <summary>Folder of the console program.</summary>
        public static string LaunchFolder
        {
            get { return Application.StartupPath; }
        }

        /// <summary>A folder of the local computer where the console user may write.</summary>
        public static string UserLocalComputerWriteableFolder
        {
            get
            {
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "WinConsole");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        /// <summary>Text of the main window's status bar.</summary>
        public static string StatusBarText
        {
            get { return MainForm == null ? string.Empty : MainForm.StatusBarText; }
            set { if (MainForm != null) MainForm.StatusBarText = value; }
        }

        public static Bitmaps Bitmaps { get; } = new Bitmaps();

        /// <summary>The console's device columns: name, type, operating system and IP address.</summary>
        public static ColumnsInfo Columns { get; set; } = new ColumnsInfo
        {
            Collection =
            {
                new CustomColumn(Resources.GetString("ColumnHeader.DeviceName"), Database.Bnf.Computer.DisplayName),
                new CustomColumn(Resources.GetString("ColumnHeader.Type"), Database.Bnf.Computer.Type),
                new CustomColumn(Resources.GetString("ColumnHeader.OsName"), Database.Bnf.Computer.OperatingSystem.Name),
                new CustomColumn(Resources.GetString("ColumnHeader.IPAddress"), Database.Bnf.Computer.Network.TcpIp.Address),
            }
        };
        public static ArrayList ColumnQualifiers { get; set; }

        /// <summary>Saved list settings: for each list, its column widths by column text and its "ColumnOrder".</summary>
        public static Hashtable ColumnWidths { get; } = new Hashtable();

        public static void SetColumnWidths(ColumnSettings settings)
        {
            if (settings != null)
                ColumnWidths[settings.Name] = settings.Widths;
        }

        /// <summary>Takes over the lists' saved settings of a layout.</summary>
        public static void SetColumnWidths(List<ColumnSettings> settings)
        {
            foreach (ColumnSettings list in settings)
                SetColumnWidths(list);
        }

        /// <summary>A named table of settings kept for the console user.</summary>
        public static Hashtable GetHashtable(string key)
        {
            return _hashtables[key] as Hashtable;
        }

        public static void SetHashtable(string key, Hashtable table)
        {
            _hashtables[key] = table;
        }
    }

    /// <summary>Column widths of one list, as kept in Global.ColumnWidths.</summary>
    public class ColumnSettings
    {
        public string Name;
        public Hashtable Widths = new Hashtable();
    }

    /// <summary>The console's shared small images.</summary>
    public class Bitmaps
    {
        public ImageList _imageList = new ImageList();
    }

    /// <summary>Stand-in for the suite's licence server: refuses every module, unless a test has granted it.</summary>
    public class LicenseManager
    {
        private readonly HashSet<string> _granted = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public ModuleLicense GetLicense(string module, string version)
        {
            return new ModuleLicense(module, _granted.Contains(module));
        }

        /// <summary>For tests only: makes the named module licensed.</summary>
        public void GrantForTest(string module)
        {
            _granted.Add(module);
        }
    }

    public class ModuleLicense
    {
        public ModuleLicense(string module, bool authorized)
        {
            Module = module;
            IsAuthorized = authorized;
        }

        public string Module { get; private set; }
        public bool IsAuthorized { get; private set; }
    }
}
