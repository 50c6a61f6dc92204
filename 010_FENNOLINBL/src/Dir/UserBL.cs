/*
 * Wraps user, user group and group membership changes around stored procedures and one direct SQL
 * update. It relies on the connection string, acting user id, IP address and result field kept by
 * the base class. Each method fills a DataParameterCollection with typed inputs and output slots,
 * runs it through DbUtil, and reads the output result code into _ResultID. On any exception the
 * error is logged under a user, user group or MFP error group and rethrown unchanged. Most methods
 * then write an action trail entry in a finally block whenever _ResultID is positive, so an entry
 * can be written even when the method throws. Only Create turns result codes into exceptions; the
 * other methods just store whatever code comes back.
 */
using FENNOLIN.DL.DC;
using FENNOLIN.DL.Lib.Query;
using System;
using System.Data;
using FENNOLIN.Log;

using FENNOLIN.BL.IF.Dir;
using FENNOLIN.DL.Lib.SP;

namespace FENNOLIN.BL.Dir
{
    //=========================================================
    /// <summary>
    /// User Class.
    /// </summary>
    //=========================================================
    public class UserBL : BaseBL, IUserBL
    {
        /// <summary>
        /// Binds the instance to an acting user. That id goes to CreateLoginDate and the group
        /// create and update procedures as their user parameter, and to every action trail entry as
        /// the third argument.
        /// </summary>
        public UserBL(long userID, string ipAddr, DbConnectionString connStr) : base(userID, ipAddr, connStr)
        {
        }

        /// <summary>
        /// Passes 0 as the user id. With this constructor, CreateLoginDate sends 0, the group
        /// create and update procedures receive 0 as their user parameter, and each action trail
        /// entry carries 0 as the acting user.
        /// </summary>
        public UserBL(string ipAddr, DbConnectionString connStr) : base(0, ipAddr, connStr)
        {
        }

        /// <summary>
        /// Records a login date through the SP_fxsp_Login_Date_cr procedure. It reads no result
        /// code and writes no action trail, so a failure surfaces only as the logged and rethrown
        /// exception.
        /// </summary>
        public void CreateLoginDate()
        {
            try
            {
                DataParameterCollection dparams = new DataParameterCollection();
                // _UserID is the id given at construction, so the login is recorded for the
                // instance's own user, or for id 0 when the ipAddr-only constructor was used.
                dparams.Add(new InputDataParameter(
                        SP_fxsp_Login_Date_cr.pUserID,
                        _UserID,
                        DbType.Int64));

                DbUtil.ExecuteSP(
                    SP_fxsp_Login_Date_cr.SP_Name,
                    dparams,
                    _ConnStr);
            }
            catch (Exception ex)
            {
                // Logged at Error level; the bare throw then rethrows the original exception with
                // its stack trace intact.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
                throw;
            }
        }

        #region User

