/*
 * Gathers startup programs into Entries. It first reads the value names of the Run and RunOnce
 * keys under the local-machine hive and then the current-user hive, then the files of the
 * all-users and per-user Startup folders. Refresh must run to fill the list, and each call clears
 * it first, so repeated calls replace entries instead of appending.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;

namespace CyviVia.ManagementSuite.EPS.Client
{
    /// <summary>
    /// The programs that start with the computer or at logon: the Run keys of the registry and
    /// the Startup folders.
    /// </summary>
    public class StartupList
    {
        public enum Category
        {
            Registry,
            Folders
        }

        public class Entry
        {
            public Category Category;
            public string Name;
            public string Command;
            public string Location;
        }

        private static readonly string[] RunKeys = { @"Software\Microsoft\Windows\CurrentVersion\Run", @"Software\Microsoft\Windows\CurrentVersion\RunOnce" };

        public List<Entry> Entries { get; } = new List<Entry>();

        public void Refresh()
        {
            Entries.Clear();
            foreach (RegistryKey root in new[] { Registry.LocalMachine, Registry.CurrentUser })
            {
                foreach (string keyName in RunKeys)
                {
                    using (RegistryKey key = root.OpenSubKey(keyName))
                    {
                        // A missing key is skipped rather than ending the scan.
                        if (key == null)
                            continue;
                        // Command is the value converted to text; Location is the key's full name,
                        // starting with the hive name.
                        foreach (string name in key.GetValueNames())
                            Entries.Add(new Entry { Category = Category.Registry, Name = name, Command = Convert.ToString(key.GetValue(name)), Location = key.Name });
                    }
                }
            }
            foreach (Environment.SpecialFolder folder in new[] { Environment.SpecialFolder.CommonStartup, Environment.SpecialFolder.Startup })
            {
                string path = Environment.GetFolderPath(folder);
                // An unresolved folder gives an empty path, so it is skipped along with one that
                // doesn't exist; only top-level files are listed.
                if (path.Length == 0 || !Directory.Exists(path))
                    continue;
                foreach (string file in Directory.GetFiles(path))
                    Entries.Add(new Entry { Category = Category.Folders, Name = Path.GetFileName(file), Command = file, Location = path });
            }
        }
    }
}
