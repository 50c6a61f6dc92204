/*
 * Builds business-logic objects by reflection and returns them as their interfaces, grouped by
 * area: configuration, directory, documents, fax, log, messages and data retrieval. Every public
 * factory forwards to one of three private CreateProvider overloads, picked by the argument list
 * the target constructor takes: a connection string alone, an IP address and a connection string,
 * or a user ID, an IP address and a connection string with an optional log. Each overload finds
 * class U by its full name in the executing assembly, lets reflection pick the constructor that
 * matches the argument list, then casts the result to interface T. A type that cannot be found, or
 * that does not implement T, ends in an Exception carrying a localized message.
 */
using System;
using System.Globalization;
using System.Reflection;
using FENNOLIN.BL.IF.Cfg;
using FENNOLIN.BL.IF.Data;
using FENNOLIN.BL.IF.Dir;
using FENNOLIN.BL.IF.Doc;
using FENNOLIN.BL.IF.Fax;
using FENNOLIN.BL.IF.Log;
using FENNOLIN.BL.IF.Msg;
using FENNOLIN.DL.DC;
using log4net;
using Global = WelsaRix.Web.Localization.Global;

namespace FENNOLIN.BL
{
    public static class ProviderBL
    {
        #region CFG

        /// <summary>
        /// Factories without a culture parameter, like this one, pass "en-US". The culture never
        /// reaches the constructor itself; CreateInstance uses it only when coercing argument
        /// types. The twin overload below lets the caller pick the culture.
        /// </summary>
        public static IBlackListBL CreateBlackListProvider(long userID, string ipAddr, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IBlackListBL, Cfg.BlackListBL>(userID, ipAddr, "en-US", connStr);
        }

        public static IBlackListBL CreateBlackListProvider(long userID, string ipAddr, string culture, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IBlackListBL, Cfg.BlackListBL>(userID, ipAddr, culture, connStr);
        }

        public static IConfigBL CreateConfigProvider(long userID, string ipAddr, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IConfigBL, Cfg.ConfigBL>(userID, ipAddr, "en-US", connStr);
        }

        public static IConfigBL CreateConfigProvider(long userID, string ipAddr, string culture, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IConfigBL, Cfg.ConfigBL>(userID, ipAddr, culture, connStr);
        }

        public static IEmailMapBL CreateEmailMapProvider(long userID, string ipAddr, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IEmailMapBL, Cfg.EmailMapBL>(userID, ipAddr, "en-US", connStr);
        }

        public static IEmailMapBL CreateEmailMapProvider(long userID, string ipAddr, string culture, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IEmailMapBL, Cfg.EmailMapBL>(userID, ipAddr, culture, connStr);
        }

        public static IExtProfileBL CreateExtProfileProvider(long userID, string ipAddr, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IExtProfileBL, Cfg.ExtProfileBL>(userID, ipAddr, "en-US", connStr);
        }

        public static IExtProfileBL CreateExtProfileProvider(long userID, string ipAddr, string culture, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IExtProfileBL, Cfg.ExtProfileBL>(userID, ipAddr, culture, connStr);
        }

        public static IPrinterBL CreatePrinterProvider(long userID, string ipAddr, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IPrinterBL, Cfg.PrinterBL>(userID, ipAddr, "en-US", connStr);
        }

        public static IPrinterBL CreatePrinterProvider(long userID, string ipAddr, string culture, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IPrinterBL, Cfg.PrinterBL>(userID, ipAddr, culture, connStr);
        }

        public static IPurgeBL CreatePurgeProvider(long userID, string ipAddr, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IPurgeBL, Cfg.PurgeBL>(userID, ipAddr, "en-US", connStr);
        }

        public static IPurgeBL CreatePurgeProvider(long userID, string ipAddr, string culture, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IPurgeBL, Cfg.PurgeBL>(userID, ipAddr, culture, connStr);
        }

        public static ITemplateBL CreateTemplateProvider(long userID, string ipAddr, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<ITemplateBL, Cfg.TemplateBL>(userID, ipAddr, "en-US", connStr);
        }

        public static ITemplateBL CreateTemplateProvider(long userID, string ipAddr, string culture, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<ITemplateBL, Cfg.TemplateBL>(userID, ipAddr, culture, connStr);
        }

        public static ITrackBL CreateTrackProvider(long userID, string ipAddr, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<ITrackBL, Cfg.TrackBL>(userID, ipAddr, "en-US", connStr);
        }

