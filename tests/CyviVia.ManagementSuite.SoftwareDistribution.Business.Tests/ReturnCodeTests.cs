/*
 * Tests return-code templates in the business layer against the database that CoreDatabase
 * provides. One test creates an MSI template through the factory with a single code and a range of
 * codes, then reloads it by name and checks its mappings, default action and range membership. The
 * other test exports a template to a temporary XML file through the serializer, imports that file,
 * maps it into a template and checks which codes survive the import.
 */
using System;
using System.IO;
using System.Linq;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.SoftwareDistribution.Business.ImportExport;
using Xunit;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.Tests
{
    /// <summary>
    /// Return-code templates, their mappings and their XML files, as the console's template manager uses them.
    /// </summary>
    public class ReturnCodeTests : CoreDatabase
    {
        [Fact]
        public void TemplateKeepsItsSingleAndRangeMappings()
        {
            IReturnCodeTemplate created = ReturnCodeTemplateFactory.CreateNewMSIReturnCodeTemplate("MSI installs", "msiexec codes", false, "Unknown code");
            Assert.True(created.AddMapping("0", "Installed", true));
            // The range overload takes low and high as separate strings, and the reloaded mapping
            // joins them as "1600:1610".
            Assert.True(created.AddMapping("1600", "1610", "Install failed", false));

            ReturnCodeTemplateItem loaded = ReturnCodeTemplateItem.GetInstance("MSI installs");

            Assert.Equal(TYPES.MSI, loaded.Type);
            // The third field is the status each flag becomes: true maps to NOTPENDING and false
            // maps to ERROR.
            Assert.Equal(new[] { "0 Installed " + (int)MACSTATUS.NOTPENDING, "1600:1610 Install failed " + (int)MACSTATUS.ERROR },
                loaded.ReturnCodeMappings.Select(m => m.ReturnCode + " " + m.Description + " " + m.MapToCode).OrderBy(s => s).ToArray());
            // Not defaulting to success, a code the template does not list fails.
            Assert.Equal(MACSTATUS.FAILED, loaded.DefaultAction);
            Assert.True(loaded.IsReturnCodeInMappingRange("1600:1610", 1605));
            // 1605 lies within 1600..1610, while 1611 is one past the upper bound.
            Assert.False(loaded.IsReturnCodeInMappingRange("1600:1610", 1611));
        }

        [Fact]
        public void TemplateFileImportsWithoutOverlappingCodes()
        {
            // GetTempFileName creates an empty file, which the export then overwrites.
            string file = Path.GetTempFileName();
            try
            {
                ReturnCodeImportExport export = ReturnCodeImportExport.GetInstance();
                export.FileName = file;
                export.RCTSerializer.Name = "Setup codes";
                export.RCTSerializer.Description = "From another core";
                export.RCTSerializer.Type = SharedResources.FilterTypeMSI;
                // A single code goes in the first argument and a range in the second, with the
                // other argument left empty.
                export.RCTSerializer.AddReturnCode(ReturnCodeSerializer.GetInstance("0", "", "Done", ((int)MACSTATUS.NOTPENDING).ToString()));
                // The range is written high value first.
                export.RCTSerializer.AddReturnCode(ReturnCodeSerializer.GetInstance("", "20:10", "Failed", ((int)MACSTATUS.ERROR).ToString()));
                export.RCTSerializer.AddReturnCode(ReturnCodeSerializer.GetInstance("15", "", "Inside the range", ((int)MACSTATUS.ERROR).ToString()));
                export.RCTSerializer.AddReturnCode(ReturnCodeSerializer.GetInstance("0", "", "Twice", ((int)MACSTATUS.ERROR).ToString()));
                export.Export();

                ReturnCodeImportExport import = ReturnCodeImportExport.GetInstance();
                import.FileName = file;
                import.Import();
                ReturnCodeTemplateItem template = import.MapImportedTemplate();

                Assert.Equal("Setup codes", template.Name);
                Assert.Equal(TYPES.MSI, template.Type);
                // The range is stored low to high; a code inside it and a repeated code are left out.
                Assert.Equal(new[] { "0 Done", "10:20 Failed" }, template.ReturnCodeMappings.Select(m => m.ReturnCode + " " + m.Description).ToArray());
            }
            finally
            {
                // The delete sits in finally so the temporary file is removed even when an
                // assertion fails.
                File.Delete(file);
            }
        }
    }
}
