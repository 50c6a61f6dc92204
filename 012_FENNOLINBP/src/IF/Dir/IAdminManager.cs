/*
 * Declares the administrative write surface over directory, routing, fax, blacklist, tracking,
 * monitoring and logging entities, on top of everything IDirManager requires, which an implementer
 * must also supply. Many entity kinds come as a Save method, a single Delete and a batch Delete
 * taking a List of ids, and the id type varies by entity between int and long. Several methods
 * take an IIdentityCollaborator alongside their data, so callers need one for user role changes,
 * user saves, imports and directory sync runs.
 */
using System.Collections.Generic;
using FENNOLIN.Entity.AD;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Doc;
using FENNOLIN.Entity.Fax;
using FENNOLIN.Entity.Log;
using FENNOLIN.Entity.Uti;
using FENNOLIN.BP.Identity;

namespace FENNOLIN.BP.IF.Dir
{
    public interface IAdminManager : IDirManager
    {
        /// <summary>
        /// SaveSetting and ApplyToAll take identical arguments, a config type plus a config list,
        /// so only the method chosen tells the two calls apart.
        /// </summary>
        void SaveSetting(DomainConfigType cfgType, List<DomainConfig> configList);
        void ApplyToAll(DomainConfigType cfgType, List<DomainConfig> configList);
        /// <summary>
        /// Both bulk calls are scoped by a domain id plus an inclSubDomain flag.
        /// </summary>
        void ApplyToAllContact(long domainID, string formatFile, bool inclSubDomain);
        void ApplyAllUserEnable2FA(long domainID, bool enable2FA, string enable2FAProvider, bool inclSubDomain);

        void SaveDocStore(DocStore docStore);
        void DeleteDocStore(int storageID);
        void DeleteDocStoreList(List<int> storageList);

        int SaveEmailMap(EmailMap emailMap);
        void DeleteEmailMap(int emailMapID);
        void DeleteEmailMapList(List<int> emailMapList);

        /// <summary>
        /// Unlike the plain int from SaveEmailMap, SaveIBRoute returns int?, so callers must handle
        /// a null result.
        /// </summary>
        int? SaveIBRoute(IBRoute route);
        void DeleteIBRoute(int routeID);
        void DeleteIBRouteList(List<int> routeList);

        void SaveOBRoute(OBRoute route);
        void DeleteOBRoute(int routeID);
        void DeleteOBRouteList(List<int> routeList);

        void SaveOBRouteAttempt(OBRouteAttempt attempt);
        /// <summary>
        /// Reordering comes in two forms: Swap methods take an int moveCmd, while the dialing-rule
        /// Move methods take an int seq.
        /// </summary>
        void SwapOBRouteAttempt(int attemptID, int moveCmd);
        void DeleteOBRouteAttempt(int attemptID);
        void DeleteOBRouteAttemptList(List<int> attemptList);

        void SavePrinter(Printer printer);
        void DeletePrinter(int printerID);
        int TestPrinting(Printer printer);
        void DeletePrinterList(List<int> printerList);

        /// <summary>
        /// SaveBLPub takes the BlackListPub and its BlackListEntry list in one call and returns a
        /// long.
        /// </summary>
        long SaveBLPub(BlackListPub blPub, List<BlackListEntry> entryList);
        void DeleteBLPub(int bLPubID);
        void DeleteBLPubList(List<int> bLPubList);

        void SaveDIDNumber(DIDPool didNumber);
        void DeleteDIDNumberList(List<long> didNumberList);
        void UpdateDIDPoolSettings(DIDPoolSettings settings);
        void SaveDirectorySync(ExtProfile extProfile);
        void DeleteDirectorySync(long domainId);
        /// <summary>
        /// Every sync call works from an ExtProfile except TestSyncAuthentication, which takes raw
        /// provider, server and credential strings, and DeleteDirectorySync, which takes only a
        /// domain id.
        /// </summary>
        bool TestSyncAuthentication(string provider, string server, string userName, string password);
        ReadResult ReadDirectorySync(ExtProfile extProfile, string propToLoad, int sizeLimit);
        /// <summary>
        /// SimulateSync and FullExecution share a signature and both return a SyncResult;
        /// AutoExecution takes the same arguments but returns nothing.
        /// </summary>
        SyncResult SimulateSync(ExtProfile extProfile, IIdentityCollaborator collaborator);
        SyncResult FullExecution(ExtProfile extProfile, IIdentityCollaborator collaborator);
        void AutoExecution(ExtProfile extProfile, IIdentityCollaborator collaborator);

