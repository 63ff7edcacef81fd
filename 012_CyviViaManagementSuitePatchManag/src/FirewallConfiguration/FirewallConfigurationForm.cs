/*
 * Loads firewall exceptions from an XML string into a list with one checkable row per exception,
 * lets the user add, edit and delete them, and hands the result back as XML. The constructor
 * deserializes the XML and wraps each FirewallItemXML in a FirewallListViewItem. Checking a row
 * writes straight into that item's Enabled flag. XmlContents rebuilds the XML from the rows as
 * they stand. The constructor also stores the form in a static field, so ListViewItems can hand
 * the rows of the latest form to other code.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using CyviVia.ManagementSuite.Diagnostics;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.WinConsole.Help;


namespace CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration
{
	#region NonCheckingOnDoubleClickListView
    /// <summary>
	/// This listview intercepts the doubleclick and raises the DoubleClick event without
	/// passing the message on, so the checkbox state is not toggled
	/// </summary>
	[System.ComponentModel.DesignerCategory("ListView")]
	public class NonCheckingOnDoubleClickListView : System.Windows.Forms.ListView
	{
		private const int WM_LBUTTONDBLCLK = 0x203;

		/// <summary>
		/// The double-click message is not passed to the base control, so the native list never
		/// sees it and cannot toggle the row's check box. DoubleClick is raised by hand with null
		/// arguments, so handlers must not read their EventArgs.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			if (m.Msg == WM_LBUTTONDBLCLK)
			{
				this.OnDoubleClick(null);
			}
			else
			{
				base.WndProc(ref m);
			}
		}
	}
	#endregion

	/// <summary>
	/// Dialog for editing the list of firewall exceptions.
	/// </summary>
	[System.ComponentModel.DesignerCategory("Form")]
	public class FirewallConfigurationForm : StyledForm.StyledForm
	{
		#region Member Variables
		private System.ComponentModel.Container components = null;
		#endregion

		#region Controls
		private System.Windows.Forms.Button addProgramButton;
		private System.Windows.Forms.Button addPortButton;
		private System.Windows.Forms.Button editButton;
		private System.Windows.Forms.Button deleteButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private NonCheckingOnDoubleClickListView firewallItems;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.ColumnHeader nameColumn;

		#endregion
		/// <summary>
		/// Any failure, including malformed XML, is logged and rethrown, so the caller gets the
		/// exception instead of a half-filled form. The static field is set only after the rows are
		/// added and the first one selected.
		/// </summary>
		public FirewallConfigurationForm(string xmlData)
		{
			//
			// Required for Windows Form Designer support
			//
			try
			{
				InitializeComponent();
				FixedSized = true;
				FirewallConfigurationXML xml = FirewallConfigurationXML.Deserialize(xmlData);
				foreach(FirewallItemXML item in xml.Items)
				{
					firewallItems.Items.Add(new FirewallListViewItem(item));
				}
				if( firewallItems.Items.Count > 0 )
                {
					firewallItems.Items[0].Selected = true;
                }
				firewallConfigurationForm = this;
			}
			catch(Exception ex)
			{
				RollingLog.Log(ex.ToString());
				throw;
			}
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

		/// <summary>
		/// Root shape of the XML: an Items element holding one Item element per exception, each
		/// read into a FirewallItemXML.
		/// </summary>
		public class FirewallConfigurationXML
		{
			[System.Xml.Serialization.XmlArray("Items")]
				[System.Xml.Serialization.XmlArrayItem("Item", typeof(FirewallItemXML))]
				public FirewallItemXML[] Items;



			public FirewallConfigurationXML(){}
			/// <summary>
			/// Takes the rows in list order, and every row must be a FirewallListViewItem or the
			/// cast throws. The array holds the same FirewallItemXML objects the rows display.
			/// </summary>
			public FirewallConfigurationXML( ListView listView )
			{
				this.Items = new FirewallItemXML[listView.Items.Count];
				for(int i=0;i<Items.Length;++i)
				{
					Items[i] = ((FirewallListViewItem)listView.Items[i]).Item;
				}
			}

			public static FirewallConfigurationXML Deserialize(string xmlData)
			{
				XmlSerializer xmlSerializer = new XmlSerializer(typeof(FirewallConfigurationXML));
				StringReader stringReader = new StringReader(xmlData);
				XmlTextReader xmlReader = new XmlTextReader(stringReader);
				// With DTD processing prohibited and no resolver set, a document carrying a DTD is
				// rejected and no external resource is fetched while reading.
				xmlReader.DtdProcessing = DtdProcessing.Prohibit;
				xmlReader.XmlResolver = null;
				return xmlSerializer.Deserialize(xmlReader) as FirewallConfigurationXML;
			}



			public string Serialize()
			{
				try
				{
					XmlSerializer xmlSerializer = new XmlSerializer(this.GetType());
					StringWriter stringWriter = new StringWriter();
					XmlTextWriter xmlWriter = new XmlTextWriter(stringWriter);
					xmlSerializer.Serialize(xmlWriter, this);

					return stringWriter.ToString();
				}
				catch(Exception ex)
				{
					RollingLog.Log(ex.ToString());
					throw;
				}
			}
		}

		/// <summary>
		/// Rows of the form stored by the last successful constructor call. A form must have been
		/// built first, since the static field starts out null.
		/// </summary>
		public static ListView.ListViewItemCollection ListViewItems
		{
			get
			{
				return FirewallConfigurationForm.firewallConfigurationForm.firewallItems.Items;
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FirewallConfigurationForm));
			this.addProgramButton = new System.Windows.Forms.Button();
			this.addPortButton = new System.Windows.Forms.Button();
			this.editButton = new System.Windows.Forms.Button();
			this.deleteButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.firewallItems = new CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration.NonCheckingOnDoubleClickListView();
			this.nameColumn = new System.Windows.Forms.ColumnHeader();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// addProgramButton
			// 
			resources.ApplyResources(this.addProgramButton, "addProgramButton");
			this.addProgramButton.Name = "addProgramButton";
			this.addProgramButton.Click += new System.EventHandler(this.addProgramButton_Click);
			// 
			// addPortButton
			// 
			resources.ApplyResources(this.addPortButton, "addPortButton");
			this.addPortButton.Name = "addPortButton";
			this.addPortButton.Click += new System.EventHandler(this.addPortButton_Click);
			// 
			// editButton
			// 
			resources.ApplyResources(this.editButton, "editButton");
			this.editButton.Name = "editButton";
			this.editButton.Click += new System.EventHandler(this.editButton_Click);
			// 
			// deleteButton
			// 
			resources.ApplyResources(this.deleteButton, "deleteButton");
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.Name = "okButton";
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.Name = "cancelButton";
			// 
			// firewallItems
			// 
			this.firewallItems.CheckBoxes = true;
			this.firewallItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							 this.nameColumn});
			resources.ApplyResources(this.firewallItems, "firewallItems");
			this.firewallItems.MultiSelect = false;
			this.firewallItems.Name = "firewallItems";
			this.firewallItems.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.firewallItems.UseCompatibleStateImageBehavior = false;
			this.firewallItems.View = System.Windows.Forms.View.Details;
			this.firewallItems.SelectedIndexChanged += new System.EventHandler(this.firewallItems_SelectedIndexChanged);
			this.firewallItems.DoubleClick += new System.EventHandler(this.firewallItems_DoubleClick);
			this.firewallItems.KeyUp += new System.Windows.Forms.KeyEventHandler(this.firewallItems_KeyUp);
			// 
			// nameColumn
			// 
			resources.ApplyResources(this.nameColumn, "nameColumn");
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
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// FirewallConfigurationForm
			// 
			this.AcceptButton = this.okButton;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.cancelButton;
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.firewallItems);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.deleteButton);
			this.Controls.Add(this.editButton);
			this.Controls.Add(this.addPortButton);
			this.Controls.Add(this.addProgramButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FirewallConfigurationForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.FirewallConfigurationForm_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FirewallConfigurationForm_HelpRequested);
			this.ResumeLayout(false);

		}
		#endregion

		#region Enable Check
		/// <summary>
		/// ItemCheck is attached only now, so the Checked values set while the constructor built
		/// the rows are not written back into the items.
		/// </summary>
		private void FirewallConfigurationForm_Load(object sender, System.EventArgs e)
		{
			UpdateButtonStates();
			firewallItems.ItemCheck += new ItemCheckEventHandler(firewallItems_ItemCheck);
		}

		/// <summary>
		/// ItemCheck fires before the box changes, so the new state comes from e.NewValue, not from
		/// the row's Checked property.
		/// </summary>
		private void firewallItems_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			((FirewallListViewItem)firewallItems.Items[e.Index]).Item.Enabled = ((e.NewValue == CheckState.Checked));
		}
		#endregion



		#region Event Handlers
		/// <summary>
		/// On OK a user application item is built from the dialog, and its row is added, selected
		/// and focused. Cancel adds nothing.
		/// </summary>
		private void addProgramButton_Click(object sender, System.EventArgs e)
		{
			AddProgramForm form = new AddProgramForm();
			if( form.ShowDialog() == DialogResult.OK )
			{
				FirewallItemXML item = FirewallItemXML.CreateApplication(form);
				FirewallListViewItem lvItem = new FirewallListViewItem(item);
				firewallItems.Items.Add(lvItem);
				lvItem.Selected=true;
				firewallItems.Focus();
			}

		}

		/// <summary>
		/// The index is captured before the dialog opens, so the row at that position is selected
		/// again once it closes.
		/// </summary>
		private void editButton_Click(object sender, System.EventArgs e)
		{
			if( firewallItems.SelectedIndices.Count > 0 )
			{
				int selectedIdx = firewallItems.SelectedIndices[0];
				FirewallListViewItem item = firewallItems.SelectedItems[0] as FirewallListViewItem;
				item.Edit();
				item.RefreshFromData();
				firewallItems.Items[selectedIdx].Selected = true;
				firewallItems.Focus();
			}
		}

		private void addPortButton_Click(object sender, System.EventArgs e)
		{
			AddPortForm form = new AddPortForm();
			if( form.ShowDialog() == DialogResult.OK )
			{
				FirewallItemXML item = FirewallItemXML.CreatePort(form);
				FirewallListViewItem lvItem = new FirewallListViewItem(item);
				firewallItems.Items.Add(lvItem);
				lvItem.Selected=true;
				firewallItems.Focus();
			}
		}

		
		/// <summary>
		/// Only rows whose CanDelete is true are removed, and only after the user answers Yes. The
		/// Delete key path goes through the same check.
		/// </summary>
		private void deleteButton_Click( object sender, EventArgs e )
		{
			if( firewallItems.SelectedIndices.Count > 0 )
			{
				FirewallListViewItem item = firewallItems.SelectedItems[0] as FirewallListViewItem;
				if(item.CanDelete)
				{
					if(StyledMessageBox.Show(PatchResources.GetString("Question.ShouldDeleteException"), 
						PatchResources.GetString("Caption.DeleteException"), 
						MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
					{
						firewallItems.SelectedItems[0].Remove();
					}
				}
			}
		}
		#endregion

		#region Button State Logic
		/// <summary>
		/// With no selection both Edit and Delete are disabled; otherwise Edit is enabled and
		/// Delete follows the selected item's CanDelete.
		/// </summary>
		private void UpdateButtonStates()
		{
			if( firewallItems.SelectedIndices.Count == 0 )
			{
				deleteButton.Enabled=false;
				editButton.Enabled=false;
				return;
			}
			FirewallListViewItem item = firewallItems.SelectedItems[0] as FirewallListViewItem;
			
			editButton.Enabled=true;
			deleteButton.Enabled=item.CanDelete;

		}

		private void firewallItems_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateButtonStates();
		}
		#endregion

		private void firewallItems_DoubleClick(object sender, System.EventArgs e)
		{
			if( firewallItems.SelectedIndices.Count >  0 )
			{
				(firewallItems.SelectedItems[0] as FirewallListViewItem).Edit();
			}
		}
        
		/// <summary>
		/// A plain Delete key with no modifiers reuses the Delete button handler. Null sender and
		/// arguments work because that handler reads neither.
		/// </summary>
		private void firewallItems_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyData == Keys.Delete && e.Modifiers == Keys.None)
			{
				deleteButton_Click(null, null);
			}
		}





		#region Help
		/// <summary>
		/// Marking the request handled stops further processing of F1 once the topic is shown.
		/// </summary>
		private void FirewallConfigurationForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			HelpApi.Help.ShowHelp(HelpIDs.PatchConfigurationTab);
			hlpevent.Handled = true;
		}

		private void buttonHelp_Click(object sender, System.EventArgs e)
		{
			HelpApi.Help.ShowHelp(HelpIDs.PatchConfigurationTab);
		}
		#endregion




		/// <summary>
		/// Shared by all instances, so each newly constructed form replaces the one ListViewItems
		/// exposes.
		/// </summary>
		private static FirewallConfigurationForm firewallConfigurationForm;
		/// <summary>
		/// Builds a fresh snapshot on every read, so it reflects the checks, edits and deletions
		/// made so far, in the list's ascending sort order.
		/// </summary>
		public string XmlContents
		{
			get 
			{
				FirewallConfigurationXML xmldoc = new FirewallConfigurationXML(this.firewallItems);
				return xmldoc.Serialize();
			}
		}
	}
}
