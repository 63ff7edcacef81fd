// Stand-in for the patch business layer's definition rule: what to do with downloaded definitions of a type and
// severity whose title, ID or vendor matches (scan status, autofix, custom groups, tags, workflows), kept in table
// DefinitionFilter under its settings name.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Data.Workflow;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.PatchBiz
{
    /// <summary>
    /// Keeps each rule as one row of table DefinitionFilter: FromRow reads the columns back,
    /// splitting the comma-joined ID lists into ints with Ids, and Save joins them again, updating
    /// the row when ID is above 0 and otherwise inserting it and keeping the new ID. Delete sets ID
    /// back to -1, so a later Save inserts a new row. ApplyRules loads one Vulnerability row and
    /// takes every saved rule that Matches it. Matching checks type and severity, and then, only
    /// when CompareValue is not empty, the title, Vul_ID or vendor text, ignoring case, by equality
    /// or by substring. For each matching rule it sets Status when TargetStatus is not negative,
    /// sets AutoFix, and adds custom group and tag links not already there. The AsString members
    /// build display text, and Names reads the listed IDs' names from a table, sorted by name.
    /// </summary>
    public class DefinitionFilter
    {
        public enum ComparisonProperty
        {
            Title,
            VulID,
            Vendor,
        }

        public enum ContainsOrEquals
        {
            Contains,
            Equals,
        }

        public int ID = -1;
        public VulnerabilityType Type = VulnerabilityType.ALL;
        public Vulnerability.SeverityEnum Severity = Vulnerability.SeverityEnum.Any;
        public ComparisonProperty Comparison;
        public ContainsOrEquals CompareVerb;
        public string CompareValue = "";
        public Vulnerability.Statuses TargetStatus = (Vulnerability.Statuses)(-2);
        public bool TargetAutofix;
        public List<int> AutofixScopeIdns = new List<int>();
        public List<int> TargetCustomGroupIdns = new List<int>();
        public List<int> TagIdns = new List<int>();
        public List<int> WorkflowIdns = new List<int>();
        public bool DisableReplaced;

        /// <summary>The rule's name among the core's settings: its type, severity and comparison.</summary>
        public string PatchSettingsName
        {
            get { return string.Format("DefinitionFilter.{0}.{1}.{2}.{3}.{4}", (int)Type, (int)Severity, Comparison, CompareVerb, CompareValue); }
        }

        private static List<int> Ids(string text)
        {
            return (text ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
        }

        private static DefinitionFilter FromRow(DataRow row)
        {
            return new DefinitionFilter
            {
                ID = Row.Int(row, "DefinitionFilter_Idn"),
                Type = (VulnerabilityType)Row.Int(row, "Type"),
                Severity = (Vulnerability.SeverityEnum)Row.Int(row, "Severity"),
                Comparison = (ComparisonProperty)Row.Int(row, "Comparison"),
                CompareVerb = (ContainsOrEquals)Row.Int(row, "CompareVerb"),
                CompareValue = Row.Text(row, "CompareValue"),
                TargetStatus = (Vulnerability.Statuses)Row.Int(row, "TargetStatus"),
                TargetAutofix = Row.Int(row, "TargetAutofix") != 0,
                AutofixScopeIdns = Ids(Row.Text(row, "AutofixScopeIdns")),
                TargetCustomGroupIdns = Ids(Row.Text(row, "TargetCustomGroupIdns")),
                TagIdns = Ids(Row.Text(row, "TagIdns")),
                WorkflowIdns = Ids(Row.Text(row, "WorkflowIdns")),
                DisableReplaced = Row.Int(row, "DisableReplaced") != 0,
            };
        }

        /// <summary>The rule saved under that settings name, or null.</summary>
        public static DefinitionFilter Find(string patchSettingsName)
        {
            DataRow row = DBCache.db.ExecuteRowP("SELECT * FROM DefinitionFilter WHERE PatchSettingsName = ?", patchSettingsName);
            return row == null ? null : FromRow(row);
        }

        /// <summary>Every rule, in the order they were made.</summary>
        public static List<DefinitionFilter> GetDefinitionFilters()
        {
            return DBCache.db.ExecuteDataTable("SELECT * FROM DefinitionFilter ORDER BY DefinitionFilter_Idn").Rows.Cast<DataRow>().Select(FromRow).ToList();
        }

        /// <summary>Removes the rule.</summary>
        public void Delete()
        {
            DBCache.db.ExecuteNonQueryP("DELETE FROM DefinitionFilter WHERE DefinitionFilter_Idn = ?", ID);
            ID = -1;
        }

        /// <summary>Whether the rule is for the definition (a row of Vulnerability): its type and severity, and the compared text when the rule has one.</summary>
        private bool Matches(DataRow definition)
        {
            if (!Vulnerability.IsAllTypes(Type) && Row.Int(definition, "Type") != (int)Type)
                return false;
            if (Severity != Vulnerability.SeverityEnum.Any && Row.Int(definition, "Severity") != (int)Severity)
                return false;
            if (string.IsNullOrEmpty(CompareValue))
                return true;
            string text = Row.Text(definition, Comparison == ComparisonProperty.VulID ? "Vul_ID" : Comparison.ToString());
            return CompareVerb == ContainsOrEquals.Equals ? string.Equals(text, CompareValue, StringComparison.OrdinalIgnoreCase)
                : text.IndexOf(CompareValue, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Applies the rules that are for a newly downloaded definition: its scan status, autofix, custom groups and tags.
        /// </summary>
        internal static void ApplyRules(int vulnerabilityIdn)
        {
            DataRow definition = DBCache.db.ExecuteRowP("SELECT * FROM Vulnerability WHERE Vulnerability_Idn = ?", vulnerabilityIdn);
            if (definition == null)
                return;
            foreach (DefinitionFilter rule in GetDefinitionFilters().Where(r => r.Matches(definition)))
            {
                if ((int)rule.TargetStatus >= 0)
                    DBCache.db.ExecuteNonQueryP("UPDATE Vulnerability SET Status = ? WHERE Vulnerability_Idn = ?", (int)rule.TargetStatus, vulnerabilityIdn);
                if (rule.TargetAutofix)
                    DBCache.db.ExecuteNonQueryP("UPDATE Vulnerability SET AutoFix = 1 WHERE Vulnerability_Idn = ?", vulnerabilityIdn);
                foreach (int group in rule.TargetCustomGroupIdns)
                    if (DBCache.db.ExecuteScalarP("SELECT COUNT(*) FROM CustomGroupVuln WHERE CustomGroup_Idn = ? AND Member_Idn = ?", group, vulnerabilityIdn) == 0)
                        DBCache.db.ExecuteNonQueryP("INSERT INTO CustomGroupVuln (CustomGroup_Idn, Member_Idn) VALUES (?, ?)", group, vulnerabilityIdn);
                foreach (int tag in rule.TagIdns)
                    if (DBCache.db.ExecuteScalarP("SELECT COUNT(*) FROM VulToTag WHERE VulTag_Idn = ? AND Vulnerability_Idn = ?", tag, vulnerabilityIdn) == 0)
                        DBCache.db.ExecuteNonQueryP("INSERT INTO VulToTag (VulTag_Idn, Vulnerability_Idn) VALUES (?, ?)", tag, vulnerabilityIdn);
            }
        }

        /// <summary>Inserts or updates the rule; false when it could not.</summary>
        public bool Save()
        {
            string[] columns = { "PatchSettingsName", "Type", "Severity", "Comparison", "CompareVerb", "CompareValue", "TargetStatus", "TargetAutofix",
                "AutofixScopeIdns", "TargetCustomGroupIdns", "TagIdns", "WorkflowIdns", "DisableReplaced" };
            object[] values = { PatchSettingsName, (int)Type, (int)Severity, (int)Comparison, (int)CompareVerb, CompareValue ?? "", (int)TargetStatus,
                TargetAutofix ? 1 : 0, string.Join(",", AutofixScopeIdns), string.Join(",", TargetCustomGroupIdns), string.Join(",", TagIdns ?? new List<int>()),
                string.Join(",", WorkflowIdns ?? new List<int>()), DisableReplaced ? 1 : 0 };
            if (ID > 0)
                return DBCache.db.ExecuteUpdate("DefinitionFilter", columns, values, ID, "DefinitionFilter_Idn") > 0;
            ID = DBCache.db.ExecuteInsert("DefinitionFilter", columns, values);
            return ID > 0;
        }

        public string ComparisonAsString
        {
            get
            {
                return string.IsNullOrEmpty(CompareValue) ? ""
                    : string.Format("{0} {1} \"{2}\"", PatchResources.GetString("DefinitionFilter." + Comparison), PatchResources.GetString("DefinitionFilter." + CompareVerb), CompareValue);
            }
        }

        public string ScanStatusAsString
        {
            get { return (int)TargetStatus < 0 ? "" : Vulnerability.GetStatusAsString(TargetStatus, false, 0, false); }
        }

        public string TargetAutoFixAsString
        {
            get { return TargetAutofix || AutofixScopeIdns.Count > 0 ? PatchResources.GetString("ColumnValue.Yes") : ""; }
        }

        private static string Names(string table, string idColumn, IEnumerable<int> ids, string separator)
        {
            List<int> list = (ids ?? Enumerable.Empty<int>()).ToList();
            if (list.Count == 0)
                return "";
            return string.Join(separator, DBCache.db.ExecuteDataTable("SELECT Name FROM " + table + " WHERE " + idColumn + " IN (" + string.Join(",", list) + ") ORDER BY Name")
                .Rows.Cast<DataRow>().Select(r => Convert.ToString(r[0])));
        }

        public string TagNamesAsString
        {
            get { return Names("VulTag", "VulTag_Idn", TagIdns, ", "); }
        }

        public string GetTargetCustomGroupsAsString(string separator)
        {
            return Names("CustomGroup", "CustomGroup_Idn", TargetCustomGroupIdns, separator);
        }

        public string GetWorkflowNamesAsString(string separator)
        {
            return string.Join(separator, WorkflowIdns.Select(id => Exportable.LoadFromDB(typeof(EWorkflow), id)).Where(w => w != null).Select(w => w.Name));
        }
    }
}
