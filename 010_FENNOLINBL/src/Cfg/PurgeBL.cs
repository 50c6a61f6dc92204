/*
 * Manages purge profiles and runs purge jobs by calling stored procedures through DbUtil. The
 * connection string, caller user ID, client IP and shared _ResultID are inherited from BaseBL.
 * Every method follows one shape: it builds a DataParameterCollection, runs the procedure and
 * reads the pResultID output into _ResultID. On an exception it logs the error and, except in
 * ExePurge, rethrows it; in finally it writes an action-trail entry when _ResultID is positive.
 * PopulatePurgeRecord and ExePurge are linked through BatchNo: the first stores the batch number
 * the procedure returns and the second sends it back, so on one instance PopulatePurgeRecord must
 * run before ExePurge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FENNOLIN.BL.IF.Cfg;
using FENNOLIN.DL.DC;
using FENNOLIN.Entity.Cfg;
using FENNOLIN;
using FENNOLIN.Log;
using FENNOLIN.DL.Lib.SP;

namespace FENNOLIN.BL.Cfg
{
    /// <summary>
    /// _ResultID lives on the instance, so each call overwrites whatever the previous call on this
    /// object left there.
    /// </summary>
    public class PurgeBL: BaseBL,IPurgeBL
    {
        /// <summary>
        /// Batch number handed from PopulatePurgeRecord to ExePurge; it is null until
        /// PopulatePurgeRecord has run and empty when that call returned no rows.
        /// </summary>
        private string BatchNo { get; set; }

        /// <summary>
        /// Passes the acting user, client IP and connection string to BaseBL, where the action
        /// trail and every procedure call read them.
        /// </summary>
        public PurgeBL(long userID,string ipAddr, DbConnectionString connStr)
            :base(userID,ipAddr,connStr)
        {
        }

        //Create Purge Profile
        public void CreateProfile(PurgeProfile obj)
        {
            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // DomainID is sent as Int64 and ties the new profile to a domain; UpdateProfile
                // omits it and identifies the row by PurgeID instead.
                parameters.Add(new InputDataParameter(SP_fxsp_Purge_Profile.pDomainID, obj.DomainID, System.Data.DbType.Int64));
                // PurgeType and PurgeTime are sent as strings declared with length 10.
                parameters.Add(new InputDataParameter(SP_fxsp_Purge_Profile.pPurgeType, obj.PurgeType, System.Data.DbType.String, 10));
                parameters.Add(new InputDataParameter(SP_fxsp_Purge_Profile.pPurgeTime, obj.PurgeTime, System.Data.DbType.String, 10));
                parameters.Add(new InputDataParameter(SP_fxsp_Purge_Profile.pPurgeDay, obj.PurgeDay, System.Data.DbType.Int32));
                parameters.Add(new InputDataParameter(SP_fxsp_Purge_Profile.pIsActive, obj.IsActive, System.Data.DbType.Boolean));
                parameters.Add(new InputDataParameter(SP_fxsp_Purge_Profile.pPurgeDownloadOption, obj.PurgeDownloadOption, System.Data.DbType.Int32));
                // pResultID starts null and is filled by the procedure; its value becomes
                // _ResultID and decides whether an action trail is written.
                parameters.Add(new OutputDataParameter(SP_fxsp_Purge_Profile.pResultID, null, System.Data.DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Purge_Profile.SP_Create, parameters, _ConnStr);

                // Convert.ToInt32 unboxes the output value; a positive number is what the finally
                // block treats as success.
                this._ResultID = Convert.ToInt32(parameters[SP_fxsp_Purge_Profile.pResultID].Value);
            }
            catch (System.Exception ex)
            {
                // Create failures are logged at MAJOR level under the PURGE group, then rethrown
                // unchanged so the caller sees the original exception.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.PURGE, ErrorLevel.MAJOR);
                throw;
            }
            finally
            {
                // Runs whether or not the call threw and writes the trail only for a positive
                // result id; here the reference value recorded is the domain id as text.
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, this._UserID, string.Empty, obj.DomainID.ToString(), this._IPAddr);
                }
            }
        }

        //Update Purge Profile
        public void UpdateProfile(PurgeProfile obj)
        {
            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // Identifies the profile by PurgeID; no DomainID is sent, so the domain is not
                // part of this call.
                parameters.Add(new InputDataParameter(SP_fxsp_Purge_Profile.pPurgeID, obj.PurgeID, System.Data.DbType.Int32));
                parameters.Add(new InputDataParameter(SP_fxsp_Purge_Profile.pPurgeType, obj.PurgeType, System.Data.DbType.String, 10));
                parameters.Add(new InputDataParameter(SP_fxsp_Purge_Profile.pPurgeTime, obj.PurgeTime, System.Data.DbType.String, 10));
                parameters.Add(new InputDataParameter(SP_fxsp_Purge_Profile.pPurgeDay, obj.PurgeDay, System.Data.DbType.Int32));
                parameters.Add(new InputDataParameter(SP_fxsp_Purge_Profile.pIsActive, obj.IsActive, System.Data.DbType.Boolean));
                parameters.Add(new InputDataParameter(SP_fxsp_Purge_Profile.pPurgeDownloadOption, obj.PurgeDownloadOption, System.Data.DbType.Int32));
                parameters.Add(new OutputDataParameter(SP_fxsp_Purge_Profile.pResultID, null, System.Data.DbType.Int32));

                // Uses SP_Update rather than SP_Create; errors here are logged as CRITICAL rather
                // than MAJOR.
                DbUtil.ExecuteSP(SP_fxsp_Purge_Profile.SP_Update, parameters, _ConnStr);

                this._ResultID = Convert.ToInt32(parameters[SP_fxsp_Purge_Profile.pResultID].Value);
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.PURGE, ErrorLevel.CRITICAL);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    // The trail records PurgeID as its reference value, unlike CreateProfile,
                    // which records DomainID.
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, this._UserID, string.Empty, obj.PurgeID.ToString(), this._IPAddr);
                }
            }
        }

        /// <summary>
        /// Sends the same values as UpdateProfile plus DomainID, and calls SP_Update_InclChild
        /// instead of SP_Update.
        /// </summary>
        public void UpdateProfileInclChild(PurgeProfile obj)
        {
            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                parameters.Add(new InputDataParameter(SP_fxsp_Purge_Profile.pPurgeID, obj.PurgeID, System.Data.DbType.Int32));
                parameters.Add(new InputDataParameter(SP_fxsp_Purge_Profile.pDomainID, obj.DomainID, System.Data.DbType.Int64));
                parameters.Add(new InputDataParameter(SP_fxsp_Purge_Profile.pPurgeType, obj.PurgeType, System.Data.DbType.String, 10));
                parameters.Add(new InputDataParameter(SP_fxsp_Purge_Profile.pPurgeTime, obj.PurgeTime, System.Data.DbType.String, 10));
                parameters.Add(new InputDataParameter(SP_fxsp_Purge_Profile.pPurgeDay, obj.PurgeDay, System.Data.DbType.Int32));
                parameters.Add(new InputDataParameter(SP_fxsp_Purge_Profile.pIsActive, obj.IsActive, System.Data.DbType.Boolean));
                parameters.Add(new InputDataParameter(SP_fxsp_Purge_Profile.pPurgeDownloadOption, obj.PurgeDownloadOption, System.Data.DbType.Int32));
                parameters.Add(new OutputDataParameter(SP_fxsp_Purge_Profile.pResultID, null, System.Data.DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Purge_Profile.SP_Update_InclChild, parameters, _ConnStr);

                this._ResultID = Convert.ToInt32(parameters[SP_fxsp_Purge_Profile.pResultID].Value);
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.PURGE, ErrorLevel.CRITICAL);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, this._UserID, string.Empty, obj.PurgeID.ToString(), this._IPAddr);
                }
            }
        }

        /// <summary>
        /// FDG30 - Execute purge
        /// </summary>
        /// <param name="isDebug">Flag to display result in stored procedure</param>
        public void ExePurge(string sigCode, bool isDebug)
        {
            // Unlike the other methods this one does not rethrow: a failure is logged at INFO and
            // the method returns normally.
            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                parameters.Add(new InputDataParameter(SP_fxsp_Purge_exe.pSigCode, sigCode, System.Data.DbType.String, 50));
                parameters.Add(new InputDataParameter(SP_fxsp_Purge_exe.pIsDebug, isDebug, System.Data.DbType.Boolean));
                // BatchNo goes in as an input here, carrying the value PopulatePurgeRecord stored;
                // if that method never ran on this instance the value is null.
                parameters.Add(new InputDataParameter(SP_fxsp_Purge_exe.pResultBatchNo, BatchNo, System.Data.DbType.String, 20));
                parameters.Add(new OutputDataParameter(SP_fxsp_Purge_exe.pResultID, null, System.Data.DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Purge_exe.SP_Name, parameters, _ConnStr);

                _ResultID = Convert.ToInt32(parameters[SP_fxsp_Purge_exe.pResultID].Value);
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.PURGE, ErrorLevel.INFO);
            }
            finally
            {
                if (_ResultID > 0)
                {
                    // No reference value is recorded, only the result id, user and IP.
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, this._UserID, string.Empty, string.Empty, this._IPAddr);
                }
            }
        }

        /// <summary>
        /// Queries the records selected for purging under sigCode and captures the batch number the
        /// procedure assigns, for a later ExePurge call on this instance.
        /// </summary>
        public IEnumerable<object> PopulatePurgeRecord(string sigCode, bool isDebug)
        {
            IEnumerable<object> result = Enumerable.Empty<object>();

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                parameters.Add(new InputDataParameter(SP_fxsp_Purge_exe.pSigCode, sigCode, System.Data.DbType.String, 50));
                parameters.Add(new InputDataParameter(SP_fxsp_Purge_exe.pIsDebug, isDebug, System.Data.DbType.Boolean));
                parameters.Add(new OutputDataParameter(SP_fxsp_Purge_exe.pResultID, null, System.Data.DbType.Int32));
                // Here the batch number is an output of length 20 seeded with an empty string, the
                // reverse of ExePurge, where it is an input.
                parameters.Add(new OutputDataParameter(SP_fxsp_Purge_exe.pResultBatchNo, "", System.Data.DbType.String, 20));

                result = DbUtil.Query(SP_fxsp_Purge_exe.SP_PopulatePurgeRecord_Name, parameters, _ConnStr);
                
                // BatchNo is taken from the output only when rows came back. For example, three
                // returned rows set BatchNo to the procedure's output text, while zero rows set it
                // to string.Empty, so a following ExePurge sends an empty batch number.
                if (result.Any())
                {
                    BatchNo = parameters[SP_fxsp_Purge_exe.pResultBatchNo].Value.ToString();
                }
                else
                {
                    BatchNo = string.Empty;
                }

                _ResultID = Convert.ToInt32(parameters[SP_fxsp_Purge_exe.pResultID].Value);
                
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.PURGE, ErrorLevel.INFO);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, this._UserID, string.Empty, string.Empty, this._IPAddr);
                }
            }

            return result;
        }

        /// <summary>
        /// Purges one message for the given user and returns the rows the procedure selects;
        /// delPermanent and isDebug are passed straight through.
        /// </summary>
        public IEnumerable<object> ExePurgeByMsg(long userID, long userMsgID, long msgID,
                                                 bool delPermanent, bool isDebug)
        {
            IEnumerable<object> result = Enumerable.Empty<object>();

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // The userID argument goes to the procedure, while the action trail below uses
                // this._UserID from the constructor, so the two can differ.
                parameters.Add(new InputDataParameter(SP_fxsp_Purge_exe_byMsg.pUserID, userID, System.Data.DbType.Int64));
                parameters.Add(new InputDataParameter(SP_fxsp_Purge_exe_byMsg.pUserMsgID, userMsgID, System.Data.DbType.Int64));
                parameters.Add(new InputDataParameter(SP_fxsp_Purge_exe_byMsg.pMessageID, msgID, System.Data.DbType.Int64));
                // The signature code is a fixed literal here rather than a caller argument as in
                // ExePurge.
                parameters.Add(new InputDataParameter(SP_fxsp_Purge_exe_byMsg.pSigCode, "<PURGE_SIGNATURE_CODE>", System.Data.DbType.String, 50));
                parameters.Add(new InputDataParameter(SP_fxsp_Purge_exe_byMsg.pForDelPermanent, delPermanent, System.Data.DbType.Boolean));
                parameters.Add(new InputDataParameter(SP_fxsp_Purge_exe_byMsg.pIsDebug, isDebug, System.Data.DbType.Boolean));
                parameters.Add(new OutputDataParameter(SP_fxsp_Purge_exe_byMsg.pResultID, null, System.Data.DbType.Int32));

                result = DbUtil.Query(SP_fxsp_Purge_exe_byMsg.SP_Name, parameters, _ConnStr);
                
                _ResultID = Convert.ToInt32(parameters[SP_fxsp_Purge_exe_byMsg.pResultID].Value);
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.PURGE, ErrorLevel.INFO);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    // userMsgID is recorded as the trail's reference value.
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, this._UserID, string.Empty, userMsgID.ToString(), this._IPAddr);
                }
            }

            return result;
        }

        //Purge ActionTrails records
        public int PurgeActionTrail()
        {
            // The method takes no inputs, so which rows are removed is decided entirely by
            // SP_fxsp_Purge_ActionTrails; the returned int is that procedure's pContinue output.
            int result = 0;

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                parameters.Add(new OutputDataParameter(SP_fxsp_Purge_ActionTrails.pResultID, null, System.Data.DbType.Int32));
                // A second output, pContinue, is converted and returned to the caller alongside
                // the result id.
                parameters.Add(new OutputDataParameter(SP_fxsp_Purge_ActionTrails.pContinue, null, System.Data.DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Purge_ActionTrails.SP_Name, parameters, _ConnStr);

                _ResultID = Convert.ToInt32(parameters[SP_fxsp_Purge_ActionTrails.pResultID].Value);
                result = Convert.ToInt32(parameters[SP_fxsp_Purge_ActionTrails.pContinue].Value);
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.PURGE, ErrorLevel.INFO);
                throw;
            }
            finally
            {
                // This method writes a new action-trail entry after purging action trails, when
                // the result id is positive.
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, this._UserID, string.Empty, string.Empty, this._IPAddr);
                }
            }

            return result;
        }

        //Purge Error Log records
        public int PurgeErrLogs()
        {
            // Same shape as PurgeActionTrail but runs SP_fxsp_Purge_ErrorLogs and returns its
            // pContinue output.
            int result = 0;

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                parameters.Add(new OutputDataParameter(SP_fxsp_Purge_ErrorLogs.pResultID, null, System.Data.DbType.Int32));
                parameters.Add(new OutputDataParameter(SP_fxsp_Purge_ErrorLogs.pContinue, null, System.Data.DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_Purge_ErrorLogs.SP_Name, parameters, _ConnStr);

                _ResultID = Convert.ToInt32(parameters[SP_fxsp_Purge_ErrorLogs.pResultID].Value);
                result = Convert.ToInt32(parameters[SP_fxsp_Purge_ErrorLogs.pContinue].Value);
            }
            catch (System.Exception ex)
            {
                // Failures are logged at INFO under PURGE and rethrown.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.PURGE, ErrorLevel.INFO);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                {
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, this._UserID, string.Empty, string.Empty, this._IPAddr);
                }
            }

            return result;
        }
    }
}
