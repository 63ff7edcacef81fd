/*
 * Drives the patch API's scheduling endpoints over HTTP and checks what lands in the core database
 * and in the site's Scripts folder. The constructor seeds a computer, a vulnerability and a
 * two-level vulnerability group. Every name is prefixed with a random tag, so tests sharing the
 * "site" collection never collide on rows or script files. Each test posts through Post, which
 * fails unless a positive TaskID comes back, then reads the task row, its target machines and the
 * written script by that TaskID or script name.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Http;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using Newtonsoft.Json.Linq;
using Xunit;

namespace PatchApi.Tests
{
	/// <summary>
	/// Scans and repairs: each writes the agents' script into the core's Scripts folder and schedules a task for it
	/// on the devices a filter names (a BNF clause, a device list in XML or a saved query), which the core records.
	/// </summary>
	[Collection("site")]
	public class ScanAndRepairTests
	{
		/// <summary>
		/// The shared site fixture provides Call for HTTP requests and SitePath, whose Scripts
		/// folder holds the written .ini files.
		/// </summary>
		private readonly PatchApiSite site;
		/// <summary>
		/// T followed by eight hex characters of a fresh GUID; every seeded or posted name starts
		/// with it, so queries and script file names stay unique per test instance.
		/// </summary>
		private readonly string tag = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
		private readonly int device;
		/// <summary>
		/// Braced GUID string, the form the XML device filters below put in their DEVICE element.
		/// </summary>
		private readonly string deviceId = "{" + Guid.NewGuid() + "}";
		private readonly int group;

		public ScanAndRepairTests(PatchApiSite site)
		{
			this.site = site;
			CyviViaDatabase db = DBCache.db;
			// ExecuteInsert's return is used as the new row's identity; device is the Computer_Idn
			// expected in LD_TASK_MACHINE.
			device = db.ExecuteInsert("Computer", new[] { "DeviceName", "DeviceID" }, tag + "PC", deviceId);
			db.ExecuteInsert("Vulnerability", new[] { "Vul_ID", "Lang", "Status", "Type" }, tag + "V1", "ENU", 1, (int)VulnerabilityType.VULNERABILITY);
			string[] columns = { "Name", "ParentGroup_Idn", "Type", "ConsoleUser_Idn" };
			// The root has parent 0; group, its child, is the one the group tests name as tag +
			// "G", and its identity appears inside the group scripts.
			int root = db.ExecuteInsert("CustomGroup", columns, tag + "root", 0, (int)GroupMemberType.Vulnerability, 0);
			group = db.ExecuteInsert("CustomGroup", columns, tag + "G", root, (int)GroupMemberType.Vulnerability, 0);
		}

		private JObject Post(string path)
		{
			JObject scheduled = JObject.Parse(site.Call(HttpMethod.Post, "MBSDK/" + path));
			// The reply text is the failure message, so a refused call shows what the service
			// answered.
			Assert.True((int)scheduled["TaskID"] > 0, scheduled.ToString());
			return scheduled;
		}

		private DataRow Task(JObject scheduled)
		{
			return DBCache.db.ExecuteRowP("select * from LD_TASK where LD_TASK_IDN = ?", (int)scheduled["TaskID"]);
		}

		private int[] Targets(JObject scheduled)
		{
			// Convert.ToInt32 covers whichever numeric type the provider returns for the column.
			return DBCache.db.ExecuteDataTableP("select Computer_Idn from LD_TASK_MACHINE where LD_TASK_IDN = ?", (int)scheduled["TaskID"])
				.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])).ToArray();
		}

		private string Script(string name)
		{
			// Scripts are looked up by script name plus .ini, not by the job name.
			return File.ReadAllText(Path.Combine(site.SitePath, "Scripts", name + ".ini"));
		}

		[Fact]
		public void AScanRunsTheScannerOnTheDevicesOfABnfClause()
		{
			// The filter is a BNF clause quoting table and column, URL-escaped; the job name's %20
			// becomes the space in TASK_NAME, while ScriptName has none.
			JObject scheduled = Post("ScanForVulnerabilities?jobName=" + tag + "%20scan&reserved=&Filter=" +
				Uri.EscapeDataString("\"Computer\".\"Device Name\" = \"" + tag + "PC\""));

			Assert.Equal(0, (int)scheduled["ExitCode"]);
			Assert.Equal(tag + "scan", (string)Task(scheduled)["ScriptName"]);
			Assert.Equal(tag + " scan", (string)Task(scheduled)["TASK_NAME"]);
			Assert.Equal(new[] { device }, Targets(scheduled));
			Assert.Contains("VulScan.exe<qt/> /agentbehavior=-1 /taskid=%TASKID%", Script(tag + "scan"));
		}

		[Fact]
		public void ARepairOfADefinitionStartsAtOnceOnTheListedDevices()
		{
			JObject scheduled = Post("CreateRepairTaskForVulnerability?VulId=" + tag + "V1&Filter=" +
				Uri.EscapeDataString("<MACHINES><DEVICE>" + deviceId + "</DEVICE></MACHINES>"));
			// V9 is never inserted, so this reply carries Msg instead of a task; it is read
			// directly to bypass Post's TaskID assertion.
			JObject unknown = JObject.Parse(site.Call(HttpMethod.Post, "MBSDK/CreateRepairTaskForVulnerability?VulId=" + tag + "V9&Filter=x"));

			DataRow task = Task(scheduled);
			Assert.Equal(new[] { device }, Targets(scheduled));
			Assert.True(Convert.ToBoolean(task["DoNow"]));
			Assert.Contains(tag + "V1", Convert.ToString(task["ClientPolicy"]));
			// The task's UserGroup_Idn points at a CustomGroup whose name ends in " + MBSDK".
			Assert.EndsWith(" + MBSDK", (string)DBCache.db.ExecuteRowP("select Name from CustomGroup where CustomGroup_Idn = ?", task["UserGroup_Idn"])["Name"]);
			Assert.Equal("Vulnerability Not found", (string)unknown["Msg"]);
		}

		[Fact]
		public void APatchIsAppliedToTheDevicesOfASavedQuery()
		{
			// A saved query with an empty Filter; the Filter parameter below names it, and the
			// task links to it through LD_TASK_QUERY rather than machine rows.
			DBCache.db.ExecuteInsert("Query", new[] { "Name", "QueryType", "ConsoleUser_Idn", "Filter" }, tag + "Q", 0, 1, "");
			JObject scheduled = Post("ApplyPatchToMachines?VulId=" + tag + "V1&Option=STAGE&Filter=" + tag + "Q&reserved=7,8&TaskType=3");

			DataRow task = Task(scheduled);
			Assert.Equal((int)ETask.TaskTypeEnum.Custom, Convert.ToInt32(task["TaskType"]));
			Assert.Equal(1, DBCache.db.ExecuteScalarP("select count(*) from LD_TASK_QUERY where LD_TASK_IDN = ?", (int)scheduled["TaskID"]));
			// Column index 2 of the async reply row holds 8, the second of the reserved=7,8
			// values.
			Assert.Equal("8", Convert.ToString(DBCache.db.ExecuteRowP("select * from LD_ASYNC_REPLY where LD_TASK_IDN = ?", (int)scheduled["TaskID"])[2]));
			Assert.Contains("VulScan.exe<qt/> /repair <qt/>vulnerability=" + tag + "V1<qt/> /stageOnly", Script(tag + "V1"));
			// The same VulId rewrites the same tag + "V1" script, so the next assertion sees the
			// STAGEFROMPEER form, with /l before /stageOnly.
			Post("ApplyPatchToMachines?VulId=" + tag + "V1&Option=STAGEFROMPEER&Filter=" + tag + "Q&reserved=7,8&TaskType=3");
			Assert.Contains("VulScan.exe<qt/> /repair <qt/>vulnerability=" + tag + "V1<qt/> /l /stageOnly", Script(tag + "V1"));
		}

		[Fact]
		public void AGroupIsScannedAndRepaired()
		{
			string filter = "&reserved=&Filter=" + Uri.EscapeDataString("<MACHINES><DEVICE>" + deviceId + "</DEVICE></MACHINES>");
			JObject repair = Post("ScanAndApplyGroupPatchToMachines?JobName=" + tag + "R&groupName=" + tag + "G&Option=REPAIRFROMPEER" + filter);
			JObject scan = Post("ScanForGroupPatches?JobName=" + tag + "S&groupName=" + tag + "G" + filter);

			Assert.Equal(new[] { device }, Targets(repair));
			// Group scripts are named job name plus group identity; with group row 42 this one is
			// tag + "R42".
			Assert.Contains("/repair <qt/>group=" + group + "<qt/> /l /taskid=%TASKID%", Script(tag + "R" + group));
			Assert.Equal(new[] { device }, Targets(scan));
			// The scan's script name is read back from its task row rather than derived.
			Assert.Contains("/group=" + group, Script((string)Task(scan)["ScriptName"]));
			Post("ScanAndApplyGroupPatchToMachines?JobName=" + tag + "P&groupName=" + tag + "G&Option=STAGEFROMPEER" + filter);
			Assert.Contains("/repair <qt/>group=" + group + "<qt/> /l /stageOnly /taskid=%TASKID%", Script(tag + "P" + group));
		}
	}
}
