/*
 * Sets up URL routing. Generated URLs are made lowercase with a trailing slash, and static and
 * handler paths are kept away from MVC. Attribute routes are added ahead of three conventional
 * routes, which are tried in the order they are added.
 */
using System.Web.Mvc;
using System.Web.Routing;

namespace ObdaTra
{
    /// <summary>
    /// RouteConfig
    /// </summary>
    public static class RouteConfig
    {
        /// <summary>
        /// RegisterRoutes
        /// </summary>
        /// <param name="routes"></param>
        public static void RegisterRoutes(RouteCollection routes)
        {
            // These flags shape URLs built by the routing helpers: controller Home with action
            // About gives /home/about/. FilterConfig's canonical redirect reads them too, so this
            // method must run before RegisterGlobalFilters.
            routes.AppendTrailingSlash = true;
            routes.LowercaseUrls = true;

            // Requests for ignored paths go to their own handlers or static files instead of to a
            // controller.
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            routes.IgnoreRoute("Content/{*pathInfo}");
            routes.IgnoreRoute("Scripts/{*pathInfo}");
            routes.IgnoreRoute("Error/Forbidden.html");
            routes.IgnoreRoute("Error/GatewayTimeout.html");
            routes.IgnoreRoute("Error/ServiceUnavailable.html");
            routes.IgnoreRoute("humans.txt");

            // Attribute routes are added before the conventional ones, so they are matched first.
            routes.MapMvcAttributeRoutes();

            routes.MapRoute(
                name: "Default",
                url: "{controller}/{action}/{id}",
                defaults: new { controller = "Home", action = "Index", id = UrlParameter.Optional }
            );
            routes.MapRoute(
                name: "User",
                url: "{controller}/{action}/{id}",
                defaults: new { controller = "Home", action = "Index", id = UrlParameter.Optional },
                namespaces: new[] { "ObdaTra.Areas.User.Controllers" }
            );
            // The Admin prefix adds a fourth segment. /admin/users/edit/5 has too many segments
            // for the two routes above, so it maps here to controller users, action edit and id 5
            // in the Admin controllers namespace.
            routes.MapRoute(
                name: "Admin",
                url: "Admin/{controller}/{action}/{id}",
                defaults: new { controller = "Home", action = "Index", id = UrlParameter.Optional },
                namespaces: new[] { "ObdaTra.Areas.Admin.Controllers" }
            );
        }
    }
}
