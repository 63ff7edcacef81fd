/*
 * Queries the Groups and Vulnerabilities sets with $filter and $top and checks rows the site's
 * database already holds, since this test inserts nothing.
 */
using Newtonsoft.Json.Linq;
using Xunit;

namespace PatchApi.Tests
{
	/// <summary>
	/// The OData entity sets of groups and vulnerability definitions, with their query options.
	/// </summary>
	[Collection("site")]
	public class ODataSetsTests
	{
		private readonly PatchApiSite site;

		public ODataSetsTests(PatchApiSite site)
		{
			this.site = site;
		}

		[Fact]
		public void GroupsAndVulnerabilitiesTakeQueryOptions()
		{
			JArray groups = (JArray)JObject.Parse(site.Get("api/v1/Groups"))["value"];
			JArray noGroups = (JArray)JObject.Parse(site.Get("api/v1/Groups?$filter=GroupIdn%20eq%202"))["value"];
			JArray vulnerabilities = (JArray)JObject.Parse(site.Get("api/v1/Vulnerabilities?$top=1"))["value"];

			// Assert.Single also fails if the Groups set holds more than one entry.
			Assert.Equal(1, (int)Assert.Single(groups)["GroupIdn"]);
			Assert.Empty(noGroups);
			Assert.Equal("Vul def 1", (string)Assert.Single(vulnerabilities)["Name"]);
		}
	}
}
