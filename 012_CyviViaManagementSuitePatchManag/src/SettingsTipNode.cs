using System;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchManagement.AgentBehaviors;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// One stored configuration (agent behavior) as a row of the settings lists: its columns are
	/// the behavior's own values, and opening it edits the behavior with its type's editor, and it can be copied to another owner's folder or exported.
	/// </summary>
	public class SettingsTipNode : TreeListNode
	{
		public AgentBehavior MyAgentBehavior;

		public SettingsTipNode(AgentBehavior ab)
		{
			MyAgentBehavior = ab;
			ID = ab.ID;
			Text = ab.Name;
			ImageIndex = SelectedImageIndex = AgentSettingsFactory.GetImageIndex(ab.BehaviorType);
		}

		public string Guid { get { return MyAgentBehavior.Guid; } }
		public string Name { get { return MyAgentBehavior.Name; } }
		public string Owner { get { return MyAgentBehavior.Owner; } }
		public int Revision { get { return MyAgentBehavior.Revision; } }
		public string LastSavedBy { get { return MyAgentBehavior.LastSavedBy; } }
		public DateTime LastSavedDate { get { return MyAgentBehavior.LastSavedDate; } }
		public string SourceCore { get { return MyAgentBehavior.SourceCore; } }
		public string SyncEnabledAsString { get { return MyAgentBehavior.SyncEnabledAsString; } }

		/// <summary>
		/// A default configuration stays; any other one goes when the user may edit it.
		/// </summary>
		public override bool CanDelete
		{
			get { return !MyAgentBehavior.Default && MyAgentBehavior.UserHasEditRight(); }
		}

		public override bool CanProperties
		{
			get { return true; }
		}

		public override bool CanItemCopy
		{
			get { return true; }
		}

		/// <summary>
		/// The configuration can be exported to a file.
		/// </summary>
		public override bool CanExport
		{
			get { return true; }
		}

		public override Exportable ExportableItem
		{
			get { return MyAgentBehavior; }
		}

		protected override void OnShowContextMenu(WinConsoleContextMenu menu)
		{
			menu.Add(PatchBiz.PatchResources.GetMenuString("PatchMenuItem.EditTip"), (s, e) => OnProperties(), false, true);
		}

		protected override void OnProperties()
		{
			if (System.Windows.Forms.DialogResult.OK == ManageAgentBehaviors.EditBehavior(ListView == null ? null : ListView.SelectedTreeNode as SettingsChildNode, MyAgentBehavior, AgentBehaviorForm.Panels.General))
			{
				Text = MyAgentBehavior.Name;
				if (ListView != null)
					ListView.UpdateItem(this);
			}
		}

		public override bool OnDelete()
		{
			MyAgentBehavior.Delete();
			return true;
		}
	}
}
