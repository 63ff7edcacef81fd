/*
 * Provides the tree node that lists one row per backed-up virus with its device count, fed by
 * Backup.GetBackupObjects, plus a chart of the top backup viruses. Double-clicking a chart row
 * selects the list item whose text equals the row's ItemName.
 */
using System;
using System.Collections;
using System.Data;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus
{
	public class BackupByVirusNode : SecurityActivityNode
	{
		public override bool CanViewAsReport { get { return true; } }

		public BackupByVirusNode()
		{
			Type = CyviVia.ManagementSuite.PatchBiz.SecurityActivity.SecurityActivityType.Backup;
			this.Text = PatchResources.GetString("TreeNode.BackupByVirus");
			this.ImageIndex = (int)SecurityImages.BackupByVirus;
			this.SelectedImageIndex = this.ImageIndex;
		}

		protected override void OnInitializeColumns()
		{
			// The column keys are the names of Backup's Name and NumComputers properties.
			_columns.Add("Name", PatchResources.GetString("ColumnHeader.Virus"), 195);
			_columns.Add("NumComputers", PatchResources.GetString("ColumnHeader.NumberOfDevices"), 100);
		}

		protected override void OnShowListItems(ArrayList items)
		{
			// ArrayList.AddRange throws ArgumentNullException when given null, which
			// GetBackupObjects returns when the business layer yields null.
			items.AddRange(Backup.GetBackupObjects());
			((System.Windows.Forms.ListView)this.ListView).SmallImageList = this.SmallImageList;
		}


		// Backups By Virus specific items
		public override DataTable GetChartData()
		{
			return CyviVia.ManagementSuite.PatchBiz.Charts.ChartData.GetTopBackupViruses();
		}
		public override string Title
		{
			get
			{
				return PatchResources.GetString("ChartTitle.TopBackupViruses");
			}
		}

		public override bool DoubleClick(CyviVia.ManagementSuite.Data.RowHelper rh, string columnName)
		{
			this.TreeView.SelectedNode = this;
			if(rh != null)
			{
				string Name;
				Name = rh.GetString("ItemName");

				foreach(WinConsoleListViewItem item in this.ListView.Items)
				{
					// Matching is by displayed text, so when two items share the same text only
					// the first is selected.
					if(item.Text == Name)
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
