using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.Linq;
using FENNOLIN.DL.DC;
using FENNOLIN.DL.Lib.SP;
using FENNOLIN.Log;

namespace FENNOLIN.BL.Data
{
    /// <summary>
    /// The grid helper of the retrieval classes: one call of the grid procedure for a grid type,
    /// paged and ordered, with the caller's filters passed as string parameters under their own
    /// names. itemCount is the total row count the procedure reports (the rows returned when it
    /// reports none). Failures are logged under the caller's group and rethrown.
    /// </summary>
    public static class Retrieval
    {
        public static IEnumerable<object> GetGridTable(GetGridType gridType, ErrorGroup errGroup, int pageNum, int pageSize, string orderByField, string orderByType,
            NameValueCollection inputs, out int itemCount, CultureInfo ci, DbConnectionString connStr)
        {
            itemCount = 0;
            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(SP_fxsp_Grid_get.pGridType, gridType.ToString(), DbType.String, 50),
                    new InputDataParameter(SP_fxsp_Grid_get.pPageNum, pageNum, DbType.Int32),
                    new InputDataParameter(SP_fxsp_Grid_get.pPageSize, pageSize, DbType.Int32),
                    new InputDataParameter(SP_fxsp_Grid_get.pOrderByField, orderByField ?? string.Empty, DbType.String, 50),
                    new InputDataParameter(SP_fxsp_Grid_get.pOrderByType, orderByType ?? string.Empty, DbType.String, 4),
                    new InputDataParameter(SP_fxsp_Grid_get.pCulture, ci == null ? string.Empty : ci.Name, DbType.String, 10)
                };
                foreach (string key in inputs.AllKeys)
                    dpc.Add(new InputDataParameter("@" + key, inputs[key], DbType.String, 4000));
                dpc.Add(new OutputDataParameter(SP_fxsp_Grid_get.pItemCount, null, DbType.Int32));

                List<object> rows = DbUtil.Query(SP_fxsp_Grid_get.SP_Name, dpc, CommandType.StoredProcedure, connStr).ToList();
                object count = dpc[SP_fxsp_Grid_get.pItemCount].Value;
                itemCount = (count == null || count == DBNull.Value) ? rows.Count : Convert.ToInt32(count);
                return rows;
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(connStr, ex, errGroup);
                throw;
            }
        }
    }
}
