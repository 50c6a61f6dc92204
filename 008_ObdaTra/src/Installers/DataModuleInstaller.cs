/*
 * Registers a database context built from the shared connection string and an ASP.NET Identity
 * user store over it, both disposed when their owning lifetime scope ends.
 */
namespace ObdaTra.Installers
{
    using Autofac;
    using Microsoft.AspNet.Identity;
    using FENNOLIN.Entity.Identity;
    using FENNOLIN.Migration;
    using FENNOLIN.Migration.Store;
    using FENNOLIN.SL.Extension;

    public class DataModuleInstaller : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.Register(ctx =>
            {
                return new WelsaRixDbContext(AppExtensions.DbConnection.ConnectionString);

            }).OwnedByLifetimeScope();

            builder.Register(ctx =>
            {
                // The context has the default lifetime, so each store built here gets its own new
                // context.
                return new GartevioUserStore<UserIdentity>(ctx.Resolve<WelsaRixDbContext>());

            }).As<IUserStore<UserIdentity>>().OwnedByLifetimeScope();
        }
    }
}
