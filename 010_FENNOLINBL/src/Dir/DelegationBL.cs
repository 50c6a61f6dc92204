/*
 * Writes delegation data to the database. Each public method fills a parameter collection, runs
 * one stored procedure through DL.DC.DbUtil.ExecuteSP on the base class connection, and reads back
 * an integer result code. The methods cover creating, updating and deleting a delegation profile,
 * and assigning or removing a delegation. Each method logs any exception and rethrows it. Its
 * finally block then writes an action trail entry only when the result code is positive. That code
 * lives in the inherited field _ResultID, which a method sets only after its procedure returns, so
 * a failed call leaves the field as it was before.
 */
using System;
using System.Data;
using Polly;

namespace FENNOLIN.BL.Dir
{
    using Log = FENNOLIN.Log;
    /// <summary>
    /// Declares no fields of its own. The acting user, caller address, connection string and result
    /// code all come from BaseBL.
    /// </summary>
    public class DelegationBL : BaseBL, IF.Dir.IDelegationBL
    {
        /// <summary>
        /// Passes everything straight to BaseBL. The methods below read _UserID, _IPAddr and
        /// _ConnStr, which this class never assigns itself.
        /// </summary>
        public DelegationBL(long userID, string ipAddr, DL.DC.DbConnectionString connStr)
            : base(userID, ipAddr, connStr)
        {
        }

