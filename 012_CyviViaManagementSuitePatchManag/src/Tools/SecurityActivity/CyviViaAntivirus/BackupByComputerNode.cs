/*
 * Defines the tree node that lists computers holding antivirus backup files. It builds on the
 * by-computer base with a query filter, the BackupFiles table and a chart of the top backup
 * computers. The filter keeps computers that report a backup virus and whose antivirus product
 * name equals one of four fixed strings. Column descriptors are built lazily from the list view on
 * first request, and double-clicking a chart row selects the matching computer in the list.
 */
using System;
using System.Data;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus
{
	public class BackupByComputerNode : ByComputerNode
	{
		private CustomColumnStruct[] customColumnStructArray;

		public BackupByComputerNode()
		{
			Type = CyviVia.ManagementSuite.PatchBiz.SecurityActivity.SecurityActivityType.Backup;
			this.Text = PatchResources.GetString( "TreeNode.BackupByComputer" );
			this.ImageIndex = (int)SecurityImages.BackupByVirus;
			this.SelectedImageIndex = this.ImageIndex;
			this.ColumnSettingsName = "backupByComputerNode";
			// The four product-name comparisons are ORed together and the group is ANDed with the
			// test that a backup virus exists.
			this.Filter = System.String.Concat(@"""Computer"".""Security"".""Backup Files"".""Virus"" Exists AND (""Computer"".""Security"".""AntiVirus Software"".""Antivirus"".""Product Name"" = ""CYVIVIA Antivirus"" OR ""Computer"".""Security"".""AntiVirus Software"".""Antivirus"".""Product Name"" = ""CyviVia Antivirus"" OR ""Computer"".""Security"".""AntiVirus Software"".""Antivirus"".""Product Name"" = ""Quamenia Antivirus"" OR ""Computer"".""Security"".""AntiVirus Software"".""Antivirus"".""Product Name"" = ""QUAMENIA Antivirus"")");
		}

		// Required by base
		protected override string TableName
		{
			get { return "BackupFiles"; }
		}

		// Required by base
		protected override CustomColumnStruct[] CustomColumnStructArray
		{

			get
			{
				// Built on first access and then reused for the node's lifetime, since nothing
				// here clears it.
				if(customColumnStructArray == null)
				{
					// Fills ListView's columns for the backup vulnerability type before they are
					// read below, so the array length matches the column count this call produces.
					VulnerableComputersForm.ReloadContentsPrep(
						ColumnSettingsName, 
						ListView, 
						ColumnBnfs,
						Qualifiers,
						false,
						CyviVia.ManagementSuite.Data.VulnerabilityType.Backup);

					customColumnStructArray = new CustomColumnStruct[ListView.Columns.Count];

					for(int i = 0; i < ListView.Columns.Count; i++)
					{
						CyviVia.ManagementSuite.WinConsole.WinConsoleColumnHeader col = 
							ListView.Columns[i];

						// A null header leaves its slot null; each other entry records the header
						// text, its first field and its position i.
						if(col != null)
						{
							customColumnStructArray[i] = new CustomColumnStruct(
								col.Text, 
								col.Fields[0],
								i);
						}
					}
				}

				return customColumnStructArray;
			}
		}

		public override DataTable GetChartData()
		{
			return CyviVia.ManagementSuite.PatchBiz.Charts.ChartData.GetTopBackupComputers();
		}
		
		public override string Title
		{
			get
			{
				return PatchResources.GetString("ChartTitle.TopBackupComputers");
			}
		}

		public override bool DoubleClick(CyviVia.ManagementSuite.Data.RowHelper rh, string columnName)
		{
			this.TreeView.SelectedNode = this;
			if(rh != null)
			{
				int Idn;
				// A missing Computer_Idn gives 0, which matches only a list item whose ID is 0.
				Idn = rh.GetInt("Computer_Idn", 0);

				// Linear scan that stops at the first item whose node ID equals the row's computer
				// and selects, focuses and scrolls to it; if none matches, only the tree selection
				// changes.
				foreach(WinConsoleListViewItem item in this.ListView.Items)
				{
					if(item.TreeNode.ID == Idn)
					{
						item.Selected = true;
						item.Focused = true;
						this.ListView.EnsureVisible(item.Index);
						this.ListView.Focus();

						break;
					}
				}

			}

			return true;
		}
	}
}
