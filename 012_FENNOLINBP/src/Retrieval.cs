/*
 * Static lookup helpers. Each method builds a fresh retrieval provider, from ProviderBL or an
 * ObjRetrieval, for the given connection string and forwards one query, sometimes adding a check
 * or converting text fields to numbers or booleans. No state is kept between calls.
 * GetExchAddrBooks does the most: it loads the user and their general settings, checks an
 * integration permission, and reads the external profile for the user's domain. It then picks an
 * Exchange client from the profile's version text, and on any error it logs and returns an empty
 * list.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.DirectoryServices;
using FENNOLIN.BL;
using FENNOLIN.BL.Data;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.BP.Retr;
using FENNOLIN.DL.DC;
using FENNOLIN.EA.Exch;
using FENNOLIN.EA.Exch._2003;
using FENNOLIN.EA.Exch._2007;
using FENNOLIN.EA.ExtSource.Exch._2010;
using FENNOLIN.EA.LDAP;

using FENNOLIN.BL.IF.Data;
using FENNOLIN.Entity.Doc;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Msg;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Fax;
using FENNOLIN.BL.UT.Doc;
using FENNOLIN.BL.UT.Parser;
using FENNOLIN.Log;

using System.Text;


namespace FENNOLIN.BP
{

    /// <summary>
    /// Class of Retrieval
    /// </summary>

    class Retrieval
    {

        #region Method

        //Tiff Image
        public static bool IsTifError(long id, bool isMsg, DbConnectionString connStr)
        {
            bool isTifError = false;

            IMsgRetrieval _objDataRetrieval = ProviderBL.CreateMsgRetrProvider(connStr);

            long xsactID;

            // With isMsg, id is a message ID and is resolved to the transaction at sequence 1;
            // otherwise id is already a transaction ID.
            if (isMsg)
                xsactID = _objDataRetrieval.GetXsactIDByMsgAndSeq(id, 1);
            else
                xsactID = id;

            // A missing transaction throws, with the message naming which kind of ID was given.
            // When the transaction exists the method returns false.
            if (_objDataRetrieval.GetXsactByID(xsactID) == null)
                throw new Exception(string.Format("No {0} ID found!", isMsg ? "Message" : "Transaction"));

            return isTifError;
        }

        public static Storage GetMsgStorage(long id, bool isMsg, DbConnectionString connStr)
        {
            IMsgRetrieval _objDataRetrieval = ProviderBL.CreateMsgRetrProvider(connStr);
            NameValueCollection col = new NameValueCollection();

            if (isMsg)
                col = _objDataRetrieval.GetPathStorageByMsg(id);
            else
                col = _objDataRetrieval.GetPathStorageByXsact(id);

            // An empty collection means no path or storage record was found. The caller gets null
            // rather than an exception.
            if (col.Count == 0)
                return null;

            // xStorageID arrives as text and is trimmed before conversion, so " 12 " becomes 12.
            // Non-numeric text makes Convert.ToInt32 throw. A missing key makes Trim throw on
            // null.
            DocStore docStore = ProviderBL.CreateDocRetrProvider(connStr).GetDocStoreByID(System.Convert.ToInt32(col["xStorageID"].Trim()));

            // An unknown store returns null here, unlike GetDocStore, which throws for the same
            // case.
            if (docStore == null)
                return null;

            // The storage pairs the store with the trimmed xPath from the same record.
            Storage storage = new Storage(docStore, col["xPath"].Trim(), true);

            if (storage == null)
                throw new Exception("Invalid message storage!");

            return storage;

        }

        //Approval folder count
        public static int GetApprovalFolderCount(long userID, DbConnectionString connStr)
        {
            // The count comes back as text under xTotalCount, and is trimmed and parsed, so " 7"
            // gives 7. Non-numeric text throws.
            return Convert.ToInt32(ProviderBL.CreateMsgRetrProvider(connStr).GetApprovalCountByApprover(userID)["xTotalCount"].Trim());
        }

        //Get config value by config ID, integration module
        public static string GetConfigValue(long id, string configID, DbConnectionString connStr)
        {
            return ProviderBL.CreateCfgRetrProvider(connStr).GetConfigValueByID(id, configID);
        }

        //Client permission
        public static bool GetUserPermission(long userID, string configID, DbConnectionString connStr)
        {
            // The permission is stored as integer text. int.Parse followed by Convert.ToBoolean
            // maps "0" to false and any other integer, such as "1" or "2", to true. Text that is
            // not an integer throws.
            return Convert.ToBoolean(int.Parse(ProviderBL.CreateUsrRetrProvider(connStr).GetUserPermission(userID, configID)));
        }

        //Users
        public static User GetUserByID(long userID, DbConnectionString connStr)
        {
            // Users are read through ObjRetrieval rather than a ProviderBL provider.
            IObjRetrieval objRetrv = new ObjRetrieval(connStr);

            return objRetrv.GetUser(userID);
        }

        /// <summary>
        /// Same lookup, narrowed by domain ID.
        /// </summary>
        public static User GetUserByID(long userID, long domainId, DbConnectionString connStr)
        {
            IObjRetrieval objRetrv = new ObjRetrieval(connStr);

            return objRetrv.GetUser(userID, domainId);
        }

        //Other common functions
        public static long GetXsactIDBySeqMsg(long msgID, int seq, DbConnectionString connStr)
        {
            return ProviderBL.CreateMsgRetrProvider(connStr).GetXsactIDByMsgAndSeq(msgID, seq);
        }

        public static List<RawComponent> GetRawComponentList(long templateID, int addrTypeID, DbConnectionString connStr)
        {
            return ProviderBL.CreateCfgRetrProvider(connStr).GetRawComponentList(templateID, addrTypeID);
        }

        public static List<TemplateHTTPHeader> GetTemplateHTTPHeaders(long templateID, DbConnectionString connStr)
        {
            return ProviderBL.CreateCfgRetrProvider(connStr).GetTemplateHTTPHeaders(templateID);
        }

        public static ContactAddress GetUserPrimaryEmailNotify(long userID, DbConnectionString connStr)
        {
            return ProviderBL.CreateABRetrProvider(connStr).GetPrimaryEmailNotifyByUser(userID);
        }

        public static Printer GetPrinterByID(int printerID, DbConnectionString connStr)
        {
            return ProviderBL.CreateCfgRetrProvider(connStr).GetPrinterByID(printerID);
        }

        public static string LocalizeString(string baseName, string assemblyName, string resourceName, CultureInfo culture)
        {
            // The assembly is loaded by name and a new ResourceManager is built on every call.
            // GetString returns null when the resource is absent along the culture fallback chain.
            ResourceManager rm = new ResourceManager(baseName, Assembly.Load(assemblyName));
            return rm.GetString(resourceName, culture);
        }

        public static DocStore GetDocStore(int storageID, DbConnectionString connStr)
        {
            DocStore docStore = ProviderBL.CreateDocRetrProvider(connStr).GetDocStoreByID(storageID);

            // Unlike GetMsgStorage, an unknown storage ID is an error here, not a null result.
            if (docStore == null)
                throw new Exception("Invalid storage ID!");

            return docStore;
        }

        public static MsgDetails GetMessageByID(long msgID, DbConnectionString connStr)
        {

            IMsgRetrieval _objDataRetrieval = ProviderBL.CreateMsgRetrProvider(connStr);

            MsgDetails msgDetails = _objDataRetrieval.GetMsgDetailsByID(msgID);
            // Barcodes are fetched separately and attached to the details. If no message is found,
            // msgDetails is null and this line throws NullReferenceException.
            msgDetails.BarCodeList = _objDataRetrieval.GetBarCodeListByMsg(msgID);


            return msgDetails;
        }

        public static List<User> GetSyncUserList(long domainID, DbConnectionString connStr)
        {
            IABRetrieval abRetr = ProviderBL.CreateABRetrProvider(connStr);
            IUsrRetrieval userRetr = ProviderBL.CreateUsrRetrProvider(connStr);

            // Only the user provider's result is returned.
            return userRetr.GetSyncUserList(domainID);
        }

        public static string GetDomainName(long domainID, DbConnectionString connStr)
        {
            return ProviderBL.CreateDmnRetrProvider(connStr).GetDomainNameByID(domainID);
        }

        public static IBRoute GetIBRouteBySyncObjID(string syncObjectID, DbConnectionString connStr)
        {
            return ProviderBL.CreateFaxRetrProvider(connStr).GetInboundRouteBySyncObj(syncObjectID);
        }

        public static List<ContactAddress> GetAddrListByContactGrp(long contactID, DbConnectionString connStr)
        {
            return ProviderBL.CreateABRetrProvider(connStr).GetContactGrpListByID(contactID);
        }

        public static List<ContactAddress> GetMsgAddrListByContactGrp(long contactID, DbConnectionString connStr)
        {
            return ProviderBL.CreateABRetrProvider(connStr).GetMsgContactGrpByID(contactID);
        }

        public static List<ExchFolder> GetExchAddrBooks(long userID, DbConnectionString connStr)
        {

            // Stays empty when the permission is off, no profile exists, or any step fails.
            List<ExchFolder> addrBookList = new List<ExchFolder>();

            try
            {
                // get user
                User userExch = Retrieval.GetUserByID(userID, connStr);
                
                // Settings are loaded before the permission check. They supply the Exchange
                // domain, user name and password below.
                List<UserConfig> generalSetting = ProviderBL.CreateUsrRetrProvider(connStr).GetGeneralSetting(userID);

                // The permission is checked for the loaded user's own ID. If no user was found,
                // the null dereference is caught by the outer handler and logged.
                if (Retrieval.GetUserPermission(userExch.UserID, "USER.EXCHANGE.INTEGRATION.ENABLE", connStr))
                {
                    // The external profile is looked up by the user's DomainID.
                    ExtProfile profileExch = ProviderBL.CreateCfgRetrProvider(connStr).GetExtProfileByID(userExch.DomainID);

                    if (profileExch != null)
                    {

                        string exchDomain = UserHelper.LookupUserConfig(generalSetting, "USER.EXCHANGE.DOMAIN");
                        string exchUserName = UserHelper.LookupUserConfig(generalSetting, "USER.EXCHANGE.USERNAME");
                        string exchPassword = UserHelper.LookupUserConfig(generalSetting, "USER.EXCHANGE.PASSWORD");


                        // The version text is trimmed before comparison. "2003" selects the WebDAV
                        // search, and FBAEnabled.Value throws if that flag is unset.
                        if (profileExch.ExchangeVersion.Trim().Equals("2003"))
                        {
                            ExchangeSearch exchSearch = new ExchangeSearch(new WebDAVConnection(profileExch.ExchangeServer, exchDomain, exchUserName, exchPassword, profileExch.FBAEnabled.Value));

                            // Get the mailbox user name from the sync user name
                            try
                            {
                                // AuthType must be the exact name of an AuthenticationTypes
                                // member, or Enum.Parse throws. That failure, like any other in
                                // this block, is swallowed, and exchUserName keeps the configured
                                // value.
                                AuthenticationTypes authTypes = (AuthenticationTypes)Enum.Parse(typeof(AuthenticationTypes), profileExch.AuthType);

                                ADProviderParser parser = new ADProviderParser(profileExch.Provider);
                                ADConnection conn = new ADConnection(parser.DirHeader, parser.Provider, profileExch.Server, profileExch.UserName, profileExch.PasswordX, authTypes);

                                List<SyncMap> attrsList = DataRetrieval.GetSyncMapList(profileExch.Provider);
                                // The directory is queried for the mailNickname of the user's
                                // SyncUserName. The result becomes the mailbox name.
                                exchUserName = new ADSearcher().GetUserPropValue(conn, attrsList, userExch.SyncUserName, "mailNickname");
                            }
                            catch (Exception)
                            {
                            }

                            // The mailbox name passed here is either the directory nickname or, if
                            // the lookup failed, the configured user name.
                            addrBookList = exchSearch.GetExchAddrBooks(exchUserName);
                        }
                        else if (profileExch.ExchangeVersion.Trim().Equals("2007"))
                        {
                            // using exchange 2007 web service
                            Exch2007WS exchWS = new Exch2007WS(profileExch.ExchangeServer, exchDomain, exchUserName, exchPassword);
                            // "2007" uses a separate web-service client that takes no version
                            // argument.
                            addrBookList = exchWS.GetAddrBookList();
                        }
                        else
                        {
                            // Remaining version texts map to ExchWS versions: "2007SP1", "2010",
                            // "2013" and "O365" each select their own member. Any other text, such
                            // as "2016" or an empty string, falls through to _2010SP1.
                            ExchWS exchWS = new ExchWS(profileExch.ExchangeServer, exchDomain, exchUserName, exchPassword,
                                profileExch.ExchangeVersion.Trim().Equals("2007SP1") ? ExchVersion._2007SP1
                                : profileExch.ExchangeVersion.Trim().Equals("2010") ? ExchVersion._2010
                                : profileExch.ExchangeVersion.Trim().Equals("2013") ? ExchVersion._2013 
                                : profileExch.ExchangeVersion.Trim().Equals("O365") ? ExchVersion._Office365
                                :ExchVersion._2010SP1, "", "");

                            addrBookList = exchWS.GetAddrBookList();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged as critical and not rethrown. Callers therefore see an empty
                // list both on failure and when there are no address books.
                LoggerManager.LogError(connStr, ex, ErrorGroup.ExchangeHelperError, ErrorLevel.Critical);
            }

            return addrBookList;
        }

        public static List<Component> GetMsgComponent(long xsactID, DbConnectionString connStr)
        {
            return ProviderBL.CreateMsgRetrProvider(connStr).GetComponentListByXsact(xsactID);
        }

        public static bool IsMsgOwnBy(long userID, long msgID, DbConnectionString connStr)
        {
            // Ownership is decided entirely by the provider for the given user and message IDs.
            return ProviderBL.CreateMsgRetrProvider(connStr).IsMsgOwnBy(userID, msgID);
        }

        #endregion

    }


}
