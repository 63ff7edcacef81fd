/*
 * Supplies the applications-and-files view of security activity. A date-filtered node loads
 * application statistics for the current scope and date range and shows each row as a
 * HipsAppStatisticsNode. Each statistics node wraps a SecurityAction built from its row, together
 * with a vendor, an override trust value, a violation type and the number of inventory computers
 * holding the same file. It exposes these as properties named by the column keys. Its context menu
 * adds the file to every trusted file list or to one chosen list, after the user edits the entry
 * in a trusted-file dialog.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;

using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using static CyviVia.ManagementSuite.PatchBiz.SecurityActivity;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.ApplicationControl
{
	/// <summary>
	/// A statistics list of all actions by application and their info (files or registries)
	/// </summary>
	internal class HipsActionsByAppStatisticsNode : DateFilteredNode
	{
		/// <summary>
		/// Each key names a public property of HipsAppStatisticsNode, for example
		/// ViolationTypeName.
		/// </summary>
		public const string APPLICATION_PROP = "Application";
		public const string APP_PATH_PROP = "AppPath";
		public const string VENDOR_NAME_PROP = "VendorName";
		public const string OVERRIDED_TRUSTED_LEVEL_PROP = "OverridedTrustedLevel";
		public const string FILE_LAST_SEEN_DATE_PROP = "FileLastSeenDate";
		public const string COMPUTERS_APP_EXISTS_PROP = "ComputersAppExists";
		public const string VIOLATION_TYPE_PROP = "ViolationTypeName";

		public HipsActionsByAppStatisticsNode()
			: base()
		{
			Type = SecurityActivityType.HIPSActionsByApp;

			base.Text = PatchResources.GetString("HIPS_Node.AppsAndFiles");
			base.ImageIndex = 112;
			base.SelectedImageIndex = ImageIndex;
		}

		/// <summary>
		/// Columns appear in this order with these widths. Several keys are the
		/// HipsActionsByApplicationNode constants rather than local ones.
		/// </summary>
		protected override void OnInitializeColumns()
		{
			_columns.Add(APPLICATION_PROP, PatchResources.GetString("HIPS_ColumnHeader.Application"), 195);
			_columns.Add(OVERRIDED_TRUSTED_LEVEL_PROP, PatchResources2.ColumnHeader_Trusted, 100);
			_columns.Add(FILE_LAST_SEEN_DATE_PROP, PatchResources.GetString("ColumnHeader.FileLastSeenDate"), 145);
			_columns.Add(HipsActionsByApplicationNode.VersionBnf, PatchResources.GetString("HIPS_ColumnHeader.FileVersion"), 145);
			_columns.Add(APP_PATH_PROP, PatchResources.GetString("ColumnHeader.FilePath"), 195);
			_columns.Add(HipsActionsByApplicationNode.CompanyNameBnf, PatchResources.GetString("ColumnHeader.CompanyName"), 150);
			_columns.Add(VENDOR_NAME_PROP, PatchResources.GetString("ColumnHeader.Vendor"), 150);
			_columns.Add(HipsActionsByApplicationNode.ProductNameBnf, PatchResources.GetString("ColumnHeader.ProductName"), 150);
			_columns.Add(HipsActionsByApplicationNode.NumberOfComputerReportingBnf, PatchResources.GetString("HIPS_ColumnHeader.AffectedComputers"), 100);
			_columns.Add(COMPUTERS_APP_EXISTS_PROP, PatchResources.GetString("HIPS_ColumnHeader.ComputerContainsApp"), 100);
			_columns.Add(HipsActionsByApplicationNode.MD5HashBnf, PatchResources.GetString("ColumnHeader.MD5Hash"), 100);
			_columns.Add(HipsActionsByApplicationNode.SHA1HashBnf, PatchResources.GetString("ColumnHeader.SHA1Hash"), 100);
			_columns.Add(VIOLATION_TYPE_PROP, PatchResources.GetString("HIPS_ColumnHeader.ViolationType"), 100);
		}

		/// <summary>
		/// Every call queries the database again for the filter's start and end dates within
		/// SecurityActivityForm.ActualScopeList, builds one node per row, and keeps only the first
		/// maxLines nodes.
		/// </summary>
		protected override void OnShowListItems(ArrayList items)
		{
			ListView.SmallImageList = SmallImageList;

			List<HipsAppStatisticsNode> allActionItems = HipsAppStatisticsNode.ConvertBizToUI(
				SecurityAction.GetApplicationStatistics(base.DateFilter.StartDate, base.DateFilter.EndDate,
				SecurityActivityForm.ActualScopeList),
				SecurityActivityForm.ActualScopeList);
			// HipsActivityMaxEntries defaults to 5000. With 7200 nodes, GetRange(0, 5000) keeps
			// the first 5000; with 300 nodes, Math.Min gives 300, so all are kept and GetRange
			// never runs past the end.
			int maxLines = PatchSettings.GetIntValue("HipsActivityMaxEntries", 5000);
			items.AddRange(allActionItems.GetRange(0, Math.Min(allActionItems.Count, maxLines)));
		}

		/// <summary>
		/// Chart data comes straight from the date filter, so the maxLines cap in OnShowListItems
		/// does not apply to it.
		/// </summary>
		public override DataTable GetChartData()
		{
			return base.DateFilter.GetHIPSActionsByAppStatistics();
		}

		public override string Title
		{ 
			get 
			{
				return base.Text;
			}
		}
	}

	/// <summary>
	/// Wraps SecurityAction for UI to display data related to applications.
	/// </summary>
	public class HipsAppStatisticsNode : TreeListNode
	{
		private string _vendorName;
		private TrustValueEnum _overridedTrustedLevel;
		internal ViolationType _violationType;
		protected SecurityAction _action;
		/// <summary>
		/// Number of computers whose inventory holds a file with the same name, size, version and
		/// company, computed once in the constructor.
		/// </summary>
		protected int _computersAppExists;

		/// <summary>
		/// The row must contain non-null DevicesFound and ViolationType values, because the direct
		/// casts throw on DBNull. OverrideTrustValue may be null and then maps to Unknown.
		/// </summary>
		public HipsAppStatisticsNode(DataRow actionRow, string scopeList)
		{
			_action = new SecurityAction(actionRow);
			_action.NumberOfComputersReporting = (int)actionRow["DevicesFound"];
			_overridedTrustedLevel = actionRow.IsNull("OverrideTrustValue") ? TrustValueEnum.Unknown : TrustedFileHelper.IntToTrustValueEnum((int)actionRow["OverrideTrustValue"]);
			_vendorName = GlobalBiz.GetOptionalRowStringValue(actionRow, "Vendor");
			string fileName = System.IO.Path.GetFileName(_action.Application);
			_violationType = (ViolationType)actionRow["ViolationType"];
			// Runs one inventory query per row. It is keyed on the bare file name without its
			// directory, plus size, version and company, within the scope list.
			_computersAppExists = SecurityAction.GetComputerCountInInventoryApp(fileName, _action.FileSize, _action.FileVersion, _action.CompanyName, scopeList);

			base.Text = _action.Application;
			base.ImageIndex = 112;
			base.SelectedImageIndex = ImageIndex;
		}

		/// <summary>
		/// Builds one node per row in table order. If any row throws, the exception is logged and
		/// an empty list is returned, discarding the nodes already built.
		/// </summary>
		internal static List<HipsAppStatisticsNode> ConvertBizToUI(DataTable actionTable, string scopeList)
		{
			List<HipsAppStatisticsNode> actionNodeList = new List<HipsAppStatisticsNode>();

			foreach (DataRow row in actionTable.Rows)
			{
				try
				{
					HipsAppStatisticsNode appStatNode = new HipsAppStatisticsNode(row, scopeList);
					actionNodeList.Add(appStatNode);
				}
				catch (Exception e)
				{
					CyviVia.ManagementSuite.Database.RollingLog.Log(e.ToString());
					return new List<HipsAppStatisticsNode>();
				}
			}

			return actionNodeList;
		}

		public string Application
		{
			// Returns only the file name part: for C:\Tools\app.exe this gives app.exe, while
			// AppPath keeps the full path.
			get { return System.IO.Path.GetFileName(_action.Application); }
		}

		public string AppPath
		{
			get { return _action.Application; }
		}

		public string OverridedTrustedLevel
		{
			// Shows the Unknown text when the row had no override value.
			get { return TrustedFileHelper.TrustValueToString(_overridedTrustedLevel); }
		}

		public string FileLastSeenDate
		{
			get { return _action.ActionDate.ToString(); }
		}

		public string Version
		{
			get { return _action.FileVersion; }
		}

		public string CompanyName
		{
			get { return _action.CompanyName; }
		}

		public string ProductName
		{
			get { return _action.ProductName; }
		}

		public int NumberOfComputersReporting
		{ 
			get 
			{
				return _action.NumberOfComputersReporting;
			}
		}

		public int ComputersAppExists
		{
			get
			{
				return _computersAppExists;
			}
		}

		public string MD5Hash
		{
			get { return _action.MD5Hash; }
		}

		public string SHA1Hash
		{
			get { return _action.SHA1Hash; }
		}

		public string VendorName
		{
			get { return _vendorName; }
		}

		/// <summary>
		/// Both items are added after the base menu. Each is passed
		/// SecurityActivityForm.UserHasEditRight as its last argument.
		/// </summary>
		protected override void OnShowContextMenu(WinConsoleContextMenu menu)
		{
			base.OnShowContextMenu(menu);
			menu.Add(PatchResources.GetMenuString("HIPS_MenuItem.EditForAll_TFL"),
				new EventHandler(EditForAllTrustedList), false, SecurityActivityForm.UserHasEditRight);
			menu.Add(PatchResources.GetMenuString("HIPS_MenuItem.EditForOne_TFL"),
				new EventHandler(EditForOneTrustedList), false, SecurityActivityForm.UserHasEditRight);
		}

		public override bool CanProperties
		{
			get { return false; }
		}

		public override bool CanConfigureColumns
		{
			get { return false; }
		}

		#region public

		/// <summary>
		/// ComputerWithAppStatPanel.Update reads this raw value; ViolationTypeName gives its
		/// display text.
		/// </summary>
		internal ViolationType ViolationType
		{
			get
			{
				return _violationType;
			}
		}

		public string ViolationTypeName
		{
			get
			{
				return SecurityAction.GetViolationTypeAsString(_violationType);
			}
		}
		#endregion

		/// <summary>
		/// Uses the first trusted file list as the template. The user edits the new entry once, and
		/// on OK that list is saved. The same action is then added to every other list, copying the
		/// rights and description from the edited entry. Nothing happens when no lists exist, and
		/// cancelling saves no list.
		/// </summary>
		private void EditForAllTrustedList(object sender, EventArgs e)
		{
			ArrayList trustedFileList = TrustedFileList.GetTrustedFileLists();
			if (trustedFileList == null || trustedFileList.Count <= 0)
				return;

			TrustedFile newTrustedFile = SecurityAction.AddAction((TrustedFileList)trustedFileList[0], _action, -1, false);
			SecurityConfig.TrustedFileList.TrustedFile wrapper = new SecurityConfig.TrustedFileList.TrustedFile(newTrustedFile);
			SecurityConfig.TrustedFileList.TrustedFileForm form = new SecurityConfig.TrustedFileList.TrustedFileForm(wrapper, false);
			if (form.ShowDialog() != DialogResult.OK)
				return;

			((TrustedFileList)trustedFileList[0]).SaveFromUI();
			// Removes the already saved first list from this local ArrayList, so the loop covers
			// only the remaining lists.
			trustedFileList.RemoveAt(0);
			foreach (TrustedFileList tfList in trustedFileList)
			{
				TrustedFile newTrustedFileNEw = SecurityAction.AddAction(tfList, _action, -1, false);
                newTrustedFileNEw.Rights = newTrustedFile.Rights;
				newTrustedFileNEw.Description = newTrustedFile.Description;
				tfList.SaveFromUI();
			}
		}

		private void EditForOneTrustedList(object sender, EventArgs e)
		{
			// Several lists may be picked, but only the first selected GUID is loaded below.
			AgentBehaviors.ManageAgentBehaviors mabForm = new AgentBehaviors.ManageAgentBehaviors(true, (int)AgentBehaviorID.TrustedFileList, false);
			mabForm.AllowMultiSelect = true;
			if (mabForm.ShowDialog() != DialogResult.OK)
				return;

			TrustedFileList fileList = (TrustedFileList)AgentBehavior.FindWithGuid(
				(int)AgentBehaviorID.TrustedFileList, mabForm.SelectedAgentBehaviorGuids[0]);
			// A GUID that no longer resolves to a list ends the action without any message.
			if (fileList == null)
				return;

			TrustedFile newTrustedFile = SecurityAction.AddAction(fileList, _action, -1, false);
			SecurityConfig.TrustedFileList.TrustedFile wrapper = new SecurityConfig.TrustedFileList.TrustedFile(newTrustedFile);
			SecurityConfig.TrustedFileList.TrustedFileForm form = new SecurityConfig.TrustedFileList.TrustedFileForm(wrapper, false);
			// The dialog title names the target list, and the list is saved only on OK.
			form.Text = string.Format(PatchResources.GetString("TrustedFileList.UpdateEntry"), fileList.Name);
			if (form.ShowDialog() == DialogResult.OK)
			{
				fileList.SaveFromUI();
			}
		}
	}
}
