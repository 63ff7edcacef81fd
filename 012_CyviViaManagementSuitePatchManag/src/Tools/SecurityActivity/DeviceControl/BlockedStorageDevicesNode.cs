/*
 * Configures a TypedBlockedDevicesNode subclass to list device-control actions with the code
 * DeviceControlSecondaryActionDenySharingExecution. The base class builds and runs the query, and
 * this class supplies what it needs: the table name, the search code, the eight display columns
 * and three mandatory query columns. The same code, formatted as decimal text, selects the chart
 * data through DateFilter.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections;

using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.DeviceControl
{
    public class BlockedStorageDevicesNode : TypedBlockedDevicesNode
    {
        /// <summary>
        /// Given to ColumnSettingsName so this node's column configuration has a name of its own,
        /// distinct from the sibling nodes.
        /// </summary>
        private const string ColumnSettingsNameOfBlockedStorageDevices = "BlockedStorageDevices";

        /// <summary>
        /// The base constructor has already set a generic Filter before this body runs. The
        /// assignment below overwrites it with a stricter one.
        /// </summary>
        public BlockedStorageDevicesNode()
            : base()
        {
            this.Type = CyviVia.ManagementSuite.PatchBiz.SecurityActivity.SecurityActivityType.DeviceControlActivity;
            this.Text = PatchResources.GetString("TreeNode.BlockedStorageDevices");
            this.ImageIndex = 111;
            this.SelectedImageIndex = this.ImageIndex;
            this.ColumnSettingsName = ColumnSettingsNameOfBlockedStorageDevices;
            // The integer value of the search code as text. For example, a value of N becomes "N".
            // Only GetChartData reads it.
            this.actionCodes = string.Format("{0}", (int)CyviVia.ManagementSuite.PatchBiz.SecurityActionCode.DeviceControlSecondaryActionDenySharingExecution);
            // The code compared in this filter is a literal. It is kept separately from SearchType
            // and actionCodes and does not follow them if they change.
            this.Filter = "\"Computer\".\"Display Name\" Exists AND \"Computer\".\"Security\".\"Device Control\".\"Action Code\" = 115";
        }
        
        protected override string TableName
        {
            get { return "DeviceControlAction"; }
        }

        protected override SecurityActionCode SearchType
        {
            // The base class uses this code both in its lazily created helper and in each SQL
            // query it builds.
            get { return SecurityActionCode.DeviceControlSecondaryActionDenySharingExecution; }
        }

        protected override CustomColumnStruct[] CustomColumnStructArray
        {
            get
            {
                // Rebuilt on every read. The trailing numbers 0 to 7 index the columns.
                return new CustomColumnStruct[]
                           {
                               new CustomColumnStruct(PatchResources.GetString("ColumnHeader.DateBlocked"), DeviceControlAction.ActionDateBnf, 0),
                               new CustomColumnStruct(Resources.GetString("ColumnHeader.DeviceName"), Database.Bnf.Computer.DisplayName, 1),
                               new CustomColumnStruct(PatchResources.GetString("ColumnHeader.User"), DeviceControlAction.UserNameBnf, 2),
                               new CustomColumnStruct(PatchResources.GetString("ColumnHeader.Description"), DeviceControlAction.DescriptionBnf, 3),
                               new CustomColumnStruct(PatchResources.GetString("ColumnHeader.HardwareID"), DeviceControlAction.HardwareIdBnf, 4),
                               new CustomColumnStruct(PatchResources.GetString("ColumnHeader.VolumeSerial"), DeviceControlAction.VolumeSerialBnf, 5),
                               new CustomColumnStruct(PatchResources.GetString("ColumnHeader.ConfigGUID"), DeviceControlAction.ConfigGUIDBnf, 6),
                               new CustomColumnStruct(PatchResources.GetString("ColumnHeader.InstancePath"), DeviceControlAction.InstancePathBnf, 7)
                           };
            }
        }

        /// <summary>
        /// Make sure these columns are always added.
        /// </summary>
        protected override void AddRequiredColumns(ArrayList columnBnfs, ArrayList qualifiers)
        {
            // After the base columns, the three columns below are appended only when missing, so
            // no duplicates appear. Each append is paired with an empty qualifier so the two lists
            // stay the same length and aligned.
            base.AddRequiredColumns(columnBnfs, qualifiers);

            if (!columnBnfs.Contains(DeviceControlAction.ActionCodeBnf))
            {
                columnBnfs.Add(DeviceControlAction.ActionCodeBnf);
                qualifiers.Add("");
            }

            if (!columnBnfs.Contains(DeviceControlAction.ConfigGUIDBnf))
            {
                columnBnfs.Add(DeviceControlAction.ConfigGUIDBnf);
                qualifiers.Add("");
            }

            if (!columnBnfs.Contains(DeviceControlAction.LocationIdBnf))
            {
                columnBnfs.Add(DeviceControlAction.LocationIdBnf);
                qualifiers.Add("");
            }
        }

        string actionCodes;

        /// <summary>
        /// Filters the chart by the code held in actionCodes rather than by the tree Filter.
        /// </summary>
        public override System.Data.DataTable GetChartData()
        {
            return DateFilter.GetDevicesControlChartData(actionCodes);
        }

        public override string Title
        {
            // Returns the localized node label assigned in the constructor.
            get { return Text; }
        }
    }
}
