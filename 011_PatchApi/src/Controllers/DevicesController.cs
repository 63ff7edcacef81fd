/*
 * Serves patch compliance results for devices over OData routes, either for a filtered page of
 * devices or for one device against an optional vulnerability group. Each action first resolves
 * the caller through the identity service and answers 403 when the caller lacks COMPLIANCE rights.
 * It then writes the caller's Idn into the shared DBCache data layer before any scope check or
 * query runs. The list action turns the OData $filter into SQL and runs one query for device rows.
 * Every per-device result comes from CheckCompliance, which compares the device's stored scan
 * results with the group's vulnerability list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Web.Http;
using Microsoft.AspNet.OData.Query;
using Microsoft.AspNet.OData.Routing;
using Quamenia.ManagementSuite.PatchApiInfrastructure;
using CyviVia.ManagementSuite.UserManagement.Business;
using PatchApi.Common;
using PatchApi.Models;

namespace PatchApi.Controllers
{
    public class DevicesController : Microsoft.AspNet.OData.ODataController
    {
        /// <summary>
        /// Group ID used when the route gives no group; CheckCompliance passes it unchanged to
        /// BuildGroupInClause.
        /// </summary>
        private const int NoGroup = -2;

        private readonly IIdentityService _identityService;

        public DevicesController(IIdentityService identityService)
        {
            _identityService = identityService;
        }

        /// <summary>
        /// Get patch compliance status for all devices
        /// </summary>
        /// <remarks>
        /// Returns patch compliance status for all devices allowed by the caller's scopes.
        /// </remarks>
        /// <returns>list of patch compliance states for all devices</returns>
        [HttpGet]
        [ODataRoute("/Devices/Compliance")]
        public IHttpActionResult Compliance(ODataQueryOptions<Device> queryOptions)
        {
            var authenticatedUser = _identityService.GetUser(User.Identity);

            if (!_identityService.CheckRights(authenticatedUser, DALSALORRights.COMPLIANCE))
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }

            // The visitor collects SQL text as it walks the $filter expression tree; with no
            // $filter nothing is visited, and whereClause.Sql is used as it stands.
            var whereClause = new IdalVisitor<Device>();

            if(queryOptions.Filter != null)
            {
                queryOptions.Filter.FilterClause.Expression.Accept(whereClause);
            }

            // Without $top a page holds 100 rows, and without $skip it starts at row 0, so a bare
            // request returns at most the first 100 devices; a $top of 0 or less takes the unpaged
            // branch below.
            int pageSize = queryOptions.Top != null ? queryOptions.Top.Value : 100;
            int offset = queryOptions.Skip != null ? queryOptions.Skip.Value : 0;

            // Aliases and names are parallel arrays: the nth alias comes back under the nth name,
            // which is how row["Id"] and row["MacAddr"] below find their columns.
            object aliases = new string[] {
                    CyviVia.ManagementSuite.Database.Bnf.Computer.ID,
                    CyviVia.ManagementSuite.Database.Bnf.Computer.DeviceName,
                    CyviVia.ManagementSuite.Database.Bnf.Computer.DeviceID,
                    CyviVia.ManagementSuite.Database.Bnf.Computer.Network.NicAddress,
            };

            object names = new string[] {
                "Id",
                "Name",
                "DeviceId",
                "MacAddr",
            };

            // Stored on the shared data layer before the SQL is generated and run, so it is in
            // place for both calls below.
            CyviVia.ManagementSuite.Database.DBCache.db.IDal.UserID = authenticatedUser.Idn;
            string sql;

            // A non-positive $top uses GetSQLWithAlias, which takes no offset or page size, so
            // $skip is ignored on this path.
            if (pageSize <= 0)
            {
                object columns = new string[] { CyviVia.ManagementSuite.Database.Bnf.Computer.ID };
                sql = CyviVia.ManagementSuite.Database.DBCache.db.IDal.GetSQLWithAlias(
                    CyviVia.ManagementSuite.Database.DBCache.db.ConnectionString,
                    whereClause.Sql,
                    ref columns,
                    ref names,
                    ref aliases,
                    0
                );
            }
            else
            {
                object columns = new string[] { CyviVia.ManagementSuite.Database.Bnf.Computer.ID };
                // Example: $skip=200&$top=50 passes offset 200 and page size 50.
                sql = CyviVia.ManagementSuite.Database.DBCache.db.IDal.GetSQLWithOffsetAndAlias(
                    CyviVia.ManagementSuite.Database.DBCache.db.ConnectionString,
                    whereClause.Sql,
                    ref columns,
                    ref names,
                    ref aliases,
                    0,
                    offset,
                    pageSize
                );
            }

            var results = CyviVia.ManagementSuite.Database.DBCache.db.ExecuteDataTable(sql);
            var states = new List<Compliance>();

            // A null table leaves states empty, so the response is an empty list rather than an
            // error.
            if (results != null)
            {
                foreach (DataRow row in results.Rows)
                {
                    // Each row makes a separate CheckCompliance call against that device's scan
                    // results, always without a group.
                    Compliance compliance = CheckCompliance(Convert.ToInt32(row["Id"]), NoGroup);
                    // A DBNull MacAddr becomes an empty string, because casting DBNull to string
                    // would throw.
                    compliance.MacAddr = DBNull.Value.Equals(row["MacAddr"]) ? string.Empty : (string)row["MacAddr"];
                    states.Add(compliance);
                }
            }

            return Ok(states);
        }

        /// <summary>
        /// Get a device's compliance status
        /// </summary>
        /// <remarks>
        /// Returns device patch compliance for not existed group.
        /// </remarks>
        /// <param name="deviceId">ID of the device.</param>
        /// <returns>The compliance stat</returns>
        [HttpGet]
        [ODataRoute("/Devices({deviceId})/Compliance")]
        public IHttpActionResult Compliance(int deviceId)
        {
            var authenticatedUser = _identityService.GetUser(User.Identity);

            if (!_identityService.CheckRights(authenticatedUser, DALSALORRights.COMPLIANCE))
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }

            CyviVia.ManagementSuite.Database.DBCache.db.IDal.UserID = authenticatedUser.Idn;

            CyviVia.ManagementSuite.Database.ScopeApi scopeApi = new CyviVia.ManagementSuite.Database.ScopeApi();

            // A non-empty UserScopeIDs is read as comma-separated scope IDs, and the device is
            // refused only when it is in none of them. For example, with "3,7" a device in scope 7
            // passes even if scope 3 does not contain it. An empty string skips the check
            // entirely.
            if (CyviVia.ManagementSuite.Database.DBCache.db.IDal.UserScopeIDs != "" &&
                CyviVia.ManagementSuite.Database.DBCache.db.IDal.UserScopeIDs.Split(',').All(scope => !scopeApi.IsMachineInScope(Convert.ToInt32(scope), deviceId)))
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }

            // Delegates to the group overload, which repeats the rights and scope checks before
            // computing the result.
            return Compliance(deviceId, NoGroup);
        }

        /// <summary>
        /// Get a device's compliance status
        /// </summary>
        /// <remarks>
        /// Returns device patch compliance for specified group.
        /// </remarks>
        /// <param name="groupId">ID of the group.</param>
        /// <param name="deviceId">ID of the device.</param>
        /// <returns>The compliance stat</returns>
        [HttpGet]
        [ODataRoute("/Devices({deviceId})/Groups({groupId})/Compliance")]
        public IHttpActionResult Compliance(int deviceId, int groupId)
        {
            var authenticatedUser = _identityService.GetUser(User.Identity);

            if (!_identityService.CheckRights(authenticatedUser, DALSALORRights.COMPLIANCE))
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }

            CyviVia.ManagementSuite.Database.DBCache.db.IDal.UserID = authenticatedUser.Idn;

            CyviVia.ManagementSuite.Database.ScopeApi scopeApi = new CyviVia.ManagementSuite.Database.ScopeApi();

            // Same scope rule as the single-device action: the request is forbidden only when no
            // listed scope contains the device.
            if (CyviVia.ManagementSuite.Database.DBCache.db.IDal.UserScopeIDs != "" &&
                CyviVia.ManagementSuite.Database.DBCache.db.IDal.UserScopeIDs.Split(',').All(scope => !scopeApi.IsMachineInScope(Convert.ToInt32(scope), deviceId)))
            {
                return StatusCode(HttpStatusCode.Forbidden);
            }

            return Ok(CheckCompliance(deviceId, groupId));
        }

        /// <summary>
        /// Starts from compliant and clears the flag on a missing scan, an unknown vulnerability or
        /// a detected vulnerability. Reason is combined with |=, so one result can carry both
        /// UnknownVulnerabilities and DetectedVulnerabilities. If the group lists no
        /// vulnerabilities, or every one has entries and none is detected, the device stays
        /// compliant.
        /// </summary>
        private static Compliance CheckCompliance(int deviceId, int groupId)
        {
            Compliance compliance = new Compliance
            {
                Compliant = true,
                DeviceId = deviceId
            };

            var cvResult = CyviVia.ManagementSuite.PatchBiz.CVResults.FindAndUpdate(deviceId);
            // With no scan result nothing else is checked, so NotScanned is the only reason and no
            // vulnerability is listed.
            if (cvResult == null)
            {
                compliance.Compliant = false;
                compliance.Reason = Models.Compliance.ReasonEnum.NotScanned;
            }
            else
            {
                // Vulnerabilities are chosen by group and also by the scanned device's language
                // and platform.
                var xmlGroup = CyviVia.ManagementSuite.PatchBiz.XML.VulnerabilityLeanXML.GetVulnerabilitiesByGroup(
                    CyviVia.ManagementSuite.PatchBiz.CustomVulnerabilityGroup.BuildGroupInClause(groupId),
                    cvResult.Lang,
                    cvResult.Platform,
                    true);

                foreach (string vulnerability in xmlGroup)
                {
                    var results = cvResult.GetEntries(vulnerability);

                    // A vulnerability with no entries in the scan is recorded under NotScanned and
                    // is not checked for detection.
                    if (results.Count == 0)
                    {
                        compliance.Compliant = false;
                        compliance.Reason |= Models.Compliance.ReasonEnum.UnknownVulnerabilities;
                        compliance.NotScanned.Add(vulnerability);
                        continue;
                    }

                    // The break stops at the first detected entry, so a vulnerability is added to
                    // Detected only once.
                    foreach (var result in results)
                    {
                        if (result.Detected)
                        {
                            compliance.Compliant = false;
                            compliance.Reason |= Models.Compliance.ReasonEnum.DetectedVulnerabilities;
                            compliance.Detected.Add(vulnerability);
                            break;
                        }
                    }
                }
            }
            return compliance;
        }
    }
}