        /// <summary>
        /// Links a delegator to a delegatee under the profile obj.ProfileID through
        /// fxsp_Delg_Assign_cr. All three IDs are sent as 64-bit integers.
        /// </summary>
        public void AssignDelg(Entity.Dir.DelgAssign obj)
        {
            try
            {
                DL.DC.DataParameterCollection Params = new DL.DC.DataParameterCollection();
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Assign_cr.pProfileID, obj.ProfileID, DbType.Int64));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Assign_cr.pDelegator, obj.Delegator, DbType.Int64));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Assign_cr.pDelegatee, obj.Delegatee, DbType.Int64));
                // The output starts as null and is filled by the stored procedure. The next call
                // after ExecuteSP turns it into the result code that gates the action trail.
                Params.Add(new DL.DC.OutputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Assign_cr.pResultID, null, DbType.Int32));

                DL.DC.DbUtil.ExecuteSP(DL.Lib.SP.SP_fxsp_Delg_Assign_cr.SP_Name, Params, _ConnStr);
                _ResultID = Convert.ToInt32(Params[DL.Lib.SP.SP_fxsp_Delg_Assign_cr.pResultID].Value);
            }
            catch (Exception ex)
            {
                // Logged at ERROR level under the UsrDelegation group. The bare throw rethrows the
                // same exception with its stack trace, and the finally block still runs
                // afterwards.
                Log.LoggerManager.LogError(_ConnStr, ex, Log.ErrorGroup.UsrDelegation, Log.ErrorLevel.ERROR);
                throw;
            }
            finally
            {
                // The fourth argument is empty when the acting user is the delegator and otherwise
                // holds the delegator's ID. With _UserID 5 and Delegator 9 it is "9"; with both
                // equal to 5 it is empty. The profile ID is logged as the target.
                if (_ResultID > 0)
                    Log.LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, _UserID == obj.Delegator ? string.Empty : obj.Delegator.ToString(), obj.ProfileID.ToString(), _IPAddr);
            }
        }

        /// <summary>
        /// Removes one assignment by its own assignment ID, not by delegator and delegatee, through
        /// fxsp_Delg_Assign_rmv.
        /// </summary>
        public void UnassignDelg(long assignID)
        {
            try
            {
                DL.DC.DataParameterCollection Params = new DL.DC.DataParameterCollection();
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Assign_rmv.pAssignID, assignID, DbType.Int64));
                Params.Add(new DL.DC.OutputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Assign_rmv.pResultID, null, DbType.Int32));

                DL.DC.DbUtil.ExecuteSP(DL.Lib.SP.SP_fxsp_Delg_Assign_rmv.SP_Name, Params, _ConnStr);
                _ResultID = Convert.ToInt32(Params[DL.Lib.SP.SP_fxsp_Delg_Assign_rmv.pResultID].Value);
            }
            catch (Exception ex)
            {
                // Failures here are logged at INFO, lower than the ERROR used when assigning, but
                // the exception is still rethrown.
                Log.LoggerManager.LogError(_ConnStr, ex, Log.ErrorGroup.UsrDelegation, Log.ErrorLevel.INFO);
                throw;
            }
            finally
            {
                // No second user is involved, so the fourth argument is always empty and the
                // assignment ID is the logged target.
                if (_ResultID > 0)
                    Log.LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, assignID.ToString(), _IPAddr);
            }
        }

        /// <summary>
        /// Creates a profile owned by obj.UserID, writes the new ID back into obj.ProfileID and
        /// returns that ID. The caller's object is changed in place.
        /// </summary>
        public int CreateProfile(Entity.Dir.DelgProfile obj)
        {
            try
            {
                DL.DC.DataParameterCollection Params = new DL.DC.DataParameterCollection();
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_cr.pUserID, obj.UserID, DbType.Int64));
                // The name is sent with a size of 100 and the description with 250, and the same
                // sizes are used by UpdateProfile.
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_cr.pName, obj.Name, DbType.String, 100));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_cr.pDesc, obj.Desc, DbType.String, 250));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_cr.pMoveToTrash, obj.AllowMoveToTrash, DbType.Boolean));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_cr.pForwardToUser, obj.AllowForwardToUser, DbType.Boolean));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_cr.pForwardToFax, obj.AllowForwardToFax, DbType.Boolean));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_cr.pPrint, obj.AllowPrint, DbType.Boolean));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_cr.pDownload, obj.AllowDownload, DbType.Boolean));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_cr.pViewImage, obj.AllowViewImage, DbType.Boolean));
                // AllowSend is sent as Int32, as is AllowPersonalFolder further down, while every
                // other permission is sent as Boolean. These two therefore carry a number rather
                // than an on/off flag.
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_cr.pSend, obj.AllowSend, DbType.Int32));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_cr.pResendMsg, obj.AllowResendMsg, DbType.Boolean));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_cr.pRetryFailed, obj.AllowRetryFailed, DbType.Boolean));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_cr.pAssign, obj.AllowAssign, DbType.Boolean));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_cr.pDelete, obj.AllowDelete, DbType.Boolean));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_cr.pApproval, obj.AllowApproval, DbType.Boolean));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_cr.pTracking, obj.AllowTracking, DbType.Boolean));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_cr.pPersonalFolder, obj.AllowPersonalFolder, DbType.Int32));
                // Two values come back: the new profile ID and the result code read just after the
                // call.
                Params.Add(new DL.DC.OutputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_cr.pProfileID, null, DbType.Int32));
                Params.Add(new DL.DC.OutputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_cr.pResultID, null, DbType.Int32));

                DL.DC.DbUtil.ExecuteSP(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_cr.SP_Name, Params, _ConnStr);
                _ResultID = Convert.ToInt32(Params[DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_cr.pResultID].Value);

                // When the returned ID's text is empty or whitespace, obj.ProfileID keeps the
                // value the caller passed in. That value is then what gets logged and returned.
                if (!string.IsNullOrWhiteSpace(Params[DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_cr.pProfileID].Value.ToString()))
                    obj.ProfileID = Convert.ToInt32(Params[DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_cr.pProfileID].Value);
            }
            catch (Exception ex)
            {
                Log.LoggerManager.LogError(_ConnStr, ex, Log.ErrorGroup.UsrDelegation, Log.ErrorLevel.ERROR);
                throw;
            }
            finally
            {
                // Same rule as in AssignDelg, but compares the acting user with the profile owner
                // obj.UserID instead of a delegator.
                if (_ResultID > 0)
                    Log.LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, _UserID == obj.UserID ? string.Empty : obj.UserID.ToString(), obj.ProfileID.ToString(), _IPAddr);
            }
            // Reached only when no exception escaped, because the catch rethrows. The value may be
            // the caller's own ProfileID when no ID came back.
            return obj.ProfileID;
        }

        /// <summary>
        /// Sends the profile ID, the owner and every permission value of obj to
        /// fxsp_Delg_Profile_Cfg_upd. Unlike CreateProfile, it reads back only the result code and
        /// leaves obj unchanged.
        /// </summary>
        public void UpdateProfile(Entity.Dir.DelgProfile obj)
        {
            try
            {
                DL.DC.DataParameterCollection Params = new DL.DC.DataParameterCollection();
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_upd.pProfileID, obj.ProfileID, DbType.Int32));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_upd.pUserID, obj.UserID, DbType.Int64));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_upd.pName, obj.Name, DbType.String, 100));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_upd.pDesc, obj.Desc, DbType.String, 250));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_upd.pMoveToTrash, obj.AllowMoveToTrash, DbType.Boolean));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_upd.pForwardToUser, obj.AllowForwardToUser, DbType.Boolean));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_upd.pForwardToFax, obj.AllowForwardToFax, DbType.Boolean));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_upd.pPrint, obj.AllowPrint, DbType.Boolean));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_upd.pDownload, obj.AllowDownload, DbType.Boolean));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_upd.pViewImage, obj.AllowViewImage, DbType.Boolean));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_upd.pSend, obj.AllowSend, DbType.Int32));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_upd.pResendMsg, obj.AllowResendMsg, DbType.Boolean));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_upd.pRetryFailed, obj.AllowRetryFailed, DbType.Boolean));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_upd.pAssign, obj.AllowAssign, DbType.Boolean));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_upd.pDelete, obj.AllowDelete, DbType.Boolean));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_upd.pApproval, obj.AllowApproval, DbType.Boolean));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_upd.pTracking, obj.AllowTracking, DbType.Boolean));
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_upd.pPersonalFolder, obj.AllowPersonalFolder, DbType.Int32));
                Params.Add(new DL.DC.OutputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_upd.pResultID, null, DbType.Int32));

                DL.DC.DbUtil.ExecuteSP(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_upd.SP_Name, Params, _ConnStr);
                _ResultID = Convert.ToInt32(Params[DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_upd.pResultID].Value);
            }
            catch (Exception ex)
            {
                // Update failures are logged at WARNING, between the INFO used for removals and
                // the ERROR used for creation and assignment.
                Log.LoggerManager.LogError(_ConnStr, ex, Log.ErrorGroup.UsrDelegation, Log.ErrorLevel.WARNING);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                    Log.LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, _UserID == obj.UserID ? string.Empty : obj.UserID.ToString(), obj.ProfileID.ToString(), _IPAddr);
            }
        }

        /// <summary>
        /// Deletes a profile by its ID alone. The action trail therefore has no second user to
        /// record and logs only the profile ID.
        /// </summary>
        public void DeleteProfile(int profileID)
        {
            try
            {
                DL.DC.DataParameterCollection Params = new DL.DC.DataParameterCollection();
                Params.Add(new DL.DC.InputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_rmv.pProfileID, profileID, DbType.Int32));
                Params.Add(new DL.DC.OutputDataParameter(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_rmv.pResultID, null, DbType.Int32));

                DL.DC.DbUtil.ExecuteSP(DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_rmv.SP_Name, Params, _ConnStr);
                _ResultID = Convert.ToInt32(Params[DL.Lib.SP.SP_fxsp_Delg_Profile_Cfg_rmv.pResultID].Value);
            }
            catch (Exception ex)
            {
                // Logged at INFO like UnassignDelg, then rethrown to the caller.
                Log.LoggerManager.LogError(_ConnStr, ex, Log.ErrorGroup.UsrDelegation, Log.ErrorLevel.INFO);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                    Log.LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, profileID.ToString(), _IPAddr);
            }
        }
    }
}
