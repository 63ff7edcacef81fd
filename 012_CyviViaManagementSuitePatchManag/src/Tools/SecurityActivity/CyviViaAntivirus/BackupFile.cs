/*
 * Wraps each backup file stored on one computer as a list item showing its file name, status,
 * virus, backup date and original location. It lets the user delete the selected backup files from
 * the computers selected in another list. ConvertBizToUI stores that other list, the one the
 * computer node came from, in each item as ParentListView. The delete command pairs the GUID file
 * names selected in this item's list with the computers selected in ParentListView.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Collections;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Diagnostics;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;
using static CyviVia.ManagementSuite.WinConsole.Global;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus
{
	/// <summary>
	/// Item in the backup items listview
	/// </summary>
	public class BackupFile : TreeListNode
	{
		protected PatchBiz.BackupFile _data;
		/// <summary>
		/// List of computers that supplies the delete targets; only ConvertBizToUI sets it, so an
		/// item built by the constructor alone keeps it null and the command does nothing.
		/// </summary>
		private WinConsoleListView ParentListView;

		public string Filename { get { return _data.Filename; } }
		public string Status { get { return _data.StatusAsString; } }
		public string Virus { get { return _data.Virus; } }
		public string OriginalLocation { get { return _data.OriginalLocation; } }
		public string GUIDFilename { get { return _data.GUIDFilename; } }
		public DateTime BackupDate { get { return _data.BackupDate; } }

		public override int ID
		{
			get { return _data.ID; }
		}


		#region Business Object Conversion
		/// <summary>
		/// Returns null for null input; every wrapped item shares the same parentNodeLV.
		/// </summary>
		internal static ArrayList ConvertBizToUI(ArrayList input, WinConsoleListView parentNodeLV)
		{
			if(input == null)
				return null;

			ArrayList uiList = new ArrayList();
			foreach(PatchBiz.BackupFile item in input)
			{
				BackupFile backup = new BackupFile(item);
				backup.ParentListView = parentNodeLV;
				uiList.Add(backup);
			}

			return uiList;
		}
		#endregion


		public BackupFile(PatchBiz.BackupFile data)
		{
			_data = data;
			this.ImageIndex = (int)SecurityImages.BackupByVirus;
		}

		public override bool CanProperties
		{
			get { return false; }
		}

		public override bool CanConfigureColumns
		{
			get { return false; }
		}

		protected override void OnShowContextMenu(WinConsoleContextMenu menu)
		{
			base.OnShowContextMenu(menu);

			menu.Add(PatchResources.GetMenuString("Backup_MenuTiem.ClearInSelComp"), new System.EventHandler(ClearItemInClient), true, SecurityActivityForm.UserHasEditRight);
		}
		
		private void  ClearItemInClient(object sender, System.EventArgs e)
		{
			// Only the first selected item acts, so one command covers the whole selection.
			if (this != ((WinConsoleListViewItem)ListView.SelectedItems[0]).TreeNode || ParentListView == null)
			{
				return;
			}

			if(ListView.SelectedItems.Count <= 0)
			{
				return;
			}

			if(ParentListView.SelectedIndices.Count <= 0)
			{
				return;
			}

			// GUID file names of every selected item, in selection order; each selected node is
			// cast to BackupFile.
			string[] backupFiles = new string[ListView.SelectedItems.Count];
			for(int i = 0; i < backupFiles.Length; i++)
			{
				backupFiles[i] = ((BackupFile)((WinConsoleListViewItem)ListView.SelectedItems[i]).TreeNode).GUIDFilename;
			}

			int[] idns = new int[ParentListView.SelectedIndices.Count];
			for(int i = 0; i < idns.Length; i++)
			{
				// Each SelectedIndices position is mapped back to its item to read the computer
				// node's ID.
				int curIdx = ParentListView.SelectedIndices[i];
				idns[i] = ((WinConsoleListViewItem)ParentListView.Items[curIdx]).TreeNode.ID;
			}

			// One delete request per selected computer, each carrying the same list: selected
			// files "x" and "y" give "/kesItemAction /deleteBackup=x,y".
			for(int i = 0; i < idns.Length; i++)
			{
				WinConsoleListViewItem item = ParentListView.Items[ParentListView.SelectedIndices[i]] as WinConsoleListViewItem;

				ComputerWithNoGroupMenuOptions compItem = ((ComputerWithNoGroupMenuOptions)item.TreeNode);

				string ldavCmd = "/kesItemAction /deleteBackup=" + string.Join(",", backupFiles);
				RollingLog.Log("Delete backup files {0} with ldav command: {1}", compItem.DisplayName, ldavCmd);

				
				
				ShutdownRebootForm.Go(compItem, ShutdownReboot.CommandType.Quarantine2, null, ldavCmd);
			}
		}
	}
}
