using System.Collections;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// One group of definitions as the repair, download and affected-computer jobs take it: the
	/// alert group (id "-1"), the compliance group ("-2"), a custom group (its own id) or a
	/// chosen list of definitions ("-3", which narrows nothing by group).
	/// </summary>
	public class GroupContainer
	{
		private readonly TreeListNode _group;
		private readonly ArrayList _vulnerabilities;

		public GroupContainer(AlertGroup group)
		{
			_group = group;
		}

		public GroupContainer(ComplianceGroup group)
		{
			_group = group;
		}

		public GroupContainer(CustomVulnerabilityGroup group)
		{
			_group = group;
		}

		public GroupContainer(ArrayList vulnerabilities)
		{
			_vulnerabilities = vulnerabilities ?? new ArrayList();
		}

		/// <summary>The group's node; null for a chosen list of definitions.</summary>
		public TreeListNode Group
		{
			get { return _group; }
		}

		public string ID
		{
			get { return _group == null ? "-3" : _group.ID.ToString(); }
		}

		public string Name
		{
			get
			{
				if (_group is CustomVulnerabilityGroup)
					return ((CustomVulnerabilityGroup)_group).Name;
				return _group == null ? "" : _group.Text;
			}
		}

		/// <summary>
		/// The group's definitions and, for a custom group, its subgroups' nodes.
		/// </summary>
		public ArrayList GetAllItems()
		{
			if (_group == null)
				return new ArrayList(_vulnerabilities);
			if (_group is VulnerabilityNode)
				return ((VulnerabilityNode)_group).GetListItems();
			CustomVulnerabilityGroup custom = (CustomVulnerabilityGroup)_group;
			ArrayList items = custom.GetListItems();
			items.AddRange(custom.Groups);
			return items;
		}

		public int ScheduleRepair()
		{
			return ScheduleRepairHelper.ScheduleRepair(this);
		}
	}
}
