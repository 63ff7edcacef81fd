/*
 * Wraps one business-layer install-history record as a tree-list node. Its properties read and
 * write that record and add derived display values; the column keys added by AddColumns and
 * AddRecentAVColumns match these property names. Each constructor sets the wrapped record and then
 * calls Initialize, which sets the row text and icon from the action code. The static Get methods
 * query the business layer and pass the results through ConvertBizToUI. Purge, save and remove
 * calls are handed straight to the business record.
 */
using System;
using System.Collections;
using System.Data;
using System.ComponentModel;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.PatchManagement
{
    /// <summary>
    /// UI representation of PatchInstallRecord
    /// </summary>
    public class PatchInstallRecord : CyviVia.ManagementSuite.WinConsole.TreeListNode
    {
        /// <summary>
        /// Every property getter and setter goes through this record, so it must be set before any
        /// of them is used; the parameterless constructor leaves it null.
        /// </summary>
        public PatchBiz.PatchInstallRecord _data;

        // Purging a type's history (all of it, before a date, of a device, or both) is the business record's.
        public static void PurgeAll(VulnerabilityType type) { PatchBiz.PatchInstallRecord.PurgeAll(type); }
        public static void Purge(VulnerabilityType type, DateTime before) { PatchBiz.PatchInstallRecord.Purge(type, before); }
        public static void Purge(VulnerabilityType type, int computerIdn) { PatchBiz.PatchInstallRecord.Purge(type, computerIdn); }
        public static void Purge(VulnerabilityType type, int computerIdn, DateTime before) { PatchBiz.PatchInstallRecord.Purge(type, computerIdn, before); }
        /// <summary>
        /// The node's ID is the record's ID, so setting it here changes the wrapped record.
        /// </summary>
        public override int ID
        {
            get { return _data.ID; }
            set { _data.ID = value; }
        }

        public int PatchHistory_Idn
        {
            get { return _data.PatchHistory_Idn; }
            set { _data.PatchHistory_Idn = value; }
        }

        public int Computer_Idn
        {
            get { return _data.Computer_Idn; }
            set { _data.Computer_Idn = value; }
        }

        public string Patch
        {
            get { return _data.Patch; }
            set { _data.Patch = value; }
        }

        /// <summary>
        /// A null Patch becomes an empty string, and one leading asterisk is removed; for example,
        /// "*abc" gives "abc" and "abc" is returned unchanged.
        /// </summary>
        public string PatchBlankForNoDownload
        {
            get {
                if (this.Patch == null) return "";
                if (this.Patch.StartsWith("*"))
                    return this.Patch.Substring(1);
                else
                    return this.Patch;
            }
        }

        public int ActionCode
        {
            get { return _data.ActionCode; }
            set { _data.ActionCode = value; }
        }

        public string ActionCodeAsString
        {
            // This is the same lookup that Initialize uses for Text, so both show the same wording
            // for a code.
            get { return Vulnerability.GetActionCodeAsString(ActionCode); }
        }

        public DateTime ActionDate
        {
            get { return _data.ActionDate; }
            set { _data.ActionDate = value; }
        }

        /// <summary>
        /// Counts whole calendar days from the action's date to today, ignoring the time of day. An
        /// action at 23:59 yesterday gives 1, an action today gives 0 and a future date gives a
        /// negative number.
        /// </summary>
        public int DaysAgo
        {
            get {
                TimeSpan ts = System.DateTime.Today - ActionDate.Date;
                return Convert.ToInt32(ts.Days);
            }
        }

        public string Message
        {
            get { return _data.Message; }
            set { _data.Message = value; }
        }

        public string Severity
        {
            get { return _data.Severity; }
            set { _data.Severity = value; }
        }

        public string Language
        {
            get { return _data.Language; }
            set { _data.Language = value; }
        }

        public string Vul_ID
        {
            get { return _data.Vul_ID; }
            set { _data.Vul_ID = value; }
        }

        /// <summary>
        /// Type is stored as a plain int; TypeAsString casts it to VulnerabilityType to build a
        /// resource key.
        /// </summary>
        public int Type
        {
            get { return _data.Type; }
            set { _data.Type = value; }
        }

        public string TypeAsString
        {
            // The key is "VulnerabilityType." followed by the enum name; for example, Patch gives
            // "VulnerabilityType.Patch". An int with no matching enum name gives its digits
            // instead.
            get { return PatchResources.GetString("VulnerabilityType." + ((VulnerabilityType)Type).ToString()); }
        }

        public string CurrentUser
        {
            get { return _data.CurrentUser; }
            set { _data.CurrentUser = value; }
        }

        public string DeviceName
        {
            get { return _data.DeviceName; }
            set { _data.DeviceName = value; }
        }

        /// <summary>
        /// Records whose Type equals 10 always get an empty string. Otherwise the action code is
        /// sorted into three explicit groups: realtime scan, virus scan and blank. Any other code,
        /// such as 0 through 7, 23, 24 or 39 and above, falls through to the manual-scan text.
        /// </summary>
        public string HowFound
        {
            get
            {
                if (Type == 10) return "";
                int actionCode = ActionCode;
                switch (actionCode)
                {
                    case 8:
                    case 9:
                    case 17:
                    case 18:
                    case 19:
                    case 20:
                    case 21:
                    case 22:
                    case 27:
                    case 29:
                        return PatchResources.GetString("HowFound.RealtimeScan");
                    case 10:
                    case 11:
                    case 12:
                    case 13:
                    case 14:
                    case 15:
                    case 16:
                    case 26:
                    case 28:
                        return PatchResources.GetString("HowFound.VirusScan");
                    case 25:
                    case 30:
                    case 31:
                    case 32:
                    case 33:
                    case 34:
                    case 35:
                    case 36:
                    case 37:
                    case 38:
                        return "";
                }

                return PatchResources.GetString("HowFound.ManualScan");
            }
        }

        /// <summary>
        /// With no record attached, Initialize returns at once and the text and icon stay unset.
        /// </summary>
        public PatchInstallRecord()
        {
            Initialize();
        }

        public PatchInstallRecord(PatchBiz.PatchInstallRecord pr)
        {
            _data = pr;
            Initialize();
        }

        /// <summary>
        /// The business record is built from the data row before Initialize reads its action code.
        /// </summary>
        public PatchInstallRecord(DataRow row)
        {
            _data = new PatchBiz.PatchInstallRecord(row);
            Initialize();
        }

        /// <summary>
        /// The business record is constructed from the id alone, and Initialize then uses whatever
        /// action code that record holds.
        /// </summary>
        public PatchInstallRecord(int id)
        {
            _data = new PatchBiz.PatchInstallRecord(id);
            Initialize();
        }

        public string SucceededAsString
        {
            get
            {
                // Codes 32, 33 and 38 show a blank cell whatever Succeeded would return.
                switch (ActionCode)
                {
                    case 32:
                    case 33:
                    case 38:
                        return "";
                }

                return PatchResources.GetString(Succeeded ? "Patch.Yes" : "Patch.No");
            }
        }
        /// <summary>
        /// Whether or not the patch succeeded. Defined as whether or not it previously
        /// required further action based ont he user.
        /// </summary>
        public bool Succeeded
        {
            get
            {
                // Only the codes listed here count as failures; every other code counts as
                // success, including codes not used anywhere else. For example, code 2 gives true
                // and "Patch.Yes", while code 1 gives false and "Patch.No".
                switch (ActionCode)
                {
                    case 0:
                    case 1:
                    case 3:
                    case 4:
                    case 6:
                    case 8:
                    case 10:
                    case 12:
                    case 14:
                    case 16:
                    case 17:
                    case 19:
                    case 21:
                    case 23:
                    case 36:
                    case 37:
                        return false;

                    default:
                        return true;
                }
            }
        }

        protected void Initialize()
        {
            // A record-less node keeps its default text and icon.
            if (_data == null)
                return;

            Text = Vulnerability.GetActionCodeAsString(this.ActionCode);

            // The numbers are positions in the tree's image list, so they depend on that list's
            // order. Codes 0 through 47 each have a case; any other code leaves ImageIndex at its
            // existing value.
            switch (ActionCode)
            {
                case 0:
                case 1:
                case 3:
                case 4:
                    ImageIndex = 133; break;

                case 2:
                case 5:
                    ImageIndex = 132; break;

                case 6:
                case 8:
                    ImageIndex = 89; //infected
                    break;
                case 7:
                case 9:
                    ImageIndex = 90;
					//infected_remove_on_reboot
					break;

                case 10:
                case 12:
                case 14:
                case 17:
                case 19:
                case 21:
                case 25:
                case 36:
                case 37:
                    ImageIndex = 80; break;

                case 16:
                case 26:
                case 27:
                case 28:
                case 29:
                case 35:
                    ImageIndex = 141;
                    break;
                case 32:
                case 33:
                    ImageIndex = 69; //infected_app_removed
                    break;
                case 30:
                case 38:
                    ImageIndex = 164;
                    break;
                case 31:
                    ImageIndex = 165;
                    break;
                case 39:
                    ImageIndex = 147;
                    break;
                case 40:
                    ImageIndex = 148;
                    break;
                case 11:
                case 13:
                case 15:
                case 18:
                case 20:
                case 22:
                case 34:
                    ImageIndex = 81; //pirated_software_quarantined
                    break;
                case 23:
                    ImageIndex = 87; //app_detected
                    break;
                case 24:
                    ImageIndex = 88; //gears
                    break;

                case 41:
                    ImageIndex = 159; //100% dat update check mark
                    break;
                case 42:
                    ImageIndex = 160; //50% dat update check mark
                    break;
                case 43:
                    ImageIndex = 161; //-25% dat update check mark
                    break;
                case 44:
                    ImageIndex = 163; //-0% dat update check mark
                    break;
                case 45:
                    ImageIndex = 162; //-50% dat update check mark
                    break;
                case 46:
                    ImageIndex = 167; //red-x% dat update check mark
                    break;
                case 47:
                    ImageIndex = 168; //red-x% dat update check mark
                    break;
            }
        }

        /// <summary>
        /// Install records open no properties page.
        /// </summary>
        public override bool CanProperties
        {
            get { return false; }
        }
        /// <summary>
        /// Column configuration is turned off for these record rows.
        /// </summary>
        public override bool CanConfigureColumns
        {
            get { return false; }
        }

        /// <summary>
        /// Uses the full column set: no device-name column, with the vulnerability-detail columns
        /// shown.
        /// </summary>
        public static void AddColumns(WinConsole.WinConsoleColumnHeaderCollection columns,
            VulnerabilityType type)
        {
	        AddColumns(columns, type, false, false);
        }

		/// <summary>
		/// Columns are added in display order, and each key names a property of this class. The
		/// fixed order is action date, days ago, an optional device name, user, patch, then either
		/// the vulnerability details or, for Detection, the current-user and how-found pair. It
		/// ends with action text, succeeded and message. For example, passing Patch with both flags
		/// false gives eleven columns.
		/// </summary>
		public static void AddColumns(WinConsole.WinConsoleColumnHeaderCollection columns,
			VulnerabilityType type, bool AddDeviceName, bool hideVulInfo)
        {
			columns.Add("ActionDate", PatchResources.GetString("ColumnHeader.ActionDate"), 150);
			columns.Add("DaysAgo", PatchResources.GetString("ColumnHeader.DaysAgo"), 75);
			if (AddDeviceName)
				columns.Add("DeviceName", PatchResources.GetString("ColumnHeader.DisplayName"), 95);
			columns.Add("CurrentUser", PatchResources.GetString("ColumnHeader.User"), 95);
			columns.Add("PatchBlankForNoDownload", PatchResources.GetString("ColumnHeader.PatchRequired"), 200);
			if (!hideVulInfo)
			{
				// The type is compared as an int, so only the Detection value takes the second
				// branch.
				if ((int)type != (int)VulnerabilityType.Detection)
				{
					columns.Add("Vul_ID", PatchResources.GetString("ColumnHeader.VulIDs"), 80);
					columns.Add("TypeAsString", PatchResources.GetString("ColumnHeader.Type"), 80);
					columns.Add("Severity", PatchResources.GetString("ColumnHeader.Severity"), 80);
					columns.Add("Language", PatchResources.GetString("ColumnHeader.Language"), 80);
				}
				else
				{
					columns.Add("CurrentUser", PatchResources.GetString("ColumnHeader.CurrentUser"), 150);
					columns.Add("HowFound", PatchResources.GetString("ColumnHeader.HowFound"), 100);
				}
			}
			// The "Text" column shows the action-code wording that Initialize put into the node's
			// Text.
			columns.Add("Text", PatchResources.GetString("ColumnHeader.PatchInstallAction"), 210);
			columns.Add("SucceededAsString", PatchResources.GetString("ColumnHeader.Succeeded"), 80);
			columns.Add("Message", PatchResources.GetString("ColumnHeader.PatchActionDetails"), 200);
        }
		/// <summary>
		/// A fixed column set that takes no type. The Patch column is headed as a virus, and the
		/// device-name header comes from the console's shared resources rather than PatchResources.
		/// </summary>
		public static void AddRecentAVColumns(WinConsole.WinConsoleColumnHeaderCollection columns)
		{
			columns.Add("ActionDate", PatchResources.GetString("ColumnHeader.ActionDate"), 150);
			columns.Add("PatchBlankForNoDownload", PatchResources.GetString("ColumnHeader.Virus"), 200);
			columns.Add("CurrentUser", PatchResources.GetString("ColumnHeader.CurrentUser"), 150);
			columns.Add("HowFound", PatchResources.GetString("ColumnHeader.HowFound"), 100);
			columns.Add("Text", PatchResources.GetString("ColumnHeader.PatchInstallAction"), 210);
			columns.Add("DeviceName", WinConsole.Resources.GetString("ColumnHeader.DeviceName"), 150);
			columns.Add("SucceededAsString", PatchResources.GetString("ColumnHeader.Succeeded"), 80);
			columns.Add("Message", PatchResources.GetString("ColumnHeader.PatchActionDetails"), 200);
		}

        /// <summary>
        /// A record is shown as a list row, so it adds no columns, list items or child nodes of its
        /// own.
        /// </summary>
        protected override void OnInitializeColumns(WinConsole.WinConsoleListView listView)
        {
        }
        protected override void OnShowListItems(ArrayList items)
        {
        }
        protected override void OnShowTreeNodes()
        {
        }
        protected override void OnShowContextMenu(WinConsole.WinConsoleContextMenu menu)
        {
            base.OnShowContextMenu(menu);
        }

        /// <summary>
        /// The result is the business record's own success flag, passed through unchanged.
        /// </summary>
        public bool RemoveFromDB()
        {
            return _data.RemoveFromDB();
        }

        public bool Save()
        {
            return _data.Save();
        }

        /// <summary>
        /// Same as Save but writes through the given database connection object.
        /// </summary>
        public bool Save(CyviVia.ManagementSuite.Database.CyviViaDatabase database)
        {
            return _data.Save(database);
        }

        /// <summary>
        /// Converts the PatchBiz layer PatchInstallRecords to UI PatchInstallRecords
        /// </summary>
        /// <param name="input">List of PatchBiz collection.</param>
        /// <returns></returns>
        internal static ArrayList ConvertBizToUI(ArrayList input)
        {
            // A null input gives null, so callers can pass a failed query's result straight
            // through. An empty list gives an empty list. Otherwise each element must be a
            // business record, or the foreach cast throws InvalidCastException, and the original
            // order is kept.
            if (input == null)
                return null;

            ArrayList returnCol = new ArrayList();
            foreach (PatchBiz.PatchInstallRecord p in input)
            {
                PatchInstallRecord pir = new PatchInstallRecord(p);
                returnCol.Add(pir);
            }
            return returnCol;
        }

        public static ArrayList GetPatchInstallRecordsForGroup(int groupIdn)
        {
            System.Collections.ArrayList col =
                PatchBiz.PatchInstallRecord.GetPatchInstallRecordsForGroup(groupIdn);

            col = ConvertBizToUI(col);
            return (col);
        }

        public static ArrayList GetPatchInstallRecordsForVul(int vulnerabilityIdn)
        {
            // The fixed early date serves as the lower bound when the caller gives no minimum
            // date.
            return GetPatchInstallRecordsForVul(vulnerabilityIdn, new DateTime(1800, 1, 1));
        }

        public static ArrayList GetPatchInstallRecordsForVul(int vulnerabilityIdn, DateTime minDate)
        {
            System.Collections.ArrayList col =
                PatchBiz.PatchInstallRecord.GetPatchInstallRecordsForVul(vulnerabilityIdn, minDate);

            col = ConvertBizToUI(col);
            return (col);
        }

        public static ArrayList GetPatchInstallRecords(int computer_idn,
                                                       VulnerabilityType type)
        {
            // Uses the same fixed early date as the lower bound, so this overload fetches the
            // device's records without a caller-chosen start.
            return GetPatchInstallRecords(computer_idn, type, new DateTime(1800, 1, 1));
        }

        public static ArrayList GetPatchInstallRecords(int computer_idn,
                                                       VulnerabilityType type,
                                                       DateTime minDate)
        {
            System.Collections.ArrayList col =
                PatchBiz.PatchInstallRecord.GetPatchInstallRecords(computer_idn, type, minDate);
            
            col = ConvertBizToUI(col);
            return (col);
        }

        /// <summary>
        /// Passes both bounds to the business layer, which decides how they are applied.
        /// </summary>
        public static ArrayList GetPatchInstallRecords(int computer_idn,
                                                           VulnerabilityType type,
                                                           DateTime startDate, DateTime endDate)
        {                        
            System.Collections.ArrayList col =
                PatchBiz.PatchInstallRecord.GetPatchInstallRecords(computer_idn, type, startDate, endDate);

            col = ConvertBizToUI(col);
            return col;
        }

        /// <summary>
        /// This overload takes no device id and passes only the type and minimum date to the
        /// business layer.
        /// </summary>
        public static ArrayList GetPatchInstallRecords(VulnerabilityType type,
                                                       DateTime minDate)
        {
            System.Collections.ArrayList col =
                PatchBiz.PatchInstallRecord.GetPatchInstallRecords(type, minDate);
            
            col = ConvertBizToUI(col);
            return (col);
        }
    }
}
