/*
 * Checks the Compliance functions against devices, a group and a scan result that the constructor
 * inserts straight into the database. Because xUnit builds a new instance per test, every test
 * gets a fresh upper-case tag and its own devices and group. Each test finds them by that tag
 * among rows left by other tests. The rights test alone sends tokens for users it inserts itself.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using Newtonsoft.Json.Linq;
using Xunit;

namespace PatchApi.Tests
{
	/// <summary>
	/// The devices' patch compliance (OData functions): a device scanned by the core is checked against the enabled
	/// definitions of a group, as the caller's rights and scopes allow.
	/// </summary>
	[Collection("site")]
	public class DevicesTests
	{
		private readonly PatchApiSite site;
		private readonly string tag = Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();
		private readonly int scanned;
		private readonly int notScanned;
		private readonly int group;

		/// <summary>
		/// Two devices, one scanned (the first definition of the group detected, the second absent from its scan) and
		/// one never scanned, and a group of two enabled definitions.
		/// </summary>
		public DevicesTests(PatchApiSite site)
		{
			this.site = site;
			CyviViaDatabase db = DBCache.db;
			scanned = AddDevice("A");
			notScanned = AddDevice("B");
			// Type is the Vulnerability member type, so the group's members are definitions,
			// linked through CustomGroupVuln.
			group = db.ExecuteInsert("CustomGroup", new[] { "Name", "ParentGroup_Idn", "Type" }, "Devices " + tag, 0, (int)GroupMemberType.Vulnerability);
			foreach (string vulnerability in new[] { "V1", "V2" })
			{
				int id = db.ExecuteInsert("Vulnerability", new[] { "Vul_ID", "Lang", "Status" }, tag + vulnerability, "ENU", 1);
				db.ExecuteInsert("CustomGroupVuln", new[] { "CustomGroup_Idn", "Member_Idn" }, group, id);
			}
			// The CVResults row is what marks device A as scanned; only V1 gets a result entry,
			// marked detected, while V2 has none.
			db.ExecuteInsert("CVResults", new[] { "Computer_Idn", "LastScanDate", "Lang", "Platform" }, scanned, DateTime.Now, "ENU", "win10");
			db.ExecuteInsert("CVResultEntry", new[] { "Computer_Idn", "Vul_ID", "Lang", "Detected" }, scanned, tag + "V1", "ENU", 1);
		}

		private int AddDevice(string name)
		{
			int id = DBCache.db.ExecuteInsert("Computer", new[] { "DeviceName", "DeviceID" }, tag + name, "{" + Guid.NewGuid() + "}");
			// The adapter address is the tag, the name and 0000, so tag ABCD1234 with name B gives
			// ABCD1234B0000, the value the MacAddr filter uses.
			DBCache.db.ExecuteInsert("BoundAdapter", new[] { "Computer_Idn", "PhysAddress" }, id, tag + name + "0000");
			return id;
		}

		private JObject Compliance(string path)
		{
			return JObject.Parse(site.Get("api/v1/" + path));
		}

		[Fact]
		public void AllDevicesArePagedAndFiltered()
		{
			JArray page = (JArray)Compliance("Devices/Compliance?$top=1")["value"];
			JArray byAddress = (JArray)Compliance("Devices/Compliance?$filter=MacAddr%20eq%20'" + tag + "B0000'")["value"];
			// The test expects both devices in insertion order, scanned before notScanned.
			JArray byName = (JArray)Compliance("Devices/Compliance?$filter=Name%20eq%20'" + tag + "A'%20or%20Name%20eq%20'" + tag + "B'")["value"];

			Assert.Single(page);
			JToken device = Assert.Single(byAddress);
			Assert.Equal(notScanned, (int)device["DeviceId"]);
			Assert.Equal(tag + "B0000", (string)device["MacAddr"]);
			Assert.False((bool)device["Compliant"]);
			Assert.Equal("NotScanned", (string)device["Reason"]);
			Assert.Equal(new[] { scanned, notScanned }, byName.Select(d => (int)d["DeviceId"]));
			// With no group given, the scanned device counts as compliant.
			Assert.True((bool)byName[0]["Compliant"]);

			// The parentheses group the or before the and, so only device B passes both parts.
			JArray grouped = (JArray)Compliance("Devices/Compliance?$filter=(Name%20eq%20'" + tag + "A'%20or%20Name%20eq%20'" + tag + "B')%20and%20MacAddr%20eq%20'" + tag + "B0000'")["value"];
			Assert.Equal(notScanned, (int)Assert.Single(grouped)["DeviceId"]);
		}

		[Fact]
		public void ADeviceIsCheckedAgainstTheDefinitionsOfAGroup()
		{
			JObject againstGroup = Compliance("Devices(" + scanned + ")/Groups(" + group + ")/Compliance");
			JObject alone = Compliance("Devices(" + scanned + ")/Compliance");

			Assert.False((bool)againstGroup["Compliant"]);
			// Against the group, V2 is missing from the scan and V1 was detected, so both reasons
			// are listed, in that order.
			Assert.Equal("UnknownVulnerabilities, DetectedVulnerabilities", (string)againstGroup["Reason"]);
			Assert.Equal(new[] { tag + "V1" }, againstGroup["Detected"].Select(v => (string)v));
			Assert.Equal(new[] { tag + "V2" }, againstGroup["NotScanned"].Select(v => (string)v));
			Assert.True((bool)alone["Compliant"]);
		}

		[Fact]
		public void RightsAndScopesRefuseAUser()
		{
			CyviViaDatabase db = DBCache.db;
			string[] columns = { "UserName", "Rights" };
			db.ExecuteInsert("ConsoleUser", columns, tag + "NORIGHTS", 0);
			// One user has Rights 0 and the other -1; the test expects only the second to pass the
			// rights check, and that user's scope holds the scanned device alone.
			int scopedUser = db.ExecuteInsert("ConsoleUser", columns, tag + "SCOPED", -1);
			int scope = db.ExecuteInsert("Scope", new[] { "Name" }, tag);
			db.ExecuteInsert("ConsoleUserScope", new[] { "ConsoleUser_Idn", "Scope_Idn" }, scopedUser, scope);
			db.ExecuteInsert("ScopeComputer", new[] { "Scope_Idn", "Computer_Idn" }, scope, scanned);
			string noRights = site.Token(tag + "NORIGHTS", DateTime.UtcNow.AddHours(1));
			string scoped = site.Token(tag + "SCOPED", DateTime.UtcNow.AddHours(1));

			Assert.Equal(HttpStatusCode.Forbidden, site.Send(HttpMethod.Get, "api/v1/Devices/Compliance", noRights).StatusCode);
			Assert.Equal(HttpStatusCode.Forbidden, site.Send(HttpMethod.Get, "api/v1/Devices(" + scanned + ")/Compliance", noRights).StatusCode);
			// The scoped user is refused the device outside its scope but allowed the one inside
			// it.
			Assert.Equal(HttpStatusCode.Forbidden, site.Send(HttpMethod.Get, "api/v1/Devices(" + notScanned + ")/Compliance", scoped).StatusCode);
			Assert.Equal(HttpStatusCode.OK, site.Send(HttpMethod.Get, "api/v1/Devices(" + scanned + ")/Groups(" + group + ")/Compliance", scoped).StatusCode);
		}
	}
}
