/*
 * Reads operation logs and error logs from the database for the business layer. Every method
 * follows the same path: it builds query parameters, hands a SQL constant and the stored
 * connection string to a data-layer helper, and returns that helper's result. Single-record
 * lookups bind a log ID as an Int64 parameter. The grid methods forward paging, sort and filter
 * values to a shared grid retrieval. Any exception is written to the error log through the same
 * connection string and then rethrown, so callers still see the failure.
 */
namespace FENNOLIN.BL.Data
{
    using FENNOLIN.DL.DC;
    using FENNOLIN.DL.Lib.Query;
    using FENNOLIN.Entity.Log;
    using FENNOLIN.Log;
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Data;
    using System.Globalization;
    using System.Linq;

    public class LogRetrieval : FENNOLIN.BL.IF.Data.ILogRetrieval
    {
        /// <summary>
        /// Set once in the constructor and used both for every query and for error logging.
        /// </summary>
        readonly DbConnectionString _ConnStr;

        public LogRetrieval(DbConnectionString connStr)
        {
            this._ConnStr = connStr;
        }

        #region IActionLog の実装

        /// <summary>
        /// 操作ログ単一情報取得
        /// </summary>
        public ActionLog GetActionByID(long logID)
        {
            // ret starts as null and is replaced by whatever RetrieveObject returns; nothing here
            // checks or alters it.
            ActionLog ret = null;
            try
            {
                var dpc = new DataParameterCollection();
                // The log ID is bound as a 64-bit integer under the shared parameter name that
                // each single-record query in this class uses.
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, logID, DbType.Int64));
                ret = DbUtil.RetrieveObject<ActionLog>(Sql_Log.Sql_Get_ActionTrail_ByID, dpc, _ConnStr);
            }
            catch (System.Exception ae)
            {
                // The failure is logged with the same connection as the query that failed; a bare
                // throw keeps the original exception and stack trace for the caller.
                LoggerManager.LogError(_ConnStr, ae);
                throw;
            }
            return ret;
        }

        /// <summary>
        /// 次ログ情報取得
        /// </summary>
        public ActionLog GetNextAction(long logID)
        {
            ActionLog ret = null;
            try
            {
                var dpc = new DataParameterCollection();
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, logID, DbType.Int64));
                // Only the SQL constant differs from GetActionByID; the neighbouring record is
                // looked up relative to the given logID.
                ret = DbUtil.RetrieveObject<ActionLog>(Sql_Log.Sql_Get_NextActionTrail, dpc, _ConnStr);
            }
            catch (System.Exception ae)
            {
                LoggerManager.LogError(_ConnStr, ae);
                throw;
            }
            return ret;
        }

        /// <summary>
        /// 前ログ情報取得
        /// </summary>
        public ActionLog GetPrevAction(long logID)
        {
            ActionLog ret = null;
            try
            {
                var dpc = new DataParameterCollection();
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, logID, DbType.Int64));
                // Mirrors GetNextAction with the previous-trail query.
                ret = DbUtil.RetrieveObject<ActionLog>(Sql_Log.Sql_Get_PrevActionTrail, dpc, _ConnStr);
            }
            catch (System.Exception ae)
            {
                LoggerManager.LogError(_ConnStr, ae);
                throw;
            }
            return ret;
        }
        /// <summary>
        /// 操作ログ一覧
        /// </summary>
        public IEnumerable<object> GetActionGrid(int pageNum, int pageSize, string orderByField, string orderByType, string startDate, string endDate, string actionGrp, string actionTitle, string searchPriUser, string searchSecUser, int isError, out int count, CultureInfo ci, long domainID)
        {
            IEnumerable<object> ret = Enumerable.Empty<object>();
            // count starts at zero and is then overwritten through GetGridTable's out parameter.
            count = 0;
            try
            {
                // Filters reach the grid query by key name. Every value is a string, so the
                // integer arguments are converted here: isError 1 becomes "1" and domainID 42
                // becomes "42".
                var keyVal = new NameValueCollection();
                keyVal.Add("xStartDate", startDate);
                keyVal.Add("xEndDate", endDate);
                keyVal.Add("xActionGrp", actionGrp);
                keyVal.Add("xActionTitle", actionTitle);
                keyVal.Add("xSrchPriUser", searchPriUser);
                keyVal.Add("xSrchSecUser", searchSecUser);
                keyVal.Add("xIsError", isError.ToString());
                keyVal.Add("xDomainID", domainID.ToString());
                // Page number and size, sort field and direction, filters and culture are
                // forwarded unchanged; GetGridType.Action selects the action grid query.
                ret = Retrieval.GetGridTable(GetGridType.Action, ErrorGroup.MDM_RECEPTION, pageNum, pageSize, orderByField, orderByType, keyVal, out count, ci, _ConnStr);
            }
            catch (System.Exception ae)
            {
                LoggerManager.LogError(_ConnStr, ae);
                throw;
            }
            return ret;

        }
        #endregion

        #region IErrorLog の実装

        /// <summary>
        /// エラーログ単一情報取得
        /// </summary>
        public ErrorLog GetErrorByID(long logID)
        {
            ErrorLog ret = null;
            try
            {
                DataParameterCollection dpc = new DataParameterCollection();
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, logID, DbType.Int64));
                // Same binding as the action lookups, but the row is mapped to ErrorLog.
                ret = DbUtil.RetrieveObject<ErrorLog>(Sql_Log.Sql_Get_ErrorLog_ByID, dpc, _ConnStr);
            }
            catch (System.Exception ae)
            {
                LoggerManager.LogError(_ConnStr, ae);
                throw;
            }
            return ret;
        }

        /// <summary>
        /// エラー次ログ情報取得
        /// </summary>
        public ErrorLog GetNextError(long logID)
        {
            ErrorLog ret = null;
            try
            {
                var dpc = new DataParameterCollection();
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, logID, DbType.Int64));
                // Only the SQL constant differs from GetErrorByID; the next error record is found
                // relative to logID.
                ret = DbUtil.RetrieveObject<ErrorLog>(Sql_Log.Sql_Get_NextErrorLog, dpc, _ConnStr);
            }
            catch (System.Exception ae)
            {
                LoggerManager.LogError(_ConnStr, ae);
                throw;
            }
            return ret;
        }

        /// <summary>
        /// エラー前ログ情報取得
        /// </summary>
        public ErrorLog GetPrevError(long logID)
        {
            ErrorLog ret = null;
            try
            {
                var dpc = new DataParameterCollection();
                dpc.Add(new InputDataParameter(Sql_Parameter.pParam, logID, DbType.Int64));
                // Mirrors GetNextError with the previous-error query.
                ret = DbUtil.RetrieveObject<ErrorLog>(Sql_Log.Sql_Get_PrevErrorLog, dpc, _ConnStr);
            }
            catch (System.Exception ae)
            {
                LoggerManager.LogError(_ConnStr, ae);
                throw;
            }
            return ret;
        }
        /// <summary>
        /// エラーログ一覧
        /// </summary>
        public IEnumerable<object> GetErrorGrid(int pageNum, int pageSize, string orderByField, string orderByType, out int count)
        {
            IEnumerable<object> ret = Enumerable.Empty<object>();
            count = 0;
            try
            {
                // The error grid passes an empty filter collection and a null culture, so only
                // paging and sorting shape the result; count is filled from the same out parameter
                // as in GetActionGrid.
                ret = Retrieval.GetGridTable(GetGridType.ErrLog, ErrorGroup.MDM_RECEPTION, pageNum, pageSize, orderByField, orderByType, new NameValueCollection(), out count, null, _ConnStr);
            }
            catch (System.Exception ae)
            {
                LoggerManager.LogError(_ConnStr, ae);
                throw;
            }
            return ret;

        }

        #endregion


    }
}
