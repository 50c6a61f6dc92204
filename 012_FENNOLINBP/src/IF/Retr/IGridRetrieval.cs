/*
 * Declares read queries that feed grids and lists. Most return untyped IEnumerable<object> or
 * dynamic rows, while a few return IQueryable, whose execution is deferred so a caller can compose
 * more filters first. Paged queries take pageNum, pageSize, orderByField and an OrderBy direction.
 * ItemCount is a read-only value alongside them, whereas SearchDmnMsgDt and GetUserReplyGrid
 * return a count through an out parameter. Group comments split the members into admin tables,
 * messages, address books, documents, contacts and user settings. Several overloads differ only by
 * an added filterAddrType or a dropped userID or domainID.
 */
using FENNOLIN.Entity.Doc;
using FENNOLIN.Entity.Fax;
using System.Collections.Generic;
using System.Linq;

namespace FENNOLIN.BP.IF.Retr
{
    public interface IGridRetrieval
    {
        /// <summary>
        /// Read-only: for paged methods without an out parameter, this is the only count the
        /// interface offers.
        /// </summary>
        int ItemCount { get; }

        IEnumerable<object> GetDocStoreDt();
        /// <summary>
        /// Returns IQueryable&lt;DocStore&gt; rather than materialised rows, so any filter a caller
        /// adds becomes part of the query.
        /// </summary>
        IQueryable<DocStore> GetDocStoreQueryable();
        IEnumerable<object> GetEmailMapDt();
        IEnumerable<object> GetIBRouteDt(string filter);
        /// <summary>
        /// Returns a Tuple pairing an int with a typed IBRoute sequence, unlike the untyped rows of
        /// GetIBRouteDt.
        /// </summary>
        System.Tuple<int,IEnumerable<IBRoute>> GetIBRoutePage(string query, string filter);
        IEnumerable<object> GetOBRouteDt(string filter);
        IEnumerable<object> GetOBRouteAttemptDt(int routeID);
        IEnumerable<object> GetPrinterDt();
        IEnumerable<object> GetBLPublicationDt();
        IEnumerable<object> GetDIDPoolDt(string filter);
        /// <summary>
        /// The tracking, dictionary and dial-rule queries below are scoped by domainID, except
        /// GetTrackDictEntryDt, which takes a dictValueID.
        /// </summary>
        IEnumerable<object> GetTrackConfigDt(long domainID); 
        
        IEnumerable<object> GetTrackDictionaryDt(long domainID); 
        IEnumerable<object> GetTrackDictEntryDt(int dictValueID); 
        IEnumerable<object> GetDomainCustomDialRuleDt(long domainID); 
        IEnumerable<object> GetActiveBlackListPubDt(string filter); 
        IEnumerable<object> GetUserDtForBLSub(long domainID, long blPubID, string search); 
        IEnumerable<object> GetActiveUserDtByAdminID(); 
        IEnumerable<object> GetAllActiveUserDtByDomain(long domainID, string filter); 
        IEnumerable<object> GetIBRouteDtByDomain(long domainID, string filter); 
        IEnumerable<object> GetFaxNumbersDt(long domainID, string filter); 
        IEnumerable<object> GetUserDt(long domainID, string filter); 
        /// <summary>
        /// Paged overload of GetUserDt, with the same domainID and filter plus paging and ordering.
        /// </summary>
        IEnumerable<object> GetUserDt(long domainID, string filter, int pageNum, int pageSize, string orderByField, OrderBy orderByType); 
        IEnumerable<object> GetActiveUserDt(long domainID, string filter);
        IEnumerable<object> GetUserGroupDt(long domainID, string filter);
        IEnumerable<object> GetActiveUserGrpDt(long domainID, string filter);
        IEnumerable<object> GetDomainAddrBookDt(long domainID);
        IEnumerable<object> GetTemplateDt(long domainID);
        IEnumerable<object> GetUserAddressDt(long userID);
        IEnumerable<object> GetUserDelgProfileDt(long userID);
        IEnumerable<object> GetUnassignedDelegateeDt(long userID, long domainID, string filter);
        IEnumerable<object> GetDelegateeDt(long userID, int profileID);
        IEnumerable<object> GetDmnDocFolderDt(long domainID);
        /// <summary>
        /// Names Entity.Dir.Onboarding by its qualified path and returns IQueryable, so filtering
        /// can be added before execution.
        /// </summary>
        IQueryable<Entity.Dir.Onboarding> GetOnboardingDt(long domainID);
        /// <summary>
        /// Returns dynamic rows, so member access on them is bound at run time and a wrong member
        /// name fails only then.
        /// </summary>
        IEnumerable<dynamic> GetChannelDt(int agentID); 
        IEnumerable<dynamic> GetAgentCustomDialRuleDt(int agentID); 
        IEnumerable<dynamic> GetChannelGroupDt(int agentID); 

