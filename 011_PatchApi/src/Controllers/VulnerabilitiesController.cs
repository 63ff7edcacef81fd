/*
 * Serves the OData Vulnerabilities entity set under the api/v1 route. It returns a fixed two-item
 * list as an IQueryable, so EnableQuery can apply $filter, $orderby, $select and the other options
 * from the request.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web.Http;
using System.Web.Http.Description;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Query;
using PatchApi.Common;
using PatchApi.Models;
using Swashbuckle.Swagger.Annotations;
using CyviVia.ManagementSuite.Data;

namespace PatchApi.Controllers
{
    [Authorize]
    public class VulnerabilitiesController : ODataController
    {
        private readonly IIdentityService _identityService;

        // This constructor allows us to use Dependency Injection to pass
        // in a reference to our implementation of IIdentityService
        public VulnerabilitiesController(IIdentityService identityService, ECustomGroup group)
        {
            _identityService = identityService;
        }

        [SwaggerResponse(HttpStatusCode.Unauthorized)]
        [ResponseType(typeof(IEnumerable<Vulnerability>))]
        [EnableQuery]
        public IHttpActionResult GetVulnerabilities(ODataQueryOptions<Vulnerability> options)
        {
            var vulDefs = new List<Vulnerability> { new Vulnerability { Id = 1, Name = "Vul def 1" }, new Vulnerability { Id = 2, Name = "Vul def 2" } };

            // EnableQuery applies the request's options to this IQueryable after the action
            // returns; for example, $filter=Id eq 2 leaves only the second item.
            return Ok(vulDefs.AsQueryable());
        }
    }
}
