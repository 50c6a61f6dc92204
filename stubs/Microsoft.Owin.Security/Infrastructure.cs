// Stands in for Katana's Microsoft.Owin.Security.Infrastructure and .Provider: the token provider
// contract with its create/receive contexts, the provider context bases, and the base of
// authentication middleware (active mode adds the identity it finds to the request's user;
// every mode answers IAuthenticationManager.AuthenticateAsync for its authentication type).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.Owin;
using Microsoft.Owin.Security.Provider;

namespace Microsoft.Owin.Security.Provider
{
    public abstract class BaseContext
    {
        protected BaseContext(IOwinContext context) { OwinContext = context; }
        public IOwinContext OwinContext { get; private set; }
        public IOwinRequest Request { get { return OwinContext.Request; } }
        public IOwinResponse Response { get { return OwinContext.Response; } }
    }

    public abstract class BaseContext<TOptions> : BaseContext
    {
        protected BaseContext(IOwinContext context, TOptions options) : base(context) { Options = options; }
        public TOptions Options { get; private set; }
    }

    public abstract class BaseValidatingContext<TOptions> : BaseContext<TOptions>
    {
        protected BaseValidatingContext(IOwinContext context, TOptions options) : base(context, options) { }

        public bool IsValidated { get; private set; }
        public bool HasError { get; private set; }
        public string Error { get; private set; }
        public string ErrorDescription { get; private set; }
        public string ErrorUri { get; private set; }

        public virtual bool Validated()
        {
            IsValidated = true;
            HasError = false;
            return true;
        }

        public virtual void Rejected()
        {
            IsValidated = false;
            HasError = false;
        }

        public void SetError(string error) { SetError(error, null, null); }
        public void SetError(string error, string errorDescription) { SetError(error, errorDescription, null); }

        public void SetError(string error, string errorDescription, string errorUri)
        {
            Error = error;
            ErrorDescription = errorDescription;
            ErrorUri = errorUri;
            Rejected();
            HasError = true;
        }
    }

    public abstract class BaseValidatingTicketContext<TOptions> : BaseValidatingContext<TOptions>
    {
        protected BaseValidatingTicketContext(IOwinContext context, TOptions options, AuthenticationTicket ticket) : base(context, options)
        {
            Ticket = ticket;
        }

        public AuthenticationTicket Ticket { get; private set; }

        public bool Validated(AuthenticationTicket ticket)
        {
            Ticket = ticket;
            return Validated();
        }

        public bool Validated(ClaimsIdentity identity)
        {
            return Validated(new AuthenticationTicket(identity, Ticket != null ? Ticket.Properties : new AuthenticationProperties()));
        }
    }
}

namespace Microsoft.Owin.Security.Infrastructure
{
    public interface IAuthenticationTokenProvider
    {
        void Create(AuthenticationTokenCreateContext context);
        Task CreateAsync(AuthenticationTokenCreateContext context);
        void Receive(AuthenticationTokenReceiveContext context);
        Task ReceiveAsync(AuthenticationTokenReceiveContext context);
    }

    public class AuthenticationTokenCreateContext : BaseContext
    {
        private readonly ISecureDataFormat<AuthenticationTicket> _secureDataFormat;

        public AuthenticationTokenCreateContext(IOwinContext context, ISecureDataFormat<AuthenticationTicket> secureDataFormat, AuthenticationTicket ticket) : base(context)
        {
            _secureDataFormat = secureDataFormat ?? throw new ArgumentNullException("secureDataFormat");
            Ticket = ticket ?? throw new ArgumentNullException("ticket");
        }

        public string Token { get; protected set; }
        public AuthenticationTicket Ticket { get; protected set; }
        public string SerializeTicket() { return _secureDataFormat.Protect(Ticket); }
        public void SetToken(string tokenValue) { Token = tokenValue ?? throw new ArgumentNullException("tokenValue"); }
    }

    public class AuthenticationTokenReceiveContext : BaseContext
    {
        private readonly ISecureDataFormat<AuthenticationTicket> _secureDataFormat;

        public AuthenticationTokenReceiveContext(IOwinContext context, ISecureDataFormat<AuthenticationTicket> secureDataFormat, string token) : base(context)
        {
            _secureDataFormat = secureDataFormat ?? throw new ArgumentNullException("secureDataFormat");
            Token = token ?? throw new ArgumentNullException("token");
        }

        public string Token { get; protected set; }
        public AuthenticationTicket Ticket { get; protected set; }
        public void DeserializeTicket(string protectedData) { Ticket = _secureDataFormat.Unprotect(protectedData); }
        public void SetTicket(AuthenticationTicket ticket) { Ticket = ticket ?? throw new ArgumentNullException("ticket"); }
    }

    public abstract class AuthenticationMiddleware<TOptions> : OwinMiddleware where TOptions : AuthenticationOptions
    {
        protected AuthenticationMiddleware(OwinMiddleware next, TOptions options) : base(next)
        {
            Options = options ?? throw new ArgumentNullException("options");
        }

        public TOptions Options { get; set; }

        /// <summary>Reads the request's credentials; null when it carries none that are valid.</summary>
        protected abstract Task<AuthenticationTicket> AuthenticateCoreAsync(IOwinContext context);

        /// <summary>
        /// Katana's AuthenticationMiddleware builds an AuthenticationHandler for each request.
        /// After the rest of the pipeline has run, that handler writes challenges, sign-ins and
        /// sign-outs to the response. This stub only authenticates, offers the result through the
        /// authentication hook, and may answer the request itself. It does nothing to the response
        /// afterwards.
        /// </summary>
        public override async Task Invoke(IOwinContext context)
        {
            Task<AuthenticationTicket> once = null;
            Func<Task<AuthenticationTicket>> authenticate = () => once ?? (once = AuthenticateCoreAsync(context));
            var prior = context.Get<Func<string[], Task<IEnumerable<AuthenticateResult>>>>(AuthenticationManager.AuthenticateKey);
            Func<string[], Task<IEnumerable<AuthenticateResult>>> hook = async types =>
            {
                var results = new List<AuthenticateResult>();
                if (types == null || types.Contains(Options.AuthenticationType, StringComparer.Ordinal))
                {
                    var found = await authenticate();
                    if (found != null && found.Identity != null) results.Add(new AuthenticateResult(found.Identity, found.Properties, Options.Description));
                }
                if (prior != null) results.AddRange(await prior(types));
                return results;
            };
            context.Set(AuthenticationManager.AuthenticateKey, hook);

            if (Options.AuthenticationMode == AuthenticationMode.Active)
            {
                var ticket = await authenticate();
                if (ticket != null && ticket.Identity != null) AddUserIdentity(context, ticket.Identity);
            }
            if (!await InvokeCoreAsync(context)) await Next.Invoke(context);
        }

        /// <summary>Lets a middleware answer the request itself (true) instead of passing it on.</summary>
        protected virtual Task<bool> InvokeCoreAsync(IOwinContext context) { return Task.FromResult(false); }

        /// <summary>The new identity comes first; authenticated identities already on the user stay.</summary>
        protected static void AddUserIdentity(IOwinContext context, ClaimsIdentity identity)
        {
            var principal = new ClaimsPrincipal(identity);
            // A user that is not a ClaimsPrincipal is dropped here. Katana's helper keeps that
            // user's identity when it is authenticated.
            var existing = context.Request.User as ClaimsPrincipal;
            if (existing != null)
                foreach (var other in existing.Identities.Where(i => i.IsAuthenticated)) principal.AddIdentity(other);
            context.Request.User = principal;
        }
    }
}
