#region using directives

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using FENNOLIN.BL.IF.Cfg;
using FENNOLIN.BL.IF.Data;
using FENNOLIN.DL.DC;
using FENNOLIN.DL.Lib;
using FENNOLIN.DL.Lib.Function;
using FENNOLIN.DL.Lib.Query;
using FENNOLIN.DL.Lib.SP;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Sdk;
using UserConfig = FENNOLIN.Entity.Cfg.UserConfig;
using FENNOLIN.Entity.Uti;
using FENNOLIN.Log;

using WelsaRix.Web.Localization.Global;
using FENNOLIN;

#endregion // using directives

namespace FENNOLIN.BL.Data {

  /// <summary>
  /// Retrieves User informations.
  /// </summary>
  public class UsrRetrieval : IUsrRetrieval {

    /// <summary>
    /// Stores Database Connection String.
    /// </summary>
    private readonly DbConnectionString _ConnStr;

    /// <summary>
    /// Initializes a new <see cref="UsrRetrieval"/> class.
    /// </summary>
    /// <param name="connStr">Database Connection String.</param>
    public UsrRetrieval(DbConnectionString connStr) {
      // Used for every query and for error logging.
      _ConnStr = connStr;
    }

    #region User information

    /// <summary>
    /// Gets user information by ID.
    /// </summary>
    /// <param name="userID">User ID.</param>
    /// <returns>User information.</returns>
    public User GetUserByID(Int64 userID) {
      User user = null;

      try {
        DataParameterCollection userParams = new DataParameterCollection();
        userParams.Add(new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64));

        user = DbUtil.RetrieveObject<User>(Sql_User.Sql_Get_UserInfo_ByID, userParams, _ConnStr);
      }
      catch (System.Exception ex) {
        // Every method in this class logs the failure with the connection string and its error
        // group, then rethrows with a bare throw. The caller therefore sees the original exception
        // and stack trace.
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
        throw;
      }

      return user;
    }

    /// <summary>
    /// Gets user information by ID and Domain ID.
    /// </summary>
    /// <param name="userID">User ID.</param>
    /// <param name="domainId">Doamin ID.</param>
    /// <returns>User information.</returns>
    public User GetUserByID(Int64 userID, Int64 domainId) {
      User user = null;

      try {
        DataParameterCollection userParams = new DataParameterCollection();
        userParams.Add(new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64));
        userParams.Add(new InputDataParameter(Sql_Parameter.pParam1, domainId, DbType.Int64));

        user = DbUtil.RetrieveObject<User>(Sql_User.Sql_Get_UserInfo_ByIDandDomainId, userParams, _ConnStr);
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
        throw;
      }

