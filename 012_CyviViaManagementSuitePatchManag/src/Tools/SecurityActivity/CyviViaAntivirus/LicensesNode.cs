/*
 * Shared base for the license expiration list nodes. It sets the activity type, names the
 * AntiVirus table, builds the column set, and wraps each result row as a computer item bound to
 * the node's list view. Subclasses supply only the filter, the counts and the chart data. They use
 * MinimumExpirationDate as the threshold that separates current licenses from expired ones. The
 * column set depends on the concrete subclass: the unknown-expiration node gets only the device
 * name and operating system columns.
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
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus
{
	// This node is used as the parent for the three child nodes for Up to date, out of date and unknown license expiration date
	public abstract class LicensesNode : CustomColumnSetNode
	{
        #region "Properties"
        public override bool CanViewAsReport
        {
            get { return true; }
        }
        /// <summary>
        /// Formats the chart-data threshold date through the database layer so it can be embedded
        /// in a quoted filter string. It is read anew each time a filter is built.
        /// </summary>
        protected string MinimumExpirationDate
        {
            get
            {
                return Database.DBCache.db.PrepToString(PatchBiz.Charts.ChartData.MinimumExpirationDate);
            }
        }
        #endregion "Properties"

        #region "Construction"
		public LicensesNode()
		{
			Type = PatchBiz.SecurityActivity.SecurityActivityType.AntivirusDefinition;
		}
        #endregion "Construction"

        #region "Subnodes and special columns"
        /// <summary>
        /// Builds a new array on every read. For the up-to-date and out-of-date nodes the list
        /// order is expiration date (3), device name (1), OS name (2), license number (4), product
        /// name (5) and period (6). The unknown node gets only device name (1) and OS name (2).
        /// </summary>
        protected override PatchManagement.Tools.SecurityActivity.CustomColumnStruct[] CustomColumnStructArray
        {
            get
            {
                List<CustomColumnStruct> columns = new List<CustomColumnStruct>();

                // Type test on the concrete subclass. Another subclass whose rows lack an
                // expiration date would need the same check here and below.
                if (!(this is LicensesUnknownNode))
                {
                    columns.Add(new CustomColumnStruct(
                            PatchBiz.PatchResources.GetString("ColumnHeader.LicenseExpirationDate"),
                            "\"Computer\".\"Security\".\"Antivirus Software\".\"Antivirus\".\"License Expiration Date\"",
                            3));
                }

                columns.Add(
                        new CustomColumnStruct(
                            Resources.GetString("ColumnHeader.DeviceName"),
                            Database.Bnf.Computer.DisplayName,
                            1));

                columns.Add(
                        new CustomColumnStruct(
                            Resources.GetString("ColumnHeader.OsName"),
                            Database.Bnf.Computer.OperatingSystem.Name,
                            2));

                if (!(this is LicensesUnknownNode))
                {
                    columns.Add(
                            new CustomColumnStruct(
                                PatchBiz.PatchResources.GetString("ColumnHeader.LicenseNumber"),
                                "\"Computer\".\"Security\".\"Antivirus Software\".\"Antivirus\".\"License Number\"",
                                4));

                    columns.Add(
                            new CustomColumnStruct(
                                PatchBiz.PatchResources.GetString("ColumnHeader.LicenseProductName"),
                                "\"Computer\".\"Security\".\"Antivirus Software\".\"Antivirus\".\"License Product Name\"",
                                5));

                    columns.Add(
                            new CustomColumnStruct(
                                PatchBiz.PatchResources.GetString("ColumnHeader.LicensePeriod"),
                                "\"Computer\".\"Security\".\"Antivirus Software\".\"Antivirus\".\"License Period\"",
                                6));
                }

                return columns.ToArray();
            }
        }
        #endregion "Subnodes"

        #region Images
        /// <summary>
        /// Returns the shared global image list rather than one per node.
        /// </summary>
        public override ImageList SmallImageList
        {
            get { return Global.Bitmaps._imageList; }
        }
        #endregion

        protected override string TableName
        {
            get { return "AntiVirus"; }
        }

        // Override for the new set of Columns
        protected override object BuildComputer(System.Data.DataRow row, System.Collections.ArrayList columnBnfs)
        {
            // Each row becomes a ComputerWithNoGroupMenuOptions that is handed this node's
            // ListView before being returned.
            ComputerWithNoGroupMenuOptions c = new ComputerWithNoGroupMenuOptions(row, columnBnfs);
            c.ListView = ListView;
            return c;
        }
    }
}
