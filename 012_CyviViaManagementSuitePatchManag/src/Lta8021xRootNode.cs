/*
 * Root tree node for 802.1x install files: its list shows one Lta8021xConfigNode per file name
 * from RadiusProxyInstallBuilder. Its context menu opens the configuration dialog and, on a core
 * server for a user with the edit right, a publish form. Forms from the ScanAndBlock console
 * assembly are created by name at runtime with Activator.CreateInstance rather than referenced
 * directly. Every path that shows the Configure8021xPS dialog goes through ShowConfiguration,
 * which applies read-only mode when the user lacks the edit right.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Console.Property;

namespace CyviVia.ManagementSuite.PatchManagement
{
    public class Lta8021xRootNode : TreeListNode
    {
        static bool UserHasEditRight
        {
            get
            {
                return ResolutionFactory.CheckRights(DALSALORRights.VulnerabilityEdit);
            }
        }

        public string Name
        {
            get { return base.Text; }
        }

        /// <summary>
        /// The node text comes from resources; 93 is used for both image indexes.
        /// </summary>
        public Lta8021xRootNode()
            : base(PatchResources.GetString("TreeListNode.Lta8021xRootNode"), 93, 93)
        { 
        }

        protected override void OnShowContextMenu(WinConsoleContextMenu menu)
        {
            menu.Add(new WinConsoleMenuItem("@" + PatchResources.GetString("PatchMenuItem.Configure8021xSettings"), new EventHandler(this.OnConfigure8021xMenuItemClick), false, UserHasEditRight));
            // The separator and publish item appear only on a core server for a user with the edit
            // right.
            if (GlobalBiz.IsCoreServer() && UserHasEditRight)
            {
                menu.Add("-");
                menu.Add(PatchResources.GetMenuString("PatchMenuItem.PublishTrustedAccessSettings"), new EventHandler(this.HandlePublishTrustedAccessSettingsClick));
            }

            // Base menu items are added after this node's own items.
            base.OnShowContextMenu(menu);
        }

        private void HandlePublishTrustedAccessSettingsClick(object sender, EventArgs e)
        {
            CyviVia.ManagementSuite.WinConsole.Tools.IRemediationFormDisplayer rfd = Lta8021xRootNode.GetScanAndBlockFormDisplayer();
            rfd.ShowPublishForm();
        }

        /// <summary>
        /// CreateInstance loads the named assembly and calls the type's parameterless constructor;
        /// the cast throws if the created object is not a Form.
        /// </summary>
        public static Form GetScanAndBlockForm(string formName)
        {
            String assemblyClassName = "CyviVia.ManagementSuite.ScanAndBlock.Winconsole." + formName;
            String assemblyFileName = "CyviVia.ManagementSuite.ScanAndBlock.Winconsole";
            System.Runtime.Remoting.ObjectHandle objHandle = System.Activator.CreateInstance(assemblyFileName, assemblyClassName);
            return (Form)objHandle.Unwrap();
        }

        /// <summary>
        /// Same runtime creation as GetScanAndBlockForm, with a fixed type name cast to the
        /// remediation form displayer interface.
        /// </summary>
        public static CyviVia.ManagementSuite.WinConsole.Tools.IRemediationFormDisplayer GetScanAndBlockFormDisplayer()
        {

            String assemblyClassName = "CyviVia.ManagementSuite.ScanAndBlock.Winconsole.RemediationFormDisplayer";
            String assemblyFileName = "CyviVia.ManagementSuite.ScanAndBlock.Winconsole";
            System.Runtime.Remoting.ObjectHandle objHandle = System.Activator.CreateInstance(assemblyFileName, assemblyClassName);
            return (CyviVia.ManagementSuite.WinConsole.Tools.IRemediationFormDisplayer)objHandle.Unwrap();
        }

        public static void ShowRemediationServersPanel()
        {
            // The panel is selected by its localized name, so it must match the name the dialog
            // uses.
            string MasterPanel = PatchResources.GetString("Lta.8021x.Remediation.SettingsNodeName");

            Configure8021xPS configps = new Configure8021xPS();
            configps.SelectPanelByName(MasterPanel);
            Lta8021xRootNode.ShowConfiguration(configps);
        }

        /// <summary>
        /// If PanelManager8021x is null, the dialog opens without loading the file; any exception
        /// while loading or showing is caught and ignored.
        /// </summary>
        public static void ShowRadiusServerPanel(string file)
        {
            string MasterPanel = PatchResources.GetString("Lta.8021x.RadiusServer.SettingsNodeName");

            Configure8021xPS configps = new Configure8021xPS();
            try
            {
                if (configps.PanelManager8021x != null)
                {
                    configps.PanelManager8021x.RadiusServerPanel.LoadSettingsFromFile(file);
                    configps.SelectPanel(configps.PanelManager8021x.RadiusServerPanel);
                }
                Lta8021xRootNode.ShowConfiguration(configps);

            }
            catch { }
        }

        public void OnConfigure8021xMenuItemClick(object sender, EventArgs e)
        {
            Configure8021x();
            Refresh(true);
        }

        /// <summary>
        /// Loads generic settings rather than one file's, so this opens the dialog for general
        /// configuration.
        /// </summary>
        public bool Configure8021x()
        {
            Configure8021xPS configps = new Configure8021xPS();

            configps.PanelManager8021x.RadiusServerPanel.LoadGenericSettings();

            Lta8021xRootNode.ShowConfiguration(configps);
            return true;
        }

        /// <summary>
        /// Read-only mode is applied before the modal ShowDialog, and Refresh runs only after the
        /// dialog closes.
        /// </summary>
        private static void ShowConfiguration(Configure8021xPS configps)
        {
            WinConsole.Tools.CoreSync.MakeReadOnly.ApplyReadOnlyMode(configps, null, !UserHasEditRight);
            configps.ShowDialog();
            configps.Refresh();
        }


        protected override void OnInitializeColumns(WinConsoleListView listView)
        {
            listView.Columns.Add("Name", PatchResources.GetString("ColumnHeader.Name"));
        }

        /// <summary>
        /// A null list gets nothing; otherwise one child with image 75 is added per install file
        /// name.
        /// </summary>
        protected override void OnShowListItems(ArrayList items)
        {
            if (items == null)
                return;

            ArrayList names = RadiusProxyInstallBuilder.GetInstallFileNames();
            foreach (string name in names)
            {
                items.Add(new Lta8021xConfigNode(name, 75, 75));
            }
        }
    }
}
