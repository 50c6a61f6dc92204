using System.Security.Claims;
using System.Threading.Tasks;
using System.Web.Mvc;
using FENNOLIN.SL.Managers;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.OAuth;

namespace ObdaTra.Provider
{
    /// <summary>
    /// The site's token grant: a user name (or e-mail) and password checked by the user manager.
    /// </summary>
    public class GartevioOAuthAuthorizationServerProvider : OAuthAuthorizationServerProvider
    {
        public override async Task GrantResourceOwnerCredentials(OAuthGrantResourceOwnerCredentialsContext context)
        {
            var manager = DependencyResolver.Current.GetService<GartevioAppUserManager>();
            var user = await manager.FindByNameAsync(context.UserName) ?? await manager.FindByEmailAsync(context.UserName);
            if (user == null || !await manager.CheckPasswordAsync(user, context.Password))
            {
                context.SetError("The user name or password is incorrect.");
                context.Rejected();
                return;
            }
            var identity = await manager.CreateIdentityAsync(user, context.Options.AuthenticationType);
            identity.AddClaim(new Claim("CustomGrantType", "resource"));
            context.Validated(new AuthenticationTicket(identity, new AuthenticationProperties { IsPersistent = true }));
        }
    }
}
