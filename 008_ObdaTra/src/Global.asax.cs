using System.Web;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Optimization;
using System.Web.Routing;
using Autofac;
using Autofac.Integration.Mvc;
using Autofac.Integration.WebApi;
using FENNOLIN.SL.Services;
using Microsoft.Owin.Builder;
using Microsoft.Owin.Security;
using ObdaTra.Services;

namespace ObdaTra
{
    /// <summary>
    /// The site's start (Global.asax): sign-in start-up, the container with the installers,
    /// the public API's Web API routes, areas, routes, filters and bundles.
    /// </summary>
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            log4net.Config.XmlConfigurator.Configure();
            var app = new AppBuilder();
            app.Properties["host.AppName"] = "ObdaTra";
            new Startup().Configuration(app);

            var assembly = typeof(MvcApplication).Assembly;
            var builder = new ContainerBuilder();
            builder.RegisterAssemblyModules(assembly);
            builder.RegisterModule<AutofacWebTypesModule>();
            builder.RegisterControllers(assembly);
            builder.RegisterApiControllers(assembly);
            builder.RegisterFilterProvider();
            builder.RegisterType<LoggingService>().As<ILoggingService>();
            builder.RegisterAssemblyTypes(assembly).Where(t => t.Name.EndsWith("Validator")).AsImplementedInterfaces();
            builder.Register(c => c.Resolve<HttpContextBase>().GetOwinContext().Authentication).As<IAuthenticationManager>().InstancePerRequest();
            var container = builder.Build();
            DependencyResolver.SetResolver(new AutofacDependencyResolver(container));
            // The public API (Areas/API): Web API's attribute routes, ahead of the MVC routes.
            GlobalConfiguration.Configure(config =>
            {
                config.MapHttpAttributeRoutes();
                config.DependencyResolver = new AutofacWebApiDependencyResolver(container);
            });

            AreaRegistration.RegisterAllAreas();
            RouteConfig.RegisterRoutes(RouteTable.Routes);
            FilterConfig.RegisterGlobalFilters(GlobalFilters.Filters);
            BundleConfig.RegisterBundles(BundleTable.Bundles);
        }

        protected void Application_AuthenticateRequest()
        {
            Startup.AuthenticateRequest(new HttpContextWrapper(Context));
        }

        protected void Application_EndRequest()
        {
            Startup.EndRequest(new HttpContextWrapper(Context));
        }
    }
}
