using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaFirewall
{
    [System.ComponentModel.DesignerCategory("UserControl")]
	public class LDFActionListPanel : LowerDisplayPanel
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		
		private System.DateTime StartDate { get { return CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.SecurityActivityForm.StartDate; } }
		private System.DateTime EndDate { get { return CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.SecurityActivityForm.EndDate; } }
		
		public LDFActionListPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			labelCaption.Text = PatchResources.GetString("SecurityActivity.Caption.CyviViaFirewallActivity");
		}

		public override void Update(TreeListNode node)
		{

			if (node == null || !(node is Computer))
			{
				Clear();
				return;
			}

			Computer computer = (Computer)node;

			_currentComputerIdn = computer.ID;

			DisplayActions();
		}

		/// <summary>
		/// Displays the firewall actions for the selected computer.
		/// </summary>
		private void DisplayActions()
		{
			var records = CyviViaFirewallAction.GetActionRecords(_currentComputerIdn, StartDate, EndDate, false);

			var limit = Data.PatchSettings.GetIntValue("HipsActivityMaxEntries", 5000);
			if (records.Count > limit)
			{
				labelCaption.Text = string.Format(PatchResources.GetString("CyviViaFirewall.ActionsTakenTruncated"), records.Count, limit);
			}
			else
			{
				labelCaption.Text = PatchResources.GetString("CyviViaFirewall.ActionsTaken");
			}

			// only get the max allowed records (limit per appnode)
			var actions = SecurityActionNode.ConvertBizToUI(records.GetRange(0, Math.Min(records.Count, limit)));
			displayList.SortColumn = 0;
			displayList.SortAscending = false;
			displayList.DataSource = actions;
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
			// LDFActionListPanel
			// 
			this.Name = "LDFActionListPanel";
			this.Load += new System.EventHandler(this.LDFActionListPanel_Load);
			this.Leave += new System.EventHandler(this.LDFActionListPanel_Leave);
			this.ResumeLayout(false);
		}
		#endregion

		private void LDFActionListPanel_Load(object sender, System.EventArgs e)
		{
			try
			{
                ImageList IconCache = new ImageList();
                if (SecurityConfigForm.CurrentInstance != null)
                    foreach (System.Drawing.Image image in SecurityConfigForm.CurrentInstance._viewHIPSImageList.Images)
                        IconCache.Images.Add(image);

				displayList.SmallImageList  = IconCache;
				displayList.Columns.Add("ActionDate", PatchResources.GetString("HIPS_ColumnHeader.ActionDate"), 150);
				displayList.Columns.Add("UserName", PatchResources.GetString("ColumnHeader.User"), 150);
				displayList.Columns.Add("ActionCodeAsString", PatchResources.GetString("HIPS_ColumnHeader.ActionCode"), 150);
				displayList.Columns.Add("ActionTaken", PatchResources.GetString("HIPS_ColumnHeader.Description"), 350);
				displayList.Columns.Add("Application", PatchResources.GetString("HIPS_ColumnHeader.Application"), 250);
				displayList.Columns.Add("Version", PatchResources.GetString("HIPS_ColumnHeader.FileVersion"), 145);
				displayList.Columns.Add("SizeAsString", "Size", PatchResources.GetString("ColumnHeader.FileSize"), 125);
				displayList.Columns.Add("DateAsString", "Date", PatchResources.GetString("ColumnHeader.FileDate"), 160);
				displayList.Columns.Add("CompanyName", PatchResources.GetString("ColumnHeader.CompanyName"), 150);
				displayList.Columns.Add("ProductName", PatchResources.GetString("ColumnHeader.ProductName"), 150);
				displayList.Columns.Add("ProductVersion", PatchResources.GetString("ColumnHeader.ProductVersion"), 150);
				displayList.Columns.Add("ActionTypeAsString", PatchResources.GetString("HIPS_ColumnHeader.ActionType"), 150);
				displayList.Columns.Add("MD5Hash", PatchResources.GetString("ColumnHeader.MD5Hash"), 150);
				displayList.Columns.Add("SHA1Hash", PatchResources.GetString("ColumnHeader.SHA1Hash"), 150);
				displayList.Columns.Add("SHA256Hash", PatchResources.GetString("ColumnHeader.SHA256Hash"), 150);
				
				TreeListNode node = new TreeListNode("LDFActionListPanel",0,0);
				node.ListView = displayList;
				node.RestoreColumns(displayList);
			}
			catch {}
		}

		private void LDFActionListPanel_Leave(object sender, System.EventArgs e)
		{
			TreeListNode node = new TreeListNode("LDFActionListPanel",0,0);
			node.ListView = displayList;
			node.SaveColumns();
		}
		public override void Refresh()
		{
			DisplayActions();
			base.Refresh();
		}
	}
}
