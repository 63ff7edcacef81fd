/*
 * Lets the user choose where a firewall entry applies: any computer, the local subnet, or a custom
 * address list. The constructor loads a ScopeStruct into the controls, and the radio handlers
 * enable the list box only for the custom choice. OK validates the list through
 * CustomScopeChecker, and the caller then reads Scope, which builds a ScopeStruct from the
 * controls.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;
namespace CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration
{
	public class ChangeScopeForm : CyviVia.ManagementSuite.StyledForm.StyledForm
	{
		private Button cancelButton;
		private Button okButton;
		private TextBox customList;
		private RadioButton anyComputerRadio;
		private RadioButton subnetOnlyRadio;
		private RadioButton customListRadio;
		private Label label1;
		private Label label2;
		private Label label3;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// InitializeComponent runs first because it creates the controls and checks
		/// anyComputerRadio by default, so a scope outside the three handled cases shows as any
		/// computer.
		/// </summary>
		public ChangeScopeForm(ScopeStruct scope)
		{
			InitializeComponent();
			this.FixedSized = true;

			//Set the settings for this form in from the passed in arguments
			switch( scope.Scope )
			{
				case NET_FW_SCOPE.ALL:
					this.anyComputerRadio.Checked = true;
					break;
				case NET_FW_SCOPE.LOCAL_SUBNET:
					this.subnetOnlyRadio.Checked = true;
					break;
				case NET_FW_SCOPE.CUSTOM:
					this.customListRadio.Checked = true;
					this.customList.Text = scope.CustomScope;
					break;
			}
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangeScopeForm));
			this.anyComputerRadio = new System.Windows.Forms.RadioButton();
			this.subnetOnlyRadio = new System.Windows.Forms.RadioButton();
			this.customListRadio = new System.Windows.Forms.RadioButton();
			this.customList = new System.Windows.Forms.TextBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// anyComputerRadio
			// 
			resources.ApplyResources(this.anyComputerRadio, "anyComputerRadio");
			this.anyComputerRadio.Checked = true;
			this.anyComputerRadio.Name = "anyComputerRadio";
			this.anyComputerRadio.TabStop = true;
			this.anyComputerRadio.CheckedChanged += new System.EventHandler(this.anyComputerRadio_CheckedChanged);
			// 
			// subnetOnlyRadio
			// 
			resources.ApplyResources(this.subnetOnlyRadio, "subnetOnlyRadio");
			this.subnetOnlyRadio.Name = "subnetOnlyRadio";
			this.subnetOnlyRadio.CheckedChanged += new System.EventHandler(this.subnetOnlyRadio_CheckedChanged);
			// 
			// customListRadio
			// 
			resources.ApplyResources(this.customListRadio, "customListRadio");
			this.customListRadio.Name = "customListRadio";
			this.customListRadio.CheckedChanged += new System.EventHandler(this.customListRadio_CheckedChanged);
			// 
			// customList
			// 
			resources.ApplyResources(this.customList, "customList");
			this.customList.Name = "customList";
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.okButton, "okButton");
			this.okButton.Name = "okButton";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.Name = "cancelButton";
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
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// ChangeScopeForm
			// 
			this.AcceptButton = this.okButton;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.cancelButton;
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.customList);
			this.Controls.Add(this.anyComputerRadio);
			this.Controls.Add(this.customListRadio);
			this.Controls.Add(this.subnetOnlyRadio);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ChangeScopeForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.ChangeScopeForm_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Returns null unless the custom radio is checked, so text typed and then abandoned for
		/// another choice is not returned.
		/// </summary>
		private string CustomList
		{
			get
			{
				if( this.customListRadio.Checked )
				{
					return this.customList.Text;
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Builds a new ScopeStruct on each read, and sets CustomScope only in the custom case.
		/// </summary>
		public ScopeStruct Scope
		{
			get
			{
				ScopeStruct temp;
				temp = new ScopeStruct();
				if( this.anyComputerRadio.Checked )
				{
					temp.Scope = NET_FW_SCOPE.ALL;
				}
				else if( this.subnetOnlyRadio.Checked )
				{
					temp.Scope = NET_FW_SCOPE.LOCAL_SUBNET;
				}
				else
				{
					temp.Scope = NET_FW_SCOPE.CUSTOM;
					temp.CustomScope = this.CustomList;
				}
				return temp;
			}
		}

		private void ChangeScopeForm_Load(object sender, System.EventArgs eventArgs)
		{
			this.UpdateFormState();
		}

		/// <summary>
		/// Called on load and from every radio's CheckedChanged, so the text box follows the
		/// current choice.
		/// </summary>
		private void UpdateFormState()
		{
			if( !this.customListRadio.Checked )
			{
				this.customList.Enabled = false;
			}
			else
			{
				this.customList.Enabled = true;
			}
		}

		private void anyComputerRadio_CheckedChanged(object sender, System.EventArgs eventArgs)
		{
			this.UpdateFormState();
		}

		private void subnetOnlyRadio_CheckedChanged(object sender, System.EventArgs eventArgs)
		{
			this.UpdateFormState();
		}

		private void customListRadio_CheckedChanged(object sender, System.EventArgs eventArgs)
		{
			this.UpdateFormState();
		}

		/// <summary>
		/// Returns an empty string when the list is not in use, so the other two choices always
		/// pass; otherwise returns the localized message, which is empty when valid.
		/// </summary>
		private string ValidateCustomList()
		{
			string errorKey;

			if( this.customListRadio.Checked )
			{
				CustomScopeChecker checker;
				checker = new CustomScopeChecker();
				errorKey = checker.Validate( this.customList.Text );
			}
			else
			{
				errorKey = "";
			}

			return errorKey;
		}

		private void okButton_Click(object sender, System.EventArgs eventArgs)
		{
			string[] errors;

			this.customList.Text = this.customList.Text.Replace( " ", "" );

			errors = new string[1];
			errors[0] = this.ValidateCustomList();
			// The OK button's DialogResult would close the form; setting it to None when
			// ShowIfNeeded returns true keeps the dialog open.
			if( Error.ShowIfNeeded( this, errors ) )
			{
				this.DialogResult = DialogResult.None;
			}
		}
	}
}
