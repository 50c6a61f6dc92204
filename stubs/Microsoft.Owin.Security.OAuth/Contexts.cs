// Stands in for Katana's Microsoft.Owin.Security.OAuth options, provider and provider contexts:
// the authorization server's and the bearer authentication's, with Katana's default behaviours.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Owin;
using Microsoft.Owin.Security.Infrastructure;
using Microsoft.Owin.Security.Provider;

namespace Microsoft.Owin.Security.OAuth
{
    public static class OAuthDefaults
    {
        public const string AuthenticationType = "Bearer";
    }

    /// <summary>
    /// Katana's options also hold the authorization-code format, provider and lifetime, a
    /// SystemClock and ApplicationCanDisplayErrors; this stub has none of them.
    /// </summary>
    public class OAuthAuthorizationServerOptions : AuthenticationOptions
    {
        public OAuthAuthorizationServerOptions() : base(OAuthDefaults.AuthenticationType)
        {
            AccessTokenExpireTimeSpan = TimeSpan.FromMinutes(20);
        }

        /// <summary>
        /// This is only a setting here, because the stub middleware serves no authorize endpoint;
        /// Katana's server also handles authorization requests at this path.
        /// </summary>
        public PathString AuthorizeEndpointPath { get; set; }
        public PathString TokenEndpointPath { get; set; }
        public OAuthAuthorizationServerProvider Provider { get; set; }
        public ISecureDataFormat<AuthenticationTicket> AccessTokenFormat { get; set; }
        public ISecureDataFormat<AuthenticationTicket> RefreshTokenFormat { get; set; }
        public TimeSpan AccessTokenExpireTimeSpan { get; set; }
        public IAuthenticationTokenProvider AccessTokenProvider { get; set; }
        public IAuthenticationTokenProvider RefreshTokenProvider { get; set; }
        public bool AllowInsecureHttp { get; set; }
    }

    /// <summary>
    /// Behaviour can change here only by subclassing; Katana's provider also has settable On...
    /// delegates that these methods call, plus authorize-endpoint, authorization-code and response
    /// hooks that this stub lacks.
    /// </summary>
    public class OAuthAuthorizationServerProvider
    {
        public virtual Task ValidateClientRedirectUri(OAuthValidateClientRedirectUriContext context) { return Task.FromResult<object>(null); }
        public virtual Task ValidateClientAuthentication(OAuthValidateClientAuthenticationContext context) { return Task.FromResult<object>(null); }

        public virtual Task ValidateTokenRequest(OAuthValidateTokenRequestContext context)
        {
            context.Validated();
            return Task.FromResult<object>(null);
        }

        public virtual Task GrantResourceOwnerCredentials(OAuthGrantResourceOwnerCredentialsContext context) { return Task.FromResult<object>(null); }
        public virtual Task GrantClientCredentials(OAuthGrantClientCredentialsContext context) { return Task.FromResult<object>(null); }

        public virtual Task GrantRefreshToken(OAuthGrantRefreshTokenContext context)
        {
            if (context.Ticket != null && context.Ticket.Identity != null && context.Ticket.Identity.IsAuthenticated) context.Validated();
            else context.Rejected();
            return Task.FromResult<object>(null);
        }

        public virtual Task GrantCustomExtension(OAuthGrantCustomExtensionContext context)
        {
            context.SetError("unsupported_grant_type");
            return Task.FromResult<object>(null);
        }

        public virtual Task TokenEndpoint(OAuthTokenEndpointContext context) { return Task.FromResult<object>(null); }
    }

    public abstract class BaseValidatingClientContext : BaseValidatingContext<OAuthAuthorizationServerOptions>
    {
        protected BaseValidatingClientContext(IOwinContext context, OAuthAuthorizationServerOptions options, string clientId) : base(context, options)
        {
            ClientId = clientId;
        }

        public string ClientId { get; protected set; }
    }

    public class OAuthValidateClientAuthenticationContext : BaseValidatingClientContext
    {
        public OAuthValidateClientAuthenticationContext(IOwinContext context, OAuthAuthorizationServerOptions options, IReadableStringCollection parameters)
            : base(context, options, null)
        {
            Parameters = parameters;
        }

        public IReadableStringCollection Parameters { get; private set; }

