/*
 * Declares the SDK-facing operations over messages, address books, contacts, documents, users,
 * inbound route rules, domains and MFP lookups. Arguments often come as separate arrays, one per
 * field, rather than as objects, and many listings come in paged forms that return
 * IEnumerable<object>. Users are identified in different calls by long id, string id or user name
 * string, so callers must match each signature. The AddressType alias above pins that name to the
 * Sdk entity type wherever it appears here.
 */
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Msg;
using FENNOLIN.BP.Identity;
using System.Collections.Generic;
using FENNOLIN.Entity.Sdk;
using FENNOLIN.Entity.Doc;
using System.Threading.Tasks;

namespace FENNOLIN.BP.IF
{
    using AddressType = FENNOLIN.Entity.Sdk.AddressType;

    public interface ISDKManager
    {
        long AuthenticatedUID { get; }

        // Strong Authentication
        long AuthenticateUser(string userName, string password);

        // Messages
        OBMsgCreated SendMessage(
            string senderName,
            string senderCompName,
            string subject,
            string note,
            string billingCode,
            int priority,
            string scheduleDate,
            bool isOnHold,
            bool mss,
            bool msf,
            bool msb,
            bool useDefaultNotify,
            bool useDefaultCP,
            MsgDocument[] documents,
            MsgRecipient[] recipients,
            MsgTracking[] trackings,
            string delegatorUsn,
            PresetAgent[] presetAgents,
            bool byPassRender);

        /// <summary>
        /// The overload above takes typed MsgDocument, MsgRecipient and MsgTracking arrays plus a
        /// delegator user name; this one takes one array per field and places scheduleDate before
        /// priority rather than after. documentBytes is object[], so the type of its elements is
        /// not checked at compile time.
        /// </summary>
        OBMsgCreated SendMessage(
            string senderName,
            string senderCompName,
            string subject,
            string note,
            string billingCode,
            string scheduleDate,
            int priority,
            bool isOnHold, bool mss,
            bool msf,
            bool msb,
            bool useDefaultNotify,
            bool useDefaultCP,
            string[] trackLabel,
            string[] trackValue,
            string[] recpName,
            string[] recpCompName,
            string[] recpAddress,
            bool[] recpRawFax,
            string[] recpNotifyAddr,
            bool[] recpIsRRFOn,
            bool[] recpIsRRSOn,
            string[] documentName,
            string[] documentPath,
            object[] documentBytes,
            bool[] documentIsMerge,
            int[] agentID,
            int[] presetType,
            int[] presetValue,
            bool byPassRender);

        /// <summary>
        /// Takes the same parameters as the array-based SendMessage, in the same order, with a
        /// userName added first.
        /// </summary>
        OBMsgCreated DelegateMessage(
            string userName,
            string senderName,
            string senderCompName,
            string subject,
            string note,
            string billingCode,
            string scheduleDate,
            int priority,
            bool isOnHold, bool mss,
            bool msf,
            bool msb,
            bool useDefaultNotify,
            bool useDefaultCP,
            string[] trackLabel,
            string[] trackValue,
            string[] recpName,
            string[] recpCompName,
            string[] recpAddress,
            bool[] recpRawFax,
            string[] recpNotifyAddr,
            bool[] recpIsRRFOn,
            bool[] recpIsRRSOn,
            string[] documentName,
            string[] documentPath,
            object[] documentBytes,
            bool[] documentIsMerge,
            int[] agentID,
            int[] presetType,
            int[] presetValue,
            bool byPassRender);


        // Archived Messages
        byte[] DownloadMessage(
                    long id,
                    bool isMsg,
                    int deliveryNum,
                    string downloadType,
                    int startPageIndex,
                    int[] excludedPageList,
                    string ownername = null);

        /// <summary>
        /// ownername defaults to null, as it does for DownloadMessage and PerformMsgAction, so
        /// callers may omit it.
        /// </summary>
        MessageDetails2 GetMessageDetail(long msgID, string ownername = null);
        MessageDetails2 GetMessageDetailByUserMsgId(long userMsgId);
        /// <summary>
        /// Despite the similar name, GetMessageDetails returns a string rather than the
        /// MessageDetails2 object that GetMessageDetail returns.
        /// </summary>
        string GetMessageDetails(long msgID);
        string GetMessageStatus(long msgID);
        bool IsMessageDeleted(long msgID);
        /// <summary>
        /// actionID is a plain int, and usnList and ownername are optional and default to null.
        /// </summary>
        string PerformMsgAction(int actionID, long msgID, string[] usnList = null, string ownername = null);

