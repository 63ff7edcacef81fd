/*
 * Walks one custom group through its whole life with the MBSDK endpoints and checks each answer
 * and the AutoFix column in the database. The three definitions are inserted directly with a fresh
 * name prefix, and their ids feed the group calls.
 */
using System;
using System.Linq;
using System.Net.Http;
using CyviVia.ManagementSuite.Database;
using Newtonsoft.Json.Linq;
using Xunit;

namespace PatchApi.Tests
{
	/// <summary>
	/// Custom groups of definitions: made, filled, their definitions set to repair themselves, deleted.
	/// </summary>
	[Collection("site")]
	public class CustomGroupsTests
	{
		private readonly PatchApiSite site;

		public CustomGroupsTests(PatchApiSite site)
		{
			this.site = site;
		}

		private string Call(HttpMethod method, string path)
		{
			// The answers are JSON strings, and ToString on the parsed JValue gives the bare text,
			// so EXISTS is compared without quotes.
			return JToken.Parse(site.Call(method, "MBSDK/" + path)).ToString();
		}

		[Fact]
		public void AGroupIsMadeFilledSetToAutofixAndDeleted()
		{
			string name = "G" + Guid.NewGuid().ToString("N").Substring(0, 8);
			int[] ids = Enumerable.Range(1, 3).Select(i => DBCache.db.ExecuteInsert("Vulnerability", new[] { "Vul_ID", "Lang", "Status" }, name + "V" + i, "ENU", 1)).ToArray();

			Assert.Equal(name, Call(HttpMethod.Post, "CreateCustomPatchGroup?GroupName=" + name));
			Assert.Equal("EXISTS", Call(HttpMethod.Post, "CreateCustomPatchGroup?GroupName=" + name));
			Assert.Contains(name, JArray.Parse(site.Get("MBSDK/ListCustomPatchGroups")).Select(g => (string)g));
			// The list holds a non-number, x, between two ids, and the call still reports
			// SUCCEEDED.
			Assert.Equal("SUCCEEDED", Call(HttpMethod.Put, "AddVulnerabilitiesToCustomGroup?GroupName=" + name + "&vulIds=" + ids[0] + ",x," + ids[1]));
			Assert.Equal("SUCCEEDED", Call(HttpMethod.Put, "AddPatchToCustomGroup?GroupName=" + name + "&PatchId=" + ids[2]));
			// The group flag is set before the single override, so the expected AutoFix values are
			// 1, 0, 1: the group sets all three to 1 and ids[1] is then cleared.
			Assert.Equal("SUCCEEDED", Call(HttpMethod.Put, "SetSecurityGroupAutoFix?groupName=" + name + "&flag=true"));
			Assert.Equal("SUCCEEDED", Call(HttpMethod.Put, "SetVulAutoFix?VulId=" + ids[1] + "&flag=false"));
			Assert.Equal("NOT_FOUND", Call(HttpMethod.Put, "SetVulAutoFix?VulId=-5&flag=false"));
			Assert.Equal(new[] { 1, 0, 1 }, ids.Select(id => DBCache.db.ExecuteScalarP("select AutoFix from Vulnerability where Vulnerability_Idn = ?", id)));
			Assert.Equal("SUCCEEDED", Call(HttpMethod.Delete, "DeleteCustomPatchGroup?GroupName=" + name));
			Assert.DoesNotContain(name, JArray.Parse(site.Get("MBSDK/ListCustomPatchGroups")).Select(g => (string)g));
			// Deleting a group that is already gone answers FAIL.
			Assert.Equal("FAIL", Call(HttpMethod.Delete, "DeleteCustomPatchGroup?GroupName=" + name));
		}
	}
}
