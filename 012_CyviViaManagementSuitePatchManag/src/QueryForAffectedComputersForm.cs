using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.WinConsole.Queries;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// Makes a saved inventory query of the devices on which a group's definitions were
	/// detected, and puts it among the user's queries: a repair task then targets the query, so
	/// the devices are found again each time it runs. Asked from the tree, the form lets the
	/// user name the query first.
	/// </summary>
	public class QueryForAffectedComputersForm : StyledForm.StyledForm
	{
		private TextBox textBoxName;
		private Button buttonOK;
		private Button buttonCancel;

		private QueryForAffectedComputersForm(string name)
		{
			textBoxName = new TextBox();
			buttonOK = new Button();
			buttonCancel = new Button();
			SuspendLayout();
			Controls.Add(new Label { AutoSize = true, Location = new Point(12, 43), Text = PatchResources.GetString("ColumnHeader.Name") });
			textBoxName.Location = new Point(90, 40);
			textBoxName.Size = new Size(280, 20);
			textBoxName.Text = name;
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.Location = new Point(214, 76);
			buttonOK.Text = PatchResources.GetString("ButtonText.OK");
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(295, 76);
			buttonCancel.Text = PatchResources.GetString("ButtonText.Cancel");
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new Size(382, 110);
			Controls.AddRange(new Control[] { textBoxName, buttonOK, buttonCancel });
			Name = "QueryForAffectedComputersForm";
			Text = PatchResources.GetMenuString("PatchMenuItem.QueryForAffected");
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// The query of the group's affected devices, named after the task (or, without one,
		/// after the group); null when the user cancels or the group names no definition.
		/// </summary>
		internal static Query Go(string taskName, GroupContainer group, bool askName)
		{
			string name = string.IsNullOrEmpty(taskName) ? group.Name : taskName;
			if (askName)
			{
				using (QueryForAffectedComputersForm form = new QueryForAffectedComputersForm(name))
				{
					if (form.ShowDialog() != DialogResult.OK || form.textBoxName.Text.Trim().Length == 0)
						return null;
					name = form.textBoxName.Text.Trim();
				}
			}
			string definitions = DefinitionCondition(group);
			if (definitions == null)
				return null;
			EQuery query = new EQuery();
			query.Name = name;
			query.Filter = "Computer.Computer_Idn IN (SELECT cvd.Computer_Idn FROM CVDetected cvd, Vulnerability v WHERE cvd.Vulnerability_Idn = v.Vulnerability_Idn" + definitions + ")";
			query.SaveToDB();
			ScheduleRepairHelper.AddQueryToMyQueriesGroup(query.ID);
			return new Query(query.ID);
		}

		/// <summary>
		/// The condition on the definitions v of the group: alerts (-1), compliance (-2), a
		/// chosen list, or a custom group and its subgroups.
		/// </summary>
		private static string DefinitionCondition(GroupContainer group)
		{
			switch (group.ID)
			{
				case "-1":
					return " AND v.Alert = 1";
				case "-2":
					return " AND v.Compliance = 1";
				case "-3":
					ArrayList items = group.GetAllItems();
					string idns = string.Join(",", items.OfType<Vulnerability>().Select(v => v.ID.ToString()).ToArray());
					return idns.Length == 0 ? null : " AND v.Vulnerability_Idn IN (" + idns + ")";
				default:
					return " AND v.Vulnerability_Idn IN (SELECT Member_Idn FROM CustomGroupVuln WHERE CustomGroup_Idn IN ("
						+ CustomVulnerabilityGroup.BuildGroupInClause(group.ID) + "))";
			}
		}
	}
}
