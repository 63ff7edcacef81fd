/*
 * Wraps each business-layer backup record as a tree/list node that shows a virus name and how many
 * computers hold a backup of it. It also lets the user clear those backups on the computers listed
 * in the companion computers panel. GetBackupObjects fetches the business list and ConvertBizToUI
 * wraps each entry. When ComputersWithBackupPanel.Update shows a node, it stores itself in that
 * node's ComputersPanel, and the clear command needs that link to be set first.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Collections;
using System.Collections.Generic;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Diagnostics;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;
using static CyviVia.ManagementSuite.WinConsole.Global;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus
{
	public class Backup : TreeListNode
	{
		/// <summary>
		/// Business record that every property reads through; it is set once in the constructor.
		/// </summary>
		protected PatchBiz.Backup _data;

		public string Name { get { return _data.Name; } }
		public int NumComputers { get { return _data.NumComputers; } }

		public override int ID
		{
			get { return _data.ID; }
		}


		/// <summary>
		/// Stays null until ComputersWithBackupPanel.Update assigns the panel listing this node's
		/// computers; ClearItemInClient does nothing while it is null.
		/// </summary>
		internal ComputersWithBackupPanel ComputersPanel { get; set; }


		#region Business Object Conversion
		/// <summary>
		/// Returns null for null input, otherwise a new list of the same length and order; every
		/// element must be a PatchBiz.Backup or the cast in the loop throws.
		/// </summary>
		internal static ArrayList ConvertBizToUI(ArrayList input)
		{
			if(input == null)
				return null;

			ArrayList uiList = new ArrayList();
			foreach(PatchBiz.Backup item in input)
			{
				Backup backup = new Backup(item);
				uiList.Add(backup);
			}

			return uiList;
		}
		#endregion


		public static ArrayList GetBackupObjects()
		{
			// A null result from the business layer passes through unconverted, so callers may
			// receive null.
			ArrayList backups = PatchBiz.Backup.GetBackupObjects();
			if(backups != null)
			{
				backups = ConvertBizToUI(backups);
			}

			return backups;
		}


		public Backup(PatchBiz.Backup data)
		{
			_data = data;
			this.ImageIndex = (int)SecurityImages.BackupByVirus;
			ComputersPanel = null;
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

			menu.Add(PatchResources.GetMenuString("Backup_MenuTiem.ClearInAllComp"), new System.EventHandler(ClearItemInClient), true, SecurityActivityForm.UserHasEditRight);
		}

		private void ClearItemInClient(object sender, System.EventArgs e)
		{
			// Only the first selected node acts, so a multi-selection sends the command once
			// rather than once per node; the computers panel must also have been linked.
			if (this != Parent.SelectedNodes[0] || ComputersPanel == null)
			{
				return;
			}

			// Collects the names of all selected nodes, each cast to Backup, so every selected
			// sibling is treated as a backup.
			string[] virusNames = new string[Parent.SelectedNodes.Count];
			for(int i=0; i<virusNames.Length; i++)
			{
				virusNames[i] = ((Backup)Parent.SelectedNodes[i]).Name;
			}

			List<String> guidFiles = PatchBiz.Backup.GetGUIDFileByVirus(virusNames);
			string guidFilesStr = null;
			// Builds a comma list with a leading comma: files "a" and "b" give ",a,b", which
			// Substring(1) trims to "a,b"; with no files the string stays null and the method
			// returns.
			foreach(string file in guidFiles)
			{
				guidFilesStr = guidFilesStr + "," + file;
			}

			if(guidFilesStr == null)
			{
				return;
			}
			guidFilesStr = guidFilesStr.Substring(1);
			 
			// Sends one delete command per computer currently listed in the panel; each row's node
			// is cast to ComputerWithNoGroupMenuOptions, the type GetComputersWithBackup creates.
			foreach(WinConsoleListViewItem item in ComputersPanel.ListView.Items)
			{
				ComputerWithNoGroupMenuOptions compItem = ((ComputerWithNoGroupMenuOptions)item.TreeNode);

				string ldavCmd = "/kesItemAction /deleteBackup=" + guidFilesStr;
				RollingLog.Log("Delete backup files {0} with ldav command: {1}", compItem.DisplayName, ldavCmd);

				// The command string travels as the last argument of a Quarantine2 request to that
				// computer.
				ShutdownRebootForm.Go(compItem, ShutdownReboot.CommandType.Quarantine2, null, ldavCmd);
			}
		}
	}
}
