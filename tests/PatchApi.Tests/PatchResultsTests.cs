/*
 * Inserts rows into the Patch and PatchProcessHistory tables and reads them back through the two
 * result endpoints. The tests pick out their own rows by the inserted id or by task and computer
 * ids.
 */
using System;
using CyviVia.ManagementSuite.Database;
using Newtonsoft.Json.Linq;
using Xunit;

namespace PatchApi.Tests
{
	/// <summary>
	/// The patch data and patch process status lists, read from the core database.
	/// </summary>
	[Collection("site")]
	public class PatchResultsTests
	{
		private readonly PatchApiSite site;

		public PatchResultsTests(PatchApiSite site)
		{
			this.site = site;
		}

		[Fact]
		public void PatchDataListHoldsThePatchesOfTheCore()
		{
			int id = DBCache.db.ExecuteInsert("Patch", new[] { "Vulnerability_Idn", "Name", "UniqueFilename", "Reboot" }, 17, "KB5001", "kb5001-x64.msu", 1);

			JArray patches = JArray.Parse(site.Get("PatchDataResults/PatchDataList"));

			// The list may hold other patches, so the row is picked out by the id ExecuteInsert
			// returned.
			JToken patch = Assert.Single(patches, p => (int)p["PatchIdn"] == id);
			Assert.Equal(17, (int)patch["VulnerabilityIdn"]);
			Assert.Equal("KB5001", (string)patch["Name"]);
			Assert.Equal("kb5001-x64.msu", (string)patch["UniqueFilename"]);
			Assert.Equal(1, (int)patch["Reboot"]);
		}

		[Fact]
		public void ProcessStatusListsTheStatesOfATaskAndOfOneOfItsDevices()
		{
			string[] columns = { "TaskID", "ComputerID", "PatchGuid", "Time", "ReturnCode" };
			Guid patch = Guid.NewGuid();
			// Three rows are inserted: task 901 on computers 3 and 4, with computer 4's row an
			// hour earlier and return code 1223, and task 902 on computer 3, which neither query
			// should return.
			DBCache.db.ExecuteInsert("PatchProcessHistory", columns, 901, 3, patch.ToString(), new DateTime(2024, 5, 1, 10, 0, 0), 0);
			DBCache.db.ExecuteInsert("PatchProcessHistory", columns, 901, 4, patch.ToString(), new DateTime(2024, 5, 1, 9, 0, 0), 1223);
			DBCache.db.ExecuteInsert("PatchProcessHistory", columns, 902, 3, patch.ToString(), new DateTime(2024, 5, 1, 8, 0, 0), 0);

			JArray task = JArray.Parse(site.Get("PatchProcessStatusResults/GetByTaskId?taskID=901"));
			JArray device = JArray.Parse(site.Get("PatchProcessStatusResults/GetGetByTaskIdAndComputerComputerId?taskID=901&computerID=4"));

			// The task query is expected to list computer 4, the earlier row, before computer 3.
			Assert.Equal(new[] { 4, 3 }, new[] { (int)task[0]["ComputerID"], (int)task[1]["ComputerID"] });
			JToken state = Assert.Single(device);
			Assert.Equal(1223, (int)state["ReturnCode"]);
			// The GUID and time come back as written, which shows the single row is the one for
			// computer 4.
			Assert.Equal(patch, (Guid)state["PatchGuid"]);
			Assert.Equal(new DateTime(2024, 5, 1, 9, 0, 0), (DateTime)state["Time"]);
		}
	}
}