        /// <summary>
        /// isRead is an int rather than a bool, and startDate and endDate are strings rather than
        /// date types.
        /// </summary>
        string[] GetMessageList(
                    string folder,
                    int isRead,
                    string startDate,
                    string endDate,
                    bool sortDesc,
                    int maxResults,
                    int downloadOption);

        /// <summary>
        /// Takes the same arguments as the string[] overload plus pageNum; it returns
        /// IEnumerable&lt;object&gt;, so callers must cast or inspect each element.
        /// </summary>
        IEnumerable<object> GetMessageList(
                    string folder,
                    int isRead,
                    string startDate,
                    string endDate,
                    bool sortDesc,
                    int maxResults,
                    int downloadOption,
                    int pageNum);

        void MarkMessage(long msgID, int markAsType);
        bool IsMessageRead(long msgID);
        byte[] GetMessageImage(long id, int xsactSeq, int page, int width);
        bool ApproveMessage(long msgID, bool approve, string notes);
        bool UpdateMessageSubject(long msgID, string subject);
        string[] GetMsgFolders();
        MsgTracking[] GetTrackRecords(long msgID);
        /// <summary>
        /// Tracking is read per message as MsgTracking[] and updated one record at a time by
        /// message id and track id.
        /// </summary>
        void UpdateTrackRecord(long msgID, long trackID, string trackValue);
        void MoveMessage(long msgID, string folderName);

        // Address Book
        int CreateAddrBook(string addrBookName);
        /// <summary>
        /// CreateAddrBook returns an int, and update and delete take an int addrBookID.
        /// </summary>
        void UpdateAddrBook(int addrBookID, string addrBookName);
        void DeleteAddrBook(int addrBookID);
        string[] GetAddressBookList();
        /// <summary>
        /// Paged listing takes maxResult, page and search in that order, unlike
        /// SearchUsersPagination, which takes the page number first.
        /// </summary>
        IEnumerable<object> GetUserAddrBookPagination(int maxResult, int page, string search);

        // Contacts & Contact Groups
        long CreateContact(
                    int addrBookID,
                    string displayName,
                    string firstName,
                    string middleName,
                    string lastName,
                    string compName,
                    AddressType preferAddressType,
                    int visibility,
                    string description,
                    bool notifyOnFailed,
                    bool notifyOnSuccess,
                    List<AddressDetail> addressList,
                    string format);

        /// <summary>
        /// Takes the same arguments as CreateContact with contactID added first; AddressType here
        /// resolves to the Sdk type through the alias above.
        /// </summary>
        void UpdateContact(
                    long contactID,
                    int addrBookID,
                    string displayName,
                    string firstName,
                    string middleName,
                    string lastName,
                    string compName,
                    AddressType preferAddressType,
                    int visibility,
                    string description,
                    bool notifyOnFailed,
                    bool notifyOnSuccess,
                    List<AddressDetail> addressList,
                    string format);

        /// <summary>
        /// MoveContact works only on a list of contact ids, while DeleteContact and GetContact work
        /// on a single id.
        /// </summary>
        void MoveContact(List<long> contactList, int newAddrBookID);
        void DeleteContact(long contactID);
        Contact GetContact(long contactID);
        string[] GetContactList(int addrBookID);
        string GetContactDetails(long contactID);

        /// <summary>
        /// addrTypeID is an int array, so several address type ids can be passed in one call.
        /// </summary>
        IEnumerable<object> GetContactByAddrBookPagination(
                    int addrBookID,
                    int[] addrTypeID,
                    bool isContactGroup,
                    string search,
                    int maxResult,
                    int pageNum);
        IEnumerable<ContactAddress> GetContactAddress(long contactID);

        string[] GetCoverPageList();

        // Document & Folder
        IEnumerable<object> GetDocumentFolders_Pagination(int maxResult, int page, string search);

        IEnumerable<object> GetDocuments_Pagination(int folderID, int maxResult, int page, string search);

        void SaveDocument(Document document);
        void DeleteDocument(long documentID, int folderID);

        // Users
        long CreateUser(
                    string domainName,
                    string userName,
                    string password,
                    int roleID,
                    bool isExternalAuth,
                    bool isActive,
                    string displayName,
                    string firstName,
                    string middleName,
                    string lastName,
                    string companyName,
                    int preferAddrType,
                    string email,
                    string fax,
                    string rawFax,
                    bool NOR,
                    bool NOS,
                    string desc,
                    string callerID,
                    string csid, IIdentityCollaborator collaborator,
                    Microsoft.AspNet.Identity.UserLoginInfo loginInfo = null,
                    bool SentEmailConfirmation = true);

