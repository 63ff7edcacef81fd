// Stand-in for the console's scan-and-block / trusted access publishing module: the policy server log report.
using System.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.ScanAndBlock.Winconsole
{
    public static class Report
    {
        /// <summary>The policy servers' log rows the core holds, newest first.</summary>
        public static DataTable GetAllReportData()
        {
            return DBCache.db.ExecuteDataTable("select LogDate as [Date], Level, State, Reason, Device, UserName as [User], Domain, DeviceID, " +
                "IPAddress as [IP Address], MACAddress as [MAC Address], PostureValidationServer as [Posture Validation Server] " +
                "from PolicyServerLog order by LogDate desc");
        }
    }
}