      return user;
    }

    /// <summary>
    /// Gets user information by ID.
    /// </summary>
    /// <param name="userID">User ID.</param>
    /// <returns>User information.</returns>
    public UserDetails GetUserDetailsByID(Int64 userID) {
      UserDetails user = null;

      try {
        DataParameterCollection userParams = new DataParameterCollection();
        userParams.Add(new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64));

        // Same query as GetUserByID, but the row is mapped into UserDetails.
        user = DbUtil.RetrieveObject<UserDetails>(Sql_User.Sql_Get_UserInfo_ByID, userParams, _ConnStr);
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
        throw;
      }

      return user;
    }

    /// <summary>
    /// Gets user list from a given domain.
    /// </summary>
    /// <param name="domainID">Domain ID.</param>
    /// <returns>User List.</returns>
    public List<User> GetUserListByDomain(Int64 domainID) {
      List<User> userList = new List<User>();

      try {
        DataParameterCollection userListParams = BuildUserListParams(domainID, string.Empty, 0, 0, string.Empty, string.Empty);

        userList = DbUtil.RetrieveObjectListBySP<User>(Sql_User.Sql_Get_UserList_ByDomain, userListParams, _ConnStr);
      }
      catch (System.Exception ex) {

        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);

        throw;
      }

      return userList;
    }

    /// <summary>
    /// The list, search and paged grid methods share this builder, so its parameter names and sizes
    /// have to fit the procedure behind both user list queries. Null strings are sent as empty
    /// strings. The unpaged list methods pass 0 for page number and page size and empty ordering
    /// values.
    /// </summary>
    private DataParameterCollection BuildUserListParams(Int64 domainID, string search, int pageNum, int pageSize, string orderByField, string orderByType) {
      DataParameterCollection userListParams = new DataParameterCollection();
      userListParams.Add(new InputDataParameter(SP_fxsp_Grid_get.pDomainID, domainID, DbType.Int64));
      // The search parameter is named by a literal here rather than through SP_fxsp_Grid_get, and
      // it is declared with size 100.
      userListParams.Add(new InputDataParameter("@xSearch", search ?? string.Empty, DbType.String, 100));
      userListParams.Add(new InputDataParameter(SP_fxsp_Grid_get.pPageNum, pageNum, DbType.Int32));
      userListParams.Add(new InputDataParameter(SP_fxsp_Grid_get.pPageSize, pageSize, DbType.Int32));
      userListParams.Add(new InputDataParameter(SP_fxsp_Grid_get.pOrderByField, orderByField ?? string.Empty, DbType.String, 50));
      // Sort direction is declared with size 4, enough for ASC or DESC.
      userListParams.Add(new InputDataParameter(SP_fxsp_Grid_get.pOrderByType, orderByType ?? string.Empty, DbType.String, 4));
      // Output parameter. Callers read the total count from it after the procedure has run.
      userListParams.Add(new OutputDataParameter(SP_fxsp_Grid_get.pItemCount, null, DbType.Int32));
      return userListParams;
    }

    /// <summary>
    /// Gets filtered user list from a given domain.
    /// </summary>
    /// <param name="domainID">Domain ID.</param>
    /// <param name="userName">Search Filter; the User name. Filter will ignore `[domainname]\`</param>
    /// <returns>User List.</returns>
    public List<User> SearchUserListByDomain(Int64 domainID, string userName) {
      List<User> userList = new List<User>();

      try {
        DataParameterCollection userListParams = BuildUserListParams(domainID, userName, 0, 0, string.Empty, string.Empty);

        userList = DbUtil.RetrieveObjectListBySP<User>(Sql_User.Sql_Search_UserList_ByDomain, userListParams, _ConnStr);
      }
      catch (System.Exception ex) {

        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);

        throw;
      }

      return userList;
    }

    /// <summary>
    /// Gets active user list from a given domain.
    /// </summary>
    /// <param name="domainID">Domain ID.</param>
    /// <returns>User List.</returns>
    public List<User> GetActiveUserListByDomain(Int64 domainID) {
      List<User> userList = new List<User>();

      try {
        DataParameterCollection userListParams = new DataParameterCollection();
        userListParams.Add(new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64));

        userList = DbUtil.RetrieveObjectList<User>(Sql_User.Sql_Get_ActiveUserList_ByDomain, userListParams, _ConnStr);
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
        throw;
      }

      return userList;
    }

    /// <summary>
    /// Gets user data from a given domain.
    /// </summary>
    /// <param name="domainID">Domain ID.</param>
    /// <param name="pageNum">Display the data of a given page in the result.</param>
    /// <param name="pageSize">Records to show per page in the result.</param>
    /// <param name="orderByField">Order list by a given field in the result.</param>
    /// <param name="orderByType">Order list by a given type (ascending or descending) in the result.</param>
    /// <param name="itemCount">Total records found in the search result.</param>
    /// <returns>Returns User dynamic object.</returns>
    public IEnumerable<object> GetUserDtByDomain(long domainID, int pageNum, int pageSize, string orderByField, string orderByType, out int itemCount) {
      // An out parameter must be assigned on every path, so it is set before anything can throw.
      itemCount = 0;

      IEnumerable<object> items = Enumerable.Empty<object>();

      try {
        DataParameterCollection parameters = BuildUserListParams(domainID, string.Empty, pageNum, pageSize, orderByField, orderByType);

        items = DbUtil.Query(Sql_User.Sql_Get_UserList_ByDomain, parameters, CommandType.StoredProcedure, _ConnStr);
        // The count is read only after Query returns, because the output parameter is filled by
        // running the procedure. A null value becomes 0.
        itemCount = Convert.ToInt32(parameters[SP_fxsp_Grid_get.pItemCount].Value ?? 0);
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
        throw;
      }
      return items;
    }

    /// <summary>
    /// Gets filtered user data from a given domain.
    /// </summary>
    /// <param name="domainID">Domain ID.</param>
    /// <param name="filter">Search Filter; the User name. Filter will ignore `[domainname]\`</param>
    /// <param name="pageNum">Display the data of a given page in the result.</param>
    /// <param name="pageSize">Records to show per page in the result.</param>
    /// <param name="orderByField">Order list by a given field in the result.</param>
    /// <param name="orderByType">Order list by a given type (ascending or descending) in the result.</param>
    /// <param name="itemCount">Total records found in the search result.</param>
    /// <returns>Returns User dynamic object.</returns>
    public IEnumerable<object> SearchUserDtByDomain(long domainID, string filter, int pageNum, int pageSize, string orderByField, string orderByType, out int itemCount) {
      itemCount = 0;

      IEnumerable<object> items = Enumerable.Empty<object>();

      try {
        DataParameterCollection parameters = BuildUserListParams(domainID, filter, pageNum, pageSize, orderByField, orderByType);

        items = DbUtil.Query(Sql_User.Sql_Search_UserList_ByDomain, parameters, CommandType.StoredProcedure, _ConnStr);
        // Same rule as the unfiltered grid: the count is read after the query, and null becomes 0.
        itemCount = Convert.ToInt32(parameters[SP_fxsp_Grid_get.pItemCount].Value ?? 0);
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
        throw;
      }

      return items;
    }

    /// <summary>
    /// Gets User information.
    /// </summary>
    /// <param name="username">User name.</param>
    /// <returns>An object of LoggedUser that contains user informations.</returns>
    public LoggedUser GetLoggedUser(string username) {
      LoggedUser loggedUser = null;

      try {
        // The check sits inside the try, so a null or blank username is logged before the
        // exception reaches the caller.
        if (string.IsNullOrWhiteSpace(username)) {
          throw new System.Exception("Invalid username!");
        }

        DataParameterCollection userListParams = new DataParameterCollection();
        userListParams.Add(new InputDataParameter(Sql_Parameter.pParam, username, DbType.String, 100));

        loggedUser = DbUtil.RetrieveObject<LoggedUser>(Sql_User.Sql_Get_LoginUser_ByUserName, userListParams, _ConnStr);
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
        throw;
      }

      return loggedUser;
    }

    /// <summary>
    /// Validates User based on username and password.
    /// </summary>
    /// <param name="username">User name.</param>
    /// <param name="password">User password.</param>
    /// <returns>Returns True if `username` and `password` is valid.</returns>
    public bool ValidateUser(string username, string password) {
      bool isUserValidate = false;

      try {
        DataParameterCollection parameters = new DataParameterCollection();

        parameters.Add(new InputDataParameter(Sql_Parameter.pParam, username, DbType.String, 100));
        parameters.Add(new InputDataParameter(Sql_Parameter.pParam1, password, DbType.String, 100));

        using (DataConnector dc = DbUtil.ExecuteReader(Sql_User.Sql_Validate_User, parameters, _ConnStr)) {
          // Success only needs the query to return at least one row. Nothing in the row is read.
          if (dc.DataReader.Read()) {
            isUserValidate = true;
          }
        }
      }
      catch (System.Exception ex) {
        // Logged at Fatal level, unlike the Error level the other methods use.
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Fatal);
        throw;
      }

      return isUserValidate;
    }

    /// <summary>
    /// Gets active user data from a given domain.
    /// </summary>
    /// <param name="domainID">Domain ID.</param>
    /// <returns>Returns User dynamic object.</returns>
    public IEnumerable<object> GetActiveUserDtByDomain(long domainID) {
      IEnumerable<object> userList = Enumerable.Empty<object>();

      try {
        DataParameterCollection userListParams = new DataParameterCollection();
        userListParams.Add(new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64));

        // Runs as command text, not as a stored procedure. The domain ID is the only parameter.
        userList = DbUtil.Query(Sql_User.Sql_Get_ActiveUserList_ByDomain, userListParams, CommandType.Text, _ConnStr);
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
        throw;
      }

      return userList;
    }

    /// <summary>
    /// Gets filtered active user data from a given domain.
    /// </summary>
    /// <param name="domainID">Domain ID.</param>
    /// <param name="filter">Search filter; User Name.</param>
    /// <returns>Returns User dynamic object.</returns>
    public IEnumerable<object> SearchActiveUserDtByDomain(long domainID, string filter) {
      IEnumerable<object> userList = Enumerable.Empty<object>();

      try {
        DataParameterCollection userListParams = new DataParameterCollection();

        userListParams.Add(new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64));
        userListParams.Add(new InputDataParameter(Sql_Parameter.pParam1, filter, DbType.String, 100));

        userList = DbUtil.Query(Sql_User.Sql_Search_ActiveUserList_ByDomain, userListParams, CommandType.Text, _ConnStr);
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
        throw;
      }

      return userList;
    }

    /// <summary>
    /// Gets internal user list from different user by user ID
    /// </summary>
    /// <param name="userList">User list to search.</param>
    /// <returns>Dynamic Data.</returns>
    public List<InternalUser> GetInternalUserList(string userList) {
      List<InternalUser> userProfileList = new List<InternalUser>();

      try {
        DataParameterCollection parameters = new DataParameterCollection();
        // The whole list of user IDs travels as one string parameter declared with size 1000.
        parameters.Add(new InputDataParameter(SP_fxsp_User_Profile_get_byListUserID.pListUserID, userList, DbType.String, 1000));

        userProfileList = DbUtil.RetrieveObjectListBySP<InternalUser>(SP_fxsp_User_Profile_get_byListUserID.SP_Name, parameters, _ConnStr);
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
        throw;
      }

      return userProfileList;
    }


    /// <summary>
    /// Gets active user data by Admin ID.
    /// </summary>
    /// <param name="userID">Admin ID.</param>
    /// <returns>Returns User dynamic object.</returns>
    public IEnumerable<object> GetActiveUserDtByAdminID(long userID) {
      IEnumerable<object> userList = Enumerable.Empty<object>();

      try {
        DataParameterCollection userListParams = new DataParameterCollection();
        userListParams.Add(new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64));

        userList = DbUtil.Query(Sql_User.Sql_Get_ActiveUserList_ByAdminID, userListParams, CommandType.Text, _ConnStr);
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
        throw;
      }

      return userList;
    }

    #endregion // User information


    #region User Group information

    /// <summary>
    /// Gets user group information by group ID.
    /// </summary>
    /// <param name="userGrpID">User Group ID.</param>
    /// <returns>User Group information.</returns>
    public User GetUserGrpByID(Int64 userGrpID) {
      User userGrp = null;

      try {
        DataParameterCollection userGrpParams = new DataParameterCollection();
        userGrpParams.Add(new InputDataParameter(Sql_Parameter.pParam, userGrpID, DbType.Int64));

        userGrp = DbUtil.RetrieveObject<User>(Sql_User.Sql_Get_UserGroup_ByID, userGrpParams, _ConnStr);
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
        throw;
      }

      return userGrp;
    }

    /// <summary>
    /// Gets group list from a given domain.
    /// </summary>
    /// <param name="domainID">Domain ID.</param>
    /// <returns>User Group List.</returns>
    public List<User> GetUserGrpListByDomain(Int64 domainID) {
      List<User> userGrpList = new List<User>();

      try {
        DataParameterCollection groupListParams = new DataParameterCollection();
        groupListParams.Add(new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64));

        // Maps each group row into the User entity.
        userGrpList = DbUtil.RetrieveObjectList<User>(Sql_User.Sql_Get_UserGroup_byDomain, groupListParams, _ConnStr);
      }
      catch (System.Exception ex) {
        // Group queries log under ErrorGroup.Group rather than ErrorGroup.User.
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Group, ErrorLevel.Error);
        throw;
      }

      return userGrpList;
    }

    /// <summary>
    /// Gets user group data from a given domain.
    /// </summary>
    /// <param name="domainID">Domain ID.</param>
    /// <returns>Returns User dynamic object.</returns>
    public IEnumerable<object> GetUserGrpDtByDomain(long domainID) {
      IEnumerable<object> userGrpList = Enumerable.Empty<object>();

      try {
        DataParameterCollection userListParams = new DataParameterCollection();
        userListParams.Add(new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64));

        userGrpList = DbUtil.Query(Sql_User.Sql_Get_UserGroup_byDomain, userListParams, CommandType.Text, _ConnStr);
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Group, ErrorLevel.Error);
        throw;
      }

      return userGrpList;
    }

    /// <summary>
    /// Gets filtered user group data from a given domain.
    /// </summary>
    /// <param name="domainID">Domain ID.</param>
    /// <param name="filter">Search filter; User Group Name.</param>
    /// <returns>Returns User dynamic object.</returns>
    public IEnumerable<object> SearchUserGrpDyByDomain(long domainID, string filter) {
      IEnumerable<object> userGrpList = Enumerable.Empty<object>();

      try {
        DataParameterCollection userListParams = new DataParameterCollection();

        userListParams.Add(new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64));
        userListParams.Add(new InputDataParameter(Sql_Parameter.pParam1, filter, DbType.String, 100));

        userGrpList = DbUtil.Query(Sql_User.Sql_Search_UserGroup_byDomain, userListParams, CommandType.Text, _ConnStr);
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Group, ErrorLevel.Error);
        throw;
      }

      return userGrpList;
    }

    /// <summary>
    /// Gets active user list from a given domain which are not attach in a given user group.
    /// </summary>
    /// <param name="domainID">Domain ID.</param>
    /// <param name="usrGrpID">User Group ID.</param>
    /// <returns>User List.</returns>
    public List<User> GetActiveUserListByDomainNotInGrp(long domainID, long usrGrpID) {
      List<User> userList = new List<User>();

      try {
        DataParameterCollection userListParams = new DataParameterCollection();

        userListParams.Add(new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64));
        userListParams.Add(new InputDataParameter(Sql_Parameter.pParam1, usrGrpID, DbType.Int64));

        userList = DbUtil.RetrieveObjectList<User>(Sql_User.Sql_Get_ActiveUserList_ByDomain_NotGrp, userListParams, _ConnStr);
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
        throw;
      }

      return userList;
    }

    /// <summary>
    /// Gets active user group data from a given domain.
    /// </summary>
    /// <param name="domainID">Domain ID.</param>
    /// <returns>Returns User dynamic object.</returns>
    public IEnumerable<object> GetActiveUserGrpDtByDomain(long domainID) {
      IEnumerable<object> userGrpList = Enumerable.Empty<object>();

      try {
        DataParameterCollection userListParams = new DataParameterCollection();
        userListParams.Add(new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64));

        userGrpList = DbUtil.Query(Sql_User.Sql_Get_ActiveUserGroup_byDomain, userListParams, CommandType.Text, _ConnStr);
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
        throw;
      }

      return userGrpList;
    }

    /// <summary>
    /// Gets filtered active user group data from a given domain.
    /// </summary>
    /// <param name="domainID">Domain ID.</param>
    /// <param name="filter">Search filter; User Group Name.</param>
    /// <returns>Returns User dynamic object.</returns>
    public IEnumerable<object> SearchActiveUserGrpDtByDomain(long domainID, string filter) {
      IEnumerable<object> userGrpList = Enumerable.Empty<object>();

      try {
        DataParameterCollection userListParams = new DataParameterCollection();

        userListParams.Add(new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64));
        userListParams.Add(new InputDataParameter(Sql_Parameter.pParam1, filter, DbType.String, 100));

        userGrpList = DbUtil.Query(Sql_User.Sql_Search_ActiveUserGroup_byDomain, userListParams, CommandType.Text, _ConnStr);
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
        throw;
      }

      return userGrpList;
    }

    /// <summary>
    /// Gets user list from a given group.
    /// </summary>
    /// <param name="groupID">Group ID.</param>
    /// <returns>User Group Entry List.</returns>
    public List<UserGroupEntry> GetUserListByGroup(long groupID) {
      List<UserGroupEntry> userList = new List<UserGroupEntry>();

      try {
        DataParameterCollection userListParams = new DataParameterCollection();
        userListParams.Add(new InputDataParameter(Sql_Parameter.pParam, groupID, DbType.Int64));

        userList = DbUtil.RetrieveObjectList<UserGroupEntry>(Sql_User.Sql_Get_UserList_ByGrpID, userListParams, _ConnStr);
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Group, ErrorLevel.Error);
        throw;
      }

      return userList;
    }

    /// <summary>
    /// Gets active user list from a given group.
    /// </summary>
    /// <param name="groupID">Group ID.</param>
    /// <returns>User Group Entry List.</returns>
    public List<UserGroupEntry> GetActiveUserListByGroup(long groupID) {
      List<UserGroupEntry> userList = new List<UserGroupEntry>();

      try {
        DataParameterCollection userListParams = new DataParameterCollection();
        userListParams.Add(new InputDataParameter(Sql_Parameter.pParam, groupID, DbType.Int64));

        userList = DbUtil.RetrieveObjectList<UserGroupEntry>(Sql_User.Sql_Get_ActiveUserList_ByGrpID, userListParams, _ConnStr);
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Group, ErrorLevel.Error);
        throw;
      }

      return userList;
    }


    #endregion // User Group information


    #region User

    /// <summary>
    /// Gets userName and domain name by user ID.
    /// </summary>
    /// <param name="userID">User ID.</param>
    /// <returns>Combined user name and domain name in the following format: [domain name]\[user name].</returns>
    public string GetUserNameAndDomain(long userID) {
      string userNameAndDomain = string.Empty;

      try {
        DataParameterCollection userParams = new DataParameterCollection();

        userParams.Add(new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64));

        using (DataConnector dc = DbUtil.ExecuteReader(Sql_User.Sql_Get_UserNameAndDomain, userParams, _ConnStr)) {
          if (dc.DataReader.Read()) {
            // The first column of the first row is converted to text and trimmed. No row leaves an
            // empty string.
            userNameAndDomain = dc.DataReader.GetValue(0).ToString().Trim();
          }
        }
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
        throw;
      }

      return userNameAndDomain;
    }

    /// <summary>
    /// Checks if user is active.
    /// </summary>
    /// <param name="userID">User ID.</param>
    /// <returns>Returns True if user is active, otherwise returns False.</returns>
    public bool IsUserActive(long userID) {
      bool isUserActive = false;

      try {
        DataParameterCollection userParams = new DataParameterCollection();

        userParams.Add(new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64));

        using (DataConnector dc = DbUtil.ExecuteReader(Sql_User.Sql_IsUser_Active, userParams, _ConnStr)) {
          // Activity is decided by whether a row comes back, not by a column value.
          if (dc.DataReader.Read()) {
            isUserActive = true;
          }
        }
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
        throw;
      }

      return isUserActive;
    }

    /// <summary>
    /// Gets user ID by user name and domain ID.
    /// </summary>
    /// <param name="userName">User name.</param>
    /// <param name="domainId">Domain ID.</param>
    /// <returns>Returns user Id.</returns>
    public long GetUserIDByName(string userName, long? domainId = null) {
      long userID = 0;

      try {
        string query = Sql_User.Sql_Get_UserID_ByName;
        DataParameterCollection parameters = new DataParameterCollection();

        parameters.Add(new InputDataParameter(Sql_Parameter.pParam, userName, DbType.String, 100));

        // Without a domain ID only the name is sent and the name-only query runs. With one,
        // pParam1 is added and the domain-scoped query is used in its place.
        if (domainId != null) {
          parameters.Add(new InputDataParameter(Sql_Parameter.pParam1, domainId, DbType.Int64));

          query = Sql_User.Sql_Get_UserID_ByNameAndDomainId;
        }

        using (DataConnector dc = DbUtil.ExecuteReader(query, parameters, _ConnStr)) {
          if (dc.DataReader.Read()) {
            // Column 0 is read as a 64-bit integer. No matching row leaves the result at 0.
            userID = dc.DataReader.GetInt64(0);
          }
        }
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
        throw;
      }

      return userID;
    }

    /// <summary>
    /// Gets user ID by user Id and domain ID.
    /// </summary>
    /// <param name="userID">User Id.</param>
    /// <param name="domainId">Domain ID.</param>
    /// <returns>Returns user Id.</returns>
    public long GetUserIDByUserId(long userID, long? domainId = null) {
      long returnUserID = 0;

      try {
        string query = Sql_User.Sql_Get_UserID_ByUserId;
        DataParameterCollection parameters = new DataParameterCollection();

        parameters.Add(new InputDataParameter(Sql_Parameter.pParam, userID, DbType.String, 100));

        // A domain ID adds pParam1 and switches to the domain-scoped query. Without one, only the
        // user parameter is sent.
        if (domainId != null) {
          parameters.Add(new InputDataParameter(Sql_Parameter.pParam1, domainId, DbType.Int64));

          query = Sql_User.Sql_Get_UserID_ByUserIdAndDomainId;
        }

        using (DataConnector dc = DbUtil.ExecuteReader(query, parameters, _ConnStr)) {
          if (dc.DataReader.Read()) {
            // No matching row leaves the result at 0.
            returnUserID = dc.DataReader.GetInt64(0);
          }
        }
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
        throw;
      }

      return returnUserID;
    }

    /// <summary>
    /// Gets user list from a given domain, including domain active with all users active and not active.
    /// </summary>
    /// <param name="domainID">Domain ID.</param>
    /// <returns>Returns dynamic data.</returns>
    public IEnumerable<object> GetAllActiveUserByDomain(long domainID) {
      IEnumerable<object> users = Enumerable.Empty<object>();

      try {
        DataParameterCollection parameters = new DataParameterCollection();
        parameters.Add(new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64));

        users = DbUtil.Query(Sql_User.Sql_Get_AllActiveUserList_ByDomain, parameters, CommandType.Text, _ConnStr);
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
        throw;
      }

      return users;
    }

    /// <summary>
    /// Gets user list from a given domain, including domain active with all users active and not active.
    /// </summary>
    /// <param name="domainID">Domain ID.</param>
    /// <returns>Returns Entity user.</returns>
    public List<User> GetAllActiveUserListByDomain(long domainID) {
      List<User> users = new List<User>();

      try {
        DataParameterCollection parameters = new DataParameterCollection();
        parameters.Add(new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64));

        // Same query as GetAllActiveUserByDomain, mapped to User entities instead of dynamic rows.
        users = DbUtil.RetrieveObjectList<User>(Sql_User.Sql_Get_AllActiveUserList_ByDomain, parameters, _ConnStr);
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
        throw;
      }

      return users;
    }

    /// <summary>
    /// Gets filtered user list from a given domain.
    /// </summary>
    /// <param name="domainID">Domain ID.</param>
    /// <param name="filter">Filter.</param>
    /// <returns>Returns dynamic data.</returns>
    public IEnumerable<object> SearchAllActiveUserByDomain(long domainID, string filter) {
      IEnumerable<object> users = Enumerable.Empty<object>();

      try {
        DataParameterCollection parameters = new DataParameterCollection();

        parameters.Add(new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64));
        parameters.Add(new InputDataParameter(Sql_Parameter.pParam1, filter, DbType.String, 100));

        users = DbUtil.Query(Sql_User.Sql_Search_AllActiveUserList_ByDomain, parameters, CommandType.Text, _ConnStr);
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
        throw;
      }

      return users;
    }

    /// <summary>
    /// Checks if admin is allowed to update a user's profile.
    /// </summary>
    /// <param name="adminID">Admin ID.</param>
    /// <param name="userID">User ID.</param>
    /// <returns>Returns True if admin is allowed to update user profile, otherwise returns False.</returns>
    public bool IsAdminAllowToUpdate(long adminID, long userID) {
      bool isAllowed = false;

      try {
        DataParameterCollection userParams = new DataParameterCollection();

        // pParam carries the user ID and pParam1 the admin ID, which is the reverse of the
        // method's argument order.
        userParams.Add(new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64));
        userParams.Add(new InputDataParameter(Sql_Parameter.pParam1, adminID, DbType.Int64));

        using (DataConnector dc = DbUtil.ExecuteReader(Sql_User.Sql_IsAdmin_Allow_Update_User, userParams, _ConnStr)) {
          if (dc.DataReader.Read()) {
            // Column 0 of the first row goes through Convert.ToBoolean, so a bit or a number both
            // work. No row means not allowed.
            isAllowed = Convert.ToBoolean(dc.DataReader.GetValue(0));
          }
        }
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
        throw;
      }

      return isAllowed;
    }

    /// <summary>
    /// Checks if user is an admin.
    /// </summary>
    /// <param name="userID">User ID.</param>
    /// <returns>Returns True if user is an admin, otherwise returns False.</returns>
    public bool IsAdminRole(long userID) {
      bool isAdmin = false;

      try {
        DataParameterCollection userParams = new DataParameterCollection();

        userParams.Add(new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64));

        using (DataConnector dc = DbUtil.ExecuteReader(Sql_User.Sql_IsAdmin_Role, userParams, _ConnStr)) {
          if (dc.DataReader.Read()) {
            // Column 0 of the first row decides the result. No row means not an admin.
            isAdmin = Convert.ToBoolean(dc.DataReader.GetValue(0));
          }
        }
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
        throw;
      }

      return isAdmin;
    }

    /// <summary>
    /// Gets user password by user ID.
    /// </summary>
    /// <param name="userID">User ID.</param>
    /// <returns>Returns a password.</returns>
    public string GetUserPwd(long userID) {
      string userPwd = string.Empty;

      try {
        DataParameterCollection userParams = new DataParameterCollection();

        userParams.Add(new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64));

        using (DataConnector dc = DbUtil.ExecuteReader(Sql_User.Sql_Get_UserPwd, userParams, _ConnStr)) {
          if (dc.DataReader.Read()) {
            // Column 0 of the first row is read as a string. No row leaves an empty string.
            userPwd = dc.DataReader.GetString(0);
          }
        }
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
        throw;
      }

      return userPwd;
    }

    /// <summary>
    /// Checks if child domain is the same domian as User.
    /// </summary>
    /// <param name="domainID">Domain ID.</param>
    /// <param name="userID">User ID.</param>
    /// <returns>True or False.</returns>
    public bool IsDomainChildToUserDomain(long domainID, long userID) {
      bool verify = false;

      try {
        DataParameterCollection parameters = new DataParameterCollection();

        // pParam is the domain and pParam1 the user, in the same order as the arguments.
        parameters.Add(new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64));
        parameters.Add(new InputDataParameter(Sql_Parameter.pParam1, userID, DbType.Int64));

        using (DataConnector dc = DbUtil.ExecuteReader(Sql_User.Sql_IsDomain_Child_ToUser, parameters, _ConnStr)) {
          if (dc.DataReader.Read()) {
            // No row leaves the result false.
            verify = Convert.ToBoolean(dc.DataReader.GetValue(0));
          }
        }
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);

        throw;
      }

      return verify;
    }


    /// <summary>
    /// Gets User information from a given domain.
    /// </summary>
    /// <remarks>
    /// This method uses GetGridTable of Retrieval.
    /// </remarks>
    /// <param name="domainID">Domain ID.</param>
    /// <param name="inclSubDomain">Include child domain.</param>
    /// <param name="userName">User Name.</param>
    /// <param name="displayName">Display Name.</param>
    /// <param name="firstName">First Name.</param>
    /// <param name="lastName">Last Name.</param>
    /// <param name="preferAddr">Prefer Address.</param>
    /// <param name="compName">Company Name.</param>
    /// <param name="isActive">Active status.</param>
    /// <param name="isSync">Synced or not.</param>
    /// <param name="isExtAuth">Using external authentication or not.</param>
    /// <param name="pageNum">Display the data of a given page in the result.</param>
    /// <param name="pageSize">Records to show per page in the result.</param>
    /// <param name="orderByField">Order list by a given field in the result.</param>
    /// <param name="orderByType">Order list by a given type (ascending or descending) in the result.</param>
    /// <param name="itemCount">Total records found in the search result.</param>
    /// <returns>Returns the following columns: UserID, UserName, UserRealName, DisplayName, FirstName, LastName, Prefer_Addr, Comp_Name, Country, Dept_Name, Section_Name, Division_Name, IsUserActive, IsUserSync, IsUserExtAuth.</returns>
    public IEnumerable<object> SearchUserProfileGrid(long domainID, bool inclSubDomain, string userName, string displayName, string firstName, string lastName, string preferAddr, string compName,
      string isActive, string isSync, string isExtAuth, int pageNum, int pageSize, string orderByField, string orderByType, out int itemCount) {
      itemCount = 0;

      NameValueCollection parameters = new NameValueCollection();

      // Every filter is passed as a string keyed by the grid parameter name. Null filters are
      // added as null values, and the booleans become True or False.
      parameters.Add("xDomainID", domainID.ToString());
      parameters.Add("xIncludeSubDomain", inclSubDomain.ToString());
      parameters.Add("xUserName", userName);
      parameters.Add("xDisplayName", displayName);
      parameters.Add("xFirstName", firstName);
      parameters.Add("xLastName", lastName);
      parameters.Add("xPreferAddress", preferAddr);
      parameters.Add("xCompanyName", compName);
      parameters.Add("xIsUserActive", isActive);
      parameters.Add("xIsUserSync", isSync);
      parameters.Add("xIsUserExtAuth", isExtAuth);

      // Retrieval.GetGridTable handles paging, ordering, error logging under ErrorGroup.User and
      // the item count. This method has no try block of its own.
      return Retrieval.GetGridTable(GetGridType.SearchUserProfile, ErrorGroup.User, pageNum, pageSize, orderByField, orderByType, parameters, out itemCount,
       null, _ConnStr);
    }

    #endregion // User


    #region confiurations

    /// <summary>
    /// Gets all configurations of a user.
    /// </summary>
    /// <param name="userID">User ID.</param>
    /// <returns>Returns user configuration list.</returns>
    public List<UserConfig> GetAllSetting(Int64 userID) {
      return GetUserCfgList(userID, UserConfigType.All);
    }

    /// <summary>
    /// Gets fax configurations of a user.
    /// </summary>
    /// <param name="userID">User ID.</param>
    /// <returns>Returns user configuration list.</returns>
    public List<UserConfig> GetFaxSetting(Int64 userID) {
      return GetUserCfgList(userID, UserConfigType.FaxSetting);
    }

    /// <summary>
    /// Gets general configurations of a user.
    /// </summary>
    /// <param name="userID">User ID.</param>
    /// <returns>Returns user configuration list.</returns>
    public List<UserConfig> GetGeneralSetting(Int64 userID) {
      return GetUserCfgList(userID, UserConfigType.GeneralSetting);
    }

    /// <summary>
    /// Gets permissions of a user.
    /// </summary>
    /// <param name="userID">User ID.</param>
    /// <returns>Returns user configuration list.</returns>
    public List<UserConfig> GetPermission(Int64 userID) {
      return GetUserCfgList(userID, UserConfigType.Permission);
    }

    /// <summary>
    /// Gets send message configurations of a user.
    /// </summary>
    /// <param name="userID">User ID.</param>
    /// <returns>Returns user configuration list.</returns>
    public List<UserConfig> GetSendMsgCfg(Int64 userID) {
      return GetUserCfgList(userID, UserConfigType.SendMsg);
    }

    /// <summary>
    /// Gets user configurations of a user.
    /// </summary>
    /// <param name="userID">User ID.</param>
    /// <returns>Returns user configuration list.</returns>
    public List<UserConfig> GetUserGeneralSetting(Int64 userID) {
      return GetUserCfgList(userID, UserConfigType.UserGeneralSetting);
    }

    /// <summary>
    /// Gets default user permissions of a user.
    /// </summary>
    /// <param name="userID">User ID.</param>
    /// <returns>Returns user configuration list.</returns>
    public List<UserConfig> GetUserPermissionList(Int64 userID) {
      return GetUserCfgList(userID, UserConfigType.UserPermission);
    }

    /// <summary>
    /// Gets SMTP Relay configurations of a user.
    /// </summary>
    /// <param name="userID">User ID.</param>
    /// <returns>Returns user configuration list.</returns>
    public List<UserConfig> GetUserSMTPRelay(Int64 userID) {
      return GetUserCfgList(userID, UserConfigType.SMTPRelay);
    }

    /// <summary>
    /// Gets configurations of a user.
    /// </summary>
    /// <param name="userID">User ID</param>
    /// <param name="cfgType">A member of UserConfigType Enum.</param>
    /// <returns>Returns user configuration list.</returns>
    private List<UserConfig> GetUserCfgList(Int64 userID, UserConfigType cfgType) {
      List<UserConfig> userCfgList = new List<UserConfig>();

      try {
        DataParameterCollection userCfgListParams = new DataParameterCollection();
        userCfgListParams.Add(new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64));

        string query = string.Empty;

        // Each UserConfigType value selects one query, and every query takes the user ID as its
        // only parameter.
        switch (cfgType) {
          case UserConfigType.All:
            query = Sql_User_Config.Sql_Get_AllConfig;
            break;
          case UserConfigType.FaxSetting:
            query = Sql_User_Config.Sql_Get_FaxSetting;
            break;
          case UserConfigType.GeneralSetting:
            query = Sql_User_Config.Sql_Get_GeneralSetting;
            break;
          case UserConfigType.Permission:
            query = Sql_User_Config.Sql_Get_Permission;
            break;
          case UserConfigType.SendMsg:
            query = Sql_User_Config.Sql_Get_UserCfg_SendMsg;
            break;
          case UserConfigType.UserGeneralSetting:
            query = Sql_User_Config.Sql_Get_UserGeneralSetting;
            break;
          case UserConfigType.UserPermission:
            query = Sql_User_Config.Sql_GetUserPermissions_ByUserID;
            break;
          case UserConfigType.SMTPRelay:
            query = Sql_User_Config.Sql_Get_UserSMTPRelay;
            break;
          default:

            // An enum value without a case throws before any query runs. The message comes from
            // the localized resources, and the exception is logged as a User error and rethrown.
            throw new System.Exception(WelsaRix.Web.Localization.Global.ErrorMessage.ConfigUnsupported);
        }

        using (DataConnector dc = DbUtil.ExecuteReader(query, userCfgListParams, _ConnStr)) {
          // Only the first row is read, because the query yields one row with one column per
          // setting. With no row, the list comes back empty.
          if (dc.DataReader.Read()) {
            // The field count is read once at loop start. Each column either adds a new entry or
            // updates IsSet on an earlier one.
            for (int fieldCounter = dc.DataReader.FieldCount, i = 0; i < fieldCounter; i++) {
              // Column names become config IDs. Underscores turn into dots and the result is
              // uppercased, so Recv_Timeout_1 becomes RECV.TIMEOUT.1. The branches below turn
              // selected dots back into underscores.
              string configID = dc.DataReader.GetName(i).Trim().Replace("_", ".").Trim().ToUpper();      // convert "_" to "."

              // Names ending in ISSET lose their last six characters, which assumes a separator
              // before the suffix: FAX.RES.1.ISSET becomes FAX.RES.1. The stripped name then goes
              // through the same rewrite as the value column it belongs to.
              string cfgFieldName = configID.ToLowerInvariant().Trim().EndsWith("isset") ? configID.Remove(configID.Length - ".isset".Length) : configID;

              // A name that is empty after trimming makes Substring throw
              // ArgumentOutOfRangeException, and that ends the whole load through the catch below.
              string lastCharacter = cfgFieldName.Substring(cfgFieldName.Length - 1, 1);

              double val;
              // Three families have their second-to-last character replaced by an underscore: RECV
              // names not ending in ON, FAX names whose last character parses as a digit, and SEND
              // names containing ATTACH. RECV.TIMEOUT.1 becomes RECV.TIMEOUT_1. Whatever character
              // sits in that position is replaced, so these names are expected to end in a
              // separator plus one character. SEND names that end in ON or contain TRACK keep
              // their dots. The remaining SEND names go to the next branch, and names with any
              // other prefix are not rewritten.
              if ((cfgFieldName.ToUpper().StartsWith("RECV") && !cfgFieldName.ToUpper().EndsWith("ON")) ||
                  (cfgFieldName.ToUpper().StartsWith("FAX") && double.TryParse(lastCharacter, NumberStyles.Integer, CultureInfo.CurrentCulture, out val)) ||
                  (cfgFieldName.ToUpper().StartsWith("SEND") && cfgFieldName.ToUpper().Contains("ATTACH"))) {
                // " Recv.*, Fax(*)1or2, Send.Attach.*" lotus notes timeout, etc
                cfgFieldName = cfgFieldName.Remove(cfgFieldName.Length - 2, 1).Insert(cfgFieldName.Length - 2, "_");
              }
              else if (cfgFieldName.ToUpper().StartsWith("SEND") && !cfgFieldName.ToUpper().EndsWith("ON") && !cfgFieldName.ToUpper().Contains("TRACK")) {
                //"Send.User.1or2, Send.SRC.IP.X, Send.Ext.*, Send.Domain.*"

                if (cfgFieldName.ToUpper().Contains("USER")) {

                  // Within the USER case, names containing XSACT.LIMIT only have that dot joined,
                  // giving XSACT_LIMIT. Every other USER name has the character right after the
                  // first USER replaced, so SEND.USER.1.CERT becomes SEND.USER_1.CERT. The name is
                  // already uppercase, so the case-sensitive Replace matches.
                  if (cfgFieldName.ToUpperInvariant().Contains("XSACT.LIMIT")) {
                    // Send.xsact.Limit.[] and Send.xSact.Limit.Ip[] and Send.xSact.Limit.IpMask[]
                    cfgFieldName = cfgFieldName.Replace("XSACT.LIMIT", "XSACT_LIMIT");
                  }
                  else {
                    // Send.User[1|2].Cert.[]
                    cfgFieldName = cfgFieldName.Remove(cfgFieldName.ToUpper().IndexOf("USER") + 4, 1).Insert(cfgFieldName.ToUpper().IndexOf("USER") + 4, "_");
                  }
                }
                else if (cfgFieldName.ToUpper().Contains("DOMAIN")) {
                  // The character right after the first DOMAIN is replaced, so SEND.DOMAIN.2
                  // becomes SEND.DOMAIN_2. DOMAIN has to be followed by at least one character, or
                  // Remove throws ArgumentOutOfRangeException.
                  cfgFieldName = cfgFieldName.Remove(cfgFieldName.ToUpper().IndexOf("DOMAIN") + 6, 1).Insert(cfgFieldName.ToUpper().IndexOf("DOMAIN") + 6, "_");
                }
                else if (cfgFieldName.ToUpper().Contains("MX.ATTEMPT")) {
                  // Only the form with a trailing dot is rewritten: SEND.MX.ATTEMPT.3 becomes
                  // SEND.MX_ATTEMPT_3. A name that ends in MX.ATTEMPT is left unchanged.
                  cfgFieldName = cfgFieldName.Replace("MX.ATTEMPT.", "MX_ATTEMPT_");
                }
                else {
                  // Remaining SEND names have their second-to-last character replaced, so
                  // SEND.SRC.IP.X becomes SEND.SRC.IP_X.
                  cfgFieldName = cfgFieldName.Remove(cfgFieldName.Length - 2, 1).Insert(cfgFieldName.Length - 2, "_");
                }
              }

              // The raw column value. SQL NULL arrives here as DBNull, not as null.
              var value = dc.DataReader[i];

              // The test uses configID, the name before the ISSET suffix is stripped. An isset
              // column therefore updates an existing entry instead of adding one of its own.
              if (configID.ToLowerInvariant().EndsWith("isset")) {
                // The isset column and its value column go through the same rewrite above, so the
                // stripped name equals the ConfigID stored for the value. Example: FAX_RES_1
                // becomes FAX.RES.1 and then FAX.RES_1. FAX_RES_1_ISSET becomes FAX.RES.1.ISSET,
                // then FAX.RES.1, then FAX.RES_1.
                string cfgID = cfgFieldName;

                // The entry being updated must already be in the list, so an isset column has to
                // come after its value column in the row. If no entry matches, Find returns null
                // and setting IsSet throws a NullReferenceException, which is logged and rethrown.
                // The match ignores case and surrounding spaces. A NULL isset column arrives as
                // DBNull, and Convert.ToBoolean throws InvalidCastException on it.
                userCfgList.Find(c => c.ConfigID.ToLowerInvariant().Trim().Equals(cfgID.Trim().ToLowerInvariant())).IsSet = Convert.ToBoolean(value);
              }
              else {
                // DBNull is not null, so it takes the ToString path and becomes an empty string.
                // The null check only covers a reader that returns null itself.
                UserConfig config = new UserConfig {
                  ConfigID = cfgFieldName,
                  ConfigValue = value != null ? value.ToString() : string.Empty,
                  UserID = userID
                };

                userCfgList.Add(config);
              }
            }
          }
        }
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
        throw;
      }

      return userCfgList;
    }


    /// <summary>
    /// Gets a particular user permission. 
    /// </summary>
    /// <param name="userID">User ID.</param>
    /// <param name="configID">Configuration ID.</param>
    /// <returns>Returns a user permission.</returns>
    public string GetUserPermission(Int64 userID, string configID) {
      string userPermission = string.Empty;

      try {
        DataParameterCollection userPermParams = new DataParameterCollection();
        userPermParams.Add(new InputDataParameter(FN_fxfn_User_Permission_get.pUserID, userID, DbType.Int64));
        userPermParams.Add(new InputDataParameter(FN_fxfn_User_Permission_get.pConfigID, configID, DbType.String, 50));
        // The function result comes back through a return-value parameter declared with size 2000.
        userPermParams.Add(new ReturnValueDataParameter(FN_fxfn_User_Permission_get.pReturnVal, null, DbType.String, 2000));

        DbUtil.ExecuteFunction(FN_fxfn_User_Permission_get.FN_Name, userPermParams, _ConnStr);

        // Read only after ExecuteFunction has run, which is when the return value is filled.
        userPermission = userPermParams[FN_fxfn_User_Permission_get.pReturnVal].Value.ToString();
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Config, ErrorLevel.Error);
        throw;
      }

      return userPermission;
    }

    #endregion // configurations


    #region user setting

    /// <summary>
    /// Gets user routing setting.
    /// </summary>
    /// <param name="userID">User ID</param>
    /// <returns>Display User Routing setting.</returns>
    public IEnumerable<object> GetRouteSetting(long userID) {
      IEnumerable<object> userRtSetting = Enumerable.Empty<object>();

      try {
        DataParameterCollection userRtSettingParams = new DataParameterCollection();
        userRtSettingParams.Add(new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64));

        userRtSetting = DbUtil.Query(Sql_User_Config.Sql_Get_RouteSetting, userRtSettingParams, CommandType.Text, _ConnStr);
      }
      catch (System.Exception ex) {

        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);

        throw;
      }

      return userRtSetting;
    }

    /// <summary>
    /// Gets sync user list by domain ID.
    /// </summary>
    /// <param name="domainID">Domain ID.</param>
    /// <returns>Returns an entity user item.</returns>
    public List<User> GetSyncUserList(long domainID) {
      List<User> syncUsrList = new List<User>();

      try {
        DataParameterCollection syncUsrListParams = new DataParameterCollection();
        syncUsrListParams.Add(new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64));

        syncUsrList = DbUtil.RetrieveObjectList<User>(Sql_User.Sql_Get_SyncUserList_ByDomain, syncUsrListParams, _ConnStr);
      }
      catch (System.Exception ex) {

        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);

        throw;
      }

      return syncUsrList;
    }

    #endregion // user setting


    #region User Display

    /// <summary>
    /// Gets user display by ID.
    /// </summary>
    /// <param name="userID">User ID.</param>
    /// <returns>Returns user display.</returns>
    public string GetUserDisplayByID(long userID) {
      string userDisplay = string.Empty;

      try {
        DataParameterCollection userParams = new DataParameterCollection();
        userParams.Add(new InputDataParameter(FN_fxfn_User_Display_get.pUserID, userID, DbType.Int64));
        // The display text comes back through a return-value parameter declared with size 255.
        userParams.Add(new ReturnValueDataParameter(FN_fxfn_User_Display_get.pReturnVal, null, DbType.String, 255));

        DbUtil.ExecuteFunction(FN_fxfn_User_Display_get.FN_Name, userParams, _ConnStr);

        // Read only after ExecuteFunction has run.
        userDisplay = userParams[FN_fxfn_User_Display_get.pReturnVal].Value.ToString();
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
        throw;
      }

      return userDisplay;
    }

    #endregion // User Display

    #region User BL

    /// <summary>
    /// Get subscribed user base upon domain ID
    /// </summary>
    /// <param name="domainID"></param>
    /// <param name="blPubID"></param>
    /// <returns>Dynamic user data.</returns>
    public IEnumerable<object> GetBlackListSubUserByDomain(long domainID, long blPubID) {
      IEnumerable<object> items = Enumerable.Empty<object>();

      try {
        DataParameterCollection parameters = new DataParameterCollection();
        // The parameter names are literals here and must match the names used in the query text.
        parameters.Add(new InputDataParameter("@domainID", domainID, DbType.Int64));
        parameters.Add(new InputDataParameter("@blpID", blPubID, DbType.Int64));

        items = DbUtil.Query(Sql_User.Sql_Get_SubscribedUserList_ByDomainID, parameters, CommandType.Text, _ConnStr);
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
        throw;
      }
      return items;
    }

    /// <summary>
    /// Search subscribed user base upon domain ID
    /// </summary>
    /// <param name="domainID"></param>
    /// <param name="blPubID"></param>
    /// <param name="filter"></param>
    /// <returns>Dynamic user data.</returns>
    public IEnumerable<object> SearchBlackListSubUserByDomain(long domainID, long blPubID, string filter) {
      IEnumerable<object> items = Enumerable.Empty<object>();

      try {
        DataParameterCollection parameters = new DataParameterCollection();
        // The same literal names as the unfiltered query, plus the filter declared with size 100.
        parameters.Add(new InputDataParameter("@domainID", domainID, DbType.Int64));
        parameters.Add(new InputDataParameter("@blpID", blPubID, DbType.Int64));
        parameters.Add(new InputDataParameter("@filter", filter, DbType.String, 100));

        items = DbUtil.Query(Sql_User.Sql_Search_SubscribedUserList_ByDomainID, parameters, CommandType.Text, _ConnStr);
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
        throw;
      }
      return items;
    }

    /// <summary>
    /// Gets unsubscribed user base upon domain ID
    /// </summary>
    /// <param name="domainID"></param>
    /// <param name="blPubID"></param>
    /// <returns></returns>
    public IEnumerable<object> GetBlackListUnsubUserByDomain(long domainID, long blPubID) {
      IEnumerable<object> items = Enumerable.Empty<object>();

      try {
        DataParameterCollection parameters = new DataParameterCollection();
        // The literal names must match the query text.
        parameters.Add(new InputDataParameter("@domainID", domainID, DbType.Int64));
        parameters.Add(new InputDataParameter("@blpID", blPubID, DbType.Int64));

        items = DbUtil.Query(Sql_User.Sql_Get_UnsubscribedUserList_ByDomainID, parameters, CommandType.Text, _ConnStr);
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
        throw;
      }
      return items;
    }

    /// <summary>
    /// Search unsubscribed user base upon domain ID
    /// </summary>
    /// <param name="domainID"></param>
    /// <param name="blPubID"></param>
    /// <param name="filter"></param>
    /// <returns></returns>
    public IEnumerable<object> SearchBlackListUnsubUserByDomain(long domainID, long blPubID, string filter) {
      IEnumerable<object> items = Enumerable.Empty<object>();

      try {
        DataParameterCollection parameters = new DataParameterCollection();
        // The literal names must match the query text. The filter is declared with size 100.
        parameters.Add(new InputDataParameter("@domainID", domainID, DbType.Int64));
        parameters.Add(new InputDataParameter("@blpID", blPubID, DbType.Int64));
        parameters.Add(new InputDataParameter("@filter", filter, DbType.String, 100));

        items = DbUtil.Query(Sql_User.Sql_Search_UnsubscribedUserList_ByDomainID, parameters, CommandType.Text, _ConnStr);
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
        throw;
      }
      return items;
    }

    #endregion User BL

    #region User MFP

    /// <summary>
    /// Gets user data with mfp sync id.
    /// </summary>
    /// <param name="mfpSyncID">User MFP's UPN.</param>
    /// <returns></returns>
    public IEnumerable<object> GetUserByMFPSyncID(string mfpSyncID) {
      IEnumerable<object> items = Enumerable.Empty<object>();

      try {
        DataParameterCollection parameters = new DataParameterCollection();
        // The sync ID is sent without a declared size.
        parameters.Add(new InputDataParameter(Sql_Parameter.pParam, mfpSyncID, DbType.String));

        items = DbUtil.Query(Sql_MFP.Sql_Get_User_ByMFPSyncID, parameters, CommandType.Text, _ConnStr);
      }
      catch (System.Exception ex) {
        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
        throw;
      }
      return items;
    }

    #endregion User MFP

  }//-- eof Class UsrRetrieval
} // eof Namespace FENNOLIN.BL.Data
