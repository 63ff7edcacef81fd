/*
 * Configures OWIN JWT bearer authentication, checking each token's signature against a certificate
 * from the local machine store, and checking its lifetime.
 */
using System;
using System.Configuration;
using System.IdentityModel.Tokens;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web.Http;
using Microsoft.Owin.Security.Jwt;
using Owin;

namespace PatchApi
{
    public class Startup
    {
        /// <summary>
        /// Compares the thumbprint as an exact string against LocalMachine\My certificates and
        /// returns null when none matches; the store is closed before returning.
        /// </summary>
        public X509SecurityKey GetCertificate(string certificateThumbprint)
        {
            var store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadOnly);
            var cert = store.Certificates
                .OfType<X509Certificate2>()
                .FirstOrDefault(x => x.Thumbprint == certificateThumbprint);
            store.Close();

            if (cert != null)
            {
                return new X509SecurityKey(cert);
            }

            return null;
        }

        public void Configuration(IAppBuilder app)
        {
            // Every appSetting whose key starts with STScert, in any case, holds a Base64
            // thumbprint that is decoded to ASCII text here. Only the first one is used below, and
            // First throws when there are none.
            var certificatesThumbprints = ConfigurationManager.AppSettings
                .AllKeys
                .Where(i => i.StartsWith("STScert", StringComparison.InvariantCultureIgnoreCase))
                .Select(i => ConfigurationManager.AppSettings[i])
                .Select(i => Convert.FromBase64String(i))
                .Select(i => Encoding.ASCII.GetString(i))
                .ToArray();

            // Active mode runs this check on every request. A token passes with a valid signature
            // and an unexpired lifetime, with five minutes of clock skew allowed; issuer, audience
            // and actor are not checked.
            var bearerOptions = new JwtBearerAuthenticationOptions
            {
                AuthenticationMode = Microsoft.Owin.Security.AuthenticationMode.Active,
                TokenValidationParameters = new TokenValidationParameters
                {
                    IssuerSigningKey = GetCertificate(certificatesThumbprints.First()),
                    ValidateIssuerSigningKey = true,
                    ValidateLifetime = true,
                    ValidateActor = false,
                    ValidateAudience = false,
                    ValidateIssuer = false,
                    ClockSkew = TimeSpan.FromMinutes(5)
                }
            };

            app.UseJwtBearerAuthentication(bearerOptions);
        }
    }
}
