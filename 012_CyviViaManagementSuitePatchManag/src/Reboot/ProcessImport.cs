/*
 * Lists the distinct executable names of the processes running on this computer in a sorted
 * checked list. When ProcessesSelected is read, each checked name becomes a DontInterruptAppEntry
 * with DeferAction. The list is built once in the constructor, so a process started while the
 * dialog is open does not appear.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchManagement.AgentBehaviors;

namespace CyviVia.ManagementSuite.PatchManagement.Reboot
{
	/// <summary>
	/// Picks programs for the reboot's "don't interrupt" list from the processes running on this
	/// computer; each checked one becomes a rule that defers the reboot while it runs.
	/// </summary>
	public class ProcessImport : StyledForm.StyledForm
	{
		private CheckedListBox listProcesses;
		private Button buttonOK;
		private Button buttonCancel;

		public ProcessImport()
		{
			listProcesses = new CheckedListBox();
			buttonOK = new Button();
			buttonCancel = new Button();
			SuspendLayout();
			listProcesses.CheckOnClick = true;
			listProcesses.Location = new Point(12, 40);
			listProcesses.Size = new Size(300, 260);
			listProcesses.Sorted = true;
			// ProcessName has no extension, so SafeName adds ".exe". Names it could not read come
			// back empty and are dropped. Distinct ignores case, so ten svchost processes show as
			// one "svchost.exe".
			foreach (string name in Process.GetProcesses().Select(p => SafeName(p)).Where(n => n.Length > 0).Distinct(StringComparer.OrdinalIgnoreCase))
				listProcesses.Items.Add(name);
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.Location = new Point(156, 312);
			buttonOK.Text = PatchResources.GetString("ButtonText.OK");
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(237, 312);
			buttonCancel.Text = PatchResources.GetString("ButtonText.Cancel");
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new Size(324, 346);
			Controls.AddRange(new Control[] { listProcesses, buttonOK, buttonCancel });
			Name = "ProcessImport";
			Text = PatchResources.GetString("ColumnHeader.Application");
			ResumeLayout(false);
		}

		/// <summary>
		/// Reading ProcessName throws InvalidOperationException for a process that has exited since
		/// the list was taken, so such a process maps to "" instead of ending the dialog.
		/// </summary>
		private static string SafeName(Process process)
		{
			try
			{
				return process.ProcessName + ".exe";
			}
			catch (InvalidOperationException)
			{
				return "";
			}
		}

		internal List<DontInterruptAppEntry> ProcessesSelected
		{
			get
			{
				List<DontInterruptAppEntry> selected = new List<DontInterruptAppEntry>();
				// Entries follow the list's sorted order. Nothing checked gives an empty list, and
				// every read builds new entries.
				foreach (string name in listProcesses.CheckedItems)
					selected.Add(new DontInterruptAppEntry(name, UserInterruptFlags.DeferAction));
				return selected;
			}
		}
	}
}
