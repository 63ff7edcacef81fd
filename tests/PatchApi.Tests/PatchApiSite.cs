using System;
using System.IdentityModel.Tokens.Jwt;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using AspNetHost;
using CyviVia.ManagementSuite.Database;
using Microsoft.IdentityModel.Tokens;
using Xunit;

namespace PatchApi.Tests
{
	/// <summary>
	/// A copy of the part's site in a temp folder with its own core database, served by the ASP.NET host stand-in on
	/// 127.0.0.1. Its tokens are signed by a key made here, whose certificate is in the machine's personal store for
	/// the run, named by the site's STScert1 setting.
	/// </summary>
	public sealed class PatchApiSite : IDisposable
	{
		private readonly string root = Path.Combine(Path.GetTempPath(), "patchapi-" + Guid.NewGuid().ToString("N"));

		/// <summary>The site's folder, the core's install folder (its scripts are in Scripts/).</summary>
		public readonly string SitePath;
		private readonly RSA signingKey;
		private readonly X509Certificate2 certificate;
		private readonly AspNetServer server;
		private readonly HttpClient client = new HttpClient();

		public PatchApiSite()
		{
			string site = SitePath = Path.Combine(root, "site");
			string source = AppDomain.CurrentDomain.BaseDirectory;
			while (!File.Exists(Path.Combine(source, "Security.slnx")))
			{
				source = Path.GetDirectoryName(source.TrimEnd(Path.DirectorySeparatorChar));
			}
			Copy(Path.Combine(source, "011_PatchApi", "site"), site);
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(root, "registry"));

			// The signing key and its certificate, made by openssl (this framework has no certificate builder).
			string pfx = Path.Combine(root, "signer.pfx");
			Run("req -x509 -newkey rsa:2048 -nodes -days 2 -subj /CN=PatchApiTests -keyout " + Path.Combine(root, "signer.key") + " -out " + Path.Combine(root, "signer.pem"));
			Run("pkcs12 -export -passout pass: -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1 -inkey " + Path.Combine(root, "signer.key") +
				" -in " + Path.Combine(root, "signer.pem") + " -out " + pfx);
			X509Certificate2 signer = new X509Certificate2(pfx, string.Empty, X509KeyStorageFlags.Exportable);
			signingKey = signer.GetRSAPrivateKey();
			certificate = new X509Certificate2(signer.Export(X509ContentType.Cert));
			using (X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine))
			{
				store.Open(OpenFlags.ReadWrite);
				store.Add(certificate);
			}
			string config = Path.Combine(site, "Web.config");
			string thumbprint = Convert.ToBase64String(Encoding.ASCII.GetBytes(certificate.Thumbprint));
			File.WriteAllText(config, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(config),
				"key=\"STScert1\" value=\"[^\"]*\"", "key=\"STScert1\" value=\"" + thumbprint + "\""));

			string database = Path.Combine(root, "core.db");
			Environment.SetEnvironmentVariable("SECURITY_CORE_DB", database);
			CyviViaDatabase.Open("Data Source=" + database);

			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			server = AspNetServer.Start(site, port);
			client.BaseAddress = new Uri(server.Url);
		}

		/// <summary>
		/// A token for the console user, signed with the site's key unless another key is given.
		/// </summary>
		public string Token(string userName, DateTime expires, RSA key = null)
		{
			SigningCredentials credentials = new SigningCredentials(new RsaSecurityKey(key ?? signingKey), SecurityAlgorithms.RsaSha256);
			return new JwtSecurityTokenHandler().CreateEncodedJwt(null, null, new ClaimsIdentity(new[] { new Claim("unique_name", userName) }),
				expires.AddHours(-2), expires, expires.AddHours(-2), credentials);
		}

		public string AdminToken
		{
			get { return Token("CYVIVIA_COREADMIN", DateTime.UtcNow.AddHours(1)); }
		}

		public HttpResponseMessage Send(HttpMethod method, string path, string token)
		{
			HttpRequestMessage request = new HttpRequestMessage(method, path);
			if (token != null)
			{
				request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
			}
			return client.SendAsync(request).Result;
		}

		/// <summary>The answer's body; the request, made as the administrator, must succeed.</summary>
		public string Get(string path)
		{
			return Call(HttpMethod.Get, path);
		}

		/// <summary>The answer's body; the request, made as the administrator, must succeed.</summary>
		public string Call(HttpMethod method, string path)
		{
			HttpResponseMessage response = Send(method, path, AdminToken);
			string body = response.Content.ReadAsStringAsync().Result;
			Assert.True(response.StatusCode == HttpStatusCode.OK, path + ": " + response.StatusCode + "\n" + body);
			return body;
		}

		public void Dispose()
		{
			server.Stop();
			client.Dispose();
			CyviViaDatabase.Close();
			using (X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine))
			{
				store.Open(OpenFlags.ReadWrite);
				store.Remove(certificate);
			}
			try
			{
				Directory.Delete(root, true);
			}
			catch (IOException)
			{
			}
		}

		private static void Run(string arguments)
		{
			using (Process openssl = Process.Start(new ProcessStartInfo("openssl", arguments) { UseShellExecute = false, RedirectStandardError = true }))
			{
				string error = openssl.StandardError.ReadToEnd();
				openssl.WaitForExit();
				Assert.True(openssl.ExitCode == 0, "openssl " + arguments + ": " + error);
			}
		}

		private static void Copy(string from, string to)
		{
			Directory.CreateDirectory(to);
			foreach (string file in Directory.GetFiles(from))
			{
				File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
			}
			foreach (string dir in Directory.GetDirectories(from))
			{
				Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
			}
		}
	}

	[CollectionDefinition("site")]
	public class SiteCollection : ICollectionFixture<PatchApiSite>
	{
	}
}
