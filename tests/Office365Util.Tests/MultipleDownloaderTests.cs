/*
 * Checks that splitting one download over three ranged requests and joining the parts yields the
 * served file byte for byte.
 */
using System;
using System.IO;
using Xunit;

namespace Office365Util.Tests
{
    [Collection("Core")]
    public class MultipleDownloaderTests
    {
        readonly Core core;

        public MultipleDownloaderTests(Core core)
        {
            this.core = core;
        }

        [Fact]
        public void A_ranged_download_in_three_parts_puts_the_file_together_in_the_save_folder()
        {
            // 100003 is 3 × 33334 + 1, so the three parts cannot all be the same length, and the
            // fixed seed makes the content identical on every run.
            var content = new byte[100003];
            new Random(7).NextBytes(content);
            File.WriteAllBytes(Path.Combine(core.Root, "site", "content.bin"), content);
            string folder = Directory.CreateDirectory(Path.Combine(core.Root, "ranged")).FullName;
            var downloader = new MultipleDownloader(3, core.Site.Url + "content.bin", folder, new ProxySettings()) { SavedFile = "content.bin" };

            Assert.Equal(content.Length, downloader.GetResourceTotalSize(new ProxySettings()));
            bool successful;
            string saved = downloader.StartDownload(out successful);

            Assert.True(successful);
            Assert.Equal(Path.Combine(folder, "content.bin"), saved);
            Assert.Equal(content, File.ReadAllBytes(saved));
            // Only the joined file may remain in the folder, so no part files are left behind.
            Assert.Equal(new[] { saved }, Directory.GetFiles(folder));
        }
    }
}
