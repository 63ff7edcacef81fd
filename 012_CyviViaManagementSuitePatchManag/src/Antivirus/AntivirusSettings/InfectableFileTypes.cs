/*
 * Runs a fixed-size dialog for editing a list of file extensions, where each entry is stored
 * uppercase and no entry is repeated when the user adds one. The constructor takes a
 * semicolon-separated string. The Load handler splits that string into list rows. User input from
 * the text box is stripped of path-illegal characters, split on commas, and appended.
 * ResultExtensionString turns the rows back into a string through AVBehavior.MakeExtensionString.
 * The two subclasses only supply a title, which Load copies into the caption.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.Antivirus.AntivirusSettings
{
	[System.ComponentModel.DesignerCategory("Form")]
	public class InfectableFileTypes : StyledForm.StyledForm
	{
		private System.Windows.Forms.Button bRestoreDefaultExtensions;
		private System.Windows.Forms.Button bOk;
		private System.Windows.Forms.Button bCancel;
		private System.Windows.Forms.Button bAddExtension;
		private System.Windows.Forms.Button bDeleteExtension;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TextBox tbAddExtension;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private CyviVia.ManagementSuite.WinConsole.Users.WinConsoleListViewEx lvExtensions;
		private CyviVia.ManagementSuite.WinConsole.WinConsoleColumnHeader colExtension;
		private System.Windows.Forms.Label label25;

		/// <summary>
		/// Holds the incoming string until Load fills the list from it.
		/// </summary>
		private string extentionlist;

		#region Properties
		/// <summary>
		/// Return the extension string that was created from the list view
		/// </summary>
		public string ResultExtensionString
		{
			get{return AVBehavior.MakeExtensionString(GetExtensionsFromListView());}
		}
		#endregion

		protected string nvpKey;


		protected string DialogTitle = string.Empty;

		/// <summary>
		/// A null argument becomes empty silently. An empty string instead asks whether to restore
		/// the defaults, and those are added before Load runs.
		/// </summary>
		public InfectableFileTypes(string infectableExtensions)
		{
			InitializeComponent();
			this.FixedSized = true;
			extentionlist = infectableExtensions;
			if(extentionlist == null)
				extentionlist = string.Empty;
			else
			{
				if((extentionlist.Length < 1) && (StyledMessageBox.Show(PatchResources.GetString("InfectableFileTypes.RestoreDefaultsMessage"), PatchResources.GetString("InfectableFileTypes.NoInfectableFileTypesTitle"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.Yes))
				{
					AddExtensionArray(AVBehavior.LDDefaultExtensions);
				}
			}
		}

		#region Methods
		/// <summary>
		/// Parts from the incoming string are added as-is, without uppercasing or duplicate checks,
		/// unlike entries added through AddExtensionArray.
		/// </summary>
		private void InfectableFileTypes_Load(object sender, System.EventArgs e)
		{
			this.Text = this.DialogTitle;

			if((extentionlist != null) && (extentionlist.Length > 0))
			{
				string[] extparts = extentionlist.Split(';');
				foreach(string extstr in extparts)
				{
					ListViewItem lvi = new ListViewItem(extstr);
					lvExtensions.Items.Add(lvi);
				}
			}

			this.tbAddExtension.Focus();
		}

		/// <summary>
		/// Because bOk is the AcceptButton, pressing Enter while typing in the text box adds the
		/// typed extensions rather than closing the dialog.
		/// </summary>
		private void bOk_Click(object sender, System.EventArgs e)
		{
			if(tbAddExtension.Focused)
			{
				AddNewExtensions();
			}
			else
			{
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}

		private void bAddExtension_Click(object sender, System.EventArgs e)
		{
			AddNewExtensions();
		}

		/// <summary>
		/// Strips every dot and space, then splits on commas: ".doc, xls" becomes "doc,xls", then
		/// "DOC" and "XLS" after AddExtensionArray. A dot inside an extension is also removed, so
		/// "tar.gz" becomes "TARGZ".
		/// </summary>
		private void AddNewExtensions()
		{
			string newStr = tbAddExtension.Text;
			tbAddExtension.Text = string.Empty;

			newStr = newStr.Replace(".", "");
			newStr = newStr.Replace(" ", "");

			string[] newExtArray = newStr.Split(',');

			AddExtensionArray(newExtArray);
		}

		/// <summary>
		/// Empty parts are skipped, which covers trailing commas such as "doc,,". A part is added
		/// only if no row already matches it ignoring case.
		/// </summary>
		private void AddExtensionArray(string[] extArray)
		{
			foreach(string str in extArray)
			{
				if(str.Length > 0)
				{
					string newCapStr = str.ToUpper();

					if(!ExtensionAlreadyInList(newCapStr))
					{
						ListViewItem item = new ListViewItem(newCapStr);
						lvExtensions.Items.Add(item);
					}
				}
			}
		}

		private bool ExtensionAlreadyInList(string ext)
		{
			foreach(ListViewItem item in lvExtensions.Items)
			{
				if(string.Compare(item.Text, ext, true) == 0)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns rows in the list view's current order, so the sorted display order is what
		/// MakeExtensionString receives.
		/// </summary>
		private string[] GetExtensionsFromListView()
		{
			string[] extArr = new string[lvExtensions.Items.Count];

			for(int i = 0; i < lvExtensions.Items.Count; i++)
			{
				extArr[i] = lvExtensions.Items[i].Text;
			}

			return extArr;
		}
		#endregion

		private void lvExtensions_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.bDeleteExtension.Enabled = lvExtensions.SelectedItems.Count > 0;
		}

		private void bDeleteExtension_Click(object sender, System.EventArgs e)
		{
			foreach(ListViewItem item in lvExtensions.SelectedItems)
			{
				lvExtensions.Items.Remove(item);
			}
		}

		private void bRestoreDefaultExtensions_Click(object sender, System.EventArgs e)
		{
			// Anything but OK leaves the list untouched.
			if(StyledMessageBox.Show(PatchResources.GetString("InfectableFileTypes.RestoreDefaultsMessage"), PatchResources.GetString("InfectableFileTypes.RestoreDefaultsTitle"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) != DialogResult.OK)
				return;

			foreach(ListViewItem item in lvExtensions.Items)
			{
				lvExtensions.Items.Remove(item);
			}

			AddExtensionArray(AVBehavior.LDDefaultExtensions);
		}

		/// <summary>
		/// Reuses the delete button's handler; the event args are not read there, so null is
		/// passed.
		/// </summary>
		private void lvExtensions_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Delete)
			{
				bDeleteExtension_Click(sender, null);
			}
		}

		/// <summary>
		/// Runs after each key release and keeps only characters outside the invalid set, so
		/// "e*x?e" becomes "exe". Rewriting Text would put the caret at the start, so it is moved
		/// back to the end.
		/// </summary>
		private void tbAddExtension_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			string invalidchars = "\\/:*?\"<>|";
			string newStr = string.Empty;

			for(int i = 0; i < tbAddExtension.Text.Length; i++)
			{
				string charStr = tbAddExtension.Text.Substring(i, 1);

				if(invalidchars.IndexOf(charStr) == -1)
				{
					newStr += charStr;
				}
			}
			tbAddExtension.Text = newStr;
			tbAddExtension.SelectionStart = newStr.Length;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InfectableFileTypes));
			this.bRestoreDefaultExtensions = new System.Windows.Forms.Button();
			this.bOk = new System.Windows.Forms.Button();
			this.bCancel = new System.Windows.Forms.Button();
			this.bAddExtension = new System.Windows.Forms.Button();
			this.bDeleteExtension = new System.Windows.Forms.Button();
			this.tbAddExtension = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.lvExtensions = new CyviVia.ManagementSuite.WinConsole.Users.WinConsoleListViewEx();
			this.colExtension = new CyviVia.ManagementSuite.WinConsole.WinConsoleColumnHeader();
			this.label25 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// bRestoreDefaultExtensions
			// 
			resources.ApplyResources(this.bRestoreDefaultExtensions, "bRestoreDefaultExtensions");
			this.bRestoreDefaultExtensions.Name = "bRestoreDefaultExtensions";
			this.bRestoreDefaultExtensions.UseVisualStyleBackColor = true;
			this.bRestoreDefaultExtensions.Click += new System.EventHandler(this.bRestoreDefaultExtensions_Click);
			// 
			// bOk
			// 
			resources.ApplyResources(this.bOk, "bOk");
			this.bOk.Name = "bOk";
			this.bOk.UseVisualStyleBackColor = true;
			this.bOk.Click += new System.EventHandler(this.bOk_Click);
			// 
			// bCancel
			// 
			this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.bCancel, "bCancel");
			this.bCancel.Name = "bCancel";
			this.bCancel.UseVisualStyleBackColor = true;
			// 
			// bAddExtension
			// 
			resources.ApplyResources(this.bAddExtension, "bAddExtension");
			this.bAddExtension.Name = "bAddExtension";
			this.bAddExtension.UseVisualStyleBackColor = true;
			this.bAddExtension.Click += new System.EventHandler(this.bAddExtension_Click);
			// 
			// bDeleteExtension
			// 
			resources.ApplyResources(this.bDeleteExtension, "bDeleteExtension");
			this.bDeleteExtension.Name = "bDeleteExtension";
			this.bDeleteExtension.UseVisualStyleBackColor = true;
			this.bDeleteExtension.Click += new System.EventHandler(this.bDeleteExtension_Click);
			// 
			// tbAddExtension
			// 
			resources.ApplyResources(this.tbAddExtension, "tbAddExtension");
			this.tbAddExtension.Name = "tbAddExtension";
			this.tbAddExtension.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbAddExtension_KeyUp);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// lvExtensions
			// 
			this.lvExtensions.AcceptsKeyboardInput = true;
			this.lvExtensions.AllowDrop = true;
			this.lvExtensions.CanDiscover = false;
			this.lvExtensions.CanKeyboardPaste = false;
			this.lvExtensions.Columns.AddRange(new CyviVia.ManagementSuite.WinConsole.WinConsoleColumnHeader[] {
            this.colExtension});
			this.lvExtensions.ColumnSorting = false;
			this.lvExtensions.DataMember = null;
			this.lvExtensions.DataSource = null;
			this.lvExtensions.DoSearch = true;
			this.lvExtensions.FullRowSelect = true;
			this.lvExtensions.HeaderImageList = null;
			this.lvExtensions.HideContextMenu = false;
			this.lvExtensions.HideSelection = false;
			this.lvExtensions.IsAgentList = false;
			this.lvExtensions.LabelEdit = true;
			resources.ApplyResources(this.lvExtensions, "lvExtensions");
			this.lvExtensions.Name = "lvExtensions";
			this.lvExtensions.SearchColumn = 0;
			this.lvExtensions.SearchCriteria = null;
			this.lvExtensions.ShowAllOnEmptySearch = true;
			this.lvExtensions.ShowAllOnEmptySearchEnabled = false;
			this.lvExtensions.SortAscending = true;
			this.lvExtensions.SortColumn = 0;
			this.lvExtensions.SortColumnColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
			this.lvExtensions.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.lvExtensions.TreeView = null;
			this.lvExtensions.UseCompatibleStateImageBehavior = false;
			this.lvExtensions.View = System.Windows.Forms.View.Details;
			this.lvExtensions.SelectedIndexChanged += new System.EventHandler(this.lvExtensions_SelectedIndexChanged);
			this.lvExtensions.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvExtensions_KeyDown);
			// 
			// colExtension
			// 
			this.colExtension.Fields = null;
			this.colExtension.SortFields = null;
			resources.ApplyResources(this.colExtension, "colExtension");
			// 
			// label25
			// 
			resources.ApplyResources(this.label25, "label25");
			this.label25.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label25.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label25.Name = "label25";
			// 
			// InfectableFileTypes
			// 
			this.AcceptButton = this.bOk;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.bCancel;
			this.Controls.Add(this.label25);
			this.Controls.Add(this.lvExtensions);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.tbAddExtension);
			this.Controls.Add(this.bDeleteExtension);
			this.Controls.Add(this.bAddExtension);
			this.Controls.Add(this.bCancel);
			this.Controls.Add(this.bOk);
			this.Controls.Add(this.bRestoreDefaultExtensions);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InfectableFileTypes";
			this.ShowIcon = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Load += new System.EventHandler(this.InfectableFileTypes_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}

	[CyviVia.ManagementSuite.Data.LocalizeIgnore]
	public class RealTimeInfectableFileTypes : InfectableFileTypes
	{
		/// <summary>
		/// The title is set after the base constructor returns, which is still before Load copies
		/// it into the caption.
		/// </summary>
		public RealTimeInfectableFileTypes(string infectableExtensions)
			: base(infectableExtensions)
		{
			this.DialogTitle = PatchResources.GetString("InfectableFileTypes.RealtimeTitle");
		}
	}

	[CyviVia.ManagementSuite.Data.LocalizeIgnore]
	public class VirusScanInfectableFileTypes : InfectableFileTypes
	{
		public VirusScanInfectableFileTypes(string infectableExtensions)
			: base(infectableExtensions)
		{
			this.DialogTitle = PatchResources.GetString("InfectableFileTypes.VirusScanTitle");
		}
	}
}
