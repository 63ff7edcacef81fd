/*
 * Drives MBSDK/DownloadPatches for a custom group and checks which patch files reach the patch
 * folder. The test copies the downloader into the site's folder and sets the patch download path.
 * It then inserts three definitions with Patch rows whose URLs point to a loopback port that is
 * served only while the call runs. Only the first patch has a matching hash, and only the first
 * two are in the group, so fix.exe alone is expected.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Security.Cryptography;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using DownloadSite;
using Newtonsoft.Json.Linq;
using Xunit;

namespace PatchApi.Tests
{
	/// <summary>
	/// A custom group's patch files downloaded by the core's downloader (vaminer.exe in the core's install folder) from
	/// the URLs their rules give, here a download site on 127.0.0.1.
	/// </summary>
	[Collection("site")]
	public class DownloadPatchesTests
	{
		private readonly PatchApiSite site;

		public DownloadPatchesTests(PatchApiSite site)
		{
			this.site = site;
		}

		[Fact]
		public void TheGroupsPatchFilesLandInThePatchFolderWhenTheirHashMatches()
		{
			string tag = "D" + Guid.NewGuid().ToString("N").Substring(0, 8);
			string files = Directory.CreateDirectory(Path.Combine(site.SitePath, tag + "-site")).FullName;
			string patchFolder = Path.Combine(site.SitePath, tag + "-patches");
			File.WriteAllText(Path.Combine(files, "fix.exe"), "the fix");
			File.WriteAllText(Path.Combine(files, "changed.exe"), "not what the rule names");
			foreach (string file in new[] { "vaminer.exe", "vaminer.exe.config" })
				File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(site.SitePath, file), true);
			PatchSettings.SetStringValue("PatchDownloadPath", patchFolder);
			// The free port is found before the rows are written, since their URLs must name it,
			// and the server itself starts only around the request.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			string hash;
			using (MD5 md5 = MD5.Create())
				hash = BitConverter.ToString(md5.ComputeHash(File.ReadAllBytes(Path.Combine(files, "fix.exe")))).Replace("-", "");
			CyviViaDatabase db = DBCache.db;
			int[] definitions = new int[3];
			string[] patches = { "fix.exe", "changed.exe", "other.exe" };
			for (int i = 0; i < 3; i++)
			{
				definitions[i] = db.ExecuteInsert("Vulnerability", new[] { "Vul_ID", "Lang", "Status" }, tag + "V" + i, "ENU", 1);
				// Only the first patch gets the real hash; the others get 00, which matches no
				// MD5, and other.exe also has no file on the site.
				db.ExecuteInsert("Patch", new[] { "Vulnerability_Idn", "Name", "UniqueFilename", "URL", "Hash", "State" },
					definitions[i], patches[i], patches[i], "http://127.0.0.1:" + port + "/" + patches[i], i == 0 ? hash : "00", 1);
			}

			Assert.Equal(tag, (string)JToken.Parse(site.Call(HttpMethod.Post, "MBSDK/CreateCustomPatchGroup?GroupName=" + tag)));
			// Only the first two definitions are added, so other.exe stays outside the group.
			site.Call(HttpMethod.Put, "MBSDK/AddVulnerabilitiesToCustomGroup?GroupName=" + tag + "&vulIds=" + definitions[0] + "," + definitions[1]);
			using (new DownloadServer(files, port))
				Assert.Equal("SUCCEEDED", (string)JToken.Parse(site.Get("MBSDK/DownloadPatches?groupName=" + tag)));

			Assert.Equal("the fix", File.ReadAllText(Path.Combine(patchFolder, "fix.exe")));
			Assert.False(File.Exists(Path.Combine(patchFolder, "changed.exe")));
			Assert.False(File.Exists(Path.Combine(patchFolder, "other.exe")));
			// The definition whose file arrived is marked as downloaded.
			Assert.Equal(1, db.ExecuteScalarP("select Downloaded from Vulnerability where Vulnerability_Idn = ?", definitions[0]));
			// A group name that does not exist answers NOT_FOUND.
			Assert.Equal("NOT_FOUND", (string)JToken.Parse(site.Get("MBSDK/DownloadPatches?groupName=" + tag + "x")));
		}
	}
}
