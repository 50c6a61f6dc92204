/*
 * Registers business-process and business-logic components as factory lambdas over static creation
 * methods. Each factory passes in values from the signed-in user's claims context, the current
 * request's client address, or the shared database connection. Unless a lifetime is given, Autofac
 * creates a new instance on every resolve. The factories that read user claims or the request
 * depend on IAuthUserContext and HttpContextBase being resolvable in the current scope.
 */
namespace ObdaTra.Installers
{
    using Autofac;
    using FENNOLIN.BP;
    using FENNOLIN.BP.IF;
    using FENNOLIN.BP.IF.Dir;
    using FENNOLIN.BP.IF.Fax;
    using FENNOLIN.BP.IF.Msg;
    using FENNOLIN.BP.IF.Retr;
    using FENNOLIN.BL.IF.Cfg;
    using FENNOLIN.BL.IF.Data;
    using FENNOLIN.Licensing;
    using FENNOLIN.Licensing.Interface;
    using FENNOLIN.SL.Extension;
    using FENNOLIN.SL.Context;
    using System.Web;

    public class BusinessProcessInstaller : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.Register(ctx =>
            {
               // long.Parse throws when the "FxUserID" entry is null or non-numeric, so resolving
               // this fails without a valid user ID. The factories that use TryParse below behave
               // differently.
               return ProviderBP.CreateGridRetrieval(long.Parse(ctx.Resolve<IAuthUserContext>()["FxUserID"]));

            }).As<IGridRetrieval>();

            builder.Register(ctx =>
            {
                // This one is keyed by the "DomainConfigID" entry. IXmlUserRetrieval below calls
                // the same factory method with the user ID instead.
                return ProviderBP.CreateXmlRetrieval(long.Parse(ctx.Resolve<IAuthUserContext>()["DomainConfigID"]));

            }).As<IXmlRetrieval>();

            builder.Register(ctx =>
            {
                return ProviderBP.CreateXmlRetrieval(long.Parse(ctx.Resolve<IAuthUserContext>()["FxUserID"]));

            }).As<IXmlUserRetrieval>();

            builder.Register(ctx =>
            {
                return ProviderBP.CreateObjRetrieval(long.Parse(ctx.Resolve<IAuthUserContext>()["FxUserID"]));

            }).As<IObjRetrieval>();

            builder.Register(ctx =>
            {
                string strUserID = ctx.Resolve<IAuthUserContext>()["FxUserID"];
                HttpContextBase context = ctx.Resolve<HttpContextBase>();
                long userId = 0;
                // On a missing or invalid ID, TryParse leaves userId at 0, so the manager is
                // created for ID 0 rather than throwing.
                long.TryParse(strUserID, out userId);
                // UserHostAddress comes from the current HTTP request, so this factory needs a
                // live request context.
                return ProviderBP.CreateAdminManager(userId, context.Request.UserHostAddress);

            }).As<IAdminManager>();

            builder.Register(ctx =>
            {
                string strUserID = ctx.Resolve<IAuthUserContext>()["FxUserID"];
                HttpContextBase context = ctx.Resolve<HttpContextBase>();
                long userId = 0;
                long.TryParse(strUserID, out userId);
                return ProviderBP.CreateUserManager(userId, context.Request.UserHostAddress);

            }).As<IUserManager>();

            builder.Register(ctx =>
            {
                // This factory uses no per-user input, only the static IP address and the shared
                // connection from AppExtensions.
                return ProviderBP.CreatePurger(AppExtensions.GetIpAddress(), AppExtensions.DbConnection);

            }).As<IPurger>();

            builder.Register(ctx =>
            {
                return ProviderBP.CreateADSync(AppExtensions.GetIpAddress());

            }).As<IADSync>();

            builder.Register(ctx =>
            {
                return ProviderBP.CreateGateway();

            }).As<IGateway>();

