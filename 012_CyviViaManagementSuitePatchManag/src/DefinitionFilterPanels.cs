using System;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// The scan status a definition rule (or the download settings) gives the definitions it
	/// matches: scan, do not scan, or leave unassigned. The static helpers fill and read any
	/// status combo box the same way.
	/// </summary>
	public class ScanStatusPanel : UserControl
	{
		private static readonly Vulnerability.Statuses[] Statuses = { Vulnerability.Statuses.Enabled, Vulnerability.Statuses.Disabled, Vulnerability.Statuses.Unassigned };

		public ComboBox cbStatus;

		public ScanStatusPanel()
		{
			cbStatus = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(0, 0), Size = new Size(220, 21) };
			Load_cbStatus(cbStatus);
			Controls.Add(cbStatus);
			Size = new Size(230, 26);
		}

		public static void Load_cbStatus(ComboBox combo)
		{
			combo.Items.Clear();
			foreach (Vulnerability.Statuses status in Statuses)
				combo.Items.Add(PatchResources.GetString("Vulnerability.Status." + status));
		}

		public static void To_cbStatus(ComboBox combo, Vulnerability.Statuses status)
		{
			combo.SelectedIndex = Array.IndexOf(Statuses, status);
		}

		/// <summary>The chosen status; Unassigned when none is chosen.</summary>
		public static Vulnerability.Statuses From_cbStatus(ComboBox combo)
		{
			return combo.SelectedIndex >= 0 ? Statuses[combo.SelectedIndex] : Vulnerability.Statuses.Unassigned;
		}

		public void LoadData(DefinitionFilter filter)
		{
			if (filter != null && Array.IndexOf(Statuses, filter.TargetStatus) >= 0)
				To_cbStatus(cbStatus, filter.TargetStatus);
			else
				cbStatus.SelectedIndex = -1;
		}

		/// <summary>The rule sets the status only when apply is set; otherwise it leaves it alone.</summary>
		public void SaveChanges(DefinitionFilter filter, bool apply)
		{
			filter.TargetStatus = apply ? From_cbStatus(cbStatus) : (Vulnerability.Statuses)(-2);
		}
	}

	/// <summary>
	/// Whether a definition rule turns autofix on for the definitions it matches, and in which
	/// of the user's scopes.
	/// </summary>
	public class AutoFixForm : UserControl
	{
		private CheckedListBox listScopes;

		public AutoFixForm()
		{
			listScopes = new CheckedListBox { CheckOnClick = true, IntegralHeight = false, Location = new Point(0, 0), Size = new Size(300, 100) };
			foreach (Scope2 scope in Scope2.GetUserAllowedScopes(true))
				listScopes.Items.Add(scope);
			Controls.Add(listScopes);
			Size = new Size(310, 104);
		}

		public void LoadData(DefinitionFilter filter)
		{
			for (int i = 0; i < listScopes.Items.Count; i++)
				listScopes.SetItemChecked(i, filter != null && filter.AutofixScopeIdns.Contains(((Scope2)listScopes.Items[i]).ID));
		}

		public void SaveChanges(DefinitionFilter filter, bool apply)
		{
			filter.TargetAutofix = apply;
			filter.AutofixScopeIdns.Clear();
			if (apply)
				foreach (Scope2 scope in listScopes.CheckedItems)
					filter.AutofixScopeIdns.Add(scope.ID);
		}
	}
}