        public static ITrackBL CreateTrackProvider(long userID, string ipAddr, string culture, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<ITrackBL, Cfg.TrackBL>(userID, ipAddr, culture, connStr);
        }

        //add didpool provider
        public static IDIDPoolBL CreateDIDPoolProvider(long userID, string ipAddr, string culture, DbConnectionString connStr)
        {
            // DIDPool has only this culture-taking factory, with no en-US default form beside it,
            // so callers must supply a culture name.
            return ProviderBL.CreateProvider<IDIDPoolBL, Cfg.DIDPoolBL>(userID, ipAddr, culture, connStr);
        }

        #endregion


        #region DIR

        public static IAddrBookBL CreateAddrBookProvider(long userID, string ipAddr, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IAddrBookBL, Dir.AddrBookBL>(userID, ipAddr, "en-US", connStr);
        }

        public static IAddrBookBL CreateAddrBookProvider(long userID, string ipAddr, string culture, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IAddrBookBL, Dir.AddrBookBL>(userID, ipAddr, culture, connStr);
        }

        public static IDelegationBL CreateDelgProvider(long userID, string ipAddr, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IDelegationBL, Dir.DelegationBL>(userID, ipAddr, "en-US", connStr);
        }

        public static IDelegationBL CreateDelgProvider(long userID, string ipAddr, string culture, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IDelegationBL, Dir.DelegationBL>(userID, ipAddr, culture, connStr);
        }

        public static IDomainBL CreateDomainProvider(long userID, string ipAddr, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IDomainBL, Dir.DomainBL>(userID, ipAddr, "en-US", connStr);
        }

        public static IDomainBL CreateDomainProvider(long userID, string ipAddr, string culture, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IDomainBL, Dir.DomainBL>(userID, ipAddr, culture, connStr);
        }

        public static IUserBL CreateUserProvider(long userID, string ipAddr, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IUserBL, Dir.UserBL>(userID, ipAddr, "en-US", connStr);
        }

        /// <summary>
        /// The only user factory without a user ID. It uses the two-argument CreateProvider, so
        /// Dir.UserBL must have a constructor taking just an IP address string and a connection
        /// string, and the culture is fixed at en-US.
        /// </summary>
        public static IUserBL CreateUserProvider(string ipAddr, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IUserBL, Dir.UserBL>(ipAddr, connStr);
        }

        public static IUserBL CreateUserProvider(long userID, string ipAddr, string culture, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IUserBL, Dir.UserBL>(userID, ipAddr, culture, connStr);
        }



        /// <summary>
        /// Sits in the DIR region but builds Cfg.SysLicenseBL from the connection string alone; no
        /// user, IP address or culture is passed.
        /// </summary>
        public static ISysLicenseBL CreateSysLicProvider(DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<ISysLicenseBL, Cfg.SysLicenseBL>(connStr);
        }

        /// <summary>
        /// Like DIDPool, onboarding has only the culture-taking form.
        /// </summary>
        public static IOnboardingBL CreateOnboardingProvider(long userID, string ipAddr, string culture, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IOnboardingBL, Dir.OnboardingBL>(userID, ipAddr, culture, connStr);
        }

        #endregion DIR


        #region DOC

        public static IDocumentBL CreateDocProvider(long userID, string ipAddr, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IDocumentBL, Doc.DocumentBL>(userID, ipAddr, "en-US", connStr);
        }

        public static IDocumentBL CreateDocProvider(long userID, string ipAddr, string culture, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IDocumentBL, Doc.DocumentBL>(userID, ipAddr, culture, connStr);
        }

        public static IFolderBL CreateFolderProvider(long userID, string ipAddr, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IFolderBL, Doc.FolderBL>(userID, ipAddr, "en-US", connStr);
        }

        public static IFolderBL CreateFolderProvider(long userID, string ipAddr, string culture, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IFolderBL, Doc.FolderBL>(userID, ipAddr, culture, connStr);
        }

        public static IDocStoreBL CreateDocStoreProvider(long userID, string ipAddr, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IDocStoreBL, Doc.DocStoreBL>(userID, ipAddr, "en-US", connStr);
        }

        public static IDocStoreBL CreateDocStoreProvider(long userID, string ipAddr, string culture, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IDocStoreBL, Doc.DocStoreBL>(userID, ipAddr, culture, connStr);
        }

        #endregion DOC


        #region FAX

        public static IDialingRule CreateDialRuleProvider(long userID, string ipAddr, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IDialingRule, Fax.DialingRule>(userID, ipAddr, "en-US", connStr);
        }