        long SaveTrackConfig(TrackCfg trackCfg);
        void DeleteTrackConfigList(List<long> trackCfgList);
        int SaveTrackDictionary(TrackDict trackDict);
        void DeleteTrackDictionaryList(List<int> trackDictList);
        int SaveTrackDictEntry(TrackDictValue dictValue);
        void DeleteTrackEntryList(List<int> list);

        /// <summary>
        /// One call handles both directions: subscribeList and unsubscribeList are separate lists
        /// of long ids for the same blacklist publication id, qualified by a subType string.
        /// </summary>
        void BLSubscription(long blpID, List<long> subscribeList, List<long> unsubscribeList, string subType);


        void SaveDomainSaml(DomainSamlConfig config);

        void SaveDmnCustomDialingRule(DomainCustomRule customRule);
        void SwapDmnCustomDialingRule(int customID, int moveCmd);
        void MoveDmnCustomDialingRule(int customID, int seq);
        void DeleteDmnCustomDialingRule(int customID);
        /// <summary>
        /// Import takes the rules as a string while Export returns bytes, so feeding an export back
        /// into an import needs a conversion between the two; the agent rule pair below has the
        /// same shape.
        /// </summary>
        void ImportDmnCustomDialingRule(long domainID, string importStr);
        byte[] ExportDmnCustomDialingRule(long domainID);

        void DeleteDmnCustomDialingRuleList(List<int> customList);
        void TestSendEmail(long domainID, string senderEmail, string toEmail, string ccEmail, string bccEmail, int prioLevel, string subject, string emailBody);

        #region Directory Management
        /// <summary>
        /// SaveDomain returns a long, and ISDKManager declares a SaveDomain with the same
        /// signature.
        /// </summary>
        long SaveDomain(Domain domain);
        void RenameDomain(long domainID, string domainName);
        void MoveDomain(long domainID, long parentDomainID);
        void DeleteDomain(long domainID);

        void DeleteUserList(List<long> userList);
        void DeleteUser(long userID);
        void MoveUserList(List<long> userList, long domainID);
        void SetUserListToActive(List<long> userList);
        void SetUserListToInactive(List<long> userList);
        /// <summary>
        /// Only the three role changes take an IIdentityCollaborator; the active, auth-mode and
        /// password setters take just the user list.
        /// </summary>
        void SetUserListToStandardUser(IIdentityCollaborator collaborator, List<long> userList);
        void SetUserListToSuperUser(IIdentityCollaborator collaborator, List<long> userList);
        void SetUserListToAdminUser(IIdentityCollaborator collaborator, List<long> userList);
        void SetUserListToExtAuth(List<long> userList);
        void SetUserListToIntAuth(List<long> userList);
        void ResetUserListPwd(List<long> userList, string newPwd);
        void ResetUserPwd(long userID, string newPwd);
        /// <summary>
        /// SaveUser takes the user, its contact addresses and its configs together, whereas
        /// SaveUserConfig below takes only a config list with no user id parameter.
        /// </summary>
        long SaveUser(IIdentityCollaborator collaborator, User user, List<ContactAddress> addrList, List<UserConfig> configList);
        void ApplyToAllUserContact(long userId, string formatFile);

        long SaveUserConfig(List<UserConfig> configList);

        long SaveUserGroup(User group, List<long> entryList);
        void DeleteUserGroupList(List<long> userGrpList);
        void MoveUserGroupList(List<long> groupList, long domainID);

