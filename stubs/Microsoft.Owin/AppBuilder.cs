// Stands in for Katana's Microsoft.Owin.Builder.AppBuilder (the pipeline that middleware is added
// to) and Microsoft.Owin.Extensions' stage markers (no effect outside the IIS pipeline, as in Katana).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Owin;

namespace Microsoft.Owin.Builder
{
    public class AppBuilder : IAppBuilder
    {
        private readonly List<Tuple<object, object[]>> _middleware = new List<Tuple<object, object[]>>();

        public AppBuilder() : this(new Dictionary<string, object>(StringComparer.Ordinal)) { }
        private AppBuilder(IDictionary<string, object> properties) { Properties = properties; }

        public IDictionary<string, object> Properties { get; private set; }

        /// <summary>Takes an <see cref="OwinMiddleware"/> type, built with (next, args...).</summary>
        public IAppBuilder Use(object middleware, params object[] args)
        {
            var type = middleware as Type;
            // Katana's AppBuilder also accepts delegates, middleware instances and other types
            // with a suitable constructor. This stub refuses everything except OwinMiddleware
            // subclasses.
            if (type == null || !typeof(OwinMiddleware).IsAssignableFrom(type))
                throw new NotSupportedException("Only OwinMiddleware types can be added to this pipeline.");
            _middleware.Add(Tuple.Create(middleware, args ?? new object[0]));
            return this;
        }

        public IAppBuilder New() { return new AppBuilder(Properties); }

        /// <summary>Builds Func&lt;IDictionary&lt;string, object&gt;, Task&gt;; the end of the pipeline answers 404.</summary>
        public object Build(Type returnType)
        {
            // returnType is ignored and the result is always this one delegate type. Katana
            // instead converts the app to the type it is asked for.
            OwinMiddleware next = new NotFound();
            for (int i = _middleware.Count - 1; i >= 0; i--)
            {
                var args = new object[] { next }.Concat(_middleware[i].Item2).ToArray();
                next = (OwinMiddleware)Activator.CreateInstance((Type)_middleware[i].Item1, args);
            }
            var first = next;
            Func<IDictionary<string, object>, Task> app = env => first.Invoke(new OwinContext(env));
            return app;
        }

        private sealed class NotFound : OwinMiddleware
        {
            public NotFound() : base(null) { }
            public override Task Invoke(IOwinContext context)
            {
                context.Response.StatusCode = 404;
                return Task.FromResult(0);
            }
        }
    }
}

namespace Microsoft.Owin.Extensions
{
    public enum PipelineStage { Authenticate, PostAuthenticate, Authorize, PostAuthorize, ResolveCache, PostResolveCache, MapHandler, PostMapHandler, AcquireState, PostAcquireState, PreHandlerExecute }
}

namespace Owin
{
    using Microsoft.Owin.Extensions;

    public static class MapExtensions
    {
        public static IAppBuilder UseStageMarker(this IAppBuilder app, PipelineStage stage) { return app; }
    }
}
