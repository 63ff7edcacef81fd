using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchManagement.CSVImporter;
using CyviVia.ManagementSuite.PatchManagement.Vulnerabilities;
using CyviVia.ManagementSuite.WinConsole;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.PatchTool.Tests
{
    public class ImportTests : ConsoleTest
    {
        readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "patchtool-import-" + Guid.NewGuid().ToString("N"))).FullName;

        // The tool's Import CVE button reads a CSV, finds its CVE column, looks up the definitions
        // that name those CVEs and saves them as a new custom group.
        [Fact]
        public void ImportCVE_PutsTheDefinitionsNamingTheCsvsCvesIntoANewCustomGroup()
        {
            int first = AddDefinition("MS-1", VulnerabilityType.VULNERABILITY, Vulnerability.SeverityEnum.Critical, Vulnerability.Statuses.Enabled);
            int second = AddDefinition("MS-2", VulnerabilityType.VULNERABILITY, Vulnerability.SeverityEnum.High, Vulnerability.Statuses.Enabled);
            AddDefinition("MS-3", VulnerabilityType.VULNERABILITY, Vulnerability.SeverityEnum.Low, Vulnerability.Statuses.Enabled);
            Core.ExecuteNonQueryP("UPDATE Vulnerability SET CVE_ID = ? WHERE Vulnerability_Idn = ?", "CVE-2020-1111,CVE-2020-2222", first);
            Core.ExecuteNonQueryP("UPDATE Vulnerability SET CVE_ID = ? WHERE Vulnerability_Idn = ?", "CVE-2021-33333", second);
            Core.ExecuteNonQueryP("UPDATE Vulnerability SET CVE_ID = ? WHERE Title = ?", "CVE-2019-4444", "MS-3 title");
            string csv = Path.Combine(folder, "cves.csv");
            File.WriteAllLines(csv, new[] { "host,finding,note", "pc1,CVE-2020-1111,\"open, since May\"", "pc2,CVE-2021-33333,", "pc3,CVE-2020-1111,x", "pc4,CVE-2022-05555,y" });
            PatchForm tool = OpenPatchTool();

            AnswerFileDialog(csv);
            ToolItem(tool, "ImportCVE").PerformClick();
            CVEImportForm import = Application.OpenForms.OfType<CVEImportForm>().Single();
            RunUntil(() => import.Visible, "the CVE import form");
            // The import button answers the mouse (MouseClick), as a user clicks it.
            typeof(Control).GetMethod("OnMouseClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(Field<Button>(import, "buttonImport"), new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
            RunUntil(() => Application.OpenForms.OfType<CVEVulnerabilitiesForm>().Any(), "the definitions found");
            CVEVulnerabilitiesForm found = Application.OpenForms.OfType<CVEVulnerabilitiesForm>().Single();
            Field<TextBox>(found, "textBoxGroupName").Text = "From scanner";
            Field<Button>(found, "buttonSaveToGroup").PerformClick();

            int group = Core.ExecuteScalarP("SELECT CustomGroup_Idn FROM CustomGroup WHERE Name = ?", 0, new object[] { "From scanner" });
            Assert.Equal(new[] { first, second }, CustomVulnerabilityGroup.GetVulIdnsInGroup(group).OrderBy(i => i));
        }

        // In a CVE import, a CSV line that starts with an empty field, and a note quoted over two lines after the
        // CVE, keep every value in its own column.
        [Fact]
        public void ImportCVE_CsvValuesKeepTheirColumns_AfterAnEmptyFirstFieldAndANoteQuotedOverTwoLines()
        {
            System.Data.DataTable table = CyviVia.ManagementSuite.PatchManagement.CVEImporter.CSVtoCVEParser.ParseCSV(
                new[] { "host,finding,note", ",CVE-2020-1111,x", "pc2,CVE-2021-33333,\"open", "since May\",y" });
            Assert.Equal(new[] { "finding", "CVE-2020-1111", "CVE-2021-33333" }, table.Rows.Cast<System.Data.DataRow>().Select(row => Convert.ToString(row[1])));
        }

        // A definition the tool exports to an XML file comes back whole, rule included, when the tool imports
        // that file into a core that lost it.
        [Fact]
        public void ExportedDefinitions_ComeBackWithTheirRules_WhenTheFileIsImported()
        {
            int definition = AddDefinition("MY-7", VulnerabilityType.CUSTOM, Vulnerability.SeverityEnum.High, Vulnerability.Statuses.Enabled);
            Core.ExecuteInsert("Patch", new[] { "Vulnerability_Idn", "Name", "UniqueFilename", "URL", "State" }, definition, "Tool 7", "tool7.exe", "http://127.0.0.1/tool7.exe", (int)CyviVia.ManagementSuite.PatchBiz.Patch.States.ENABLED);
            string file = Path.Combine(folder, "definitions.xml");
            PatchForm tool = OpenPatchTool();
            Select(tool, PatchResources.GetString("VulnerabilityGroup.All"), PatchResources.GetString("VulnerabilityGroup.Enabled"));
            tool.ListView.Items[0].Selected = true;

            AnswerFileDialog(file);
            ToolItem(tool, "toolBarButtonExport2").PerformClick();
            Assert.True(File.Exists(file));
            Vulnerability.Find(definition).RemoveFromDB();
            AnswerFileDialog(file);
            ToolItem(tool, "toolBarButtonImport2").PerformClick();

            Vulnerability imported = Vulnerability.Find("MY-7", "INTL");
            Assert.Equal("MY-7 title", imported.Title);
            Assert.Equal("tool7.exe", Core.ExecuteScalarP<string>("SELECT UniqueFilename FROM Patch WHERE Vulnerability_Idn = ?", null, imported.ID));
        }

        // SCAP import is refused without its licence (no button); once the test grants it, the button opens the
        // SCAP content dialog.
        [Fact]
        public void ScapImport_OnlyOnceItsLicenceIsGranted()
        {
            PatchForm tool = OpenPatchTool();
            Assert.False(ToolItem(tool, "toolBarBtnSCAPImport").Visible);

            LicenseManager licences = new LicenseManager();
            licences.GrantForTest("FDCC");
            GlobalBiz.SetLicenseManager(licences);
            tool.EnableButtons();
            // No patch folder is set: the dialog says its scanner option is off.
            AnswerMessageBox(DialogResult.OK);
            ToolItem(tool, "toolBarBtnSCAPImport").PerformClick();
            Application.DoEvents();

            Assert.Single(Application.OpenForms.OfType<SCAPContentForm>());
            SCAPContentForm.Instance.Close();
        }

        public override void Dispose()
        {
            base.Dispose();
            Directory.Delete(folder, true);
        }
    }
}