        /// <summary>
        /// Both queue queries are keyed by addrTypeID alone.
        /// </summary>
        IEnumerable<object> GetMsgInQueueDt(int addrTypeID); 
        IEnumerable<object> GetMsgInScheduleDt(int addrTypeID); 

        /// <summary>
        /// Most text criteria come paired with a fix* bool, and the YesNoOption arguments cover
        /// failed, held, printed and saved states. The total count comes back through the out
        /// itemCount.
        /// </summary>
        IEnumerable<object> SearchDmnMsgDt(int pageNum, int pageSize, string orderByField, OrderBy orderByType, 
            long domainID, bool inclSubDomain, string userName, bool fixUserName, string fromDate, string toDate, 
            string msgNo, bool fixMsgNo, string msgId, bool fixMsgId, string trackValue, 
            bool fixTrackValue, string recpName, bool fixRecpName, string faxAddr, bool fixFaxAddr, 
            string email, bool fixEmail, string localCSID, bool fixLocalCSID, string subject, bool fixSubject, 
            string status, MsgType msgType, YesNoOption isFailed, YesNoOption isHeld, string routingInfo, bool fixRoutingInfo, YesNoOption isPrinted, YesNoOption isSave, string keywords, out int itemCount); 
        /// <summary>
        /// Returns dynamic rows and has no out count, unlike SearchDmnMsgDt.
        /// </summary>
        IEnumerable<dynamic> SearchUserDt(int pageNum, int pageSize, string orderByField, OrderBy orderByType, 
            long domainID, bool inclSubDomain, string userName, string displayName, string firstName, string lastName, string preferAddr, 
            string compName, YesNoOption isActive, YesNoOption isSync, YesNoOption isExtAuth);
        /// <summary>
        /// isError is an int rather than a YesNoOption, and the dates are passed as strings.
        /// </summary>
        IEnumerable<object> GetActionLogDt(int pageNum, int pageSize, string orderByField, OrderBy orderByType, 
            string startDate, string endDate, string actionGrp, string actionTitle, string searchPriUser, string searchSecUser, int isError);
        IEnumerable<object> GetErrorLogDt(int pageNum, int pageSize, string orderByField, OrderBy orderByType);

        IEnumerable<object> GetFaxAgentStatusDt();
        /// <summary>
        /// folderID and quickSearch narrow the user's message grid; GetUserSearchMsgDt drops
        /// folderID.
        /// </summary>
        IEnumerable<object> GetUserMsgDt(int pageNum, int pageSize, string orderByField, OrderBy orderByType, int folderID, string quickSearch); 
        IEnumerable<object> GetUserSearchMsgDt(int pageNum, int pageSize, string orderByField, OrderBy orderByType, string quickSearch); 
        /// <summary>
        /// Takes an ApprovalFilter, and puts the paging arguments after the filters rather than
        /// first.
        /// </summary>
        IEnumerable<object> GetApprovalMsgDt(ApprovalFilter appFilter, string quickSearch, int pageNum, int pageSize, string orderByField, OrderBy orderByType); 
        IEnumerable<object> GetMsgHistory(long msgID); 
        IEnumerable<object> GetDelgActionTrail(long msgID); 

        IEnumerable<object> GetMessageContent(long xsactID);
        /// <summary>
        /// orderByType is a string here rather than the OrderBy used elsewhere, and the count is
        /// returned through out itemCount.
        /// </summary>
        IEnumerable<object> GetUserReplyGrid(int pageNum, int pageSize, string orderByField, string orderByType, out int itemCount);

