/*
 * Tree node listing device-control actions whose action code is the decoy device code, read from
 * the DeviceControlAction table. The constructor sets the node type, label, icon, saved-column key
 * and a filter on that code. The overrides supply the table name, the search code, twelve default
 * columns and the chart data. AddRequiredColumns appends three columns to the fetched set when the
 * caller's list lacks them.
 */
using System;
using System.Text;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.SoftwareDistribution.WinUI;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using System.Collections;
using System.Data;


namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.DeviceControl
{
    public class OtherBlockedDevicesNode : TypedBlockedDevicesNode
    {
        private const string ColumnSettingsNameOfOtherBlockedDevices = "OtherBlockedDevices";
        /// <summary>
        /// Holds the decoy action code as a decimal string; GetChartData passes it to the date
        /// filter.
        /// </summary>
        private string actionCodes = null;

        public OtherBlockedDevicesNode()
        {
            Type = PatchBiz.SecurityActivity.SecurityActivityType.OtherBlockedDevice;
            Text = PatchBiz.PatchResources.GetString("TreeNode.OtherBlockedDevices");
            // The selected image uses the same index, so the icon does not change when the node is
            // selected.
            ImageIndex = 111;
            SelectedImageIndex = ImageIndex;
            ColumnSettingsName = ColumnSettingsNameOfOtherBlockedDevices;
            actionCodes = string.Format("{0}", (int)SecurityActionCode.DECOY_DEVICE_CODE);
            // The filter requires a display name and matches the action code, which is appended as
            // its integer value, the same form used in actionCodes.
            this.Filter = @"""Computer"".""Display Name"" Exists AND ""Computer"".""Security"".""Device Control"".""Action Code"" = " +
                               (int)SecurityActionCode.DECOY_DEVICE_CODE;
        }

        protected override string TableName
        {
            get { return "DeviceControlAction"; }
        }
        
        protected override SecurityActionCode SearchType
        {
            get { return SecurityActionCode.DECOY_DEVICE_CODE; }
        }

        /// <summary>
        /// A new array is built on each read; the third arguments run 0 through 11 in list order.
        /// </summary>
        protected override CustomColumnStruct[] CustomColumnStructArray 
        {
            get
            {
                return new CustomColumnStruct[] 
                {
                    new CustomColumnStruct(PatchResources.GetString("ColumnHeader.DateBlocked"), DeviceControlAction.ActionDateBnf, 0),
                    new CustomColumnStruct(WinConsole.Resources.GetString("ColumnHeader.DeviceName"), Database.Bnf.Computer.DisplayName, 1),
                    new CustomColumnStruct(PatchResources.GetString("ColumnHeader.User"), DeviceControlAction.UserNameBnf, 2),
                    new CustomColumnStruct(PatchResources.GetString("ColumnHeader.Description"), DeviceControlAction.DescriptionBnf, 3),
                    new CustomColumnStruct(PatchResources.GetString("ColumnHeader.HardwareID"), DeviceControlAction.HardwareIdBnf, 4),
                    new CustomColumnStruct(PatchResources.GetString("ColumnHeader.Service"), DeviceControlAction.ServiceBnf, 5),
                    new CustomColumnStruct(PatchResources.GetString("ColumnHeader.DeviceClass"), DeviceControlAction.DeviceClassBnf, 6),
                    new CustomColumnStruct(PatchResources.GetString("ColumnHeader.Enumerator"), DeviceControlAction.EnumeratorBnf, 7),
                    new CustomColumnStruct(PatchResources.GetString("ColumnHeader.VendorID"), DeviceControlAction.VendorIdBnf, 8),
                    new CustomColumnStruct(PatchResources.GetString("ColumnHeader.DeviceID"), DeviceControlAction.DeviceIdBnf, 9),
                    new CustomColumnStruct(PatchResources.GetString("ColumnHeader.ConfigGUID"), DeviceControlAction.ConfigGUIDBnf, 10),
                    new CustomColumnStruct(PatchResources.GetString("ColumnHeader.InstancePath"), DeviceControlAction.InstancePathBnf, 11)
                };
            }
        }

        /// <summary>
        /// Runs the base additions first, then adds ActionCode, ConfigGUID and LocationId only when
        /// they are absent, so repeated calls add no duplicates. Each added column gets an empty
        /// qualifier, which keeps columnBnfs and qualifiers the same length so entry i of one
        /// matches entry i of the other.
        /// </summary>
        protected override void AddRequiredColumns(ArrayList columnBnfs, ArrayList qualifiers)
        {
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

        public override DataTable GetChartData()
        {
            return DateFilter.GetDevicesControlChartData(actionCodes);
        }

        /// <summary>
        /// Title is the localized tree label set in the constructor.
        /// </summary>
        public override string Title
        {
            get { return Text; }
        }
    }
}
