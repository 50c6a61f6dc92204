/*
 * Declares read access to user accounts, user groups, per-user configuration and blacklist
 * subscription lists. Groups come back as the same User type as accounts, and group membership
 * comes back as UserGroupEntry rows. Most lookups are keyed by a long user or domain ID. The grid
 * variants return IEnumerable<object> rows, and the paged ones report the total through out
 * itemCount.
 */
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Uti;
using FENNOLIN.Entity.Sdk;
using UserConfig = FENNOLIN.Entity.Cfg.UserConfig;
using System.Collections;
using System.Collections.Generic;

namespace FENNOLIN.BL.IF.Data
{
    public interface IUsrRetrieval
    {
        #region User Account
        User GetUserByID(long userID);
        /// <summary>
        /// This overload adds a domainId to the lookup by user ID.
        /// </summary>
        User GetUserByID(long userID, long domainId);
        UserDetails GetUserDetailsByID(long userID);
        List<User> GetUserListByDomain(long domainID);
        List<User> SearchUserListByDomain(long domainID, string userName);
        List<User> GetActiveUserListByDomain(long domainID);
        IEnumerable<object> GetUserDtByDomain(long domainID, int pageNum, int pageSize, string orderByField, string orderByType, out int itemCount);
        IEnumerable<object> SearchUserDtByDomain(long domainID, string filter, int pageNum, int pageSize, string orderByField, string orderByType, out int itemCount);
        LoggedUser GetLoggedUser(string username);
        /// <summary>
        /// Returns only a bool, so the caller gets no reason when validation fails.
        /// </summary>
        bool ValidateUser(string username, string password);
        IEnumerable<object> GetActiveUserDtByDomain(long domainID);
        IEnumerable<object> SearchActiveUserDtByDomain(long domainID, string filter);
        /// <summary>
        /// Takes the whole user list as one string rather than a collection.
        /// </summary>
        List<InternalUser> GetInternalUserList(string userList);
        #endregion

        #region User Account (SDK)
        IEnumerable<object> GetActiveUserDtByAdminID(long userID);
        #endregion
        #region User Group

        /// <summary>
        /// A group is returned as a User, the same type as an account.
        /// </summary>
        User GetUserGrpByID(long userGrpID);
        List<User> GetUserGrpListByDomain(long domainID);
        IEnumerable<object> GetUserGrpDtByDomain(long domainID);
        IEnumerable<object> SearchUserGrpDyByDomain(long domainID, string filter);
        List<User> GetActiveUserListByDomainNotInGrp(long domainID, long usrGrpID);
        IEnumerable<object> GetActiveUserGrpDtByDomain(long domainID);
        IEnumerable<object> SearchActiveUserGrpDtByDomain(long domainID, string filter);
        /// <summary>
        /// The Active variant below has the same signature and return type, so only the name tells
        /// them apart.
        /// </summary>
        List<UserGroupEntry> GetUserListByGroup(long groupID);
        List<UserGroupEntry> GetActiveUserListByGroup(long groupID);

        #endregion

        string GetUserNameAndDomain(long userID);
        bool IsUserActive(long userID);
        /// <summary>
        /// The domainId default of null is compiled into each caller, and the same holds for
        /// GetUserIDByUserId.
        /// </summary>
        long GetUserIDByName(string userName, long? domainId = null);
        long GetUserIDByUserId(long userID, long? domainId = null);
        IEnumerable<object> GetAllActiveUserByDomain(long domainID);
        List<User> GetAllActiveUserListByDomain(long domainID);
        IEnumerable<object> SearchAllActiveUserByDomain(long domainID, string filter);
        
        /// <summary>
        /// Takes the admin's ID and the target user's ID, both long, so their order matters.
        /// </summary>
        bool IsAdminAllowToUpdate(long adminID, long userID);
        bool IsAdminRole(long userID);
        string GetUserPwd(long userID);
        bool IsDomainChildToUserDomain(long domainID, long userID);
        /// <summary>
        /// isActive, isSync and isExtAuth are strings rather than bools, which lets a caller pass
        /// something other than true or false.
        /// </summary>
        IEnumerable<object> SearchUserProfileGrid(long domainID, bool inclSubDomain, string userName, string displayName, string firstName, string lastName, string preferAddr, string compName, string isActive, string isSync, string isExtAuth, int pageNum, int pageSize, string orderByField, string orderByType, out int itemCount);
        List<UserConfig> GetAllSetting(long userID);
        List<UserConfig> GetFaxSetting(long userID);
        List<UserConfig> GetGeneralSetting(long userID);
        List<UserConfig> GetPermission(long userID);
        List<UserConfig> GetSendMsgCfg(long userID);
        List<UserConfig> GetUserGeneralSetting(long userID);
        List<UserConfig> GetUserPermissionList(long userID);
        List<UserConfig> GetUserSMTPRelay(long userID);
        /// <summary>
        /// Returns a single setting as a string for one configID. GetUserPermissionList returns the
        /// whole list as UserConfig rows.
        /// </summary>
        string GetUserPermission(long userID, string configID);
        IEnumerable<object> GetRouteSetting(long userID);
        #region Active Directory
        List<User> GetSyncUserList(long domainID);
        #endregion
        string GetUserDisplayByID(long userID);
        /// <summary>
        /// These four methods pair a domain with blPubID. The Search variants add a filter string,
        /// and the Sub/Unsub pairs take identical parameters.
        /// </summary>
        IEnumerable<object> GetBlackListSubUserByDomain(long domainID, long blPubID);
        IEnumerable<object> SearchBlackListSubUserByDomain(long domainID, long blPubID, string filter);
        IEnumerable<object> GetBlackListUnsubUserByDomain(long domainID, long blPubID);
        IEnumerable<object> SearchBlackListUnsubUserByDomain(long domainID, long blPubID, string filter);
        IEnumerable<object> GetUserByMFPSyncID(string mfpSyncID);
    }
}
