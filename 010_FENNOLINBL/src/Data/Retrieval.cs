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
    /// The grid helper of the retrieval classes: one call of the grid type's procedure, paged and
    /// ordered, with the caller's filters passed as parameters under their own names. itemCount
    /// is the total row count the procedure reports (the rows returned when it reports none).
    /// Failures are logged under the caller's group and rethrown.
    /// </summary>
    public static class Retrieval
    {
        private static readonly Dictionary<GetGridType, string> GridProcedures = new Dictionary<GetGridType, string>
        {
            { GetGridType.Action, "fxsp_Grid_ActionTrail_get" },
            { GetGridType.AddrBook, "fxsp_Grid_AddrBook_get" },
            { GetGridType.AddrBookShared, "fxsp_Grid_AddressBook_get_02" },
            { GetGridType.Approval, "fxsp_Grid_Approval_get" },
            { GetGridType.MsgContact, "fxsp_Grid_MsgContact_get_02" },
            { GetGridType.SearchDomainMsg, "fxsp_Grid_Srch_DomainMsg_get" },
            { GetGridType.SearchUserMsg, "fxsp_Grid_Srch_UserMsg_get" },
            { GetGridType.SearchUserProfile, "fxsp_Grid_UserList_ByDomain_get" },
            { GetGridType.UserMsgList, "fxsp_Grid_UserMsgList_get" },
            { GetGridType.UserSearchMsgList, "fxsp_Grid_UserSearchMsgList_get" }
        };

        /// <summary>
        /// The procedure of a grid type; a type without a listed one uses fxsp_Grid_[type]_get.
        /// </summary>
        public static string GetGridProcedure(GetGridType gridType)
        {
            string name;
            return GridProcedures.TryGetValue(gridType, out name) ? name : "fxsp_Grid_" + gridType + "_get";
        }

        public static IEnumerable<object> GetGridTable(GetGridType gridType, ErrorGroup errGroup, int pageNum, int pageSize, string orderByField, string orderByType,
            NameValueCollection inputs, out int itemCount, CultureInfo ci, DbConnectionString connStr)
        {
            itemCount = 0;
            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(SP_fxsp_Grid_get.pPageNum, pageNum, DbType.Int32),
                    new InputDataParameter(SP_fxsp_Grid_get.pPageSize, pageSize, DbType.Int32),
                    new InputDataParameter(SP_fxsp_Grid_get.pOrderByField, orderByField ?? string.Empty, DbType.String, 100),
                    new InputDataParameter(SP_fxsp_Grid_get.pOrderByType, orderByType ?? string.Empty, DbType.String, 5)
                };
                foreach (string key in inputs.AllKeys)
                    dpc.Add(new InputDataParameter("@" + key, inputs[key], DbType.String, 4000));
                dpc.Add(new OutputDataParameter(SP_fxsp_Grid_get.pItemCount, null, DbType.Int32));

                List<object> rows = DbUtil.Query(GetGridProcedure(gridType), dpc, CommandType.StoredProcedure, connStr).ToList();
                object count = dpc[SP_fxsp_Grid_get.pItemCount].Value;
                itemCount = (count == null || count == DBNull.Value) ? rows.Count : Convert.ToInt32(count);
                return rows;
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(connStr, ex, errGroup, ErrorLevel.RETRIEVE);
                throw;
            }
        }
    }
}