        public bool Validated(string clientId)
        {
            ClientId = clientId;
            return Validated();
        }

        /// <summary>client_id and client_secret from the posted form.</summary>
        public bool TryGetFormCredentials(out string clientId, out string clientSecret)
        {
            clientId = Parameters.Get("client_id");
            if (!string.IsNullOrEmpty(clientId))
            {
                clientSecret = Parameters.Get("client_secret");
                ClientId = clientId;
                return true;
            }
            clientId = null;
            clientSecret = null;
            return false;
        }

        /// <summary>Client id and secret from an "Authorization: Basic base64(id:secret)" header.</summary>
        public bool TryGetBasicCredentials(out string clientId, out string clientSecret)
        {
            var authorization = Request.Headers.Get("Authorization");
            if (!string.IsNullOrEmpty(authorization) && authorization.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    var text = Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring("Basic ".Length).Trim()));
                    int colon = text.IndexOf(':');
                    if (colon >= 0)
                    {
                        clientId = text.Substring(0, colon);
                        clientSecret = text.Substring(colon + 1);
                        ClientId = clientId;
                        return true;
                    }
                }
                catch (FormatException)
                {
                }
            }
            clientId = null;
            clientSecret = null;
            return false;
        }
    }

    public class OAuthValidateClientRedirectUriContext : BaseValidatingClientContext
    {
        public OAuthValidateClientRedirectUriContext(IOwinContext context, OAuthAuthorizationServerOptions options, string clientId, string redirectUri)
            : base(context, options, clientId)
        {
            RedirectUri = redirectUri;
        }

        public string RedirectUri { get; private set; }

        public bool Validated(string redirectUri)
        {
            if (!string.IsNullOrEmpty(RedirectUri) && !string.Equals(RedirectUri, redirectUri, StringComparison.Ordinal)) return false;
            RedirectUri = redirectUri;
            return Validated();
        }
    }

    /// <summary>The posted parameters of a token request.</summary>
    public class TokenEndpointRequest
    {
        public TokenEndpointRequest(IReadableStringCollection parameters)
        {
            Parameters = parameters;
            GrantType = parameters.Get("grant_type");
            ClientId = parameters.Get("client_id");
        }

        public IReadableStringCollection Parameters { get; private set; }
        public string GrantType { get; private set; }
        public string ClientId { get; private set; }
        public IList<string> Scope { get { return (Parameters.Get("scope") ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries); } }
        public bool IsResourceOwnerPasswordCredentialsGrantType { get { return GrantType == "password"; } }
        public bool IsClientCredentialsGrantType { get { return GrantType == "client_credentials"; } }
        public bool IsRefreshTokenGrantType { get { return GrantType == "refresh_token"; } }
        /// <summary>
        /// There is no flag for authorization_code, so the stub middleware answers that grant with
        /// unsupported_grant_type, whereas Katana redeems authorization codes.
        /// </summary>
        public bool IsCustomExtensionGrantType { get { return !string.IsNullOrEmpty(GrantType) && GrantType.Contains(':'); } }
    }

    public class OAuthValidateTokenRequestContext : BaseValidatingContext<OAuthAuthorizationServerOptions>
    {
        public OAuthValidateTokenRequestContext(IOwinContext context, OAuthAuthorizationServerOptions options, TokenEndpointRequest tokenRequest, BaseValidatingClientContext clientContext)
            : base(context, options)
        {
            TokenRequest = tokenRequest;
            ClientContext = clientContext;
        }

        public TokenEndpointRequest TokenRequest { get; private set; }
        public BaseValidatingClientContext ClientContext { get; private set; }
    }

    public class OAuthGrantResourceOwnerCredentialsContext : BaseValidatingTicketContext<OAuthAuthorizationServerOptions>
    {
        public OAuthGrantResourceOwnerCredentialsContext(IOwinContext context, OAuthAuthorizationServerOptions options, string clientId, string userName, string password, IList<string> scope)
            : base(context, options, null)
        {
            ClientId = clientId;
            UserName = userName;
            Password = password;
            Scope = scope;
        }

        public string ClientId { get; private set; }
        public string UserName { get; private set; }
        public string Password { get; private set; }
        public IList<string> Scope { get; private set; }
    }

    public class OAuthGrantClientCredentialsContext : BaseValidatingTicketContext<OAuthAuthorizationServerOptions>
    {
        public OAuthGrantClientCredentialsContext(IOwinContext context, OAuthAuthorizationServerOptions options, string clientId, IList<string> scope)
            : base(context, options, null)
        {
            ClientId = clientId;
            Scope = scope;
        }

        public string ClientId { get; private set; }
        public IList<string> Scope { get; private set; }
    }

    public class OAuthGrantRefreshTokenContext : BaseValidatingTicketContext<OAuthAuthorizationServerOptions>
    {
        public OAuthGrantRefreshTokenContext(IOwinContext context, OAuthAuthorizationServerOptions options, AuthenticationTicket ticket, string clientId)
            : base(context, options, ticket)
        {
            ClientId = clientId;
        }

        public string ClientId { get; private set; }
    }

    public class OAuthGrantCustomExtensionContext : BaseValidatingTicketContext<OAuthAuthorizationServerOptions>
    {
        public OAuthGrantCustomExtensionContext(IOwinContext context, OAuthAuthorizationServerOptions options, string clientId, string grantType, IReadableStringCollection parameters)
            : base(context, options, null)
        {
            ClientId = clientId;
            GrantType = grantType;
            Parameters = parameters;
        }

        public string ClientId { get; private set; }
        public string GrantType { get; private set; }
        public IReadableStringCollection Parameters { get; private set; }
    }

    public class OAuthTokenEndpointContext : BaseContext<OAuthAuthorizationServerOptions>
    {
        public OAuthTokenEndpointContext(IOwinContext context, OAuthAuthorizationServerOptions options, AuthenticationTicket ticket, TokenEndpointRequest tokenEndpointRequest)
            : base(context, options)
        {
            Identity = ticket.Identity;
            Properties = ticket.Properties;
            TokenEndpointRequest = tokenEndpointRequest;
            AdditionalResponseParameters = new Dictionary<string, object>(StringComparer.Ordinal);
            TokenIssued = Identity != null;
        }

        public ClaimsIdentity Identity { get; private set; }
        public AuthenticationProperties Properties { get; private set; }
        public TokenEndpointRequest TokenEndpointRequest { get; private set; }
        public bool TokenIssued { get; private set; }
        public IDictionary<string, object> AdditionalResponseParameters { get; private set; }

        public void Issue(ClaimsIdentity identity, AuthenticationProperties properties)
        {
            Identity = identity;
            Properties = properties;
            TokenIssued = true;
        }
    }

    /// <summary>
    /// Katana's bearer options also carry a SystemClock; this stub has none, so the stub middleware
    /// checks expiry against the wall clock.
    /// </summary>
    public class OAuthBearerAuthenticationOptions : AuthenticationOptions
    {
        public OAuthBearerAuthenticationOptions() : base(OAuthDefaults.AuthenticationType) { }

        public string Realm { get; set; }
        public OAuthBearerAuthenticationProvider Provider { get; set; }
        public ISecureDataFormat<AuthenticationTicket> AccessTokenFormat { get; set; }
        public IAuthenticationTokenProvider AccessTokenProvider { get; set; }
    }

    /// <summary>
    /// Unlike Katana's provider, this one has no ApplyChallenge, so a 401 challenge cannot be
    /// changed through it; the stub middleware writes the WWW-Authenticate header itself.
    /// </summary>
    public class OAuthBearerAuthenticationProvider
    {
        public virtual Task RequestToken(OAuthRequestTokenContext context) { return Task.FromResult<object>(null); }
        public virtual Task ValidateIdentity(OAuthValidateIdentityContext context) { return Task.FromResult<object>(null); }
    }

    public class OAuthRequestTokenContext : BaseContext
    {
        public OAuthRequestTokenContext(IOwinContext context, string token) : base(context) { Token = token; }
        public string Token { get; set; }
    }

    public class OAuthValidateIdentityContext : BaseValidatingTicketContext<OAuthBearerAuthenticationOptions>
    {
        public OAuthValidateIdentityContext(IOwinContext context, OAuthBearerAuthenticationOptions options, AuthenticationTicket ticket)
            : base(context, options, ticket) { }
    }
}
