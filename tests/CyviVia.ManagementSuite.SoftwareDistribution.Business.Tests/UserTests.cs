using System.Linq;
using CyviVia.ManagementSuite.Data;
using Xunit;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.Tests
{
    /// <summary>
    /// Console users and their rights, as the package and task dialogs check them and list owners.
    /// </summary>
    public class UserTests : CoreDatabase
    {
        [Fact]
        public void RightsComeFromTheUsersRowAndTheListLeavesOutBuiltInUsers()
        {
            int me = DBConsoleUser.CurrentUser.ID;
            int clerk = Core.ExecuteInsert("ConsoleUser", new[] { "UserName", "Rights" }, "CORE\\clerk", 0);

            Assert.True(new SmartUser(me).HasDistributionRight());
            Assert.True(new SmartUser(me).HasAdminRights());
            Assert.False(new SmartUser(clerk).HasDistributionRight());
            Assert.False(new User(clerk).HasAdminRights());

            string[] all = new User(me).GetUsers().Cast<UserInfo>().Select(u => u.UserName).ToArray();
            string[] named = new User(me).GetUsers(false).Cast<UserInfo>().Select(u => u.UserName).ToArray();
            Assert.Contains("CORE\\clerk", named);
            // The core's built-in users: the public one is listed only when asked, the template and service ones never.
            Assert.Contains("PUBLIC", all);
            Assert.DoesNotContain("PUBLIC", named);
            Assert.DoesNotContain("TEMPLATE", all);
            Assert.Equal(new[] { "CORE", "clerk" }, new User(me).GetUsers().Cast<UserInfo>().First(u => u.ConsoleUserIdn == clerk).Parts);
        }
    }
}
