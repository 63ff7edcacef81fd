using System;
using System.ComponentModel;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaFirewall
{
    [System.ComponentModel.DesignerCategory("UserControl")]
	public class ComputersWithSpecificLDFActionPanel : LowerDisplayPanel
	{
		private System.ComponentModel.Container components = null;
		private EPSColumnHandlerNode _columnHandlerNode;

		public ComputersWithSpecificLDFActionPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            try
            {
				labelCaption.Text = PatchResources.GetString("SecurityActivity.Caption.ComputersWithSpecificFirewallAction");
                _columnHandlerNode = new EPSColumnHandlerNode(labelCaption, "(ActionCode = 102 OR ActionCode = 103)");
            }
            catch (Exception ex)
            {
                Database.RollingLog.Log(ex.ToString());
            }
            this.displayList.CanDiscover = true;
		}

		public override void Update(TreeListNode node)
		{
			if(node is LDFApplicationNode)
			{
			    string hashValue = ((LDFApplicationNode)node).MD5Hash;	
				if (string.IsNullOrEmpty(hashValue) == true)
				{
					hashValue = ((LDFApplicationNode)node).SHA1Hash;
				}
				_columnHandlerNode.GetListOfActionsForApplication(hashValue, SecurityActivityForm.ActualScopeList);
				return;
			}
			else if (node is LDFActionTypeNode)
			{
				LDFActionTypeNode actionNode = (LDFActionTypeNode)node;
				_columnHandlerNode.GetListOfActionsForActionType(actionNode.ActionCode, 
					actionNode.ActionType, SecurityActivityForm.ActualScopeList);
				return;
			}
			else if (node == null)
			{
				Clear();
				return;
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
			this.SuspendLayout();
			// 
			// winConsoleTreeView1
			// 
			this.winConsoleTreeView1.LineColor = System.Drawing.Color.Black;
			// 
			// ComputersWithSpecificLDFActionPanel
			// 
			this.Name = "ComputersWithSpecificLDFActionPanel";
			this.Load += new System.EventHandler(this.ComputersWithSpecificLDFActionPanel_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void SecurityActivityForm_Closing(object sender, CancelEventArgs e)
		{
			_columnHandlerNode.SaveColumns();
		}

		private void ComputersWithSpecificLDFActionPanel_Load(object sender, System.EventArgs e)
		{
			try
			{
				this.displayList.SmallImageList = CyviVia.ManagementSuite.WinConsole.Global.Bitmaps._imageList;
				_columnHandlerNode.InitializeWhenContained(EPSColumnHandlerNode.ColumnSettingName, this.displayList);
				displayList.SelectedTreeNode = _columnHandlerNode;
				SecurityActivityForm frm = (SecurityActivityForm)this.Parent.Parent;
				frm.Closing += new CancelEventHandler(this.SecurityActivityForm_Closing);

			}
			catch { }
		}

		protected override void UpdateSelectedComputer()
		{
			this._currentComputerIdn = -1;
			if (displayList.SelectedIndices.Count > 0)
			{
				this._currentComputerIdn = ((Computer)displayList.SelectedItems_VirtualOrNot[0].TreeNode).ID;
			}
		}

		public override void Refresh()
		{
			_columnHandlerNode.RefreshListOfActions();

			base.Refresh();
		}
	}
}
