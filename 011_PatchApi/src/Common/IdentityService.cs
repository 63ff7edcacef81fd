using System;
using System.Linq;
using System.Security.Principal;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using CyviVia.ManagementSuite.UserManagement.Business;
using Quamenia.ManagementSuite.PatchApiInfrastructure;

namespace PatchApi.Common
{
    /// <summary>
    /// Requests are made as the console user (table ConsoleUser) whose name the token carries.
    /// </summary>
    public class IdentityService : IIdentityService
    {
        /// <summary>
        /// The console user named by an authenticated identity; null for an anonymous request or a name the core
        /// does not know.
        /// </summary>
        public AuthenticatedUser GetUser(IIdentity identity)
        {
            if (identity == null || !identity.IsAuthenticated || string.IsNullOrEmpty(identity.Name))
            {
                return null;
            }
            DBConsoleUser user = DBConsoleUser.LoadAll().FirstOrDefault(u => string.Equals(u.UserName, identity.Name, StringComparison.OrdinalIgnoreCase));
            return user == null ? null : new AuthenticatedUser { Idn = user.ID, Name = user.UserName };
        }

        /// <summary>
        /// Whether the user holds the right, a patch right (compliance): the console user's patch rights; no user holds
        /// none.
        /// </summary>
        public bool CheckRights(AuthenticatedUser user, DALSALORRights right)
        {
            return user != null && new User(user.Idn).HasPatchRights();
        }
    }
}
