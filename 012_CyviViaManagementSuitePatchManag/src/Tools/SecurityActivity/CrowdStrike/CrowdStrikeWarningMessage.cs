/*
 * A single shared instance adds a hidden warning panel holding a link label to the top of a
 * TreeListControl's list area. The panel is shown only while a CrowdStrike devices node or device
 * node is selected and the connection status is not OK. GetConnectionStatus reports NoCredentials
 * when no config is stored and InvalidCredentials when a Ping fails. Clicking the link opens the
 * CrowdStrikeActionCenter dialog and checks the status again. SetUpToolControls must run before
 * any selection event or click, because it creates the panel and label fields that those handlers
 * use.
 */
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.CrowdStrike;
using CyviVia.ManagementSuite.PatchManagement.CrowdStrike;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CrowdStrike;
using CyviVia.ManagementSuite.WinConsole;
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CrowdStrike
{
    internal class CrowdStrikeWarningMessage
    {
        /// <summary>
        /// Each value selects the warning text. OK maps to empty text, which keeps the panel
        /// hidden.
        /// </summary>
        internal enum ConnectionStatus
        {
            NoCredentials,
            OK,
            InvalidCredentials,
        }

        /// <summary>
        /// Created lazily by Instance under the padlock lock, so concurrent callers share one
        /// object.
        /// </summary>
        private static CrowdStrikeWarningMessage _instance = null;

        private static readonly object padlock = new object();

        private LinkLabel crowdStrikeWarning;
        private Panel crowdStrikeWarningPanel;

        private CrowdStrikeWarningMessage()
        {
        }

        public static CrowdStrikeWarningMessage Instance
        {
            get
            {
                lock (padlock)
                {

                    if (_instance == null)
                    {
                        _instance = new CrowdStrikeWarningMessage();
                    }

                    return _instance;
                }
            }
        }

        /// <summary>
        /// The panel is found by its name, so calling this again for the same control adds neither
        /// a second panel nor a second AfterSelect handler. The fields then hold the panel created
        /// most recently.
        /// </summary>
        public void SetUpToolControls(TreeListControl treeListControl)
        {
            if (!IsCrowdStrikeWarnningAdded(treeListControl))
            {
                crowdStrikeWarningPanel = new System.Windows.Forms.Panel();
                treeListControl.ListViewSplitContainer.Panel1.Controls.Add(crowdStrikeWarningPanel);
                crowdStrikeWarningPanel.AutoSize = true;
                crowdStrikeWarningPanel.BackColor = System.Drawing.ColorTranslator.FromHtml("#d50000");
                crowdStrikeWarningPanel.Dock = System.Windows.Forms.DockStyle.Top;
                crowdStrikeWarningPanel.Location = new System.Drawing.Point(0, 28);
                crowdStrikeWarningPanel.MinimumSize = new System.Drawing.Size(0, 30);
                crowdStrikeWarningPanel.Name = "crowdStrikeWarningPanel";
                crowdStrikeWarningPanel.Size = new System.Drawing.Size(503, 100);
                crowdStrikeWarningPanel.TabIndex = 1;
                crowdStrikeWarningPanel.Visible = false;

                crowdStrikeWarning = new LinkLabel();
                crowdStrikeWarningPanel.Controls.Add(crowdStrikeWarning);
                crowdStrikeWarning.AutoSize = true;
                crowdStrikeWarning.Dock = System.Windows.Forms.DockStyle.Top;
                crowdStrikeWarning.Location = new System.Drawing.Point(0, 0);
                // A height of 0 sets no height limit. Capping the width at the panel's width makes
                // the auto-sized label wrap its text, and the SizeChanged handler below keeps the
                // cap in step.
                crowdStrikeWarning.MaximumSize = new System.Drawing.Size(crowdStrikeWarningPanel.Width, 0);
                crowdStrikeWarning.Padding = new System.Windows.Forms.Padding(3, 3, 3, 3);
                // The text comes from a live connection check. Visibility follows from it: the
                // panel shows only when a warning string is returned.
                UpdateWarrningMessageText();
                crowdStrikeWarningPanel.Visible = !string.IsNullOrWhiteSpace(crowdStrikeWarning.Text);
                crowdStrikeWarning.LinkColor = System.Drawing.Color.White;
                crowdStrikeWarning.Click += crowdStrikeWarning_Clicked;

                crowdStrikeWarningPanel.SizeChanged += (object sender, EventArgs e) => {
                    crowdStrikeWarning.MaximumSize = new System.Drawing.Size(crowdStrikeWarningPanel.Width, 0);
                };

                treeListControl.TreeView.AfterSelect += HandleTreeViewAfterSelect;
            }
        }

        private void UpdateWarrningMessageText()
        {
            crowdStrikeWarning.Text = GetConnectionStatusResourceString(GetConnectionStatus());
        }

        /// <summary>
        /// NoCredentials and InvalidCredentials each map to their resource string. OK and any other
        /// value give an empty string.
        /// </summary>
        private string GetConnectionStatusResourceString(ConnectionStatus connectionStatus)
        {
            switch(connectionStatus)
            {
                case ConnectionStatus.NoCredentials:
                    return PatchResources2.CrowdstrikeEmptyCredentialsWarning;
                case ConnectionStatus.OK:
                    return string.Empty;
                case ConnectionStatus.InvalidCredentials:
                    return PatchResources2.CrowdstrikeInvalidCredentialsWarning;

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Matches only controls whose exact type is Panel and whose name is
        /// crowdStrikeWarningPanel. A subclass of Panel does not match.
        /// </summary>
        private bool IsCrowdStrikeWarnningAdded(TreeListControl treeListControl)
        {
            foreach (var control in treeListControl.ListViewSplitContainer.Panel1.Controls)
            {
                if (control.GetType() == typeof(Panel))
                {
                    if (((Panel)control).Name == "crowdStrikeWarningPanel")
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The checks compare exact types, so a subclass of either node hides the panel. The
        /// connection is checked on every qualifying selection.
        /// </summary>
        public void HandleTreeViewAfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node.GetType() == typeof(CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CrowdStrike.CrowdStrikeDevicesNode)
                || e.Node.GetType() == typeof(CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CrowdStrike.CrowdStrikeDeviceNode))
            {
                var connectionStatus = GetConnectionStatus();
                EnableCrowdStrikeWarning(true, connectionStatus);
            }
            else
            {
                EnableCrowdStrikeWarning(false);
            }
        }

        /// <summary>
        /// The default status of OK means that EnableCrowdStrikeWarning(false) always hides the
        /// panel. The text is refreshed only when the panel is shown, and that refresh runs a
        /// second status check.
        /// </summary>
        private void EnableCrowdStrikeWarning(bool enable, ConnectionStatus connectionStatus = ConnectionStatus.OK)
        {
            if (enable && connectionStatus != ConnectionStatus.OK)
            {
                UpdateWarrningMessageText();
                crowdStrikeWarningPanel.Visible = true;
            }
            else
            {
                crowdStrikeWarningPanel.Visible = false;
            }
        }

        /// <summary>
        /// Loads the stored config and its endpoint, builds a connector from the client id, the
        /// secret and the base URL, and then pings it.
        /// </summary>
        private ConnectionStatus GetConnectionStatus()
        {
            var crowdStrikeConfig = CrowdStrikeConfig.GetCrowdStrikeConfig();
            if(crowdStrikeConfig == null)
            {
                return ConnectionStatus.NoCredentials;
            }
            var crowdStrikeEndpoint = CrowdStrikeEndpoint.GetById(crowdStrikeConfig.CrowdStrikeEndpoint_Idn);
            var csc = new Quamenia.ManagementSuite.CrowdStrikeConnector.CrowdStrikeConnector(crowdStrikeConfig.ClientId,
                crowdStrikeConfig.ClientSecret, crowdStrikeEndpoint.BaseUrl);
            var taskFactory = new TaskFactory(CancellationToken.None,
                                    TaskCreationOptions.None,
                                    TaskContinuationOptions.None,
                                    TaskScheduler.Default);

            // Ping is started on the default scheduler. Unwrap turns the resulting
            // Task<Task<bool>> into a Task<bool>, and GetResult blocks until it completes,
            // rethrowing any exception without wrapping.
            bool connectionSuccessfull = taskFactory.StartNew(() => csc.Ping()).Unwrap().GetAwaiter().GetResult();
            if(!connectionSuccessfull)
            {
                return ConnectionStatus.InvalidCredentials;
            }

            return ConnectionStatus.OK;
        }
        private void crowdStrikeWarning_Clicked(object sender, EventArgs e)
        {
            var crowdStrikeActionCenter = new CrowdStrikeActionCenter();
            crowdStrikeActionCenter.ShowDialog();
            // After the dialog closes, the status is checked again, so the panel stays visible
            // only while the connection is still not OK.
            EnableCrowdStrikeWarning(enable: true, connectionStatus: GetConnectionStatus());
        }
    }
}
