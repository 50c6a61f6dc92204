// Stands in for Katana's OAuth authorization server middleware (the token endpoint) and bearer
// authentication middleware, with the app builder extensions that add them. Flow and error codes
// follow RFC 6749 as Katana does: client authentication, grant through the provider, TokenEndpoint
// callback, access token (and refresh token) through the token providers and formats, JSON reply.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Owin;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.DataHandler;
using Microsoft.Owin.Security.Infrastructure;
using Microsoft.Owin.Security.OAuth;
using Microsoft.Owin.Security.Provider;
using Newtonsoft.Json;

namespace Microsoft.Owin.Security.OAuth
{
    /// <summary>
    /// This derives from plain OwinMiddleware rather than Katana's authentication middleware, so
    /// the options' AuthenticationMode and AuthenticationType have no effect here; it only answers
    /// the token endpoint.
    /// </summary>
    public class OAuthAuthorizationServerMiddleware : OwinMiddleware
    {
        private readonly OAuthAuthorizationServerOptions _options;

        public OAuthAuthorizationServerMiddleware(OwinMiddleware next, OAuthAuthorizationServerOptions options) : base(next)
        {
            _options = options;
        }

        public override Task Invoke(IOwinContext context)
        {
            // The endpoint is matched on path alone, whereas Katana first asks the provider's
            // MatchEndpoint, which this stub's provider lacks.
            if (!_options.TokenEndpointPath.HasValue || context.Request.Path != _options.TokenEndpointPath) return Next.Invoke(context);
            // As in Katana, plain http requests are ignored (passed on) unless they are allowed.
            if (!_options.AllowInsecureHttp && string.Equals(context.Request.Scheme, Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase)) return Next.Invoke(context);
            return InvokeTokenEndpointAsync(context);
        }

        private async Task InvokeTokenEndpointAsync(IOwinContext context)
        {
            // This reads the wall clock, where Katana uses the options' SystemClock, so a test
            // cannot fix the time behind IssuedUtc, ExpiresUtc and the refresh-token expiry check.
            var currentUtc = DateTimeOffset.UtcNow;
            currentUtc = currentUtc.Subtract(TimeSpan.FromMilliseconds(currentUtc.Millisecond));
            var form = await context.Request.ReadFormAsync();

            var clientContext = new OAuthValidateClientAuthenticationContext(context, _options, form);
            await _options.Provider.ValidateClientAuthentication(clientContext);
            if (!clientContext.IsValidated)
            {
                if (!clientContext.HasError) clientContext.SetError("invalid_client");
                await SendErrorAsync(context, clientContext);
                return;
            }

            var tokenRequest = new TokenEndpointRequest(form);
            var validating = new OAuthValidateTokenRequestContext(context, _options, tokenRequest, clientContext);
            AuthenticationTicket ticket = null;
            if (tokenRequest.IsResourceOwnerPasswordCredentialsGrantType)
            {
                await _options.Provider.ValidateTokenRequest(validating);
                var grant = new OAuthGrantResourceOwnerCredentialsContext(context, _options, clientContext.ClientId, form.Get("username"), form.Get("password"), tokenRequest.Scope);
                if (validating.IsValidated) await _options.Provider.GrantResourceOwnerCredentials(grant);
                ticket = Outcome(validating, grant, "invalid_grant");
            }
            else if (tokenRequest.IsClientCredentialsGrantType)
            {
                await _options.Provider.ValidateTokenRequest(validating);
                if (validating.IsValidated)
                {
                    var grant = new OAuthGrantClientCredentialsContext(context, _options, clientContext.ClientId, tokenRequest.Scope);
                    await _options.Provider.GrantClientCredentials(grant);
                    ticket = Outcome(validating, grant, "unauthorized_client");
                }
            }
            else if (tokenRequest.IsRefreshTokenGrantType)
            {
                ticket = await RefreshTokenGrantAsync(context, validating, clientContext, form.Get("refresh_token"), currentUtc);
            }
            else if (tokenRequest.IsCustomExtensionGrantType)
            {
                await _options.Provider.ValidateTokenRequest(validating);
                var grant = new OAuthGrantCustomExtensionContext(context, _options, clientContext.ClientId, tokenRequest.GrantType, form);
                if (validating.IsValidated) await _options.Provider.GrantCustomExtension(grant);
                ticket = Outcome(validating, grant, "unsupported_grant_type");
            }
            else
            {
                validating.SetError("unsupported_grant_type");
            }
            if (ticket == null)
            {
                await SendErrorAsync(context, validating);
                return;
            }

            ticket.Properties.IssuedUtc = currentUtc;
            ticket.Properties.ExpiresUtc = currentUtc.Add(_options.AccessTokenExpireTimeSpan);
            var endpoint = new OAuthTokenEndpointContext(context, _options, ticket, tokenRequest);
            await _options.Provider.TokenEndpoint(endpoint);
            if (!endpoint.TokenIssued)
            {
                validating.SetError("invalid_grant");
                await SendErrorAsync(context, validating);
                return;
            }
            ticket = new AuthenticationTicket(endpoint.Identity, endpoint.Properties);

            var accessContext = new AuthenticationTokenCreateContext(context, _options.AccessTokenFormat, ticket);
            if (_options.AccessTokenProvider != null) await _options.AccessTokenProvider.CreateAsync(accessContext);
            var accessToken = string.IsNullOrEmpty(accessContext.Token) ? accessContext.SerializeTicket() : accessContext.Token;
            var accessExpiresUtc = ticket.Properties.ExpiresUtc;

            var refreshContext = new AuthenticationTokenCreateContext(context, _options.RefreshTokenFormat, accessContext.Ticket);
            if (_options.RefreshTokenProvider != null) await _options.RefreshTokenProvider.CreateAsync(refreshContext);
            var refreshToken = refreshContext.Token;

            var body = new StringWriter(CultureInfo.InvariantCulture);
            using (var writer = new JsonTextWriter(body))
            {
                writer.WriteStartObject();
                writer.WritePropertyName("access_token");
                writer.WriteValue(accessToken);
                writer.WritePropertyName("token_type");
                writer.WriteValue("bearer");
                if (accessExpiresUtc.HasValue)
                {
                    writer.WritePropertyName("expires_in");
                    writer.WriteValue((long)(accessExpiresUtc.Value - currentUtc).TotalSeconds);
                }
                if (!string.IsNullOrEmpty(refreshToken))
                {
                    writer.WritePropertyName("refresh_token");
                    writer.WriteValue(refreshToken);
                }
                foreach (var parameter in endpoint.AdditionalResponseParameters)
                {
                    writer.WritePropertyName(parameter.Key);
                    writer.WriteValue(parameter.Value);
                }
                writer.WriteEndObject();
            }
            await WriteJsonAsync(context, 200, body.ToString());
        }