            builder.Register(ctx =>
            {
                // The first argument is passed as an empty string.
                return ProviderBP.CreateMsgManager(string.Empty, AppExtensions.DbConnection);

            }).As<IMsgManager>();

            builder.Register(ctx =>
            {
                return ProviderBP.CreateXporter(AppExtensions.DbConnection);

            }).As<IXporter>();

            builder.Register(ctx =>
            {
                return ProviderBP.CreateFAManager(AppExtensions.GetIpAddress(), AppExtensions.DbConnection);

            }).As<IFAManager>();

            builder.Register(ctx =>
            {
                string strUserID = ctx.Resolve<IAuthUserContext>()["FxUserID"];
                HttpContextBase context = ctx.Resolve<HttpContextBase>();
                long userId = 0;
                long.TryParse(strUserID, out userId);
                // A worked case: if FxUserID is absent, TryParse yields 0, which is replaced with
                // 2001. A parsed value of 0 becomes 2001 too.
                if (userId == 0) userId = 2001;

                return ProviderBP.CreateSDKMgr(userId, context.Request.UserHostAddress, AppExtensions.DbConnection);

            }).As<ISDKManager>();

            builder.Register(ctx =>
            {
                // This factory needs only the client address and the connection, not a user claim,
                // so it resolves even without a signed-in user.
                string clientIP = ctx.Resolve<HttpContextBase>().Request.UserHostAddress;
                return ProviderBP.CreateLoginMgr(clientIP, AppExtensions.DbConnection);

            }).As<ILoginManager>();

            builder.Register(ctx =>
            {
                return FENNOLIN.BL.ProviderBL.CreateDocRetrProvider(AppExtensions.DbConnection);

            }).As<IDocRetrieval>();

            builder.Register(ctx =>
            {
                return FENNOLIN.BL.ProviderBL.CreateDelgRetrProvider(AppExtensions.DbConnection);

            }).As<IDelgRetrieval>();

            builder.Register(ctx =>
            {
                return FENNOLIN.BL.ProviderBL.CreateUsrRetrProvider(AppExtensions.DbConnection);

            }).As<IUsrRetrieval>();

            builder.Register(ctx =>
            {
                return FENNOLIN.BL.ProviderBL.CreateMsgRetrProvider(AppExtensions.DbConnection);

            }).As<IMsgRetrieval>();

            builder.Register(ctx =>
            {
                string clientIP = ctx.Resolve<HttpContextBase>().Request.UserHostAddress;
                return ProviderBP.CreatePwdManager(clientIP);

            }).As<IPwdManager>();

            // With per-request lifetime, resolving this outside an HTTP request scope throws.
            builder.RegisterType<MessageIdTransformer>().As<IMessageIdTransformer>().InstancePerRequest();

            builder.RegisterType<FXLicense>().As<ILicense>().InstancePerRequest();
            builder.Register(ctx =>
            {
                // This and the factories that follow build business-logic providers from the
                // shared database connection alone.
                return FENNOLIN.BL.ProviderBL.CreateSysLicProvider(AppExtensions.DbConnection);

            }).As<ISysLicenseBL>();

            builder.Register(ctx =>
            {
                return FENNOLIN.BL.ProviderBL.CreateOnboardingRetrProvider(AppExtensions.DbConnection);

            }).As<IOnboardingRetrieval>();

            builder.Register(ctx =>
            {
                return FENNOLIN.BL.ProviderBL.CreateSamlCfdRetrProvider(AppExtensions.DbConnection);

            }).As<ISamlCfgRetrieval>();

            builder.Register(ctx =>
            {
                return FENNOLIN.BL.ProviderBL.CreateDmnRetrProvider(AppExtensions.DbConnection);

            }).As<IDmnRetrieval>();

            builder.Register(ctx =>
            {
                return FENNOLIN.BL.ProviderBL.CreateCfgRetrProvider(AppExtensions.DbConnection);

            }).As<ICfgRetrieval>();
        }
    }
}
