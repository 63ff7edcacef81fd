/*
 * Exposes an authorized OData endpoint that lists groups. GetGroups builds an in-memory list
 * holding one group with GroupIdn 1 and returns it as IQueryable. The [EnableQuery] attribute can
 * then apply the request's $filter, $top and other options to that list after the action returns.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web.Http;
using System.Web.Http.Description;
using Swashbuckle.Swagger.Annotations;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Query;

using PatchApi.Models;
using PatchApi.Common;
using CyviVia.ManagementSuite.Data;

namespace PatchApi.Controllers
{
    [Authorize]
    public class GroupsController : Microsoft.AspNet.OData.ODataController
    {
        private readonly IIdentityService _identityService;
        private readonly ECustomGroup _group;

        public GroupsController(IIdentityService identityService, ECustomGroup group)
        {
            _identityService = identityService;
            // A null group dependency is replaced by a new ECustomGroup, so _group is never null.
            _group = group ?? new ECustomGroup();
        }

        /// <summary>
        /// Retrieve the groups.
        /// </summary>
        /// <remarks>
        /// The response includes a list of groups inside "value".
        /// </remarks>
        /// <returns>A list of groups</returns>
        /// <response code="200">Ok</response>
        [ResponseType(typeof(IEnumerable<Group>))]
        [SwaggerResponse(HttpStatusCode.Unauthorized)]
        [EnableQuery]
        public IHttpActionResult GetGroups(ODataQueryOptions<Group> options)
        {
            List<Group> lstGroups = new List<Group>();
            Group group = new Group();
            group.GroupIdn = 1;
            
            lstGroups.Add(group);

            var eList = lstGroups.AsQueryable();
            return Ok(eList);
        }
    }
}
