/*
 * Registers web-request services in Autofac: wrappers for the current HTTP and OWIN contexts, the
 * user manager, token providers and the OAuth server provider. Loading the module also installs
 * the logging request context.
 */
using System.Reflection;
using System.Web;
using Autofac;
using WelsaRix.Internal.Api.Context;
using FENNOLIN.Log;
using FENNOLIN.SL.Managers;
using FENNOLIN.SL.Providers;
using Microsoft.AspNet.Identity;
using Microsoft.Owin;
using Microsoft.Owin.Security;
using Module = Autofac.Module;

namespace WelsaRix.Internal.Api.Installers
{
	public class WebModuleInstaller : Module
	{
		protected override void Load(ContainerBuilder builder)
		{
			// Each lambda reads HttpContext.Current when the service is resolved, not when it is
			// registered, so resolving outside a request thread finds no context.
			builder.Register(context => new HttpContextWrapper(HttpContext.Current)).As<HttpContextBase>();
			builder.Register(context => HttpContext.Current.GetOwinContext()).As<IOwinContext>();
			builder.Register(context => HttpContext.Current.GetOwinContext().Authentication).As<IAuthenticationManager>();

			builder.Register(ctx =>
			       new GartevioAppUserManager(ctx.Resolve<IUserStore<FENNOLIN.Entity.Identity.UserIdentity>>(), null, null, null, null)
			      ).OwnedByLifetimeScope();

			// One instance per lifetime scope, so resolves within the same scope share a provider.
			builder.RegisterType<AccessTokenProvider>().InstancePerLifetimeScope();
			builder.RegisterType<RefreshTokenProvider>().InstancePerLifetimeScope();

			builder.RegisterType<Providers.GartevioOAuthAuthorizationServerProvider>().As<Microsoft.Owin.Security.OAuth.OAuthAuthorizationServerProvider>();

			// Reads the request's upload; needs the current HttpRequestMessage (RegisterHttpRequestMessage).
			builder.RegisterType<MimeMultipartContentContext>().As<FENNOLIN.SL.Context.IMimeMultipartContentContext>();

			// Runs during Load, giving the log resolver a context whose username and IP are always
			// empty strings.
			LogRequestResolver.Init(new LogRequestContext());
		}
	}
}
