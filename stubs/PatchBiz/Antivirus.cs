// Stand-in for the patch business layer's antivirus records: what the devices' antivirus reported (infected,
// quarantined, backed-up files, trusted items; tables InfectedFiles, QuarantinedFiles, BackupFiles, TrustedItems) and
// the by-virus views of them; also the automatic responses the agents report (AutomateAction).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.PatchBiz
{
    /// <summary>Reads a row's column as text, number or date when the row has it.</summary>
    internal static class Row
    {
        /// <summary>The column, or when the row lacks it the same column under its BNF name, as the query layer's lists name it.</summary>
        public static string Column(DataRow row, string table, string column)
        {
            return row.Table.Columns.Contains(column) ? column : "Computer." + table + "." + column;
        }

        public static string Text(DataRow row, string column)
        {
            return row.Table.Columns.Contains(column) && row[column] != DBNull.Value ? Convert.ToString(row[column]) : "";
        }

        public static int Int(DataRow row, string column)
        {
            int value;
            return int.TryParse(Text(row, column), out value) ? value : 0;
        }

        public static long Long(DataRow row, string column)
        {
            long value;
            return long.TryParse(Text(row, column), out value) ? value : 0;
        }

        public static DateTime Date(DataRow row, string column)
        {
            return row.Table.Columns.Contains(column) && row[column] != DBNull.Value ? Convert.ToDateTime(row[column]) : DateTime.MinValue;
        }

        /// <summary>Replaces the device's rows of a table with the items (an item list the agent left out: nothing).</summary>
        public static bool Replace<T>(string table, int computerIdn, T[] items, string[] columns, Func<T, object[]> values)
        {
            if (items == null)
                return true;
            CyviViaDatabase db = DBCache.db;
            db.ExecuteNonQueryP("DELETE FROM " + table + " WHERE Computer_Idn = ?", computerIdn);
            foreach (T item in items)
                db.ExecuteInsert(table, new[] { "Computer_Idn" }.Concat(columns).ToArray(), new object[] { computerIdn }.Concat(values(item)).ToArray());
            return true;
        }
    }

    /// <summary>A file a device's antivirus found infected.</summary>
    public class InfectedFile
    {
        public int ID;
        public string Filename = "";
        public string Virus = "";
        public DateTime DetectedDate;
        public string Status = "";

        public InfectedFile()
        {
        }

        public InfectedFile(DataRow row)
        {
            ID = Row.Int(row, "InfectedFiles_Idn");
            Filename = Row.Text(row, "Filename");
            Virus = Row.Text(row, "Virus");
            DetectedDate = Row.Date(row, "DetectedDate");
            Status = Row.Text(row, "Status");
        }

        [XmlIgnore]
        public string StatusAsString
        {
            get { return PatchResources.GetString("AVStatus." + Status); }
        }

        public static bool Save(int computerIdn, InfectedFile[] files)
        {
            return Row.Replace("InfectedFiles", computerIdn, files, new[] { "Filename", "Virus", "DetectedDate", "Status" },
                f => new object[] { f.Filename, f.Virus, f.DetectedDate == DateTime.MinValue ? DateTime.Now : f.DetectedDate, f.Status });
        }

        public static ArrayList GetInfectedFiles(int computerIdn)
        {
            return new ArrayList(DBCache.db.ExecuteDataTableP("SELECT * FROM InfectedFiles WHERE Computer_Idn = ? ORDER BY Filename", computerIdn)
                .Rows.Cast<DataRow>().Select(r => new InfectedFile(r)).ToList());
        }
    }

    /// <summary>A file a device's antivirus moved to quarantine.</summary>
    public class QuarantinedFile
    {
        public int ID;
        public string Filename = "";
        public string GUIDFilename = "";
        public string OriginalLocation = "";
        public string Virus = "";
        public DateTime QuarantineDate;
        public string Status = "";

        public QuarantinedFile()
        {
        }

        public QuarantinedFile(DataRow row)
        {
            ID = Row.Int(row, "QuarantinedFiles_Idn");
            Filename = Row.Text(row, "Filename");
            GUIDFilename = Row.Text(row, "GUIDFilename");
            OriginalLocation = Row.Text(row, "OriginalLocation");
            Virus = Row.Text(row, "Virus");
            QuarantineDate = Row.Date(row, "QuarantineDate");
            Status = Row.Text(row, "Status");
        }

        [XmlIgnore]
        public string StatusAsString
        {
            get { return PatchResources.GetString("AVStatus." + Status); }
        }

        public static bool Save(int computerIdn, QuarantinedFile[] files)
        {
            return Row.Replace("QuarantinedFiles", computerIdn, files, new[] { "Filename", "GUIDFilename", "OriginalLocation", "Virus", "QuarantineDate", "Status" },
                f => new object[] { f.Filename, f.GUIDFilename, f.OriginalLocation, f.Virus, f.QuarantineDate == DateTime.MinValue ? DateTime.Now : f.QuarantineDate, f.Status });
        }

        public static ArrayList GetQuarantinedFiles(int computerIdn)
        {
            return new ArrayList(DBCache.db.ExecuteDataTableP("SELECT * FROM QuarantinedFiles WHERE Computer_Idn = ? ORDER BY Filename", computerIdn)
                .Rows.Cast<DataRow>().Select(r => new QuarantinedFile(r)).ToList());
        }
    }

    /// <summary>A file a device's antivirus backed up before cleaning it.</summary>
    public class BackupFile
    {
        public int ID;
        public string Filename = "";
        public string GUIDFilename = "";
        public string OriginalLocation = "";
        public string Virus = "";
        public DateTime BackupDate;
        public string Status = "";

        public BackupFile()
        {
        }

        public BackupFile(DataRow row)
        {
            ID = Row.Int(row, "BackupFiles_Idn");
            Filename = Row.Text(row, "Filename");
            GUIDFilename = Row.Text(row, "GUIDFilename");
            OriginalLocation = Row.Text(row, "OriginalLocation");
            Virus = Row.Text(row, "Virus");
            BackupDate = Row.Date(row, "BackupDate");
            Status = Row.Text(row, "Status");
        }

        [XmlIgnore]
        public string StatusAsString
        {
            get { return PatchResources.GetString("AVStatus." + Status); }
        }

        public static bool Save(int computerIdn, BackupFile[] files)
        {
            return Row.Replace("BackupFiles", computerIdn, files, new[] { "Filename", "GUIDFilename", "OriginalLocation", "Virus", "BackupDate", "Status" },
                f => new object[] { f.Filename, f.GUIDFilename, f.OriginalLocation, f.Virus, f.BackupDate == DateTime.MinValue ? DateTime.Now : f.BackupDate, f.Status });
        }

        public static ArrayList GetBackupFiles(int computerIdn)
        {
            return new ArrayList(DBCache.db.ExecuteDataTableP("SELECT * FROM BackupFiles WHERE Computer_Idn = ? ORDER BY Filename", computerIdn)
                .Rows.Cast<DataRow>().Select(r => new BackupFile(r)).ToList());
        }
    }

    /// <summary>A file, folder or process a device's antivirus is told to trust.</summary>
    public class TrustedItem
    {
        public int ID;
        public string Item = "";
        public string Folder = "";
        public int ObjectType;
        public DateTime AddedDate;
        public string Status = "";

        public TrustedItem()
        {
        }

        public TrustedItem(DataRow row)
        {
            ID = Row.Int(row, "TrustedItems_Idn");
            Item = Row.Text(row, "Item");
            Folder = Row.Text(row, "Folder");
            ObjectType = Row.Int(row, "ObjectType");
            AddedDate = Row.Date(row, "AddedDate");
            Status = Row.Text(row, "Status");
        }

        [XmlIgnore]
        public string ObjectTypeAsString
        {
            get { return PatchResources.GetString("TrustedItemType." + ObjectType); }
        }

        [XmlIgnore]
        public string StatusAsString
        {
            get { return PatchResources.GetString("AVStatus." + Status); }
        }

        public static bool Save(int computerIdn, TrustedItem[] items)
        {
            return Row.Replace("TrustedItems", computerIdn, items, new[] { "Item", "Folder", "ObjectType", "AddedDate", "Status" },
                i => new object[] { i.Item, i.Folder, i.ObjectType, i.AddedDate == DateTime.MinValue ? DateTime.Now : i.AddedDate, i.Status });
        }

        public static ArrayList GetTrustedItems(int computerIdn)
        {
            return new ArrayList(DBCache.db.ExecuteDataTableP("SELECT * FROM TrustedItems WHERE Computer_Idn = ? ORDER BY Item", computerIdn)
                .Rows.Cast<DataRow>().Select(r => new TrustedItem(r)).ToList());
        }
    }

    /// <summary>A virus and how many devices reported it (by-virus lists).</summary>
    public class Virus
    {
        public string Name = "";
        public int NumComputers;

        public Virus(DataRow row)
        {
            Name = Row.Text(row, "Virus");
            NumComputers = Row.Int(row, "NumComputers");
        }

        /// <summary>The viruses the devices' infected files name, with how many devices have each.</summary>
        public static ArrayList GetViruses()
        {
            return new ArrayList(DBCache.db.ExecuteDataTable("SELECT Virus, COUNT(DISTINCT Computer_Idn) AS NumComputers FROM InfectedFiles GROUP BY Virus ORDER BY Virus")
                .Rows.Cast<DataRow>().Select(r => new Virus(r)).ToList());
        }
    }

    /// <summary>A virus whose files the devices quarantined, with how many devices did.</summary>
    public class Quarantine
    {
        public int ID;
        public string Name = "";
        public int NumComputers;

        public Quarantine(DataRow row)
        {
            Name = Row.Text(row, "Virus");
            NumComputers = Row.Int(row, "NumComputers");
            ID = Name.GetHashCode();
        }

        public static ArrayList GetQuarantineObjects()
        {
            return new ArrayList(DBCache.db.ExecuteDataTable("SELECT Virus, COUNT(DISTINCT Computer_Idn) AS NumComputers FROM QuarantinedFiles GROUP BY Virus ORDER BY Virus")
                .Rows.Cast<DataRow>().Select(r => new Quarantine(r)).ToList());
        }

        /// <summary>The quarantine file names (as the devices keep them) of the viruses' files.</summary>
        public static List<string> GetGUIDFileByVirus(IEnumerable<string> viruses)
        {
            return GuidFiles("QuarantinedFiles", viruses);
        }

        internal static List<string> GuidFiles(string table, IEnumerable<string> viruses)
        {
            string[] names = viruses.ToArray();
            if (names.Length == 0)
                return new List<string>();
            return DBCache.db.ExecuteDataTableP("SELECT DISTINCT GUIDFilename FROM " + table + " WHERE Virus IN (" + string.Join(",", names.Select(n => "?")) + ")", names.Cast<object>().ToArray())
                .Rows.Cast<DataRow>().Select(r => Convert.ToString(r[0])).ToList();
        }
    }

    /// <summary>A virus whose files the devices backed up, with how many devices did.</summary>
    public class Backup
    {
        public int ID;
        public string Name = "";
        public int NumComputers;

        public Backup(DataRow row)
        {
            Name = Row.Text(row, "Virus");
            NumComputers = Row.Int(row, "NumComputers");
            ID = Name.GetHashCode();
        }

        public static ArrayList GetBackupObjects()
        {
            return new ArrayList(DBCache.db.ExecuteDataTable("SELECT Virus, COUNT(DISTINCT Computer_Idn) AS NumComputers FROM BackupFiles GROUP BY Virus ORDER BY Virus")
                .Rows.Cast<DataRow>().Select(r => new Backup(r)).ToList());
        }

        public static List<string> GetGUIDFileByVirus(IEnumerable<string> viruses)
        {
            return Quarantine.GuidFiles("BackupFiles", viruses);
        }
    }

    /// <summary>An automatic response a device's endpoint security took (to malware), as the agent reports it.</summary>
    public class AutomateAction
    {
        public DateTime ActionDate;
        public int ComputerID;
        public int ActionTaken;
        public string Description = "";
        public string MalwareType = "";

        /// <summary>Records the actions as the devices' security actions (their codes are the automatic responses').</summary>
        public static void SaveActions(AutomateAction[] actions)
        {
            foreach (AutomateAction action in actions ?? new AutomateAction[0])
                DBCache.db.ExecuteInsert("SecurityAction", new[] { "Computer_Idn", "ActionCode", "Type", "ActionDate", "ActionTaken", "Application", "ViolationType" },
                    action.ComputerID, action.ActionTaken, (int)SecurityActionType.VIGMODE_REASON_TRIGGER_BY_MALWARE,
                    action.ActionDate == DateTime.MinValue ? DateTime.Now : action.ActionDate, action.Description, action.MalwareType, (int)ViolationType.Malware);
        }
    }
}

namespace CyviVia.ManagementSuite.PatchBiz.Antivirus
{
    /// <summary>File helpers for the antivirus content folders.</summary>
    public static class AVFileUtils
    {
        /// <summary>Clears the read-only attribute of the folder's files (and its subfolders' when recursive), then deletes it.</summary>
        public static void RemoveReadOnlyAttributesAndDeleteDir(string folder, bool recursive)
        {
            DirectoryInfo dir = new DirectoryInfo(folder);
            if (!dir.Exists)
                return;
            foreach (FileSystemInfo entry in dir.GetFileSystemInfos("*", recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
                entry.Attributes &= ~FileAttributes.ReadOnly;
            dir.Attributes &= ~FileAttributes.ReadOnly;
            dir.Delete(recursive);
        }
    }
}
