/*
 * A singleton adds a red warning banner to the top of a TreeListControl's left split panel. The
 * banner shows only when the selected tree node is a ReportedPatchesNode or PatchIssuesReportNode
 * and no agent behavior has EnablePatchFeedback turned on. SetUpToolControls must run first: it
 * builds the panel and label and hooks AfterSelect. After that, each selection re-checks the agent
 * behaviors to decide visibility. The panel and label fields are shared by every caller of
 * Instance.
 */
using System.Windows.Forms;
using CyviVia.ManagementSuite.Win32Api;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.PatchManagement.ApplicationMonitor
{
    class AppmonWarningMessage
    {
        #region Private Vars
        /// <summary>
        /// Created on first access to Instance and then reused for the life of the process.
        /// </summary>
        private static AppmonWarningMessage _instance = null;
        private static readonly object padlock = new object();
        private Label appmonNotEnabledWarning;
        private Panel appmonWarningPanel;

        /// <summary>
        /// Private constructor.
        /// </summary>
        private AppmonWarningMessage() { }

        #endregion

        #region Public 

        /// <summary>
        /// Singleton thread safe instance.
        /// </summary>
        public static AppmonWarningMessage Instance
        {
            get
            {
                // The null check and the construction happen under one lock, so two threads
                // reading Instance at once cannot each create an instance.
                lock (padlock)
                {
                    if (_instance == null)
                    {
                        _instance = new AppmonWarningMessage();
                    }
                    return _instance;
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Creates and adds the two AppMon controls to the treeListControl.
        /// </summary>
        public void SetUpToolControls(TreeListControl treeListControl)
        {
            // If a banner panel already exists, nothing is added or subscribed, so repeated calls
            // do not stack banners or AfterSelect handlers. In that case the fields stay unset by
            // this call.
            if (!IsAppmonWarnningAdded(treeListControl))
            {
                appmonWarningPanel = new Panel();
                treeListControl.ListViewSplitContainer.Panel1.Controls.Add(appmonWarningPanel);

                appmonWarningPanel.AutoSize = true;
                appmonWarningPanel.BackColor = System.Drawing.ColorTranslator.FromHtml("#d50000");
                appmonWarningPanel.Dock = System.Windows.Forms.DockStyle.Top;
                appmonWarningPanel.Location = new System.Drawing.Point(0, 28);
                appmonWarningPanel.MinimumSize = new System.Drawing.Size(0, 30);
                appmonWarningPanel.Name = "appmonWarningPanel";
                appmonWarningPanel.Size = new System.Drawing.Size(503, 100);
                appmonWarningPanel.TabIndex = 1;
                // Starts hidden; EnableAppmonWarning below decides the first visibility.
                appmonWarningPanel.Visible = false;

                appmonNotEnabledWarning = new Label();
                appmonWarningPanel.Controls.Add(appmonNotEnabledWarning);

                appmonNotEnabledWarning.AutoSize = true;
                appmonNotEnabledWarning.Dock = System.Windows.Forms.DockStyle.Top;
                appmonNotEnabledWarning.Location = new System.Drawing.Point(0, 0);
                // A width equal to the panel's and a height of 0 (no height limit) makes the
                // auto-sized label wrap inside the panel. For example, a 503-wide panel wraps the
                // text at 503 pixels.
                appmonNotEnabledWarning.MaximumSize = new System.Drawing.Size(appmonWarningPanel.Width, 0);
                appmonNotEnabledWarning.Padding = new System.Windows.Forms.Padding(3, 3, 3, 3);
                appmonNotEnabledWarning.Text = PatchResources2.AppmonNotEnabledWarning;
                appmonNotEnabledWarning.ForeColor = System.Drawing.Color.White;

                // Keeps the wrap width in step with the panel whenever the panel is resized.
                appmonWarningPanel.SizeChanged += (sender, e) => { appmonNotEnabledWarning.MaximumSize = new System.Drawing.Size(appmonWarningPanel.Width, 0); };

                treeListControl.TreeView.AfterSelect += HandleTreeViewAfterSelect;

                // Evaluated with enable true at setup, so the banner appears at once if feedback
                // is off, whatever node is selected.
                EnableAppmonWarning(true);
            }
        }

        private bool IsAppmonWarnningAdded(TreeListControl treeListControl)
        {
            foreach (var control in treeListControl.ListViewSplitContainer.Panel1.Controls)
            {
                if (control.GetType() == typeof(System.Windows.Forms.Panel))
                {
                    // A panel named AlertingPanel also counts as present, which suppresses this
                    // banner.
                    if (((System.Windows.Forms.Panel)control).Name == "appmonWarningPanel" || ((System.Windows.Forms.Panel)control).Name == "AlertingPanel")
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private void HandleTreeViewAfterSelect(object sender, TreeViewEventArgs e)
        {
            // Exact type comparison, so subclasses of these node types hide the banner.
            if (e.Node.GetType() == typeof(ReportedPatchesNode) || e.Node.GetType() == typeof(PatchIssuesReportNode))
            {
                EnableAppmonWarning(true);
            }
            else
            {
                EnableAppmonWarning(false);
            }
        }

        /// <summary>
        /// Sets the appmon panel visiblility.
        /// </summary>
        /// <param name="enable"></param>
        private void EnableAppmonWarning(bool enable)
        {
            // Visible only when the caller asks for it and patch feedback is not enabled.
            if (enable && !IsAppmonEnabled())
            {
                appmonWarningPanel.Visible = true;
            }
            else
            {
                appmonWarningPanel.Visible = false;
            }
        }

        private bool IsAppmonEnabled()
        {
            // Read fresh on every call, so each tree selection queries the behaviors again.
            var agentBehaviors = AgentBehavior.GetBehaviors(0);
            if (agentBehaviors != null)
            {
                foreach (AgentBehavior agentBehavior in agentBehaviors)
                {
                    // One behavior with the flag set is enough to treat the feature as enabled.
                    if (agentBehavior.GetBool("EnablePatchFeedback"))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        #endregion
    }
}
