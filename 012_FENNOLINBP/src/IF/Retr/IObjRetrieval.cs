/*
 * Declares lookups that return single entities or short lists by ID. They cover configuration,
 * routing, printers, blacklist publications and subscriptions, SAML settings, domains, users,
 * templates, DID pools, fax agents and channels, logs, version strings, contacts, messages,
 * transactions and images. Most take an int or long ID and return one typed entity, and image
 * methods return byte arrays. Some user-scoped methods take no ID at all.
 */
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Doc;
using FENNOLIN.Entity.Fax;
using FENNOLIN.Entity.Log;
using FENNOLIN.Entity.Msg;
using FENNOLIN.Entity.Uti;
using FENNOLIN.Network.IO;
using System.Collections;
using System.Collections.Generic;

namespace FENNOLIN.BP.IF.Retr
{
    public interface IObjRetrieval
    {
        /// <summary>
        /// DomainConfigType selects which kind of configuration is returned for the domain.
        /// </summary>
        List<DomainConfig> GetDomainConfigList(DomainConfigType cfgType, long domainID); 
        DocStore GetDocStore(int storageID);
        EmailMap GetEmailMap(int emailMapID); 
        IBRoute GetIBRoute(int routeID); 
        OBRoute GetOBRoute(int routeID); 
        OBRouteAttempt GetOBRouteAttempt(int attemptID); 
        Printer GetPrinter(int printerID); 
        BlackListPub GetBLPub(long blPubID); 

        List<BlackListEntry> GetBLEntryList(long blPubID);
        ExtProfile GetExtProfile(long domainID);
        TrackCfg GetTrackConfig(long trackCfgID);
        TrackDict GetTrackDictionary(int trackDictID);
        TrackDictValue GetTrackDictionaryEntry(int dictValueID);
        List<string> GetDomainListSubsByBLPub(long blpID);
        /// <summary>
        /// blpID defaults to 0 when left out; the result maps long keys to long values.
        /// </summary>
        IDictionary<long, long> GetBlackListSubsByDomain(long domainID, long blpID = 0);
        /// <summary>
        /// filter defaults to an empty string here and in the unsubscribed-user query.
        /// </summary>
        IEnumerable<object> GetBlackListSubUserByDomain(long domainID, long blPubID, string filter = ""); 
        IEnumerable<object> GetBlackListUnsubUserByDomain(long domainID, long blPubID, string filter = ""); 
        /// <summary>
        /// Both arguments are lists, so a single call covers many users and publications.
        /// </summary>
        List<long> GetBlackListSubIDByUsers(List<long> userList, List<long> blPubID); 
        List<DomainConfig> GetDomainSamlConfig(long domainID); 
        /// <summary>
        /// Returns a List&lt;DomainConfig&gt;, like the Get variants next to it.
        /// </summary>
        List<DomainConfig> DeleteDomainSamlConfig(long domainID); 
        List<DomainConfig> GetAllDomainSamlConfig(long domainID); 
        List<SamlSummaryItem> GetSamlSummaryList(); 
        Domain GetDomain(long domainID);
        User GetUserGroup(long usrGrpID); 
        Template GetTemplate(long templateID); 
        List<TemplateHTTPHeader> GetTemplateHTTPHeaders(long templateID); 
        List<UserConfig> GetUserConfigList(long userID); 
        User GetUser(long userID);
        /// <summary>
        /// This overload adds domainId to the userID lookup.
        /// </summary>
        User GetUser(long userID, long domainId); 
        List<User> GetActiveUserListByDmnNotInGrp(long domainID, long usrGrpID); 
        Folder GetDmnDocFolder(int folderID);

        //Address Book      
        List<AddrBook> GetDomainAddrBookByDmn(long domainID); 

        //Dmn Document Folder
        List<Folder> GetDomainDocumentFolderByDmn(long domainID);

        // Onboarding
        Onboarding GetOnboarding(string onboardingID); 

        //DID Pool
        DIDPool GetDIDPoolByID(long didPoolID);
        List<long> GetAssigneesByDIDPool(long didPoolID);
        FaxNumber GetFaxNumberByDIDPoolID_AndAssignee(long didPoolID, long assignee);
        /// <summary>
        /// Takes a DIDPoolSettings object and returns a string.
        /// </summary>
        string GetDIDPoolSettings(DIDPoolSettings obj);


        FaxAgent GetFaxAgentByID(int agentID); 
        FaxChannel GetChannelByID(int channelID); 

        DialingRule GetDialingRuleByAgent(int agentID);
        int GetUnlicensedPortCount(int agentID);
        int GetTotalLicensedPort(int agentID); 
        List<FaxAgentGroup> GetAgentGroupList(int agentID);

        /// <summary>
        /// A LogPosition is passed with the ID, as GetErrorLog also does.
        /// </summary>
        ActionLog GetActionLog(long logID, LogPosition logPosition);
        ErrorLog GetErrorLog(long logID, LogPosition logPosition); 
        PurgeProfile GetPurgeProfile(long domainID); 
        SysSerial GetSystemSerial(); 

