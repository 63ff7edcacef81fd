/*
 * Exposes an authorized GET at PatchDataResults/PatchDataList that returns every patch data record
 * from the injected service with 200 OK.
 */
using System.Collections.Generic;
using System.Net;
using System.Web.Http;
using PatchApiInfrastructure.Models;
using PatchApiInfrastructure.Services;

namespace PatchApi.Controllers
{
    [Authorize]
    public class PatchDataResultsController : ApiController
    {
        private readonly IPatchDataService _patchDataService;
 
        public PatchDataResultsController(IPatchDataService patchDataService)
        {
            _patchDataService = patchDataService;
        }

        [HttpGet]
        [Route("PatchDataResults/PatchDataList")]
        public IHttpActionResult PatchDataList()
        {
            try
            {
                var patchDataList = new List<PatchData>();
                patchDataList = _patchDataService.GetAllPatchData();
                return Ok(patchDataList);
            }
            catch
            {
                // Any exception from the service is reported as 417 Expectation Failed, with no
                // body or details.
                return StatusCode(HttpStatusCode.ExpectationFailed);
            }
        }
    }
}
