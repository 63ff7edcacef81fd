/*
 * Builds a zip holding one SCAP 1.2 source data stream with a prefixed root element and one XCCDF
 * rule, then opens it with SCAPDataSourcePkgV2 and checks that it is valid and names that file as
 * its XCCDF source. The temp folder and the package's unzip folder are removed in finally.
 */
using System;
using System.IO;
using System.IO.Compression;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.Tests
{
    public class ScapPackageTests
    {
        // A standard SCAP 1.2 source data stream, whose root element carries the usual "ds:" prefix, is the package's
        // content: the package is valid and its rule is counted.
        [Fact]
        public void ScapPackage_WithAPrefixedDataStream_IsValid()
        {
            string folder = Path.Combine(Path.GetTempPath(), "scap-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "content"));
            File.WriteAllText(Path.Combine(folder, "content", "stig-ds.xml"),
                "<ds:data-stream-collection xmlns:ds=\"http://scap.nist.gov/schema/scap/source/1.2\"><ds:component>"
                + "<xccdf:Benchmark xmlns:xccdf=\"http://checklists.nist.gov/xccdf/1.2\"><xccdf:Rule id=\"r1\"/></xccdf:Benchmark>"
                + "</ds:component></ds:data-stream-collection>");
            string zip = Path.Combine(folder, "stig" + Guid.NewGuid().ToString("N") + ".zip");
            // The zip is made from the content folder, so stig-ds.xml sits at the archive's root,
            // while the zip itself is written beside that folder and not inside it.
            ZipFile.CreateFromDirectory(Path.Combine(folder, "content"), zip);
            SCAPDataSourcePkgV2 package = new SCAPDataSourcePkgV2(zip);
            string message;
            try
            {
                Assert.True(package.IsValid(out message));
                // The expected name is the bare file name, without a folder, which matches the
                // file being at the archive's root.
                Assert.Equal("stig-ds.xml", package.SourceXCCDFFile);
            }
            finally
            {
                package.DeleteUnzipFolder();
                // Deleting recursively removes the content folder and the zip together.
                Directory.Delete(folder, true);
            }
        }
    }
}
