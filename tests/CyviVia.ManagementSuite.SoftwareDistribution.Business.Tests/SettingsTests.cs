/*
 * Runs three independent checks on the test database: user name/value settings saved and reloaded,
 * a folder's path built from its parent folders, and time-zone text shifted by whole hours.
 */
using Xunit;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.Tests
{
    /// <summary>
    /// Package folders, the console user's name/value settings and the core's time zone, as the
    /// console's package tree, option dialogs and task targeting use them.
    /// </summary>
    public class SettingsTests : CoreDatabase
    {
        [Fact]
        public void UserSettingsAreKeptAcrossLoads()
        {
            NameValueSettings saved = new NameValueSettings();
            saved.AddSetting("ShowAllPackages", true);
            saved.AddSetting("LastFolder", "Office");
            saved.AddSetting("PageSize", 50);
            // Save stores all three settings, and a new instance's Load must read them back as a
            // bool, a string and an int.
            saved.Save();

            NameValueSettings loaded = new NameValueSettings();
            loaded.Load();

            Assert.True(loaded.FindSettingBool("ShowAllPackages"));
            Assert.Equal("Office", loaded.FindSetting("LastFolder"));
            Assert.Equal(50, loaded.FindSettingInt("PageSize"));
            loaded.RemoveSetting("LastFolder");
            // A removed name reads back as null or empty; the ?? operator folds both into one
            // check.
            Assert.Equal("", loaded.FindSetting("LastFolder") ?? "");
        }

        [Fact]
        public void FolderPathNamesEachParent()
        {
            int office = CustomGroup.AddCustomGroupData(Core.ConnectionString, "Office", 0, 1, 0);
            // The last argument is the parent folder's id; Office passes 0 and sits at the top
            // level.
            int word = CustomGroup.AddCustomGroupData(Core.ConnectionString, "Word", 0, 1, office);

            Assert.Equal("Office\u0005Word", CustomGroup.GetGroupHierarchy(Core.ConnectionString, 1, word));
        }

        [Fact]
        public void TimeZoneShiftsByWholeHours()
        {
            // The hour moves by the offset and the leading zero is dropped: GMT-07:00 shifted by
            // +1 gives GMT-6:00, and GMT+05:30 gives GMT+6:30. Bare GMT counts as zero, so
            // shifting it by -1 gives GMT-1:00, and a zero shift returns it unchanged.
            Assert.Equal("GMT-6:00", CoreApi.GetAdjustedTimeZone("GMT-07:00", 1));
            Assert.Equal("GMT+6:30", CoreApi.GetAdjustedTimeZone("GMT+05:30", 1));
            Assert.Equal("GMT-1:00", CoreApi.GetAdjustedTimeZone("GMT", -1));
            Assert.Equal("GMT", CoreApi.GetAdjustedTimeZone("GMT", 0));
        }
    }
}
