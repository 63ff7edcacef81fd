/*
 * Reads the OData $metadata and the Swagger document once and checks the entity sets, the
 * Compliance function overloads and selected routes. Descendants returns elements in document
 * order, so the array checks also fix the order in which sets and functions appear.
 */
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace PatchApi.Tests
{
	/// <summary>
	/// The API's descriptions: the OData model ($metadata) and the Swagger document of the routes.
	/// </summary>
	[Collection("site")]
	public class DescriptionTests
	{
		private readonly PatchApiSite site;

		public DescriptionTests(PatchApiSite site)
		{
			this.site = site;
		}

		[Fact]
		public void MetadataAndSwaggerDescribeTheApi()
		{
			XNamespace edm = "http://docs.oasis-open.org/odata/ns/edm";
			XDocument metadata = XDocument.Parse(site.Get("api/v1/$metadata"));
			JObject swagger = JObject.Parse(site.Get("swagger/docs/v1"));

			Assert.Equal(new[] { "Devices", "Groups", "Vulnerabilities" }, metadata.Descendants(edm + "EntitySet").Select(e => (string)e.Attribute("Name")));
			// Element takes each function's first Parameter, which in OData's model is the binding
			// parameter, giving one overload per target: a device, a group and a set of devices.
			Assert.Equal(new[] { "PatchApi.Models.Device", "PatchApi.Models.Group", "Collection(PatchApi.Models.Device)" },
				metadata.Descendants(edm + "Function").Where(f => (string)f.Attribute("Name") == "Compliance")
					.Select(f => (string)f.Element(edm + "Parameter").Attribute("Type")));
			Assert.Equal(new[] { "PatchApi.Models.Compliance", "PatchApi.Models.Compliance", "Collection(PatchApi.Models.Compliance)" },
				metadata.Descendants(edm + "ReturnType").Select(r => (string)r.Attribute("Type")));
			Assert.Equal("PatchApi", (string)swagger["info"]["title"]);
			JToken byTask = swagger["paths"]["/PatchProcessStatusResults/GetByTaskId"]["get"];
			Assert.Equal("taskID", (string)byTask["parameters"].Single()["name"]);
			Assert.NotNull(swagger["paths"]["/PatchDataResults/PatchDataList"]["get"]);
			Assert.Equal("Get patch compliance status for all devices", (string)swagger["paths"]["/api/v1/Devices/Compliance"]["get"]["summary"]);
			// The path parameters must be named in the order they appear in the route template.
			Assert.Equal(new[] { "deviceId", "groupId" },
				swagger["paths"]["/api/v1/Devices({deviceId})/Groups({groupId})/Compliance"]["get"]["parameters"].Select(p => (string)p["name"]));
		}
	}
}
