// Stands in for Autofac.Integration.Owin's UseAutofacMiddleware: each OWIN request gets a lifetime
// scope tagged "AutofacWebRequest" (with the request's IOwinContext registered in it), kept in the
// environment under "autofac:OwinLifetimeScope" and disposed when the request ends.
using System;
using System.Threading.Tasks;
using Autofac;
using Autofac.Core.Lifetime;
using Autofac.Integration.Owin;
using Microsoft.Owin;

namespace Autofac.Integration.Owin
{
    public class AutofacLifetimeScopeMiddleware : OwinMiddleware
    {
        internal const string LifetimeScopeKey = "autofac:OwinLifetimeScope";
        private readonly ILifetimeScope _container;

        public AutofacLifetimeScopeMiddleware(OwinMiddleware next, ILifetimeScope container) : base(next)
        {
            _container = container ?? throw new ArgumentNullException("container");
        }

        public override async Task Invoke(IOwinContext context)
        {
            using (var scope = _container.BeginLifetimeScope(MatchingScopeLifetimeTags.RequestLifetimeScopeTag, b => b.RegisterInstance(context).As<IOwinContext>()))
            {
                context.Set(LifetimeScopeKey, scope);
                try
                {
                    await Next.Invoke(context);
                }
                finally
                {
                    context.Environment.Remove(LifetimeScopeKey);
                }
            }
        }
    }
}

namespace Owin
{
    public static class AutofacAppBuilderExtensions
    {
        public static IAppBuilder UseAutofacMiddleware(this IAppBuilder app, ILifetimeScope container)
        {
            if (app == null) throw new ArgumentNullException("app");
            return app.Use(typeof(AutofacLifetimeScopeMiddleware), container);
        }
    }
}
