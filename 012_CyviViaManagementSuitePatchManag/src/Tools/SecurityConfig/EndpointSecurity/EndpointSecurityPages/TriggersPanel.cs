/*
 * Shows and edits the trigger settings of the agent behavior held by an EndpointSecurityManager,
 * and defines a list view that draws check boxes inside sub items. OnLoad takes the manager from
 * PanelManager and calls LoadSettings, which copies the behavior's values into the controls.
 * SaveSettings later writes the control values back into the same behavior object.
 * UpdateControlState keeps the keyword box and radio buttons in step with the malware check box
 * and the keyword text. ListViewWithCheckBox renders four check box images once, paints them over
 * CheckBoxSubItem cells, and flips a sub item's Checked flag when its box is clicked.
 */
namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityPages
{
    using System;
    using System.Diagnostics;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using CyviVia.ManagementSuite.Database;
    using CyviVia.ManagementSuite.PanelObjectInterface;
    using CyviVia.ManagementSuite.PatchBiz;
    using static CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.EndpointSecurity;

    public class TriggersPanel : PanelObject
    {
        /// <summary>
        /// Assigned only in OnLoad, so ShowPanel, LoadSettings and SaveSettings depend on OnLoad
        /// having run first.
        /// </summary>
        private EndpointSecurityManager pm;
        private IContainer components;
        private CheckBox checkBoxTriggerByMalware;
        private CheckBox checkBoxTriggerByRansomware;
        private TextBox textBoxKeywords;
        private Label labelKeywords;
        private LinkLabel linkLabelMoreInfo;
        private RadioButton radioButtonInclude;
        private RadioButton radioButtonExclude;
        private CheckBox checkBoxTriggerByApi;

        public TriggersPanel()
        {
            InitializeComponent();
        }

        public override string TreeNodeName
        {
            get
            {
                return PatchResources.GetString("EndpointSecurityPanel.TriggersPanel");
            }
        }

        public override void ShowPanel()
        {
            // Disabling the panel also disables every child control while the manager's automation
            // flag is off.
            Enabled = pm.EnabelAutomationFunction;

            base.ShowPanel();
        }

        public override bool OnLoad()
        {
            try
            {
                // A manager of another type throws here; the catch logs it and OnLoad returns
                // false.
                pm = (EndpointSecurityManager)PanelManager;

                LoadSettings();

                return true;
            }
            catch (Exception ex)
            {
                RollingLog.Log("TriggersPanel.OnLoad: " + ex.ToString());
            }

            return false;
        }

        private void LoadSettings()
        {
            checkBoxTriggerByMalware.Checked = pm.agentBehavior.TriggerByMalware;
            checkBoxTriggerByRansomware.Checked = pm.agentBehavior.TriggerByRansomware;
            checkBoxTriggerByApi.Checked = pm.agentBehavior.TriggerByApi;

            // Keywords are joined with bare commas, so ["a","b"] shows as "a,b"; an empty list
            // shows an empty box.
            textBoxKeywords.Text = string.Join(",",  pm.agentBehavior.MalwareKeywords);
            // Any option other than AtLeastWhatKeywords is shown as the exclude choice.
            radioButtonInclude.Checked = (pm.agentBehavior.KeywordOption == MalwareKeywordOptionType.AtLeastWhatKeywords);
            radioButtonExclude.Checked = !radioButtonInclude.Checked;

            // Called explicitly because the change events fire only when a value actually changes,
            // so the enabled state could otherwise stay stale.
            UpdateControlState();
        }

        public override string HelpUrl
        {
            get
            {
                string sUrl = string.Format(PatchResources.HelpURL, "TriggersPanel");

                return (sUrl);
            }
        }

        internal void SaveSettings()
        {
            pm.agentBehavior.TriggerByMalware = checkBoxTriggerByMalware.Checked;
            pm.agentBehavior.TriggerByRansomware = checkBoxTriggerByRansomware.Checked;
            pm.agentBehavior.TriggerByApi = checkBoxTriggerByApi.Checked;

            // The keyword list is cleared and refilled in place rather than replaced.
            pm.agentBehavior.MalwareKeywords.Clear();
            var splitKeywords = textBoxKeywords.Text.Split(',');
            foreach (var k in splitKeywords)
            {
                // Entries are trimmed and blanks are dropped, so " a, ,b " saves as ["a","b"];
                // duplicates are kept.
                if (k.Trim().Length > 0)
                {
                    pm.agentBehavior.MalwareKeywords.Add(k.Trim());
                }
            }

            // The option is saved even when the radio buttons are disabled or the keyword list is
            // empty.
            pm.agentBehavior.KeywordOption = (radioButtonInclude.Checked ? MalwareKeywordOptionType.AtLeastWhatKeywords : MalwareKeywordOptionType.NoOneKeywords);
        }

        /// <summary>
        /// Updates the control state.
        /// </summary>
        private void UpdateControlState()
        {
            textBoxKeywords.Enabled = checkBoxTriggerByMalware.Checked;
            // Text such as ", ," trims to nothing, which leaves both radio buttons disabled; "a"
            // enables them.
            radioButtonInclude.Enabled = (checkBoxTriggerByMalware.Checked && textBoxKeywords.Text.Trim(',', ' ').Length > 0);
            radioButtonExclude.Enabled = radioButtonInclude.Enabled;
        }

        //
        // Clicking for Link
        //
        private void linkLabelMoreInfo_Click(object sender, EventArgs e)
        {
            // Opens the help article through the shell's default handler for the address.
            Process.Start("https://support.example/s/article/About-the-new-Auto-action-feature");
        }

        #region EventHandler
        /// <summary>
        /// Wired in InitializeComponent, so each keystroke re-evaluates the radio buttons.
        /// </summary>
        private void textBoxKeywords_TextChanged(object sender, EventArgs e)
        {
            UpdateControlState();
        }

        private void checkBoxTriggerByMalware_CheckedChanged(object sender, EventArgs e)
        {
            UpdateControlState();
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components are released only on an explicit Dispose, not from the finalizer path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TriggersPanel));
            this.checkBoxTriggerByMalware = new System.Windows.Forms.CheckBox();
            this.checkBoxTriggerByRansomware = new System.Windows.Forms.CheckBox();
            this.textBoxKeywords = new System.Windows.Forms.TextBox();
            this.labelKeywords = new System.Windows.Forms.Label();
            this.linkLabelMoreInfo = new System.Windows.Forms.LinkLabel();
            this.radioButtonInclude = new System.Windows.Forms.RadioButton();
            this.radioButtonExclude = new System.Windows.Forms.RadioButton();
            this.checkBoxTriggerByApi = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // checkBoxTriggerByMalware
            // 
            resources.ApplyResources(this.checkBoxTriggerByMalware, "checkBoxTriggerByMalware");
            this.checkBoxTriggerByMalware.Checked = true;
            this.checkBoxTriggerByMalware.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxTriggerByMalware.Name = "checkBoxTriggerByMalware";
            this.checkBoxTriggerByMalware.UseVisualStyleBackColor = true;
            this.checkBoxTriggerByMalware.CheckedChanged += new System.EventHandler(this.checkBoxTriggerByMalware_CheckedChanged);
            // 
            // checkBoxTriggerByRansomware
            // 
            resources.ApplyResources(this.checkBoxTriggerByRansomware, "checkBoxTriggerByRansomware");
            this.checkBoxTriggerByRansomware.Checked = true;
            this.checkBoxTriggerByRansomware.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxTriggerByRansomware.Name = "checkBoxTriggerByRansomware";
            this.checkBoxTriggerByRansomware.UseVisualStyleBackColor = true;
            //
            // textBoxKeywords
            // 
            resources.ApplyResources(this.textBoxKeywords, "textBoxKeywords");
            this.textBoxKeywords.Name = "textBoxKeywords";
            this.textBoxKeywords.TextChanged += new System.EventHandler(this.textBoxKeywords_TextChanged);
            // 
            // labelKeywords
            // 
            resources.ApplyResources(this.labelKeywords, "labelKeywords");
            this.labelKeywords.Name = "labelKeywords";
            // 
            // linkLabelMoreInfo
            //
            resources.ApplyResources(this.linkLabelMoreInfo, "linkLabelMoreInfo");
            this.linkLabelMoreInfo.Name = "linkLabelMoreInfo";
            this.linkLabelMoreInfo.TabStop = true;
            this.linkLabelMoreInfo.UseCompatibleTextRendering = true;
            this.linkLabelMoreInfo.Click += new System.EventHandler(this.linkLabelMoreInfo_Click);
            // 
            // radioButtonInclude
            // 
            resources.ApplyResources(this.radioButtonInclude, "radioButtonInclude");
            this.radioButtonInclude.Checked = true;
            this.radioButtonInclude.Name = "radioButtonInclude";
            this.radioButtonInclude.TabStop = true;
            this.radioButtonInclude.UseVisualStyleBackColor = true;
            // 
            // radioButtonExclude
            // 
            resources.ApplyResources(this.radioButtonExclude, "radioButtonExclude");
            this.radioButtonExclude.Name = "radioButtonExclude";
            this.radioButtonExclude.UseVisualStyleBackColor = true;
            // 
            // checkBoxTriggerByApi
            // 
            resources.ApplyResources(this.checkBoxTriggerByApi, "checkBoxTriggerByApi");
            this.checkBoxTriggerByApi.Name = "checkBoxTriggerByApi";
            this.checkBoxTriggerByApi.UseVisualStyleBackColor = true;
            // 
            // TriggersPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxTriggerByApi);
            this.Controls.Add(this.radioButtonExclude);
            this.Controls.Add(this.radioButtonInclude);
            this.Controls.Add(this.linkLabelMoreInfo);
            this.Controls.Add(this.labelKeywords);
            this.Controls.Add(this.textBoxKeywords);    
            this.Controls.Add(this.checkBoxTriggerByRansomware);
            this.Controls.Add(this.checkBoxTriggerByMalware);
            this.Name = "TriggersPanel";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }

    /// <summary>
    /// Provides a list view that draws check boxes in its check box sub items
    /// </summary>
    public class ListViewWithCheckBox : ListView
    {
        /// <summary>
        /// The same size is used for drawing the images and for hit-testing clicks.
        /// </summary>
        private Size CHECK_BOX_SIZE = new Size(13, 13);
        private Bitmap m_bmpCheckedBox = new Bitmap(13, 13);
        private Bitmap m_bmpUnCheckedBox = new Bitmap(13, 13);
        private Bitmap m_bmpChkBoxDisabled = new Bitmap(13, 13);
        private Bitmap m_bmpUnChkBoxDisabled = new Bitmap(13, 13);

        public ListViewWithCheckBox()
        {
            // OwnerDraw must be on, or OnDrawSubItem is never called and the images never appear.
            OwnerDraw = true;
            FullRowSelect = true;

            CheckBox chkDummy = new CheckBox();
            chkDummy.BackColor = BackColor;
            chkDummy.Size = CHECK_BOX_SIZE;

            // The four images come from one dummy check box whose state is changed between
            // captures.
            chkDummy.DrawToBitmap(m_bmpUnCheckedBox, new Rectangle(new Point(0, 0), CHECK_BOX_SIZE));

            chkDummy.Checked = true;
            chkDummy.DrawToBitmap(m_bmpCheckedBox, new Rectangle(new Point(0, 0), CHECK_BOX_SIZE));

            // Enabled is turned off before the last two captures, so both of them get the disabled
            // look.
            chkDummy.Enabled = false;
            chkDummy.DrawToBitmap(m_bmpChkBoxDisabled, new Rectangle(new Point(0, 0), CHECK_BOX_SIZE));
            chkDummy.Checked = false;
            chkDummy.DrawToBitmap(m_bmpUnChkBoxDisabled, new Rectangle(new Point(0, 0), CHECK_BOX_SIZE));
        }

        /// <summary>
        /// Used to process the drawing of the header of a list view control
        /// </summary>
        /// <param name="e">DrawListViewColumnHeaderEventArgs</param>
        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            // Headers always use the system's own drawing.
            e.DrawDefault = true;
            base.OnDrawColumnHeader(e);
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawSubItem(e);

            if (e.SubItem is CheckBoxSubItem)
            {
                // Default drawing is turned off for check box cells, and the image is painted in
                // their place.
                e.DrawDefault = false;
                DrawCheckBoxSubItem(e.Graphics, (CheckBoxSubItem)e.SubItem);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);

            ListViewItem item = GetItemAt(e.X, e.Y);
            if (item != null)
            {
                CheckBoxSubItem checkBoxSubItem = null;

                // Picks the first check box sub item whose cell contains the click point.
                foreach (ListViewItem.ListViewSubItem subItem in item.SubItems)
                {
                    if (subItem is CheckBoxSubItem)
                    {
                        if (subItem.Bounds.Contains(e.Location))
                        {
                            checkBoxSubItem = subItem as CheckBoxSubItem;
                            break;
                        }
                    }
                }

                if (checkBoxSubItem != null)
                {
                    Point ptCheckBox = GetCheckBoxPosition(checkBoxSubItem);

                    Rectangle rcCheckBox = new Rectangle(ptCheckBox, CHECK_BOX_SIZE);
                    // Only a click inside the 13 by 13 box toggles the value; clicks elsewhere in
                    // the cell are ignored.
                    if (rcCheckBox.Contains(e.Location))
                    {
                        // Toggling raises no event, so callers must read Checked themselves.
                        checkBoxSubItem.Checked = !checkBoxSubItem.Checked;
                        // The box is redrawn at once on the window's surface rather than by
                        // invalidating the list.
                        DrawCheckBoxSubItem(Graphics.FromHwnd(Handle), checkBoxSubItem);
                    }
                }
            }
        }

        private void DrawCheckBoxSubItem(Graphics g, CheckBoxSubItem subItem)
        {
            Bitmap bmpCheckBox;

            // The list's own Enabled state chooses between the normal and the disabled images.
            if (Enabled)
            {
                bmpCheckBox = (subItem.Checked ? m_bmpCheckedBox : m_bmpUnCheckedBox);
            }
            else
            {
                bmpCheckBox = (subItem.Checked ? m_bmpChkBoxDisabled : m_bmpUnChkBoxDisabled);
            }
            
            g.DrawImage(bmpCheckBox, GetCheckBoxPosition(subItem));
        }

        private Point GetCheckBoxPosition(ListViewItem.ListViewSubItem subItem)
        {
            Point ptCheckBox = new Point(0, 0);
            ptCheckBox.X = subItem.Bounds.Left + 1;
            // Centres the box vertically with integer division: a top of 20 and a height of 17
            // give 20 + 2 = 22.
            ptCheckBox.Y = subItem.Bounds.Top + (subItem.Bounds.Height - CHECK_BOX_SIZE.Height) / 2;

            return ptCheckBox;
        }

        /// <summary>
        /// A sub item that is drawn as a check box
        /// </summary>
        public class CheckBoxSubItem : ListViewItem.ListViewSubItem
        {
            /// <summary>
            /// A public field; setting it from outside does not trigger a redraw.
            /// </summary>
            public bool Checked;

            public CheckBoxSubItem(bool isChecked)
            {
                Checked = isChecked;
            }
        }
    }
}