        /// <summary>
        /// Compared with the overload above, this one takes a typed AddressType and an
        /// AddressDetail[] instead of an int preference and separate email, fax and rawFax strings.
        /// It also lacks the NOR and NOS flags, the login info and the email confirmation flag,
        /// which the other overload defaults to null and true.
        /// </summary>
        long CreateUser(
            string domainName,
            string userName,
            string password,
            int roleID,
            bool isExternalAuth,
            bool isActive,
            string displayName,
            string firstName,
            string middleName,
            string lastName,
            string companyName,
            AddressType preferAddrType,
            string desc,
            AddressDetail[] addressList,
            string callerID,
            string csid,
            IIdentityCollaborator collaborator);

        /// <summary>
        /// UpdateUser has no user name or password parameters; passwords change through
        /// UpdatePasswordAsync or ResetUserListPwdAsync.
        /// </summary>
        void UpdateUser(
                    long userID,
                    bool isExternalAuth,
                    bool isActive,
                    string displayName,
                    string firstName,
                    string middleName,
                    string lastName,
                    string companyName,
                    int preferAddrType,
                    string email,
                    string desc,
                    AddressDetail[] addressList,
                    UserConfig[] config,
                    int role,
                    IIdentityCollaborator colaborator);

        void UpdateUserConfig(
                    long userID,
                    UserConfig[] config);

        /// <summary>
        /// MoveUser and DeleteUser identify the user by string, not by the long id that
        /// SetUserActive takes.
        /// </summary>
        void MoveUser(string user, string domainName);

        void DeleteUser(string user, IIdentityCollaborator collaborator);

        void SetUserActive(long userID, bool setToActive);
        /// <summary>
        /// SetUserListActive takes user ids as strings and returns a bool, unlike SetUserActive
        /// with its single long id and void result.
        /// </summary>
        bool SetUserListActive(string[] userIDList, bool setToActive);

        List<User> GetUserList(string domain);
        UserDetails GetUserDetails(string user, IIdentityCollaborator identity);

        /// <summary>
        /// Both password calls are asynchronous and return Task&lt;bool&gt;; callers await them to
        /// get the result and to see any exception.
        /// </summary>
        Task<bool> UpdatePasswordAsync(string userId, string oldPassword, string newPassword, IIdentityCollaborator collaborator);

        Task<bool> ResetUserListPwdAsync(string[] userIDList, string newPwd, IIdentityCollaborator collaborator);

        /// <summary>
        /// The count arrives through the out itemCount parameter alongside the returned page;
        /// isActive, isSync and isExtAuth take YesNoOption rather than bool.
        /// </summary>
        IEnumerable<object> SearchUsersPagination(
                int pageNum,
                int pageSize,
                string orderByField,
                OrderBy orderByType,
                long domainID,
                bool inclSubDomain,
                string userName,
                string displayName,
                string firstName,
                string lastName,
                string preferAddr,
                string compName,
                YesNoOption isActive,
                YesNoOption isSync,
                YesNoOption isExtAuth,
                out int itemCount);

        /// <summary>
        /// Two conditions, each an int plus an expression string, are combined through
        /// isAndOperator; priority is an int.
        /// </summary>
        void CreateIBRouteRule(
                    string forwardedUserName,
                    int condition1,
                    string conditionExp1,
                    bool isAndOperator,
                    int condition2,
                    string conditionExp2,
                    bool isActive,
                    int priority);

        /// <summary>
        /// Search takes a single input string and returns a Rules object; disable, enable and
        /// delete each take an int routeID.
        /// </summary>
        Rules SearchIBRouteRules(string input);

        void DisabledIBRouteRule(int routeID);
        void EnableIBRouteRule(int routeID);
        void DeleteIBRouteRule(int routeID);

        string[] GetDomainList();

        long SaveDomain(Domain domain);


        UserFaxSetting GetUserFaxSetting(string user);
        /// <summary>
        /// IAdminManager declares the same method with its first parameter named username.
        /// </summary>
        void SetUserMFPSyncID(string user, string mfpSyncID);

        /// <summary>
        /// Both MFP lookups take an identity collaborator and the user name as a string, then page
        /// with pageNum and pageSize plus a search string; the address book type and the address
        /// type are passed as strings.
        /// </summary>
        IEnumerable<object> GetMfpAddressBooks(IIdentityCollaborator identity, string user, string addressBookType, int pageNum, int pageSize, string search);
        IEnumerable<object> GetMfpContacts(IIdentityCollaborator identity, string user, int addrBookId, string addressType, int pageNum, int pageSize, string search);
    }
}