        int SaveDomainAddrBook(AddrBook addrBook);
        void DeleteDomainAddrBookList(List<int> addrBookList);
        void MoveDomainAddrBookList(List<int> addrBookList, long domainID);

        int SaveDocFolder(Folder folder);
        void DeleteDocFolderList(List<int> list);
        void MoveDocFolderList(List<int> list, long domainID);

        long SaveTemplate(Template template, List<TemplateHTTPHeader> httpHeaders);
        void DeleteTemplateList(List<long> templateList);
        void MoveTemplateList(List<long> templateList, long domainID);

        void SaveOnboarding(Onboarding onboarding);
        void DeleteOnBoardingList(List<string> onboardingList);
        #endregion

        /// <summary>
        /// Assign and unassign take the same arguments (a DID pool id, an int assignType and a list
        /// of long assignees), and a third call unassigns by inbound route id instead.
        /// </summary>
        void AssignFaxNumber(long didPoolId, int assignType, List<long> assignee);
        void UnassignFaxNumber(long didPoolId, int assignType, List<long> assignee);
        void UnassignFaxNumberByIBRouteId(int ibRouteId);

        void SaveFaxAgent(FaxAgent agent);
        void DeleteFaxAgent(int agentID);

        void UpdateChannelListPermission(List<FaxChannel> channelList);
        void UpdateChannelConfig(FaxChannel channel, bool applyAll);

        void SaveDialingRule(DialingRule dialingRule);

        void SaveAgentCustomDialingRule(AgentCustomRule customRule);
        void SwapAgentCustomDialingRule(int customRuleID, int moveCmd);
        void MoveAgentCustomDialingRule(int customRuleID, int seq);
        void DeleteAgentCustomDialingRule(int customRuleID);
        void DeleteAgentCustomDialingRuleList(List<int> customRuleList);
        void ImportAgentCustomDialingRule(int agentID, string importStr);
        byte[] ExportAgentCustomDialingRule(int agentID);

        void SaveChannelGrp(FaxChannelGroup channelGrp, List<int> channelList);
        void DeleteChannelGrp(int channelGrpID);
        void DeleteChannelGrpList(List<int> channelGrpList);

        void AssignLicChannelList(List<LicChannel> channelList);

        #region Monitoring Action
        /// <summary>
        /// Every monitoring action takes a list of long xmit ids plus an int address type id; only
        /// CancelMessage returns data, a List&lt;string&gt;.
        /// </summary>
        void PauseMessage(List<long> xmitList, int addrTypeID);
        void ResumeMessage(List<long> xmitList, int addrTypeID);
        List<string> CancelMessage(List<long> xmitList, int addrTypeID);
        void PurgeMessage(List<long> xmitList, int addrTypeID);

        /// <summary>
        /// The Q variants take a withForce flag; the Sch variants below do not.
        /// </summary>
        void RescheduleQMessage(List<long> xmitList, int addrTypeID, bool withForce);
        void ResetQMessage(List<long> xmitList, int addrTypeID, bool withForce);
        void RescheduleSchMessage(List<long> xmitList, int addrTypeID);
        void ResetSchMessage(List<long> xmitList, int addrTypeID);
        #endregion

        void CreateAgentGroup(int agentID, List<int> agentList);

        int ImportUser(ImportUser importInfo, IIdentityCollaborator collaborator);


        #region Logging
        void SaveActionLog(ActionLog log);
        void DeleteActionLog(long logID);
        void DeleteActionLogList(List<long> logList);
        /// <summary>
        /// Action logs and error logs can each be deleted singly, by list or all at once; only
        /// action logs have a Save method here.
        /// </summary>
        void DeleteAllActionLog();

        void SavePurgeProfile(PurgeProfile profile);
        void ApplyAllPurgeProfile(PurgeProfile profile);

        void DeleteErrorLog(long logID);
        void DeleteErrorLogList(List<long> logList);
        void DeleteAllErrorLog();
        #endregion


        /// <summary>
        /// ISDKManager declares the same call, though there its first parameter is named user.
        /// </summary>
        void SetUserMFPSyncID(string username, string mfpSyncID);
    }
}
