/*
 * A settings panel that shows the endpoint security manager's trusted folders and lets the user
 * add, edit and delete them and toggle protection of predefined folders. OnLoad must run before
 * any handler, since it stores the manager in pm, fills the list view with one row per
 * TrustedFolder (path, then comma-joined rights, with the folder object as the row's Tag) and sets
 * the checkbox. Add, delete and the checkbox write straight into pm.agentBehavior. Edit passes the
 * selected row's path and the shared list to TrustedFolderRightsForm, then rewrites the row's text
 * from the form's result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Text;

using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;

using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityPages
{
	public class TrustedFoldersPanel : CyviVia.ManagementSuite.PanelObjectInterface.PanelObject
	{
		/// <summary>
		/// Null until OnLoad assigns it, so every handler that reads it depends on OnLoad having
		/// succeeded.
		/// </summary>
		EndpointSecurityManager pm;
		private System.Windows.Forms.Label labelTrustedFolders;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Button buttonEdit;
		private System.Windows.Forms.Button buttonDelete;
		private System.Windows.Forms.ColumnHeader columnHeaderTrustedFolder;
		private System.Windows.Forms.ColumnHeader columnHeaderRights;
		private System.Windows.Forms.ListView listViewFolderRights;
		private System.Windows.Forms.Label labelMessage;
		private System.Windows.Forms.CheckBox cbProtectPredefinedFolders;
		private System.ComponentModel.IContainer components = null;

		public TrustedFoldersPanel()
		{
			InitializeComponent();
		}

		public override string TreeNodeName
		{
			get
			{
				return PatchResources.GetString("EndpointSecurityPanel.TrustedFoldersPanel");
			}
		}

		public override void ShowPanel()
		{
			base.ShowPanel();
		}
		/// <summary>
		/// Joins each right with a trailing comma and then trims the trailing commas, so
		/// ["AllowExecution","UserAllowed"] gives "AllowExecution,UserAllowed" and an empty Rights
		/// list gives an empty string.
		/// </summary>
		private string GetRightsString(TrustedFolder tf)
		{
			StringBuilder sb = new StringBuilder();
			foreach(string right in tf.Rights)
			{
				sb.Append(right + ",");
			}
			return sb.ToString().TrimEnd(new char[]{','});
		}
		public override bool OnLoad()
		{
			try
			{
				// pm is assigned before the checkbox is set, so the CheckedChanged handler that
				// setting it may fire already has a manager to write to.
				pm = (EndpointSecurityManager)PanelManager;

				List<TrustedFolder> trustedFolders = pm.agentBehavior.TrustedFolders;
				foreach( TrustedFolder tf in trustedFolders )
				{
					ListViewItem lvi = new ListViewItem(tf.Path);
                    lvi.SubItems.Add(GetRightsString(tf));
                    // The Tag keeps the exact TrustedFolder instance, which delete later removes
                    // from the shared list by reference.
                    lvi.Tag = tf;
					listViewFolderRights.Items.Add(lvi);
				}
				cbProtectPredefinedFolders.Checked = pm.agentBehavior.TrustedFoldersProtectPredefined;
				return true;
			}
			catch(Exception e)
			{
				RollingLog.Log("TrustedFoldersPanel.OnLoad: " + e.ToString());
			}
			// Reached only after an exception, which is logged with the panel and method name.
			return false;
		}

		private void buttonAdd_Click(object sender, System.EventArgs e)
		{
			// An empty path marks a new entry, and the current list is handed to the form along
			// with it.
			var rightsForm = new TrustedFolderRightsForm(string.Empty, pm.agentBehavior.TrustedFolders);
			// The new folder is given seven default rights before the dialog opens, so the user
			// starts from that set.
			AddDefaultRights(rightsForm.trustedFolder);
			if (DialogResult.OK == rightsForm.ShowDialog())
			{
				TrustedFolder newTrustedFolder = rightsForm.trustedFolder;
				// The folder joins the shared list only when the dialog returns OK, so a cancel
				// leaves the list unchanged.
				pm.agentBehavior.TrustedFolders.Add(newTrustedFolder);
				ListViewItem lvi = new ListViewItem(newTrustedFolder.Path);
				lvi.SubItems.Add(GetRightsString(newTrustedFolder));
				lvi.Tag = newTrustedFolder;
				listViewFolderRights.Items.Add(lvi);
				lvi.Selected = true;
			}
		}

		private void AddDefaultRights(TrustedFolder tf)
		{
			tf.Rights.Add("AllowExecution");
			tf.Rights.Add("UserAllowed");
			tf.Rights.Add("TrustedPrograms");
			tf.Rights.Add("BypassRegwall");
			tf.Rights.Add("AddToStartup");
			tf.Rights.Add("AllowNetSmtp");
			tf.Rights.Add("ProtectProcess");
		}

		private void EditTrustFolder()
		{
			// With MultiSelect off, this passes only when exactly one row is selected.
			if (listViewFolderRights.SelectedItems.Count != 1)
			{
				return;
			}
			ListViewItem lvi = listViewFolderRights.SelectedItems[0];
			var rightsForm = new TrustedFolderRightsForm(lvi.SubItems[0].Text, pm.agentBehavior.TrustedFolders);
			if (DialogResult.OK == rightsForm.ShowDialog())
			{
				// Updates the rights column first, then the path in column 0, from the folder the
				// form returns.
				lvi.SubItems[1].Text = GetRightsString(rightsForm.trustedFolder);
				lvi.SubItems[0].Text = rightsForm.trustedFolder.Path;
				lvi.Selected = true;
			}
		}

		private void buttonEdit_Click(object sender, EventArgs e)
		{
			EditTrustFolder();
		}

		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
			// Does nothing when no row is selected, so no confirmation is shown.
			if( listViewFolderRights.SelectedItems.Count == 0)
			{
				return;
			}
			if(StyledMessageBox.Show(PatchResources.GetString("TrustedFoldersPanel.DeleteFolderQuestion"), PatchResources.GetString("TrustedFoldersPanel.Confirm"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
			{
				ListViewItem lvi = listViewFolderRights.SelectedItems[0];
				TrustedFolder tf = (TrustedFolder)lvi.Tag;
				// Removes from the shared list first, then drops the row from the view.
				pm.agentBehavior.TrustedFolders.Remove(tf);
				listViewFolderRights.Items.Remove(lvi);
			}
		}

		private void listViewFolderRights_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Edit and delete stay enabled only while a row is selected.
			if( listViewFolderRights.SelectedItems.Count > 0)
			{
				buttonDelete.Enabled = true;
				buttonEdit.Enabled = true;
			}
			else
			{
				buttonDelete.Enabled = false;
				buttonEdit.Enabled = false;
			}

		}

		private void listViewFolderRights_DoubleClick(object sender, EventArgs e)
		{
			if (listViewFolderRights.SelectedItems.Count > 0)
			{
				EditTrustFolder();
			}
		}
		public override string HelpUrl
		{
			get
			{
				// Inserts the panel name into the help URL format string.
				string helpUrl = string.Format(PatchResources.HelpURL, "TrustedFoldersPanel");
				return helpUrl;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrustedFoldersPanel));
            this.labelTrustedFolders = new System.Windows.Forms.Label();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonEdit = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.labelMessage = new System.Windows.Forms.Label();
            this.columnHeaderTrustedFolder = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderRights = new System.Windows.Forms.ColumnHeader();
            this.listViewFolderRights = new System.Windows.Forms.ListView();
            this.cbProtectPredefinedFolders = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            //
            // labelTrustedFolders
            //
            resources.ApplyResources(this.labelTrustedFolders, "labelTrustedFolders");
            this.labelTrustedFolders.Name = "labelTrustedFolders";
            //
            // buttonAdd
            //
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            //
            // buttonEdit
            //
            resources.ApplyResources(this.buttonEdit, "buttonEdit");
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.UseVisualStyleBackColor = true;
            this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
            //
            // buttonDelete
            //
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            //
            // labelMessage
            //
            resources.ApplyResources(this.labelMessage, "labelMessage");
            this.labelMessage.Name = "labelMessage";
            //
            // columnHeaderTrustedFolder
            //
            resources.ApplyResources(this.columnHeaderTrustedFolder, "columnHeaderTrustedFolder");
            //
            // columnHeaderRights
            //
            resources.ApplyResources(this.columnHeaderRights, "columnHeaderRights");
            //
            // listViewFolderRights
            //
            this.listViewFolderRights.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderTrustedFolder,
            this.columnHeaderRights});
            this.listViewFolderRights.FullRowSelect = true;
            this.listViewFolderRights.HideSelection = false;
            resources.ApplyResources(this.listViewFolderRights, "listViewFolderRights");
            this.listViewFolderRights.MultiSelect = false;
            this.listViewFolderRights.Name = "listViewFolderRights";
            this.listViewFolderRights.UseCompatibleStateImageBehavior = false;
            this.listViewFolderRights.View = System.Windows.Forms.View.Details;
            this.listViewFolderRights.SelectedIndexChanged += new System.EventHandler(this.listViewFolderRights_SelectedIndexChanged);
            this.listViewFolderRights.DoubleClick += new System.EventHandler(this.listViewFolderRights_DoubleClick);
            //
            // cbProtectPredefinedFolders
            //
            resources.ApplyResources(this.cbProtectPredefinedFolders, "cbProtectPredefinedFolders");
            this.cbProtectPredefinedFolders.Name = "cbProtectPredefinedFolders";
            this.cbProtectPredefinedFolders.UseVisualStyleBackColor = true;
            this.cbProtectPredefinedFolders.CheckedChanged += new System.EventHandler(this.cbProtectPredefinedFolders_CheckedChanged);
            //
            // TrustedFoldersPanel
            //
            this.Controls.Add(this.cbProtectPredefinedFolders);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.buttonEdit);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.listViewFolderRights);
            this.Controls.Add(this.labelTrustedFolders);
            this.Name = "TrustedFoldersPanel";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		private void cbProtectPredefinedFolders_CheckedChanged(object sender, EventArgs e)
		{
			// Each toggle writes the new value to the agent behavior at once.
			pm.agentBehavior.TrustedFoldersProtectPredefined = cbProtectPredefinedFolders.Checked;
		}
	}
}
