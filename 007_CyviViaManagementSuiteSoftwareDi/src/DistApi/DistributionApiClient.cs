/*
 * Lists the files and folders of a core server's distribution share through an HTTPS files API,
 * using a bearer token for authorization. DistributionApiClient chooses its token source once, in
 * the constructor. On a core database, TokenRequestDirect reads a client secret from a local
 * config file and posts a client-credentials request. Elsewhere, TokenRequestSoap calls a SOAP
 * core request service. RequestFiles resolves the core name, builds and checks the API URI from
 * the requested share URL, reuses or renews the token held on the instance, then sends a GET and
 * deserializes the JSON reply into FolderContents. HResult decodes the status codes returned by
 * the SOAP path.
 */
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Diagnostics;
using CyviVia.ManagementSuite.SoftwareDistribution.Business.Core_Secure;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web;
using System.Xml.Serialization;
// ReSharper disable InconsistentNaming

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.DistApi
{
	/// <summary>
	/// Keeps one token per instance, tied to the core it was issued for, so repeated listings
	/// against the same core skip the token request.
	/// </summary>
	public class DistributionApiClient
	{
		/// <summary>
		/// Fixed by the constructor, so an instance never switches between the direct and SOAP
		/// token paths.
		/// </summary>
		private ITokenRequestor _tokenRequestor;
		private string _token;
		private string _tokenCore;
		/// <summary>
		/// When true, RequestFiles ignores the caller's core name and reads the core name from the
		/// registry instead.
		/// </summary>
		private bool isCore;

		/// <summary>
		/// The database cache must already hold a Database instance, because the cast and IsCore
		/// read happen before any request is made.
		/// </summary>
		public DistributionApiClient()
		{
			// if is DB then assume it's a core
			if (((Database.Database)Database.DBCache.db).IsCore)
			{
				isCore = true;
				_tokenRequestor = new TokenRequestDirect();
			}
			else
			{
				_tokenRequestor = new TokenRequestSoap();
			}
		}

		public FolderContents RequestFiles(string corein, string url, string filter, bool hasDistributionPackageViewRights, ICredentials credentials)
		{
			string core;

			// A null registry result is not replaced by corein, so a missing registry entry flows
			// on as a null core.
			if (isCore) 
			{
				core = GetRegistryCoreServerFQDN();
			}
			else 
			{
				core = corein;
			}

         // The URI is built and checked before any token work, so a URL on the wrong host or
         // outside the files folder throws without contacting the token service.
         var uri = CreateDistApiFilesUri(core, url, filter);
			// The token is held in _token between calls for the core in _tokenCore and is replaced
			// here when the core changes, or when it is missing or within five minutes of expiry.
			if (!string.Equals(_tokenCore, core, StringComparison.OrdinalIgnoreCase))
			{
				_token = null;
				_tokenCore = core;
			}
			// The token is passed by ref so a renewed or cleared token is stored back into _token
			// for the next call.
			RequestTokenIfNeededInternal(core, hasDistributionPackageViewRights, credentials, _tokenRequestor, ref _token);
			return RequestFilesInternal(core, url, filter, _token, uri);
		}

		/// <summary>
		/// Maps a share URL onto the files API. For example, with core "core1" and a url ending in
		/// "core1/cyvivia/files/apps/x86", basePath is found after the scheme, the remainder
		/// "/apps/x86" is trimmed to "apps/x86", and that becomes subFolderPath. A url ending
		/// exactly at the base path adds no subFolderPath, so the share root is listed.
		/// </summary>
		private static Uri CreateDistApiFilesUri(string core, string url, string filter)
		{
			var uri = new UriBuilder($"https://{core}/DistributionApi/api/v1/Files");
			var query = HttpUtility.ParseQueryString(uri.Query);

         var basePath = core + "/cyvivia/files";
			RollingLog.LogDebug("Requested URL: " + url);
			RollingLog.LogDebug("Base Path: " + basePath);

         // A relative or malformed url makes the Uri constructor throw a UriFormatException here.
         var requestedUrl = new Uri(url);

         // The host comparison ignores case, so a url whose host differs from core only in letter
         // case is still accepted.
         if (!string.Equals(requestedUrl.Host, core, StringComparison.OrdinalIgnoreCase))
         {
             throw new RequestedServerNotTheExpectedCoreException();
         }

			int indexOfFilesPath = url.IndexOf(basePath, StringComparison.OrdinalIgnoreCase);

			// A match at index 0 is rejected too, because a valid url must have its scheme before
			// the base path.
			if (indexOfFilesPath > 0)
			{
				string trimmedUrl = url.Remove(0, indexOfFilesPath + basePath.Length);
				if (!string.IsNullOrEmpty(trimmedUrl))
				{
					trimmedUrl = trimmedUrl.TrimStart('/');
					if (!string.IsNullOrEmpty(trimmedUrl))
						query["subFolderPath"] = trimmedUrl;
				}
			}
			else
			{
				throw new PathMustBeInAllowedSubfolderException();
			}

			// The filter is passed through as-is. The query collection URL-encodes it when
			// ToString is called.
			if (!string.IsNullOrEmpty(filter))
			{
				query["extensions"] = filter;
			}

			uri.Query = query.ToString();
			return uri.Uri;
		}

		/// <summary>
		/// An empty core leaves the token unchanged and returns quietly; RequestFilesInternal then
		/// throws MissingCoreNameException. The rights check comes before cache reuse, so a caller
		/// without rights fails even when a cached token is still valid. A null token from the
		/// requestor is stored as null and turns into NoTokenAvailableException later.
		/// </summary>
		private static void RequestTokenIfNeededInternal(string core, bool hasDistributionPackageViewRights, ICredentials credentials, ITokenRequestor tokenRequestor, ref string token)
		{
			if (string.IsNullOrEmpty(core))
			{
				RollingLog.Log("No core available. Can't request token.");
				return;
			}

			// A cached token that still has at least five minutes left is reused once the rights
			// have been checked.
			if (!hasDistributionPackageViewRights)
			{
				RollingLog.Log("User doesn't have distribution package view rights. Can't request token.");
				throw new UserDoesntHaveDistPkgRightsException();
			}

			if (token != null)
			{
				if (ValidateTokenLifetime(token))
				{
					RollingLog.LogDebug("Token lifetime is still valid.");
					return;
				}

				RollingLog.LogDebug("Token is invalid or lifetime expiring. Will request new token.");
				token = null;
			}

			if (token == null)
			{
				token = tokenRequestor.RequestToken(core, false, credentials);

				if (!string.IsNullOrEmpty(token) )
				{
					RollingLog.LogDebug("Token generated successfully.");
				}
			}
		}

		/// <summary>
		/// ReadJwtToken only parses the token without verifying its signature, and it throws if the
		/// string is not a well-formed JWT. ValidTo is in UTC and is DateTime.MinValue when there
		/// is no exp claim. Example: a token expiring 4 minutes from now gives 4 &lt; 5 and returns
		/// false; one expiring in 10 minutes returns true.
		/// </summary>
		public static bool ValidateTokenLifetime(string token)
		{
			if (token == null)
			{
				RollingLog.Log("Expecting non-null token to validate lifetime.");
				return false;
			}

			var handler = new System.IdentityModel.Tokens.Jwt.JwtSecurityTokenHandler();
			var jwt = handler.ReadJwtToken(token);
			var tokenExpiryTime = jwt.ValidTo;
			if (tokenExpiryTime == DateTime.MinValue)
			{
				RollingLog.Log("Token does not have a valid expiration time.");
				return false;
			}

			var now = DateTime.UtcNow;
			// Token must be valid for 5 minutes or more.
			if ((tokenExpiryTime - now).TotalMinutes < 5)
			{
				RollingLog.LogDebug("Token expired or expiring 5 minutes or less, requesting a new token.");
				return false;
			}
			return true;
		}

		/// <summary>
		/// The request blocks on .Result. Any non-200 status, or a body that deserializes to null,
		/// such as the JSON literal null, raises an exception. Every exception in the try,
		/// including its own, is logged and rethrown to the caller.
		/// </summary>
		private static FolderContents RequestFilesInternal(string core, string url, string filter, string token, Uri builtUri)
		{
			if (string.IsNullOrEmpty(core))
			{
				throw new MissingCoreNameException();
			}

			if (string.IsNullOrEmpty(url))
			{
				throw new NoUrlAvailableException();
			}

			if (token == null)
			{
				throw new NoTokenAvailableException();
			}

			var request = new HttpRequestMessage
			{
				Method = HttpMethod.Get,
				RequestUri = builtUri
			};

			RollingLog.LogDebug("Requesting directory info: " + builtUri);

			try
			{
				HttpClient httpClient = new HttpClient();
				// The header is set on a new client for each call, so the token only applies to
				// this request.
				httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);

				var response = httpClient.SendAsync(request).Result;
				if (response.StatusCode != HttpStatusCode.OK)
				{
					throw new FailedRequestingFilesAndFoldersWithHttpErrorCodeException(response.StatusCode);
				}

				var content = response.Content.ReadAsStringAsync().Result;

				var dirInfo = JsonConvert.DeserializeObject<FolderContents>(content);
				if (dirInfo == null)
				{
					throw new FailedRequestingFilesAndFoldersException();
				}

				return dirInfo;
			}
			catch (Exception err)
			{
				RollingLog.Log("Failed requesting files and folders: " + err.Message);
				throw err;
			}
		}

		/// <summary>
		/// Reads the core name from HKLM, preferring the GetFQDNEx_hostName value and falling back
		/// to GetFQDN_hostName. A missing key, missing values or a registry exception all give
		/// null, and exceptions are only logged.
		/// </summary>
		public string GetRegistryCoreServerFQDN() 
		{

         string core = null;
			try
			{
				using (RegistryKey regsitryKey = Registry.LocalMachine.OpenSubKey(@"Software\CyviVia\ManagementSuite\Install\Data\CommonActions"))
				{
					if (regsitryKey != null)
					{
						// Try to get FQDN from registry
						core = regsitryKey.GetValue(@"GetFQDNEx_hostName") as string;
						if (string.IsNullOrEmpty(core))
						{
							RollingLog.Log("Core Server FQDN Ex not found in registry");
							core = regsitryKey.GetValue(@"GetFQDN_hostName") as string;
							if (string.IsNullOrEmpty(core))
							{
								RollingLog.Log("Core Server FQDN not found in registry");
							}
						}
					}
				}  
			}
			catch (Exception e)
			{
				RollingLog.Log(@"Get Core name from registry exception : {0}", e.Message);
			}
			return core;
		}
	}

	/// <summary>
	/// Target shape of the files API JSON. Newtonsoft matches the property names without regard to
	/// case by default.
	/// </summary>
	public class FolderContents
	{
		public int Id { get; set; }
		public string[] Directories { get; set; }
		public string[] Files { get; set; }
	}

	/// <summary>
	/// Bit 31 is the failure flag, bits 16 to 28 are the facility, and the low 16 bits are the
	/// code. For E_FAIL, 0x80004005: FAILED is true, HRESULT_FACILITY gives (0x8000 &amp; 0x1fff) =
	/// 0, and HRESULT_CODE gives 0x4005.
	/// </summary>
	class HResult
	{
		public static readonly uint E_FAIL = 0x80004005;

		// Return true if hresult indicates a failure.
		public static bool FAILED(uint hresult)
		{
			return (0 != ((0x80000000) & (hresult)));
		}

		// Return true if hresult indicates success.
		public static bool SUCCEEDED(uint hresult)
		{
			return (0 == ((0x80000000) & (hresult)));
		}

		public static uint HRESULT_FACILITY(uint hr)
		{
			return (((hr) >> 16) & 0x1fff);
		}

		public static uint HRESULT_CODE(uint hr)
		{
			return ((hr) & 0xFFFF);
		}

	}

	#region SWDIdentityServerConfig classes - used by TokenRequestDirect
	/// <summary>
	/// Deserialization target for the identity client config file. The shown code reads only
	/// ClientId and ClientSecrets from it.
	/// </summary>
	class IdentityServerClientConfig
	{
		public bool Enabled { get; set; }
		public string ClientId { get; set; }
		public Secret[] ClientSecrets { get; set; }
		public string ClientName { get; set; }
		public string ClientUri { get; set; }
		public string LogoUri { get; set; }
		public bool RequireConsent { get; set; }
		public bool AllowRememberConsent { get; set; }
		public int Flow { get; set; }
		public bool AllowClientCredentialsOnly { get; set; }
		public string[] RedirectUris { get; set; }
		public string[] PostLogoutRedirectUris { get; set; }
		public string LogoutUri { get; set; }
		public bool LogoutSessionRequired { get; set; }
		public bool RequireSignOutPrompt { get; set; }
		public bool AllowAccessToAllScopes { get; set; }
		public string[] AllowedScopes { get; set; }
		public int IdentityTokenLifetime { get; set; }
		public int AccessTokenLifetime { get; set; }
		public int AuthorizationCodeLifetime { get; set; }
		public int AbsoluteRefreshTokenLifetime { get; set; }
		public int SlidingRefreshTokenLifetime { get; set; }
		public int RefreshTokenUseage { get; set; }
		public bool UpdateAccessTokenClaimsOnRefresh { get; set; }
		public int RefreshTokenExpiration { get; set; }
		public int AccessTokenType { get; set; }
		public bool EnableLocalLogin { get; set; }
		public string[] IdentityProviderRestrictions { get; set; }
		public bool IncludeJwtId { get; set; }
		public string[] Claims { get; set; }
		public bool AlwaysSendClientClaims { get; set; }
		public bool PrefixClientClaims { get; set; }
		public bool AllowAccessToAllCustomGrantTypes { get; set; }
		public string[] AllowedCustomGrantTypes { get; set; }
		public string[] AllowedCorsOrigins { get; set; }
		public bool AllowAccessTokensViaBrowser { get; set; }
	}

	/// <summary>
	/// Value may be plain text or a base64 string carrying the encryption marker;
	/// DecryptClientSecret handles both forms.
	/// </summary>
	public class Secret
	{
		public string Value { get; set; }
		public string Description { get; set; }
		public string Type { get; set; }
		public string Expiration { get; set; }
	}
	#endregion

	public class TokenRequestDirect : ITokenRequestor
	{
		#region TokenResponse
		internal class TokenResponse
		{
			[JsonProperty("access_token")]
			public string AccessToken { get; set; }
		}
		#endregion

		/// <summary>
		/// Cached for the life of the instance once a key is found. A null result is not cached, so
		/// the config file is read again on the next call.
		/// </summary>
		private string _jsonkey = null;
		private const string clientIdBackend = "epmbackendclientid";
		
		/// <summary>
		/// Posts a client-credentials grant as form data. isCoreSecure selects the scope, and
		/// DistributionApiClient always passes false, which gives "CoreConsole". Every failure path
		/// returns null instead of throwing. An empty access_token is logged but still returned.
		/// </summary>
		public string RequestToken(string core, bool isCoreSecure, ICredentials credentials)
		{
			if (_jsonkey == null)
			{
				_jsonkey = GetKeyFromFileOnCore();
				if (_jsonkey == null)
				{
					RollingLog.Log("No key available. Can't request token.");
					return null;
				}
			}

			var scope = isCoreSecure
				? "core.secure"
				: "CoreConsole";
			var request = new HttpRequestMessage
			{
				Method = HttpMethod.Post,
				RequestUri = new Uri($"https://{core}/my.identityserver/identity/connect/token"),
				Content = new FormUrlEncodedContent(new Dictionary<string, string>
				{
					{"grant_type", "client_credentials"},
					{"client_id", clientIdBackend},
					{"client_secret", _jsonkey},
					{"scope", scope}
				})
			};

			try
			{
				HttpClient httpClient = new HttpClient();
				var response = httpClient.SendAsync(request).Result;
				if (response.StatusCode != HttpStatusCode.OK)
				{
               RollingLog.Log("Failed requesting token. HTTP response failure: " + response.StatusCode.ToString());
					return null;
				}

				var content = response.Content.ReadAsStringAsync().Result;

				var resp = JsonConvert.DeserializeObject<TokenResponse>(content);
				if (resp == null)
				{
					RollingLog.Log("Unable to deserialize token data.");
					return null;
				}

				var token = resp.AccessToken;
				if (string.IsNullOrEmpty(token))
				{
					RollingLog.Log("Deserialized token value is empty.");
				}
				
				return token;
			}
			catch (Exception err)
			{
				RollingLog.Log("Failed requesting token: " + err.Message);
				return null;
			}
		}

		/// <summary>
		/// Turns every exception from reading the config, including
		/// UnableToGetKeyForTokenRequestException, and every empty result into null, so
		/// RequestToken only needs a null check.
		/// </summary>
		private string GetKeyFromFileOnCore()
		{
			string jsonkey = null;

			try
			{
				jsonkey = ReadEpmBackendSecretKeyFromIdentityConfig();
				
				if (jsonkey == null)
				{
					RollingLog.Log( @"Failed retrieving key.");
				}
			}
			catch (Exception e)
			{
				RollingLog.Log(@"Failed retrieving key: " + e.Message);
			}

			if (!string.IsNullOrEmpty(jsonkey))
				return jsonkey;

			return null;
		}

		public string ReadEpmBackendSecretKeyFromIdentityConfig()
		{
			const string service = "My.IdentityServer";
			string commonAppDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
			// The file lives under the machine-wide application data folder, not a per-user
			// profile.
			string mgmtSvcClientConfig = Path.Combine(commonAppDataFolder, @"CYVIVIA\ServiceDesk", service, "IdentityServer3.Core.Models.Client.json");
			if (File.Exists(mgmtSvcClientConfig))
			{
				var content = File.ReadAllText(mgmtSvcClientConfig);
				var result = JsonConvert.DeserializeObject<List<IdentityServerClientConfig>>(content);

				// The client id comparison is case-sensitive, and only the first matching client
				// and its first secret are used.
				var clientConfig = result.FirstOrDefault(c => c.ClientId == clientIdBackend);
				if (clientConfig != null && clientConfig.ClientSecrets.Length > 0)
				{
					var secret = clientConfig.ClientSecrets[0].Value;
					var decrypted = DecryptClientSecret(secret);
					if (string.IsNullOrEmpty(decrypted))
					{
						throw new UnableToGetKeyForTokenRequestException();
					}
					return decrypted;
				}
			}

			return null;
		}

		/// <summary>
		/// Three outcomes: input that is not valid base64 is returned unchanged. Input that decodes
		/// but does not start with the marker is also returned unchanged. Input that decodes and
		/// starts with the marker is decrypted over the full decoded bytes, marker included. A
		/// decryption failure yields an empty string, which the caller turns into
		/// UnableToGetKeyForTokenRequestException.
		/// </summary>
		private static string DecryptClientSecret(string input)
		{
			if (input == null || input.Length == 0)
			{
				return String.Empty;
			}

			// Test if the secret is encrypted or not. If encrypted, we would normally load the Crypto.
			// For this case, we'll check the hard-coded case for the base64 decoded value containing
			// "LDCrypt..." in the first 8 bytes.
			string maybeEncryptedSecret = String.Empty;
			var maybeEncryptedSecretAsBytes = new byte[] { };
			try
			{
				var encryptionMarker = System.Convert.FromBase64String(input);
				maybeEncryptedSecretAsBytes = encryptionMarker;
				maybeEncryptedSecret = System.Text.Encoding.UTF8.GetString(encryptionMarker);
			}
			catch (FormatException)
			{
				// Not encrypted, so just return.
				return input;
			}

			try
			{
				// Is it encrypted?
				if (maybeEncryptedSecret.StartsWith("LDCrypt"))
				{
					using (var decryptionCipher = CyviVia.Crypto.LDCipher.GetInitializedLDMetaDecrypt())
					{
						byte[] bytesDecrypted = decryptionCipher.CryptAllInOne(maybeEncryptedSecretAsBytes);
						return System.Text.Encoding.UTF8.GetString(bytesDecrypted);
					}
				}

				// Not encrypted? Just "return"
				return input;
			}
			catch (Exception)
			{
				// Failed to decrypt. Return empty.
				return String.Empty;
			}
		}
	}

	/// <summary>
	/// Gets the token from the core's SOAP service using the caller's credentials. isCoreSecure is
	/// not consulted.
	/// </summary>
	internal class TokenRequestSoap : ITokenRequestor
	{
		public string RequestToken(string core, bool isCoreSecure, ICredentials credentials)
		{
			string token;
			var result = DoRequestSWDToken(core, credentials, out token);

			// Only the high bit of rv decides success, so a success code with an empty token still
			// returns that empty token.
			if (HResult.SUCCEEDED(result.rv))
			{
				RollingLog.LogDebug("Succeeded getting token via soap");
				if (string.IsNullOrEmpty(token))
				{
					RollingLog.Log("Returned token is invalid.");
				}
				return token;
			}

			RollingLog.Log("Failed getting token via soap");
			return null;
		}

		private Result DoRequestSWDToken(string core, ICredentials credentials, out string token)
		{
			var result = new Result();
			token = null;
			using (var coreRequest = new CoreRequest())
			{
				// The timeout is in milliseconds, giving 30 seconds.
				coreRequest.Timeout = 30000;
				coreRequest.Url = string.Format("https://{0}/cyvivia/managementsuite/core/core.secure/corerequest.asmx", core);

				RollingLog.LogDebug("Requesting token from {0}", coreRequest.Url);

				coreRequest.Credentials = credentials;
				try
				{
					result = coreRequest.RequestSWDToken(out token);
				}
				catch (Exception ex)
				{
					RollingLog.Log("Exception trying to request token: {0}", ex.Message);

					// An exception is reported as E_FAIL, so RequestToken takes its failure branch
					// and returns null.
					result = new Result();
					result.message = ex.Message;
					result.rv = HResult.E_FAIL;
				}
			}
			return result;
		}

		/// <summary>
		/// Always returns null on this path; no key file is read.
		/// </summary>
		public string ReadEpmBackendSecretKeyFromIdentityConfig()
		{
			// Don't use this for SOAP calls
			return null;
		}

	}
}
