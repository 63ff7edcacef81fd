/*
 * Exercises the MBSDK task endpoints by inserting rows straight into the core database, calling
 * the site and reading the resulting rows back. Every row carries a tag built from a fresh GUID,
 * so a test finds its own rows among those of other tests sharing the database. Task reads the
 * LD_TASK row that the assertions inspect.
 */
using System;
using System.Data;
using System.Linq;
using System.Net.Http;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using CyviVia.SWD.Package.Data;
using Newtonsoft.Json.Linq;
using Xunit;

namespace PatchApi.Tests
{
	/// <summary>
	/// Agent behaviours, software distribution tasks (made, started, their devices' states) and the agent pushed to
	/// an unmanaged device; the core's scheduler finds what the API recorded.
	/// </summary>
	[Collection("site")]
	public class AgentsAndTasksTests
	{
		private readonly PatchApiSite site;
		/// <summary>
		/// xUnit builds a new instance per test, so each test method gets its own tag.
		/// </summary>
		private readonly string tag = "A" + Guid.NewGuid().ToString("N").Substring(0, 8);

		public AgentsAndTasksTests(PatchApiSite site)
		{
			this.site = site;
		}

		private DataRow Task(int id)
		{
			return DBCache.db.ExecuteRowP("select * from LD_TASK where LD_TASK_IDN = ?", id);
		}

		[Fact]
		public void AgentBehaviorsOfAKindAreListed()
		{
			string[] columns = { "Guid", "Name", "BehaviorType" };
			// Two behaviors of different types are inserted, so a count of 1 shows that the
			// behaviorType filter leaves out type 78; it also presumes no other row of type 77
			// exists.
			int behavior = DBCache.db.ExecuteInsert("AgentBehavior", columns, Guid.NewGuid().ToString(), tag, 77);
			DBCache.db.ExecuteInsert("AgentBehavior", columns, Guid.NewGuid().ToString(), tag + "other", 78);

			JObject list = JObject.Parse(site.Get("MBSDK/GetAgentBehaviors?behaviorType=77"));

			Assert.Equal(1, (int)list["count"]);
			Assert.Equal(tag, (string)list["AgentBehaviors"][0]["Name"]);
			Assert.Equal(behavior, (int)list["AgentBehaviors"][0]["Id"]);
		}

		[Fact]
		public void ADistributionTaskIsMadeStartedAndFollowed()
		{
			EPackage package = new EPackage { Name = tag + "pkg" };
			package.SaveToDB();
			DeliveryMethod wakeUp = new DeliveryMethod(DBCache.db.ConnectionString) { Name = tag, Type = DELIVERY_METHODS.DM_CIRA, ConsoleUserIdn = 1 };
			Assert.True(wakeUp.Commit());
			string agentGuid = Guid.NewGuid().ToString();
			int agent = DBCache.db.ExecuteInsert("AgentBehavior", new[] { "Guid", "Name", "BehaviorType" }, agentGuid, tag, 0);
			string deviceId = "{" + Guid.NewGuid() + "}";
			int device = DBCache.db.ExecuteInsert("Computer", new[] { "DeviceName", "DeviceID" }, tag + "PC", deviceId);

			// The package name is sent upper-cased while the package was saved lower-case, so the
			// PACKAGE_IDN check expects the lookup to ignore case. agentSetting carries the
			// behavior's Id, and owner 4 becomes ConsoleUser_Idn.
			JObject made = JObject.Parse(site.Call(HttpMethod.Post, "MBSDK/CreateNewTask?taskType=1&taskName=" + tag + "&packageName=" + tag + "PKG&agentSetting=" + agent +
				"&rebootSetting=0&runSetting=2&owner=4&wakeupMachines=true&alwaysRun=false&async=3,4"));
			int id = (int)made["TaskID"];
			Assert.True(id > 0, made.ToString());
			// The device is attached by inserting the LD_TASK_MACHINE row directly, which is what
			// makes DeviceCount 1 in the status call.
			DBCache.db.ExecuteInsert("LD_TASK_MACHINE", new[] { "LD_TASK_IDN", "Computer_Idn", "MAC_STATUS" }, id, device, 0);
			string started = site.Call(HttpMethod.Post, "MBSDK/StartTaskNow?taskId=" + id + "&rescheduleType=ALL");
			JObject status = JObject.Parse(site.Get("MBSDK/GetTaskMachineStatus?TaskID=" + id));

			DataRow task = Task(id);
			Assert.Equal(package.ID, Convert.ToInt32(task["PACKAGE_IDN"]));
			Assert.Equal(wakeUp.Id, Convert.ToInt32(task["DELIVERYMETHOD_IDN"]));
			Assert.Equal(4, Convert.ToInt32(task["ConsoleUser_Idn"]));
			// The task stores the behavior's Guid, not the Id that was sent.
			Assert.Contains(agentGuid, Convert.ToString(task["ClientPolicy"]));
			// StartTaskNow answers with the bare text true, and a second read of the row shows
			// DoNow set.
			Assert.Equal("true", started);
			Assert.True(Convert.ToBoolean(Task(id)["DoNow"]));
			Assert.Equal(tag, (string)status["TaskInfo"]["TaskName"]);
			Assert.Equal(tag + "pkg", (string)status["TaskInfo"]["PackageName"]);
			Assert.Equal(1, (int)status["DeviceCount"]);
			// The device's GUID is reported in the same braced form it was stored in.
			Assert.Equal(deviceId, (string)status["DeviceData"][0]["GUID"]);
		}

		[Fact]
		public void TheAgentIsPushedToAnUnmanagedDevice()
		{
			int config = DBCache.db.ExecuteInsert("ClientConfig", new[] { "Name", "OsType" }, tag, 1);
			int node = DBCache.db.ExecuteInsert("UnmanagedNodes", new[] { "NodeName" }, tag + "NODE");

			// The endpoint returns the new task's id as a plain number, parsed here directly.
			int id = int.Parse(site.Call(HttpMethod.Post, "MBSDK/PushClientToUnmanaged?unmanagedDeviceId=" + node + "&clientConfigName=" + tag + "&taskName=" + tag + "&reserved=5,6"));

			Assert.Equal(DBCache.db.ExecuteScalarP("select LD_TASK_IDN from LD_TASK where TASK_NAME = ?", tag), id);
			Assert.True(Convert.ToBoolean(Task(id)["DoNow"]));
			// The machine row points at a Computer named after the unmanaged node, so the push
			// records the node as a device.
			Assert.Equal(tag + "NODE", DBCache.db.ExecuteRowP("select c.DeviceName from LD_TASK_MACHINE m, Computer c where m.Computer_Idn = c.Computer_Idn and m.LD_TASK_IDN = ?", id)[0]);
			// The task's configuration name is expected to include AgentConfig followed by the
			// ClientConfig row's id.
			Assert.Contains("AgentConfig " + config, (string)DBCache.db.ExecuteRowP("select c.* from LD_TASK t, LD_TASK_CONFIG c where t.LD_Task_Config_Idn = c.LD_TASK_CONFIG_IDN and t.LD_TASK_IDN = ?", id)["CFG_NAME"]);
		}
	}
}
