/*
 * Column-handler node that lists, per computer, statistics for one application, identified by its
 * hashes, and one violation type. OnInitializeColumns fixes the columns. GetListOfComputerStat
 * binds and restores those columns on the list view, queries statistics for the form's scope and
 * date range, wraps each row and binds the result, capped by a setting.
 */
using System;

using System.Collections;
using System.Data;
using System.Windows.Forms; 
using System.Management; 

using CyviVia.ManagementSuite;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.WinConsole; 
 
namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.ApplicationControl
{
	internal class HipsVirtualCompAppStatNode : EPSColumnHandlerNode
	{
		#region Constants र

		internal const string DEVICE_NAME_PROP = "DeviceName";
        internal const string USER_NAME_PROP = "UserName";
        internal const string ACTION_TYPE_PROP = "ActionType";
        internal const string APPLICATION_PROP = "Application";
        internal const string TRUST_LEVEL_PROP = "TrustLevel";
        internal const string DETERMINE_MODE_PROP = "DetermineMode";
        internal const string EPS_SETTING_PROP = "EPSSettingName";
        internal const string TRUSTED_FILE_LIST_PROP = "TrustedFileListGuid";
        internal const string FILE_EXEC_COUNT_PROP = "FileExecCount";

        #endregion 


        #region Constructors र


		public HipsVirtualCompAppStatNode(string codeFilter, Label titleLabel) : base(titleLabel,codeFilter)
		{
		}


		#endregion 


		#region Protected methods र

		/// <summary>
		/// Sets the out array to null and adds the nine columns in display order.
		/// </summary>
		protected override void OnInitializeColumns(out string[] columnsToHideWhenRearranging)
		{
			columnsToHideWhenRearranging = null;
			_columns.Add(DEVICE_NAME_PROP, DEVICE_NAME_PROP, Resources.GetString("ColumnHeader.DeviceName"),150 );
			_columns.Add(USER_NAME_PROP, USER_NAME_PROP, PatchResources.GetString("ColumnHeader.User"),150 );
            _columns.Add(ACTION_TYPE_PROP, ACTION_TYPE_PROP, PatchResources.GetString("ColumnHeader.Status"), 90);
            _columns.Add(APPLICATION_PROP, APPLICATION_PROP, PatchResources.GetString("ColumnHeader.FilePath"), 150);
            _columns.Add(TRUST_LEVEL_PROP, TRUST_LEVEL_PROP, PatchResources.GetString("HIPS_ColumnHeader.TrustLevel"), 90);
            _columns.Add(DETERMINE_MODE_PROP, DETERMINE_MODE_PROP, PatchResources.GetString("HIPS_ColumnHeader.AppCtrlDetermMode"), 90);
            _columns.Add(EPS_SETTING_PROP, EPS_SETTING_PROP, PatchResources.GetString("EndpointSecurity.SettingsNodeName"), 90);
            _columns.Add(TRUSTED_FILE_LIST_PROP, TRUSTED_FILE_LIST_PROP, PatchResources.GetString("HIPS_ColumnHeader.DefaultFileList"), 90);
            _columns.Add(FILE_EXEC_COUNT_PROP, FILE_EXEC_COUNT_PROP, PatchResources.GetString("HIPS_ColumnHeader.ExeFileCount"), 90);
		}


		#endregion 

		internal void GetListOfComputerStat(string md5Hash, string sha1Hash, ViolationType violationType)
		{
			Cursor oldCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				// The columns are bound and restored before the query runs. If the query fails,
				// the list keeps its columns and its data source is not replaced.
				InitializeWhenContained(ListView);
				RestoreColumns(ListView);

                // The violation type is turned into a text list of action codes for the statistics
                // query.
                string actionCodesAsString = PatchBiz.SecurityActivity.GetActionCodesAsString(violationType);

                DataTable dt = SecurityAction.GetComputersStatistics(md5Hash, sha1Hash, SecurityActivityForm.ActualScopeList,
                    actionCodesAsString, SecurityActivityForm.StartDate, SecurityActivityForm.EndDate);

				ArrayList rows = new ArrayList();
				// Example: with 7000 rows and no setting, the row that brings index to 5000 is
				// still added. The status then shows 7000 and 5000 and the loop stops, so 5000
				// computers are listed.
				int maxComputers = PatchSettings.GetIntValue("HipsActivityMaxEntries", 5000);
				int index = 0;
				foreach (DataRow row in dt.Rows)
				{
					ComputerWithAppStatistics computer = new ComputerWithAppStatistics(row, _columnBnfs);
					computer.ListView = ListView;
					rows.Add(computer);

					if (++index >= maxComputers)
					{
						_statusField.Text = string.Format(PatchResources.GetString("HIPS_Header.ComputersInfectedDescriptionTruncated"), dt.Rows.Count, maxComputers);
						break;
					}
				}

				ListView.DataSource = rows;
			}
			catch (Exception err)
			{
				// The failure is logged and not rethrown, so the cursor restore below runs on both
				// paths.
				RollingLog.Log(err.ToString());
			}

			Cursor.Current = oldCursor;
		}
	}
}
