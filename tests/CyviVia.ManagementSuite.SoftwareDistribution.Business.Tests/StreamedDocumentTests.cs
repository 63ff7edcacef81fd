using System;
using System.IO;
using System.Linq;
using Xunit;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.Tests
{
    /// <summary>
    /// The streamed documents tasks have delivered, and the selection of them a removal task keeps on the
    /// core's share.
    /// </summary>
    public class StreamedDocumentTests : CoreDatabase
    {
        [Fact]
        public void DeliveredDocumentsAreListedAndTheSelectionKeptForTheTask()
        {
            foreach (object[] row in new[] { new object[] { 7, "Handbook", "Streamed Document" }, new object[] { 7, "Handbook", "Streamed Document" },
                new object[] { 8, "Price list", "Streamed Document" }, new object[] { 9, "Notepad++ 8.6", "Executable" } })
                Core.ExecuteInsert("TaskHistory", new[] { "PackageID", "PkgName", "PackageType" }, row);
            // The core's share is reached by its UNC name; here a folder of the test's own holds what is written there.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "swd-share-" + Guid.NewGuid().ToString("N"))).FullName;
            string current = Environment.CurrentDirectory;
            Environment.CurrentDirectory = folder;
            try
            {
                StreamedDocumentHistory history = StreamedDocumentHistory.Instance();
                Assert.Equal(new[] { "Handbook", "Price list" }, history.DataSource.Select(d => d.Name).OrderBy(n => n));
                history.DataSource.Single(d => d.Id == 8).Selected = true;

                Assert.Equal("StreamedDocs_12.xml", history.ExportStreamedDocumentHistory(history.DataSource.Where(d => d.Selected).ToList(), 12));

                StreamedDocumentSummary kept = Assert.Single(StreamedDocumentHistory.Instance().ImportStreamedDocumentHistory(12));
                Assert.Equal("Price list", kept.Name);
                Assert.Empty(StreamedDocumentHistory.Instance().ImportStreamedDocumentHistory(13));
            }
            finally
            {
                Environment.CurrentDirectory = current;
                Directory.Delete(folder, true);
            }
        }
    }
}
