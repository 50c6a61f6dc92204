// Stands in for Katana's System.Web host extensions (HttpContext / HttpContextBase.GetOwinContext):
// the OWIN context of an ASP.NET request, kept in HttpContext.Items["owin.Environment"]. When no
// OWIN pipeline made one, an environment is made from the ASP.NET request (method, paths, query,
// headers, body streams, user, client address) on first use in the request.
using System;
using System.Collections.Generic;
using Microsoft.Owin;

namespace System.Web
{
    public static class HttpContextExtensions
    {
        private const string EnvironmentKey = "owin.Environment";

        public static IOwinContext GetOwinContext(this HttpContext context)
        {
            if (context == null) throw new ArgumentNullException("context");
            return new HttpContextWrapper(context).GetOwinContext();
        }

        public static IOwinContext GetOwinContext(this HttpContextBase context)
        {
            if (context == null) throw new ArgumentNullException("context");
            var environment = context.Items[EnvironmentKey] as IDictionary<string, object>;
            // When no environment is stored, this stub builds one from the ASP.NET request and
            // keeps it for the rest of that request, unlike Katana, which throws
            // InvalidOperationException when no OWIN pipeline set one up.
            if (environment == null)
            {
                environment = Create(context);
                context.Items[EnvironmentKey] = environment;
            }
            return new OwinContext(environment);
        }

        private static IDictionary<string, object> Create(HttpContextBase context)
        {
            var request = context.Request;
            var headers = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
            foreach (string key in request.Headers.AllKeys) headers[key] = request.Headers.GetValues(key);
            var pathBase = request.ApplicationPath ?? "";
            if (pathBase == "/") pathBase = "";
            var relative = request.AppRelativeCurrentExecutionFilePath ?? "~/";
            return new Dictionary<string, object>(StringComparer.Ordinal)
            {
                ["owin.Version"] = "1.0",
                ["owin.RequestMethod"] = request.HttpMethod,
                ["owin.RequestScheme"] = request.Url.Scheme,
                ["owin.RequestPathBase"] = pathBase,
                ["owin.RequestPath"] = relative.Substring(1) + request.PathInfo,
                ["owin.RequestQueryString"] = request.Url.Query.TrimStart('?'),
                ["owin.RequestHeaders"] = headers,
                ["owin.RequestBody"] = request.InputStream,
                ["owin.ResponseHeaders"] = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase),
                ["owin.ResponseBody"] = context.Response.OutputStream,
                ["server.User"] = context.User,
                ["server.RemoteIpAddress"] = request.UserHostAddress,
                ["server.IsLocal"] = request.IsLocal,
                ["System.Web.HttpContextBase"] = context
            };
        }
    }
}
