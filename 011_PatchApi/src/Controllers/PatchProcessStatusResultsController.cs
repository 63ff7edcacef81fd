/*
 * Exposes two authorized GET endpoints that return patch-task computer history from the injected
 * status service. One filters by task ID and the other by task and computer ID, and both read
 * their IDs from the query string.
 */
using System.Collections.Generic;
using System.Net;
using System.Web.Http;
using PatchApiInfrastructure.Models.PatchProcess;
using PatchApiInfrastructure.Services.PatchProcessStatus;

namespace PatchApi.Controllers
{
    [Authorize]
    public class PatchProcessStatusResultsController : ApiController
    {
        private readonly IPatchProcessStatusService _patchProcessStatusService;

        public PatchProcessStatusResultsController(IPatchProcessStatusService patchProcessStatusService)
        {
            _patchProcessStatusService = patchProcessStatusService;
        }

        [HttpGet]
        [Route("PatchProcessStatusResults/GetByTaskId")]
        public IHttpActionResult GetPatchProcessStatesByTask([FromUri] int taskID)
        {
            try
            {
                var patchProcessList = new List<PatchTaskComputerHistory>();
                patchProcessList = _patchProcessStatusService.GetPatchProcessStatusByTask(taskID);
                return Ok(patchProcessList);
            }
            catch
            {
                // Service exceptions become 417 Expectation Failed, and the error itself is
                // discarded.
                return StatusCode(HttpStatusCode.ExpectationFailed);
            }
        }

        /// <summary>
        /// Clients must use this route text exactly as written, e.g.
        /// PatchProcessStatusResults/GetGetByTaskIdAndComputerComputerId?taskID=5&amp;computerID=12.
        /// </summary>
        [HttpGet]
        [Route("PatchProcessStatusResults/GetGetByTaskIdAndComputerComputerId")]
        public IHttpActionResult GetPatchProcessStatesTaskAndComputer([FromUri] int taskID, [FromUri] int computerID)
        { 
            try
            {
                var patchProcessList = new List<PatchTaskComputerHistory>();
                patchProcessList = _patchProcessStatusService.GetPatchProcessStatusByTaskByComputer(taskID, computerID);
                return Ok(patchProcessList);
            }
            catch
            {
                // Uses the same 417 mapping as the task-only endpoint.
                return StatusCode(HttpStatusCode.ExpectationFailed);
            }
        }
    }
}
