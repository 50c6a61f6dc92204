// Stands in for Katana's Microsoft.Owin.Security.Jwt: JwtBearerAuthenticationOptions, issuer key
// providers and the JWT bearer middleware. A bearer token is accepted when the token handler
// validates it: signed with a key of its issuer's provider, issued by one of those issuers, for an
// allowed audience, within its lifetime.
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.IdentityModel.Tokens;
using Microsoft.Owin;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.Infrastructure;
using Microsoft.Owin.Security.Jwt;

namespace Microsoft.Owin.Security.Jwt
{
    public interface IIssuerSecurityKeyProvider
    {
        string Issuer { get; }
        IEnumerable<SecurityKey> SecurityKeys { get; }
    }

    public class SymmetricKeyIssuerSecurityKeyProvider : IIssuerSecurityKeyProvider
    {
        public SymmetricKeyIssuerSecurityKeyProvider(string issuer, byte[] key) : this(issuer, new[] { key }) { }

        public SymmetricKeyIssuerSecurityKeyProvider(string issuer, IEnumerable<byte[]> keys)
        {
            Issuer = issuer;
            SecurityKeys = keys.Select(k => (SecurityKey)new SymmetricSecurityKey(k)).ToList();
        }

        public string Issuer { get; private set; }
        public IEnumerable<SecurityKey> SecurityKeys { get; private set; }
    }

    /// <summary>
    /// Unlike Katana's JWT options, this stub has no Provider or Realm, so bearer provider
    /// callbacks such as ValidateIdentity never run and no realm is sent.
    /// </summary>
    public class JwtBearerAuthenticationOptions : AuthenticationOptions
    {
        public JwtBearerAuthenticationOptions() : base("Bearer")
        {
            TokenValidationParameters = new TokenValidationParameters();
        }

        public IEnumerable<string> AllowedAudiences { get; set; }
        public IEnumerable<IIssuerSecurityKeyProvider> IssuerSecurityKeyProviders { get; set; }
        public JwtSecurityTokenHandler TokenHandler { get; set; }
        public TokenValidationParameters TokenValidationParameters { get; set; }
    }

    public class JwtBearerAuthenticationMiddleware : AuthenticationMiddleware<JwtBearerAuthenticationOptions>
    {
        public JwtBearerAuthenticationMiddleware(OwinMiddleware next, JwtBearerAuthenticationOptions options) : base(next, options) { }

        protected override Task<AuthenticationTicket> AuthenticateCoreAsync(IOwinContext context)
        {
            var authorization = context.Request.Headers.Get("Authorization");
            if (string.IsNullOrEmpty(authorization) || !authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
                return Task.FromResult<AuthenticationTicket>(null);
            var token = authorization.Substring("Bearer ".Length).Trim();
            var handler = Options.TokenHandler ?? new JwtSecurityTokenHandler();
            if (!handler.CanReadToken(token)) return Task.FromResult<AuthenticationTicket>(null);

            var parameters = Options.TokenValidationParameters.Clone();
            var providers = (Options.IssuerSecurityKeyProviders ?? Enumerable.Empty<IIssuerSecurityKeyProvider>()).ToList();
            if (providers.Count > 0)
            {
                parameters.ValidIssuers = providers.Select(p => p.Issuer).ToList();
                parameters.IssuerSigningKeys = providers.SelectMany(p => p.SecurityKeys).ToList();
            }
            if (Options.AllowedAudiences != null) parameters.ValidAudiences = Options.AllowedAudiences.ToList();
            if (parameters.AuthenticationType == null) parameters.AuthenticationType = Options.AuthenticationType;
            try
            {
                SecurityToken validated;
                var principal = handler.ValidateToken(token, parameters, out validated);
                var identity = principal.Identities.First();
                var properties = new AuthenticationProperties();
                if (validated.ValidFrom != DateTime.MinValue) properties.IssuedUtc = validated.ValidFrom;
                if (validated.ValidTo != DateTime.MinValue) properties.ExpiresUtc = validated.ValidTo;
                return Task.FromResult(new AuthenticationTicket(identity, properties));
            }
            catch (Exception ex) when (ex is SecurityTokenException || ex is ArgumentException)
            {
                return Task.FromResult<AuthenticationTicket>(null);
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
            if (options == null) throw new ArgumentNullException("options");
            // This adds the stub's own middleware, which validates the token itself and never
            // sends a WWW-Authenticate challenge; Katana instead registers its OAuth bearer
            // middleware with a JwtFormat built from these options.
            return app.Use(typeof(JwtBearerAuthenticationMiddleware), options);
        }
    }
}
