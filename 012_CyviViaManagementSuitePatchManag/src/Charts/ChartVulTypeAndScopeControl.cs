/*
 * Lets a chart's properties dialog choose between the dashboard-wide vulnerability type and scope
 * and chart-specific ones. LoadSettings fills the scope list, may drop the first type entry,
 * copies the node's type and scope into the controls, and then syncs which controls are enabled.
 * SaveSettings writes the selections back to the node. The Load handler sizes the type drop-down
 * to fill its tool strip.
 */
using System;

using System.Windows.Forms;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
	public class ChartVulTypeAndScopeControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton radioButtonUseFormType;
		private System.Windows.Forms.RadioButton radioButtonUseCustomTypeAndFilter;
		private System.Windows.Forms.Label labelTypes;
		private System.Windows.Forms.Label labelScope;
		private System.Windows.Forms.ComboBox cbScope;
		private System.Windows.Forms.ToolStrip toolStrip;
		private VulTypeSelectorDropDownButton buttonDefinitionTypes;

		public ChartVulTypeAndScopeControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		internal void LoadSettings(ChartNode node, bool allTypesIsAllowed)
		{
			// The scopes must be loaded first, because SelectScope below can only match items
			// already in cbScope.
			LoadScopes();

			VulnerabilityType vulType;

			// Both branches read the same type. When all types are not allowed, the first entry is
			// removed from both the item list and the drop-down menu so the two stay in step. Each
			// call removes another entry.
			if(allTypesIsAllowed)
				vulType = node.SelectedVulnerabilityType;
			else
			{
				//Remove the All button
				buttonDefinitionTypes.items.RemoveAt(0);
				buttonDefinitionTypes.DropDownItems.RemoveAt(0);

				vulType = node.SelectedVulnerabilityType;
			}

			// The scope is selected only for nodes with their own settings. Otherwise the designer
			// default, with the dashboard radio checked, stays in place.
			if (!node.UseDashboardSettings)
			{
				radioButtonUseCustomTypeAndFilter.Checked = true;
				SelectScope(node.ScopeIdn);
			}

			buttonDefinitionTypes.SelectDefinitionType((int)vulType);

			// Called directly because no CheckedChanged event fires when the dashboard radio keeps
			// its designer default of checked.
			radioButtonUseFormType_CheckedChanged(null, null);//This will enable/disable the list selecting types and scope
		}

		public void SaveSettings(ChartNode node)
		{
			// The type is saved even when dashboard settings are chosen, so a custom choice
			// survives switching back and forth.
			VulnerabilityType vulType;
			
			vulType = buttonDefinitionTypes.GetSelectedType();

			node.SelectedVulnerabilityType = vulType;
			// With no scope selected, the node keeps its previous ScopeIdn.
			if(cbScope.SelectedItem != null)
				node.ScopeIdn = ((Scope2)cbScope.SelectedItem).ID;
			node.UseDashboardSettings = radioButtonUseFormType.Checked;
		}

		void LoadScopes()
		{
			PatchForm.LoadScopes(cbScope);
		}

		void SelectScope(int scopeIdn)
		{
			// This is a linear search by ID. If nothing matches, the current selection is left as
			// it is.
			foreach(Scope2 s in cbScope.Items)
				if(s.ID == scopeIdn)
				{
					cbScope.SelectedItem = s;
					break;
				}
		}
		
		#region Events

		private void radioButtonUseFormType_CheckedChanged(object sender, System.EventArgs e)
		{
			// Checking the dashboard radio disables the type and scope controls, and checking the
			// custom radio enables them.
			bool enable = !radioButtonUseFormType.Checked;

			labelTypes.Enabled = enable;
			buttonDefinitionTypes.Enabled = enable;
			toolStrip.Enabled = enable;
			labelScope.Enabled = enable;
			cbScope.Enabled = enable;
		}

		#endregion //Events

		private void ChartVulTypeAndScopeControl_Load(object sender, EventArgs e)
		{
			// AutoSize is turned off so the width set from the tool strip's client area minus one
			// pixel is kept.
			buttonDefinitionTypes.AutoSize = false;
			buttonDefinitionTypes.Width = toolStrip.ClientRectangle.Width - 1;
		}

		#region Component Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChartVulTypeAndScopeControl));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.buttonDefinitionTypes = new CyviVia.ManagementSuite.PatchManagement.VulTypeSelectorDropDownButton();
			this.labelScope = new System.Windows.Forms.Label();
			this.cbScope = new System.Windows.Forms.ComboBox();
			this.radioButtonUseFormType = new System.Windows.Forms.RadioButton();
			this.radioButtonUseCustomTypeAndFilter = new System.Windows.Forms.RadioButton();
			this.labelTypes = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.toolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.toolStrip);
			this.groupBox1.Controls.Add(this.labelScope);
			this.groupBox1.Controls.Add(this.cbScope);
			this.groupBox1.Controls.Add(this.radioButtonUseFormType);
			this.groupBox1.Controls.Add(this.radioButtonUseCustomTypeAndFilter);
			this.groupBox1.Controls.Add(this.labelTypes);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// toolStrip
			// 
			resources.ApplyResources(this.toolStrip, "toolStrip");
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.ImageScalingSize = new System.Drawing.Size(18, 18);
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonDefinitionTypes});
			this.toolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.TabStop = true;
			// 
			// buttonDefinitionTypes
			// 
			resources.ApplyResources(this.buttonDefinitionTypes, "buttonDefinitionTypes");
			this.buttonDefinitionTypes.Name = "buttonDefinitionTypes";
			this.buttonDefinitionTypes.ReadOnly = false;
			this.buttonDefinitionTypes.Tag = ((CyviVia.ManagementSuite.Data.VulnerabilityType)(100));
			// 
			// labelScope
			// 
			resources.ApplyResources(this.labelScope, "labelScope");
			this.labelScope.Name = "labelScope";
			// 
			// cbScope
			// 
			this.cbScope.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cbScope, "cbScope");
			this.cbScope.Name = "cbScope";
			this.cbScope.Sorted = true;
			// 
			// radioButtonUseFormType
			// 
			resources.ApplyResources(this.radioButtonUseFormType, "radioButtonUseFormType");
			this.radioButtonUseFormType.Checked = true;
			this.radioButtonUseFormType.Name = "radioButtonUseFormType";
			this.radioButtonUseFormType.TabStop = true;
			this.radioButtonUseFormType.UseVisualStyleBackColor = true;
			this.radioButtonUseFormType.CheckedChanged += new System.EventHandler(this.radioButtonUseFormType_CheckedChanged);
			// 
			// radioButtonUseCustomTypeAndFilter
			// 
			resources.ApplyResources(this.radioButtonUseCustomTypeAndFilter, "radioButtonUseCustomTypeAndFilter");
			this.radioButtonUseCustomTypeAndFilter.Name = "radioButtonUseCustomTypeAndFilter";
			this.radioButtonUseCustomTypeAndFilter.UseVisualStyleBackColor = true;
			// 
			// labelTypes
			// 
			resources.ApplyResources(this.labelTypes, "labelTypes");
			this.labelTypes.Name = "labelTypes";
			// 
			// ChartVulTypeAndScopeControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox1);
			this.Name = "ChartVulTypeAndScopeControl";
			this.Load += new System.EventHandler(this.ChartVulTypeAndScopeControl_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