        //AddrBook
        IEnumerable<object> GetFaxAddrDt(string addrBookID, string filter, List<byte[]> csvBytes); 
        IEnumerable<object> GetAddrBookContactDt(int pageNum, int pageSize, string orderByField, OrderBy orderByType, int addrBookID, string filter); 
        IEnumerable<object> GetGroupContactDt(long grpID); 
        IEnumerable<object> GetSharedContactDt(int pageNum, int pageSize, string orderByField, OrderBy orderByType, string filter);

        //MsgAB
        IEnumerable<object> GetExtDmnABContactDt(int addrBookID, string filter, int filterAddrType);
        IEnumerable<object> GetIntDmnABContactDt(int pageNum, int pageSize, string orderByField, OrderBy orderByType, int addrBookID, string searchStr);
        IEnumerable<object> GetExchContactsDt(string exchFolderID, int filterAddrType);
        IEnumerable<object> GetMsgContactAddrDt(int pageNum, int pageSize, string orderByField, OrderBy orderByType, int addrBookID, string filter, int filterAddrType);
        IEnumerable<object> GetSharedContactAddrDt(int filterAddrType);
        //Member
        IEnumerable<object> GetExtDmnABContactDt(int addrBookID, string filter);
        IEnumerable<object> GetExchContactsDt(string exchFolderID);
        IEnumerable<object> GetMsgContactAddrDt(int pageNum, int pageSize, string orderByField, OrderBy orderByType, int addrBookID, string filter);
        IEnumerable<object> GetSharedContactAddrDt();

        //Docs       
        IEnumerable<object> GetDocumentDt(int pageNum, int pageSize, string orderByField, OrderBy orderByType, int folderID, string filter);
        IEnumerable<object> GetSharedDocumentDt(int pageNum, int pageSize, string orderByField, OrderBy orderByType, string filter);

        //Contacts
        IEnumerable<object> GetUserAddressDt();
        IEnumerable<object> GetUserDelgProfileDt();
        IEnumerable<object> GetUnassignedDelegateeDt(long domainID, string filter);
        IEnumerable<object> GetDelegateeDt(int profileID);

        //User
        IEnumerable<object> GetUserRouteSetting(); 

        /// <summary>
        /// Like SearchDmnMsgDt, but it takes searchDomain instead of domainID and inclSubDomain,
        /// moves msgId and fixMsgId to the end, and has no out count.
        /// </summary>
        IEnumerable<object> SearchUsrMsgDt(int pageNum, int pageSize, string orderByField, OrderBy orderByType, bool searchDomain, 
            string userName, bool fixUserName, string fromDate, string toDate, 
            string msgNo, bool fixMsgNo, string trackValue,
            bool fixTrackValue, string recpName, bool fixRecpName, string faxAddr, bool fixFaxAddr, 
            string email, bool fixEmail, string localCSID, bool fixLocalCSID, string subject, bool fixSubject, 
            string status, MsgType msgType, YesNoOption isFailed, YesNoOption isHeld, string routingInfo, bool fixRoutingInfo, YesNoOption isPrinted, YesNoOption isSave, string keywords, string msgId, bool fixMsgId);

        /// <summary>
        /// Same parameter list as SearchUsrMsgDt.
        /// </summary>
        IEnumerable<object> SearchUsrDelegationMsgDt(int pageNum, int pageSize, string orderByField, OrderBy orderByType, bool searchDomain,
            string userName, bool fixUserName, string fromDate, string toDate,
            string msgNo, bool fixMsgNo, string trackValue,
            bool fixTrackValue, string recpName, bool fixRecpName, string faxAddr, bool fixFaxAddr,
            string email, bool fixEmail, string localCSID, bool fixLocalCSID, string subject, bool fixSubject,
            string status, MsgType msgType, YesNoOption isFailed, YesNoOption isHeld, string routingInfo, bool fixRoutingInfo, YesNoOption isPrinted, YesNoOption isSave, string keywords, string msgId, bool fixMsgId);

        /// <summary>
        /// folderId is passed as a string, unlike the int folder IDs elsewhere.
        /// </summary>
        IEnumerable<object> GetDocumentSignature(string folderId);
    }
}
