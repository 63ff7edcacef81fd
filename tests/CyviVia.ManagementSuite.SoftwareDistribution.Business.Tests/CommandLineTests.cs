/*
 * Tests for the msiexec command-line helpers and the MSIX command-line check. The matchers find,
 * replace and remove one family of switches at a time: display, log, restart, UI level and
 * install/uninstall. The parser splits a command line into switches and properties. Each test
 * asserts exact output strings, so any change to spacing, order or quoting in the helpers shows up
 * here.
 */
using System.Linq;
using Xunit;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.Tests
{
    /// <summary>
    /// The msiexec command-line helpers, as the patch console's install options dialog and the package's
    /// validation use them.
    /// </summary>
    public class CommandLineTests
    {
        [Fact]
        public void InstallOptionsDialogSwapsTheDisplayAndLogSwitches()
        {
            string cmd = "/i app.msi /qb ALLUSERS=1 /l*v \"c:\\logs\\app.log\"";

            Assert.True(MSIOptionsHelper.InstallUninstallMatcher.IsMatch(cmd));
            Assert.False(MSIOptionsHelper.UninstallMatcher.IsMatch(cmd));
            // The replaced switch is taken out of its place and the new one goes at the end, as
            // the expected string below shows: /qb leaves the middle and /qn follows ALLUSERS=1.
            cmd = MSIOptionsHelper.DisplayMatcher.ReplaceOptions(cmd, "/qn");
            // The old log switch goes together with its quoted path, leaving no stray path text
            // behind.
            cmd = MSIOptionsHelper.LogMatcher.ReplaceOptions(cmd, "/log \"d:\\new.log\"");

            Assert.Equal("/i app.msi ALLUSERS=1 /qn /log \"d:\\new.log\"", cmd);
            // Removing the last switch leaves no trailing space.
            Assert.Equal("/i app.msi ALLUSERS=1 /qn", MSIOptionsHelper.LogMatcher.RemoveMatchedOptions(cmd));
        }

        /// <summary>
        /// One matcher used again after a removal still finds and replaces its own switches.
        /// </summary>
        [Fact]
        public void MatcherKeepsItsSwitchesAfterARemoval()
        {
            MSIOptionsHelper.MSIOptionsMatcher display = MSIOptionsHelper.DisplayMatcher;

            Assert.Equal("/i app.msi ALLUSERS=1", display.RemoveMatchedOptions("/i app.msi /qb ALLUSERS=1"));
            Assert.Equal("/i app.msi /qn", display.ReplaceOptions("/i app.msi /passive", "/qn"));
            Assert.True(display.IsMatch("/quiet"));
        }

        [Fact]
        public void SwitchesMatchOnlyStandingAlone()
        {
            // A slash inside a property value is not a switch; case and a dash prefix still match.
            Assert.False(MSIOptionsHelper.DisplayMatcher.IsMatch("INSTALLDIR=c:\\x/quiet"));
            Assert.True(MSIOptionsHelper.DisplayMatcher.IsMatch("-QUIET"));
            Assert.False(MSIOptionsHelper.UILevelMatcher.IsMatch(""));
            // Null in gives null out here, while ReplaceOptions on null yields just the new
            // switch.
            Assert.Null(MSIOptionsHelper.RestartMatcher.GetMatchedOptions(null));
            // Two switches of one family side by side are both found, as the package's conflict check needs.
            Assert.Equal(new[] { "/norestart", "/forcerestart" }, MSIOptionsHelper.RestartMatcher.GetMatchedOptions("/norestart /forcerestart").ToArray());
            Assert.Equal(new[] { "/qn", "/qb" }, MSIOptionsHelper.DisplayMatcher.GetMatchedOptions("/qn /qb").ToArray());
            Assert.Equal("/qn", MSIOptionsHelper.DisplayMatcher.ReplaceOptions(null, "/qn"));
        }

        [Fact]
        public void SuppressedRebootNeedsNoRestart()
        {
            // REBOOT=ReallySuppress alone fails the check; adding /norestart, or having no REBOOT
            // property, passes.
            Assert.False(MSIOptionsHelper.CheckRestartOptions("/qn REBOOT=ReallySuppress"));
            Assert.True(MSIOptionsHelper.CheckRestartOptions("/qn REBOOT=ReallySuppress /norestart"));
            Assert.True(MSIOptionsHelper.CheckRestartOptions("/qn"));
        }

        [Fact]
        public void ParserSplitsSwitchesAndProperties()
        {
            MSICommandLineParser parser = MSICommandLineParser.Instance("/qn /l*v c:\\a.log TARGETDIR=\"c:\\Program Files\\A\" ALLUSERS=1");

            // The log switch keeps its path in the same option, the quoted property value keeps
            // its quotes and spaces, and the leading slash is dropped.
            Assert.Equal(new[] { "qn", "l*v c:\\a.log", "TARGETDIR=\"c:\\Program Files\\A\"", "ALLUSERS=1" }, parser.Options.Select(o => o.Option).ToArray());
            Assert.True(parser.Options[1].IsLogFileOption);
            Assert.Equal("c:\\a.log", parser.Options[1].LogFile);
            Assert.Equal("/qn", parser.Options[0].OptionWithSlash);
            Assert.True(parser.Options[3].IsProperty);
            // A property has no dashed form and gives an empty string, not null.
            Assert.Equal(string.Empty, parser.Options[3].OptionWithDash);
        }

        [Fact]
        public void ParserReadsEachOptionOnceWhateverTheSpacing()
        {
            // Runs of spaces make no empty options, and a property with an empty value is still
            // one option.
            Assert.Equal(new[] { "qn", "ALLUSERS=1", "REBOOT=" }, MSICommandLineParser.Instance("/qn    ALLUSERS=1 REBOOT=").Options.Select(o => o.Option).ToArray());
        }

        [Fact]
        public void ParserWithoutPropertiesSplitsOnEverySlashAndDash()
        {
            MSICommandLineParser parser = MSICommandLineParser.Instance("/quiet -norestart");

            Assert.Equal(new[] { "quiet", "norestart" }, parser.Options.Select(o => o.Option).ToArray());
            // An empty command line parses to no options.
            Assert.Empty(MSICommandLineParser.Instance("").Options);
        }

        [Fact]
        public void MsixCommandLineTakesKnownSwitchesWithTheirValues()
        {
            // A switch with a value, a switch without one and a quoted value all pass, and so does
            // an empty line.
            Assert.True(new MSIXCommandLineHelper("-Path c:\\apps\\a.msix -forceapplicationshutdown -Regions \"US\"").ValidateCommandLine());
            Assert.True(new MSIXCommandLineHelper("").ValidateCommandLine());
        }

        [Fact]
        public void MsixCommandLineRefusesUnknownSwitchesAndMissingValues()
        {
            Assert.False(new MSIXCommandLineHelper("-Path c:\\a.msix -Bogus").ValidateCommandLine());
            // -Path as the last word, with no value after it, makes the line invalid.
            Assert.False(new MSIXCommandLineHelper("-Register -Path").ValidateCommandLine());
        }
    }
}
