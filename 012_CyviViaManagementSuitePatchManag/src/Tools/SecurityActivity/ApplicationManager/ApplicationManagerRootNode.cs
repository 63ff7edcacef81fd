/*
 * Root tree node for the privilege management section. It offers no report view, column
 * configuration or child sorting, and it searches by date range only. On first expansion it
 * creates a single AllEventsNode child, and each time its columns are initialized it records a
 * telemetry view event.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;
using Quamenia.ManagementSuite.Telemetry;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.ApplicationManager
{
    internal class ApplicationManagerRootNode : TreeListNode
    {
        public ApplicationManagerRootNode()
        {
            this.Text = PatchResources.GetString("PrivilegeManagement.SecurityNodeName");
            this.ImageIndex = 170;
            this.SelectedImageIndex = this.ImageIndex;
        }

        public override bool CanViewAsReport => false;

        public override bool CanConfigureColumns => false;

        public override bool SortChildren { get { return false; } }

        public override bool CanSearchDateRangeOnly => true;

        protected override void OnShowTreeNodes()
        {
            // This guard stops a second AllEventsNode from being added when the method runs again.
            if (this.Nodes.Count != 0)
                return;

            var allEventsNode = new AllEventsNode();
            this.Nodes.Add(allEventsNode);
        }

        protected override void OnInitializeColumns(WinConsoleListView listView)
        {
            // Base initialization runs first. A telemetry failure after it is only written to the
            // rolling log.
            base.OnInitializeColumns(listView);
            try
            {
                Telemetry.TrackEvent(
                    Telemetry.Component.WinConsole,
                    Telemetry.Functionality.Analytics,
                    Telemetry.FunctionalityAction.ViewScreen,
                    new Dictionary<string, string> {
                        {"PrivilegeManagementRootNode", ""}
                });
            }
            catch (Exception e)
            {
                RollingLog.Log($"Error in telemetry for PrivilegeManagementRootNode: {e.Message}");
            }
        }
    }
}