        /// <summary>
        /// Creates a user and writes the new user id and address book id back into obj, which is
        /// returned only on result 300. emailExistCheck is sent as its own parameter rather than
        /// taken from obj.
        /// </summary>
        public FENNOLIN.Entity.Dir.User Create(FENNOLIN.Entity.Dir.User obj, string emailExistCheck)
        {
            try
            {
                DataParameterCollection dparams = new DataParameterCollection();
                dparams.Add(new InputDataParameter(
                    SP_fxsp_User_cr.pNewDomainID,
                    obj.DomainID,
                    DbType.Int64));

                // The sizes given here fix the declared parameter lengths: 100 for the user name,
                // 50 for the password, and 255 for the sync, description, email-check and UID
                // text.
                dparams.Add(new InputDataParameter(
                    SP_fxsp_User_cr.pNewUserName,
                    obj.UserName,
                    DbType.String, 100));

                dparams.Add(new InputDataParameter(
                    SP_fxsp_User_cr.pNewUserPwd,
                    obj.PasswordX,
                    DbType.String, 50));

                dparams.Add(new InputDataParameter(
                    SP_fxsp_User_cr.pNewRoleID,
                    obj.RoleID,
                    DbType.Int32));

                dparams.Add(new InputDataParameter(
                    SP_fxsp_User_cr.pIsExternalAuth,
                    obj.IsExternalAuth,
                    DbType.Boolean));

                dparams.Add(new InputDataParameter(
                    SP_fxsp_User_cr.pIsUserActive,
                    obj.IsUserActive,
                    DbType.Boolean));

                dparams.Add(new InputDataParameter(
                    SP_fxsp_User_cr.pSyncObjectID,
                    obj.SyncObjectID,
                    DbType.String, 255));

                dparams.Add(new InputDataParameter(
                    SP_fxsp_User_cr.pEmailExistChk,
                    emailExistCheck,
                    DbType.String, 255));

                dparams.Add(new InputDataParameter(
                    SP_fxsp_User_cr.pSyncUserName,
                    obj.SyncUserName,
                    DbType.String, 255));

                dparams.Add(new InputDataParameter(
                    SP_fxsp_User_cr.pDesc,
                    obj.Description,
                    DbType.String, 255));

                dparams.Add(new InputDataParameter(
                    SP_fxsp_User_cr.pUID,
                    obj.UID,
                    DbType.String, 255));

                // The three output slots start as null and are filled by the procedure. The result
                // id is always read; the two ids are read only on result 300.
                dparams.Add(new OutputDataParameter(
                        SP_fxsp_User_cr.pNewUserID,
                        null,
                        DbType.Int64));

                dparams.Add(new OutputDataParameter(
                    SP_fxsp_User_cr.pNewAddrBookID,
                    null,
                    DbType.Int32));

                dparams.Add(new OutputDataParameter(
                       SP_fxsp_User_cr.pResultID,
                       null,
                       DbType.Int32));

                // execute & close connection
                DbUtil.ExecuteSP(
                    SP_fxsp_User_cr.SP_Name,
                    dparams,
                    _ConnStr);

                // get result_id
                _ResultID = Convert.ToInt32(dparams[SP_fxsp_User_cr.pResultID].Value);

                // Worked example: result 302 throws GARTEVIOException 2013029 inside this try, and
                // the catch rethrows it. The finally still sees 302 > 0 and writes an action trail
                // entry whose target is obj.UserID, which is still whatever the caller supplied.
                switch (_ResultID)
                {
                    case 300:
                        // The id is copied only when the output's text is non-blank. Otherwise
                        // obj.UserID keeps its incoming value, and that value is then used by both
                        // the action trail and the return.
                        if (String.IsNullOrWhiteSpace((dparams[SP_fxsp_User_cr.pNewUserID].Value).ToString()) == false)
                        {
                            obj.UserID = Convert.ToInt64(dparams[SP_fxsp_User_cr.pNewUserID].Value);
                        }
                        // The address book id gets the same non-blank guard and is read as a
                        // 32-bit value to match its Int32 output slot.
                        if (String.IsNullOrWhiteSpace((dparams[SP_fxsp_User_cr.pNewAddrBookID].Value).ToString()) == false)
                        {
                            obj.AddrBookID = Convert.ToInt32(dparams[SP_fxsp_User_cr.pNewAddrBookID].Value);
                        }
                        break;
                    // Codes 302, 306 and 308 map to their own error numbers (2013029, 2013030,
                    // 2013031). A caller can therefore tell a duplicate username, a duplicate
                    // email and a missing username apart by number.
                    case 302:
                        throw new GARTEVIOException(2013029, "A user with this username already exists. (ResultID: 302)");
                    case 306:
                        throw new GARTEVIOException(2013030, "A user with this email address already exists. (ResultID: 306)");
                    case 308:
                        throw new GARTEVIOException(2013031, "Username is required. (ResultID: 308)");
                    // Any other code, including 0 or a negative value, ends as error 2013001 with
                    // the code appended. For example, 301 gives "Failed to create new user!
                    // (ResultID: 301)".
                    default:
                        throw new GARTEVIOException(2013001, "Failed to create new user! (ResultID: " + _ResultID + ")");
                }

            }
            catch (Exception ex)
            {
                // Create failures are logged at Information level, not Error. The duplicate
                // username and duplicate email codes pass through here as GARTEVIOException and are
                // rethrown to the caller unchanged.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Information);
                throw;
            }
            finally
            {
                // This runs after success and after the exceptions thrown above alike. The
                // positive check keeps a zero or negative result out of the trail.
                if (_ResultID > 0)
                {
                    // The fourth argument is empty and the fifth is the new user's id. On result
                    // 300 with a blank id output, the fifth is the caller's original UserID.
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, String.Empty, obj.UserID.ToString(), _IPAddr);
                }
            }

