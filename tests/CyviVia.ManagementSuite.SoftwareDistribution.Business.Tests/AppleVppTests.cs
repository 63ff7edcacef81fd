using System;
using System.Linq;
using System.Text;
using CyviVia.ManagementSuite.Data.VPPObjects;
using Xunit;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.Tests
{
    /// <summary>
    /// Apple volume-purchase tokens as the console's VPP dialog keeps them. The core's licence service that
    /// the code loads by reflection (MDM.VPPServices.dll, Apple's service) is not here: without it a token has no
    /// Apple user id and no assets are listed, as the code allows.
    /// </summary>
    public class AppleVppTests : CoreDatabase
    {
        [Fact]
        public void TokenIsAddedListedAndDeletedWithTheAppsOnlyItUses()
        {
            string token = Convert.ToBase64String(Encoding.UTF8.GetBytes("{\"token\":\"opaque\",\"expDate\":\"2030-01-01T00:00:00+0000\",\"orgName\":\"Example School\"}"));
            int school = AppleVPPUtility.SaveTokenInfo(new VppToken { Alias = "School", Token = token });
            int district = AppleVPPUtility.SaveTokenInfo(new VppToken { Alias = "District", Token = "e30=" });

            Assert.True(AppleVPPUtility.TokenAliasExists("School"));
            Assert.True(AppleVPPUtility.TokenExists(token));
            VppToken listed = AppleVPPUtility.GetTokens().First();
            Assert.Equal(("School", "2030-01-01T00:00:00+0000", "Example School", "opaque", 0), (listed.Alias, listed.ExpDate, listed.OrgName, listed.TokenOpaque, listed.uId));
            Assert.Empty(AppleVPPUtility.VPPAssetsFromVPPToken(token, AssetFilter.all));

            // The VPP cache: app 1 only the school's, app 2 both tokens'.
            Core.ExecuteNonQuery("insert into AppleAppStoreApps (AppleAppStoreApps_Idn) values (1), (2)");
            foreach (var asset in new[] { (school, 1), (school, 2), (district, 2) })
                Core.ExecuteInsert("AppleVppAssets", new[] { "VPPTokenID", "AppleAppStoreAppsId" }, asset.Item1, asset.Item2);

            AppleVPPUtility.DeleteToken(school);

            Assert.Equal(new[] { "District" }, AppleVPPUtility.GetTokens().Select(t => t.Alias));
            Assert.False(AppleVPPUtility.TokenExists(token));
            Assert.Equal(2, Core.ExecuteScalar("select group_concat(AppleAppStoreApps_Idn) from AppleAppStoreApps", 0));
            Assert.Equal(district, Core.ExecuteScalar("select VPPTokenID from AppleVppAssets", 0));
        }

        /// <summary>
        /// Listing all of a token's assets first asks the VPP cache service for a sync; with that service not running
        /// the listing still returns.
        /// </summary>
        [Fact]
        public void AllAssetsOfATokenAreListedWithNoCacheServiceRunning()
        {
            var listing = System.Threading.Tasks.Task.Run(() => AppleVPPUtility.GetAllAssetsFromToken("e30="));

            Assert.True(listing.Wait(TimeSpan.FromSeconds(30)));
            Assert.Null(listing.Result);
        }
    }
}