        //Version Info
        string GetDbVersion();
        string GetFXCBLVersionInfo(); 
        string GetFXCBPVersionInfo(); 
        string GetFXCDLVersionInfo(); 
        string GetFXCDLLibVersionInfo(); 
        string GetGARTEVIODocFactoryVersionInfo(); 
        string GetFXCEAExtSrcVersionInfo(); 
        string GetFXCEALDAPVersionInfo(); 
        string GetGARTEVIOEntityVersionInfo(); 
        string GetGARTEVIOExceptionVersionInfo(); 
        string GetGARTEVIOImgVersionInfo(); 
        string GetGARTEVIOLicVersionInfo(); 
        string GetGARTEVIOLogVersionInfo(); 
        string GetGARTEVIONetworkVersionInfo(); 
        string GetGARTEVIOSecureVersionInfo(); 
        string GetGARTEVIOUtilityVersionInfo();
        string GetMigrationVersion();

        //Contacts
        ContactAddress GetAddress(long addrID); 
        AddrBook GetDomainAddrBook(int addrBookID); 
        /// <summary>
        /// Returns the string value for an id and configID, whereas GetUserPermission returns a
        /// bool for the same kind of pair.
        /// </summary>
        string GetConfigValue(long id, string configID); 
        string GetUserName(long userID); 
        DelgProfile GetDelgProfile(int profileID); 
        bool GetDelgActionTrailExists(long msgID); 
        bool GetUserPermission(long userID, string configID);
        string GetUserDisplay(long userID);
        bool HasCoverPageInUse(long userId);
        Approval GetApproval(long approvalReqID); 
        List<TrackRec> GetTrackRecList(long msgID); 
        TrackRec GetTrackRec(long trackRecID); 
        /// <summary>
        /// getDetails is passed as a flag with the message ID.
        /// </summary>
        MsgDetails GetMessage(long msgID, bool getDetails);
        XsactDetails GetTransactDetails(long xsactID); 
        /// <summary>
        /// addrTypeID is required alongside xmitID.
        /// </summary>
        XmitDetails GetTransmitDetails(long xmitID, int addrTypeID);
        List<XsactDetails> GetTransactDetailsList(long msgID); 
        UserPreference GetUserPreference(long delegatorID, int profileID); 
        /// <summary>
        /// resend and delegatorID are passed with the message ID.
        /// </summary>
        RFMessage GetRFMessage(long userMsgID, bool resend, long delegatorID); 
        List<Document> GetSharedDocList(); 
        List<Document> GetDocListByFolder(int folderID);
        List<UserConfig> GetSendMsgSetting(long delegatorID); 

        byte[] GetMsgImage(long msgID);
        byte[] GetXsactImage(long xsactID);
        byte[] GetUnroutedImage(long msgID);
        byte[] GetApprovalImage(long msgID);

        int GetNewMsgCount(int folderID, long delegatorID);
        List<User> GetActiveUsrListByDomain(long domainID); 
        List<InternalUser> GetInternalUserList(string userList); 
        PageCount GetPageCountInfo(); 
        bool IsMsgAccessible(long msgID); 
        /// <summary>
        /// forViewer defaults to false.
        /// </summary>
        Owner GetMsgOwner(long msgID, bool forViewer = false);

        string GetDelegator(long msgID);
        IDictionary GetBroadcastAddrBooks();
        Contact GetContact(long contactID);
        /// <summary>
        /// Returns a long for the email rather than a bool.
        /// </summary>
        long IsEmailAvailable(string email);
        List<ContactAddress> GetContactGrpByID(int contactGroupId);
        Document GetDocument(long documentID);
        string GetCoverPageContent(long documentID);
        byte[] GetDocumentImage(long documentID);
        byte[] GetRenderedDoc(long documentID);
        List<Document> GetImageListByFolder(int folderID); 
        List<Document> GetSharedImageList(); 
        /// <summary>
        /// FileEncrypt defaults to true here and in GetImageMetaInfo.
        /// </summary>
        byte[] GetPDImage(string filePath, bool FileEncrypt = true); 
        ImageMetaInfo GetImageMetaInfo(string filePath, bool FileEncrypt = true);
        List<UserConfig> GetUserGeneralSetting(); 
        Contact GetUserContact(); 
        /// <summary>
        /// Takes an input string and a double expSetting and returns a long.
        /// </summary>
        long CheckResetExpiry(string input, double expSetting); 
        string GetDefaultUserRole(long domainID);
        bool AllowToUploadDoc(); 
        /// <summary>
        /// userID defaults to 0 when left out.
        /// </summary>
        string GetUserTelco(long userID = 0); 
        int GetABEditMinReqUserRole();
        /// <summary>
        /// These three address-book lookups take no arguments and return string arrays.
        /// </summary>
        string[] GetAddressBookList();
        string[] GetAddressBookByDomain();
        string[] GetExhangeAddressBook();
    }
}
