using System;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity
{
	/// <summary>
	/// The summary of the security activity the core recorded since the user's previous console
	/// login (or since the start, without one): infected files, application control actions,
	/// firewall actions and blocked devices. The logon alert shows it when any count is not zero.
	/// </summary>
	public class AlertForm : StyledForm.StyledForm
	{
		/// <summary>The counts the form shows.</summary>
		public class ActivityAlertNumbers
		{
			public int Infections;
			public int ApplicationControlActions;
			public int FirewallActions;
			public int DeviceControlActions;

			public bool AnyNumberNotZero()
			{
				return Infections != 0 || ApplicationControlActions != 0 || FirewallActions != 0 || DeviceControlActions != 0;
			}

			/// <summary>The counts since the user's previous login.</summary>
			public static ActivityAlertNumbers GetActivityAlertNumbers()
			{
				DateTime since = Global.MainForm == null ? DateTime.MinValue : Global.MainForm.PreviousLogin;
				string firewallCodes = (int)SecurityActionCode.FirewallConnectionBlocked + "," + (int)SecurityActionCode.FirewallConnectionAllowed;
				ActivityAlertNumbers numbers = new ActivityAlertNumbers();
				numbers.Infections = Count("SELECT COUNT(*) FROM InfectedFiles WHERE DetectedDate >= ?", since);
				numbers.FirewallActions = Count("SELECT COUNT(*) FROM SecurityAction WHERE ActionDate >= ? AND ActionCode IN (" + firewallCodes + ")", since);
				numbers.ApplicationControlActions = Count("SELECT COUNT(*) FROM SecurityAction WHERE ActionDate >= ? AND ActionCode NOT IN (" + firewallCodes + ")", since);
				numbers.DeviceControlActions = Count("SELECT COUNT(*) FROM DeviceControlAction WHERE ActionDate >= ?", since);
				return numbers;
			}

			private static int Count(string sql, DateTime since)
			{
				return Convert.ToInt32(DBCache.db.ExecuteScalarP(sql, since));
			}
		}

		private ListView listViewNumbers;

		public AlertForm()
		{
			listViewNumbers = new ListView();
			Button buttonClose = new Button { DialogResult = DialogResult.Cancel, Location = new Point(297, 186), Text = PatchResources.GetString("ButtonText.Close") };
			buttonClose.Click += (s, e) => Close();
			SuspendLayout();
			listViewNumbers.FullRowSelect = true;
			listViewNumbers.Location = new Point(12, 40);
			listViewNumbers.Size = new Size(360, 136);
			listViewNumbers.View = View.Details;
			listViewNumbers.Columns.Add(PatchResources.GetString("ColumnHeader.Activity"), 260);
			listViewNumbers.Columns.Add(PatchResources.GetString("ColumnHeader.Count"), 80);
			CancelButton = buttonClose;
			ClientSize = new Size(384, 220);
			Controls.AddRange(new Control[] { listViewNumbers, buttonClose });
			Name = "AlertForm";
			Text = PatchResources.GetString("SecurityActivityRootNode");
			ResumeLayout(false);
		}

		/// <summary>The counts to show; read from the core when the form opens without them.</summary>
		public ActivityAlertNumbers ActivityNumbers { get; set; }

		protected override void OnLoad(EventArgs e)
		{
			ActivityAlertNumbers numbers = ActivityNumbers ?? ActivityAlertNumbers.GetActivityAlertNumbers();
			AddRow("SecurityActivity.Infections", numbers.Infections);
			AddRow("SecurityActivity.ApplicationControl", numbers.ApplicationControlActions);
			AddRow("SecurityActivity.Firewall", numbers.FirewallActions);
			AddRow("SecurityActivity.DeviceControl", numbers.DeviceControlActions);
			base.OnLoad(e);
		}

		private void AddRow(string key, int count)
		{
			listViewNumbers.Items.Add(new ListViewItem(new[] { PatchResources.GetString(key), count.ToString() }));
		}
	}
}
