/*
 * Builds a throwaway copy of the web console site for the UI tests and serves it over HTTP on the
 * loopback address. The constructor walks up from the test output folder to the folder holding
 * Security.slnx. It copies the site tree without its bin folders, puts the freshly built
 * assemblies into a new bin, narrows the configured rights to Reports, and writes version values
 * into a registry kept under the temp folder. Only then does it start the server. Tests in the
 * "site" collection share one instance, so the client's cookies carry over between their requests.
 * Dispose stops the server, then the client, then removes the temp tree.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using AspNetHost;
using Microsoft.Win32;
using Xunit;

namespace CyviVia.WebConsole.Framework.UI.Tests
{
	/// <summary>
	/// A copy of the part's site in a temp folder, served by the ASP.NET host stand-in on 127.0.0.1. The signed-in
	/// user holds the right "Reports" only; the Mono registry lives in the temp folder, with the suite's version. Requests come from a Chrome on Linux.
	/// </summary>
	public sealed class WebConsoleSite : IDisposable
	{
		/// <summary>
		/// Each instance gets its own GUID-named folder under the system temp path, so parallel or
		/// leftover runs never share files; Dispose deletes this folder as a whole.
		/// </summary>
		private readonly string root = Path.Combine(Path.GetTempPath(), "webconsole-" + Guid.NewGuid().ToString("N"));
		private readonly AspNetServer server;
		private readonly HttpClient client;

		public string Folder { get; private set; }

		public WebConsoleSite()
		{
			Folder = Path.Combine(root, "site");
			string source = AppDomain.CurrentDomain.BaseDirectory;
			// Climbs one directory per pass; if no ancestor holds Security.slnx, GetDirectoryName
			// eventually yields null and the next Path.Combine throws, so construction fails.
			while (!File.Exists(Path.Combine(source, "Security.slnx")))
			{
				source = Path.GetDirectoryName(source.TrimEnd(Path.DirectorySeparatorChar));
			}
			// Copy skips every subfolder named bin, so the bin created next holds only the three
			// assemblies taken from the test output folder.
			Copy(Path.Combine(source, "008_CyviViaWebConsoleFrameworkUI", "site"), Folder);
			Directory.CreateDirectory(Path.Combine(Folder, "bin"));
			foreach (string dll in new[] { "CyviVia.WebConsole.Framework.UI.dll", "CyviVia.WebConsole.Framework.Business.dll", "CyviVia.WebConsole.dll" })
			{
				File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dll), Path.Combine(Folder, "bin", dll));
			}
			string config = Path.Combine(Folder, "Web.config");
			// Narrows the rights by plain text replacement: only the exact attribute value
			// Administrator,Reports becomes Reports. Any other spelling in Web.config is left as
			// it is.
			File.WriteAllText(config, File.ReadAllText(config).Replace("value=\"Administrator,Reports\"", "value=\"Reports\""));

			// Set before any key is written below, so the version keys go under the temp folder
			// rather than the machine's shared registry store.
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(root, "registry"));
			using (RegistryKey version = Registry.LocalMachine.CreateSubKey("SOFTWARE\\CyviVia\\ManagementSuite\\Setup\\Version"))
			{
				version.SetValue("ProductVersion", "11.0.2");
			}
			using (RegistryKey patches = Registry.LocalMachine.CreateSubKey("SOFTWARE\\CyviVia\\ManagementSuite\\Setup\\Version\\Patches"))
			{
				patches.SetValue("SU1", "11.0.2.101");
			}

			// Binding to port 0 lets the OS pick a free port; the probe is stopped at once so the
			// server can bind that same port.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			server = AspNetServer.Start(Folder, port);
			// Redirects are not followed, so tests see 302 responses and their Location headers
			// themselves. The cookie container keeps the session across requests from every test
			// sharing this fixture.
			client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false });
			client.BaseAddress = new Uri(server.Url);
			client.DefaultRequestHeaders.UserAgent.ParseAdd("Mozilla/5.0 (X11; Linux x86_64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/120.0 Safari/537.36");
		}

		public HttpResponseMessage Get(string path)
		{
			// Blocks on the task; a failed request surfaces as an AggregateException thrown from
			// Result.
			return client.GetAsync(path).Result;
		}

		public HttpResponseMessage Post(string path, FormUrlEncodedContent form)
		{
			return client.PostAsync(path, form).Result;
		}

		/// <summary>The page's HTML; the request must succeed.</summary>
		public string Page(string path)
		{
			HttpResponseMessage response = Get(path);
			string body = response.Content.ReadAsStringAsync().Result;
			// The body is read before the check so that a failing assertion prints it together
			// with the path and the status.
			Assert.True(response.StatusCode == HttpStatusCode.OK, path + ": " + response.StatusCode + "\n" + body);
			return body;
		}

		public void Dispose()
		{
			// The server is stopped before the folder it serves is deleted; an IOException from
			// files still held open is swallowed, leaving the folder behind.
			server.Stop();
			client.Dispose();
			try
			{
				Directory.Delete(root, true);
			}
			catch (IOException)
			{
			}
		}

		/// <summary>
		/// Recursive copy that skips any subfolder named bin at every depth; File.Copy throws if a
		/// target file already exists.
		/// </summary>
		private static void Copy(string from, string to)
		{
			Directory.CreateDirectory(to);
			foreach (string file in Directory.GetFiles(from))
			{
				File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
			}
			foreach (string dir in Directory.GetDirectories(from))
			{
				if (Path.GetFileName(dir) != "bin")
				{
					Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
				}
			}
		}
	}

	/// <summary>
	/// Test classes marked with the "site" collection share one WebConsoleSite, created before the
	/// first test and disposed after the last.
	/// </summary>
	[CollectionDefinition("site")]
	public class SiteCollection : ICollectionFixture<WebConsoleSite>
	{
	}
}
