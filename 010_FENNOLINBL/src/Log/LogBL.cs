/*
 * Changes and clears entries in the action-trail and error logs through named database procedures.
 * The public delete methods are thin wrappers that choose a clear type, either 1 with a caller's
 * log ID or 2 with ID 0, and pass both to a private worker. Each worker stores the procedure's
 * result ID in the inherited _ResultID and writes its own action-trail entry when that ID is
 * positive. Failures are logged under the General error group and rethrown.
 */
using System;
using System.Data;
using FENNOLIN.DL.DC;
using FENNOLIN.DL.Lib.SP;
using FENNOLIN.BL.IF.Log;
using FENNOLIN.Log;

namespace FENNOLIN.BL.Log
{
    public class LogBL : BaseBL, ILogBL
    {
        public LogBL(long userID, string ipAddr, DbConnectionString connStr)
            : base(userID, ipAddr, connStr)
        {
        }

        /// <summary>
        /// Sends an extra comment of up to 255 characters for one action-trail entry; it reads no
        /// result back and writes no trail entry.
        /// </summary>
        public void UpdateAction(long logID, string extraComment)
        {
            try
            {
                DataParameterCollection input = new DataParameterCollection();
                input.Add(new InputDataParameter(SP_fxsp_ActionTrailLog_upd.pLogID, logID, DbType.Int64));
                input.Add(new InputDataParameter(SP_fxsp_ActionTrailLog_upd.pExtraComment, extraComment, DbType.String, 255));
                DbUtil.ExecuteSP(SP_fxsp_ActionTrailLog_upd.SP_Name, input, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.General, ErrorLevel.Medium);
                throw;
            }
        }

        public void DeleteAction(long logID)
        {
            // Clear type 1 is paired with the caller's specific log ID.
            DeleteAction(logID, 1);
        }

        public void DeleteAllAction()
        {
            // Clear type 2 is sent with ID 0, which the worker turns into an empty string in its
            // trail entry.
            DeleteAction(0L, 2);
        }

        public void DeleteError(long logID)
        {
            DeleteError(logID, 1);
        }

        public void DeleteAllError()
        {
            DeleteError(0L, 2);
        }

        /// <summary>
        /// Shared worker for both action deletes; e.g. DeleteAllAction arrives as (0, 2), and a
        /// positive result logs a trail entry with empty ID text.
        /// </summary>
        private void DeleteAction(long logID, int clearType)
        {
            try
            {
                DataParameterCollection input = new DataParameterCollection();
                input.Add(new InputDataParameter(SP_fxsp_ActionTrailLog_rmv.pClearType, clearType, DbType.Int32));
                input.Add(new InputDataParameter(SP_fxsp_ActionTrailLog_rmv.pLogID, logID, DbType.Int64));
                input.Add(new OutputDataParameter(SP_fxsp_ActionTrailLog_rmv.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_ActionTrailLog_rmv.SP_Name, input, _ConnStr);
                _ResultID = Convert.ToInt32(input[SP_fxsp_ActionTrailLog_rmv.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.General, ErrorLevel.High);
                throw;
            }
            finally
            {
                // An ID of 0 is written as an empty string, so an entry for a clear-all call
                // carries no ID.
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, ((logID == 0) ? string.Empty : logID.ToString()), _IPAddr);
            }
        }

        /// <summary>
        /// Same flow as DeleteAction but against the error log, where the ID is sent as pRecUID.
        /// </summary>
        private void DeleteError(long logID, int clearType)
        {
            try
            {
                DataParameterCollection input = new DataParameterCollection();
                input.Add(new InputDataParameter(SP_fxsp_ErrLog_rmv.pClearType, clearType, DbType.Int32));
                input.Add(new InputDataParameter(SP_fxsp_ErrLog_rmv.pRecUID, logID, DbType.Int64));
                input.Add(new OutputDataParameter(SP_fxsp_ErrLog_rmv.pResultID, null, DbType.Int32));

                DbUtil.ExecuteSP(SP_fxsp_ErrLog_rmv.SP_Name, input, _ConnStr);
                _ResultID = Convert.ToInt32(input[SP_fxsp_ErrLog_rmv.pResultID].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.General, ErrorLevel.High);
                throw;
            }
            finally
            {
                if (_ResultID > 0)
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, ((logID == 0) ? string.Empty : logID.ToString()), _IPAddr);
            }
        }
    }
}
