using System.Security.Principal;
using CyviVia.ManagementSuite.UserManagement.Business;
using Quamenia.ManagementSuite.PatchApiInfrastructure;

namespace PatchApi.Common
{
    /// <summary>
    /// The console user a request is made as, and that user's rights.
    /// </summary>
    public interface IIdentityService
    {
        AuthenticatedUser GetUser(IIdentity identity);

        bool CheckRights(AuthenticatedUser user, DALSALORRights right);
    }
}
