// Stand-in for the software-distribution data layer's console-user queries: the ConsoleUser rows, the built-in users
// (core.sql adds them) and permission checks.
using System.Data;
using System.Linq;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Data
{
    public enum DALSALORPermissionSet
    {
        DALSALORPermissionSet_ConsoleUser = 0, DALSALORPermissionSet_Distribution = 1, DALSALORPermissionSet_Patch = 2,
        DALSALORPermissionSet_DeviceDiscovery = 3, DALSALORPermissionSet_OperatingSystemDeployment = 4,
    }

    public enum C32DistributionRights
    {
        C32DistributionRights_Public = 1, C32DistributionRights_Configure = 2,
    }

    public enum ConsoleUserRights
    {
        ConsoleUserRights_AllInNone = 1,
    }

    /// <summary>
    /// Built-in owners that everyone may see.
    /// </summary>
    public enum SystemConsoleUserIDs
    {
        System = 1,
    }

    public static class User
    {
        const string PublicUser = "PUBLIC";
        const string TemplateUser = "TEMPLATE";
        const string ComPlusUser = "CYVIVIA_COMPLUS";
        const string CoreAdminUser = "CYVIVIA_COREADMIN";

        public static int GetPublicUserId()
        {
            return GetUserIdFromName(PublicUser);
        }

        public static int GetTemplateUserId()
        {
            return GetUserIdFromName(TemplateUser);
        }

        public static int GetCyviviaComPlusUserId()
        {
            return GetUserIdFromName(ComPlusUser);
        }

        public static int GetCyviviaCoreAdminUserId()
        {
            return GetUserIdFromName(CoreAdminUser);
        }

        /// <summary>
        /// The id of the user with the name, or -1.
        /// </summary>
        public static int GetUserIdFromName(string userName)
        {
            return DBCache.db.ExecuteScalarP("select ConsoleUser_Idn from ConsoleUser where UserName = ?", -1, new object[] { userName });
        }

        /// <summary>
        /// Every console user (id, name, rights, AD rights, type) as the given user sees them.
        /// </summary>
        public static DataTable GetUsers(int consoleUserId)
        {
            return DBCache.db.ExecuteDataTable("select ConsoleUser_Idn, UserName, Rights, ADRights, UserType from ConsoleUser order by UserName");
        }

        /// <summary>
        /// The user's row (id, name, rights, AD rights, type), or null.
        /// </summary>
        public static DataRow GetUsersById(int consoleUserId)
        {
            return DBCache.db.ExecuteRowP("select ConsoleUser_Idn, UserName, Rights, ADRights, UserType from ConsoleUser where ConsoleUser_Idn = ?", consoleUserId);
        }
    }

    public static class LDConsoleUser
    {
        /// <summary>
        /// Whether the user holds the right: the local console user holds every right; another user holds those whose
        /// bits its Rights or ADRights have.
        /// </summary>
        public static bool CheckUserPermission(int consoleUserId, DALSALORPermissionSet permissionSet, int right, bool checkTeams)
        {
            if (consoleUserId == DBConsoleUser.CurrentUser.ID)
                return true;
            DataRow row = User.GetUsersById(consoleUserId);
            return row != null && ((RowHelper.GetInt(row, "Rights") | RowHelper.GetInt(row, "ADRights")) & right) == right;
        }

        public static DBConsoleUser[] GetUserTeamsDBConsole(int consoleUserId)
        {
            return DBConsoleUser.LoadTeams(consoleUserId).ToArray();
        }
    }
}
