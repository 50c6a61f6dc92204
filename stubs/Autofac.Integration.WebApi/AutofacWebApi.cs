// Stands in for Autofac.Integration.WebApi: AutofacWebApiDependencyResolver (each Web API request
// gets a lifetime scope tagged "AutofacWebRequest", so InstancePerRequest components live for the
// request), RegisterApiControllers, RegisterWebApiFilterProvider (filter attributes get their
// properties injected) and RegisterHttpRequestMessage (the current request can be resolved).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Dependencies;
using System.Web.Http.Filters;
using Autofac.Builder;
using Autofac.Core.Lifetime;
using Autofac.Features.Scanning;

namespace Autofac.Integration.WebApi
{
    public class AutofacWebApiDependencyResolver : IDependencyResolver
    {
        private readonly ILifetimeScope _container;
        private readonly IDependencyScope _rootScope;

        public AutofacWebApiDependencyResolver(ILifetimeScope container)
        {
            _container = container ?? throw new ArgumentNullException("container");
            _rootScope = new AutofacWebApiDependencyScope(container);
        }

        public ILifetimeScope Container { get { return _container; } }

        public object GetService(Type serviceType) { return _rootScope.GetService(serviceType); }
        public IEnumerable<object> GetServices(Type serviceType) { return _rootScope.GetServices(serviceType); }

        public IDependencyScope BeginScope()
        {
            return new AutofacWebApiDependencyScope(_container.BeginLifetimeScope(MatchingScopeLifetimeTags.RequestLifetimeScopeTag));
        }

        /// <summary>
        /// Disposing the resolver does nothing in this stub, while the library's resolver disposes
        /// its root dependency scope, and that scope wraps the container passed in.
        /// </summary>
        public void Dispose() { }
    }

    public class AutofacWebApiDependencyScope : IDependencyScope
    {
        private readonly ILifetimeScope _lifetimeScope;

        public AutofacWebApiDependencyScope(ILifetimeScope lifetimeScope) { _lifetimeScope = lifetimeScope; }

        public ILifetimeScope LifetimeScope { get { return _lifetimeScope; } }

        public object GetService(Type serviceType) { return _lifetimeScope.ResolveOptional(serviceType); }

        public IEnumerable<object> GetServices(Type serviceType)
        {
            if (!_lifetimeScope.IsRegistered(serviceType)) return Enumerable.Empty<object>();
            var enumerableType = typeof(IEnumerable<>).MakeGenericType(serviceType);
            return (IEnumerable<object>)_lifetimeScope.Resolve(enumerableType);
        }

        public void Dispose() { _lifetimeScope.Dispose(); }
    }

    /// <summary>Attribute filters as Web API finds them, with their properties injected from the container.</summary>
    public class AutofacWebApiFilterProvider : IFilterProvider
    {
        private readonly ActionDescriptorFilterProvider _filterProvider = new ActionDescriptorFilterProvider();

        public IEnumerable<FilterInfo> GetFilters(HttpConfiguration configuration, HttpActionDescriptor actionDescriptor)
        {
            // Only the attribute filters that Web API finds come back here, with their properties
            // injected. The library's provider also adds filters registered in the container for
            // the controller or action, such as IAutofacActionFilter registrations, and this stub
            // never returns those.
            var filters = _filterProvider.GetFilters(configuration, actionDescriptor).ToList();
            var resolver = configuration.DependencyResolver as AutofacWebApiDependencyResolver;
            if (resolver != null)
                foreach (var filter in filters) resolver.Container.InjectProperties(filter.Instance);
            return filters;
        }
    }

    /// <summary>Makes the current HttpRequestMessage resolvable in the request's lifetime scope.</summary>
    public class CurrentRequestHandler : DelegatingHandler
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var scope = request.GetDependencyScope() as AutofacWebApiDependencyScope;
            if (scope != null)
            {
                var registration = RegistrationBuilder.ForDelegate((c, p) => request)
                    .InstancePerMatchingLifetimeScope(MatchingScopeLifetimeTags.RequestLifetimeScopeTag)
                    .ExternallyOwned()
                    .CreateRegistration();
                scope.LifetimeScope.ComponentRegistry.Register(registration);
            }
            return base.SendAsync(request, cancellationToken);
        }
    }

    public static class RegistrationExtensions
    {
        public static IRegistrationBuilder<object, ScanningActivatorData, DynamicRegistrationStyle> RegisterApiControllers(this ContainerBuilder builder, params Assembly[] controllerAssemblies)
        {
            return builder.RegisterAssemblyTypes(controllerAssemblies)
                .Where(t => typeof(IHttpController).IsAssignableFrom(t) && !t.IsAbstract && t.Name.EndsWith("Controller", StringComparison.Ordinal))
                .InstancePerRequest();
        }

        public static void RegisterWebApiFilterProvider(this ContainerBuilder builder, HttpConfiguration configuration)
        {
            if (configuration == null) throw new ArgumentNullException("configuration");
            configuration.Services.RemoveAll(typeof(IFilterProvider), provider => provider is ActionDescriptorFilterProvider);
            builder.RegisterType<AutofacWebApiFilterProvider>().As<IFilterProvider>().SingleInstance();
        }

        public static void RegisterHttpRequestMessage(this ContainerBuilder builder, HttpConfiguration config)
        {
            if (config == null) throw new ArgumentNullException("config");
            if (!config.MessageHandlers.OfType<CurrentRequestHandler>().Any()) config.MessageHandlers.Insert(0, new CurrentRequestHandler());
        }
    }
}
