using System;
using System.Web.Http;

namespace WelsaRix.Internal.Api.Authorizations
{
    /// <summary>
    /// Lets through only callers whose bearer token carries the RENDERER role claim, which the OAuth
    /// server puts in the identity from the client's roles (see GartevioOAuthAuthorizationServerProvider).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class RendererAuthorizationAttribute : AuthorizeAttribute
    {
        public RendererAuthorizationAttribute()
        {
            Roles = "RENDERER";
        }
    }
}
