/*
 * Wraps each quarantined-file business record as a tree-list node that the quarantine panel binds,
 * with read-only properties forwarding to the record. Its context menu adds two commands sent to
 * computers as LDAV commands through ShutdownRebootForm.Go: one empties the whole quarantine and
 * one deletes only the selected files, identified by their GUID file names. The target computers
 * are the selected rows of ParentListView, which is set only by ConvertBizToUI.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.WinConsole;
using WindowsWrapper;

using PatchBiz = CyviVia.ManagementSuite.PatchBiz;
using Database = CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Diagnostics;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus
{
	public class QuarantinedFile : TreeListNode
	{
		/// <summary>
		/// Backing business record; every public property reads straight through to it.
		/// </summary>
		protected PatchBiz.QuarantinedFile _data;
		/// <summary>
		/// List view holding the computer rows. Its selected indices decide which computers receive
		/// the quarantine commands.
		/// </summary>
		private WinConsoleListView ParentListView;

		public string Filename
		{
			get { return _data.Filename; }
		}
		public string Status
		{
			get { return _data.StatusAsString; }
		}
		public string Virus
		{
			get { return _data.Virus; }
		}
		public string OriginalLocation
		{
			get { return _data.OriginalLocation; }
		}
		public string GUIDFilename
		{
			get { return _data.GUIDFilename; }
		}
		public DateTime QuarantineDate
		{
			get { return _data.QuarantineDate; }
		}

		public override int ID { get { return _data.ID; } }

		/// <summary>
		/// Null input gives null and an empty list gives an empty list. Each element must be a
		/// PatchBiz.QuarantinedFile, or the foreach cast throws InvalidCastException.
		/// </summary>
		internal static ArrayList ConvertBizToUI(ArrayList input,WinConsoleListView parentNodeLV)
		{
			if (input == null)
				return null;
			ArrayList results = new ArrayList();
			foreach (PatchBiz.QuarantinedFile file in input)
			{
				QuarantinedFile uiFile = new QuarantinedFile(file);
				uiFile.ParentListView = parentNodeLV;
				results.Add(uiFile);
			}
			return results;
		}
		public QuarantinedFile(PatchBiz.QuarantinedFile data)
		{
			_data = data;
			this.ImageIndex = 103;
		}
        /// <summary>
        /// Both overrides return false, so quarantined rows offer no properties dialog and no
        /// column configuration.
        /// </summary>
        public override bool CanProperties
        {
            get
            {
                return false;
            }
        }
        public override bool CanConfigureColumns
        {
            get
            {
                return false;
            }
        }

        protected override void OnShowContextMenu(WinConsoleContextMenu menu)
        {
            base.OnShowContextMenu(menu);
            // The fourth argument of each entry is the user's edit right, read from
            // SecurityActivityForm when the menu opens.
            menu.Add(PatchBiz.PatchResources.GetMenuString("Quarantin_MenuTiem.ClearInSelComp"), new EventHandler(ClearItemInClient), true, SecurityActivityForm.UserHasEditRight);
            menu.Add(PatchBiz.PatchResources.GetMenuString("Quarantin_MenuTiem.RemoveAllQuarantinedFiles"), new EventHandler(RemoveAllQuarintinedFiless), true, SecurityActivityForm.UserHasEditRight);
        }
        private void RemoveAllQuarintinedFiless(object sender, EventArgs e)
        {
            // Each selected row index in the computer list is mapped to its tree node cast as
            // ComputerWithNoGroupMenuOptions; rows with a missing item or another node type give
            // null entries.
            var computerWithNoGroupMenuOptions = ParentListView.SelectedIndices.Cast<int>().Select(index => ((ParentListView.Items[index] as WinConsoleListViewItem)?.TreeNode as ComputerWithNoGroupMenuOptions)).ToList();
            
            string ldavCommand = @"/emptyQuarantine";

            // One logged command goes to each selected computer; with no computer selected nothing
            // is sent.
            foreach (var computerWithNoGroup in computerWithNoGroupMenuOptions)
            {
                CyviVia.ManagementSuite.Diagnostics.RollingLog.Log("Delete quarantined files for {0} with ldav command: {1}", new object[] { computerWithNoGroup?.DisplayName, ldavCommand });
                ShutdownRebootForm.Go(computerWithNoGroup, ShutdownReboot.CommandType.LDAV, null, ldavCommand);
            }
        }

        private void ClearItemInClient(object sender, EventArgs e)
        {
            // Runs only when this node is the first selected item in its own list and the computer
            // list is known; the whole file selection is then handled in one pass here.
            if (this != (ListView.SelectedItems[0] as WinConsoleListViewItem).TreeNode || ParentListView == null) return;

            if (ListView.SelectedItems.Count == 0 || ParentListView.SelectedIndices.Count == 0) return;

            // More than 500 selected files, or more than 500 selected computers, shows a message
            // and sends nothing.
            if (ListView.SelectedItems.Count > 500 || ParentListView.SelectedIndices.Count >500)
            {
                DialogResult dr = MessageBox.Show(PatchBiz.PatchResources.GetString("MessageBox.Message.SelectLessfiles"), PatchBiz.PatchResources.GetString("MessageBox.Caption.SelectLessfiles"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // Joins the GUID file names of all selected rows with commas; for example, three rows
            // "a", "b" and "c" give "a,b,c".
            var cleanFileIDs = ListView.SelectedItems.Cast<WinConsoleListViewItem>().Select(item => ((QuarantinedFile)item.TreeNode).GUIDFilename)
                .Aggregate((collector, id) => collector + "," + id);

            var computerWithNoGroupMenuOptions = ParentListView.SelectedIndices.Cast<int>().Select(index => ((ParentListView.Items[index] as WinConsoleListViewItem)?.TreeNode as ComputerWithNoGroupMenuOptions)).ToList();

            // An empty joined list sends no command.
            if (string.IsNullOrEmpty(cleanFileIDs)) return;
            // With the example above the command is "/deleteQuarantine=a,b,c".
            string ldavCommand = $"/deleteQuarantine={cleanFileIDs}";

            // Every selected computer receives the same list of files, whether or not those files
            // came from its own quarantine.
            foreach (var computerWithNoGroup in computerWithNoGroupMenuOptions)
            {
                RollingLog.Log("Delete quarantined files for {0} with ldav command: {1}", new object[] { computerWithNoGroup?.DisplayName, ldavCommand });
                ShutdownRebootForm.Go(computerWithNoGroup, ShutdownReboot.CommandType.LDAV, null, ldavCommand);
            }
        }

	}
}