            // Reached only through case 300, because every other branch of the switch throws.
            return obj;
        }

        /// <summary>
        /// Sends the user's editable fields plus isSyncUpdate to the update procedure and stores
        /// the result code. No code is turned into an exception, so a non-success result returns
        /// normally.
        /// </summary>
        public void Update(FENNOLIN.Entity.Dir.User obj, bool isSyncUpdate)
        {
            try
            {
                DataParameterCollection dparams = new DataParameterCollection();
                // obj.UserID selects the row to change; the user name and sync name sent after it
                // go in as the new values.
                dparams.Add(new InputDataParameter(
                    SP_fxsp_User_upd.pUserID,
                    obj.UserID,
                    DbType.Int64));

                dparams.Add(new InputDataParameter(
                    SP_fxsp_User_upd.pRoleID,
                    obj.RoleID,
                    DbType.Int32));

                dparams.Add(new InputDataParameter(
                    SP_fxsp_User_upd.pIsMultipleLogin,
                    obj.IsMultipleLogin,
                    DbType.Boolean));

                dparams.Add(new InputDataParameter(
                    SP_fxsp_User_upd.pIsExternalAuth,
                    obj.IsExternalAuth,
                    DbType.Boolean));

                dparams.Add(new InputDataParameter(
                    SP_fxsp_User_upd.pIsUserActive,
                    obj.IsUserActive,
                    DbType.Boolean));

                dparams.Add(new InputDataParameter(
                    SP_fxsp_User_upd.pDesc,
                    obj.Description,
                    DbType.String, 255));

                dparams.Add(new InputDataParameter(
                    SP_fxsp_User_upd.pNewUserName,
                    obj.UserName,
                    DbType.String, 100));

                dparams.Add(new InputDataParameter(
                    SP_fxsp_User_upd.pNewSyncUserName,
                    obj.SyncUserName,
                    DbType.String, 255));

                // isSyncUpdate is passed straight through as its own flag; nothing in this method
                // branches on it.
                dparams.Add(new InputDataParameter(
                   SP_fxsp_User_upd.pIsSyncUpdate,
                   isSyncUpdate,
                   DbType.Boolean));

                dparams.Add(new OutputDataParameter(
                       SP_fxsp_User_upd.pResultID,
                       null,
                       DbType.Int32));

                // execute & close connection
                DbUtil.ExecuteSP(
                    SP_fxsp_User_upd.SP_Name,
                    dparams,
                    _ConnStr);

                // get result_id
                _ResultID = Convert.ToInt32(dparams[SP_fxsp_User_upd.pResultID].Value);
            }
            catch (Exception ex)
            {
                // Logged at Error level, unlike Create and CreateGroup, which log their failures
                // at Information level.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    // The fourth argument is empty when the acting user edits their own record and
                    // holds the target id otherwise. For example, acting user 5 editing user 9
                    // logs "9" and "9", while 5 editing 5 logs "" and "5".
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, _UserID == obj.UserID ? String.Empty : obj.UserID.ToString(), obj.UserID.ToString(), _IPAddr);
                }
            }
        }

        /// <summary>
        /// Removes a user by id; the result code is stored but not checked, so a refused removal
        /// returns normally.
        /// </summary>
        public void Delete(long userID)
        {
            try
            {
                DataParameterCollection dparams = new DataParameterCollection();
                dparams.Add(new InputDataParameter(
                        SP_fxsp_User_rmv.pUserID,
                        userID,
                        DbType.Int64));

                dparams.Add(new OutputDataParameter(
                       SP_fxsp_User_rmv.pResultID,
                       null,
                       DbType.Int32));

                // execute & close connection
                DbUtil.ExecuteSP(
                    SP_fxsp_User_rmv.SP_Name,
                    dparams,
                    _ConnStr);

                // get result_id
                _ResultID = Convert.ToInt32(dparams[SP_fxsp_User_rmv.pResultID].Value);
            }
            catch (Exception ex)
            {
                // Delete failures are logged at Warning level, as are failures in DeleteGroup and
                // RemoveEntryGrp.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Warning);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, _UserID == userID ? String.Empty : userID.ToString(), userID.ToString(), _IPAddr);
                }
            }
        }

        /// <summary>
        /// Moves a user to another domain. The trail uses the same self-versus-other rule as Update
        /// and records only the user id, not the target domain.
        /// </summary>
        public void Move(long userID, long newDomainID)
        {
            try
            {
                DataParameterCollection dparams = new DataParameterCollection();
                dparams.Add(new InputDataParameter(
                        SP_fxsp_User_Mov.pUserID,
                        userID,
                        DbType.Int64));

                dparams.Add(new InputDataParameter(
                        SP_fxsp_User_Mov.pMoveToDomainID,
                        newDomainID,
                        DbType.Int64));

                dparams.Add(new OutputDataParameter(
                       SP_fxsp_User_Mov.pResultID,
                       null,
                       DbType.Int32));

                // execute & close connection
                DbUtil.ExecuteSP(
                    SP_fxsp_User_Mov.SP_Name,
                    dparams,
                    _ConnStr);

                // get result_id
                _ResultID = Convert.ToInt32(dparams[SP_fxsp_User_Mov.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, _UserID == userID ? String.Empty : userID.ToString(), userID.ToString(), _IPAddr);
                }
            }
        }

        /// <summary>
        /// Sets a new password for userID without sending the current one, unlike UpdatePassword.
        /// The result code is stored but not checked.
        /// </summary>
        public void ResetPassword(long userID, string newPwd)
        {
            try
            {
                DataParameterCollection dparams = new DataParameterCollection();
                dparams.Add(new InputDataParameter(
                        SP_fxsp_UserPwd_rst.pUserID,
                        userID,
                        DbType.Int64));

                // Sized 50, the same length Create uses for the initial password.
                dparams.Add(new InputDataParameter(
                        SP_fxsp_UserPwd_rst.pNewUserPwd,
                        newPwd,
                        DbType.String, 50));

                dparams.Add(new OutputDataParameter(
                       SP_fxsp_UserPwd_rst.pResultID,
                       null,
                       DbType.Int32));

                // execute & close connection
                DbUtil.ExecuteSP(
                    SP_fxsp_UserPwd_rst.SP_Name,
                    dparams,
                    _ConnStr);

                // get result_id
                _ResultID = Convert.ToInt32(dparams[SP_fxsp_UserPwd_rst.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, _UserID == userID ? String.Empty : userID.ToString(), userID.ToString(), _IPAddr);
                }
            }
        }

        /// <summary>
        /// Sends both the current and the new password, each sized 50. The returned result code is
        /// stored but not acted on, so a rejected change returns normally.
        /// </summary>
        public void UpdatePassword(long userID, string currentPwd, string newPwd)
        {
            try
            {
                DataParameterCollection dparams = new DataParameterCollection();
                dparams.Add(new InputDataParameter(
                        SP_fxsp_UserPwd_upd.pUserID,
                        userID,
                        DbType.Int64));

                dparams.Add(new InputDataParameter(
                        SP_fxsp_UserPwd_upd.pCurrPwd,
                        currentPwd,
                        DbType.String, 50));

                dparams.Add(new InputDataParameter(
                        SP_fxsp_UserPwd_upd.pNewUserPwd,
                        newPwd,
                        DbType.String, 50));

                dparams.Add(new OutputDataParameter(
                       SP_fxsp_UserPwd_upd.pResultID,
                       null,
                       DbType.Int32));

                // execute & close connection
                DbUtil.ExecuteSP(
                    SP_fxsp_UserPwd_upd.SP_Name,
                    dparams,
                    _ConnStr);

                // get result_id
                _ResultID = Convert.ToInt32(dparams[SP_fxsp_UserPwd_upd.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, _UserID == userID ? String.Empty : userID.ToString(), userID.ToString(), _IPAddr);
                }
            }
        }
        #endregion

        #region Group
        /// <summary>
        /// Creates a user group carried in a User entity. UserName becomes the group name,
        /// Description the group description, and the new group id is written into obj.UserID and
        /// returned.
        /// </summary>
        public Int64 CreateGroup(FENNOLIN.Entity.Dir.User obj)
        {
            string grpName = null;
            try
            {
                DataParameterCollection dparams = new DataParameterCollection();
                // The acting user id from the constructor is sent here, not obj.UserID; obj.UserID
                // only receives the new group id afterwards.
                dparams.Add(new InputDataParameter(
                                SP_fxsp_User_Grp_cr.pUserID,
                                _UserID,
                                DbType.Int64));

                dparams.Add(new InputDataParameter(
                            SP_fxsp_User_Grp_cr.pDomainID,
                            obj.DomainID,
                            DbType.Int64));

                dparams.Add(new InputDataParameter(
                            SP_fxsp_User_Grp_cr.pGroupName,
                            obj.UserName,
                            DbType.String, 255));

                dparams.Add(new InputDataParameter(
                            SP_fxsp_User_Grp_cr.pGroupDesc,
                            obj.Description,
                            DbType.String, 255));

                dparams.Add(new OutputDataParameter(
                       SP_fxsp_User_Grp_cr.pGroupID,
                       null,
                       DbType.Int64));

                dparams.Add(new OutputDataParameter(
                       SP_fxsp_User_Grp_cr.pResultID,
                       null,
                       DbType.Int32));

                dparams.Add(new OutputDataParameter(
                       SP_fxsp_User_Grp_cr.pResultName,
                       null,
                       DbType.String, 255));

                // execute & close connection
                DbUtil.ExecuteSP(
                    SP_fxsp_User_Grp_cr.SP_Name,
                    dparams,
                    _ConnStr);

                // get result_id
                _ResultID = Convert.ToInt32(dparams[SP_fxsp_User_Grp_cr.pResultID].Value);
                // The null-conditional gives a null grpName instead of throwing when the name
                // output is null; that null is then handed to the action trail as is.
                grpName = (dparams[SP_fxsp_User_Grp_cr.pResultName].Value)?.ToString();
                // Unlike Create, the group id is read whatever the result code is, as long as its
                // text is non-blank. There is no switch and no exception for failure codes.
                if (String.IsNullOrWhiteSpace((dparams[SP_fxsp_User_Grp_cr.pGroupID].Value).ToString()) == false)
                {
                    obj.UserID = Convert.ToInt64(dparams[SP_fxsp_User_Grp_cr.pGroupID].Value);
                }
            }
            catch (Exception ex)
            {
                // Group creation failures are logged at Information level under the user group
                // error group.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.UserGroup, ErrorLevel.Information);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    // Passes the name reported by the procedure as an extra last argument, so the
                    // entry carries both the group id and its name.
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, String.Empty, obj.UserID.ToString(), _IPAddr, grpName);
                }
            }

            // Returns obj.UserID, which is still the caller's incoming value when the group id
            // output was blank.
            return obj.UserID;
        }

        /// <summary>
        /// Updates the group whose id is in obj.UserID, again carried in a User entity. The acting
        /// user and domain id are sent alongside the new name and description.
        /// </summary>
        public void UpdateGroup(FENNOLIN.Entity.Dir.User obj)
        {
            string grpName = null;
            try
            {
                DataParameterCollection dparams = new DataParameterCollection();
                dparams.Add(new InputDataParameter(
                                SP_fxsp_User_Grp_upd.pUserID,
                                _UserID,
                                DbType.Int64));

                dparams.Add(new InputDataParameter(
                            SP_fxsp_User_Grp_upd.pGroupID,
                            obj.UserID,
                            DbType.Int64));

                dparams.Add(new InputDataParameter(
                            SP_fxsp_User_Grp_upd.pGroupName,
                            obj.UserName,
                            DbType.String, 255));

                dparams.Add(new InputDataParameter(
                            SP_fxsp_User_Grp_upd.pGroupDesc,
                            obj.Description,
                            DbType.String, 255));

                dparams.Add(new InputDataParameter(
                            SP_fxsp_User_Grp_upd.pDomainID,
                            obj.DomainID,
                            DbType.Int64));

                dparams.Add(new OutputDataParameter(
                       SP_fxsp_User_Grp_upd.pResultID,
                       null,
                       DbType.Int32));

                dparams.Add(new OutputDataParameter(
                       SP_fxsp_User_Grp_cr.pResultName,
                       null,
                       DbType.String, 255));

                // execute & close connection
                DbUtil.ExecuteSP(
                    SP_fxsp_User_Grp_upd.SP_Name,
                    dparams,
                    _ConnStr);

                // get result_id
                _ResultID = Convert.ToInt32(dparams[SP_fxsp_User_Grp_upd.pResultID].Value);
                grpName = (dparams[SP_fxsp_User_Grp_cr.pResultName].Value)?.ToString();
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.UserGroup, ErrorLevel.Error);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    // Unlike CreateGroup, obj.UserID here is the caller's own group id, since this
                    // procedure returns no id.
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, String.Empty, obj.UserID.ToString(), _IPAddr, grpName);
                }
            }
        }

        /// <summary>
        /// Removes a group by id. The trail records the group id as its target with an empty fourth
        /// argument, whoever the acting user is.
        /// </summary>
        public void DeleteGroup(long groupID)
        {
            try
            {
                DataParameterCollection dparams = new DataParameterCollection();
                dparams.Add(new InputDataParameter(
                        SP_fxsp_User_Grp_rmv.pGroupID,
                        groupID,
                        DbType.Int64));

                dparams.Add(new OutputDataParameter(
                       SP_fxsp_User_Grp_rmv.pResultID,
                       null,
                       DbType.Int32));

                // execute & close connection
                DbUtil.ExecuteSP(
                    SP_fxsp_User_Grp_rmv.SP_Name,
                    dparams,
                    _ConnStr);

                // get result_id
                _ResultID = Convert.ToInt32(dparams[SP_fxsp_User_Grp_rmv.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.UserGroup, ErrorLevel.Warning);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, String.Empty, groupID.ToString(), _IPAddr);
                }
            }
        }

        /// <summary>
        /// Adds the user in obj.UserID to the group in obj.GroupID; the result code is stored but
        /// not checked.
        /// </summary>
        public void CreateEntryGrp(FENNOLIN.Entity.Dir.UserGroupEntry obj)
        {
            try
            {
                DataParameterCollection dparams = new DataParameterCollection();
                dparams.Add(new InputDataParameter(
                            SP_fxsp_User_Grp_Entry_cr.pGroupID,
                            obj.GroupID,
                            DbType.Int64));

                dparams.Add(new InputDataParameter(
                            SP_fxsp_User_Grp_Entry_cr.pUserID,
                            obj.UserID,
                            DbType.Int64));

                dparams.Add(new OutputDataParameter(
                       SP_fxsp_User_Grp_Entry_cr.pResultID,
                       null,
                       DbType.Int32));

                // execute & close connection
                DbUtil.ExecuteSP(
                    SP_fxsp_User_Grp_Entry_cr.SP_Name,
                    dparams,
                    _ConnStr);

                // get result_id
                _ResultID = Convert.ToInt32(dparams[SP_fxsp_User_Grp_Entry_cr.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.UserGroup, ErrorLevel.Information);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    // The fourth argument is the member's user id and the fifth the group id. For
                    // example, adding user 12 to group 40 logs "12" and "40".
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, obj.UserID.ToString(), obj.GroupID.ToString(), _IPAddr);
                }
            }
        }

        /// <summary>
        /// Removes a membership by its own entry id, a 32-bit value unlike the 64-bit user and
        /// group ids. The trail records only that entry id.
        /// </summary>
        public void RemoveEntryGrp(int entryID)
        {
            try
            {
                DataParameterCollection dparams = new DataParameterCollection();
                dparams.Add(new InputDataParameter(
                        SP_fxsp_User_Grp_Entry_rmv.pGrpEntryID,
                        entryID,
                        DbType.Int32));

                dparams.Add(new OutputDataParameter(
                       SP_fxsp_User_Grp_Entry_rmv.pResultID,
                       null,
                       DbType.Int32));

                // execute & close connection
                DbUtil.ExecuteSP(
                    SP_fxsp_User_Grp_Entry_rmv.SP_Name,
                    dparams,
                    _ConnStr);

                // get result_id
                _ResultID = Convert.ToInt32(dparams[SP_fxsp_User_Grp_Entry_rmv.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.UserGroup, ErrorLevel.Warning);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, String.Empty, entryID.ToString(), _IPAddr);
                }
            }
        }
        #endregion

        #region MFP Integration
        /// <summary>
        /// Writes an MFP sync id directly into dbo.fxtb_Users with a parameterised UPDATE on every
        /// row whose xUserName equals username, not through a stored procedure. There is no result
        /// code and no action trail, and nothing here checks how many rows changed.
        /// </summary>
        public void SetUserMFPSyncID(string username, string mfpSyncID)
        {
            try
            {
                DataParameterCollection dparams = new DataParameterCollection();
                dparams.Add(new InputDataParameter(
                            Sql_Parameter.pParam,
                            mfpSyncID,
                            DbType.String, 255));
                // The user name is sized 100, the same length Create and Update use for it.
                dparams.Add(new InputDataParameter(
                            Sql_Parameter.pParam1,
                            username,
                            DbType.String, 100));

                DbUtil.ExecuteQueryOnly(@"UPDATE dbo.fxtb_Users
                                SET xMfpSyncID = @xParam
                                WHERE xUserName = @xParam1", dparams, _ConnStr);
            }
            catch (Exception ex)
            {
                // Failures here are logged under the MFP error group rather than the user group.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.MFP, ErrorLevel.Error);
                throw;
            }
        }
        #endregion

        #region Mail Format
        /// <summary>
        /// Sends a format value of up to 4000 characters for the given user's contact addresses to
        /// the fileformat procedure. The result code is stored but not checked.
        /// </summary>
        public void ApplyToAllUserContact(long userID, string formatFile)
        {
            try
            {
                DataParameterCollection dparams = new DataParameterCollection();
                dparams.Add(new InputDataParameter(
                            SP_fxsp_Contact_Addresses_User_Fileformat_upd.pUserID,
                            userID,
                            DbType.Int64));

                dparams.Add(new InputDataParameter(
                            SP_fxsp_Contact_Addresses_User_Fileformat_upd.pValue,
                            formatFile,
                            DbType.String, 4000));

                dparams.Add(new OutputDataParameter(
                       SP_fxsp_Contact_Addresses_User_Fileformat_upd.pResultID,
                       null,
                       DbType.Int32));

                // execute & close connection
                DbUtil.ExecuteSP(
                    SP_fxsp_Contact_Addresses_User_Fileformat_upd.SP_Name,
                    dparams,
                    _ConnStr);

                // get result_id
                _ResultID = Convert.ToInt32(dparams[SP_fxsp_Contact_Addresses_User_Fileformat_upd.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.User, ErrorLevel.Error);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    // Uses the same self-versus-other rule as Update: the fourth argument is empty
                    // when the acting user changes their own contacts.
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, _UserID == userID ? String.Empty : userID.ToString(), userID.ToString(), _IPAddr);
                }
            }
        }
        #endregion
    }

}