        private async Task<AuthenticationTicket> RefreshTokenGrantAsync(IOwinContext context, OAuthValidateTokenRequestContext validating, BaseValidatingClientContext clientContext, string refreshToken, DateTimeOffset currentUtc)
        {
            var receive = new AuthenticationTokenReceiveContext(context, _options.RefreshTokenFormat, refreshToken ?? "");
            if (_options.RefreshTokenProvider != null) await _options.RefreshTokenProvider.ReceiveAsync(receive);
            var ticket = receive.Ticket;
            if (ticket == null || !ticket.Properties.ExpiresUtc.HasValue || ticket.Properties.ExpiresUtc < currentUtc)
            {
                validating.SetError("invalid_grant");
                return null;
            }
            await _options.Provider.ValidateTokenRequest(validating);
            var grant = new OAuthGrantRefreshTokenContext(context, _options, ticket, clientContext.ClientId);
            if (validating.IsValidated) await _options.Provider.GrantRefreshToken(grant);
            return Outcome(validating, grant, "invalid_grant");
        }

        private static AuthenticationTicket Outcome(OAuthValidateTokenRequestContext validating, BaseValidatingTicketContext<OAuthAuthorizationServerOptions> grant, string defaultError)
        {
            if (!validating.IsValidated) return null;
            if (!grant.IsValidated)
            {
                if (grant.HasError) validating.SetError(grant.Error, grant.ErrorDescription, grant.ErrorUri);
                else validating.SetError(defaultError);
                return null;
            }
            if (grant.Ticket == null)
            {
                validating.SetError(defaultError);
                return null;
            }
            return grant.Ticket;
        }

        private static Task SendErrorAsync<TOptions>(IOwinContext context, BaseValidatingContext<TOptions> validating)
        {
            var body = new StringWriter(CultureInfo.InvariantCulture);
            using (var writer = new JsonTextWriter(body))
            {
                writer.WriteStartObject();
                writer.WritePropertyName("error");
                writer.WriteValue(validating.HasError ? validating.Error : "invalid_request");
                if (validating.HasError && !string.IsNullOrEmpty(validating.ErrorDescription))
                {
                    writer.WritePropertyName("error_description");
                    writer.WriteValue(validating.ErrorDescription);
                }
                if (validating.HasError && !string.IsNullOrEmpty(validating.ErrorUri))
                {
                    writer.WritePropertyName("error_uri");
                    writer.WriteValue(validating.ErrorUri);
                }
                writer.WriteEndObject();
            }
            return WriteJsonAsync(context, 400, body.ToString());
        }

        private static Task WriteJsonAsync(IOwinContext context, int status, string json)
        {
            var bytes = Encoding.UTF8.GetBytes(json);
            var response = context.Response;
            response.StatusCode = status;
            response.ContentType = "application/json;charset=UTF-8";
            response.ContentLength = bytes.Length;
            response.Headers.Set("Cache-Control", "no-cache");
            response.Headers.Set("Pragma", "no-cache");
            response.Headers.Set("Expires", "-1");
            return response.WriteAsync(bytes);
        }
    }

