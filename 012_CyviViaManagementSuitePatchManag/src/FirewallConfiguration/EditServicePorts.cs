/*
 * A dialog listing firewall service ports, with a check box per port and a scope column, where the
 * selected port's scope can be changed. The Items setter wraps each FirewallItemXML in a
 * FirewallListViewItem row. Check changes write Enabled back to the wrapped item, and the Items
 * getter returns the wrapped items in row order.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using CyviVia.ManagementSuite.StyledForm;

namespace CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration
{
	public class EditServicePorts : CyviVia.ManagementSuite.StyledForm.StyledForm
	{
		private Button changeScopeButton;
		private Button okButton;
		private Button cancelButton;
		private Label label1;
		private NonCheckingOnDoubleClickListView ports;
		private ColumnHeader nameHeader;
		private ColumnHeader scopeHeader;

		private System.ComponentModel.Container components = null;

		public FirewallItemXML[] Items
		{
			get
			{
				FirewallItemXML[] itemsList;

				itemsList = new FirewallItemXML[ports.Items.Count];
				for( int i = 0; i < itemsList.Length; i++ )
				{
					itemsList[i] = (ports.Items[i] as FirewallListViewItem).Item;
				}

				return itemsList;
			}
			// Appends rows without clearing any; the constructor calls it once on the empty list.
			set
			{
				for( int i = 0; i < value.Length; i++ )
				{
					this.ports.Items.Add( new FirewallListViewItem( value[i] ) );
				}
			}
		}

		public EditServicePorts( FirewallItemXML[] items )
		{
			InitializeComponent();
			this.FixedSized = true;

			this.Items = items;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditServicePorts));
			this.ports = new CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration.NonCheckingOnDoubleClickListView();
			this.nameHeader = new System.Windows.Forms.ColumnHeader();
			this.scopeHeader = new System.Windows.Forms.ColumnHeader();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.changeScopeButton = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// ports
			// 
			this.ports.CheckBoxes = true;
			this.ports.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																				this.nameHeader,
																				this.scopeHeader});
			resources.ApplyResources(this.ports, "ports");
			this.ports.MultiSelect = false;
			this.ports.Name = "ports";
			this.ports.UseCompatibleStateImageBehavior = false;
			this.ports.View = System.Windows.Forms.View.Details;
			this.ports.SelectedIndexChanged += new System.EventHandler(this.ports_SelectedIndexChanged);
			this.ports.DoubleClick += new System.EventHandler(this.ports_DoubleClick);
			// 
			// nameHeader
			// 
			resources.ApplyResources(this.nameHeader, "nameHeader");
			// 
			// scopeHeader
			// 
			resources.ApplyResources(this.scopeHeader, "scopeHeader");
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
			// changeScopeButton
			// 
			resources.ApplyResources(this.changeScopeButton, "changeScopeButton");
			this.changeScopeButton.Name = "changeScopeButton";
			this.changeScopeButton.Click += new System.EventHandler(this.changeScopeButton_Click);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// EditServicePorts
			// 
			this.AcceptButton = this.okButton;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.cancelButton;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.changeScopeButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.ports);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditServicePorts";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.EditServicePorts_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Does nothing without a selection; MultiSelect is off, so index 0 is the only selected
		/// row.
		/// </summary>
		private void changeScopeButton_Click(object sender, System.EventArgs eventArgs)
		{
			if( this.ports.SelectedIndices.Count > 0 )
			{
				int selectedIndex;

				selectedIndex = this.ports.SelectedIndices[0];

				//Because the hide works by removing the item from the list, we need to save our place then restore it
				(this.ports.SelectedItems[0] as FirewallListViewItem).EditScope();
				this.ports.Focus();
				this.ports.Items[selectedIndex].Selected = true;
			}
		}

		/// <summary>
		/// NewValue is the state the box is about to take, so Enabled becomes true only for
		/// Checked.
		/// </summary>
		private void ports_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			(this.ports.Items[e.Index] as FirewallListViewItem).Item.Enabled = ( e.NewValue == CheckState.Checked );
		}

		private void UpdateButtonStates()
		{
			if( this.ports.SelectedIndices.Count == 0 )
			{
				this.changeScopeButton.Enabled = false;
			}
			else
			{
				this.changeScopeButton.Enabled = true;
			}
		}

		private void ports_SelectedIndexChanged(object sender, System.EventArgs eventArgs)
		{
			this.UpdateButtonStates();
		}

		private void EditServicePorts_Load(object sender, System.EventArgs eventArgs)
		{
			this.UpdateButtonStates();
			// Registered here, after the constructor has added the rows, so only check changes
			// made after loading reach the handler.
			this.ports.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.ports_ItemCheck);
		}

		/// <summary>
		/// Reuses the button handler, which ignores its arguments, so a double-click edits the
		/// selected row's scope.
		/// </summary>
		private void ports_DoubleClick(object sender, System.EventArgs eventArgs)
		{
			this.changeScopeButton_Click( null, null );
		}
	}
}
