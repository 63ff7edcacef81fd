/*
 * Lower panel that shows the security action records of one selected computer between the activity
 * form's start and end dates. Update stores the computer's ID, and DisplayActions fetches its
 * records, caps how many are shown and binds them newest first. Load builds the columns and
 * restores their saved layout, and Leave saves it again; both go through a temporary tree node
 * named after this panel.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;

using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.ApplicationControl
{
	[System.ComponentModel.DesignerCategory("UserControl")]
	public class HipsActionListPanel : LowerDisplayPanel
	{
		private System.ComponentModel.Container components = null;

		public HipsActionListPanel() : base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			this.labelCaption.Text = PatchResources.GetString("SecurityActivity.Caption.HipsActivity");
		}

		/// <summary>
		/// Both dates are read from the form on every call, so a change of range there takes effect
		/// on the next display or refresh.
		/// </summary>
		DateTime StartDate
		{
			get { return SecurityActivityForm.StartDate; }
		}

		DateTime EndDate
		{
			get { return SecurityActivityForm.EndDate; }
		}

		public override void Update(TreeListNode node)
		{
			// Any node that is not a Computer empties the panel and returns before
			// _currentComputerIdn is changed.
			if (node == null || !(node is Computer))
			{
				this.Clear();
				return;
			}

			Computer computer = (Computer)node;

			_currentComputerIdn = computer.ID;
			DisplayActions();
		}
		
		private void DisplayActions()
		{
			List<SecurityAction> list = HipsAction.GetActionRecords(_currentComputerIdn, StartDate, EndDate, false);

			// The cap comes from settings, with 5000 as the fallback. Example: 7200 records and no
			// setting give a caption reporting 7200 and 5000, and only the first 5000 records
			// returned are shown.
			int maxEntries = PatchSettings.GetIntValue("HipsActivityMaxEntries", 5000);

			if (list.Count > maxEntries)
			{
				this.labelCaption.Text = String.Format(PatchResources.GetString("HIPS_Header.ActionsTakenTruncated"), list.Count, maxEntries);
			}
			else
			{
				this.labelCaption.Text = PatchResources.GetString("HIPS_Header.ActionsTaken");
			}

			// Math.Min keeps GetRange inside the list when there are fewer records than the cap.
			// An empty result gives an empty range.
			List<SecurityActionNode> newList = SecurityActionNode.ConvertBizToUI(list.GetRange(0, Math.Min(list.Count, maxEntries)));

			// Column 0 is ActionDate, so a descending sort on it puts the newest action first.
			displayList.SortColumn = 0;
			displayList.SortAscending = false;
			displayList.DataSource = newList;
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
            // HipsActionListPanel
            // 
            this.Name = "HipsActionListPanel";
            this.Load += new System.EventHandler(this.HipsActionListPanel_Load);
            this.Leave += new System.EventHandler(this.VirusListPanel_Leave);
            this.ResumeLayout(false);

		}


		#endregion

		#region UI Event Handling कञ	

		private void HipsActionListPanel_Load(object sender, System.EventArgs e)
		{

			try
			{
                System.Windows.Forms.ImageList imageList = new ImageList();
                // Copies the images from the open SecurityConfigForm. If there is no current
                // instance, no images are copied and the columns are still added.
                if (SecurityConfigForm.CurrentInstance != null)
                {
                    foreach (System.Drawing.Image image in SecurityConfigForm.CurrentInstance._viewHIPSImageList.Images)
                    {
                        imageList.Images.Add(image);
                    }
                }

                displayList.SmallImageList = imageList;

				// ActionDate must stay the first column, because DisplayActions sorts descending
				// on column 0.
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

				// The layout is restored only after every column has been added. The node name
				// must match the one in VirusListPanel_Leave for the saved layout to be found
				// again.
				TreeListNode node = new TreeListNode("HipsActionListPanel", 0, 0);
				node.ListView = displayList;
				node.RestoreColumns(displayList);
			}
			catch
			{}
		}

		#endregion

		/// <summary>
		/// Saves the column layout whenever focus leaves the panel, under the same node name that
		/// Load restores from.
		/// </summary>
		private void VirusListPanel_Leave(object sender, System.EventArgs e)
		{
			TreeListNode node = new TreeListNode("HipsActionListPanel", 0, 0);
			node.ListView = displayList;
				
			node.SaveColumns();
		}

		/// <summary>
		/// Refetches with the stored _currentComputerIdn and the form's current date range before
		/// the base refresh runs.
		/// </summary>
		public override void Refresh()
		{
			DisplayActions();
			base.Refresh();
		}
	}
}