    public class OAuthBearerAuthenticationMiddleware : AuthenticationMiddleware<OAuthBearerAuthenticationOptions>
    {
        public OAuthBearerAuthenticationMiddleware(OwinMiddleware next, OAuthBearerAuthenticationOptions options) : base(next, options)
        {
            if (Options.Provider == null) Options.Provider = new OAuthBearerAuthenticationProvider();
        }

        protected override async Task<AuthenticationTicket> AuthenticateCoreAsync(IOwinContext context)
        {
            string requestToken = null;
            var authorization = context.Request.Headers.Get("Authorization");
            if (!string.IsNullOrEmpty(authorization) && authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
                requestToken = authorization.Substring("Bearer ".Length).Trim();
            var requestTokenContext = new OAuthRequestTokenContext(context, requestToken);
            await Options.Provider.RequestToken(requestTokenContext);
            if (string.IsNullOrEmpty(requestTokenContext.Token)) return null;

            var receive = new AuthenticationTokenReceiveContext(context, Options.AccessTokenFormat, requestTokenContext.Token);
            if (Options.AccessTokenProvider != null) await Options.AccessTokenProvider.ReceiveAsync(receive);
            if (receive.Ticket == null) receive.DeserializeTicket(receive.Token);
            var ticket = receive.Ticket;
            if (ticket == null) return null;
            if (ticket.Properties.ExpiresUtc.HasValue && ticket.Properties.ExpiresUtc.Value < DateTimeOffset.UtcNow) return null;

            var validate = new OAuthValidateIdentityContext(context, Options, ticket);
            if (ticket.Identity != null && ticket.Identity.IsAuthenticated) validate.Validated();
            await Options.Provider.ValidateIdentity(validate);
            return validate.IsValidated ? validate.Ticket : null;
        }

        /// <summary>Adds the Bearer challenge to 401 answers (Katana's active-mode challenge).</summary>
        protected override Task<bool> InvokeCoreAsync(IOwinContext context)
        {
            // If the environment has no server.OnSendingHeaders hook, no challenge is ever added;
            // Katana's handler also applies challenges when it tears down after the rest of the
            // pipeline.
            if (!context.Environment.ContainsKey("server.OnSendingHeaders")) return Task.FromResult(false);
            context.Response.OnSendingHeaders(state =>
            {
                var response = context.Response;
                if (response.StatusCode != 401) return;
                var challenge = context.Authentication.AuthenticationResponseChallenge;
                // The header is written directly here, not through a provider ApplyChallenge
                // callback as Katana does.
                if (challenge == null ? Options.AuthenticationMode == AuthenticationMode.Active : challenge.AuthenticationTypes.Contains(Options.AuthenticationType))
                    response.Headers.Append("WWW-Authenticate", string.IsNullOrEmpty(Options.Realm) ? "Bearer" : "Bearer realm=\"" + Options.Realm + "\"");
            }, null);
            return Task.FromResult(false);
        }
    }
}

namespace Owin
{
    public static class OAuthAuthorizationServerExtensions
    {
        private const string Purpose = "Microsoft.Owin.Security.OAuth";

        public static IAppBuilder UseOAuthAuthorizationServer(this IAppBuilder app, OAuthAuthorizationServerOptions options)
        {
            if (options == null) throw new ArgumentNullException("options");
            // These defaults are filled into the caller's options here; Katana fills them in its
            // middleware constructor, along with default access and refresh token providers, so a
            // stub middleware created without this extension keeps a null Provider and null
            // formats.
            if (options.Provider == null) options.Provider = new OAuthAuthorizationServerProvider();
            if (options.AccessTokenFormat == null) options.AccessTokenFormat = new TicketDataFormat(app.CreateDataProtector(Purpose, "Access_Token", "v1"));
            if (options.RefreshTokenFormat == null) options.RefreshTokenFormat = new TicketDataFormat(app.CreateDataProtector(Purpose, "Refresh_Token", "v1"));
            return app.Use(typeof(OAuthAuthorizationServerMiddleware), options);
        }

        public static IAppBuilder UseOAuthBearerAuthentication(this IAppBuilder app, OAuthBearerAuthenticationOptions options)
        {
            if (options == null) throw new ArgumentNullException("options");
            // Katana's bearer middleware also supplies a default AccessTokenProvider; here a null
            // provider is simply skipped when a token is received.
            if (options.AccessTokenFormat == null) options.AccessTokenFormat = new TicketDataFormat(app.CreateDataProtector(Purpose, "Access_Token", "v1"));
            return app.Use(typeof(OAuthBearerAuthenticationMiddleware), options);
        }
    }
}
