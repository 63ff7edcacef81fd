/*
 * Checks MultipleDownloader against three servers on loopback: the shared fixture's download site,
 * an HttpListener that ignores ranges, and a raw TCP listener that records the Range headers it is
 * sent. Each test first asks for the resource's total size, then starts the download. It then
 * checks the joined file, the failure result or the ranges asked for.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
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
            // 100003 is not a multiple of 3, so the three parts cannot be equal; a fixed seed
            // keeps the bytes the same each run.
            var content = new byte[100003];
            new Random(7).NextBytes(content);
            File.WriteAllBytes(Path.Combine(core.Root, "site", "content.bin"), content);
            string folder = Directory.CreateDirectory(Path.Combine(core.Root, "ranged")).FullName;
            // Three parts; SavedFile names the joined file in the folder.
            var downloader = new MultipleDownloader(3, core.Site.Url + "content.bin", folder, new ProxySettings()) { SavedFile = "content.bin" };

            Assert.Equal(content.Length, downloader.GetResourceTotalSize(new ProxySettings()));
            bool successful;
            string saved = downloader.StartDownload(out successful);

            Assert.True(successful);
            Assert.Equal(Path.Combine(folder, "content.bin"), saved);
            Assert.Equal(content, File.ReadAllBytes(saved));
            // Only the joined file is left in the folder, no part files.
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
                // Each callback takes one request and re-arms the listener before answering, so
                // the other requests are accepted too.
                answer = request =>
                {
                    try
                    {
                        HttpListenerResponse response = listener.EndGetContext(request).Response;
                        listener.BeginGetContext(answer, null);
                        // The whole file is sent with status 200 whatever Range was asked for.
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

                // A part that gets the whole file instead of its range makes the download fail.
                Assert.False(successful);
            }
        }

        [Fact]
        public void A_file_of_more_than_2_GB_is_asked_for_in_ranges_that_cover_its_whole_length()
        {
            // 5 × 2^30 = 5368709120 bytes, beyond int.MaxValue, so sizes and range ends must be
            // held as long.
            const long length = 5L << 30;
            string folder = Directory.CreateDirectory(Path.Combine(core.Root, "large")).FullName;
            var ranges = new List<string>();
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                // Headers only: the file's length for the whole file, one byte for a range, whose header is kept.
                AsyncCallback answer = null;
                answer = accepted =>
                {
                    try
                    {
                        using (TcpClient client = listener.EndAcceptTcpClient(accepted))
                        {
                            listener.BeginAcceptTcpClient(answer, null);
                            var reader = new StreamReader(client.GetStream(), Encoding.ASCII);
                            string range = null;
                            // Reads request header lines up to the blank line and keeps the Range
                            // value.
                            for (string line = reader.ReadLine(); !string.IsNullOrEmpty(line); line = reader.ReadLine())
                                if (line.StartsWith("Range:", StringComparison.OrdinalIgnoreCase))
                                    range = line.Substring(6).Trim();
                            // Callbacks may run at once on pool threads, so the list is locked.
                            lock (ranges)
                                if (range != null)
                                    ranges.Add(range);
                            // A request without Range gets the full length; a range gets a
                            // one-byte 206 reply, enough to record its header.
                            byte[] reply = Encoding.ASCII.GetBytes(range == null ? "HTTP/1.1 200 OK\r\nContent-Length: " + length + "\r\nConnection: close\r\n\r\n"
                                : "HTTP/1.1 206 Partial Content\r\nContent-Length: 1\r\nConnection: close\r\n\r\nx");
                            client.GetStream().Write(reply, 0, reply.Length);
                        }
                    }
                    catch (Exception) { }
                };
                listener.BeginAcceptTcpClient(answer, null);
                string url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/large.bin";
                // Built without a part count; two ranges are expected below.
                var downloader = new MultipleDownloader(url, folder, new ProxySettings()) { SavedFile = "large.bin" };

                Assert.Equal(length, downloader.GetResourceTotalSize(new ProxySettings()));
                bool successful;
                // The outcome is not asserted; only the ranges asked for are.
                downloader.StartDownload(out successful);

                // Sorted because parts may be requested in any order.
                ranges.Sort();
                // Half of 5368709120 is 2684354560; the two ranges meet there and reach 5368709120
                // between them.
                Assert.Equal(new[] { "bytes=0-2684354560", "bytes=2684354561-5368709120" }, ranges);
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
