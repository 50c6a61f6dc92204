/*
 * Registers the application-level services in the Autofac container. These are a per-request UDP
 * broadcaster whose port comes from app settings, MediatR's mediator with its request and handler
 * types, every interface implementation in the service-layer assembly, and the FluentValidation
 * validators with the MVC validator provider. Identity, resource, hub and permission services are
 * registered as well. Registration order matters for the MVC validator provider, which follows the
 * assembly scans. Load also sets up a static SMTP auth resolver when the module is loaded, not
 * when anything is resolved.
 */
namespace ObdaTra.Installers
{
    using Autofac.Features.Variance;
    using FENNOLIN.Broadcast;
    using FENNOLIN.Permissions;
    using FENNOLIN.Permissions.Defaults;
    using ObdaTra.Hubs;
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using Autofac;
    using FluentValidation;
    using FluentValidation.Mvc;
    using MediatR;
    using FENNOLIN.SL.Managers;
    using FENNOLIN.SL.Context;
    using FENNOLIN.BP;
    using FENNOLIN.BP.Identity;
    using FENNOLIN.SL.Providers;
    using FENNOLIN.SL.Admin.DomainSettings.Smtp;
    using FENNOLIN.SL.Services.Identity;
    using System.Web.Mvc;

    public class ApplicationServiceModuleInstaller : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<MimeMultiparContentContext>().As<IMimeMultipartContentContext>();
            //Broadcast Messages

            builder.Register(ctx =>
            {
                // The port is read on each resolution. If the "BroadcasterPort" key is missing,
                // the indexer returns null and ToString throws. A non-numeric value makes
                // Convert.ToInt32 throw FormatException.
                return new UdpBroadcaster
                {
                    PortNo = Convert.ToInt32(ConfigurationManager.AppSettings["BroadcasterPort"].ToString())
                };

            }).AsSelf().InstancePerRequest();

            builder.RegisterType<IdentityCollaborator>().As<IIdentityCollaborator>();

            // Lets a request for a contravariant generic interface be met by a component
            // registered for a less-derived type argument.
            builder.RegisterSource(new ContravariantRegistrationSource());

            builder.RegisterAssemblyTypes(typeof(IMediator).Assembly).AsImplementedInterfaces();
            // IsClosedTypeOf keeps only types that implement a closed form of the open generic,
            // and each kept type is exposed as all of its interfaces.
            builder.RegisterAssemblyTypes(typeof(IRequest<>).Assembly)
                .Where(type => type.IsClosedTypeOf(typeof(IRequest<>)))
                .AsImplementedInterfaces();
            builder.RegisterAssemblyTypes(typeof(IRequestHandler<>).Assembly)
                .Where(type => type.IsClosedTypeOf(typeof(IRequestHandler<>)))
                .AsImplementedInterfaces();

            // MediatR resolves handlers through an IServiceProvider: the Autofac scope itself, whose
            // GetService yields null for a type the container cannot resolve and every registration for IEnumerable<T>.
            builder.Register<IServiceProvider>(ctx => (IServiceProvider)ctx.Resolve<ILifetimeScope>()).InstancePerLifetimeScope();

            var assembly = typeof(FENNOLIN.SL.Extension.AppExtensions).Assembly;
            builder.RegisterAssemblyTypes(assembly).AsImplementedInterfaces();
            // This second scan of the same assembly registers the Validator-named types again with
            // per-scope sharing. Since Autofac's default is the last registration, that lifetime
            // wins for them.
            builder.RegisterAssemblyTypes(assembly)
                .Where(t => t.Name.EndsWith("Validator"))
               .AsImplementedInterfaces()
               .InstancePerLifetimeScope();

            //must register after the call to RegisterAssemblyTypes to Override the default registration
            builder.RegisterType<FluentValidationModelValidatorProvider>().As<ModelValidatorProvider>();

            //register IvalidatorFactory
            builder.RegisterType<GartevioValidatorFactory>().As<IValidatorFactory>().SingleInstance();

            builder.RegisterType<SSOAuthProviderFactory>().AsSelf().SingleInstance();

            builder.RegisterType<ResourceHandler>().As<IResourceHandler>();

            builder.RegisterType<UserHub>().As<IUserHub>().InstancePerLifetimeScope();

            builder.RegisterType<PermissionManager>().As<IPermissionManager>();

            // This is a static call that runs once per module load, independent of any resolution.
            SmtpOAuthResolver.Init(new DefaultSmtpAuthContext());
        }
    }
}
