/*
 * Serves read-only lookups for one acting user. Each public method gets a retrieval provider from
 * ProviderBL, or calls a static helper, using the connection string held by the instance, and
 * returns entities, lists, strings or image bytes. The constructors record the user and, unless a
 * basic instance is requested, load that user's role and domain, which many methods then check
 * before reading. Most methods share one error pattern: a GARTEVIOException, including those
 * raised by the role checks, is logged through LoggerManager and rethrown unchanged, while any
 * other exception is wrapped in a GARTEVIOException with a method-specific number. Methods that
 * work "for the current user" read _UserID, and several substitute a delegator ID when one above
 * zero is passed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Net.Mime;
using System.Web;
using FENNOLIN.BL;
using FENNOLIN.BL.Data;
using FENNOLIN.BL.IF;
using FENNOLIN.BL.IF.Data;
using FENNOLIN.BL.UT;
using FENNOLIN.BL.UT.Doc;
using FENNOLIN.BL.UT.Parser;
using FENNOLIN.BL.UT.Val;
using FENNOLIN.BP.Helper;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.DL.DC;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Doc;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Fax;
using FENNOLIN.Entity.Log;
using FENNOLIN.Entity.Msg;
using FENNOLIN.Entity.Uti;
using FENNOLIN.EA.Exch;
using FENNOLIN.EA.ExtSource.Exch._2010;
using FENNOLIN.EA.LDAP;
using FENNOLIN;
using FENNOLIN.Img.Util;
using FENNOLIN.Log;
using FENNOLIN.Network.IO;
using FENNOLIN.Secure;

namespace FENNOLIN.BP.Retr
{
    /// <summary>
    /// Holds the acting user's ID and role and the connection string for the life of the instance.
    /// No method changes them after construction, so every call on one instance answers as the same
    /// user against the same database.
    /// </summary>
    public class ObjRetrieval : IObjRetrieval
    {
        /// <summary>
        /// The acting user. It stays 0 with the internal connection-string-only constructor, and
        /// methods that pass _UserID to providers then pass 0.
        /// </summary>
        long _UserID;
        /// <summary>
        /// Stays 0 until GetUserDetails fills it. Role checks here take two forms: "!= 1" admits
        /// only role 1, while "&gt; 2" admits roles 0, 1 and 2. An instance that never loaded user
        /// details therefore passes the second form and fails the first.
        /// </summary>
        Int32 _RoleID = 0;
        /// <summary>
        /// Copied from the user record together with the role, and 0 when details are not loaded.
        /// </summary>
        Int64 _DomainID = 0;
        /// <summary>
        /// Passed to every provider factory, to LoggerManager and to the static Retrieval,
        /// DocHelper and MsgBytes helpers, so all work of one instance uses this one connection.
        /// </summary>
        DbConnectionString _ConnStr;

        /// <summary>
        /// Static log4net logger shared by all instances; in this class only GetImageMetaInfo
        /// writes to it, at debug level.
        /// </summary>
        static log4net.ILog log = log4net.LogManager.GetLogger(typeof(ObjRetrieval));

        /// <summary>
        /// Builds its own connection string with the flag true and always loads role and domain,
        /// which needs a user lookup whenever userID is above zero.
        /// </summary>
        public ObjRetrieval(Int64 userID)
        {
            _ConnStr = new DbConnectionString(true);
            _UserID = userID;
            GetUserDetails(userID);
        }

        /// <summary>
        /// With basic true the user lookup is skipped and _RoleID stays 0, so role-gated methods
        /// behave as described on _RoleID. With basic false this matches the one-argument
        /// constructor.
        /// </summary>
        public ObjRetrieval(Int64 userID, Boolean basic)
        {
            _ConnStr = new DbConnectionString(true);
            _UserID = userID;
            if (!basic)
                GetUserDetails(userID);
        }

        /// <summary>
        /// Same choice as the basic-aware constructor, but it reuses a connection string the caller
        /// already holds instead of creating one.
        /// </summary>
        public ObjRetrieval(Int64 userID, Boolean basic, DbConnectionString connStr)
        {
            _ConnStr = connStr;
            _UserID = userID;
            if (!basic)
                GetUserDetails(userID);
        }

        /// <summary>
        /// Reachable only from code in the same assembly. It sets just the connection string, so
        /// _UserID and _RoleID both keep their default of 0.
        /// </summary>
        internal ObjRetrieval(DbConnectionString connStr)
        {
            _ConnStr = connStr;
        }

        /// <summary>
        /// IDs of zero or below skip the lookup, so the fields keep 0. If the lookup returns null,
        /// reading RoleID throws NullReferenceException. No catch surrounds this call, so that
        /// exception leaves the constructor.
        /// </summary>
        void GetUserDetails(Int64 userID)
        {
            if (userID > 0)
            {
                User usr = ProviderBL.CreateUsrRetrProvider(_ConnStr).GetUserByID(userID);
                _RoleID = usr.RoleID;
                _DomainID = usr.DomainID;
            }
        }

        /// <summary>
        /// Returns one category of domain configuration, chosen by cfgType, for domainID. Only the
        /// ServerSetting category needs role 1; the other categories have no role check here. A
        /// cfgType that matches no case keeps the initial empty list, so the caller gets an empty
        /// list rather than an error.
        /// </summary>
        public List<DomainConfig> GetDomainConfigList(DomainConfigType cfgType, Int64 domainID)
        {
            List<DomainConfig> cfgList = new List<DomainConfig>();
            Int32 errNo = 0;
            String errMsg = String.Empty;
            try
            {
                // The check sits inside the try, so its exception reaches the first catch below,
                // where it is logged under UserSetting and rethrown.
                if ((_RoleID != 1) && (cfgType == DomainConfigType.ServerSetting))
                    throw new GARTEVIOException(2000001, "Invalid admin role!");

                IDmnRetrieval dmnRetrPrv = ProviderBL.CreateDmnRetrProvider(_ConnStr);
                // Each case maps one DomainConfigType to its own provider method and sets errNo
                // and errMsg next to that call.
                switch (cfgType)
                {
                    case DomainConfigType.ServerSetting:
                        cfgList = dmnRetrPrv.GetServerSetting(domainID);
                        errNo = 6000001; errMsg = "Error occurred during retrieving server setting!";
                        break;
                    case DomainConfigType.DomainSetting:
                        cfgList = dmnRetrPrv.GetDomainSetting(domainID);
                        errNo = 6000002; errMsg = "Error occurred during retrieving domain setting!";
                        break;
                    case DomainConfigType.DomainPermission:
                        cfgList = dmnRetrPrv.GetDomainPermission(domainID);
                        errNo = 6000003; errMsg = "Error occurred during retrieving domain permission!";
                        break;
                    case DomainConfigType.UserPermission:
                        cfgList = dmnRetrPrv.GetUserPermission(domainID);
                        errNo = 6000004; errMsg = "Error occurred during retrieving user permission!";
                        break;
                    case DomainConfigType.FaxSetting:
                        cfgList = dmnRetrPrv.GetFaxSetting(domainID);
                        errNo = 6000005; errMsg = "Error occurred during retrieving fax setting!";
                        break;
                    case DomainConfigType.SMTPRelay:
                        cfgList = dmnRetrPrv.GetSmtpRelay(domainID);
                        errNo = 6000006; errMsg = "Error occurred during retrieving smtp relay setting!";
                        break;
                    case DomainConfigType.DomainCustomRule:
                        cfgList = dmnRetrPrv.GetDomainCustomRule(domainID);
                        errNo = 6000007; errMsg = "Error occurred during retrieving domain custom dialing rule!";
                        break;
                }
            }
            catch (GARTEVIOException fex)
            {
                // A GARTEVIOException already carries a number, so it is only logged and rethrown
                // with "throw;", which keeps its stack trace. The same two-catch pattern recurs in
                // most methods below.
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.UserSetting, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                // Any other exception is wrapped in a GARTEVIOException built from errNo and
                // errMsg as they stand at that moment, with the original kept as inner exception.
                // This branch does not call LoggerManager.
                throw new GARTEVIOException(errNo, errMsg, ex);
            }

            return cfgList;
        }

        /// <summary>
        /// Reads the SAML settings of one domain. Roles above 2 get error 2000002, which is logged
        /// and rethrown. Other failures become 6000052.
        /// </summary>
        public List<DomainConfig> GetDomainSamlConfig(Int64 domainID)
        {
            List<DomainConfig> samlConfigs = new List<DomainConfig>();

            try
            {
                if (_RoleID > 2)
                    throw new GARTEVIOException(2000002, "Non admin role!");

                IDmnRetrieval retrPrv = ProviderBL.CreateDmnRetrProvider(_ConnStr);
                samlConfigs = retrPrv.GetDomainSaml(domainID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.UserSetting, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000052, "Error occurred during retrieving domain saml settings!", ex);
            }

            return samlConfigs;
        }

        /// <summary>
        /// Calls the retrieval provider's DeleteDomainSaml and returns the list that call produces.
        /// It has the same role gate (roles 0 to 2) and error pattern as the SAML read, with
        /// 6000053 for wrapped failures.
        /// </summary>
        public List<DomainConfig> DeleteDomainSamlConfig(Int64 domainID)
        {
            List<DomainConfig> samlConfigs = new List<DomainConfig>();

            try
            {
                if (_RoleID > 2)
                    throw new GARTEVIOException(2000002, "Non admin role!");

                IDmnRetrieval retrPrv = ProviderBL.CreateDmnRetrProvider(_ConnStr);
                samlConfigs = retrPrv.DeleteDomainSaml(domainID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.UserSetting, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000053, "Error occurred during deletion of domain saml settings!", ex);
            }

            return samlConfigs;
        }

        /// <summary>
        /// Reads every SAML configuration the provider returns for domainID. Roles 0 to 2 only, and
        /// wrapped failures carry 6000054.
        /// </summary>
        public List<DomainConfig> GetAllDomainSamlConfig(Int64 domainID)
        {
            List<DomainConfig> samlConfigs = new List<DomainConfig>();

            try
            {
                if (_RoleID > 2)
                    throw new GARTEVIOException(2000002, "Non admin role!");

                IDmnRetrieval retrPrv = ProviderBL.CreateDmnRetrProvider(_ConnStr);
                samlConfigs = retrPrv.GetAllDomainSamlConfig(domainID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.UserSetting, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000054, "Error occurred during retrieving of all domain saml settings!", ex);
            }

            return samlConfigs;
        }

        /// <summary>
        /// Takes no domain argument and is limited to role 1. Refusal raises 2000001, logged under
        /// UserSetting.
        /// </summary>
        public List<SamlSummaryItem> GetSamlSummaryList()
        {
            List<SamlSummaryItem> samlSummary = new List<SamlSummaryItem>();

            try
            {
                if (_RoleID != 1)
                    throw new GARTEVIOException(2000001, "Invalid admin role!");

                IDmnRetrieval retrPrv = ProviderBL.CreateDmnRetrProvider(_ConnStr);
                samlSummary = retrPrv.GetSamlSummaryList();
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.UserSetting, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000054, "Error occurred during retrieving of all domain saml settings!", ex);
            }

            return samlSummary;
        }

        /// <summary>
        /// Loads a document store by ID with no role check. GetMessage calls it to build a Storage,
        /// so a GARTEVIOException from here is logged once in this method and again in GetMessage's
        /// catch.
        /// </summary>
        public DocStore GetDocStore(Int32 storageID)
        {
            DocStore docStore = null;

            try
            {
                IDocRetrieval docRetrPrv = ProviderBL.CreateDocRetrProvider(_ConnStr);
                docStore = docRetrPrv.GetDocStoreByID(storageID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.DocOperation, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000008, "Error occurred during retrieving document store!", ex);
            }

            return docStore;
        }

        /// <summary>
        /// Loads an email mapping by ID. Only role 1 passes; refusals are logged under
        /// EmailMapping. Other failures become 6000009.
        /// </summary>
        public EmailMap GetEmailMap(Int32 emailMapID)
        {
            EmailMap emailMap = null;

            try
            {
                if (_RoleID != 1)
                    throw new GARTEVIOException(2000001, "Invalid admin role!");

                ICfgRetrieval cfgRetrPrv = ProviderBL.CreateCfgRetrProvider(_ConnStr);
                emailMap = cfgRetrPrv.GetEmailMapByID(emailMapID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.EmailMapping, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000009, "Error occurred during retrieving email mapping!", ex);
            }

            return emailMap;
        }

        /// <summary>
        /// Loads an inbound route by ID. Unlike the outbound route reads, this one admits roles 0
        /// to 2, and a refusal still carries 2000001 with the text "Invalid admin role!".
        /// </summary>
        public IBRoute GetIBRoute(Int32 routeID)
        {
            IBRoute gartevioRoute = null;

            try
            {
                if (_RoleID > 2)
                    throw new GARTEVIOException(2000001, "Invalid admin role!");

                IFaxRetrieval faxRetrPrv = ProviderBL.CreateFaxRetrProvider(_ConnStr);
                gartevioRoute = faxRetrPrv.GetInboundRouteByID(routeID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.InboundRoute, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000010, "Error occurred during retrieving inbound route!", ex);
            }

            return gartevioRoute;
        }

        /// <summary>
        /// Loads an outbound route by ID, for role 1 only. Wrapped failures carry 6000011 and
        /// logged ones use the OutboundRoute group.
        /// </summary>
        public OBRoute GetOBRoute(Int32 routeID)
        {
            OBRoute gartevioRoute = null;

            try
            {
                if (_RoleID != 1)
                    throw new GARTEVIOException(2000001, "Invalid admin role!");

                IFaxRetrieval faxRetrPrv = ProviderBL.CreateFaxRetrProvider(_ConnStr);
                gartevioRoute = faxRetrPrv.GetOutboundRouteByID(routeID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.OutboundRoute, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000011, "Error occurred during retrieving outbound route!", ex);
            }

            return gartevioRoute;
        }

        /// <summary>
        /// Loads one alternative outbound route attempt by its own ID, for role 1 only. Wrapped
        /// failures carry 6000012.
        /// </summary>
        public OBRouteAttempt GetOBRouteAttempt(Int32 attemptID)
        {
            OBRouteAttempt gartevioRouteAttempt = null;

            try
            {
                if (_RoleID != 1)
                    throw new GARTEVIOException(2000001, "Invalid admin role!");

                IFaxRetrieval faxRetrPrv = ProviderBL.CreateFaxRetrProvider(_ConnStr);
                gartevioRouteAttempt = faxRetrPrv.GetOutboundRouteAttemptByID(attemptID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.OutboundRouteAttempt, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000012, "Error occurred during retrieving alternative outbound route!", ex);
            }

            return gartevioRouteAttempt;
        }

        /// <summary>
        /// Loads a network printer configuration by ID for role 1. Errors are logged under
        /// NetworkPrinter or wrapped as 6000013.
        /// </summary>
        public Printer GetPrinter(Int32 printerID)
        {
            Printer netPrinter = null;

            try
            {
                if (_RoleID != 1)
                    throw new GARTEVIOException(2000001, "Invalid admin role!");
                ICfgRetrieval retrPrv = ProviderBL.CreateCfgRetrProvider(_ConnStr);
                netPrinter = retrPrv.GetPrinterByID(printerID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.NetworkPrinter, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000013, "Error occurred during retrieving network printer!", ex);
            }

            return netPrinter;
        }

        /// <summary>
        /// Loads one black-list publication by its Int64 ID, for role 1 only. Other failures become
        /// 6000014.
        /// </summary>
        public BlackListPub GetBLPub(Int64 blPubID)
        {
            BlackListPub blPub = null;

            try
            {
                if (_RoleID != 1)
                    throw new GARTEVIOException(2000001, "Invalid admin role!");

                ICfgRetrieval retrPrv = ProviderBL.CreateCfgRetrProvider(_ConnStr);
                blPub = retrPrv.GetBLPubByID(blPubID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.BlackListPublication, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000014, "Error occurred during retrieving black list publication!", ex);
            }

            return blPub;
        }

        /// <summary>
        /// Lists the entries of one black-list publication, for role 1 only. The initial empty list
        /// is replaced by whatever the provider returns.
        /// </summary>
        public List<BlackListEntry> GetBLEntryList(Int64 blPubID)
        {
            List<BlackListEntry> blpEntryList = new List<BlackListEntry>();

            try
            {
                if (_RoleID != 1)
                    throw new GARTEVIOException(2000001, "Invalid admin role!");

                ICfgRetrieval retrPrv = ProviderBL.CreateCfgRetrProvider(_ConnStr);
                blpEntryList = retrPrv.GetBLEntryListByBLPub(blPubID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.BlpEntry, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000015, "Error occurred during retrieving list of black list entry!", ex);
            }

            return blpEntryList;
        }

        /// <summary>
        /// The argument is named as a domain ID and passed unchanged to GetExtProfileByID. Roles 0
        /// to 2 pass; wrapped failures carry 6000016.
        /// </summary>
        public ExtProfile GetExtProfile(Int64 domainID)
        {
            ExtProfile extProfile = null;

            try
            {
                if (_RoleID > 2)
                    throw new GARTEVIOException(2000002, "Non admin role!");

                ICfgRetrieval retrPrv = ProviderBL.CreateCfgRetrProvider(_ConnStr);
                extProfile = retrPrv.GetExtProfileByID(domainID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.ExtProfile, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000016, "Error occurred during retrieving directory sync profile!", ex);
            }

            return extProfile;
        }

        /// <summary>
        /// Loads a tracking configuration by ID for roles 0 to 2, logging under Configuration and
        /// wrapping other failures as 6000017.
        /// </summary>
        public TrackCfg GetTrackConfig(Int64 trackCfgID)
        {
            TrackCfg trackCfg = null;

            try
            {
                if (_RoleID > 2)
                    throw new GARTEVIOException(2000002, "Non admin role!");

                ICfgRetrieval retrPrv = ProviderBL.CreateCfgRetrProvider(_ConnStr);
                trackCfg = retrPrv.GetConfigByID(trackCfgID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.Configuration, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000017, "Error occurred during retrieving tracking config!", ex);
            }

            return trackCfg;
        }

        /// <summary>
        /// Loads a tracking dictionary by its Int32 ID for roles 0 to 2. Other failures become
        /// 6000018.
        /// </summary>
        public TrackDict GetTrackDictionary(Int32 trackDictID)
        {
            TrackDict trackDict = null;

            try
            {
                if (_RoleID > 2)
                    throw new GARTEVIOException(2000002, "Non admin role!");

                ICfgRetrieval retrPrv = ProviderBL.CreateCfgRetrProvider(_ConnStr);
                trackDict = retrPrv.GetDictByID(trackDictID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.TrackingDict, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000018, "Error occurred during retrieving track dictionary!", ex);
            }

            return trackDict;
        }

        /// <summary>
        /// Loads a single dictionary value by its own ID, not by dictionary ID, for roles 0 to 2.
        /// Other failures become 6000019.
        /// </summary>
        public TrackDictValue GetTrackDictionaryEntry(Int32 dictValueID)
        {
            TrackDictValue trackDictValue = null;

            try
            {
                if (_RoleID > 2)
                    throw new GARTEVIOException(2000002, "Non admin role!");

                ICfgRetrieval retrPrv = ProviderBL.CreateCfgRetrProvider(_ConnStr);
                trackDictValue = retrPrv.GetDictValue(dictValueID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.TrackingDictValue, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000019, "Error occurred during retrieving track dictionary entry!", ex);
            }

            return trackDictValue;
        }


        /// <summary>
        /// Has no role check and no try/catch, so anything the provider throws reaches the caller
        /// unwrapped and unlogged.
        /// </summary>
        public List<string> GetDomainListSubsByBLPub(Int64 blpID )
        {
            ICfgRetrieval retrPrv = ProviderBL.CreateCfgRetrProvider(_ConnStr);
            return retrPrv.GetDomainListSubsByBLPub(blpID);

        }

        /// <summary>
        /// blpID defaults to 0 and is passed to the provider as is, so the provider decides what 0
        /// selects. Roles 0 to 2 pass; other failures become 6000045.
        /// </summary>
        public IDictionary<Int64,Int64> GetBlackListSubsByDomain(Int64 domainID, Int64 blpID =0)
        {
            IDictionary<Int64, Int64> bls = new Dictionary<Int64, Int64>();

            try
            {
                if (_RoleID > 2)
                    throw new GARTEVIOException(2000002, "Non admin role!");

                ICfgRetrieval retrPrv = ProviderBL.CreateCfgRetrProvider(_ConnStr);
                bls = retrPrv.GetBlackListSubsByDomain(domainID, blpID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.UserManager, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000045, "Error occurred during retrieving list of black list subscribers!", ex);
            }

            return bls;
        }


        /// <summary>
        /// A null or empty filter lists all subscribed users for the domain and publication. Any
        /// other string, including one of only spaces, goes to the search variant. Roles 0 to 2
        /// only.
        /// </summary>
        public IEnumerable<dynamic> GetBlackListSubUserByDomain(Int64 domainID, Int64 blPubID, String filter = "")
        {
            IEnumerable<dynamic> dt = Enumerable.Empty<dynamic>();

            try
            {
                if (_RoleID > 2)
                    throw new GARTEVIOException(2000002, "Non admin role!");

                IUsrRetrieval usrRetrPrv = ProviderBL.CreateUsrRetrProvider(_ConnStr);

                if (String.IsNullOrEmpty(filter))
                    dt = usrRetrPrv.GetBlackListSubUserByDomain(domainID, blPubID);
                else
                    dt = usrRetrPrv.SearchBlackListSubUserByDomain(domainID, blPubID, filter);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.UserManager, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000045, "Error occurred during retrieving list of black list subscribers!", ex);
            }

            return dt;

        }

        /// <summary>
        /// Uses IsNullOrWhiteSpace, so a filter of only spaces lists everyone instead of searching,
        /// unlike the subscribed-user variant. The filter has no default value here. Wrapped
        /// failures carry 6000046.
        /// </summary>
        public IEnumerable<dynamic> GetBlackListUnsubUserByDomain(Int64 domainID, Int64 blPubID, String filter)
        {
            IEnumerable<dynamic> dt = Enumerable.Empty<dynamic>();

            try
            {
                if (_RoleID > 2)
                    throw new GARTEVIOException(2000002, "Non admin role!");

                IUsrRetrieval usrRetrPrv = ProviderBL.CreateUsrRetrProvider(_ConnStr);

                if (String.IsNullOrWhiteSpace(filter))
                    dt = usrRetrPrv.GetBlackListUnsubUserByDomain(domainID, blPubID);
                else
                    dt = usrRetrPrv.SearchBlackListUnsubUserByDomain(domainID, blPubID, filter);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.UserManager, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000046, "Error occurred during retrieving list of black list unsubscribed users!", ex);
            }

            return dt;
    
        }

        /// <summary>
        /// The role check is outside any try: a refusal throws 2000002 straight to the caller
        /// without going through LoggerManager, and provider failures are not wrapped either.
        /// </summary>
        public List<Int64> GetBlackListSubIDByUsers(List<Int64> userList, List<Int64> blPubID)
        {
            if (_RoleID > 2)
                throw new GARTEVIOException(2000002, "Non admin role!");

            ICfgRetrieval retrPrv = ProviderBL.CreateCfgRetrProvider(_ConnStr);
            return retrPrv.GetBlackListSubIDByUsers(userList, blPubID);            
        }
        

        /// <summary>
        /// Loads a domain for roles 0 to 2 and, when it exists, attaches its own summary and a
        /// summary that includes child domains, each read separately.
        /// </summary>
        public Domain GetDomain(Int64 domainID)
        {
            Domain domain = null;

            try
            {
                if (_RoleID > 2)
                    throw new GARTEVIOException(2000002, "Non admin role!");

                IDmnRetrieval dmnRetrPrv = ProviderBL.CreateDmnRetrProvider(_ConnStr);

                domain = dmnRetrPrv.GetDomainByID(domainID);

                // A missing domain returns null without error. For an existing one, a missing
                // summary is replaced by an empty object, so callers can read Summary and
                // SummaryInclChild without null checks.
                if (domain != null)
                {
                    domain.Summary = dmnRetrPrv.GetDomainSummary(domainID);
                    if (domain.Summary == null)
                        domain.Summary = new DomainSummary();

                    domain.SummaryInclChild = dmnRetrPrv.GetDomainSummaryInclChild(domainID);
                    if (domain.SummaryInclChild == null)
                        domain.SummaryInclChild = new DomainSummaryInclChild();
                }
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.DomainManager, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000020, "Error occurred during retrieving domain!", ex);
            }

            return domain;
        }

        /// <summary>
        /// Returns the group record with its member entries attached. Roles 0 to 2 only.
        /// </summary>
        public User GetUserGroup(Int64 usrGrpID)
        {
            User userGrp = null;

            try
            {
                if (_RoleID > 2)
                    throw new GARTEVIOException(2000002, "Non admin role!");

                IUsrRetrieval usrRetrPrv = ProviderBL.CreateUsrRetrProvider(_ConnStr);

                userGrp = usrRetrPrv.GetUserGrpByID(usrGrpID);
                // A missing group raises 2013107. The first catch logs it under UserGroup and
                // rethrows, so the entry list is never requested for an unknown ID.
                if (userGrp == null)
                    throw new GARTEVIOException(2013107, "User group not found!");

                List<UserGroupEntry> ugeList = usrRetrPrv.GetUserListByGroup(usrGrpID);

                userGrp.GroupEntryList = ugeList;
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.UserGroup, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000021, "Error occurred during retrieving user group!", ex);
            }

            return userGrp;
        }

        /// <summary>
        /// Loads a delivery template for roles 0 to 2, passing true as the provider's second
        /// argument. Wrapped failures carry 6000022.
        /// </summary>
        public Template GetTemplate(Int64 templateID)
        {
            Template msgTemplate = null;

            try
            {
                if (_RoleID > 2)
                    throw new GARTEVIOException(2000002, "Non admin role!");

                ICfgRetrieval cfgRetrPrv = ProviderBL.CreateCfgRetrProvider(_ConnStr);
                msgTemplate = cfgRetrPrv.GetTemplateByID(templateID, true);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.DeliveryTemplate, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000022, "Error occurred during retrieving delivery template!", ex);
            }

            return msgTemplate;
        }

        /// <summary>
        /// Starts from null rather than an empty list, so the caller gets exactly what the provider
        /// returns. It shares number 6000022 and the DeliveryTemplate log group with GetTemplate.
        /// </summary>
        public List<TemplateHTTPHeader> GetTemplateHTTPHeaders(Int64 templateID)
        {
            List<TemplateHTTPHeader> httpHeaders = null;

            try
            {
                if (_RoleID > 2)
                    throw new GARTEVIOException(2000002, "Non admin role!");

                ICfgRetrieval cfgRetrPrv = ProviderBL.CreateCfgRetrProvider(_ConnStr);
                httpHeaders = cfgRetrPrv.GetTemplateHTTPHeaders(templateID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.DeliveryTemplate, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000022, "Error occurred during retrieving delivery template!", ex);
            }

            return httpHeaders;
        }


        /// <summary>
        /// Looks up onboarding data by a string ID with no role check. Logged failures use the
        /// DocOperation group and wrapped ones carry 6000008.
        /// </summary>
        public Onboarding GetOnboarding(String onboardingID)
        {
            Onboarding onboardInfo = null;

            try
            {
                IOnboardingRetrieval onboardingRetrPrv = ProviderBL.CreateOnboardingRetrProvider(_ConnStr);
                onboardInfo = onboardingRetrPrv.GetOnboardingByID(onboardingID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.DocOperation, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000008, "Error occurred during retrieving document store!", ex);
            }

            return onboardInfo;
        }


        /// <summary>
        /// Throws only when all three hold: role above 2, a different target user, and a known
        /// acting user. For example, a role 3 user with ID 5 may read user 5 but not user 7. An
        /// instance with _UserID 0 may read any user.
        /// </summary>
        public List<UserConfig> GetUserConfigList(Int64 userID)
        {
            List<UserConfig> userCfgs = new List<UserConfig>();

            try
            {
                if (_RoleID > 2 && _UserID != userID && _UserID > 0)
                    throw new GARTEVIOException(2000002, "Non admin role!");

                IUsrRetrieval usrRetrPrv = ProviderBL.CreateUsrRetrProvider(_ConnStr);
                userCfgs = usrRetrPrv.GetAllSetting(userID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.UserSetting, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000023, "Error occurred during retrieving list of user settings!", ex);
            }

            return userCfgs;
        }

        /// <summary>
        /// Loads a user under the same three-part access rule as GetUserConfigList, then attaches
        /// contact data or group members depending on the user type.
        /// </summary>
        public User GetUser(Int64 userID)
        {
            User usr = null;

            try
            {
                if (_RoleID > 2 && _UserID != userID && _UserID > 0)
                    throw new GARTEVIOException(2000002, "Non admin role!");

                IUsrRetrieval usrRetrPrv = ProviderBL.CreateUsrRetrProvider(_ConnStr);
                IABRetrieval abRetrPrv = ProviderBL.CreateABRetrProvider(_ConnStr);

                usr = usrRetrPrv.GetUserByID(userID);

                if (usr != null)
                {
                    // The self contact is attached first for every user type.
                    usr.UserContact = abRetrPrv.GetSelfContactByUser(userID);

                    // For user type 1 the self contact is loaded and its addresses are attached by
                    // contact ID. If no contact comes back, reading ContactID throws, and the
                    // error is wrapped as 6000024.
                    if (usr.UserTypeID == 1)
                    {
                        usr.UserContact = abRetrPrv.GetSelfContactByUser(userID);
                        usr.UserContact.AddressList = abRetrPrv.GetAddrListByContact(usr.UserContact.ContactID);
                    }
                    else
                    {
                        // Any other user type is treated as a group: the same ID is used to list
                        // its active member entries.
                        usr.GroupEntryList = usrRetrPrv.GetActiveUserListByGroup(userID);
                    }
                }
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.UserManager, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000024, "Error occurred during retrieving user!", ex);
            }

            return usr;
        }

        /// <summary>
        /// Same as GetUser(Int64), except the record is looked up with domainId as well. The
        /// contact and group handling that follows uses only userID.
        /// </summary>
        public User GetUser(Int64 userID, Int64 domainId)
        {
            User usr = null;

            try
            {
                if (_RoleID > 2 && _UserID != userID && _UserID > 0)
                    throw new GARTEVIOException(2000002, "Non admin role!");

                IUsrRetrieval usrRetrPrv = ProviderBL.CreateUsrRetrProvider(_ConnStr);
                IABRetrieval abRetrPrv = ProviderBL.CreateABRetrProvider(_ConnStr);

                usr = usrRetrPrv.GetUserByID(userID, domainId);

                if (usr != null)
                {
                    usr.UserContact = abRetrPrv.GetSelfContactByUser(userID);

                    if (usr.UserTypeID == 1)
                    {
                        usr.UserContact = abRetrPrv.GetSelfContactByUser(userID);
                        usr.UserContact.AddressList = abRetrPrv.GetAddrListByContact(usr.UserContact.ContactID);
                    }
                    else
                    {
                        usr.GroupEntryList = usrRetrPrv.GetActiveUserListByGroup(userID);
                    }
                }
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.UserManager, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000024, "Error occurred during retrieving user!", ex);
            }

            return usr;
        }

        /// <summary>
        /// For roles 0 to 2. A usrGrpID of 0 returns every active user of the domain; any other
        /// value excludes the members of that group.
        /// </summary>
        public List<User> GetActiveUserListByDmnNotInGrp(Int64 domainID, Int64 usrGrpID)
        {
            List<User> usrList = new List<User>();

            try
            {
                if (_RoleID > 2)
                    throw new GARTEVIOException(2000002, "Non admin role!");

                IUsrRetrieval usrRetrPrv = ProviderBL.CreateUsrRetrProvider(_ConnStr);

                if (usrGrpID == 0)
                    usrList = usrRetrPrv.GetActiveUserListByDomain(domainID);
                else
                    usrList = usrRetrPrv.GetActiveUserListByDomainNotInGrp(domainID, usrGrpID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.UserManager, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000025, "Error occurred during retrieving list of active users!", ex);
            }

            return usrList;
        }

        /// <summary>
        /// Loads a domain document folder by ID for roles 0 to 2. Other failures become 6000043.
        /// </summary>
        public Folder GetDmnDocFolder(Int32 folderID)
        {
            Folder aFolder = null;

            try
            {
                if (_RoleID > 2)
                    throw new GARTEVIOException(2000002, "Non admin role!");

                IDocRetrieval folderRetrPrv = ProviderBL.CreateDocRetrProvider(_ConnStr);
                aFolder = folderRetrPrv.GetDmnDocFolder(folderID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.DocFolder, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000043, "Error occurred during retrieving domain's document folder", ex);
            }

            return aFolder;

        }

        /// <summary>
        /// Builds AddrBook objects from dynamic rows. It has no role check, and IsDomainAddrBook is
        /// set to true for every row.
        /// </summary>
        public List<AddrBook> GetDomainAddrBookByDmn(Int64 domainID)
        {
            List<AddrBook> addrBooks = new List<AddrBook>();

            try
            {
                IABRetrieval retrPrv = ProviderBL.CreateABRetrProvider(_ConnStr);
                IEnumerable<dynamic> dt = retrPrv.GetDomainAddrBookDt(domainID);

                // Each row is read as a column-name dictionary. A missing column throws
                // KeyNotFoundException, and a DBNull value in a converted column throws
                // InvalidCastException; both are wrapped as 6001002.
                foreach (IDictionary<String, Object> row in dt)
                {
                    AddrBook aBook = new AddrBook
                    {
                        AddrBookID = Convert.ToInt32(row["xAddrBookID"]),
                        AddrBookName = row["xAddrBookName"].ToString(),
                        IsAddrBookExt = Convert.ToBoolean(row["xIsAddrBookExt"]),
                        IsDomainAddrBook = true,
                        DomainID = Convert.ToInt32(row["xDomainID"]),
                        VisibilityID = Convert.ToInt32(row["xVisibilityID"]),
                        CrDate = Convert.ToDateTime(row["xCrDate"])
                    };
                    addrBooks.Add(aBook);
                }

            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.AddrBookManager, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6001002, "Error occurred during retrieving domain address book!", ex);
            }

            return addrBooks;
        }

        /// <summary>
        /// Maps folder rows the same way as the address-book list above. It also logs under
        /// AddrBookManager and wraps failures with the address-book number 6001002.
        /// </summary>
        public List<Folder> GetDomainDocumentFolderByDmn(Int64 domainID)
        {
            List<Folder> iCfgs = new List<Folder>();

            try
            {
                IDocRetrieval retrPrv = ProviderBL.CreateDocRetrProvider(_ConnStr);
                IEnumerable<dynamic> dt = retrPrv.GetDmnDocFolderDtByDomain(domainID);


                foreach (IDictionary<String, Object> row in dt)
                {
                    Folder folder = new Folder
                    {
                        FolderID = Convert.ToInt32(row["xFolderID"]),
                        FolderName = Convert.ToString(row["xFolderName"]),
                        VisibilityID = Convert.ToInt32(row["xVisibilityID"]),
                        CrDate = Convert.ToDateTime(row["xCrDate"]),
                    };
                    iCfgs.Add(folder);
                }

            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.AddrBookManager, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6001002, "Error occurred during retrieving domain address book!", ex);
            }

            return iCfgs;
        }

        /// <summary>
        /// Returns the pool straight from inside the try with no role check. Wrapped failures carry
        /// 6000051, which all the DID pool methods here share.
        /// </summary>
        public DIDPool GetDIDPoolByID(Int64 didPoolID)
        {
            try
            {
                IDIDPoolRetrieval retrPrv = ProviderBL.CreateDIDPoolRetrProvider(_ConnStr);
                return retrPrv.GetDIDPoolByID(didPoolID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.CallerIDPoolManager, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000051, "Error occurred during retrieving fax numbers!", ex);
            }
        }

        /// <summary>
        /// Flattens the provider's rows into a list of Int64 values taken from the xAssignee
        /// column, one per row and in the provider's order.
        /// </summary>
        public List<Int64> GetAssigneesByDIDPool(Int64 didPoolID)
        {
            List<Int64> assigneeList = new List<Int64>();

            try
            {
                IDIDPoolRetrieval retrPrv = ProviderBL.CreateDIDPoolRetrProvider(_ConnStr);
                IEnumerable<dynamic> dt = retrPrv.GetAssigneesByDIDPool(didPoolID);

                foreach (IDictionary<String, Object> row in dt)
                {
                    assigneeList.Add(Convert.ToInt64(row["xAssignee"]));
                }


            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.CallerIDPoolManager, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000051, "Error occurred during retrieving fax numbers!", ex);
            }

            return assigneeList;
        }

        /// <summary>
        /// Finds the fax number that the pool gives to one assignee, passing both IDs to the
        /// provider unchanged.
        /// </summary>
        public FaxNumber GetFaxNumberByDIDPoolID_AndAssignee(Int64 didPoolID, Int64 assignee)
        {
            try
            {
                IDIDPoolRetrieval retrPrv = ProviderBL.CreateDIDPoolRetrProvider(_ConnStr);
                return retrPrv.GetFaxNumberByDIDPoolID_AndAssignee(didPoolID, assignee);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.CallerIDPoolManager, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000051, "Error occurred during retrieving fax numbers!", ex);
            }
        }

        /// <summary>
        /// Hands the settings object to the provider and returns the string it produces, with no
        /// role check.
        /// </summary>
        public String GetDIDPoolSettings(DIDPoolSettings obj)
        {
            try
            {
                IDIDPoolRetrieval retrPrv = ProviderBL.CreateDIDPoolRetrProvider(_ConnStr);
                return retrPrv.GetDIDPoolSettings(obj);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.CallerIDPoolManager, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000051, "Error occurred during retrieving fax numbers!", ex);
            }
        }

        /// <summary>
        /// Loads a fax agent, for role 1 only. A refusal carries 2000002 with "Non admin role!",
        /// unlike the other role-1 checks, which use 2000001.
        /// </summary>
        public FaxAgent GetFaxAgentByID(Int32 agentID)
        {
            FaxAgent agentInfo = null;

            try
            {
                if (_RoleID != 1)
                    throw new GARTEVIOException(2000002, "Non admin role!");

                IFaxRetrieval faxRetrPrv = ProviderBL.CreateFaxRetrProvider(_ConnStr);
                agentInfo = faxRetrPrv.GetAgentByID(agentID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.FaxAgent, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000026, "Error occurred during retrieving fax agent!", ex);
            }

            return agentInfo;
        }

        /// <summary>
        /// Loads a fax channel by ID for role 1. Other failures become 6000027.
        /// </summary>
        public FaxChannel GetChannelByID(Int32 channelID)
        {
            FaxChannel faxChannel = null;

            try
            {
                if (_RoleID != 1)
                    throw new GARTEVIOException(2000001, "Invalid admin role!");

                IFaxRetrieval faxRetrPrv = ProviderBL.CreateFaxRetrProvider(_ConnStr);
                faxChannel = faxRetrPrv.GetChannelByID(channelID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.FaxChannel, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000027, "Error occurred during retrieving fax channel!", ex);
            }

            return faxChannel;
        }

        /// <summary>
        /// Reads the dialing rule for an agent ID, for role 1 only. Other failures become 6000028.
        /// </summary>
        public DialingRule GetDialingRuleByAgent(Int32 agentID)
        {
            DialingRule diaRule = null;

            try
            {
                if (_RoleID != 1)
                    throw new GARTEVIOException(2000001, "Invalid admin role!");

                IFaxRetrieval faxRetrPrv = ProviderBL.CreateFaxRetrProvider(_ConnStr);
                diaRule = faxRetrPrv.GetDialingRule(agentID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.OutboundDialingRule, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000028, "Error occurred during retrieving agent's dialing rule!", ex);
            }

            return diaRule;
        }

        /// <summary>
        /// Role 1 only. The result is the agent's stored license code read as an integer, minus the
        /// number of entries DataRetrieval returns for that agent.
        /// </summary>
        public Int32 GetUnlicensedPortCount(Int32 agentID)
        {
            Int32 unlicensedPortCnt = 0;

            try
            {
                if (_RoleID != 1)
                    throw new GARTEVIOException(2000001, "Invalid admin role!");

                IFaxRetrieval faxRetrPrv = ProviderBL.CreateFaxRetrProvider(_ConnStr);

                String licCode = faxRetrPrv.GetLicCodeByAgent(agentID);
                // The DataRetrieval call receives the acting user, the LicensedPorts retrieve type
                // and the agent; only the Count of the returned dictionary is used.
                IDictionary dict = DataRetrieval.GetAgentDataSources(_UserID, RetrieveTypes.LicensedPorts, agentID);

                // If the code parses, for example 8 with 3 entries, the result is 5; no lower
                // bound is applied. If it does not parse, TryParse sets the out value to 0 and 0
                // is returned.
                if (Int32.TryParse(licCode, out unlicensedPortCnt))
                    unlicensedPortCnt = unlicensedPortCnt - dict.Count;
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.FaxChannel, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000029, "Error occurred during retrieving total count of unlicensend ports!", ex);
            }

            return unlicensedPortCnt;
        }

        /// <summary>
        /// Role 1 only. The agent's license code is decrypted and the resulting text is parsed as
        /// the licensed port total.
        /// </summary>
        public Int32 GetTotalLicensedPort(Int32 agentID)
        {
            Int32 totalLicensedPort = 0;

            try
            {
                if (_RoleID != 1)
                    throw new GARTEVIOException(2000001, "Invalid admin role!");

                IFaxRetrieval faxRetrPrv = ProviderBL.CreateFaxRetrProvider(_ConnStr);
                String licCode = faxRetrPrv.GetLicCodeByAgent(agentID);

                // A null or whitespace code skips decryption and returns 0. Decrypted text that is
                // not an integer also gives 0, since TryParse writes 0 on failure.
                if (!String.IsNullOrWhiteSpace(licCode))
                    Int32.TryParse(InfoSecure.GARTEVIODecrypt(licCode, "<APP_KEY>"), out totalLicensedPort);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.FaxChannel, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000030, "Error occurred during retrieving total count of licensed ports!", ex);
            }

            return totalLicensedPort;
        }

        /// <summary>
        /// Lists an agent's groups with no role check. Wrapped failures carry 6000042.
        /// </summary>
        public List<FaxAgentGroup> GetAgentGroupList(Int32 agentID)
        {
            List<FaxAgentGroup> agl = new List<FaxAgentGroup>();

            try
            {
                IFaxRetrieval faxRetrPrv = ProviderBL.CreateFaxRetrProvider(_ConnStr);
                agl = faxRetrPrv.GetFaxAgentGroup(agentID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.FaxAgentGroup, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000042, "Error occurred during retrieving agent group!", ex);
            }

            return agl;
        }


        /// <summary>
        /// For roles 0 to 2. It returns the action log entry before, at, or after logID, depending
        /// on logPosition.
        /// </summary>
        public ActionLog GetActionLog(Int64 logID, LogPosition logPosition)
        {
            ActionLog actLog = null;

            try
            {
                if (_RoleID > 2)
                    throw new GARTEVIOException(2000002, "Non admin role!");

                ILogRetrieval logRetrPrv = ProviderBL.CreateLogRetrProvider(_ConnStr);

                // Any position outside the three cases throws 2021001. That exception goes through
                // the first catch, where it is logged under Undefined and rethrown.
                switch (logPosition)
                {
                    case LogPosition.Previous:
                        actLog = logRetrPrv.GetPrevAction(logID);
                        break;
                    case LogPosition.Current:
                        actLog = logRetrPrv.GetActionByID(logID);
                        break;
                    case LogPosition.Next:
                        actLog = logRetrPrv.GetNextAction(logID);
                        break;
                    default:
                        throw new GARTEVIOException(2021001, "Invalid log position!");
                }
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.Undefined, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000031, "Error occurred during retrieving action log!", ex);
            }

            return actLog;
        }

        /// <summary>
        /// Works like GetActionLog but over error log entries, with 6000032 for wrapped failures.
        /// </summary>
        public ErrorLog GetErrorLog(Int64 logID, LogPosition logPosition)
        {
            ErrorLog errLog = null;

            try
            {
                if (_RoleID > 2)
                    throw new GARTEVIOException(2000002, "Non admin role!");

                ILogRetrieval logRetrPrv = ProviderBL.CreateLogRetrProvider(_ConnStr);

                switch (logPosition)
                {
                    case LogPosition.Previous:
                        errLog = logRetrPrv.GetPrevError(logID);
                        break;
                    case LogPosition.Current:
                        errLog = logRetrPrv.GetErrorByID(logID);
                        break;
                    case LogPosition.Next:
                        errLog = logRetrPrv.GetNextError(logID);
                        break;
                    default:
                        throw new GARTEVIOException(2021001, "Invalid log position!");
                }
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.Undefined, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000032, "Error occurred during retrieving error log!", ex);
            }

            return errLog;
        }

        /// <summary>
        /// The argument is named as a domain ID and passed unchanged to GetPurgeProfileByID. Roles
        /// 0 to 2 only.
        /// </summary>
        public PurgeProfile GetPurgeProfile(Int64 domainID)
        {
            PurgeProfile purgeProfile = null;

            try
            {
                if (_RoleID > 2)
                    throw new GARTEVIOException(2000002, "Non admin role!");

                ICfgRetrieval retrPrv = ProviderBL.CreateCfgRetrProvider(_ConnStr);
                purgeProfile = retrPrv.GetPurgeProfileByID(domainID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.PurgeProfile, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000033, "Error occurred during retrieving purge profile!", ex);
            }

            return purgeProfile;
        }

        /// <summary>
        /// Returns system information with its module license list attached and each license code
        /// decrypted in place in the returned objects.
        /// </summary>
        public SysSerial GetSystemSerial()
        {
            // The provider call sits before the try, so a failure of GetSystemInfo reaches the
            // caller unwrapped and unlogged. A null result is returned as null without loading
            // modules.
            ICfgRetrieval cfgRetrPrv = ProviderBL.CreateCfgRetrProvider(_ConnStr);
            SysSerial aSysSerial = cfgRetrPrv.GetSystemInfo();
            try
            {
                if (aSysSerial != null)
                {
                    aSysSerial.ModuleList = cfgRetrPrv.GetModuleStatus();
                    foreach (License lic in aSysSerial.ModuleList)
                    {
                        try
                        {
                            // A code that fails to decrypt keeps its stored value; the empty catch
                            // keeps one bad license from stopping the others.
                            lic.xLicCode = InfoSecure.GARTEVIODecrypt(lic.xLicCode, "<APP_KEY>");
                        }
                        catch { }
                    }
                }
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.SystemSerial, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000034, "Error occurred during retrieving system serial!", ex);
            }
            return aSysSerial;
        }

        /// <summary>
        /// Has no try/catch, so provider errors reach the caller as they are.
        /// </summary>
        public String GetDbVersion()
        {
            ICfgRetrieval cfgRetrPrv = ProviderBL.CreateCfgRetrProvider(_ConnStr);
            return cfgRetrPrv.GetDbVersion();
        }

        /// <summary>
        /// Also has no try/catch; it returns the provider's migration version string unchanged.
        /// </summary>
        public String GetMigrationVersion()
        {
            ICfgRetrieval cfgRetrPrv = ProviderBL.CreateCfgRetrProvider(_ConnStr);
            return cfgRetrPrv.GetMigrationVersion();
        }

        /// <summary>
        /// Reads, through reflection, the version of the assembly that defines BaseBL. The other
        /// *VersionInfo methods below do the same with other types, apart from the two that ask the
        /// config provider and the two that return an empty string.
        /// </summary>
        public String GetFXCBLVersionInfo()
        {
            return System.Reflection.Assembly.GetAssembly(typeof(FENNOLIN.BL.BaseBL)).GetName().Version.ToString();
        }

        public String GetFXCBPVersionInfo()
        {
            return System.Reflection.Assembly.GetAssembly(typeof(BaseManager)).GetName().Version.ToString();
        }

        /// <summary>
        /// Returns an empty string on every call and looks nothing up.
        /// </summary>
        public String GetGARTEVIOLicVersionInfo()
        {
            return "";
        }

        public String GetGARTEVIOUtilityVersionInfo()
        {
            return System.Reflection.Assembly.GetAssembly(typeof(FENNOLIN.BL.UT.Doc.Storage)).GetName().Version.ToString();
        }

        /// <summary>
        /// The value comes from the config provider, not from reflection, so it needs a working
        /// connection.
        /// </summary>
        public String GetFXCDLVersionInfo()
        {
            ICfgRetrieval cfgRetrPrv = ProviderBL.CreateCfgRetrProvider(_ConnStr);
            return cfgRetrPrv.GetFXCDLVersionInfo();
        }

        public String GetFXCDLLibVersionInfo()
        {
            ICfgRetrieval cfgRetrPrv = ProviderBL.CreateCfgRetrProvider(_ConnStr);
            return cfgRetrPrv.GetFXCDLLibVersionInfo();
        }

        /// <summary>
        /// Returns an empty string on every call and looks nothing up.
        /// </summary>
        public String GetGARTEVIODocFactoryVersionInfo()
        {
            return "";
        }

        public String GetFXCEAExtSrcVersionInfo()
        {
            return System.Reflection.Assembly.GetAssembly(typeof(ExchWS)).GetName().Version.ToString();
        }

        public String GetFXCEALDAPVersionInfo()
        {
            return System.Reflection.Assembly.GetAssembly(typeof(ADConnection)).GetName().Version.ToString();
        }

        public String GetGARTEVIOEntityVersionInfo()
        {
            return System.Reflection.Assembly.GetAssembly(typeof(UserConfig)).GetName().Version.ToString();
        }

        public String GetGARTEVIOExceptionVersionInfo()
        {
            return System.Reflection.Assembly.GetAssembly(typeof(GARTEVIOException)).GetName().Version.ToString();
        }

        public String GetGARTEVIOImgVersionInfo()
        {
            return System.Reflection.Assembly.GetAssembly(typeof(ImgConvert)).GetName().Version.ToString();
        }

        public String GetGARTEVIOLogVersionInfo()
        {
            return System.Reflection.Assembly.GetAssembly(typeof(LoggerManager)).GetName().Version.ToString();
        }

        public String GetGARTEVIONetworkVersionInfo()
        {
            return System.Reflection.Assembly.GetAssembly(typeof(FileManager)).GetName().Version.ToString();
        }

        public String GetGARTEVIOSecureVersionInfo()
        {
            return System.Reflection.Assembly.GetAssembly(typeof(FENNOLIN.Secure.ObjSecure)).GetName().Version.ToString();
        }

        /// <summary>
        /// Returns the acting user's own contact with its addresses. If the contact is null,
        /// reading ContactID throws and the error is wrapped as 6002025.
        /// </summary>
        public Contact GetUserContact()
        {
            Contact usrContact = null;

            try
            {
                IABRetrieval abRetrPrv = ProviderBL.CreateABRetrProvider(_ConnStr);
                usrContact = abRetrPrv.GetSelfContactByUser(_UserID);
                usrContact.AddressList = abRetrPrv.GetAddrListByContact(usrContact.ContactID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.UserProfile, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6002025, "Error occurred during retrieving user profile!", ex);
            }

            return usrContact;
        }

        /// <summary>
        /// Loads one contact address by ID with no ownership or role check. Other failures become
        /// 6001001.
        /// </summary>
        public ContactAddress GetAddress(Int64 addrID)
        {
            ContactAddress usrAddress = null;

            try
            {
                IABRetrieval abRetrPrv = ProviderBL.CreateABRetrProvider(_ConnStr);
                usrAddress = abRetrPrv.GetAddressByID(addrID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.ContactAddress, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6001001, "Error occurred during retrieving address!", ex);
            }

            return usrAddress;
        }

        /// <summary>
        /// Loads a domain address book. For connection types above 2 that are marked external, it
        /// fills the server and login fields from the book's connection string.
        /// </summary>
        public AddrBook GetDomainAddrBook(Int32 addrBookID)
        {
            AddrBook aBook = null;

            try
            {
                IABRetrieval abRetrPrv = ProviderBL.CreateABRetrProvider(_ConnStr);
                aBook = abRetrPrv.GetDomainAddrBookByID(addrBookID);
                // A null book throws here. IsAddrBookExt is nullable, so .Value throws
                // InvalidOperationException when it has no value; both errors are wrapped as
                // 6001002.
                if (aBook.ConnectionType > 2)
                {
                    if (aBook.IsAddrBookExt.Value)
                    {
                        // ExchConnStrParser splits ConnectionStringX into parts, which are copied
                        // onto the book one by one, including the password, client and tenant IDs.
                        ExchConnStrParser exchAB = new ExchConnStrParser(aBook.ConnectionStringX);
                        aBook.ServerAddress = exchAB.ServerAddr;
                        aBook.LoginDomain = exchAB.Domain;
                        aBook.LoginUserID = exchAB.UserName;
                        aBook.LoginPassword = exchAB.Password;
                        aBook.FBAEnabled = exchAB.FormBasedAuth;
                        aBook.PublicAddressBook = exchAB.PublicAddrBook;
                        aBook.ClientID = exchAB.ClientID;
                        aBook.TenantID = exchAB.TenantID;
                    }
                }
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.AddrBookManager, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6001002, "Error occurred during retrieving domain address book!", ex);
            }

            return aBook;
        }

        /// <summary>
        /// Delegates to the static Retrieval.GetConfigValue. Other failures become 6001003, and the
        /// result starts as an empty string.
        /// </summary>
        public String GetConfigValue(Int64 id, String configID)
        {
            String cfgValue = String.Empty;

            try
            {
                cfgValue = Retrieval.GetConfigValue(id, configID, _ConnStr);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.UserSetting, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6001003, "Error occurred during retrieving config value!", ex);
            }

            return cfgValue;
        }

        /// <summary>
        /// Returns the provider's combined user-and-domain name for userID, with no access check.
        /// </summary>
        public String GetUserName(Int64 userID)
        {
            String userName = String.Empty;

            try
            {
                IUsrRetrieval usrRetrPrv = ProviderBL.CreateUsrRetrProvider(_ConnStr);
                userName = usrRetrPrv.GetUserNameAndDomain(userID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.UserManager, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6001004, "Error occurred during retrieving username!", ex);
            }

            return userName;
        }

        /// <summary>
        /// What the user may do with messages: everything on its own messages (profileID 0),
        /// or what the delegation profile of delegatorID allows a delegate.
        /// </summary>
        public UserPreference GetUserPreference(long delegatorID, int profileID)
        {
            // The profile is loaded only when both IDs are above zero. Otherwise, or when the
            // profile is missing, the full-permission branch below is used.
            DelgProfile p = (delegatorID > 0 && profileID > 0) ? GetDelgProfile(profileID) : null;
            // Read for the acting user on both branches. A null config value becomes an empty
            // string.
            string format = ProviderBL.CreateCfgRetrProvider(_ConnStr).GetConfigValueByID(_UserID, "USER.PREFER.PRINT.SAVE.FORMAT") ?? string.Empty;
            // Without a profile every action is allowed, and AllowPersonalFolder is 2.
            if (p == null)
                return new UserPreference() { AllowSend = true, AllowBroadcast = true, AllowPersonalFolder = 2, AllowPrint = true, AllowDownload = true, AllowForward = true, AllowForwardToUser = true, AllowAssign = true, AllowApproval = true, AllowResend = true, AllowRetry = true, AllowDelete = true, AllowDeletePermanent = true, AllowMoveToTrash = true, AllowViewImage = true, PrintSaveFormat = format };
            // AllowSend is a level: null or 0 denies both sending and broadcast, 1 allows sending
            // only, and 2 or more allows both. Null flags become false, and AllowDeletePermanent
            // follows AllowDelete.
            return new UserPreference()
            {
                AllowViewImage = p.AllowViewImage ?? false, PrintSaveFormat = format,
                AllowSend = (p.AllowSend ?? 0) > 0, AllowBroadcast = (p.AllowSend ?? 0) > 1, AllowPersonalFolder = p.AllowPersonalFolder, AllowPrint = p.AllowPrint ?? false,
                AllowDownload = p.AllowDownload ?? false, AllowForward = p.AllowForwardToFax ?? false, AllowForwardToUser = p.AllowForwardToUser ?? false, AllowAssign = p.AllowAssign ?? false,
                AllowApproval = p.AllowApproval ?? false, AllowResend = p.AllowResendMsg ?? false, AllowRetry = p.AllowRetryFailed ?? false, AllowDelete = p.AllowDelete ?? false,
                AllowDeletePermanent = p.AllowDelete ?? false, AllowMoveToTrash = p.AllowMoveToTrash ?? false
            };
        }

        /// <summary>
        /// Loads a delegation profile by ID and returns null when the provider finds none.
        /// GetUserPreference relies on that null to choose full permissions.
        /// </summary>
        public DelgProfile GetDelgProfile(Int32 profileID)
        {
            DelgProfile dProfile = null;

            try
            {
                IDelgRetrieval dRetrPrv = ProviderBL.CreateDelgRetrProvider(_ConnStr);
                dProfile = dRetrPrv.GetProfileByID(profileID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.DelgManager, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6001005, "Error occurred during retrieving delegation profile!", ex);
            }

            return dProfile;
        }


        /// <summary>
        /// Asks whether a delegation action trail exists for the message. Other failures become
        /// 6002027.
        /// </summary>
        public Boolean GetDelgActionTrailExists(Int64 msgID)
        {
            Boolean hasTrail = false;

            try
            {
                IDelgRetrieval dRetrPrv = ProviderBL.CreateDelgRetrProvider(_ConnStr);
                hasTrail = dRetrPrv.GetDelgActionTrailExists(msgID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.DelgManager, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6002027, "Error occurred during retriving delegation's action trail!", ex);
            }

            return hasTrail;
        }

        /// <summary>
        /// Delegates to the static Retrieval.GetUserPermission and returns its Boolean from inside
        /// the try. Wrapped failures reuse 6000004.
        /// </summary>
        public Boolean GetUserPermission(Int64 userID, String configID)
        {
            try
            {
                return Retrieval.GetUserPermission(userID, configID, _ConnStr);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.DelgManager, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000004, "Error occurred during retrieving user permission!", ex);
            }
        }

        /// <summary>
        /// Returns the user's display text straight from the provider. Wrapped failures carry
        /// 6000044.
        /// </summary>
        public String GetUserDisplay(Int64 userID)
        {
            try
            {
                IUsrRetrieval usrRetrPrv = ProviderBL.CreateUsrRetrProvider(_ConnStr);
                return usrRetrPrv.GetUserDisplayByID(userID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.DelgManager, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000044, "Error occurred during retrieving user's display.", ex);
            }
        }


        /// <summary>
        /// Returns the provider's Int64 answer for the address. The -1 start value is always
        /// replaced by that answer, or an exception is thrown.
        /// </summary>
        public Int64 IsEmailAvailable(String email)
        {
            Int64 aBookID = -1;

            try
            {
                IABRetrieval aBookRetrPrv = ProviderBL.CreateABRetrProvider(_ConnStr);
                aBookID = aBookRetrPrv.IsEmailAvailable(email);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.ContactAddress, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6001001, "Error occurred during retrieving address!", ex);
            }

            return aBookID;
        }

        /// <summary>
        /// Has no try/catch. It returns true when the provider lists at least one cover page in use
        /// for userId; a null list throws NullReferenceException.
        /// </summary>
        public bool HasCoverPageInUse(Int64 userId)
        {
            IDocRetrieval _DelgRetrPrv = ProviderBL.CreateDocRetrProvider(_ConnStr);

            List<Document> dList = _DelgRetrPrv.GetCoverPageInUse(userId);

            return dList.Count > 0;
        }

        /// <summary>
        /// With getDetails true, the full message comes from Retrieval.GetMessageByID. Otherwise
        /// only the basic info is read, and an encrypted external image path is added when the
        /// message has storage.
        /// </summary>
        public MsgDetails GetMessage(Int64 msgID, Boolean getDetails)
        {
            MsgDetails msgDetails = null;

            try
            {
                if (getDetails)
                {
                    msgDetails = Retrieval.GetMessageByID(msgID, _ConnStr);
                }
                else
                {
                    IMsgRetrieval msgRetrPrv = ProviderBL.CreateMsgRetrProvider(_ConnStr);
                    msgDetails = msgRetrPrv.GetMessageInfoByID(msgID);

                    // A StorageID of 0 or less leaves ExtImagePath unset. A null msgDetails throws
                    // here and is wrapped as 6002004.
                    if (msgDetails.StorageID > 0)
                    {
                        Storage fs = new Storage(GetDocStore(msgDetails.StorageID), msgDetails.ImagePath, true);
                        // The path is encrypted with DocHelper.EncryptExtFilePath; GetPDImage and
                        // GetImageMetaInfo decrypt this form when their FileEncrypt argument is
                        // true.
                        msgDetails.ExtImagePath = DocHelper.EncryptExtFilePath(fs.ExtendedFilePath);
                    }
                }
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.MsgOperation, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6002004, "Error occurred during retrieving message!", ex);
            }

            return msgDetails;
        }

        /// <summary>
        /// Loads one transaction's details by ID with no role check. Other failures become 6002005.
        /// </summary>
        public XsactDetails GetTransactDetails(Int64 xsactID)
        {
            XsactDetails xsactDetails = null;

            try
            {
                IMsgRetrieval Msgretrieve = ProviderBL.CreateMsgRetrProvider(_ConnStr);
                xsactDetails = Msgretrieve.GetXsactDetailsByID(xsactID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.TransactionTrracking, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6002005, "Error occurred during retrieving transaction details!", ex);
            }

            return xsactDetails;
        }

        /// <summary>
        /// Passes the transmission ID and address type together to the provider. Other failures
        /// become 6002006.
        /// </summary>
        public XmitDetails GetTransmitDetails(Int64 xmitID, Int32 addrTypeID)
        {
            XmitDetails xmitDetails = null;

            try
            {
                IMsgRetrieval Msgretrieve = ProviderBL.CreateMsgRetrProvider(_ConnStr);
                xmitDetails = Msgretrieve.GetXmitDetailsByID(xmitID, addrTypeID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.TransmitTrracking, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6002006, "Error occurred during retrieving transmission details!", ex);
            }

            return xmitDetails;
        }

        /// <summary>
        /// Lists all transactions of one message. Other failures become 6002007.
        /// </summary>
        public List<XsactDetails> GetTransactDetailsList(Int64 msgID)
        {
            List<XsactDetails> xsactList = new List<XsactDetails>();

            try
            {
                IMsgRetrieval Msgretrieve = ProviderBL.CreateMsgRetrProvider(_ConnStr);
                xsactList = Msgretrieve.GetXsactListByMsg(msgID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.TransactionTrracking, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6002007, "Error occurred during retrieving list of transactions!", ex);
            }

            return xsactList;
        }

        /// <summary>
        /// Loads an approval request by ID. Errors are logged under ApprovalReq or wrapped as
        /// 6002001.
        /// </summary>
        public Approval GetApproval(Int64 approvalReqID)
        {
            Approval approval = null;

            try
            {
                IMsgRetrieval Msgretrieve = ProviderBL.CreateMsgRetrProvider(_ConnStr);
                approval = Msgretrieve.GetApprovalByID(approvalReqID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.ApprovalReq, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6002001, "Error occurred during retrieving approval!", ex);
            }

            return approval;
        }

        /// <summary>
        /// A positive msgID returns that message's tracking records. Zero or a negative value
        /// returns the tracking configuration list of the acting user instead.
        /// </summary>
        public List<TrackRec> GetTrackRecList(Int64 msgID)
        {
            List<TrackRec> trackRecList = new List<TrackRec>();

            try
            {
                if (msgID > 0)
                {
                    IMsgRetrieval Msgretrieve = ProviderBL.CreateMsgRetrProvider(_ConnStr);
                    trackRecList = Msgretrieve.GetTrackRecListByMsg(msgID);
                }
                else
                {
                    ICfgRetrieval cfgRetrPrv = ProviderBL.CreateCfgRetrProvider(_ConnStr);
                    trackRecList = cfgRetrPrv.GetConfigListByUser(_UserID);
                }
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.Tracking, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6002002, "Error occurred during retrieving list of tracking records!", ex);
            }

            return trackRecList;
        }

        /// <summary>
        /// Loads a single tracking record by its own ID. Other failures become 6002003.
        /// </summary>
        public TrackRec GetTrackRec(Int64 trackRecID)
        {
            TrackRec trackRec = null;

            try
            {
                IMsgRetrieval Msgretrieve = ProviderBL.CreateMsgRetrProvider(_ConnStr);
                trackRec = Msgretrieve.GetTrackRecByID(trackRecID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.Tracking, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6002003, "Error occurred during retrieving tracking record!", ex);
            }

            return trackRec;
        }

        /// <summary>
        /// Collects what a resend or forward form needs: the message, its documents and tracking
        /// records, plus either recipients (on resend) or a forward flag.
        /// </summary>
        public RFMessage GetRFMessage(Int64 userMsgID, Boolean resend, Int64 delegatorID)
        {
            RFMessage rfMessage = null;

            try
            {
                IMsgRetrieval Msgretrieve = ProviderBL.CreateMsgRetrProvider(_ConnStr);
                // The owner row resolves the user-message ID to the message ID that all following
                // reads use. A null owner throws and is wrapped as 6002009.
                Owner owner = Msgretrieve.GetOwnerByUserMsg(userMsgID);
                OBMessage obMessage = Msgretrieve.GetOBMessageByID(owner.MessageID);
                List<OBDocument> docList = Msgretrieve.GetDocListByMsg(owner.MessageID);
                List<OBRecipient> recpList = new List<OBRecipient>();
                List<TrackRec> recgs = Msgretrieve.GetTrackRecListByMsg(owner.MessageID);

                Boolean recvFw = false;

                // On resend, every recipient gets its notification list, loaded by its transaction
                // ID, one call per recipient.
                if (resend)
                {
                    recpList = Msgretrieve.GetRecpListByMsg(owner.MessageID);

                    foreach (OBRecipient recp in recpList)
                        recp.NotifyList = Msgretrieve.GetRecpNotifyList(recp.TransactID);
                }
                else
                {
                    // A delegator above zero swaps in the delegator's ownership of the same
                    // message, so the grant type checked next is the delegator's.
                    if (delegatorID > 0)
                        owner = Msgretrieve.GetOwnerByMsgAndUser(owner.MessageID, delegatorID, false);

                    // && binds tighter than ||, so this is true for message type 2 whatever the
                    // grant, or for type 1 when GrantOwnerType is above 1. For example, type 1
                    // with grant 1 stays false.
                    if (owner.GrantOwnerType > 1 && obMessage.MsgTypeID == 1 || obMessage.MsgTypeID == 2)
                        recvFw = true;
                }

                // RecipientList is empty unless resend loaded it, and MessageID comes from the
                // owner, which may be the swapped-in delegator owner.
                rfMessage = new RFMessage
                {
                    IsResend = resend,
                    RecvForward = recvFw,
                    Message = obMessage,
                    RecipientList = recpList,
                    DocumentList = docList,
                    TrackRecList = recgs,
                    MessageID = owner.MessageID
                };
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.MsgOperation, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6002009, "Error occurred during retrieving message config for resend/forward!", ex);
            }

            return rfMessage;
        }

        /// <summary>
        /// Lists documents shared with the acting user. Other failures become 6002010.
        /// </summary>
        public List<Document> GetSharedDocList()
        {
            List<Document> docList = new List<Document>();

            try
            {
                IDocRetrieval docRetrPrv = ProviderBL.CreateDocRetrProvider(_ConnStr);
                docList = docRetrPrv.GetSharedDocList(_UserID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.SharedDoc, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6002010, "Error occurred during retrieving list of shared documents!", ex);
            }

            return docList;
        }

        /// <summary>
        /// Lists the documents of one folder with no ownership check. Other failures become
        /// 6002011.
        /// </summary>
        public List<Document> GetDocListByFolder(Int32 folderID)
        {
            List<Document> docList = new List<Document>();

            try
            {
                IDocRetrieval docRetrPrv = ProviderBL.CreateDocRetrProvider(_ConnStr);
                docList = docRetrPrv.GetDocListByFolder(folderID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.SharedDoc, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6002011, "Error occurred during retrieving list of documents!", ex);
            }

            return docList;
        }

        /// <summary>
        /// Reads the send settings of the delegator when delegatorID is above zero, otherwise those
        /// of the acting user.
        /// </summary>
        public List<UserConfig> GetSendMsgSetting(Int64 delegatorID)
        {
            List<UserConfig> userCfgs = new List<UserConfig>();

            try
            {
                IUsrRetrieval usrRetrPrv = ProviderBL.CreateUsrRetrProvider(_ConnStr);
                userCfgs = usrRetrPrv.GetSendMsgCfg(delegatorID > 0 ? delegatorID : _UserID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.UserSetting, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6002012, "Error occurred during retrieving send message setting!", ex);
            }

            return userCfgs;
        }

        /// <summary>
        /// Fetches the message as TIFF bytes with an empty page list, passing true to mark msgID as
        /// a message ID.
        /// </summary>
        public Byte[] GetMsgImage(Int64 msgID)
        {
            Byte[] tiffBytes = null;

            try
            {
                tiffBytes = MsgBytes.GetMsgFileInBytes(msgID, _UserID, true, DownloadFileType.TIF, new List<Int32>(), false, false, _ConnStr, false);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.ImageOperation, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                // Unlike the other image methods, a non-GARTEVIO failure is only logged and null
                // is returned, so callers must handle a null array.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ImageOperation, ErrorLevel.Serious);
            }

            return tiffBytes;
        }

        /// <summary>
        /// Same fetch as GetMsgImage, but with false so the ID is handled as a transaction. Here a
        /// non-GARTEVIO failure is logged and then wrapped as 6002014.
        /// </summary>
        public Byte[] GetXsactImage(Int64 xsactID)
        {
            Byte[] tiffBytes = null;

            try
            {
                tiffBytes = MsgBytes.GetMsgFileInBytes(xsactID, _UserID, false, DownloadFileType.TIF, new List<Int32>(), false, false, _ConnStr, false);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.ImageOperation, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ImageOperation, ErrorLevel.Serious);

                throw new GARTEVIOException(6002014, "Error occurred during retrieving transaction's image!", ex);
            }

            return tiffBytes;
        }

        /// <summary>
        /// Makes the same MsgBytes call as GetMsgImage, but a non-GARTEVIO failure is logged and
        /// wrapped as 6002015 instead of returning null.
        /// </summary>
        public Byte[] GetUnroutedImage(Int64 msgID)
        {
            Byte[] tiff = null;

            try
            {
                List<Int32> pages = new List<Int32>();
                tiff = MsgBytes.GetMsgFileInBytes(msgID, _UserID, true, DownloadFileType.TIF, pages, false, false, _ConnStr, false);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.ImageOperation, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ImageOperation, ErrorLevel.Serious);

                throw new GARTEVIOException(6002015, "Error occurred during retrieving image!", ex);
            }

            return tiff;
        }

        /// <summary>
        /// Identical in behavior to GetUnroutedImage, including error number 6002015.
        /// </summary>
        public Byte[] GetApprovalImage(Int64 msgID)
        {
            Byte[] tiff = null;

            try
            {
                List<Int32> pages = new List<Int32>();
                tiff = MsgBytes.GetMsgFileInBytes(msgID, _UserID, true, DownloadFileType.TIF, pages, false, false, _ConnStr, false);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.ImageOperation, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ImageOperation, ErrorLevel.Serious);

                throw new GARTEVIOException(6002015, "Error occurred during retrieving image!", ex);
            }

            return tiff;
        }

        /// <summary>
        /// Counts new messages in folderID for the delegator when delegatorID is above zero,
        /// otherwise for the acting user.
        /// </summary>
        public int GetNewMsgCount(Int32 folderID, Int64 delegatorID)
        {
            Int32 newMsgCnt = 0;

            try
            {
                IMsgRetrieval Msgretrieve = ProviderBL.CreateMsgRetrProvider(_ConnStr);
                newMsgCnt = Msgretrieve.GetNewMsgCount(delegatorID > 0 ? delegatorID : _UserID, folderID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.MsgOperation, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6002016, "Error occurred during retrieving total count of unread messages!", ex);
            }

            return newMsgCnt;
        }

        /// <summary>
        /// Unlike GetActiveUserListByDmnNotInGrp, this has no role check and calls the provider's
        /// GetAllActiveUserListByDomain.
        /// </summary>
        public List<User> GetActiveUsrListByDomain(Int64 domainID)
        {
            List<User> usrList = new List<User>();

            try
            {
                IUsrRetrieval usrRetrPrv = ProviderBL.CreateUsrRetrProvider(_ConnStr);

                usrList = usrRetrPrv.GetAllActiveUserListByDomain(domainID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.UserManager, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6000025, "Error occurred during retrieving list of active users!", ex);
            }

            return usrList;
        }

        /// <summary>
        /// Passes the userList string unchanged to the provider, which turns it into InternalUser
        /// entries.
        /// </summary>
        public List<InternalUser> GetInternalUserList(String userList)
        {
            List<InternalUser> intUsrList = new List<InternalUser>();

            try
            {
                IUsrRetrieval usrRetrPrv = ProviderBL.CreateUsrRetrProvider(_ConnStr);
                intUsrList = usrRetrPrv.GetInternalUserList(userList);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.UserManager, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6002017, "Error occurred during retrieving list of internal users!", ex);
            }

            return intUsrList;
        }

        /// <summary>
        /// Page count figures come from the static DataRetrieval helper for the acting user.
        /// Failures are logged under UserManager or wrapped as 6002031.
        /// </summary>
        public PageCount GetPageCountInfo()
        {
            PageCount pgCount = null;

            try
            {
                pgCount = DataRetrieval.GetPageCount(_UserID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.UserManager, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6002031, "Error occurred during retrieving page count info!", ex);
            }

            return pgCount;
        }

        /// <summary>
        /// Returns whether the acting user may access the message, as decided by the provider. The
        /// true start value is always overwritten or an exception is thrown.
        /// </summary>
        public Boolean IsMsgAccessible(Int64 msgID)
        {
            Boolean bol = true;

            try
            {
                IMsgRetrieval Msgretrieve = ProviderBL.CreateMsgRetrProvider(_ConnStr);
                bol = Msgretrieve.IsMsgAccessibleBy(_UserID, msgID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.MsgOperation, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6002033, "Error occurred during checking message is accessible!", ex);
            }

            return bol;
        }

        /// <summary>
        /// Returns the acting user's ownership row for the message. forViewer is passed through
        /// unchanged.
        /// </summary>
        public Owner GetMsgOwner(Int64 msgID, Boolean forViewer = false)
        {
            Owner owner = null;

            try
            {
                IMsgRetrieval Msgretrieve = ProviderBL.CreateMsgRetrProvider(_ConnStr);
                owner = Msgretrieve.GetOwnerByMsgAndUser(msgID, _UserID, forViewer);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.MsgOperation, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6002034, "Error occurred during retrieving message's ownership!", ex);
            }

            return owner;
        }

        /// <summary>
        /// Returns the delegator name for the acting user and message as a string; it starts empty.
        /// </summary>
        public String GetDelegator(Int64 msgID)
        {
            String delgName = String.Empty;

            try
            {
                IDelgRetrieval dRetrPrv = ProviderBL.CreateDelgRetrProvider(_ConnStr);
                delgName = dRetrPrv.GetDelegatorByMsg(_UserID, msgID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.MsgOperation, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6002035, "Error occurred during retrieving delgator!", ex);
            }

            return delgName;
        }

        /// <summary>
        /// Builds an ordered list of address-book sources for broadcast sending. Keys are
        /// "ID|type": type 0 is the user's own books, 1 shared contacts, 3/4/6 domain books, 5
        /// Exchange folders and 7 CSV import. Values are the book name followed by a localized
        /// label in brackets.
        /// </summary>
        public IDictionary GetBroadcastAddrBooks()
        {
            IDictionary iDict = new System.Collections.Specialized.ListDictionary();
            try
            {
                // Each label comes from the "Common" global resources. A null resource falls back
                // to fixed English text, and a non-null one is trimmed.
                String myAb = HttpContext.GetGlobalResourceObject("Common", "ABMy") == null ? "My Address Book" : HttpContext.GetGlobalResourceObject("Common", "ABMy").ToString().Trim();
                String shAb = HttpContext.GetGlobalResourceObject("Common", "ABShared") == null ? "Shared Contacts" : HttpContext.GetGlobalResourceObject("Common", "ABShared").ToString().Trim();
                String exAb = HttpContext.GetGlobalResourceObject("Common", "ABExch") == null ? "Exchange Address Book" : HttpContext.GetGlobalResourceObject("Common", "ABExch").ToString().Trim();
                String domAb = HttpContext.GetGlobalResourceObject("Common", "ABDomain") == null ? "Domain Address Book" : HttpContext.GetGlobalResourceObject("Common", "ABDomain").ToString().Trim();
                String importAb = HttpContext.GetGlobalResourceObject("Common", "ABImport") == null ? "Import From CSV" : HttpContext.GetGlobalResourceObject("Common", "ABImport").ToString().Trim();

                //My AddressBook
                IDictionary iDictAB = DataRetrieval.GetUserDataSources(_UserID, RetrieveTypes.UserAddrBooks);
                // One entry per personal address book, keyed "ID|0", so a book with ID 12 appears
                // as "12|0".
                foreach (DictionaryEntry entry in iDictAB)
                {
                    iDict.Add(String.Format("{0}|0", entry.Key), String.Format("{0} [{1}]", entry.Value, myAb));
                }

                //Shared Contact
                iDict.Add("|1", shAb);

                // Domain AddressBook granted to current user                
                IEnumerable<dynamic> iDomAB = FENNOLIN.BL.ProviderBL.CreateABRetrProvider(_ConnStr).GetDomainAddrBookDtByUser(_UserID);
                // Domain books granted to the acting user become type 4 if internal, or 3 if
                // external. External books with connection type 1 or 2 whose query contains
                // "@filter" become type 6.
                if (iDomAB.Count() > 0)
                {
                    foreach (IDictionary<String, Object> row in iDomAB)
                    {
                        String BroadcastAddrBookType = "4";
                        if (Convert.ToBoolean(row["xIsAddrBookExt"]))
                        {
                            BroadcastAddrBookType = "3";
                            if (row["xAddrBookConnTypeID"].ToString().Trim().Equals("1") || row["xAddrBookConnTypeID"].ToString().Trim().Equals("2"))
                                if(row["xQueryExpr"].ToString().Trim().Contains("@filter"))
                                    BroadcastAddrBookType = "6";
                        }
                        // ListDictionary.Add throws ArgumentException on a repeated key, so two
                        // rows with the same ID and type stop the whole method.
                        iDict.Add(String.Format("{0}|{1}", row["xAddrBookID"], BroadcastAddrBookType), String.Format("{0} [{1}]", row["xAddrBookName"], domAb));
                    }
                }

                // Exchange Address Book                
                List<ExchFolder> exchAbList = Retrieval.GetExchAddrBooks(_UserID, _ConnStr);
                // Exchange folders are keyed by folder ID with type 5 and added only when the list
                // is non-empty; the CSV import entry is always added last.
                if (exchAbList.Count > 0)
                {
                    foreach (ExchFolder folder in exchAbList)
                        iDict.Add(String.Format("{0}|5", folder.FolderID), String.Format("{0} [{1}]", folder.DisplayName, exAb));
                }

                //Import From CSV
                iDict.Add("|7", importAb);
            }
            catch (System.Exception)
            {
                // The catch only rethrows, so any failure reaches the caller without LoggerManager
                // and without a numbered wrapper.
                throw;
            }

            return iDict;
        }

        /// <summary>
        /// Loads a contact with its addresses. A null contact throws on the AddressList assignment,
        /// which is wrapped as 6002018.
        /// </summary>
        public Contact GetContact(Int64 contactID)
        {
            Contact usrContact = null;

            try
            {
                IABRetrieval abRetrPrv = ProviderBL.CreateABRetrProvider(_ConnStr);
                usrContact = abRetrPrv.GetContactByID(contactID);
                usrContact.AddressList = abRetrPrv.GetAddrListByContact(contactID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.UserProfile, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6002018, "Error occurred during retrieving contact!", ex);
            }

            return usrContact;
        }

        /// <summary>
        /// Returns the acting user's address books as "ID||Name" strings, both parts trimmed, in
        /// provider order.
        /// </summary>
        public String[] GetAddressBookList()
        {
            String[] lstAb = null;

            try
            {
                IABRetrieval abRetrPrv = ProviderBL.CreateABRetrProvider(_ConnStr);
                IEnumerable<dynamic> dAb = abRetrPrv.GetUserAddrBookDt(_UserID);

                // The array is sized by Count(), which walks the sequence once before the loop
                // walks it again, so both passes must see the same rows.
                lstAb = new String[dAb.Count()];
                int i = 0;
                foreach (IDictionary<String, Object> row in dAb)
                {
                    lstAb[i] = String.Format("{0}||{1}", row["xID"].ToString().Trim(), row["xName"].ToString().Trim());
                    i++;
                }
            }
            catch (GARTEVIOException) { throw; }
            catch (System.Exception) { throw; }

            return lstAb;
        }

        /// <summary>
        /// Same "ID||Name" format as GetAddressBookList, built from the domain books granted to the
        /// acting user.
        /// </summary>
        public String[] GetAddressBookByDomain()
        {
            String[] lstAb = null;

            try
            {
                IABRetrieval abRetrPrv = ProviderBL.CreateABRetrProvider(_ConnStr);
                IEnumerable<dynamic> dAb = abRetrPrv.GetDomainAddrBookDtByUser(_UserID);

                lstAb = new String[dAb.Count()];
                int i = 0;
                foreach (IDictionary<String, Object> row in dAb)
                {
                    lstAb[i] = String.Format("{0}||{1}", row["xAddrBookID"].ToString().Trim(), row["xAddrBookName"].ToString().Trim());
                    i++;
                }
            }
            catch (GARTEVIOException) { throw; }
            catch (System.Exception) { throw; }

            return lstAb;
        }


        /// <summary>
        /// Returns the acting user's Exchange folders as "FolderID||DisplayName" strings. An empty
        /// folder list gives an empty array, not null.
        /// </summary>
        public String[] GetExhangeAddressBook()
        {
            String[] exchAB = null;

            try
            {
                List<ExchFolder> exchAbList = Retrieval.GetExchAddrBooks(_UserID, _ConnStr);
                exchAB = new String[exchAbList.Count()];
                int i = 0;
                if (exchAbList.Count > 0)
                {
                    foreach (ExchFolder folder in exchAbList)
                    {
                        exchAB[i] = String.Format("{0}||{1}", folder.FolderID, folder.DisplayName);
                        i++;
                    }
                }
            }
            catch (GARTEVIOException) { throw; }
            catch (System.Exception) { throw; }

            return exchAB;
        }

        /// <summary>
        /// Has no try/catch; it returns the provider's addresses for one contact group as they
        /// come.
        /// </summary>
        public List<ContactAddress> GetContactGrpByID(Int32 contactGroupId)
        {
            IABRetrieval abRetrPrv = ProviderBL.CreateABRetrProvider(_ConnStr);

            return abRetrPrv.GetMsgContactGrpByID(contactGroupId);
        }

        #region Document Retrieval

        /// <summary>
        /// Loads a document record by ID with no ownership check. Other failures become 6002019.
        /// </summary>
        public Document GetDocument(Int64 documentID)
        {
            Document document = null;

            try
            {
                IDocRetrieval docRetrPrv = ProviderBL.CreateDocRetrProvider(_ConnStr);
                document = docRetrPrv.GetDocByID(documentID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.SharedDoc, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6002019, "Error occurred during retrieving document!", ex);
            }

            return document;
        }

        /// <summary>
        /// Reads the cover page text through DocHelper. This method logs non-GARTEVIO failures
        /// before wrapping them as 6002020.
        /// </summary>
        public String GetCoverPageContent(Int64 documentID)
        {
            String strContent = String.Empty;

            try
            {
                strContent = DocHelper.ReadCoverPage(documentID, _ConnStr);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.SharedDoc, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.SharedDoc, ErrorLevel.Serious);
                throw new GARTEVIOException(6002020, "Error occurred during retrieving cover page content!", ex);
            }

            return strContent;
        }

        /// <summary>
        /// Returns the stored image bytes of a document. A non-GARTEVIO failure is logged and then
        /// wrapped as 6002021.
        /// </summary>
        public Byte[] GetDocumentImage(Int64 documentID)
        {
            Byte[] tiffBytes = null;

            try
            {
                tiffBytes = MsgBytes.GetDocImage(documentID, _ConnStr);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.ImageOperation, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ImageOperation, ErrorLevel.Serious);
                throw new GARTEVIOException(6002021, "Error occurred during retrieving document image!", ex);
            }

            return tiffBytes;
        }

        /// <summary>
        /// Returns the rendered form of a document from MsgBytes.GetRenderedDoc, with the same
        /// logging and error number as GetDocumentImage.
        /// </summary>
        public Byte[] GetRenderedDoc(Int64 documentID)
        {
            Byte[] tiffBytes = null;

            try
            {
                tiffBytes = MsgBytes.GetRenderedDoc(documentID, _ConnStr);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.ImageOperation, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ImageOperation, ErrorLevel.Serious);
                throw new GARTEVIOException(6002021, "Error occurred during retrieving document image!", ex);
            }

            return tiffBytes;
        }

        /// <summary>
        /// Lists the images of one folder. Other failures become 6002022.
        /// </summary>
        public List<Document> GetImageListByFolder(Int32 folderID)
        {
            List<Document> imgList = new List<Document>();

            try
            {
                IDocRetrieval docRetrPrv = ProviderBL.CreateDocRetrProvider(_ConnStr);
                imgList = docRetrPrv.GetImageListByFolder(folderID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.SharedDoc, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6002022, "Error occurred during retrieving list of images!", ex);
            }

            return imgList;
        }

        /// <summary>
        /// Lists images shared with the acting user. Other failures become 6002023.
        /// </summary>
        public List<Document> GetSharedImageList()
        {
            List<Document> imgList = new List<Document>();

            try
            {
                IDocRetrieval docRetrPrv = ProviderBL.CreateDocRetrProvider(_ConnStr);
                imgList = docRetrPrv.GetSharedImageList(_UserID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.SharedDoc, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6002023, "Error occurred during retrieving list of shared images!", ex);
            }

            return imgList;
        }

        /// <summary>
        /// With FileEncrypt true (the default) the path must be in the form GetMessage produces
        /// with EncryptExtFilePath. With false it is used as a plain path. The bytes come from the
        /// global manager's RetrieveTempDoc.
        /// </summary>
        public Byte[] GetPDImage(String filePath, Boolean FileEncrypt = true)
        {
            Byte[] img = null;

            try
            {
                String strStorePath = FileEncrypt ? DocHelper.DecryptExtFilePath(filePath) : filePath;
                img = ProviderBP.CreateGlobalManager().RetrieveTempDoc(strStorePath);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.ImageOperation, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ImageOperation, ErrorLevel.Serious);
                throw new GARTEVIOException(6002021, "Error occurred during retrieving document image!", ex);
            }

            return img;

        }

        /// <summary>
        /// Resolves the path the same way as GetPDImage, then reads image metadata through
        /// DocHelper, writing debug traces around the decryption.
        /// </summary>
        public ImageMetaInfo GetImageMetaInfo(String filePath, Boolean FileEncrypt = true)
        {
            log.Debug("[GetImageMetaInfo]Begin");
            ImageMetaInfo imgInfo = null;
            try
            {

                log.Debug("[GetImageMetaInfo]DecryptExtFilePath begin");
                String strStorePath = FileEncrypt ? DocHelper.DecryptExtFilePath(filePath) : filePath;
                log.Debug("[GetImageMetaInfo]DecryptExtFilePath end");

                imgInfo = DocHelper.GetImageInfo(strStorePath);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.ImageOperation, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ImageOperation, ErrorLevel.Serious);
                throw new GARTEVIOException(6002017, "Error occurred during retrieving list of internal users!", ex);
            }
            finally
            {
                // The finally block writes the end trace whether the method returns or throws.
                log.Debug("[GetImageMetaInfo]End");
            }
            return imgInfo;
        }
        #endregion

        /// <summary>
        /// Returns the acting user's general settings. Other failures become 6002024.
        /// </summary>
        public List<UserConfig> GetUserGeneralSetting()
        {
            List<UserConfig> userCfgs = new List<UserConfig>();

            try
            {
                IUsrRetrieval usrRetrPrv = ProviderBL.CreateUsrRetrProvider(_ConnStr);
                userCfgs = usrRetrPrv.GetUserGeneralSetting(_UserID);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.UserSetting, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6002024, "Error occurred during retrieving user's general setting!", ex);
            }

            return userCfgs;
        }

        /// <summary>
        /// Returns the user ID carried in a password-reset token, after checking that the token's
        /// time stamp plus expSetting minutes has not passed.
        /// </summary>
        public long CheckResetExpiry(string input, double expSetting)
        {
            Int64 userID = 0;

            try
            {
                // The token is Base64 text of an encrypted "userID;timestamp" string. A token
                // without the second part throws IndexOutOfRangeException, which is wrapped as
                // 6002037.
                string[] args = InfoSecure.GARTEVIODecrypt(DataManipulate.Base64Decode(input), UserHelper.resetPwdKey).Split(';');
                userID = Convert.ToInt64(args[0].Trim());

                // The stamp must match "yyyyMMdd HH:mm:ss" exactly and is compared to UtcNow, so
                // it is treated as UTC.
                DateTime resetDate = DateTime.ParseExact(args[1].Trim(), "yyyyMMdd HH:mm:ss", CultureInfo.InvariantCulture);

                // With a stamp of 10:00:00 and expSetting 30, any time after 10:30:00 UTC raises
                // 6002036. It is logged and rethrown, and the user ID is not returned.
                if (DateTime.Compare(DateTime.UtcNow, resetDate.AddMinutes(expSetting)) > 0)
                    throw new GARTEVIOException(6002036, "Error occured during reset password!", false);
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.UserManager, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.UserManager, ErrorLevel.Serious);
                throw new GARTEVIOException(6002037, "Error occured during reset password!", ex);
            }

            return userID;
        }

        /// <summary>
        /// Reads the domain's "USER.OPTION.SET" config value as the default role text. Other
        /// failures become 6003001.
        /// </summary>
        public string GetDefaultUserRole(Int64 domainID)
        {
            String defRole = String.Empty;

            try
            {
                ICfgRetrieval usrRetrPrv = ProviderBL.CreateCfgRetrProvider(_ConnStr);
                defRole = usrRetrPrv.GetConfigValueByID(domainID, "USER.OPTION.SET");
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.UserManager, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6003001, "Error occurred during retrieving default user role!", ex);
            }

            return defRole;
        }

        /// <summary>
        /// The permission text must be an integer: "0" gives false and any other integer gives
        /// true. Null or non-numeric text makes int.Parse throw, which is wrapped as 6003002.
        /// </summary>
        public Boolean AllowToUploadDoc()
        {
            Boolean allow = true;

            try
            {
                IUsrRetrieval usrRetrPrv = ProviderBL.CreateUsrRetrProvider(_ConnStr);
                allow = Convert.ToBoolean(int.Parse(usrRetrPrv.GetUserPermission(_UserID, "DOC.CTRL.USER.UPLOAD.ALLOW")));
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.UserManager, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(6003002, "Error occurred during retrieving user's permission to upload document!", ex);
            }

            return allow;
        }

        /// <summary>
        /// Joins country and area codes after a plus sign; for example "1" and "212" give "+1212".
        /// A userID of 0 means the acting user. Non-GARTEVIO failures are swallowed, so the result
        /// may be an empty string.
        /// </summary>
        public String GetUserTelco(Int64 userID = 0)
        {
            String userTelco = String.Empty;
            try
            {
                IUsrRetrieval usrRetrPrv = ProviderBL.CreateUsrRetrProvider(_ConnStr);
                List<UserConfig> fxrCfg = usrRetrPrv.GetFaxSetting(userID != 0 ? userID : _UserID);
                userTelco = String.Format("+{0}{1}", UserHelper.LookupUserConfig(fxrCfg, "TELCO.DIAL.RULES.COUNTRY.CODE"), UserHelper.LookupUserConfig(fxrCfg, "TELCO.DIAL.RULES.AREA.CODE"));
            }
            catch (GARTEVIOException fex)
            {
                LoggerManager.LogError(_ConnStr, fex, ErrorGroup.UserManager, ErrorLevel.Serious);
                throw;
            }
            catch (System.Exception) { }

            return userTelco;
        }

        /// <summary>
        /// Reads "USER.ADDRBOOK.EDIT.PRIV" for the acting user's domain through GetConfigValue.
        /// Convert.ToInt32 turns null into 0 and throws FormatException for non-numeric text.
        /// </summary>
        public Int32 GetABEditMinReqUserRole()
        {
            User usr = Retrieval.GetUserByID(_UserID, _ConnStr);

            return Convert.ToInt32(GetConfigValue(usr.DomainID, "USER.ADDRBOOK.EDIT.PRIV"));
        }

    }
}
