/*
 * Sends the same GET to PatchDataList with no token, a token signed by an unrelated key, an
 * expired token, a malformed token and the site's admin token, and expects only the last to pass.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using Xunit;

namespace PatchApi.Tests
{
	/// <summary>
	/// The bearer token check: a request needs a token signed with the configured certificate's key and not expired.
	/// </summary>
	[Collection("site")]
	public class AuthenticationTests
	{
		private readonly PatchApiSite site;

		public AuthenticationTests(PatchApiSite site)
		{
			this.site = site;
		}

		[Fact]
		public void OnlyAValidTokenIsLetIn()
		{
			const string path = "PatchDataResults/PatchDataList";
			using (RSA otherKey = RSA.Create(2048))
			{
				// An anonymous request must be refused with exactly one WWW-Authenticate
				// challenge, of the Bearer scheme.
				HttpResponseMessage anonymous = site.Send(HttpMethod.Get, path, null);
				Assert.Equal(HttpStatusCode.Unauthorized, anonymous.StatusCode);
				Assert.Equal("Bearer", Assert.Single(anonymous.Headers.WwwAuthenticate).Scheme);
				Assert.Equal(HttpStatusCode.Unauthorized, site.Send(HttpMethod.Get, path, site.Token("CYVIVIA_COREADMIN", DateTime.UtcNow.AddHours(1), otherKey)).StatusCode);
				// The expiry lies ten minutes in the past, so only the time check can reject this
				// token.
				Assert.Equal(HttpStatusCode.Unauthorized, site.Send(HttpMethod.Get, path, site.Token("CYVIVIA_COREADMIN", DateTime.UtcNow.AddMinutes(-10))).StatusCode);
				Assert.Equal(HttpStatusCode.Unauthorized, site.Send(HttpMethod.Get, path, "not.a.token").StatusCode);
				Assert.Equal(HttpStatusCode.OK, site.Send(HttpMethod.Get, path, site.AdminToken).StatusCode);
			}
		}
	}
}
