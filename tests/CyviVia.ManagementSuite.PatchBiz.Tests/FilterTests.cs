/*
 * Saves a view filter that includes only critical severity, switches GlobalBiz.CurrentFilterIdn
 * between no filter and that filter, and lists definitions through the active filter's SQL. The
 * finally block puts the current filter back to 0, because it is global state that later tests
 * would otherwise inherit.
 */
using System.Linq;
using CyviVia.ManagementSuite.Data;
using Xunit;

namespace CyviVia.ManagementSuite.PatchBiz.Tests
{
    /// <summary>The definitions folders list through the tool's active view filter, as 012's nodes hand its SQL on.</summary>
    public class FilterTests : CoreDatabase
    {
        [Fact]
        public void The_folders_list_what_the_active_filter_lets_through_and_all_without_one()
        {
            AddDefinition("CRIT-1", VulnerabilityType.VULNERABILITY, Vulnerability.SeverityEnum.Critical);
            AddDefinition("LOW-1", VulnerabilityType.VULNERABILITY, Vulnerability.SeverityEnum.Low);
            ViewFilter critical = new ViewFilter { Name = "Critical only" };
            critical.IncludedSeverities.Add((int)Vulnerability.SeverityEnum.Critical);
            Assert.True(critical.Save());
            try
            {
                // With an ID of 0, the active filter's SQL lets both definitions through.
                GlobalBiz.CurrentFilterIdn = 0;
                Assert.Equal(new[] { "CRIT-1", "LOW-1" }, Listed(GlobalBiz.CurrentActiveFilter.GetSQL()));

                GlobalBiz.CurrentFilterIdn = critical.ID;
                string sql = GlobalBiz.CurrentActiveFilter.GetSQL();
                // No definition here is tagged, so the tag condition appended next has to empty
                // the list. This also requires the filter SQL to be written so that an appended
                // "and" clause can follow it.
                Assert.Equal(new[] { "CRIT-1" }, Listed(sql));
                // A tag folder adds its own condition after the filter's (012's TagNode).
                Assert.Empty(Listed(sql + " and v.Vulnerability_Idn in (select Vulnerability_Idn from VulToTag)"));
            }
            finally
            {
                GlobalBiz.CurrentFilterIdn = 0;
            }
        }

        /// <summary>
        /// Passes the filter SQL as the extra condition to GetVulnerabilities for all statuses and
        /// types, and sorts the IDs so the comparisons do not depend on query order.
        /// </summary>
        static string[] Listed(string filterSql)
        {
            return Vulnerability.GetVulnerabilities(Vulnerability.Statuses.All, VulnerabilityType.ALL, filterSql, 0)
                .Cast<Vulnerability>().Select(v => v.Vul_ID).OrderBy(id => id).ToArray();
        }
    }
}
