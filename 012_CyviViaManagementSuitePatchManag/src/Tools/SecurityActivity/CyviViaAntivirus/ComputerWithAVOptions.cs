/*
 * Represents one antivirus activity row as a computer list item. The base class builds the
 * inventory from the row and the column list, and a PatchInstallRecord is built from the same row.
 * Every property here reads or writes that record. The constructor then overwrites several
 * inventory entries with display strings from the record, so the list shows readable text instead
 * of raw codes. Deletion is turned off for these items.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus
{
	internal class ComputerWithAVOptions : Computer
	{
        /// <summary>
        /// Created in the constructor from the same DataRow passed to the base; every property
        /// below depends on it.
        /// </summary>
        private PatchInstallRecord _data;

        /// <summary>
        /// Hides the base ID with the record's ID, so callers that hold this object typed as
        /// Computer still see the base value.
        /// </summary>
        public new int ID 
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
        public string PatchBlankForNoDownload
        {
            get { return _data.PatchBlankForNoDownload; }
        }
        public int ActionCode 
        { 
            get { return _data.ActionCode; }
            set { _data.ActionCode = value; }
        }
        public string ActionCodeAsString
        {
            get { return _data.ActionCodeAsString; }
        }
        public DateTime ActionDate 
        { 
            get { return _data.ActionDate; }
            set { _data.ActionDate = value; }
        }
        public int DaysAgo
        {
            get { return _data.DaysAgo; }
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
        public int Type 
        { 
            get { return _data.Type; }
            set { _data.Type = value; }
        }
        public string TypeAsString
        {
            get { return _data.TypeAsString; }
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
        public string HowFound
        {
            get { return _data.HowFound; }
        }
        public string SucceededAsString
        {
            get { return _data.SucceededAsString; }
        }
        public bool Succeeded 
        { 
            get { return _data.Succeeded; }
        }

		public ComputerWithAVOptions(DataRow row, ArrayList columns) : base(row, columns)
		{
            _data = new PatchInstallRecord(row);
                        
            // Rewrites the action code only when the inventory already has that key, so rows
            // without it gain no entry. The stored value is converted to an int, cast to
            // SecurityActionCode and replaced by its text.
            if (Inventory.ContainsKey(SecurityAction.ActionCodeBnf))
            {
                Inventory[RecentAVActivityNode.ActionCodeBnf] = SecurityAction.GetActionCodeAsString((SecurityActionCode)Convert.ToInt32(Inventory[RecentAVActivityNode.ActionCodeBnf]));
            }
            // These three entries are written whether or not the inventory held them before,
            // taking their values from the record built above.
            Inventory[RecentAVActivityNode.VirusBnf]       = this.PatchBlankForNoDownload;
            Inventory[RecentAVActivityNode.HowFoundBnf]    = this.HowFound;
            Inventory[RecentAVActivityNode.SucceededBnf]   = this.SucceededAsString;
		}

        /// <summary>
        /// Always false for these activity rows.
        /// </summary>
        public override bool CanDelete
        {
            get { return false; }
        }
    }
}
