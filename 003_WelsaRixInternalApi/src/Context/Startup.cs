/*
 * Sets up the OWIN pipeline for the Web API. The constructor reads the issuer, audience id,
 * audience secret and token lifetime from app settings and builds one shared JWT token format.
 * Configure then builds the Autofac container and the Web API configuration. After that it
 * registers middleware in this order: CORS, the OAuth token server, OAuth bearer validation, JWT
 * bearer validation, Autofac, and Web API. The container must exist before the OAuth options are
 * built, because those options resolve their providers from it.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Reflection;
using System.Web.Http;
using Autofac;
using Autofac.Features.Variance;
using Autofac.Integration.Owin;
using Autofac.Integration.WebApi;
using WelsaRix.Internal.Api.Installers;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Providers;
using log4net;
using log4net.Config;
using Microsoft.Owin;
using Microsoft.Owin.Cors;
using Microsoft.Owin.Extensions;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.Jwt;
using Microsoft.Owin.Security.OAuth;
using Newtonsoft.Json.Serialization;
using Owin;

namespace WelsaRix.Internal.Api.Context
{
    public class Startup
    {
        private readonly string _issuer;
        private readonly string _audienceId;
        private readonly string _audienceSecret;
        private readonly string _tokenExpiration;
        /// <summary>
        /// One instance serves as both the access and the refresh token format, so both kinds of
        /// token are written and read the same way.
        /// </summary>
        private readonly GartevioJwtTokenFormat _tokenFormat;

        public static ILog Log { get; set; }
        /// <summary>
        /// Static, so the container built by the most recent Configure call replaces any earlier
        /// one.
        /// </summary>
        public static IContainer Container { get; private set; }
        public HttpConfiguration Config { get; private set; }

        public Startup()
        {
            _issuer = ConfigurationManager.AppSettings["ServerHostUrl"];
            _audienceId = ConfigurationManager.AppSettings["ServerAudienceId"];
            _audienceSecret = ConfigurationManager.AppSettings["ServerAudienceSecret"];
            _tokenFormat = new GartevioJwtTokenFormat(_audienceId, _issuer, _audienceSecret);
            _tokenExpiration = ConfigurationManager.AppSettings["TokenExpiration"];
            Log = LogManager.GetLogger(typeof(ServiceApi));
        }

        public void Configure(IAppBuilder app)
        {
            // The container is built and Web API is configured before any middleware is added,
            // because the OAuth options below resolve their providers from Container.
            Config = new HttpConfiguration();
            Container = CreateContainer(Config);
            ConfigureHttp(Config, Container);

            app.UseCors(CorsOptions.AllowAll);

            // AllowInsecureHttp is true only when the setting equals "true", ignoring case; a
            // missing or other value gives false. Token lifetime is in hours, so "8" gives 8
            // hours. A missing TokenExpiration converts to 0 hours, and a non-numeric one throws
            // here.
            var provider = new OAuthAuthorizationServerOptions()
            {
                AllowInsecureHttp = "true".Equals(ConfigurationManager.AppSettings["AllowInsecureHttp"], StringComparison.OrdinalIgnoreCase),
                TokenEndpointPath = new PathString("/OAuth/Token"),
                AccessTokenExpireTimeSpan = TimeSpan.FromHours(Convert.ToInt32(_tokenExpiration)),
                Provider = Container.Resolve<OAuthAuthorizationServerProvider>(),
                RefreshTokenProvider = Container.Resolve<RefreshTokenProvider>(),
                AccessTokenProvider = Container.Resolve<AccessTokenProvider>(),
                AccessTokenFormat = _tokenFormat,
                RefreshTokenFormat = _tokenFormat
            };

            app.UseOAuthAuthorizationServer(provider);
            // Bearer validation copies format, type and mode from the server options, so tokens
            // issued at /OAuth/Token are read with the same GartevioJwtTokenFormat.
            app.UseOAuthBearerAuthentication(new OAuthBearerAuthenticationOptions()
            {
                AccessTokenFormat = provider.AccessTokenFormat,
                AuthenticationType = provider.AuthenticationType,
                AuthenticationMode = provider.AuthenticationMode,
                AccessTokenProvider = provider.AccessTokenProvider,
                Description = provider.Description
            });

            // A second validator for JWTs whose audience is _audienceId. Their signatures are
            // checked against the audience secret, which is decoded from Base64Url. Active mode
            // authenticates every request without waiting for a challenge.
            var jwtTokenOptions = new JwtBearerAuthenticationOptions()
            {
                AuthenticationMode = AuthenticationMode.Active,
                AllowedAudiences = new[] { _audienceId },
                IssuerSecurityKeyProviders = new IIssuerSecurityKeyProvider[] {
                    new SymmetricKeyIssuerSecurityKeyProvider(_audienceId, Microsoft.Owin.Security.DataHandler.
                    Encoder.TextEncodings.Base64Url.Decode(ConfigurationManager.AppSettings["ServerAudienceSecret"]))
                },
                TokenHandler = new JwtSecurityTokenHandler()
            };
            app.UseJwtBearerAuthentication(jwtTokenOptions);

            // Added after the authentication middleware and before Web API, so controllers see the
            // authenticated user and the request lifetime scope.
            app.UseAutofacMiddleware(Container);
            app.UseWebApi(Config);
        }

        private IContainer CreateContainer(HttpConfiguration config)
        {
            var builder = new ContainerBuilder();
            var executingAssembly = Assembly.GetExecutingAssembly();
            // Lets a registration for a base type satisfy requests for a derived type in
            // contravariant generic interfaces, such as handler interfaces.
            builder.RegisterSource(new ContravariantRegistrationSource());

            // Each call registers the modules of the given type found in this assembly.
            builder.RegisterAssemblyModules<DataModuleInstaller>(executingAssembly);
            builder.RegisterAssemblyModules<WebModuleInstaller>(executingAssembly);
            builder.RegisterAssemblyModules<MediatorInstaller>(executingAssembly);
            builder.RegisterAssemblyModules<BusinessProcessInstaller>(executingAssembly);
            builder.RegisterAssemblyModules<EntityTypeMapperInstaller>(executingAssembly);

            builder.RegisterApiControllers(executingAssembly);
            builder.RegisterWebApiFilterProvider(config);
            builder.RegisterHttpRequestMessage(config);

            return builder.Build();
        }
        private void ConfigureHttp(HttpConfiguration config, IContainer container)
        {
            // Attribute routes are mapped first, so they are matched before the convention route.
            config.MapHttpAttributeRoutes();

            // For example, api/orders/get/5 selects controller orders, action get and id 5; the id
            // segment may be left out.
            config.Routes.MapHttpRoute(
                name: "WelsaRixApi",
                routeTemplate: "api/{controller}/{action}/{id}",
                defaults: new { id = RouteParameter.Optional });


            // First throws if no JSON formatter is present. Camel casing turns a property OrderId
            // into orderId.
            config.Formatters.OfType<System.Net.Http.Formatting.JsonMediaTypeFormatter>().First().SerializerSettings.ContractResolver = new CamelCasePropertyNamesContractResolver();
            // Without the XML formatter, responses are always JSON, whatever the Accept header
            // asks for.
            config.Formatters.Remove(config.Formatters.XmlFormatter);

            // Controllers and filters are resolved from the same container as the middleware.
            config.DependencyResolver = new AutofacWebApiDependencyResolver(container);

            // Global filters, applied to every action and added in this order.
            config.Filters.Add(new ApiValidationFilterAttribute());
            config.Filters.Add(new InternalLogFilterAttribute());
            config.Filters.Add(new ErrorHandlerFilterAttribute());
        }
    }
}
