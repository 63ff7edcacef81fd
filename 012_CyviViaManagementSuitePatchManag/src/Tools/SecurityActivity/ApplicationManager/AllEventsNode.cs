/*
 * Lists privilege management action rows in six fixed columns, limited to the action codes of
 * ApplicationManagerCodes. The constructor sets the tree text, the icon and a Filter that
 * restricts the Action Code column to those keys. When the list is shown, it records a telemetry
 * view event, lets the base class fill the items and then calls SetItemIDs on them. BuildComputer
 * wraps each DataRow in a ComputerWithEPSOptions, the type that AllEventsLowerPanel.Update reads
 * RawEventData from.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.Charts;
using static CyviVia.ManagementSuite.PatchBiz.SecurityActivity;
using CyviVia.ManagementSuite.WinConsole;
using System.Data;
using CyviVia.ManagementSuite.Database;
using Quamenia.ManagementSuite.Telemetry;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.ApplicationManager
{
	public class AllEventsNode : DateFilteredCustomColumnSetNode
    {
	    protected override CustomColumnStruct[] CustomColumnStructArray
        {
            get
            {
                // A new array is built on each access. Each entry pairs a localized header with a
                // quoted column path, and the third argument gives its position, from 0 to 5.
                return new[] 
                {
                    new CustomColumnStruct(PatchResources.GetString("PrivilegeManager.ActionDate"), ValroTroActionDate, 0),
                    new CustomColumnStruct(PatchResources.GetString("PrivilegeManager.UserName"), ValroTroUserName, 1),
                    new CustomColumnStruct(PatchResources.GetString("PrivilegeManager.ActionCode"), ValroTroActionCode, 2),
                    new CustomColumnStruct(PatchResources.GetString("PrivilegeManager.Description"), ValroTroDescription, 3),
                    new CustomColumnStruct(PatchResources.GetString("PrivilegeManager.Machine"), ValroTroMachine, 4),
                    new CustomColumnStruct(PatchResources.GetString("PrivilegeManager.RawEventData"), ValroTroRawEventData, 5)
                };
            }
        }

        /// <summary>
        /// Each path is a dotted name with every segment in double quotes. The Action Code path
        /// matches the one the constructor's Filter uses.
        /// </summary>
        private static readonly string ValroTroActionDate = "\"Computer\".\"Security\".\"Privilege Management Action\".\"Action Date\"";
        private static readonly string ValroTroUserName = "\"Computer\".\"Security\".\"Privilege Management Action\".\"User Name\"";
        private static readonly string ValroTroActionCode = "\"Computer\".\"Security\".\"Privilege Management Action\".\"Action Code\"";
        private static readonly string ValroTroDescription = "\"Computer\".\"Security\".\"Privilege Management Action\".\"Description\"";
        private static readonly string ValroTroMachine = "\"Computer\".\"Security\".\"Privilege Management Action\".\"Machine\"";
        private static readonly string ValroTroRawEventData = "\"Computer\".\"Security\".\"Privilege Management Action\".\"Raw Event Data\"";

        public AllEventsNode() : base()
        {
            this.Text = PatchResources.GetString("PrivilegeManagement.AllEventsNode");
            ImageIndex = 111;
            SelectedImageIndex = this.ImageIndex;
            // Builds a parenthesised, comma-separated list of the code keys. For example, keys 1,
            // 2 and 3 give "(1,2,3," and then "(1,2,3)" once the trailing comma is removed. At
            // least one key is needed for the list to keep its opening parenthesis.
            var actionCodeValues = "(";
            foreach (var codeValue in PatchBiz.SecurityActivity.ApplicationManagerCodes)
            {
                actionCodeValues += codeValue.Key.ToString() + ",";
            }
            actionCodeValues = actionCodeValues.Remove(actionCodeValues.Length - 1);
            actionCodeValues += ")";
            this.Filter = "\"Computer\".\"Security\".\"Privilege Management Action\".\"Action Code\" in " + actionCodeValues;
        }

        /// <summary>
        /// The telemetry call is wrapped so that a failure is only logged and the list is still
        /// shown.
        /// </summary>
        protected override void OnShowListItems(ArrayList items)
        {
            try
            {
                Telemetry.TrackEvent(
                    Telemetry.Component.WinConsole,
                    Telemetry.Functionality.Analytics,
                    Telemetry.FunctionalityAction.ViewScreen,
                    new Dictionary<string, string> {
                        {"AllEventsNode", ""}
                  });
            }
            catch (Exception e)
            {
                RollingLog.Log($"Error in telemetry for AllEventsNode: {e.Message}");
            }
            // The base class fills the items first, so SetItemIDs runs on the populated list.
            base.OnShowListItems(items);
            SetItemIDs(items);
        }

        public override string Title => this.Text;
        public override ImageList SmallImageList => Global.Bitmaps._imageList;

        protected override string TableName => "PrivilegeManagementAction";

        /// <summary>
        /// Each result row becomes a ComputerWithEPSOptions, which is the node type the lower panel
        /// looks for.
        /// </summary>
        protected override Object BuildComputer(DataRow row, ArrayList columnBnfs)
        {
            return new ComputerWithEPSOptions(row, columnBnfs);
        }

        /// <summary>
        /// Left empty, so no columns are added beyond those in CustomColumnStructArray.
        /// </summary>
        protected override void AddRequiredColumns(ArrayList columnBnfs, ArrayList qualifiers)
        {
        }

        public override DataTable GetChartData()
        {
            return DateFilter.GetPrivilegeManagementEventsChartData();
        }

        /// <summary>
        /// Makes this node the tree's selected node before the base class handles the double-click.
        /// </summary>
        public override bool DoubleClick(RowHelper rh, string columnName)
        {
            TreeView.SelectedNode = this;
            return base.DoubleClick(rh, columnName);
        }
    }
}
