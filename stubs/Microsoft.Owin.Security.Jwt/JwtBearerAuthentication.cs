// Stand-in for the OWIN JWT bearer middleware: the served OAuth bearer middleware reading JSON web tokens.
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.Jwt;
using Microsoft.Owin.Security.OAuth;

namespace Microsoft.Owin.Security.Jwt
{
    public class JwtBearerAuthenticationOptions : AuthenticationOptions
    {
        public JwtBearerAuthenticationOptions() : base("Bearer")
        {
        }

        public System.IdentityModel.Tokens.TokenValidationParameters TokenValidationParameters { get; set; }
    }

    /// <summary>
    /// Reads a bearer token as a signed JSON web token: the ticket of its claims when it passes the validation
    /// settings, else none (the request stays anonymous).
    /// </summary>
    public class JwtFormat : ISecureDataFormat<AuthenticationTicket>
    {
        private readonly System.IdentityModel.Tokens.TokenValidationParameters parameters;

        public JwtFormat(System.IdentityModel.Tokens.TokenValidationParameters parameters)
        {
            this.parameters = parameters ?? throw new ArgumentNullException(nameof(parameters));
        }

        public string Protect(AuthenticationTicket data)
        {
            throw new NotSupportedException("Tokens are issued by the security token service, not here.");
        }

        public AuthenticationTicket Unprotect(string protectedText)
        {
            try
            {
                Microsoft.IdentityModel.Tokens.SecurityToken token;
                ClaimsPrincipal principal = new JwtSecurityTokenHandler().ValidateToken(protectedText, parameters.ToHandlerParameters(), out token);
                ClaimsIdentity identity = (ClaimsIdentity)principal.Identity;
                // The ticket's properties stay empty in this stub; Katana's JwtFormat by default
                // sets their issued and expiry times from the token.
                return new AuthenticationTicket(new ClaimsIdentity(identity.Claims, "JWT", identity.NameClaimType, identity.RoleClaimType), new AuthenticationProperties());
            }
            catch (Exception)
            {
                // Any token that fails to read or validate gives null in this stub, unlike
                // Katana's JwtFormat, which lets the validation exception out.
                return null;
            }
        }
    }
}

namespace Owin
{
    public static class JwtBearerAuthenticationExtensions
    {
        public static IAppBuilder UseJwtBearerAuthentication(this IAppBuilder app, JwtBearerAuthenticationOptions options)
        {
            return app.UseOAuthBearerAuthentication(new OAuthBearerAuthenticationOptions
            {
                AuthenticationType = options.AuthenticationType,
                AuthenticationMode = options.AuthenticationMode,
                AccessTokenFormat = new JwtFormat(options.TokenValidationParameters),
            });
        }
    }
}
