/*
 * Registers identity and OAuth services: token providers, data protection, a user context over the
 * OWIN authentication manager, user and sign-in managers, the OAuth server provider and a JWT
 * ticket format. Several factories read static values from Startup when they are resolved. Those
 * values must therefore be assigned before the first resolution in a scope, and a per-scope
 * instance keeps whatever values it saw then.
 */
namespace ObdaTra.Installers
{
    using FENNOLIN.Permissions;
    using Autofac;
    using FENNOLIN.Entity.Identity;
    using FENNOLIN.SL.Context;
    using FENNOLIN.SL.Managers;
    using Microsoft.Owin.Security;
    using Microsoft.AspNet.Identity;
    using Microsoft.Owin.Security.DataProtection;
    using FENNOLIN.SL.Providers;
    using ObdaTra.Provider;
    using Microsoft.Owin.Security.OAuth;

    public class DomainServiceModuleInstaller : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<GoogleAuthenticatorTokenProvider>().AsSelf().InstancePerLifetimeScope();

            builder.Register<EmailTokenProvider<UserIdentity>>(ctx =>
            {
                var token = new EmailTokenProvider<UserIdentity>();
                token.Subject = "Your OTP Code";
                // ASP.NET Identity formats the body with the generated code in place of {0}.
                token.BodyFormat = "Hello, </br> <p>You have requested for OTP code. Your OTP: <strong>{0}</strong></p></br></br> Note: Do not share OTP with anyone.";
                return token;

            }).AsSelf().InstancePerLifetimeScope();

            builder.Register<IDataProtectionProvider>(ctx =>
            {
                // Startup's static value is returned as it stands when resolved. Because of
                // per-scope caching, the whole scope then shares that one value.
                var dataProtectionProvider = Startup.DataProtectionProvider;

                return dataProtectionProvider;
            }).As<IDataProtectionProvider>().InstancePerLifetimeScope();

            builder.Register(ctx =>
            {
                return new AuthUserContext(ctx.Resolve<IAuthenticationManager>());

            }).As<IAuthUserContext>();

            builder.Register(ctx =>
            {
                // Resolving this needs all five dependencies, including the permission manager
                // registered by the application module.
                return new GartevioAppUserManager(ctx.Resolve<IUserStore<UserIdentity>>(), ctx.Resolve<IDataProtectionProvider>(), ctx.Resolve<EmailTokenProvider<UserIdentity>>(), ctx.Resolve<GoogleAuthenticatorTokenProvider>(), ctx.Resolve<IPermissionManager>());

            }).OwnedByLifetimeScope();

            builder.RegisterType<RefreshTokenProvider>().InstancePerLifetimeScope();
            builder.RegisterType<AccessTokenProvider>().InstancePerLifetimeScope();
            // No lifetime is set, so each resolve creates a new provider.
            builder.RegisterType<GartevioOAuthAuthorizationServerProvider>().As<OAuthAuthorizationServerProvider>();

            builder.Register(ctx =>
            {
                // The audience, issuer and symmetric key are read from Startup once per scope.
                return new GartevioJwtTokenFormat(Startup.AudienceId, Startup.Issuer, Startup.SymmetricKey);

            }).As<ISecureDataFormat<AuthenticationTicket>>().InstancePerLifetimeScope();

            builder.RegisterType<IGartevioAppUserManager<UserIdentity>>().AsImplementedInterfaces();

            builder.Register(ctx =>
            {
                // The sign-in manager is built on the concrete GartevioAppUserManager registration, not
                // an interface.
                return new GartevioAppSignInManager(ctx.Resolve<GartevioAppUserManager>(), ctx.Resolve<IAuthenticationManager>());

            }).OwnedByLifetimeScope();
        }
    }
}
