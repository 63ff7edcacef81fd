/*
 * Builds patch repair work for the console. It gathers patches from either a list of selected
 * vulnerabilities or a vulnerability group, and shows them in a list view with merged duplicates
 * and relation labels. It writes per-OS agent scripts, task configurations and scheduled tasks,
 * and attaches affected computers or template targets. An instance is built from one of the two
 * sources. GetAssociatedPatchesWithActualFiles caches prerequisite and dependency lists and widens
 * _totalVulnerabilities, which FillRunInfo and RefreshDownloadedStateInUI read afterwards. Static
 * helpers turn an ETask's run settings into command lines and packages, and delete packages,
 * delivery methods and script configurations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data;
using CyviVia.ManagementSuite;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Tools;
using CyviVia.ManagementSuite.WinConsole.Tools.Scripts;
using CyviVia.ManagementSuite.PatchBiz.XML;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.WinConsole.Users;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;

namespace CyviVia.ManagementSuite.PatchManagement
{
	public class ScheduleRepairHelper
	{
		public enum PatchDisplayOption
		{
			RequiredPatchesOnly,
			AllAssociatedPatches
		};

		/// <summary>
		/// Read by RepairAsTask and CreateScriptFile. SplitToStageTaskOnly adds a stage-only flag
		/// and name suffix. SplitToRepairTaskOnly adds the " /l" flag and an execute suffix, and
		/// drops multicast and downloader options. NoSplit adds neither.
		/// </summary>
		public enum RepairTaskType
		{
			SplitToStageTaskOnly,
			SplitToRepairTaskOnly,
			NoSplit
		};

		/// <summary>
		/// AddColumns adds Required and Multicast columns for ShowRequiredAndMulticast. It adds the
		/// relation column for ShowRelations, and only when the helper was built from
		/// vulnerabilities.
		/// </summary>
		public enum PatchColumnToShowEnum
		{
			ShowRelations,
			ShowRequiredAndMulticast,
			ShowNothing
		};
		/// <summary>
		/// Setting names skipped case-insensitively when run settings become command-line switches.
		/// BuildLegacyCommandline emits the repair target itself from "repair", "fixnow",
		/// "scanfilter" and "group". Any name starting with "mcast_" is skipped as well.
		/// </summary>
		static readonly string[] settingsToIgnore = new string[]{ "repair", "group", "scanfilter", "scan", "0", "Fixnow", "single"};

		/// <summary>
		/// Set only by the group constructor. When the vulnerability fields are null, patches and
		/// run settings come from this group instead.
		/// </summary>
		private GroupContainer _g;
		private ArrayList _selectedVulnerabilities;
		/// <summary>
		/// Filled at most once by GetAssociatedPatchesWithActualFiles. It holds related
		/// vulnerabilities that are not themselves selected, and a null value means "not computed
		/// yet".
		/// </summary>
		private ArrayList _preReqVulnerabilities;
		private ArrayList _dependVulnerabilities;
		/// <summary>
		/// Starts as the same ArrayList reference as _selectedVulnerabilities. It is replaced by a
		/// new list holding selected plus prerequisite and/or dependency vulnerabilities when
		/// either is requested.
		/// </summary>
		private ArrayList _totalVulnerabilities;
		private IList<int> _computerIDs;
		/// <summary>
		/// Evaluated on every access against the current console user's rights; nothing is cached.
		/// </summary>
		private static bool HasCVRights { get { return Global.MainForm.NTUser.CheckRights(CyviVia.ManagementSuite.UserManagement.Business.DALSALORRights.CV_Repair_MyComputers); } }

		/// <summary>
		/// Truncates to 100 characters. Only names shorter than 95 characters go through
		/// MakeNameUnique, which leaves room for whatever suffix it appends. A 120-character text
		/// becomes its first 100 characters unchanged. A 30-character text is made unique.
		/// </summary>
		static string GenerateTaskName(string text)
		{
			if (text.Length > 100)
				text = text.Substring(0, 100);
			if (text.Length < 95 )
				text = ETask.MakeNameUnique (text);
			return text;
		}

        /// <summary>
        /// Both vulnerability fields point at the caller's list, so the list must not be null
        /// because the loop below enumerates it. Duplicate Guids collapse into one dictionary key.
        /// </summary>
        public ScheduleRepairHelper(ArrayList vulnerabilities, IList<int> computerIDs)
		{
			_totalVulnerabilities = _selectedVulnerabilities = vulnerabilities;
			_computerIDs = computerIDs;
			//dictionary makes it faster to lookup later  
			foreach (Vulnerability v in _selectedVulnerabilities)
		    {
				// The dictionary exists here because field initializers run before the constructor
				// body.
				_selectedVulsList[v.Guid] = true;
            }
		}

		/// <summary>
		/// Leaves every vulnerability field null. GetAssociatedPatchesWithActualFiles therefore
		/// walks the group, and FillRunInfo writes a "group" setting.
		/// </summary>
		public ScheduleRepairHelper(GroupContainer g)
		{
			_g = g;
		}
		/// <summary>
		/// Guids of the user's selection, used as a set to tell selected vulnerabilities from
		/// related ones.
		/// </summary>
		Dictionary<string, bool> _selectedVulsList = new Dictionary<string, bool>();
		/// <summary>
		/// Guids of the prerequisite vulnerabilities. Dependencies get no set of their own:
		/// anything in neither set is labelled as a dependency.
		/// </summary>
		Dictionary<string, bool> _preReqVulsList = new Dictionary<string, bool>();

		/// <summary>
		/// Counts patches whose UniqueFilename is non-null and non-empty.
		/// </summary>
		static int GetUniqueFileCountFromPatchList(ArrayList patchList)
		{
			int uniqueFileCount = 0;
			foreach (Patch p in patchList)
			{
				if (p.UniqueFilename != null && p.UniqueFilename.Length > 0)
					uniqueFileCount++;
			}
			return uniqueFileCount;
		}

		/// <summary>
		/// Checks run in order: empty name, forbidden characters, then uniqueness. The first
		/// failure shows its own error box and returns false. For example "Fix:A" passes the first
		/// check and fails the second. A null name throws on the length check.
		/// </summary>
		internal static bool IsTaskNameValid(string name)
		{
			// Listed in addition to the platform's invalid file-name characters, so these five are
			// rejected even where the platform list omits them.
			char[] invalidChars = {'*', '?', '\\', '/', ':'};
			if (name.Length == 0)
			{
				StyledMessageBox.Show(
					PatchResources.GetString("MessageText.JobNameRequired"),
					PatchResources.GetString("Patch.PatchManager"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Error,
					MessageBoxDefaultButton.Button1);

				return false;
			}
			if (name.IndexOfAny (System.IO.Path.GetInvalidFileNameChars()) >= 0 || name.IndexOfAny(invalidChars) >= 0)
			{
				StyledMessageBox.Show(
					PatchResources.GetString("MessageText.InvalidJobName"),
					PatchResources.GetString("Patch.PatchManager"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Error,
					MessageBoxDefaultButton.Button1);

				return false;
			}
			if (!ETask.IsNameUnique(name))
			{
				StyledMessageBox.Show(
					PatchResources.GetString("MessageText.JobNameDuplicate"),
					PatchResources.GetString("Patch.PatchManager"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Error,
					MessageBoxDefaultButton.Button1);

				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns false at once without a script. Otherwise it registers a configuration named
		/// after the script and attaches a new DBTaskConfig carrying that id. On a failed
		/// registration the task still receives the non-positive id, and false is returned.
		/// </summary>
		internal static bool CreateCustjobTaskConfig(ETask eTask)
		{
			if (eTask.script == null)
				return false;
			TASK_CFG_DATA cfg = CreateCustjobTaskConfig(eTask.script.Name);
			eTask.taskConfig = new DBTaskConfig();
			eTask.taskConfig.ID = cfg.cfgid;

			// Overwrite the cfgid in the etask
			eTask.cfgid = cfg.cfgid;
			return cfg.cfgid > 0;
		}

		/// <summary>
		/// The parameter block is the script name plus ".ini" in UTF-8 with a trailing zero byte.
		/// For example "Fix" gives the 7 bytes of "Fix.ini" plus 0, 8 in all. A registration id
		/// below 1 shows an error, but the data is still returned, so callers must test cfgid.
		/// </summary>
		internal static TASK_CFG_DATA CreateCustjobTaskConfig(string scriptName)
		{
			TASK_CFG_DATA cfg = new TASK_CFG_DATA();
			TaskApi api = new TaskApi();
			scriptName = EScript.RemoveScriptExtensionIfExists(scriptName);
			cfg.szCfgName = scriptName;
			byte[] filenameUtf8 = Encoding.UTF8.GetBytes(scriptName + ".ini");
			// One byte longer than the encoded name to hold the zero terminator written below.
			cfg.sParams = new byte[filenameUtf8.Length + 1];
			filenameUtf8.CopyTo(cfg.sParams, 0);
			cfg.sParams[filenameUtf8.Length] = 0;
			cfg.exeid = CustJobSnapin.GetExeIdn();
			cfg.cfgid = api.AddTaskConfiguration(cfg);
			if (cfg.cfgid < 1)
			{
				StyledMessageBox.Show(
					PatchResources.GetString("MessageText.TaskCreateFailed"),
					PatchResources.GetString("Patch.PatchManager"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Error,
					MessageBoxDefaultButton.Button1);
			}
			return cfg;
		}

        /// <summary>
        /// Builds three sections, for Windows, Mac and Linux, each with one REMEXEC0 line. The
        /// context picks the action: a Patch is removed by its unique filename, while a
        /// Vulnerability, ArrayList or GroupContainer is repaired. Flags, behaviors, the task id
        /// placeholder and ", STATUS" are appended, and the sections are joined and saved. An
        /// unknown context type is logged and returns null.
        /// </summary>
        internal static EScript CreateScriptFile(string jobName, ArrayList patchList, object context, 
                                                 MulticastConfiguration mcast, LddwndOptions lddwnldOptions, 
                                                 RepairTaskType type, string agentBehaviorGuid, string rebootBehaviorGuid,
												 bool ignoreMaintWindow)
        {
            string winScriptFile = ";  This file was generated by Desktop Manager\r\n";
            string macScriptFile = string.Empty;
            string linuxScriptFile = string.Empty;

			// For a patch the Linux line stays behind a ';', so only Windows and Mac get a removal
			// command.
			if (context is Patch)
			{
				winScriptFile += "[MACHINES_WIN]\r\nREMEXEC0=<qt/>%DALSALOR_CLIENT_DIR%\\VulScan.exe<qt/> \"/removepatch=" + ((Patch)context).UniqueFilename + "\"";
				macScriptFile += "[MACHINES_MACX]\r\nREMEXEC0=\\\"/Library/Application Support/CyviVia/bin/ldpatch\\\" \\\"/removepatch=" + ((Patch)context).UniqueFilename + "\\\"";
				linuxScriptFile += "[MACHINES_LINUX]\r\n; uninstall not supported -- REMEXEC0=/usr/CyviVia/dalsalor/vulscan -removepatch=" + ((Patch)context).UniqueFilename + "\"";
			}
			else
			{
				winScriptFile += "[MACHINES_WIN]\r\nREMEXEC0=<qt/>%DALSALOR_CLIENT_DIR%\\VulScan.exe<qt/> /repair ";
                macScriptFile += "[MACHINES_MACX]\r\nREMEXEC0=\\\"/Library/Application Support/CyviVia/bin/ldpatch\\\" /repair ";
                linuxScriptFile += "[MACHINES_LINUX]\r\nREMEXEC0=/usr/CyviVia/dalsalor/vulscan -x ";

				// The Mac line escapes its quotes with backslashes while Windows uses plain
				// quotes. Linux gets the bare Guid without the "vulnerability=" prefix.
				if (context is Vulnerability)
				{
					string vulString = "vulnerability=" + ((Vulnerability)context).Guid;
					winScriptFile += "\"" + vulString + "\"";
                    macScriptFile += "\\\"" + vulString + "\\\"";
					linuxScriptFile += "\"" + ((Vulnerability)context).Guid + "\"";
				}
				else if(context is ArrayList)
				{
					// Guids are joined with ';'. Two vulnerabilities with Guids A and B give
					// "vulnerability=A;B". An empty list gives "vulnerability=". Both
					// Vulnerability types are accepted, and any other element type throws
					// ApplicationException.
					string guids = "";
					foreach(object obj in (ArrayList)context)
					{
						if(guids.Length > 0)
							guids += ";";
						if (obj is Vulnerability)
							guids += ((Vulnerability)obj).Guid;
						else if (obj is CyviVia.ManagementSuite.PatchBiz.Vulnerability)
							guids += ((CyviVia.ManagementSuite.PatchBiz.Vulnerability)obj).Guid;
						else
							throw new ApplicationException(string.Format("Unexpected type {0} in context ArrayList", obj.GetType()));
					}
					string vulString = "vulnerability=" + guids;
					winScriptFile += "\"" + vulString + "\"";
                    macScriptFile += "\\\"" + vulString + "\\\"";
					linuxScriptFile += "\"" + guids + "\"";
				}
				else if( context is GroupContainer)
				{
					string groupString= "group=" + ((GroupContainer)context).ID;
					winScriptFile += "\"" + groupString + "\"";
                    macScriptFile += "\\\"" + groupString + "\\\"";
					// The Linux section is replaced entirely rather than appended to, leaving only
					// a commented-out line.
					linuxScriptFile = "[MACHINES_LINUX}\r\n; Group repair not supported in linux -- ";
				}
				else
				{
					RollingLog.Log("Unknown context type {0} passed to CreateScriptFile: ", context.GetType().ToString());
					return null;
				}
			}

			// The repair-only flag excludes downloader options. Downloader options, when given, go
			// onto the Windows line only.
			if (type == RepairTaskType.SplitToRepairTaskOnly)
			{
				winScriptFile += " /l";
                macScriptFile += " /l";
                linuxScriptFile += " -l";
			}
            //if downloader options are given then append them to the commandline
            else if(lddwnldOptions != null)
			{
				winScriptFile += " " + lddwnldOptions.GetWindowsCommandline();
			}

            if (type == RepairTaskType.SplitToStageTaskOnly)
			{
				winScriptFile += " /stageOnly";
                macScriptFile += " /stageOnly";
                linuxScriptFile += " -stageOnly";
            }

			// Only the Windows command receives the maintenance-window override.
			if (ignoreMaintWindow)
			{
				winScriptFile += " /maintEnable=false";
			}

			// A behavior is appended to all three lines only when the lookup returns an object.
			// RepairAsTask passes "-1" as the Guid when no behavior was chosen.
			AgentBehavior agentBehavior = AgentBehavior.FindWithGuid(0, agentBehaviorGuid);
			if (agentBehavior != null)
			{
				winScriptFile += " " + agentBehavior.FormatAgentBehaviorForCommandline();
				macScriptFile += " " + agentBehavior.FormatAgentBehaviorForCommandline();
				linuxScriptFile += " " + agentBehavior.FormatAgentBehaviorForCommandline();
			}

			AgentBehavior rebootBehavior = AgentBehavior.FindWithGuid(29, rebootBehaviorGuid);
			if (rebootBehavior != null)
			{
				winScriptFile += " " + rebootBehavior.FormatAgentBehaviorForCommandline();
				macScriptFile += " " + rebootBehavior.FormatAgentBehaviorForCommandline();
				linuxScriptFile += " " + rebootBehavior.FormatAgentBehaviorForCommandline();
			}

			// The placeholder text is written literally into every line.
			winScriptFile += " /taskid=%TASKID%";
			macScriptFile += " /taskid=%TASKID%";
			linuxScriptFile += " -taskid=%TASKID%";

            winScriptFile += ", STATUS\r\n";
            macScriptFile += ", STATUS\r\n";
            linuxScriptFile += ", STATUS\r\n";

			// Produces Windows, Mac and Linux sections in that order, each pair separated by a
			// blank line, since each section already ends in CRLF and the separator adds two more.
			string fileContents = string.Format("{1}{0}{2}{0}{3}",
				"\r\n\r\n",
				winScriptFile,
				macScriptFile,
				linuxScriptFile);



            return WriteScriptFile(jobName, fileContents);
		}

		// This is made public because ADR tasks need to use our script writer.
		public static EScript WriteScriptFile(string jobName, string fileContent)
		{
			// Create script
			EScript script = new EScript();
			// The Guid is calculated first because it becomes part of the script name, giving each
			// saved script a distinct name.
			script.CalculateGuid();


			// For a job name "Patch job" the result is "Patch job.<guid>". Path.GetFileName then
			// drops any directory part the name carried.
			jobName = EScript.RemoveScriptExtensionIfExists(jobName);
			jobName = jobName + "." + script.Guid;
			script.Name = Path.GetFileName (jobName);
			script.OwnerID = GetDefaultUserId();

			script.ScriptType = ScriptType.External;
			script.Description = string.Empty;
			script.IsMBCSScript = false;
			script.iniFileContent = fileContent;

			// A save failure shows an error, logs the exception and returns null, which
			// RepairAsTask turns into -1.
			try
			{
				script.SaveToDB();
			}
			catch (Exception e)
			{
				StyledMessageBox.Show(
					PatchResources.GetString("MessageText.ErrorWritingScript"),
					PatchResources.GetString("Patch.PatchManager"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Error,
					MessageBoxDefaultButton.Button1);
				RollingLog.Log("ScheduleRepairForm.WriteScriptFile failed to create script file: " + e.ToString());
				return null;
			}
			return script;
		}

		/// <summary>
		/// Any exception, not only the test case described below, falls back to user id 1.
		/// </summary>
		public static int GetDefaultUserId()
		{
			try
			{
				return DBConsoleUser.CurrentUser.ID;
			}
			catch (Exception ex)
			{
				// The properties will not be retrieved correctly when the tests in the Tests project are run 
				// because the test runner doesn't define all of the properties, etc. that the 
				// console defines.  But these tests are still useful so we need to handle the 
				// exceptions -- the public user is a reasonable default. 
				RollingLog.Log("Exception when calling DBConsoleUser.CurrentUser.ID, returning public user. " +
					"Note: EXPECTED WHEN RUNNING TESTS OUTSIDE THE CONSOLE ENVIRONMENT - {0}", ex.Message);
				return 1;
			}
		}

		/// <summary>
		/// Direct vulnerability members are resolved to patches in a single call. The method then
		/// recurses into nested custom groups, appending to the same list, so one patch can appear
		/// several times. The caller merges duplicates by filename. The result is always true.
		/// </summary>
		private bool GetPatchesFromGroup(GroupContainer g, ref ArrayList patchList, bool requiredOnly)
		{
			ArrayList members = g.GetAllItems();
			ArrayList vulList = new ArrayList();
			foreach (TreeListNode member in members)
			{
				if (member is Vulnerability)
					vulList.Add(((Vulnerability) member).ID);
			}
			if (vulList.Count > 0)
				patchList.AddRange(Patch.GetIncludedPatches(requiredOnly, vulList));
			foreach (TreeListNode member in members)
			{
				if (member is CustomVulnerabilityGroup)
					GetPatchesFromGroup(new GroupContainer((CustomVulnerabilityGroup)member), ref patchList, requiredOnly);
			}
			return true;
		}

		/// <summary>
		/// Expands a copy of the selection with related vulnerabilities for the given action, then
		/// keeps only those whose Guid is not selected. With selection {A} where A has parent P,
		/// Move_GetParents yields {P}. The ref parameter lets the caller's field receive the new
		/// list.
		/// </summary>
		private void FillVulsList(Vulnerability.ActionToTake actionToTake, ref ArrayList vulList)
		{
			vulList = new ArrayList();
			ArrayList newList = new ArrayList(_selectedVulnerabilities);
			Vulnerability.AddDependenciesToList(actionToTake, newList);
			foreach (Vulnerability v in newList)
			{
				if (!_selectedVulsList.ContainsKey(v.Guid))
					vulList.Add(v);
			}
		}

		/// <summary>
		/// Chooses the vulnerability or group source, keeps downloadable patches and merges entries
		/// that share a filename. For vulnerability-based helpers it labels each patch's relation
		/// in UserData, then sorts by filename. Calling it with prerequisites or dependencies also
		/// updates _totalVulnerabilities for later run-info and refresh calls.
		/// </summary>
		public ArrayList GetAssociatedPatchesWithActualFiles(bool requiredOnly, bool includePrerequisites, bool includeDependencies)
		{
			ArrayList patchList = null;

			if (_selectedVulnerabilities != null)
			{
				if (includePrerequisites && _preReqVulnerabilities == null) //only once since the logic doesn't depend on required or optional
				{
					FillVulsList(Vulnerability.ActionToTake.Move_GetParents, ref _preReqVulnerabilities);
					//add to the dictionary
					foreach (Vulnerability v in _preReqVulnerabilities)
					{
						_preReqVulsList[v.Guid] = true;
					}
				}
				if (includeDependencies && _dependVulnerabilities == null) //only once since the logic doesn't depend on required or optional
				{
					FillVulsList(Vulnerability.ActionToTake.Copy_GetChildren, ref _dependVulnerabilities);
				}

				//build the total _totalVulnerabilities arraylist
				if (!includePrerequisites && !includeDependencies) //no prerequisites or dependencies
					_totalVulnerabilities = _selectedVulnerabilities;
				else
				{
					// A copy, so appending related vulnerabilities never alters the caller's
					// selection list.
					_totalVulnerabilities = new ArrayList(_selectedVulnerabilities);
					if (includePrerequisites)
					{
						foreach (Vulnerability v in _preReqVulnerabilities)
						{
							_totalVulnerabilities.Add(v);
						}
					}
					if (includeDependencies)
					{
						foreach (Vulnerability v in _dependVulnerabilities)
						{
							_totalVulnerabilities.Add(v);
						}
					}
					
				}
				//get the patches
				if (requiredOnly)
					patchList = Vulnerability.GetAssociatedRequiredPatches(_totalVulnerabilities);
				else
					patchList = Patch.GetIncludedPatches(false, _totalVulnerabilities);
			}
			else if (_g != null)
			{
				patchList = new ArrayList();
				GetPatchesFromGroup(_g, ref patchList, requiredOnly);
			}
			// Patches that cannot be downloaded are dropped before merging.
			patchList = Patch.GetDownloadablePatches(patchList);

			//Dictionary used to remove duplicated files
			Dictionary<string, Patch> patchDic = new Dictionary<string, Patch>();
			foreach (Patch p in patchList)
			{
				//There can be duplication because we are combining 2 relations 
				//into one column.  Just remove duplication based on unique filename.
				string key = p.UniqueFilename.ToLower();
				if (!patchDic.ContainsKey(key))
				{
					patchDic[key] = p;
				}
				else
				{
					// A substring test on the accumulated Vul_ID text. Merging "MS01" with "MS02"
					// gives "MS01, MS02", sums the detected counts and ORs Multicast. A Vul_ID
					// already in the text is only logged.
					if (patchDic[key].Vul_ID.IndexOf(p.Vul_ID) < 0)
					{
						//concatenated these names
						patchDic[key].Vul_ID += string.Format(", {0}", p.Vul_ID);
						//update count of Affected Computer
						patchDic[key]._data.DetectedCount += p._data.DetectedCount;
						patchDic[key].Multicast |= p.Multicast;
					}
					else
					{
						RollingLog.Log("vul id referenced twice");
					}
				}
			}

			//clear the list
			patchList.Clear();

			foreach (Patch p in patchDic.Values)
			{
				patchList.Add(p);

				//for .Relation type column
				if (_selectedVulnerabilities != null && (includePrerequisites | includeDependencies))
				{
					//determine if we should display Selected, Prerequisite or Dependency in .Relation type column
					if(_selectedVulsList.ContainsKey(p.Guid))
					{
						p.UserData = string.Empty;
					}
					else if (_preReqVulsList.ContainsKey(p.Guid))
					{	
						p.UserData = PatchResources.GetString ("Relations.Prerequisite");
					}
					else
					{						
						p.UserData = PatchResources.GetString ("Relations.Dependency");
					}
				}
			}
				
			patchList.Sort(new UniqueFilenameComparer());

			return patchList;
		}

		/// <summary>
		/// Returns -1 when there is no vulnerability list or group, when the name is invalid, or
		/// when the script, configuration or task cannot be created. It returns the new task id on
		/// success, or 0 when selecting the task in the scheduler throws. The task still exists in
		/// that last case.
		/// </summary>
		public static int RepairAsTask(	RepairTaskType type,
										ArrayList patchList,
										ArrayList vulnerabilities,
										GroupContainer group,
										string taskName,
										bool addAllAffectedComputers,
										IList<int> computerIDsToAdd,
										bool useMulticast,
										MulticastConfiguration mcast,
										AgentBehavior ab,
										RebootBehavior rb,
										LddwndOptions d,
										bool ignoreMaintWindow)
		{

			if (vulnerabilities == null && group == null)
				return -1;
			TaskApi api = new TaskApi();
			TASK_DATA task = new TASK_DATA();
			taskName = EScript.RemoveScriptExtensionIfExists(taskName);
			// The suffix is added before validation, so uniqueness is checked on the final name,
			// for example "Repair - <stage text>".
			if (type == RepairTaskType.SplitToStageTaskOnly)
				taskName += string.Format(" - {0}",PatchResources.GetString("Repair.TaskName.StageOnly"));
			else if (type == RepairTaskType.SplitToRepairTaskOnly)
				taskName += string.Format(" - {0}", PatchResources.GetString("Repair.TaskName.Execute"));

			if (!IsTaskNameValid(taskName))
				return -1;

			MulticastConfiguration mcastConfig = null;

			if (useMulticast)
			{
				string patchingURL = StreamHelper.AddSlash(PatchSources.Sources.PatchesURL);
				patchingURL = StreamHelper.AddSlash(patchingURL);

				// Multicast applies only when the patch list has entries. patchList must not be
				// null when useMulticast is set.
				bool patchesAreDownloaded = patchList.Count > 0;
				if(patchesAreDownloaded)
				{
					// Multicast Activation or Change
					mcastConfig = mcast;
					// The mcast parameter will be null here if the user has chosen to enable 
					// multicast without having specified any configuration settings.
					if (mcastConfig == null)
						mcastConfig = new MulticastConfiguration();
				}
			}

			// No multicast for a repair-only task
			if (type == RepairTaskType.SplitToRepairTaskOnly)
				mcastConfig = null;
			// Create the script
			EScript script = CreateScriptFile(taskName, patchList, vulnerabilities != null ? vulnerabilities : (object)group, mcastConfig, d, type, ab == null ? "-1" : ab.Guid, rb == null ? "-1" : rb.Guid, ignoreMaintWindow);
			if (script == null)
				return -1;
			//create a task configuration
			TASK_CFG_DATA cfg = CreateCustjobTaskConfig(script.Name);
			if (cfg.cfgid < 1)
				return -1;

			task.cfgid = cfg.cfgid;
			task.taskName = taskName;
			task.weekFlags = 0;
			// Uses the current console user directly, without the fallback in GetDefaultUserId.
			api.UserID = DBConsoleUser.CurrentUser.ID;
			task.taskid = api.AddTask(task);
			// Only a negative id counts as failure here.
			if (task.taskid < 0)
			{
				StyledMessageBox.Show(
					PatchResources.GetString("MessageText.AddTaskFailed"),
					PatchResources.GetString("Patch.PatchManager"),
					MessageBoxButtons.OK,
					MessageBoxIcon.Error,
					MessageBoxDefaultButton.Button1);
				return -1;
			}

			// A non-null id list is passed on even when addAllAffectedComputers is false. For
			// groups that list restricts the affected computers to its members.
			if (addAllAffectedComputers || computerIDsToAdd != null)
            {
				AddAffectedComputerIdnsToTask(vulnerabilities, group, task.taskid, computerIDsToAdd);
            }
			// Select included task after successfully creating it
			try
			{
				// The tool is looked up only to select the new task. A null tool skips selection
				// and still returns the id.
				IScheduler sch = FormMain.GetTool ("TaskSchedulerForm" ) as IScheduler;
				if (sch != null)
				   sch.SelectTask(task.taskid);

				return task.taskid;
			}
			catch 
			{
				return 0;
			}
		}

		/// <summary>
		/// The scope clause is applied only when a user is set whose scopes do not cover
		/// everything. Vulnerability lists use the scoped lookup and groups use
		/// GetAffectedComputerIDs. The boolean result of adding computers is not passed back.
		/// </summary>
		internal static void AddAffectedComputerIdnsToTask(System.Collections.ArrayList vulnerabilities, GroupContainer group, int taskIdn, System.Collections.Generic.IList<int> computerIDsToAdd)
		{
			TaskApi api = new TaskApi();

			string inScopeClause = "";
			if (Global.MainForm.User != null && !((TreeListNodeEx)Global.MainForm.User).Scopes.HasAll)
				inScopeClause = ((TreeListNodeEx)Global.MainForm.User).Scopes.InScopeClause;

			if (vulnerabilities != null)
			{
				AddComputerIDsToTask(api, taskIdn, Vulnerability.GetAffectedComputerIDsScoped(vulnerabilities, inScopeClause, computerIDsToAdd));
			}
			else
			{
				List<int> idList = GetAffectedComputerIDs(group, inScopeClause, computerIDsToAdd);
                AddComputerIDsToTask(api, taskIdn, idList);
			}
		}
		/// <summary>
		/// This function converts a collection of computer idns and converts it to a list 
		/// of target objects so that the devices can be selected in the target selector when the 
		/// task is used as a template - supporting large environments. 
		/// </summary>
		/// <param name="idns"></param>
		/// <returns></returns>
		static List<Data.ETargets.Target> GetTargetsFromComputerIdns(List<int> idns)
		{
			List<Data.ETargets.Target> targets = new List<Data.ETargets.Target>();
			try
			{
				// IDs are queried in chunks of 1000 to keep each IN list bounded. 2500 IDs give
				// three queries of 1000, 1000 and 500. An exception is logged, and the targets
				// collected so far are still returned.
				var chunks = idns.Chunk( 1000);
				chunks.ForEach(chunk =>
				{
					string sql = "select Computer_Idn, Type, DeviceName from Computer where Computer_Idn in (" + string.Join(",", chunk) + ")";
					DBCache.db.ExecuteDataTable(sql).AsEnumerable().ForEach(row =>
					{
						int id = row.GetInt("Computer_Idn");
						string name = row.GetString("DeviceName");
						// A "mac" type in any case gets the mac icon. Every other type gets the
						// computer icon.
						string machineIcon = (row.GetString("Type").ToLower() == "mac") ? "mac" : "computer";
						targets.Add(new Data.ETargets.Target()
						{
							Id = id,
							machineIconType = machineIcon,
							Name = name,
							TypeOfTarget = TargetType.Machine.ToString()
						});
					});
				});
			}
			catch (Exception ex)
			{
				RollingLog.Log("GetTargetsFromIdns: exception - {0}", ex.Message);
			}

			return targets;
		}
		/// <summary>
		/// This method adjusts the target information provided in the task in a taskTemplate
		/// </summary>
		/// <param name="taskTmpl">taskTemplate to modify</param>
		/// <param name="vulnerabilities">the list of vulnerabilities used to build the template</param>
		/// <param name="group">if using vulnerability groups, the selected group</param>
		/// <param name="taskTmplIdn"></param>
		/// <param name="computerIDsToAdd"></param>
		internal static void AddAffectedComputerIdnsToTaskTemplate(ETaskTemplate taskTmpl, System.Collections.ArrayList vulnerabilities, GroupContainer group, int taskTmplIdn, System.Collections.Generic.IList<int> computerIDsToAdd)
		{
			TaskApi api = new TaskApi();
			// Replaced in both branches below. The starting list only gives the variable a value.
			List<int> idList = new List<int>();

			string inScopeClause = "";
			if (Global.MainForm.User != null && !((TreeListNodeEx)Global.MainForm.User).Scopes.HasAll)
				inScopeClause = ((TreeListNodeEx)Global.MainForm.User).Scopes.InScopeClause;

			if (vulnerabilities != null)
			{
				idList = Vulnerability.GetAffectedComputerIDsScoped(vulnerabilities, inScopeClause, computerIDsToAdd);
			}
			else
			{
				idList = GetAffectedComputerIDs(group, inScopeClause, computerIDsToAdd);
			}
			//convert ids to target objects
			var targets = GetTargetsFromComputerIdns(idList);
			taskTmpl.AddTargets(targets);
			taskTmpl.SaveToDB();
		}

		/// <summary>
		/// Convenience overload that creates its own TaskApi.
		/// </summary>
		internal static bool AddComputerIDsToTask(int taskID, ICollection<int> idList)
		{
			TaskApi api = new TaskApi();
			return AddComputerIDsToTask(api, taskID, idList);
		}

		/// <summary>
		/// A null list adds nothing and counts as success, and so does an empty one. The first
		/// machine that fails to add shows its id in an error and stops the loop. Machines added
		/// before it remain on the task.
		/// </summary>
		internal static bool AddComputerIDsToTask(TaskApi taskApi, int taskID, ICollection<int> idList)
		{
			if (idList == null) return true;
			foreach (int computerIDn in idList)
			{
				if (!taskApi.AddMachineToTaskWithObjid(taskID, computerIDn))
				{
					StyledMessageBox.Show(
						String.Format(PatchResources.GetString("MessageText.AddMachineFailed"), computerIDn),
						PatchResources.GetString("Patch.PatchManager"),
						MessageBoxButtons.OK,
						MessageBoxIcon.Error,
						MessageBoxDefaultButton.Button1);
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Special group IDs select a filter: "-1" keeps alert vulnerabilities, "-2" compliance
		/// ones and "-3" all detected ones. Any other ID restricts to members of the custom group
		/// clause. DISTINCT keeps each computer once. If the query returns 5, 7 and 9 and the
		/// selection is {7, 8}, the result is [7].
		/// </summary>
		private static List<int> GetAffectedComputerIDs(GroupContainer group, string inScopeClause, IList<int> selectedComputerIdns)
		{
			string whereClause = "";
			if (group.ID == "-1")
			{
				whereClause = " AND v.Alert = 1";
			}
			else if (group.ID == "-2")
			{
				whereClause = " AND v.Compliance = 1";
			}
			else if (group.ID == "-3")
			{
				whereClause = "";
			}
			else //we are drilling down a group
			{
				string groupClause = PatchBiz.CustomVulnerabilityGroup.BuildGroupInClause(group.ID);
				whereClause =
					" AND v.vulnerability_idn in (select member_idn from CustomGroupVuln cgv \r\n" +
				"\t\t\t\tWHERE cgv.CustomGroup_Idn in (" + groupClause + ")) AND v.Vulnerability_Idn = cvd.Vulnerability_Idn";
			}
			string sql =
				"Select distinct c.Computer_idn from Computer c, Vulnerability v, CVDetected cvd where cvd.Vulnerability_Idn = v.Vulnerability_Idn \r\n" +
				"\t\t\t\tAND c.Computer_Idn = cvd.Computer_Idn " + whereClause;
			// The scope text is appended right after "Scope_Idn", so it must carry its own
			// operator and value list.
			if (!string.IsNullOrEmpty(inScopeClause))
				sql += string.Format(" AND c.Computer_Idn in (Select Computer_Idn from ScopeComputer where Scope_Idn {0})", inScopeClause);

			DataTable dt = DBCache.db.ExecuteDataTable(sql);
			var list = new List<int>();

			// A null selection means no filtering. An empty, non-null selection keeps nothing.
			Dictionary<int, bool> idSet = null;
			if (selectedComputerIdns != null)
			{
				idSet = new Dictionary<int, bool>();
				foreach (var i in selectedComputerIdns)
					idSet[i] = true;
			}

			foreach (DataRow row in dt.Rows)
			{
				int idn = row.GetInt("Computer_Idn");
				if(idSet == null || idSet.ContainsKey(idn))
					list.Add(idn);
			}

			return list;
		}

		//add the query to the MyQueries group
		internal static bool AddQueryToMyQueriesGroup(int queryIdn)
		{
			// Uses the current user's root query group. A duplicate-member exception is swallowed,
			// so adding an existing query still returns true.
			ECustomGroup cg = ECustomGroup.GetRoot(GroupMemberType.eQuery,   Global.MainForm.User.ID);
			try
			{
				cg.NewMember(queryIdn);
			}
			catch(System.Data.DuplicateNameException)
			{
				//it's all good - no worries - already there...
			}
			return true;
		}

		/// <summary>
		/// Adds vulnerabilities keyed by ID, and the first one seen for an ID is kept. Groups whose
		/// ID starts with "-" are not walked for subgroups. Every other group is cast to a custom
		/// group, whose subgroups are visited recursively.
		/// </summary>
		private void GetVulnerabilitiesFromGroup(GroupContainer group, ref Hashtable vulnerabilities)
		{
			ArrayList members = group.GetAllItems();
			foreach(TreeListNode member in members)
			{
				if(member is Vulnerability && !vulnerabilities.ContainsKey(((Vulnerability)member).ID))
					vulnerabilities[((Vulnerability)member).ID] = (Vulnerability)member;
			}
			if(!group.ID.StartsWith("-"))
			{
				// Get subgroups
				CustomVulnerabilityGroup cvg = (CustomVulnerabilityGroup)group.Group;
				foreach(TreeListNode node in cvg.Groups)
				{
					GetVulnerabilitiesFromGroup(new GroupContainer((CustomVulnerabilityGroup)node), ref vulnerabilities);
				}
			}
		}

		/// <summary>
		/// Collects distinct numeric type values and joins them with commas. Types 1, 1 and 3 give
		/// "1,3". An empty list gives "".
		/// </summary>
		private static string GetTypesStringFromVulnerabilities(IList vulnerabilities)
		{
			Dictionary<int, bool> types = new Dictionary<int, bool>();
			foreach (Vulnerability v in vulnerabilities)
			{
				types[(int)v.Type] = true;
			}
			string s = "";
			foreach (int k in types.Keys)
			{
				if (s.Length > 0)
				{
					s += ",";
				}
				s += k.ToString();
			}
			return s;
		}

		/// <summary>
		/// With a vulnerability source this writes the distinct types as "scan" and the ';'-joined
		/// Guids as "scanfilter". Otherwise only the group ID is written, so _g must be set.
		/// "fixnow" is always added before the extra parameters are parsed.
		/// </summary>
		internal void FillRunInfo(CRunInfo runInfo, string additionalParameters)
		{
			if (_totalVulnerabilities != null)
			{
				runInfo.AddSetting("scan", GetTypesStringFromVulnerabilities(_totalVulnerabilities));
				string filter = "";
				foreach (Vulnerability v in _totalVulnerabilities)
				{
					if (filter.Length > 0)
						filter += ";";
					filter += v.Guid;
				}
				runInfo.AddSetting("scanfilter", filter);
			}
			else
			{
				runInfo.AddSetting("group", _g.ID);
			}

			runInfo.AddSetting("fixnow", "true");

			//Add the additional parameters after the other settings to allow users to override any 
			//settings of their liking.
			runInfo.FromCommandline(additionalParameters);
		}

		internal static int MyUpgradeOne(POLICY_CFG_DATA apmCfg)
		{
			return -1;
		}

		/// <summary>
		/// Each column binds a Patch property name to a header and width. The optional relation
		/// column shows the UserData labels written by GetAssociatedPatchesWithActualFiles.
		/// </summary>
		internal void AddColumns(WinConsoleListView patchList, PatchColumnToShowEnum additionalColumn)
		{
			patchList.Columns.Add(new string[] {"UniqueFilename"}, PatchResources.GetString("ColumnHeader.Patch"), 240);

			if (additionalColumn == PatchColumnToShowEnum.ShowRequiredAndMulticast)
			{
				patchList.Columns.Add(new string[] {"RequiredAsString"}, PatchResources.GetString("ColumnHeader.Required"), 70);
				patchList.Columns.Add(new string[] {"MulticastAsString"}, PatchResources.GetString("ColumnHeader.Multicast"), 70);
			}

			patchList.Columns.Add(new string[] {"Vul_ID"}, PatchResources.GetString("ColumnHeader.Definition"), 80);
			patchList.Columns.Add(new string[] {"IsLocalSlowCheckAsString"}, PatchResources.GetString("ColumnHeader.Downloaded"), 80);
			patchList.Columns.Add(new string[] {"SizeAsString"}, new string[] {"Size"}, PatchResources.GetString("ColumnHeader.Size"), 80);
			patchList.Columns.Add(new string[] {"DownloadableAsString"}, PatchResources.GetString("ColumnHeader.Downloadable"), 110);

			if (_g == null && additionalColumn == PatchColumnToShowEnum.ShowRelations) // add relation type column
			{
				patchList.Columns.Add(new string[] {"UserData"}, PatchResources.GetString("ColumnHeader.relations"), 110);
			}
		}

		/// <summary>
		/// Remembers the selected patches by UniqueFilename, rebinds the list to a fresh patch set,
		/// and reselects items whose filename matches exactly. BeginUpdate and EndUpdate must stay
		/// paired so the list repaints once at the end.
		/// </summary>
		internal void LoadPatchList(WinConsoleListView patchList, bool requiredOnly, bool includePrerequisites, bool includeDependencies)
		{

            Hashtable selectedPatches = new Hashtable();
			if (patchList.SelectedItems != null)
			{
                foreach(WinConsoleListViewItem n in patchList.SelectedItems)
                {
                    selectedPatches[((Patch)n.TreeNode).UniqueFilename] = true;
                }
			}
			ArrayList newList = GetAssociatedPatchesWithActualFiles(requiredOnly, includePrerequisites, includeDependencies);

			// We need to temporarily mask the paint procedure for the list and maintain scroll/selection position
			patchList.BeginUpdate();
            patchList.DataSource = newList;
            foreach (WinConsoleListViewItem n in patchList.Items)
			{
				if (selectedPatches.ContainsKey(((Patch)n.TreeNode).UniqueFilename))
				{
					n.Selected = true;

				}
			}

			// We can now redraw the list
			patchList.EndUpdate();
		}

		private void RefreshDownloadedStateInUI()
		{
			WinConsoleListView vulView = null;
			// The list view is taken from the first selected vulnerability. With no selection a
			// null view is passed on.
			if (_selectedVulnerabilities != null && _selectedVulnerabilities.Count > 0)
			{
				vulView = ((Vulnerability)_selectedVulnerabilities[0]).ListView;
			}
			Vulnerability.RefreshDownloadedStateInUI(vulView, _totalVulnerabilities);		
		}

		/// <summary>
		/// Progress callback for downloads. It refreshes the downloaded state in the UI, then in
		/// the database for the returned data, under a wait cursor.
		/// </summary>
		public void StatusResult(ArrayList data, bool succeeded, string message)
		{
			using (new WaitCursor())
			{
				PatchForm.RefreshDownloadedStateForSelectedVulsInUI();
				Patch.RefreshDownloadedStateForVulsInDB(data);
			}
		}

		/// <summary>
		/// With nothing selected it warns and returns null. Otherwise the selected list items are
		/// converted to business patches and downloaded. The progress form carries every list item
		/// as its data.
		/// </summary>
		internal ProgressForm HandleDownload(WinConsoleListView patchList)
		{
			if (patchList.SelectedItems.Count == 0)
			{
				StyledMessageBox.Show(
					PatchResources.GetString("Patch.NoPatchesSelectedToDownload"),
					PatchResources.GetString("Patch.PatchManager"),
					MessageBoxButtons.OK, 
					MessageBoxIcon.Warning,
					MessageBoxDefaultButton.Button1);

				return null;
			}

			ArrayList uiData = new ArrayList();
			foreach (WinConsoleListViewItem item in patchList.SelectedItems)
			{
				uiData.Add(item.TreeNode);
			}
			ArrayList patchesToDownload = Patch.ConvertUIToBiz(uiData);
			ProgressForm progressForm = new ProgressForm(PatchResources.GetString("EventText.DownloadingPatch"));
			progressForm.Data = new ArrayList(patchList.Items);
			progressForm.DownloadPatches(patchesToDownload, new ProgressForm.ResultDelegate(StatusResult));
			return progressForm;
		}

		/// <summary>
		/// Starts from default task options, then fixes the type, owner, enabled status, UI
		/// definition and run settings. The name comes from the group name, from one
		/// vulnerability's Vul_ID and language, or from all Vul_IDs joined by ';' (for example
		/// "A;B;C"). GenerateTaskName bounds its length.
		/// </summary>
		public ETask CreateNewETask()
		{
			var eTask = new ETask();
			DefaultTaskOptions.SettingsToETask(eTask);
			// The kind of task the repair page makes the package for.
			eTask.TaskType = ETask.TaskTypeEnum.Patch;
			eTask.OwnerID = DBConsoleUser.CurrentUser.ID;
			eTask.taskStatus = STATUS.STATUS_ENABLED;

			eTask.ClientPolicy.PolicyInfo.ItemType = PolicyItemType.WinUI;
			eTask.UI = "PatchRepairProperties.xml";

			FillRunInfo (eTask.ClientPolicy.RunInfo, null);
			if(_g != null)
			{
				eTask.Name = GenerateTaskName(String.Format(PatchResources.GetString("MessageText.RepairGroup"),_g.Name));
			}
			else if(_selectedVulnerabilities.Count == 1)
			{
				Vulnerability v = _selectedVulnerabilities[0] as Vulnerability;
				eTask.Name = GenerateTaskName(String.Format(PatchResources.GetString("MessageText.RepairVulnerability"), v.Vul_ID,  v.Lang));
			}
			else
			{
				String vulsList = "";
                foreach (Vulnerability v in _selectedVulnerabilities)
                {
					if (vulsList.Length > 0)
					{
						vulsList += ";";
					}
					vulsList += v.Vul_ID;
                }
				eTask.Name = GenerateTaskName(String.Format(PatchResources.GetString("MessageText.RepairVulnerabilities"), vulsList));
			}

			return eTask;
		}

		public int CreateAndEditNewETask()
		{
			var task = CreateNewETask();
			return StartSchedulerUI(task);
		}

		public int CreateAndEditNewETask(IList<int> defaultTargets)
		{
			var task = CreateNewETask();
			return StartSchedulerUI(task, defaultTargets);
		}

		internal static int ScheduleRepair(GroupContainer gc)
		{
			ScheduleRepairHelper srh = new ScheduleRepairHelper(gc);
			return srh.CreateAndEditNewETask();
		}

		internal static int ScheduleRepair(ArrayList vulnerabilities, IList<int> affectedComputerIDsToIsolate)
		{
			// Copy the computer idns to the clipboard for compatability
			List<int> list = null;
			// The clipboard receives a copy of the IDs, or null when none were given.
			if (affectedComputerIDsToIsolate != null)
				list = new List<int>(affectedComputerIDsToIsolate);
			System.Windows.Forms.Clipboard.SetData("ComputerIdns", list);
			ScheduleRepairHelper srh = new ScheduleRepairHelper(vulnerabilities, affectedComputerIDsToIsolate);
			return srh.CreateAndEditNewETask();
		}

		internal static int ScheduleRepairWithDefaultTargets(ArrayList vulnerabilities, IList<int> defaultTargets)
        {
			ScheduleRepairHelper srh = new ScheduleRepairHelper(vulnerabilities, null);
			return srh.CreateAndEditNewETask(defaultTargets);
		}

		/// <summary>
		/// Gets the scheduler without showing it, shows it only when NewTask returns a positive
		/// value, and returns that value. It returns 0 when the tool is missing or anything throws.
		/// </summary>
		public static int StartSchedulerUI(ETask task)
		{
			try
			{
				var sch = FormMain.GetTool("TaskSchedulerForm", false) as IScheduler;
				if (sch != null)
				{
					int rval = sch.NewTask(task);
					if (rval > 0)
						FormMain.GetTool("TaskSchedulerForm", true);
					return rval;
				}
			}
			catch (Exception e)
			{
				RollingLog.Log(e.ToString());
			}

			return 0;
		}

		/// <summary>
		/// Same flow for the extended scheduler with preset targets. A null defaultTargets makes
		/// ToList throw, which is logged and yields 0.
		/// </summary>
		internal static int StartSchedulerUI(ETask task, IList<int> defaultTargets)
		{
			try
			{
				var sch = FormMain.GetTool("TaskSchedulerForm", false) as ISchedulerEx;
				if (sch != null)
				{
					int rval = sch.NewTask(task, defaultTargets.ToList());
					if (rval > 0)
						FormMain.GetTool("TaskSchedulerForm", true);
					return rval;
				}
			}
			catch (Exception e)
			{
				RollingLog.Log(e.ToString());
			}

			return 0;
		}

		/// <summary>
		/// "MCAST_Rate" is ignored by the prefix test, and "Scan" by the list compare.
		/// </summary>
		private static bool ShouldIgnoreWhenCreatingCommandline(string settingName)
		{
			if (settingName.ToLower().StartsWith("mcast_"))
				return true;
			foreach (string s in settingsToIgnore)
				if (string.Compare(s, settingName, true) == 0)
					return true;
			return false;
		}

		/// <summary>
		/// Settings fixnow=true, scanfilter=A;B, reboot=true and delay="5 min" give: /0
		/// /taskid=%taskid% /repair "vulnerability=A;B" /reboot /delay="5 min". The repair target
		/// prefers scanfilter, then vulnerability, then group. A value that is empty or "true" in
		/// any case becomes a bare switch. The other branch of the OS test changes only the task id
		/// prefix.
		/// </summary>
		private static string BuildLegacyCommandline(ETask eTask, PolicyOSType osType)
		{
			string rval;
			if (osType == PolicyOSType.Windows)
				rval = "/0 /taskid=%taskid% ";
			else
				rval = "-taskid %taskid% ";

			var runInfo = eTask.ClientPolicy.RunInfo;
			// build the command line
			if (runInfo.ContainsSetting("repair") || runInfo.ContainsSetting("fixnow"))
			{
				rval += "/repair ";
				if (runInfo.ContainsSetting("scanfilter"))
					rval += string.Format("\"vulnerability={0}\"", runInfo.GetSetting("scanfilter"));
				else if (runInfo.ContainsSetting("vulnerability"))
					rval += string.Format("\"vulnerability={0}\"", runInfo.GetSetting("vulnerability"));
				else
					rval += string.Format("group={0}", runInfo.GetSetting("group"));
			}
			foreach (NameValuePair nvp in runInfo.SettingsAsList)
			{
				if (ShouldIgnoreWhenCreatingCommandline(nvp.Name))
					continue;
				if (!rval.EndsWith(" "))
					rval += " ";
				rval += string.Format("/{0}", nvp.Name);
				if (!string.IsNullOrEmpty(nvp.Val) && string.Compare(nvp.Val, "true", true) != 0)
					if (nvp.Val.Contains(" "))
						rval += string.Format("=\"{0}\"", nvp.Val);
					else
						rval += string.Format("={0}", nvp.Val);
			}

			return rval;
		}

		/// <summary>
		/// Each setting becomes --name or --name=value under the same value rules as the legacy
		/// builder. "ob:MacAVNewBehavior", matched case-sensitively, is emitted as "--settings".
		/// </summary>
		private static string BuildMacAVNewCommandline(ETask eTask)
		{
			string rval;
			rval = "--taskid %taskid% ";

			var runInfo = eTask.ClientPolicy.RunInfo;
			foreach (NameValuePair nvp in runInfo.SettingsAsList)
			{
				if (ShouldIgnoreWhenCreatingCommandline(nvp.Name))
					continue;

				if (!rval.EndsWith(" "))
					rval += " ";

				if (nvp.Name.Equals("ob:MacAVNewBehavior"))
					rval += "--settings";
				else
					rval += string.Format("--{0}", nvp.Name);
				
				if (!string.IsNullOrEmpty(nvp.Val) && string.Compare(nvp.Val, "true", true) != 0)
					if (nvp.Val.Contains(" "))
						rval += string.Format("=\"{0}\"", nvp.Val);
					else
						rval += string.Format("={0}", nvp.Val);
			}

			return rval;
		}

		/// <summary>
		/// Task types not listed fall back to download-and-run.
		/// </summary>
		private static DELIVERY_METHODS GetDeliveryMethodTypeFromTaskType(ETask.TaskTypeEnum taskType)
		{
			var type = DELIVERY_METHODS.DM_DOWNLOAD_AND_RUN;
			switch (taskType)
			{
				case ETask.TaskTypeEnum.Audit:
					type = DELIVERY_METHODS.DM_SILENT;
					break;
				case ETask.TaskTypeEnum.Alert:
					type = DELIVERY_METHODS.DM_SILENT_UNINTERUPTED;
					break;
				case ETask.TaskTypeEnum.Update:
					type = DELIVERY_METHODS.DM_DOWNLOAD_AND_RUN;
					break;
			}
			return type;
		}
/// <summary>
/// For backward compatability with old TMs.
/// </summary>
/// <param name="task"></param>
/// <param name="exeType"></param>
/// <param name="osType"></param>
        public static void CreateLegacyPackageAndDeliveryMethod(SoftwareDistributionTask task, PolicyTaskType exeType = PolicyTaskType.Vulscan, PolicyOSType osType = PolicyOSType.Windows)
		{
			var eTask = task._eTask;
			string commandline;
            // MacAVNewInstall uses the double-dash builder. Every other executable type uses the
            // legacy one with the given OS.
            if (exeType == PolicyTaskType.MacAVNewInstall)
                commandline = BuildMacAVNewCommandline(eTask);
            else
                commandline = BuildLegacyCommandline(eTask, osType);
            //if task doesn't have package, create and assign a new one that is configured properly
            CyviVia.SWD.Package.Data.EPackage eP = eTask.package as CyviVia.SWD.Package.Data.EPackage;
            // An existing EPackage is reused and all its fields below are overwritten.
            if (eTask.package == null)
            {
                eP = new CyviVia.SWD.Package.Data.EPackage();
                eTask.package = eP;
            }
            eP.Background = true;
            eP.Type = (int)CyviVia.SWD.Package.Data.PackageType.INI;
            eP.Description = eTask.Name;
            eP.Name = eTask.Name;
            eP.FileSize = null;
            eP.Install = true;
            eP.HealOptions = 5;
            eP.RunAs = 0;
            eP.UACElevation = false;
            eP.DisableClientQueue = false;
            eP.DesktopShortcut = 0;
            eP.DisableWow64Redirect = false;
            eP.RunMsiexecDirectly = false;
            eP.TimeoutEnabled = false;
            eP.CategoryID = 0;
            // The primary file is fetched over HTTP from the core server named in the database
            // cache.
            eP.PrimaryFile = "http://" + DBCache.db.CoreName + "/cyvivia/files/ldrunner.exe";
            eP.OwnerID = eTask.OwnerID;
            // The command line is the OS-specific executable path, a space, then the arguments
            // built above.
            eP.CommandLine = GetExeName(exeType, osType) + " " + commandline;

            // A package without groups gets the owner's short name as its only group.
            if (eP.Groups == null || eP.Groups.Count == 0)
            {
                eP.Groups = new List<string>();
                eP.Groups.Add(eP.OwnerShort);
            }
            // Saved before reading eP.ID so the task references the stored package id.
            eP.SaveToDB();
			eTask.packageid = eP.ID;
			eTask.package = eP;

			task.Package = new Package((CyviVia.SWD.Package.Data.EPackage)eTask.package);
		}
        /// <summary>
        /// Only the two AV types vary by OS, and MacAVNewInstall returns a Mac path regardless of
        /// OS. Every other type returns the Windows scanner path.
        /// </summary>
        private static string GetExeName(PolicyTaskType exeType, PolicyOSType osType)
        {
            string cmdLine = null;

            switch (exeType)
            {
                case PolicyTaskType.CyviViaAVInstall:
                    if (osType == PolicyOSType.Windows)
                        cmdLine = "%DALSALOR_CLIENT_DIR%\\vulscan.exe"; // legacy 
                    else
                        cmdLine = "/Library/Application Support/CyviVia/bin/ldinstallav";
                    break;
                case PolicyTaskType.CyviViaAV:
                    if (osType == PolicyOSType.Windows)
                        cmdLine = "%DALSALOR_CLIENT_DIR%\\Antivirus\\ldav.exe";
                    else
                        cmdLine = "/Library/Application Support/CyviVia/bin/ldav";
                    break;
                case PolicyTaskType.MacAVNewInstall:
                    cmdLine = "/Library/Application Support/CyviVia/bin/QuameniaAV.app/Contents/MacOS/QuameniaAVControl";
                    break;
                default:
                    cmdLine = "%DALSALOR_CLIENT_DIR%\\vulscan.exe";
                    break;
            }

            return cmdLine;
        }

        internal static void DeletePackageAndDeliveryMethod(SoftwareDistributionTask task)
		{
			// References on the task row are cleared first so the package and delivery method rows
			// can then be deleted. Any failure is logged and not rethrown, so the in-memory fields
			// may keep their old values.
			var eTask = task._eTask;
			using (new WaitCursor())
			{
				// Remove package and delivery method references in taskscheduler
				// Remove the package and delivery method 
				try
				{
					DBCache.db.ExecuteNonQueryP(
						@"Update LD_Task set Package_Idn = null, DeliveryMethod_Idn = null where LD_Task_Idn = ?", -1,
						eTask.ID);

					if (eTask.package != null)
					{
						eTask.package.DeleteFromDB();
						eTask.package = null;
						eTask.packageid = 0;
					}
					if (eTask.deliveryMethod != null)
					{
						eTask.deliveryMethod.DeleteFromDB();
						eTask.deliveryMethod = null;
						eTask.deliverymethodid = 0;
					}
					task.Package = null;
					task.DeliveryMethod = null;
				}
				catch (Exception e)
				{
					RollingLog.Log("Warning: Unable to remove unreferenced package or delivery method: " + e.ToString());
				}
			}
		}

		/// <summary>
		/// Does nothing without a script. Otherwise it deletes the script, clears the task's
		/// configuration reference, and deletes the configuration row when its id is positive.
		/// Failures are logged, not rethrown.
		/// </summary>
		internal static void RemoveCustjobScript(ETask eTask)
		{
			// Remove existing cust job....
			if (eTask.script != null)
			{
				try
				{
					eTask.script.DeleteFromDB();

					// We have to set the Client Script Idn to NULL for this task because 
					// delete will fail due to FK no-action 
					DBCache.db.ExecuteNonQueryP(
						@"Update LD_Task set LD_Task_Config_Idn = null where LD_Task_Idn = ?", -1,
						eTask.ID);

					if (eTask.taskConfig != null && eTask.taskConfig.ID > 0)
					{
						DBCache.db.ExecuteDelete("ld_task_config", eTask.taskConfig.ID);
					}
					eTask.taskConfig = null;
					eTask.cfgid = 0;
				}
				catch (Exception e)
				{
					RollingLog.Log("Warning: Failed to remove reference to previous script or task config - " + e.ToString());
				}
			}
		}
	}
}
