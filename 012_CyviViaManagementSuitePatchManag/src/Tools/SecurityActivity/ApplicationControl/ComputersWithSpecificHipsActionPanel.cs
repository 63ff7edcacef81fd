/*
 * Lower panel that lists HIPS actions for the node selected above it. An application node becomes
 * a lookup by file hash, and an action-type node becomes a lookup by action code and type; each is
 * limited to the form's current scope list. The work is delegated to one column-handler node: the
 * constructor creates it, Load binds it to the list, and the parent form's Closing event asks it
 * to save its columns.
 */
using System;
using System.Windows.Forms;

using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.ApplicationControl;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.ApplicationControl
{
	[System.ComponentModel.DesignerCategory("UserControl")]
	public class ComputersWithSpecificHipsActionPanel : LowerDisplayPanel
	{
		private System.ComponentModel.Container components = null;
		protected EPSColumnHandlerNode _columnHandlerNode;

		public ComputersWithSpecificHipsActionPanel() : base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			try
			{
				this.labelCaption.Text = PatchResources.GetString("SecurityActivity.Caption.ComputersWithSpecificHipsAction");
				// The filter string excludes action codes 102, 103, 129 and 130 from what the
				// handler returns. If this block throws, the exception is logged and
				// _columnHandlerNode is left null.
				_columnHandlerNode = new EPSColumnHandlerNode(labelCaption, "(ActionCode != 102 AND ActionCode != 103 AND ActionCode != 129 AND ActionCode != 130)");
			}
			catch(Exception ex)
			{
				Database.RollingLog.Log(ex.ToString());
			}
			displayList.CanDiscover=true;
		}

	
		#region Overridden methods कञ  

		/// <summary>
		/// A null node clears the panel. Any other node type that is not handled here leaves the
		/// current list in place.
		/// </summary>
		public override void Update(TreeListNode node)
		{
			if (node is HipsApplicationNode)
			{
				string hashKey = ((HipsApplicationNode)node).MD5Hash;
				
				// The MD5 hash is preferred. The SHA-1 hash is used only when the MD5 value is
				// null or empty.
				if (string.IsNullOrEmpty(hashKey))
				{
					hashKey = ((HipsApplicationNode)node).SHA1Hash;
				}
				_columnHandlerNode.GetListOfActionsForApplication(hashKey, SecurityActivityForm.ActualScopeList);
			}

			else if (node is HipsActionTypeNode)
			{
				HipsActionTypeNode hipsActionNode = (HipsActionTypeNode)node; 
				_columnHandlerNode.GetListOfActionsForActionType(hipsActionNode.ActionCode, hipsActionNode.ActionType, SecurityActivityForm.ActualScopeList);
			}

			else if(node==null)
			{
				Clear();
			}
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			
			base.Dispose( disposing );
		}

		#endregion 

		#region Component Designer generated code
		
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// winConsoleTreeView1
			// 
			this.winConsoleTreeView1.LineColor = System.Drawing.Color.Black;
			// 
			// ComputersWithSpecificHipsActionPanel
			// 
			this.Name = "ComputersWithSpecificHipsActionPanel";
			this.Load += new System.EventHandler(this.ComputersWithSpecificHipsActionPanel_Load);
			this.ResumeLayout(false);

		}

        #endregion



        private void SecurityActivityForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Save columns
            _columnHandlerNode.SaveColumns();
        }
        private void ComputersWithSpecificHipsActionPanel_Load(object sender, EventArgs e)
        {
            try
            {
                displayList.SmallImageList = CyviVia.ManagementSuite.WinConsole.Global.Bitmaps._imageList;

                _columnHandlerNode.InitializeWhenContained(EPSColumnHandlerNode.ColumnSettingName, displayList);
                displayList.SelectedTreeNode = _columnHandlerNode;

                // Expects the panel to sit two levels below a SecurityActivityForm. If this cast
                // or any earlier step fails, the empty catch means the Closing handler that saves
                // columns is never registered.
                SecurityActivityForm parentForm = (SecurityActivityForm)Parent.Parent;
                parentForm.Closing += new System.ComponentModel.CancelEventHandler(this.SecurityActivityForm_Closing);
            }
            catch
            { }
        }


		protected override void UpdateSelectedComputer()
		{
			_currentComputerIdn = -1;
			// A Computer ID is taken only when a row is selected and its tree node is a Computer.
			// In every other case _currentComputerIdn stays -1.
			if (displayList.SelectedIndices.Count > 0)
			{
				// ComputerWithAppStatPanel derives from this panel; its statistics rows name no computer.
				_currentComputerIdn = (displayList.SelectedItems_VirtualOrNot[0].TreeNode as Computer)?.ID ?? -1;
			}
			
		}

		public override void Refresh()
        {
            _columnHandlerNode.RefreshListOfActions();
			base.Refresh();
		}


	}
}
