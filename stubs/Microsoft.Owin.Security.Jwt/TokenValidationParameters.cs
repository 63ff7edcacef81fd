// Stand-in for the 4.x JWT library's validation settings (System.IdentityModel.Tokens): what a token must satisfy.
using System;
using System.Security.Cryptography.X509Certificates;

namespace System.IdentityModel.Tokens
{
    /// <summary>
    /// A signing key held by a certificate.
    /// </summary>
    public class X509SecurityKey
    {
        public X509SecurityKey(X509Certificate2 certificate)
        {
            Certificate = certificate ?? throw new ArgumentNullException(nameof(certificate));
        }

        public X509Certificate2 Certificate { get; private set; }
    }

    /// <summary>
    /// Holds only these settings, without the library's valid audiences, issuers or signing key
    /// lists.
    /// </summary>
    public class TokenValidationParameters
    {
        /// <summary>
        /// A certificate key here, where the 4.x library takes any SecurityKey.
        /// </summary>
        public X509SecurityKey IssuerSigningKey { get; set; }

        public bool ValidateIssuerSigningKey { get; set; }

        public bool ValidateLifetime { get; set; } = true;

        public bool ValidateActor { get; set; }

        public bool ValidateAudience { get; set; } = true;

        public bool ValidateIssuer { get; set; } = true;

        public TimeSpan ClockSkew { get; set; } = TimeSpan.FromMinutes(5);

        /// <summary>
        /// The same settings for the served JWT handler.
        /// </summary>
        internal Microsoft.IdentityModel.Tokens.TokenValidationParameters ToHandlerParameters()
        {
            return new Microsoft.IdentityModel.Tokens.TokenValidationParameters
            {
                IssuerSigningKey = IssuerSigningKey == null ? null : new Microsoft.IdentityModel.Tokens.X509SecurityKey(IssuerSigningKey.Certificate),
                ValidateIssuerSigningKey = ValidateIssuerSigningKey,
                ValidateLifetime = ValidateLifetime,
                ValidateActor = ValidateActor,
                ValidateAudience = ValidateAudience,
                ValidateIssuer = ValidateIssuer,
                ClockSkew = ClockSkew,
                RequireSignedTokens = true,
            };
        }
    }
}
