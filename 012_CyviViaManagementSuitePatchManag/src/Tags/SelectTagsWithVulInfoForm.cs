/*
 * A dialog that shows, through an embedded SelectedTagsControl, the check state of each tag for a
 * list of vulnerabilities, and applies the changed states when OK is pressed. The constructor
 * loads the control with the list and takes editability from PatchForm.HasCustomDefinitionRights.
 * On OK it asks for confirmation showing the tags to link and unlink, then links or unlinks each
 * changed tag for every vulnerability. It refreshes their rows in the list view obtained from the
 * first vulnerability, batched between BeginUpdate and EndUpdate. In read-only mode the OK button
 * is hidden and Cancel is relabelled.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;
using VIBlend.Utilities;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.Data;
using System.Drawing;

namespace CyviVia.ManagementSuite.PatchManagement.Tags
{
    public class SelectTagsWithVulInfoForm : CyviVia.ManagementSuite.StyledForm.StyledForm
    {
        private bool _editable;
        private List<Vulnerability> _vulList = new List<Vulnerability>();

        public SelectTagsWithVulInfoForm(List<Vulnerability> vulList)
        {
            InitializeComponent();
            NoResizeOnLoad = true;
            _vulList = vulList;
            _editable = PatchForm.HasCustomDefinitionRights;
            selectedTagsControl1.LoadSelectedTagsList(vulList, _editable);
        }

        /// <summary>
        /// Because buttonOK carries DialogResult.OK, returning early when nothing changed still
        /// closes the dialog with OK.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (!selectedTagsControl1.SomethingChanged)
            {
                return;
            }
            if (DialogResult.OK != StyledMessageBox.Show(
                String.Format(PatchResources.GetString("EditTagForm_WarningBeforeSave"),
                selectedTagsControl1.TagsToLinkAsString,
                selectedTagsControl1.TagsToUnlinkAsString),
                PatchResources.GetString("EditTagForm_Title"),
                MessageBoxButtons.OKCancel,
                MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button1))
            {
                // Resetting DialogResult to None keeps the dialog open after the user declines.
                this.DialogResult = DialogResult.None;
                return;
            }
            // This single list view, taken from the first vulnerability, is used to batch and
            // redraw rows for every vulnerability in the list.
            WinConsoleListView listView = _vulList[0].ListView;
            if (listView != null)
            {
                listView.BeginUpdate();
            }
            foreach (Vulnerability vul in _vulList)
            {
                foreach (VulTagWithCheckedInfo tag in selectedTagsControl1.AllTagDict.Values)
                {
                    // Only tags whose state differs from the state the control loaded are applied.
                    // Checked links the tag to the vulnerability ID and Unchecked unlinks it.
                    if (tag.InitialCheckedState != tag.CurrentCheckedState)
                    {
                        switch (tag.CurrentCheckedState)
                        {
                            case CheckedState.Checked:
                                tag.Tag.Link(vul.ID);
                                VulTag.Link(vul.ID, tag.Tag);
                                break;
                            case CheckedState.Unchecked:
                                tag.Tag.Unlink(vul.ID);
                                break;
                            default:
                            // Indeterminate or any other state skips to the next tag without
                            // redrawing the row.
                            case CheckedState.Indeterminate:
                                continue;
                        }

                        // The row is redrawn once for each changed tag, so three changed tags mean
                        // three UpdateItem calls per vulnerability.
                        if (listView != null)
                        {
                            vul.LinkedTags = null;
                            listView.UpdateItem(vul);
                        }
                    }
                }
            }
            if (listView != null)
            {
                listView.EndUpdate();
            }
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
        }

        private void SelectTagsWithVulInfoForm_Load(object sender, EventArgs e)
        {
            UpdateButtonStatus();
        }

        /// <summary>
        /// Runs on Load. Without edit rights only the Cancel button stays visible, relabelled as a
        /// close button, and it still returns DialogResult.Cancel.
        /// </summary>
        private void UpdateButtonStatus()
        {
            if (_editable)
            {
                buttonOK.Enabled = true;
            }
            else
            {
                buttonOK.Enabled = false;
                buttonOK.Visible = false;
                buttonCancel.Text = PatchResources.GetString("EditTagForm_CloseButton");
            }
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBoxTags;
        private SelectedTagsControl selectedTagsControl1;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.ImageList scopeImageList;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectTagsWithVulInfoForm));
            this.groupBoxTags = new System.Windows.Forms.GroupBox();
            this.selectedTagsControl1 = new CyviVia.ManagementSuite.PatchManagement.Tags.SelectedTagsControl();
            this.scopeImageList = new System.Windows.Forms.ImageList(this.components);
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.groupBoxTags.SuspendLayout();
            this.SuspendLayout();
            // 
            // maximizeButton
            // 
            resources.ApplyResources(this.maximizeButton, "maximizeButton");
            this.maximizeButton.VIBlendTheme = VIBLEND_THEME.OFFICE2007AQUA;
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.VIBlendTheme = VIBLEND_THEME.OFFICE2007AQUA;
            // 
            // minimizeButton
            // 
            resources.ApplyResources(this.minimizeButton, "minimizeButton");
            this.minimizeButton.VIBlendTheme = VIBLEND_THEME.OFFICE2007AQUA;
            // 
            // groupBoxTags
            // 
            resources.ApplyResources(this.groupBoxTags, "groupBoxTags");
            this.groupBoxTags.Controls.Add(this.selectedTagsControl1);
            this.groupBoxTags.Name = "groupBoxTags";
            this.groupBoxTags.TabStop = false;
            // 
            // selectedTagsControl1
            // 
            resources.ApplyResources(this.selectedTagsControl1, "selectedTagsControl1");
            this.selectedTagsControl1.Name = "selectedTagsControl1";
            // 
            // scopeImageList
            // 
            this.scopeImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("scopeImageList.ImageStream")));
            this.scopeImageList.TransparentColor = System.Drawing.Color.Fuchsia;
            this.scopeImageList.Images.SetKeyName(0, "Checked.png");
            this.scopeImageList.Images.SetKeyName(1, "Checked_Disabled.png");
            this.scopeImageList.Images.SetKeyName(2, "Unchecked.png");
            this.scopeImageList.Images.SetKeyName(3, "Unchecked_Disabled.png");
            this.scopeImageList.Images.SetKeyName(4, "SomeChecked.png");
            this.scopeImageList.Images.SetKeyName(5, "SomeChecked_Disabled.png");
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // SelectTagsWithVulInfoForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.groupBoxTags);
            this.ForeColor = System.Drawing.SystemColors.WindowText;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectTagsWithVulInfoForm";
            this.ShowIcon = false;
            this.VIBlendTheme = VIBLEND_THEME.OFFICE2007AQUA;
            this.Load += new System.EventHandler(this.SelectTagsWithVulInfoForm_Load);
            this.Controls.SetChildIndex(this.groupBoxTags, 0);
            this.Controls.SetChildIndex(this.buttonOK, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.buttonHelp, 0);
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.groupBoxTags.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
