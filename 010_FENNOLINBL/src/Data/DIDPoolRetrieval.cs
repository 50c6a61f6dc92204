/*
 * Reads DID pool records, per-pool settings, assignee rows and the fax number tied to a pool and
 * an assignee, all through DbUtil and the connection string given at construction. Each method
 * builds a DataParameterCollection of typed input parameters and runs a named query from
 * Sql_DIDPool or Sql_FaxNumbers. It then returns the mapped object, a string or dynamic rows. On
 * failure it logs at Critical level under the DIDPool or FaxNumber error group and rethrows, so
 * callers still see the original exception.
 */
using FENNOLIN.BL.IF.Data;
using FENNOLIN.DL.DC;
using FENNOLIN.DL.Lib.Query;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Log;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace FENNOLIN.BL.Data
{
    public class DIDPoolRetrieval : IDIDPoolRetrieval
    {
        /// <summary>
        /// Set once in the constructor and used by every query and every error log in the class.
        /// </summary>
        private readonly DbConnectionString _ConnStr;

		public DIDPoolRetrieval(DbConnectionString connStr)
		{
			_ConnStr = connStr;
        }

        public DIDPool GetDIDPoolByID(long didPoolId)
        {
            // Only the value RetrieveObject gives back is ever returned, because any exception is
            // rethrown rather than falling through to this initial null.
            DIDPool objDIDPool = null;

            try
            {
                DataParameterCollection dataParams = new DataParameterCollection();
                // pParam carries the pool id as a 64-bit integer for the by-id query.
                dataParams.Add(new InputDataParameter(Sql_Parameter.pParam, didPoolId, DbType.Int64));

                objDIDPool = DbUtil.RetrieveObject<DIDPool>(Sql_DIDPool.Sql_Get_DIDPool_ByID, dataParams, _ConnStr);
            }
            catch (Exception excp)
            {
                LoggerManager.LogError(_ConnStr, excp, ErrorGroup.DIDPool, ErrorLevel.Critical);
                // A bare throw keeps the original stack trace after the error has been logged.
                throw;
            }

            return objDIDPool;
        }

        public string GetDIDPoolSettings(DIDPoolSettings obj)
        {
            string retVal = "";
            try
            {
                DataParameterCollection dataParams = new DataParameterCollection();
                dataParams.Add(new InputDataParameter(Sql_Parameter.pParam, obj.DIDPoolID, DbType.Int64));
                // The setting key goes in pParam1 as a string parameter declared with size 250,
                // next to the pool id in pParam.
                dataParams.Add(new InputDataParameter(Sql_Parameter.pParam1, obj.Key, DbType.String, 250));

                DIDPoolSettings v = DbUtil.RetrieveObject<DIDPoolSettings>(Sql_DIDPool.Sql_Get_DIDSettings, dataParams, _ConnStr);
                // Only the Value member of the settings row matched by pool id and key is
                // returned.
                retVal = DbUtil.RetrieveObject<DIDPoolSettings>(Sql_DIDPool.Sql_Get_DIDSettings, dataParams, _ConnStr).Value;
            }
            catch (Exception excp)
            {
                LoggerManager.LogError(_ConnStr, excp, ErrorGroup.DIDPool, ErrorLevel.Critical);
                throw;
            }

            return retVal;
        }

        public IEnumerable<dynamic> GetAssigneesByDIDPool(long didPoolId)
        {
            // Starts empty and is replaced by the query result.
            IEnumerable<dynamic> oData = Enumerable.Empty<dynamic>();

            try
            {
                DataParameterCollection dataParams = new DataParameterCollection();
                dataParams.Add(new InputDataParameter(Sql_Parameter.pParam, didPoolId, DbType.Int64));

                oData = DbUtil.Query(Sql_FaxNumbers.Sql_Get_Assignees_ByDIDPool, dataParams, CommandType.Text, _ConnStr);
            }
            catch (Exception excp)
            {
                // Logged under the FaxNumber group rather than DIDPool, matching the fax-number
                // query it runs.
                LoggerManager.LogError(_ConnStr, excp, ErrorGroup.FaxNumber, ErrorLevel.Critical);
                throw;
            }

            return oData;
        }

        public FaxNumber GetFaxNumberByDIDPoolID_AndAssignee(long didPoolId, long assignee)
        {
            FaxNumber objFaxNumber = null;

            try
            {
                DataParameterCollection dataParams = new DataParameterCollection();
                dataParams.Add(new InputDataParameter(Sql_Parameter.pParam, didPoolId, DbType.Int64));
                // The assignee id goes in pParam1, after the pool id in pParam.
                dataParams.Add(new InputDataParameter(Sql_Parameter.pParam1, assignee, DbType.Int64));

                objFaxNumber = DbUtil.RetrieveObject<FaxNumber>(Sql_FaxNumbers.Sql_GetFaxNumberByDIDPoolID_AndAssignee, dataParams, _ConnStr);
            }
            catch (Exception excp)
            {
                LoggerManager.LogError(_ConnStr, excp, ErrorGroup.FaxNumber, ErrorLevel.Critical);
                throw;
            }

            return objFaxNumber;
        }
    }
}
