/*
 * Inserts two files, each run on a different device, and two trust-list entries for notepad.exe.
 * It then checks that ExecutedFile.GetFiles for PC1 returns only notepad.exe, with the number of
 * lists that trust it and the number of devices that ran it.
 */
using System.Linq;
using Xunit;

namespace CyviVia.ManagementSuite.PatchBiz.Tests
{
    /// <summary>The files a device has run, as the trusted file list's executed-files view shows them.</summary>
    public class ExecutedFileTests : CoreDatabase
    {
        [Fact]
        public void A_device_lists_only_the_files_it_ran_with_how_many_lists_trust_each()
        {
            int pc = AddComputer("PC1");
            int other = AddComputer("PC2");
            int notepad = Core.ExecuteInsert("FileInfo", new[] { "FileName", "MD5" }, "notepad.exe", "bm90ZXBhZA==");
            int tool = Core.ExecuteInsert("FileInfo", new[] { "FileName", "MD5" }, "tool.exe", "dG9vbA==");
            Core.ExecuteInsert("FileInfoInstance", new[] { "FileInfo_Idn", "Computer_Idn", "Path" }, notepad, pc, @"C:\Windows");
            // tool.exe runs only on PC2, so Single would fail if it leaked into PC1's list.
            Core.ExecuteInsert("FileInfoInstance", new[] { "FileInfo_Idn", "Computer_Idn", "Path" }, tool, other, @"C:\Tools");
            // Two TrustedFile rows under different AgentBehavior_Idn values give NumTrustLists of
            // 2. NumComputers is 1 because only PC1 has an instance of the file.
            Core.ExecuteInsert("TrustedFile", new[] { "AgentBehavior_Idn", "FileInfo_Idn", "Rights" }, 7, notepad, 1);
            Core.ExecuteInsert("TrustedFile", new[] { "AgentBehavior_Idn", "FileInfo_Idn", "Rights" }, 8, notepad, 1);

            AgentBehaviors.TrustedFile file = ExecutedFile.GetFiles(pc).Single();

            Assert.Equal("notepad.exe", file.Details.Name);
            Assert.Equal(notepad, file.FileInfoID);
            Assert.Equal(2, file.NumTrustLists);
            Assert.Equal(1, file.NumComputers);
        }
    }
}