        public static IDialingRule CreateDialRuleProvider(long userID, string ipAddr, string culture, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IDialingRule, Fax.DialingRule>(userID, ipAddr, culture, connStr);
        }

        public static IFaxAgentBL CreateAgentProvider(long userID, string ipAddr, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IFaxAgentBL, Fax.FaxAgentBL>(userID, ipAddr, "en-US", connStr);
        }

        public static IFaxAgentBL CreateAgentProvider(long userID, string ipAddr, string culture, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IFaxAgentBL, Fax.FaxAgentBL>(userID, ipAddr, culture, connStr);
        }

        public static IRouteRule CreateRouteRuleProvider(long userID, string ipAddr, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IRouteRule, Fax.RouteRule>(userID, ipAddr, "en-US", connStr);
        }

        public static IRouteRule CreateRouteRuleProvider(long userID, string ipAddr, string culture, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IRouteRule, Fax.RouteRule>(userID, ipAddr, culture, connStr);
        }

        #endregion FAX


        #region LOG

        /// <summary>
        /// Log providers follow the same pairing: en-US by default, or the caller's culture in the
        /// second form.
        /// </summary>
        public static ILogBL CreateLogProvider(long userID, string ipAddr, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<ILogBL, Log.LogBL>(userID, ipAddr, "en-US", connStr);
        }

        public static ILogBL CreateLogProvider(long userID, string ipAddr, string culture, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<ILogBL, Log.LogBL>(userID, ipAddr, culture, connStr);
        }

        #endregion LOG


        #region MSG

        public static IApprovalBL CreateApprovalProvider(long userID, string ipAddr, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IApprovalBL, Msg.ApprovalBL>(userID, ipAddr, "en-US", connStr);
        }

        public static IApprovalBL CreateApprovalProvider(long userID, string ipAddr, string culture, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IApprovalBL, Msg.ApprovalBL>(userID, ipAddr, culture, connStr);
        }

        public static IMessageBL CreateMsgProvider(long userID, string ipAddr, DbConnectionString connStr, ILog log)
        {
            // Passing a non-null log makes CreateProvider build a four-element argument list, so
            // Msg.MessageBL then needs a constructor ending in an ILog. A null log here falls back
            // to the three-argument constructor.
            return ProviderBL.CreateProvider<IMessageBL, Msg.MessageBL>(userID, ipAddr, "en-US", connStr, log);
        }

        /// <summary>
        /// This culture-taking form has no log parameter, so it always builds MessageBL through the
        /// three-argument constructor. The en-US overload above is the one that can hand over a
        /// log.
        /// </summary>
        public static IMessageBL CreateMsgProvider(long userID, string ipAddr, string culture, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IMessageBL, Msg.MessageBL>(userID, ipAddr, culture, connStr);
        }

        public static IRenderBL CreateRenderProvider(long userID, string ipAddr, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IRenderBL, Msg.RenderBL>(userID, ipAddr, "en-US", connStr);
        }

        public static IRenderBL CreateRenderProvider(long userID, string ipAddr, string culture, DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IRenderBL, Msg.RenderBL>(userID, ipAddr, culture, connStr);
        }

        #endregion MSG


        #region DATA

        /// <summary>
        /// The retrieval factories below take only a connection string. No user ID or IP address
        /// reaches these objects, and the one-argument CreateProvider fixes the culture at en-US.
        /// </summary>
        public static IABRetrieval CreateABRetrProvider(DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IABRetrieval, Data.ABRetrieval>(connStr);
        }

        public static ICfgRetrieval CreateCfgRetrProvider(DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<ICfgRetrieval, Data.CfgRetrieval>(connStr);
        }

        public static IDelgRetrieval CreateDelgRetrProvider(DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IDelgRetrieval, Data.DelgRetrieval>(connStr);
        }

        public static IDmnRetrieval CreateDmnRetrProvider(DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IDmnRetrieval, Data.DmnRetrieval>(connStr);
        }

        public static IDocRetrieval CreateDocRetrProvider(DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IDocRetrieval, Data.DocRetrieval>(connStr);
        }
        public static IFaxRetrieval CreateFaxRetrProvider(DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IFaxRetrieval, Data.FaxRetrieval>(connStr);
        }

        public static ILogRetrieval CreateLogRetrProvider(DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<ILogRetrieval, Data.LogRetrieval>(connStr);
        }

        public static IMsgRetrieval CreateMsgRetrProvider(DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IMsgRetrieval, Data.MsgRetrieval>(connStr);
        }

        public static IUsrRetrieval CreateUsrRetrProvider(DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IUsrRetrieval, Data.UsrRetrieval>(connStr);
        }

