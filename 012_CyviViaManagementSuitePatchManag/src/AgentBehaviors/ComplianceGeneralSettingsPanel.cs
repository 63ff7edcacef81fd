/*
 * Shows the general settings page for an agent behavior. On load, it binds the name control to the
 * behavior and records the behavior's OwnerID. It shows the behavior's Guid in a read-only box
 * only when the behavior already has a positive ID. Validation goes entirely to the name control.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
	public class ComplianceGeneralSettingsPanel : AgentBehaviorBasePanel
	{
		private TextBox labelID;
		private Label labelIDTitle;
		private bool _originalMakeDefault = false;
		public bool OriginalMakeDefault
		{
			get { return _originalMakeDefault; }
		}
		/// <summary>
		/// Set from the behavior's OwnerID in OnLoad and exposed read-only through
		/// OriginalConsoleUserIdn.
		/// </summary>
		private int? _originalConsoleUserIdn = null;
		public int? OriginalConsoleUserIdn
		{
			get { return _originalConsoleUserIdn; }
		}

		private ErrorProvider errorProvider;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList imageList1;
		private ConfigurationName configurationName;
		private ToolTip toolTip1;
		private Label label2;

		public ComplianceGeneralSettingsPanel()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

		}


		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComplianceGeneralSettingsPanel));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.labelID = new System.Windows.Forms.TextBox();
			this.labelIDTitle = new System.Windows.Forms.Label();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.configurationName = new CyviVia.ManagementSuite.PatchManagement.ConfigurationName();
			this.label2 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Fuchsia;
			this.imageList1.Images.SetKeyName(0, "");
			// 
			// labelID
			// 
			resources.ApplyResources(this.labelID, "labelID");
			this.labelID.Name = "labelID";
			this.labelID.ReadOnly = true;
			// 
			// labelIDTitle
			// 
			resources.ApplyResources(this.labelIDTitle, "labelIDTitle");
			this.labelIDTitle.Name = "labelIDTitle";
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			resources.ApplyResources(this.errorProvider, "errorProvider");
			// 
			// configurationName
			// 
			this.configurationName.AgentBehavior = null;
			this.configurationName.BehaviorName = "";
			resources.ApplyResources(this.configurationName, "configurationName");
			this.configurationName.Name = "configurationName";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// ComplianceGeneralSettingsPanel
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.label2);
			this.Controls.Add(this.configurationName);
			this.Controls.Add(this.labelID);
			this.Controls.Add(this.labelIDTitle);
			this.Name = "ComplianceGeneralSettingsPanel";
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		#region PropertySheetPanel Overrides
		public override string TreeNodeName
		{
			get
			{
				return PatchResources.GetString("AgentBehavior.GeneralNodeName");
			}
		}
		public override bool OnLoad()
		{
			configurationName.AgentBehavior = pm.agentBehavior;
			// For an ID of 0 or less there is no Guid to show, so both the box and its title are
			// hidden rather than left blank.
			if (pm.agentBehavior.ID > 0)
			{
				this.labelID.Text = pm.agentBehavior.Guid;
			}
			else
			{
				this.labelID.Hide();
				this.labelIDTitle.Hide();
			}
			this._originalConsoleUserIdn = pm.agentBehavior.OwnerID;
			return true;
		}
		#endregion

		internal void SaveSettings()
		{
		}

		internal override bool ValidateInput()
		{
			string sName;
			// Only the boolean result decides validity; the name returned through the out
			// parameter is discarded.
			return configurationName.ValidateName(out sName);
		}

		private void closeTimeoutSpinner_KeyPress(object sender, KeyPressEventArgs e)
		{
			//only allow integers.
			if (e.KeyChar == '.' || e.KeyChar == ',' || e.KeyChar=='-')
				e.Handled = true;
		}
	}
}
