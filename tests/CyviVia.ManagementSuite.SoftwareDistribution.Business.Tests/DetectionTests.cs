/*
 * Checks PackageDetection on a fresh core database per test, set up by CoreDatabase. Rules made by
 * its static Get...Check methods are stored with Set, read back by a new instance with Get, and
 * turned into text by GetString and into an XML vulnerability definition by
 * BuildVulnerabilityDefinition. The last test checks that the rule methods and GetString refuse an
 * overlong or incomplete rule.
 */
using System;
using System.Collections;
using Xunit;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.Tests
{
    /// <summary>
    /// A package's detection rules, shown as text in the package's properties and turned into the
    /// vulnerability definition that detects the package on a device.
    /// </summary>
    public class DetectionTests : CoreDatabase
    {
        [Fact]
        public void RulesBecomeTextAndADefinition()
        {
            // Set is called on this instance, but Get below uses a new one made with the same 7,
            // so the rules must come back from storage and not from this object.
            PackageDetection detection = new PackageDetection(7);
            detection.Set(new[]
            {
                PackageDetection.GetFileVersionCheck(@"%ProgramFiles%\Npp\npp.exe", "8.6.0.0", true),
                PackageDetection.GetRegistryDataEqualsCheck(@"Software\Npp", "Version", "8.6"),
                PackageDetection.GetFileSizeAndChecksumCheck(@"C:\npp\readme.txt", "1200", "", false),
            });

            Hashtable[] rules = new PackageDetection(7).Get();
            Assert.Equal(3, rules.Length);
            // The true third argument adds "(searched recursively)"; the third rule passes false,
            // and its text has no such suffix.
            Assert.Equal(@"File %ProgramFiles%\Npp\npp.exe has version 8.6.0.0 or later (searched recursively)", PackageDetection.GetString(rules[0]));
            Assert.Equal(@"Registry key Software\Npp value Version equals 8.6", PackageDetection.GetString(rules[1]));
            // With an empty checksum, only the size is in the text.
            Assert.Equal(@"File C:\npp\readme.txt has size 1200 bytes", PackageDetection.GetString(rules[2]));

            string definition = detection.BuildVulnerabilityDefinition("Npp 8.6", "");
            Assert.StartsWith("<Vulnerability Lang=\"INTL\" Vul_ID=\"Npp 8.6\" >", definition);
            Assert.Contains("<Files><File><Path>%ProgramFiles%\\Npp\\npp.exe</Path>", definition);
            // Rules keep the key without its hive; the definition looks in HKLM.
            Assert.Contains("<RegKeys><Key><Key>HKLM\\Software\\Npp</Key><Name>Version</Name><Value>8.6</Value>", definition);
        }

        [Fact]
        public void AFileDateRuleKeepsItsAfternoonHour()
        {
            PackageDetection detection = new PackageDetection(7);
            detection.Set(new[] { PackageDetection.GetFileDateCheck(@"C:\npp\npp.exe", new DateTime(2024, 3, 1, 15, 30, 0), false) });

            // The expected hour is 15, so a time written on a 12-hour clock (03) would fail the
            // check.
            Assert.Contains("<FileDate>2024-03-01T15:30:00.0000000", detection.BuildVulnerabilityDefinition("Npp 8.6", ""));
        }

        /// <summary>
        /// A package, path or registry key named with an ampersand gives a definition that reads as XML with the names as
        /// they are.
        /// </summary>
        [Fact]
        public void RulesNamedWithAnAmpersandMakeAWellFormedDefinition()
        {
            PackageDetection detection = new PackageDetection(7);
            detection.Set(new[]
            {
                PackageDetection.GetFileExistsCheck(@"%ProgramFiles%\R&D Tools\tool.exe", false),
                PackageDetection.GetRegistryValueExistsCheck(@"Software\R&D Tools", "Install & Run"),
            });

            System.Xml.XmlDocument definition = new System.Xml.XmlDocument();
            // LoadXml throws on a bare ampersand, so loading is itself the check that the names
            // were escaped; GetAttribute and InnerText unescape them, giving the names back as
            // written.
            definition.LoadXml(detection.BuildVulnerabilityDefinition("R&D Tools 2.0", ""));

            Assert.Equal("R&D Tools 2.0", definition.DocumentElement.GetAttribute("Vul_ID"));
            Assert.Equal(@"%ProgramFiles%\R&D Tools\tool.exe", definition.SelectSingleNode("//Files/File/Path").InnerText);
            Assert.Equal(new[] { @"HKLM\Software\R&D Tools", "Install & Run" }, new[] { definition.SelectSingleNode("//RegKeys/Key/Key").InnerText, definition.SelectSingleNode("//RegKeys/Key/Name").InnerText });
        }

        [Fact]
        public void OverlongOrMalformedRulesAreRefused()
        {
            // One character over MaxFieldLength.
            Assert.ThrowsAny<Exception>(() => PackageDetection.GetFileExistsCheck(new string('a', PackageDetection.MaxFieldLength + 1), false));
            // Size and checksum both empty leave nothing to check.
            Assert.ThrowsAny<Exception>(() => PackageDetection.GetFileSizeAndChecksumCheck(@"C:\a.txt", "", "", false));
            // An empty Hashtable holds none of a rule's fields.
            Assert.ThrowsAny<Exception>(() => PackageDetection.GetString(new Hashtable()));
        }
    }
}
