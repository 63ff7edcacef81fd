/*
 * Tests the shared Config singleton and the content-file generator against the files of the Core
 * fixture. Both tests change shared state (the config file and the process's current directory).
 * They restore it in finally blocks, so other tests of the Core collection see it unchanged.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Office365Util.Tests
{
    /// <summary>
    /// Classes in the Core collection share one Core instance and do not run in parallel, which
    /// these edits to shared files rely on.
    /// </summary>
    [Collection("Core")]
    public class ConfigTests
    {
        readonly Core core;

        public ConfigTests(Core core)
        {
            this.core = core;
        }

        [Fact]
        public void A_reload_reports_a_new_configuration_only_when_the_file_changed()
        {
            Assert.Equal("Office 365 (2016)", Config.Instance.DeployToolList[1].ToString());
            // With no edit yet, a reload finds the file unchanged and reports false.
            Assert.False(Config.ReloadDownloadedConfig());
            string original = File.ReadAllText(core.ConfigFile);
            try
            {
                // Adds one language before the closing langs tag; the reload must then report true
                // and expose the language with its lcid.
                File.WriteAllText(core.ConfigFile, original.Replace("</langs>", "<lang id=\"sv-se\" lcid=\"1053\">Swedish</lang></langs>"));
                Assert.True(Config.ReloadDownloadedConfig());
                Assert.Equal("1053", Config.Instance.LanguageList.Single(l => l.Id == "sv-se").lcid);
            }
            finally
            {
                File.WriteAllText(core.ConfigFile, original);
                // Restoring and reloading makes the singleton match the file again for later
                // tests.
                Config.ReloadDownloadedConfig();
            }
        }

        [Fact]
        public void The_content_of_a_2016_channel_names_its_product_and_keeps_only_its_platforms()
        {
            // The templates are read from, and the content written to, the working folder.
            string folder = Directory.CreateDirectory(Path.Combine(core.Root, "content", "templates")).Parent.FullName;
            File.Copy(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "templates", "TEMPLATE_2016.xml"), Path.Combine(folder, "templates", "TEMPLATE_2016.xml"));
            ContentFile content = ContentFile.GetContentFile(true);
            content.Channel = "Deferred";
            content.Edition = "x64";
            content.Version = "16.0.1";
            string working = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(folder);
            string created;
            try
            {
                created = content.Create();
            }
            finally
            {
                Directory.SetCurrentDirectory(working);
            }

            // The name combines the upper-cased channel, the version and the edition: Deferred,
            // 16.0.1 and x64 give V_INTL_MSO365_DEFERRED_16.0.1_x64.xml.
            Assert.Equal("V_INTL_MSO365_DEFERRED_16.0.1_x64.xml", created);
            XElement definition = XDocument.Load(Path.Combine(folder, "contents", created)).Root;
            Assert.Equal("MSO365_DEFERRED_16.0.1_x64", definition.Attribute("Vul_ID").Value);
            XElement patch = definition.Element("Patches").Element("Patch");
            Assert.Equal("*MSO365_DEFERRED_16.0.1_x64", patch.Attribute("UniqueFilename").Value);
            Assert.Equal(new[] { "OFFICE365_O2016_X64_DEFERRED" }, patch.Element("Products").Elements("ID").Select(i => i.Value));
            Assert.Equal(new[] { "win10-x64", "win11-x64" }, patch.Element("Platforms").Elements("ID").Select(i => i.Value));
            Assert.Equal("Office - Office365 - Deferred-x64 Version", patch.Element("CustVars").Element("CV").Element("DisplayName").Value);
        }
    }
}
