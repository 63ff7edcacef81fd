/*
 * Shared base for the pattern file date list nodes. It sets the antivirus activity type, targets
 * the AntiVirus table, defines the column set, and turns each result row into a computer item
 * bound to this node's list view. Subclasses add the filter, the counts and the charts, and
 * compare definition publish dates with MinimumPatternFileDate. The column set varies by concrete
 * subclass: the unknown node drops the pattern file date column but keeps the rest.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Tools;

using PatchBiz = CyviVia.ManagementSuite.PatchBiz;
using Data = CyviVia.ManagementSuite.Data;
using Database = CyviVia.ManagementSuite.Database;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus
{
	// This node is used as the parent for the three child nodes for Up to date, out of date and unknown pattern file dates
	public abstract class PatternFileDateNode : CustomColumnSetNode
	{
        #region "Properties"
        public override bool CanViewAsReport
        {
            get { return true; }
        }
        /// <summary>
        /// Threshold from chart data, passed through the database layer's PrepToString so it can
        /// sit inside a quoted filter value. It is read again for every filter.
        /// </summary>
        protected string MinimumPatternFileDate
        {
            get
            {
                return Database.DBCache.db.PrepToString(PatchBiz.Charts.ChartData.MinimumPatternFileDate);
            }
        }
        #endregion "Properties"

        #region "Construction"
		public PatternFileDateNode()
		{
			Type = PatchBiz.SecurityActivity.SecurityActivityType.AntivirusDefinition;
		}
        #endregion "Construction"

        #region "Subnodes and special columns"
        /// <summary>
        /// Builds a new array on every read. Known-date nodes get pattern file date (3), then
        /// device name (1), OS (2), product (4), product version (5), engine version (6), auto
        /// protect (7), definition server (8) and IP address (9). The unknown node gets the same
        /// list without number 3.
        /// </summary>
        protected override PatchManagement.Tools.SecurityActivity.CustomColumnStruct[] CustomColumnStructArray
        {
            get
            {
                List<CustomColumnStruct> columns = new List<CustomColumnStruct>();

                // Type test on the concrete subclass, because the unknown node lists computers
                // with no publish date to show in this column.
                if (!(this is PatternFileDateUnknownNode))
                {
                    columns.Add(
                            new CustomColumnStruct(
                                PatchBiz.PatchResources.GetString("ColumnHeader.PatternFileDate"),
                                "\"Computer\".\"Security\".\"Antivirus Software\".\"Antivirus\".\"Definition Publish Date\"",
                                3));
                }

                columns.Add(
                        new CustomColumnStruct(
                            Resources.GetString("ColumnHeader.DeviceName"),
                            CyviVia.ManagementSuite.Database.Bnf.Computer.DisplayName,
                            1));

                columns.Add(
                        new CustomColumnStruct(
                            Resources.GetString("ColumnHeader.OsName"),
                            CyviVia.ManagementSuite.Database.Bnf.Computer.OperatingSystem.Name,
                            2));

                columns.Add(new CustomColumnStruct(PatchBiz.PatchResources.GetString("ColumnHeader.AVProduct"), "\"Computer\".\"Security\".\"Antivirus Software\".\"Antivirus\".\"Product Name\"", 4));
                columns.Add(new CustomColumnStruct(PatchBiz.PatchResources.GetString("ColumnHeader.AVProductVersion"), "\"Computer\".\"Security\".\"Antivirus Software\".\"Antivirus\".\"Product Version\"", 5));
                columns.Add(new CustomColumnStruct(PatchBiz.PatchResources.GetString("ColumnHeader.AVEngineVersion"), "\"Computer\".\"Security\".\"Antivirus Software\".\"Antivirus\".\"Engine Version\"", 6));
                columns.Add(new CustomColumnStruct(PatchBiz.PatchResources.GetString("ColumnHeader.AVRealtime"), "\"Computer\".\"Security\".\"Antivirus Software\".\"Antivirus\".\"Auto Protect\"", 7));
                columns.Add(new CustomColumnStruct(PatchBiz.PatchResources.GetString("ColumnHeader.PatternServer"), "\"Computer\".\"Security\".\"Antivirus Software\".\"Antivirus\".\"Virus Definition Server\"", 8));
                // The IP address comes from the computer's network data rather than from the
                // antivirus record.
                columns.Add(new CustomColumnStruct(PatchBiz.PatchResources.GetString("ColumnHeader.IPAddress"), CyviVia.ManagementSuite.Database.Bnf.Computer.Network.TcpIp.Address, 9));
                return columns.ToArray();
            }
        }
        #endregion "Subnodes"

        protected override string TableName
        {
            get { return "AntiVirus"; }
        }

        #region Images
        public override ImageList SmallImageList
        {
            get { return Global.Bitmaps._imageList; }
        }
        #endregion

        // Override for the new set of Columns
        protected override object BuildComputer(System.Data.DataRow row, System.Collections.ArrayList columnBnfs)
        {
            // Every row becomes a ComputerWithNoGroupMenuOptions that is handed this node's
            // ListView.
            ComputerWithNoGroupMenuOptions c = new ComputerWithNoGroupMenuOptions(row, columnBnfs);
            c.ListView = ListView;
            return c;
        }
    }
}
