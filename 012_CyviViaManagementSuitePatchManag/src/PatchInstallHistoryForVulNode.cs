using System.Collections;
using CyviVia.ManagementSuite.UI;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// Tree node that lists patch install records for a single definition or for a group, depending
	/// on idIsGroup.
	/// </summary>
	public class PatchInstallHistoryForVulNode : PatchTreeListNode
	{
		int _id;
		bool _idIsGroup;

		#region Overrides of PatchTreeListNode
		public override bool CanViewAsReport
		{
			get
			{
				return true;
			}
		}
		#endregion

		#region Ctors
		/// <summary>
		/// Constructor with unique ID
		/// </summary>
		/// <param name="id">Unique ID</param>
		/// <param name="idIsGroup">Whether or not the ID is a GroupID - if so, show the def in the 1st column, i.e, don't add group column</param>
		public PatchInstallHistoryForVulNode(int id, bool idIsGroup)
		{
			_id = id;
			_idIsGroup = idIsGroup;
			Initialize();
		}
		#endregion

		protected void Initialize()
		{
		}
		#region Overrides of PatchTreeListNode
		protected override void OnInitializeColumns()
		{
			// The last argument is false for a group, which leaves out the group column.
			PatchInstallRecord.AddColumns(_columns, VulnerabilityType.Definition, true, !_idIsGroup);
		}

		protected override void OnShowListItems(ArrayList items)
		{
			// A null list is left as it is; otherwise the records are appended to the existing
			// items, never replacing them.
			if(items == null)
				return;

			ArrayList patches;
			if (_idIsGroup)
			{
				patches = PatchInstallRecord.GetPatchInstallRecordsForGroup(_id);
			}
			else
			{
				patches = PatchInstallRecord.GetPatchInstallRecordsForVul(_id);
			}

			items.AddRange(patches);
		}

		protected override void OnShowTreeNodes()
		{
		}
		#endregion

		/// <summary>
		/// Internal entry point to ShowListItems, which ends up in OnShowListItems.
		/// </summary>
		internal void ShowList()
		{
			ShowListItems();
		}


	}


}
