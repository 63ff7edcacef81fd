using System;
using System.IO;
using System.Net;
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
            Assert.Equal(new[] { saved }, Directory.GetFiles(folder));
        }

        [Fact]
        public void A_server_that_answers_every_range_with_the_whole_file_fails_the_download()
        {
            var content = new byte[10001];
            new Random(8).NextBytes(content);
            string folder = Directory.CreateDirectory(Path.Combine(core.Root, "whole")).FullName;
            string site = "http://127.0.0.1:" + Core.FreePort() + "/";
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(site);
                listener.Start();
                AsyncCallback answer = null;
                answer = request =>
                {
                    try
                    {
                        HttpListenerResponse response = listener.EndGetContext(request).Response;
                        listener.BeginGetContext(answer, null);
                        response.ContentLength64 = content.Length;
                        response.OutputStream.Write(content, 0, content.Length);
                        response.Close();
                    }
                    catch (Exception) { }
                };
                listener.BeginGetContext(answer, null);
                var downloader = new MultipleDownloader(site + "whole.bin", folder, new ProxySettings()) { SavedFile = "whole.bin" };

                Assert.Equal(content.Length, downloader.GetResourceTotalSize(new ProxySettings()));
                bool successful;
                downloader.StartDownload(out successful);

                Assert.False(successful);
            }
        }
    }
}