        public static IOnboardingRetrieval CreateOnboardingRetrProvider(DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IOnboardingRetrieval, Data.OnboardingRetrieval>(connStr);
        }

        public static ISamlCfgRetrieval CreateSamlCfdRetrProvider(DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<ISamlCfgRetrieval, Data.SamlCfgRetrieval>(connStr);
        }

        public static IDIDPoolRetrieval CreateDIDPoolRetrProvider(DbConnectionString connStr)
        {
            return ProviderBL.CreateProvider<IDIDPoolRetrieval, Data.DIDPoolRetrieval>(connStr);
        }
        #endregion DATA


        #region Private methods

        /// <summary>
        /// Builds U through a constructor taking an IP address and a connection string, for callers
        /// that have no user ID; the culture is fixed at en-US.
        /// </summary>
        private static T CreateProvider<T, U>(string ipAddr, DbConnectionString connStr)
            where T : class where U : class
        {
            Type type = typeof(U);
            // The argument order must match the constructor's parameter order, because reflection
            // selects the constructor by the types of these values.
            object[] args = new object[2] { ipAddr, connStr };
            // Looks up U's full name in this assembly with ignoreCase set to true, so the class
            // must live in the executing assembly, but the letter case of its name does not
            // matter. The default binder (null) picks the constructor whose parameters fit args,
            // and the culture governs argument coercion.
            object obj = Assembly.GetExecutingAssembly().CreateInstance(type.FullName, true, BindingFlags.CreateInstance, null, args, new CultureInfo("en-US"), null);
            // Assembly.CreateInstance returns null when no type of that name is found. A type that
            // is found but has no fitting constructor throws MissingMethodException instead, and
            // that exception is not caught here.
            if (obj == null)
            {
                throw new Exception(Global.ErrorMessage.FailCreateInstance);
            }

            // The as cast yields null instead of throwing when U does not implement T. This turns
            // a mismatched type pair into the NotImplemented message.
            T t = obj as T;
            if (t == null)
            {
                throw new Exception(Global.ErrorMessage.NotImplemented);
            }

            return t;
        }

        /// <summary>
        /// One-argument form for classes built from a connection string alone, as in the data
        /// retrieval and license factories; the culture is fixed at en-US.
        /// </summary>
        private static T CreateProvider<T, U>(DbConnectionString connStr)
            where T : class where U : class
        {
            Type type = typeof(U);
            object[] args = new object[1] { connStr };
            // Same lookup and checks as the two-argument overload, with only the connection string
            // passed to the constructor.
            object obj = Assembly.GetExecutingAssembly().CreateInstance(type.FullName, true, BindingFlags.CreateInstance, null, args, new CultureInfo("en-US"), null);
            if (obj == null)
            {
                throw new Exception(Global.ErrorMessage.FailCreateInstance);
            }

            T t = obj as T;
            if (t == null)
            {
                throw new Exception(Global.ErrorMessage.NotImplemented);
            }

            return t;
        }

        /// <summary>
        /// General form used by the user-scoped factories. userID, ipAddr and connStr, plus log
        /// when given, go to U's constructor, while culture is used only for CreateInstance's
        /// argument coercion.
        /// </summary>
        private static T CreateProvider<T, U>(long userID, string ipAddr, string culture, DbConnectionString connStr, ILog log = null)
            where T : class where U : class
        {
            Type type = typeof(U);
            // Same order as BaseBL's constructor (user ID, IP address, connection string). userID
            // is boxed as a long, so the target constructor's first parameter is matched against
            // long.
            object[] args = new object[3] { userID, ipAddr, connStr };
            if (log != null)
            {
                // The log goes last, so a logging constructor must take the three usual parameters
                // first and the ILog fourth.
                args = new object[4] { userID, ipAddr, connStr, log };
            }

            // new CultureInfo throws for a null or unrecognized culture name, so a bad culture
            // fails here before any instance is created.
            object obj = Assembly.GetExecutingAssembly().CreateInstance(type.FullName, true, BindingFlags.CreateInstance, null, args, new CultureInfo(culture), null);
            if (obj == null)
            {
                throw new Exception(Global.ErrorMessage.FailCreateInstance);
            }

            // Same checks as the other overloads: a null instance means the type name was not
            // found, and a null cast means U does not implement T.
            T t = obj as T;
            if (t == null)
            {
                throw new Exception(Global.ErrorMessage.NotImplemented);
            }

            return t;
        }

        #endregion Private methods
    }
}
