// Stands in for Katana's Microsoft.Owin.Cors: CorsOptions (AllowAll: any origin, header and method,
// with credentials) and the middleware that answers preflight requests and adds the CORS headers
// to the others.
using System;
using System.Threading.Tasks;
using Microsoft.Owin;
using Microsoft.Owin.Cors;

namespace Microsoft.Owin.Cors
{
    public class CorsOptions
    {
        public static CorsOptions AllowAll
        {
            get { return new CorsOptions { AllowAnyOrigin = true, AllowAnyHeader = true, AllowAnyMethod = true, SupportsCredentials = true }; }
        }

        public bool AllowAnyOrigin { get; set; }
        public bool AllowAnyHeader { get; set; }
        public bool AllowAnyMethod { get; set; }
        public bool SupportsCredentials { get; set; }
    }

    public class CorsMiddleware : OwinMiddleware
    {
        private readonly CorsOptions _options;

        public CorsMiddleware(OwinMiddleware next, CorsOptions options) : base(next) { _options = options; }

        public override Task Invoke(IOwinContext context)
        {
            var request = context.Request;
            var origin = request.Headers.Get("Origin");
            // Only AllowAnyOrigin is honoured here, and when it is false every request passes on
            // with no CORS headers, since these options hold no origin list; the library's
            // CorsOptions instead carry a full CorsPolicy through a policy provider.
            if (string.IsNullOrEmpty(origin) || !_options.AllowAnyOrigin) return Next.Invoke(context);

            var headers = context.Response.Headers;
            // With credentials the origin is echoed, since "*" may not be used with them.
            headers.Set("Access-Control-Allow-Origin", _options.SupportsCredentials ? origin : "*");
            if (_options.SupportsCredentials) headers.Set("Access-Control-Allow-Credentials", "true");

            var requestedMethod = request.Headers.Get("Access-Control-Request-Method");
            if (!string.Equals(request.Method, "OPTIONS", StringComparison.OrdinalIgnoreCase) || string.IsNullOrEmpty(requestedMethod))
                return Next.Invoke(context);

            if (_options.AllowAnyMethod) headers.Set("Access-Control-Allow-Methods", requestedMethod);
            var requestedHeaders = request.Headers.Get("Access-Control-Request-Headers");
            if (_options.AllowAnyHeader && !string.IsNullOrEmpty(requestedHeaders)) headers.Set("Access-Control-Allow-Headers", requestedHeaders);
            context.Response.StatusCode = 200;
            return Task.FromResult(0);
        }
    }
}

namespace Owin
{
    public static class CorsExtensions
    {
        public static IAppBuilder UseCors(this IAppBuilder app, CorsOptions options)
        {
            if (options == null) throw new ArgumentNullException("options");
            return app.Use(typeof(CorsMiddleware), options);
        }
    }
}
