/*
 * Shows the antivirus settings dialog for one AgentBehavior as a property sheet of panel pages.
 * The constructor marks the behavior as Windows, builds the panel manager, loads the page list
 * from PanelXML, hides the header and title panels, then switches the form to read-only when the
 * user lacks read-write console rights. When the form is shown it either closes, if setup failed,
 * or opens the page named by StartPanel. Restore Defaults resets the behavior's values and has the
 * panel manager refill every page. F1 opens the antivirus settings help topic.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using CyviVia.ManagementSuite.ldPropertySheet;
using Quamenia.ManagementSuite.Telemetry;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchManagement.Antivirus.AntivirusSettings;
using CyviVia.ManagementSuite.RepsAndRights;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.WinConsole.Tools.CoreSync;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.UserManagement.Business;

namespace CyviVia.ManagementSuite.PatchManagement.Antivirus
{
    public class AntivirusSettingsForm : ldPropertySheetDialog
    {
        /// <summary>
        /// Set by SetPropertySheet and left null when setup throws; the Shown and Restore Defaults
        /// handlers test for null before using it.
        /// </summary>
        private AntivirusSettingsPanelManager _panelManager;
        /// <summary>
        /// Page identifiers handed to the panel manager's SelectPanel when the form is first shown.
        /// </summary>
        public enum Panels
        {
            GeneralSettings,
            RealTimeScan,
            ManualScan,
            ScheduledScan,
            UpdateSettings,
            QuarantineBackup
        }
        private Panels startPanel = Panels.GeneralSettings;
        private System.Windows.Forms.Button buttonRestoreDefaults;
        /// <summary>
        /// Must be set before the form is shown, since it is read only once, in the Shown handler.
        /// </summary>
        public Panels StartPanel
        {
            get { return startPanel; }
            set { startPanel = value; }
        }
        public AntivirusSettingsForm(TreeListNode alternateParentNode, AgentBehavior ab)
        {
            InitializeComponent();

            // Set before the behavior is passed to SetPropertySheet, so the panel manager is built
            // from a behavior that already carries the Windows OS type.
            ab.OSType = PatchResources.GetString("ColumnValue.OSType.Windows");
            SetPropertySheet(alternateParentNode, ab);

            HideHeaderPanels();
            HideTitlePanel();

            // True only when the user holds read-write rights on the console; the negated value
            // asks ApplyReadOnlyMode to lock the form and this behavior.
            bool isRWConsole = ResolutionFactory.CheckRights(DALSALORRights.DALSALORConsole, DALSALORRights.DALSALORRights_rw);

            global::CyviVia.ManagementSuite.WinConsole.Tools.CoreSync.MakeReadOnly.ApplyReadOnlyMode(this, ab, !isRWConsole);
        }

        /// <summary>
        /// Builds the ldPropertySheet XML given to LoadXML: one Collection element per panel, each
        /// naming a panel class and the PatchManagement assembly it is loaded from.
        /// </summary>
        private string PanelXML
        {
            get
            {
                // order appears here
                StringBuilder sXmlData = new StringBuilder(
                    "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n" +
                    "<ldPropertySheet xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">\r\n");

                sXmlData.Append(
                    "<Collection \r\n" +
                    "class=\"CyviVia.ManagementSuite.PatchManagement.Antivirus.AntivirusSettings.GeneralSettingsPanel\" assemblyName=\"PatchManagement\" assemblyPath=\"PatchManagement.dll\">\r\n" +
                    "</Collection>\r\n");

                sXmlData.Append(
                    "<Collection \r\n" +
                    "class=\"CyviVia.ManagementSuite.PatchManagement.Antivirus.AntivirusSettings.RealTimeScanPanel\" assemblyName=\"PatchManagement\" assemblyPath=\"PatchManagement.dll\">\r\n" +
                    "</Collection>\r\n");

                sXmlData.Append(
                    "<Collection \r\n" +
                    "class=\"CyviVia.ManagementSuite.PatchManagement.Antivirus.AntivirusSettings.ManualScanPanel\" assemblyName=\"PatchManagement\" assemblyPath=\"PatchManagement.dll\">\r\n" +
                    "</Collection>\r\n");

                sXmlData.Append(
                    "<Collection \r\n" +
                    "class=\"CyviVia.ManagementSuite.PatchManagement.Antivirus.AntivirusSettings.ScheduledScanPanel\" assemblyName=\"PatchManagement\" assemblyPath=\"PatchManagement.dll\">\r\n" +
                    "</Collection>\r\n");

                sXmlData.Append(
                    "<Collection \r\n" +
                    "class=\"CyviVia.ManagementSuite.PatchManagement.Antivirus.AntivirusSettings.UpdateSettingsPanel\" assemblyName=\"PatchManagement\" assemblyPath=\"PatchManagement.dll\">\r\n" +
                    "</Collection>\r\n");

                sXmlData.Append(
                    "<Collection \r\n" +
                    "class=\"CyviVia.ManagementSuite.PatchManagement.Antivirus.AntivirusSettings.LegacyUpdateSettingsPanel\" assemblyName=\"PatchManagement\" assemblyPath=\"PatchManagement.dll\">\r\n" +
                    "</Collection>\r\n");

                sXmlData.Append(
                    "<Collection \r\n" +
                    "class=\"CyviVia.ManagementSuite.PatchManagement.Antivirus.AntivirusSettings.QuarantineBackupPanel\" assemblyName=\"PatchManagement\" assemblyPath=\"PatchManagement.dll\">\r\n" +
                    "</Collection>\r\n");

                sXmlData.Append("</ldPropertySheet>\r\n");
                return sXmlData.ToString();
            }
        }
        /// <summary>
        /// Any failure while building the panel manager or loading the XML is only traced, so the
        /// dialog can still open with _panelManager unset or with no pages. On failure _panelManager
        /// is cleared, the Shown handler then closes the dialog and Restore Defaults does nothing.
        /// </summary>
        private void SetPropertySheet(TreeListNode alternateParentNode, AgentBehavior ab)
        {
            try
            {
				_panelManager = new AntivirusSettingsPanelManager(alternateParentNode, ab, this);
                // The manager is linked to this dialog and stored in the base class's panelManager
                // before LoadXML runs.
                _panelManager.Dialog = this;
                this.panelManager = this._panelManager;
                // The title is the localized antivirus behavior type followed by the manager's
                // Name in parentheses, e.g. "<type text> (<name>)".
                this.DialogTitle = $"{PatchResources.GetString("BehaviorTypeEnum.AV")} ({_panelManager.Name})";
                LoadXML(PanelXML);
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("Exception loading Ldpropertysheet " + ex.Message);
                _panelManager = null;
            }
        }
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AntivirusSettingsForm));
            this.buttonRestoreDefaults = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ldPropertySheetCtrl
            // 
            resources.ApplyResources(this.ldPropertySheetCtrl, "ldPropertySheetCtrl");
            this.ldPropertySheetCtrl.Load += new System.EventHandler(this.ldPropertySheetCtrl_Load);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            // 
            // helpButton
            // 
            resources.ApplyResources(this.helpButton, "helpButton");
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            // 
            // titlePanel
            // 
            resources.ApplyResources(this.titlePanel, "titlePanel");
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            // 
            // minimizeButton
            // 
            resources.ApplyResources(this.minimizeButton, "minimizeButton");
            // 
            // buttonRestoreDefaults
            // 
            resources.ApplyResources(this.buttonRestoreDefaults, "buttonRestoreDefaults");
            this.buttonRestoreDefaults.Name = "buttonRestoreDefaults";
            this.buttonRestoreDefaults.Click += new System.EventHandler(this.buttonRestoreDefaults_Click);
            // 
            // AntivirusSettingsForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buttonRestoreDefaults);
            this.DialogTitle = "Antivirus settings";
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "AntivirusSettingsForm";
            this.ShowIcon = false;
            this.Shown += new System.EventHandler(this.AntivirusSettingsForm_Shown);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AntivirusSettingsForm_HelpRequested);
            this.Controls.SetChildIndex(this.dialogLabel, 0);
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.Controls.SetChildIndex(this.cancelButton, 0);
            this.Controls.SetChildIndex(this.okButton, 0);
            this.Controls.SetChildIndex(this.ldPropertySheetCtrl, 0);
            this.Controls.SetChildIndex(this.titlePanel, 0);
            this.Controls.SetChildIndex(this.helpButton, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.buttonRestoreDefaults, 0);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Disables OK and hides Restore Defaults so the settings can be viewed but not saved or
        /// reset.
        /// </summary>
        public void MakeReadOnly()
        {
            OkButtonEnable = false;
            this.buttonRestoreDefaults.Visible = false;
        }

        private void AntivirusSettingsForm_Shown(object sender, System.EventArgs e)
        {
            // Setup failed in SetPropertySheet, so the dialog is closed as soon as it appears
            // instead of showing empty pages.
            if (_panelManager == null)
            {
                Close();
                return;
            }
            _panelManager.SelectPanel(StartPanel);
        }

        private void ldPropertySheetCtrl_Load(object sender, System.EventArgs e)
        {

        }

        private void buttonRestoreDefaults_Click(object sender, System.EventArgs e)
        {
            if (_panelManager == null)
                return;
            // Values are cleared first so LoadBehaviorDefaults starts from an empty set, then
            // RestoreControls copies the reloaded values back into the page controls.
            _panelManager.agentBehavior.values.Clear();
            _panelManager.agentBehavior.LoadBehaviorDefaults();
            _panelManager.RestoreControls();
        }

        private void AntivirusSettingsForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            HelpApi.Help.ShowHelp(HelpIDs.Behaviors_AntivirusSettings);
            hlpevent.Handled = true;  // Stops the system from reopening the help file
        }
    }
}
