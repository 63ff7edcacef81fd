/*
 * Keeps deny-list entries in the FileInfo table, marked by a FileSize of -1 and keyed by the
 * trimmed, upper-cased file name. Add inserts or updates an entry, and Exists and Get find one
 * through GetDataRow. Get wraps the row as a tree node whose ID is FileInfo_Idn and whose text is
 * the file name. Update writes the values back and then reloads the cached row.
 */
using System;
using System.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using CyviVia.ManagementSuite.SoftwareDistribution.Business.Behaviours;

namespace CyviVia.ManagementSuite.PatchManagement
{
    public class DenyFile : TreeListNode
    {

        /// <summary>
        /// The row that FileName and Title read from; Update replaces it.
        /// </summary>
        private DataRow _row;

        public static void Add(string name, string title, CyviVia.ManagementSuite.PatchBiz.Vulnerability.Statuses status)
        {
            // Names are normalised before the lookup, so " a.dll" and "A.DLL" match the same
            // entry.
            name = name.Trim().ToUpper();
            CyviViaDatabase db = CyviViaDatabase.Get();
            string sql = "select * from FileInfo where (upper(FileName) = ?) and (FileSize = ?)";
            DataRow row = db.ExecuteRowP(sql, new object[] { name, -1 });
            if (row == null)
            {
                // The status is stored as its integer value in PatchAction.
                db.ExecuteInsertP("FileInfo", new string[] { "FileName", "FileSize", "Title", "PatchAction" }, new object[] { name, -1, title, (int)status });
            }
            else
            {
                // An existing entry keeps its FileName and FileSize; only Title and PatchAction
                // change.
                db.ExecuteUpdateP("FileInfo", new string[] { "Title", "PatchAction" }, new object[] { title, (int)status }, Convert.ToInt32(row["FileInfo_Idn"]));
            }
        }

        public static bool Exists(string name)
        {
            DataRow row = DenyFile.GetDataRow(name);
            return (row != null);
        }

        public static DenyFile Get(string name)
        {
            DataRow row = DenyFile.GetDataRow(name);
            if (row == null)
            {
                return null;
            }
            else
            {
                return new DenyFile(row);
            }
        }

        public DenyFile(DataRow row)
        {
            this.ID = Convert.ToInt32(row["FileInfo_Idn"]);
            _row = row;

            this.Text = Convert.ToString(row["FileName"]);
        }

        public void Update(string name, string title, CyviVia.ManagementSuite.PatchBiz.Vulnerability.Statuses status)
        {
            CyviViaDatabase db = CyviViaDatabase.Get();
            db.ExecuteUpdateP("FileInfo", new string[] { "FileName", "Title", "PatchAction" }, new object[] { name.Trim().ToUpper(), title, (int)status }, this.ID);
            // Reloads the row so FileName and Title show the new values; GetDataRow normalises the
            // name itself.
            _row = GetDataRow(name);
        }

        public static DataRow GetDataRow(string name)
        {
            CyviViaDatabase db = CyviViaDatabase.Get();
            // Compares FileName without upper(), so it matches only names stored in upper case, as
            // Add and Update store them.
            string sql = "select * from FileInfo where (FileName = ?) and (FileSize = ?)";
            return db.ExecuteRowP(sql, new object[] { name.Trim().ToUpper(), -1 });
        }

        public string FileName
        {
            get { return Convert.ToString(_row["FileName"]); }
        }

        public string Title
        {
            get { return Convert.ToString(_row["Title"]); }
        }

    }
}
