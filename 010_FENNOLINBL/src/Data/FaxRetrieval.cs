/*
 * Reads fax-routing configuration and runtime routing state from the database: inbound and
 * outbound routing rules, outbound route attempts, fax agents, channels and channel groups,
 * load-balancing picks, license data, custom dialing rules and agent groups. Every public method
 * follows the same path. It builds a DataParameterCollection, passes a SQL text constant,
 * stored-procedure name or database-function name to DbUtil together with the stored connection
 * string, and returns a typed object, a typed list, a dictionary or untyped rows. The only shared
 * state is the readonly connection string set by the constructor, which is used for every query
 * and every error log. No method depends on another having run first. Every failure is logged at
 * Critical level under an ErrorGroup that matches the region, then rethrown unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;

using Dapper;
using FENNOLIN.BL.IF.Data;
using FENNOLIN.DL.DC;
using FENNOLIN.DL.Lib.Query;
using DL_SP = FENNOLIN.DL.Lib.SP;
using DL_Fn = FENNOLIN.DL.Lib.Function;
using FENNOLIN.Entity.Fax;
using FENNOLIN.Entity.Sdk;
using FENNOLIN.Log;

namespace FENNOLIN.BL.Data
{
    /// <summary>
    /// Holds nothing but the connection string, which never changes after construction, so calls on
    /// one instance can be made in any order. Overloads with the same name, such as
    /// GetInboundRouteList and GetDialingRule, run different SQL constants, not one query with
    /// optional filters.
    /// </summary>
    public class FaxRetrieval : IFaxRetrieval
    {
        // connection string
        private readonly DbConnectionString _ConnStr;

        /// <summary>
        /// The value is stored as given, without validation, and is passed unchanged both to DbUtil
        /// and to LoggerManager.LogError.
        /// </summary>
        public FaxRetrieval(DbConnectionString connStr)
        {
            _ConnStr = connStr;
        }

        #region RouteRule

        /// <summary>
        /// Get Inbound Routing Rule By RouteID
        /// </summary>
        /// <param name="routeID"> Route ID </param>
        /// <returns>IB Route Object</returns>
        public IBRoute GetInboundRouteByID(int routeID)
        {
            // The null start value is only a placeholder. On failure the catch rethrows, so the
            // method returns exactly what RetrieveObject produced for this route ID.
            IBRoute result = null;

            // Every method in this class wraps its work the same way. Any exception, including one
            // from building parameters, is logged with the stored connection string and then
            // rethrown, so callers never get a default value in place of an error.
            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // Parameter Route ID
                parameters.Add(new InputDataParameter(Sql_Parameter.pParam, routeID, DbType.Int32));

                // The route ID travels as an Int32 parameter named by Sql_Parameter.pParam. Most
                // single-value lookups in this class reuse that one name, so each SQL constant
                // they run must refer to it.
                result = DbUtil.RetrieveObject<IBRoute>(Sql_Route_Rule.Sql_Get_IBRoute_ByID, parameters, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Routing, ErrorLevel.Critical);
                // A bare throw rethrows the same exception object with its original stack trace.
                // Replacing it with "throw ex" would reset the trace to this line.
                throw;
            }

            return result;
        }

        /// <summary>        
        /// Get Inbound Routing Rule Table
        /// </summary>
        /// <returns>Inbound Routing Rule Table</returns>
        public IEnumerable<object> GetInboundRouteList()
        {
            // The empty default is overwritten by the Query result on success and is never
            // returned on failure, because the catch rethrows.
            IEnumerable<object> result = Enumerable.Empty<object>();

            try
            {
                // An empty parameter collection is passed because the whole table is read.
                // GetIBRouteRuleList maps this same Sql_Get_AllIBRouteList constant into IBRoute
                // objects, so editing the SQL changes both methods' results.
                result = DbUtil.Query(Sql_Route_Rule.Sql_Get_AllIBRouteList, new DataParameterCollection(), CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Routing, ErrorLevel.Critical);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Get Inbound Routing Rule List Table Page
        /// </summary>
        public Tuple<int, IEnumerable<IBRoute>> GetInboundRouteListPage(string query, string filter)
        {
            // Starts null, but is replaced with an empty list further down if the query yields
            // nothing, so the returned tuple never carries a null list.
            IEnumerable<IBRoute> result = null;

            // Left unassigned on purpose. The compiler accepts the final return because the catch
            // always rethrows, so the return runs only after both the count and the page have been
            // set.
            int count;

            // Two separate round trips. The first counts every rule that passes the caller's
            // filter text, which is spliced verbatim after the two CROSS APPLY clauses. It must
            // therefore be empty or start with a clause that is valid there, such as WHERE, and it
            // may refer to xRouteByStringExpr and xDestExprValue, which those functions add per
            // row. Int32.Parse throws if the "Total" entry is missing or not numeric. The second
            // runs the caller's complete query with no parameters, so the count only matches the
            // page if the query applies the same filter.
            try
            {
                // Get Inbound Routing Rule Count
                count = Int32.Parse(DbUtil.RetrieveInColl($@"SELECT COUNT(*) AS Total FROM [dbo].[fxtb_Route_IB_Rules] a
								CROSS APPLY 
									(SELECT dbo.fxfn_RouteByString_Expr_get(a.xRouteByString) AS xRouteByStringExpr) AS RouteByStringExpr
								CROSS APPLY 
									(SELECT dbo.fxfn_Route_DestExpr_Value_get(a.xDestTypeID, a.xDestExpr) AS xDestExprValue) AS DestExprValue
								{filter}", new DataParameterCollection(), _ConnStr)["Total"]);

                // Get Inbound Routing Rule List Table
                result = DbUtil.Queryable<IBRoute>(query, new DataParameterCollection(), CommandType.Text, _ConnStr);

                // A null from Queryable becomes an empty list. For example, when the filter
                // matches 42 rules and the page query returns rows 21 to 40, the tuple is (42, 20
                // routes). A page past the end gives (42, empty list).
                if (result == null)
                {
                    result = new List<IBRoute>();
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Routing, ErrorLevel.Critical);
                throw;
            }

            // Item1 is the total across all pages and Item2 is only the current page, which is
            // what a paged grid needs to show both the rows and the page count.
            return new Tuple<int, IEnumerable<IBRoute>>(count, result);
        }

        /// <summary>        
        /// Get Inbound Routing Rule Table
        /// </summary>
        /// <param name="filter"> Filter Criteria </param>
        /// <returns>Inbound Routing Rule Table</returns>
        public IEnumerable<object> FilterInboundRouteList(string filter)
        {
            // As in the other list methods, this default is replaced on success and never returned
            // on failure.
            IEnumerable<object> result = Enumerable.Empty<object>();

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // Parameter Filter
                parameters.Add(new InputDataParameter(Sql_Parameter.pParam, filter, DbType.String, 256));

                // The filter is bound as a String parameter declared with length 256 rather than
                // spliced into the SQL, unlike GetInboundRouteListPage. FilterIBRouteRuleList runs
                // the same Sql_Filter_IBRouteList constant and maps it to IBRoute objects.
                result = DbUtil.Query(Sql_Route_Rule.Sql_Filter_IBRouteList, parameters, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Routing, ErrorLevel.Critical);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Get IB Route by Sync Obj ID
        /// </summary>
        /// <param name="syncObjID"> Sync Obj ID </param>
        /// <returns>IB Route Object</returns>
        public IBRoute GetInboundRouteBySyncObj(string syncObjID)
        {
            IBRoute result = null;

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // Parameter Sync Obj ID
                parameters.Add(new InputDataParameter(Sql_Parameter.pParam, syncObjID, DbType.String, 256));

                // The sync object ID is bound as a String of declared length 256 under the shared
                // pParam name. The result is whatever RetrieveObject maps from
                // Sql_Get_IBRoute_BySyncObj.
                result = DbUtil.RetrieveObject<IBRoute>(Sql_Route_Rule.Sql_Get_IBRoute_BySyncObj, parameters, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Routing, ErrorLevel.Critical);
                throw;
            }

            return result;
        }

        /// <summary>        
        /// Get Inbound Routing Rule Table
        /// </summary>
        /// <returns>Inbound Routing Rule Table</returns>
        public IEnumerable<object> GetInboundRouteList(bool allowLoopback)
        {
            IEnumerable<object> result = Enumerable.Empty<object>();

            try
            {
                // The flag maps to a record type: true gives 1 and false gives 2. For example,
                // allowLoopback false sends 2 and selects Sql_Get_IBRouteList_2. The parameter is
                // added in both cases.
                int recordType = 2;

                if (allowLoopback)
                {
                    recordType = 1;
                }

                DataParameterCollection parameters = new DataParameterCollection();

                // Parameter Record Type
                parameters.Add(new InputDataParameter(Sql_Parameter.pParam, recordType, DbType.Int32));

                // The SQL constant and recordType are chosen from the same flag, so they always
                // agree. GetInboundRouteObjList makes the same choice between the _DP variants of
                // these queries.
                result = DbUtil.Query(allowLoopback ? Sql_Route_Rule.Sql_Get_IBRouteList : Sql_Route_Rule.Sql_Get_IBRouteList_2, parameters, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Routing, ErrorLevel.Critical);
                throw;
            }

            return result;
        }

        /// <summary>        
        /// Get Inbound Routing Rule Object List
        /// </summary>
        /// <returns> Inbound Routing Rule Object List </returns>
        public List<IBRoute> GetInboundRouteObjList(bool allowLoopback)
        {
            // Replaced by the query result on success. The empty list is never returned after a
            // failure, because the catch rethrows.
            List<IBRoute> pRule = new List<IBRoute>();

            try
            {
                // The same 1-or-2 mapping as GetInboundRouteList(bool), so the untyped table and
                // the typed list select rules by the same record-type rule.
                int recordType = 2;

                if (allowLoopback)
                {
                    recordType = 1;
                }

                // The loop-back query compares its flag with @xParam; the other takes no parameter.
                DataParameterCollection parameters = new DataParameterCollection { new InputDataParameter(Sql_Parameter.pParam, recordType, DbType.Int32) };
                // ToList copies the mapped rows into a new list, so the caller gets a materialised
                // list rather than a lazy sequence. If Queryable returned null, ToList would throw
                // ArgumentNullException, which is then logged and rethrown.
                pRule = DbUtil.Queryable<IBRoute>(allowLoopback ? Sql_Route_Rule.Sql_Get_IBRouteList_DP : Sql_Route_Rule.Sql_Get_IBRouteList_2_DP, parameters, CommandType.Text, _ConnStr).ToList();
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Routing, ErrorLevel.Critical);
                throw;
            }

            return pRule;
        }

        /// <summary>        
        /// Get Inbound Routing Rule List
        /// </summary>
        /// <returns>IBRoute List</returns>
        public List<IBRoute> GetIBRouteRuleList()
        {
            List<IBRoute> lstRule = new List<IBRoute>();

            try
            {
                // This is the typed counterpart of GetInboundRouteList(). It runs the same SQL
                // constant but maps the rows into IBRoute objects through RetrieveObjectList.
                lstRule = DbUtil.RetrieveObjectList<IBRoute>(Sql_Route_Rule.Sql_Get_AllIBRouteList, new DataParameterCollection(), _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Routing, ErrorLevel.Critical);
                throw;
            }

            return lstRule;
        }

        /// <summary>        
        /// Get Inbound Routing Rule List By Filter
        /// </summary>
        /// <param name="filter">Filter Value</param>
        /// <returns>IBRoute List</returns>
        public List<IBRoute> FilterIBRouteRuleList(string filter)
        {
            List<IBRoute> lstRule = new List<IBRoute>();

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // Parameter Filter
                parameters.Add(new InputDataParameter(Sql_Parameter.pParam, filter, DbType.String, 256));

                // This is the typed counterpart of FilterInboundRouteList. It binds the same
                // 256-length filter parameter and runs the same Sql_Filter_IBRouteList text.
                lstRule = DbUtil.RetrieveObjectList<IBRoute>(Sql_Route_Rule.Sql_Filter_IBRouteList, parameters, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Routing, ErrorLevel.Critical);
                throw;
            }

            return lstRule;
        }

        /// <summary>
        /// Get Inbound Route Type Dictionary
        /// </summary>
        public IDictionary GetIBRouteTypeList()
        {
            // A ListDictionary searches its keys linearly, which fits the small lookup table that
            // route types form. Keys are compared with their Equals method.
            IDictionary rTypeList = new ListDictionary();

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // Get Inbound Route Type List
                using (DataConnector accessor = DbUtil.ExecuteReader(Sql_Data_Retrieval.Sql_Get_IBRouteType_List, parameters, _ConnStr))
                {
                    // The using block disposes the DataConnector even when Add throws partway
                    // through, so the reader is closed before the exception reaches the catch.
                    while (accessor.DataReader.Read())
                    {
                        // The columns are swapped on purpose: column 1 becomes the key and column
                        // 0 the value. A repeated key makes ListDictionary.Add throw
                        // ArgumentException. The partly filled dictionary is then discarded, and
                        // the error is logged and rethrown.
                        rTypeList.Add(accessor.DataReader.GetValue(1), accessor.DataReader.GetValue(0)); // Dictionary (Key, Value)                       
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Routing, ErrorLevel.Critical);
                throw;
            }

            return rTypeList;
        }

        /// <summary>        
        /// Get Inbound Routing Rule Table By Domain
        /// </summary>
        /// <param name="domainID">Domain ID</param>
        /// <returns>Inbound Routing Rule Table</returns>
        public IEnumerable<object> GetInboundRouteListByDomain(long domainID)
        {
            // Domain IDs are Int64 here and in every other domain lookup in this class, while
            // route, agent and channel IDs are Int32.
            IEnumerable<object> result = Enumerable.Empty<object>();

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // Parameter Domain ID
                parameters.Add(new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64));

                // Only rules of the given domain come back. FilterInboundRouteListByDomain adds a
                // text filter on top of the same domain restriction.
                result = DbUtil.Query(Sql_Route_Rule.Sql_Get_IBRouteList_ByDomain, parameters, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Routing, ErrorLevel.Critical);
                throw;
            }

            return result;
        }

        /// <summary>        
        /// Get Inbound Routing Rule Table By Filter
        /// </summary>
        /// <param name="domainID">Domain ID</param>
        /// <param name="filter">Filter Criteria</param>
        /// <returns>Inbound Routing Rule Table</returns>
        public IEnumerable<object> FilterInboundRouteListByDomain(long domainID, string filter)
        {
            IEnumerable<object> result = Enumerable.Empty<object>();

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // Parameter Filter
                parameters.Add(new InputDataParameter(Sql_Parameter.pParam, filter, DbType.String, 256));
                // Two parameters are bound: the filter under pParam and the domain under pParam1.
                // The SQL matches them by name, so the order of the Add calls does not matter, but
                // the names must match the constant.
                parameters.Add(new InputDataParameter(Sql_Parameter.pParam1, domainID, DbType.Int64));

                result = DbUtil.Query(Sql_Route_Rule.Sql_Filter_IBRouteList_ByDomain, parameters, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Routing, ErrorLevel.Critical);
                throw;
            }

            return result;
        }

        /// <summary>
        /// IB Route Duplicate
        /// </summary>
        /// <returns>True/False</returns>
        public bool IsIBRouteDuplicate(IBRoute route)
        {
            // The route must not be null. Its fields are read inside the try, so a null route
            // raises NullReferenceException, which is logged under Routing and rethrown.
            bool result = false;

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // Parameter Data
                parameters.Add(new InputDataParameter(DL_Fn.FN_fxfn_IB_Route_Duplicate.pRouteID, route.IBRouteID, DbType.Int32));
                // Sending the route's own ID along with its RouteByString (declared length 4000)
                // lets the function check the string against the other rules. A new route with ID
                // 0 is checked against every existing rule.
                parameters.Add(new InputDataParameter(DL_Fn.FN_fxfn_IB_Route_Duplicate.pRouteByString, route.RouteByString, DbType.String, 4000));
                // The return-value slot starts null, typed Boolean. ExecuteFunction is given the
                // same collection, and its value is read back from that collection by name once
                // the call completes.
                parameters.Add(new ReturnValueDataParameter(DL_Fn.FN_fxfn_IB_Route_Duplicate.pReturnVal, null, DbType.Boolean));

                // Convert.ToBoolean turns a null value into false but throws InvalidCastException
                // for DBNull. The read therefore relies on the function always returning a bit.
                DbUtil.ExecuteFunction(DL_Fn.FN_fxfn_IB_Route_Duplicate.FN_Name, parameters, _ConnStr);

                // Get Return Value
                result = Convert.ToBoolean(parameters[DL_Fn.FN_fxfn_IB_Route_Duplicate.pReturnVal].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Routing, ErrorLevel.Critical);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Get IB Route by DID Pool ID
        /// </summary>
        /// <param name="didPoolID"> DID Pool ID </param>
        /// <returns>IB Route List Object</returns>
        public List<IBRoute> GetIBRouteByDIDPool(long didPoolID)
        {
            // The empty list is only a placeholder. The RetrieveObjectList result replaces it on
            // success.
            List<IBRoute> result = new List<IBRoute>();

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // Parameter DID Pool ID
                parameters.Add(new InputDataParameter(Sql_Parameter.pParam, didPoolID, DbType.Int64));

                // Every inbound rule tied to the DID pool comes back, so an empty list means no
                // rule uses that pool.
                result = DbUtil.RetrieveObjectList<IBRoute>(Sql_Route_Rule.Sql_Get_IBRoute_ByDIDPool, parameters, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Routing, ErrorLevel.Critical);
                throw;
            }

            return result;
        }
        #endregion

        #region Outbound Routing Rule
        /// <summary>
        /// Get Outbound Routing Rule By RouteID
        /// </summary>
        /// <param name="routeID"> Route ID </param>
        /// <returns>OB Route Object</returns>
        public OBRoute GetOutboundRouteByID(int routeID)
        {
            // Outbound lookups log under ErrorGroup.FaxRouting, while the inbound methods above
            // log under Routing. Keeping the group consistent keeps failures sorted correctly in
            // the error log.
            OBRoute result = null;

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // Parameter Route ID
                parameters.Add(new InputDataParameter(Sql_Parameter.pParam, routeID, DbType.Int32));

                // Same lookup pattern as GetInboundRouteByID, but the result is mapped into
                // OBRoute from Sql_Get_OBRoute_ByID.
                result = DbUtil.RetrieveObject<OBRoute>(Sql_Route_Rule.Sql_Get_OBRoute_ByID, parameters, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.FaxRouting, ErrorLevel.Critical);
                throw;
            }

            return result;
        }

        /// <summary>        
        /// Get Outbound Routing Rule Table
        /// </summary>
        /// <returns>Outbound Routing Rule Table</returns>
        public IEnumerable<object> GetOutboundRouteList()
        {
            IEnumerable<object> result = Enumerable.Empty<object>();

            try
            {
                // The whole outbound rule table is read with no parameters, as untyped rows for
                // display.
                result = DbUtil.Query(Sql_Route_Rule.Sql_Get_AllOBRouteList, new DataParameterCollection(), CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.FaxRouting, ErrorLevel.Critical);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Filter Outbound Routing Rule Table
        /// </summary>
        /// <param name="filter"> Filter Value </param>
        /// <returns>Outbound Routing Rule Table</returns>
        public IEnumerable<object> FilterOutboundRouteList(string filter)
        {
            IEnumerable<object> result = Enumerable.Empty<object>();

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // Parameter Filter
                parameters.Add(new InputDataParameter(Sql_Parameter.pParam, filter, DbType.String, 256));

                // The filter is bound as a 256-length string under pParam, as in the inbound
                // filter methods.
                result = DbUtil.Query(Sql_Route_Rule.Sql_Filter_OBRouteList, parameters, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.FaxRouting, ErrorLevel.Critical);
                throw;
            }

            return result;
        }

        /// <summary>        
        /// Get Outbound Routing Rule List
        /// </summary>
        /// <returns> Outbound Routing Rule List </returns>
        public List<OBRoute> GetActiveOutboundRouteList()
        {
            List<OBRoute> lstRule = new List<OBRoute>();

            try
            {
                // Only rules that Sql_Get_Active_OBRouteList selects are returned, mapped into
                // OBRoute objects. GetOutboundRouteList, by contrast, reads the full table.
                lstRule = DbUtil.RetrieveObjectList<OBRoute>(Sql_Route_Rule.Sql_Get_Active_OBRouteList, new DataParameterCollection(), _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.FaxRouting, ErrorLevel.Critical);
                throw;
            }

            return lstRule;
        }

        /// <summary>        
        /// Get Duplicate Fax Address Outbound Routing Rule Information
        /// </summary>
        /// <returns> Duplicate Fax Address Outbound Routing Rule Information </returns>
        public RouteResult GetDuplicateFaxAddress(string faxCleansedAddr, Int64 xmitID)
        {
            // Null means the procedure reported no agent for this fax address. Callers must check
            // for null before using the route.
            RouteResult result = null;

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // Input Parameters
                parameters.Add(new InputDataParameter(DL_SP.SP_fxsp_Duplicate_FaxAddr.pFaxCleansedAddr, faxCleansedAddr, DbType.String, 50));
                // The transmit ID is sent along with the cleansed fax address, declared length 50.
                // The procedure receives both values under its own parameter names from
                // SP_fxsp_Duplicate_FaxAddr.
                parameters.Add(new InputDataParameter(DL_SP.SP_fxsp_Duplicate_FaxAddr.pMsgTransmitID, xmitID, DbType.Int64));

                // Output Parameter
                parameters.Add(new OutputDataParameter(DL_SP.SP_fxsp_Duplicate_FaxAddr.pServerIP, null, DbType.String, 25));
                // The four output slots start null: server IP (length 25), agent ID, module number
                // (length 125) and port. ExecuteSP fills them into this same collection, and they
                // are read back by name afterwards.
                parameters.Add(new OutputDataParameter(DL_SP.SP_fxsp_Duplicate_FaxAddr.pAgentID, null, DbType.Int32));
                parameters.Add(new OutputDataParameter(DL_SP.SP_fxsp_Duplicate_FaxAddr.pModuleNo, null, DbType.String, 125));
                parameters.Add(new OutputDataParameter(DL_SP.SP_fxsp_Duplicate_FaxAddr.pPortNo, null, DbType.Int32));

                // After the procedure runs, the agent ID output decides the result.
                // DBNull.Value.ToString() is empty, so a missing agent leaves result null. A Value
                // that is still plain null would throw NullReferenceException from ToString and be
                // logged and rethrown.
                DbUtil.ExecuteSP(DL_SP.SP_fxsp_Duplicate_FaxAddr.SP_Name, parameters, _ConnStr);

                // Prepare RouteInfo
                if (!String.IsNullOrWhiteSpace(parameters[DL_SP.SP_fxsp_Duplicate_FaxAddr.pAgentID].Value.ToString()))
                {
                    // The integers go through string conversion. For example, an agent output of 7
                    // and a port output of 3 become AgentID 7 and PortNo 3, and the module number
                    // lands in BoardID. If an agent is returned with a DBNull port,
                    // Convert.ToInt32("") throws FormatException.
                    result = new RouteResult
                    {
                        AgentID = Convert.ToInt32(parameters[DL_SP.SP_fxsp_Duplicate_FaxAddr.pAgentID].Value.ToString()),
                        ServerIP = parameters[DL_SP.SP_fxsp_Duplicate_FaxAddr.pServerIP].Value.ToString(),
                        BoardID = parameters[DL_SP.SP_fxsp_Duplicate_FaxAddr.pModuleNo].Value.ToString(),
                        PortNo = Convert.ToInt32(parameters[DL_SP.SP_fxsp_Duplicate_FaxAddr.pPortNo].Value.ToString()),
                    };
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.FaxRouting, ErrorLevel.Critical);
                throw;
            }

            return result;
        }

        /// <summary>        
        /// Get Outbound Routing Rule invoke attempt count Table
        /// </summary>
        /// <returns>Outbound Routing Rule Table</returns>
        public IEnumerable<object> GetOutbountRouteAttemptList(int routeID)
        {
            // Attempt-related methods log under ErrorGroup.LoadBalance rather than FaxRouting.
            IEnumerable<object> result = Enumerable.Empty<object>();

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // Parameter Route ID
                parameters.Add(new InputDataParameter(Sql_Parameter.pParam, routeID, DbType.Int32));

                // The route ID is bound as Int32 under pParam, and the attempt rows for that
                // outbound route come back untyped.
                result = DbUtil.Query(Sql_Route_Rule.Sql_Get_OBRoute_AttemptList, parameters, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.LoadBalance, ErrorLevel.Critical);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Get Outbound Route Attempt By ID
        /// </summary>
        /// <param name="attemptID"> Attempt ID </param>
        /// <returns>OB Route Attempt Object</returns>
        public OBRouteAttempt GetOutboundRouteAttemptByID(int attemptID)
        {
            OBRouteAttempt result = null;

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // Parameter Attempt ID
                parameters.Add(new InputDataParameter(Sql_Parameter.pParam, attemptID, DbType.Int32));

                // The attempt ID is bound as Int32 under pParam, and one row is mapped into
                // OBRouteAttempt.
                result = DbUtil.RetrieveObject<OBRouteAttempt>(Sql_Route_Rule.Sql_Get_OBRoute_Attempt_ByID, parameters, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.LoadBalance, ErrorLevel.Critical);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Get Outbound Route Attempt By Transaction ID
        /// </summary>
        /// <param name="xsactID"> Transaction ID </param>
        /// <param name="routeID"> Route ID </param>
        /// <returns>OB Route Attempt Object</returns>
        public OBRouteAttempt GetOutboundRouteAttemptByXsact(long xsactID, int routeID)
        {
            OBRouteAttempt result = null;

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // Parameter Transaction ID and Route ID
                parameters.Add(new InputDataParameter(DL_SP.SP_fxsp_OBRR_Attempt_get.pMsgTransactID, xsactID, DbType.Int64));
                parameters.Add(new InputDataParameter(DL_SP.SP_fxsp_OBRR_Attempt_get.pOBRouteID, routeID, DbType.Int32));

                // The stored-procedure variant of RetrieveObject is used here, with parameter
                // names from SP_fxsp_OBRR_Attempt_get instead of the shared pParam names. The
                // transaction ID is Int64 and the route ID Int32.
                result = DbUtil.RetrieveObjectBySP<OBRouteAttempt>(DL_SP.SP_fxsp_OBRR_Attempt_get.SP_Name, parameters, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.LoadBalance, ErrorLevel.Critical);
                throw;
            }

            return result;
        }

        /// <summary>        
        /// Has Outbound Routing Rule invoke attempt count
        /// </summary>
        /// <returns>Yes/No</returns>
        public bool HasOBRouteAttemptCount(int routeID)
        {
            bool result = false;

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // Parameter Route ID
                parameters.Add(new InputDataParameter(Sql_Parameter.pParam, routeID, DbType.Int32));

                // Only the first column of the first row is read. It must be an integer count:
                // GetInt32 throws if the column is DBNull or of another type.
                using (DataConnector accessor = DbUtil.ExecuteReader(Sql_Route_Rule.Sql_Count_Active_OBRoute_Attempt_ByOBRoute, parameters, _ConnStr))
                {
                    if (accessor.DataReader.Read())
                    {
                        // A count of 0 gives false and 3 gives true. When the reader yields no
                        // row, result keeps its false start value.
                        result = accessor.DataReader.GetInt32(0) > 0;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.LoadBalance, ErrorLevel.Critical);
                throw;
            }

            return result;
        }
        #endregion

        #region Fax Agent
        /// <summary>        
        /// Get Fax Agent by ID
        /// </summary>
        /// <returns> Fax Agent </returns>
        public FaxAgent GetAgentByID(int agentID)
        {
            // Agent and dialing-rule lookups log under ErrorGroup.Attempting.
            FaxAgent agent = null;

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // Input Parameters
                parameters.Add(new InputDataParameter(Sql_Parameter.pParam, agentID, DbType.Int32));

                // One FaxAgent is mapped from Sql_Get_FaxAgent_ByID, with the agent ID bound as
                // Int32 under pParam.
                agent = DbUtil.RetrieveObject<FaxAgent>(Sql_Fax_Agent.Sql_Get_FaxAgent_ByID, parameters, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Attempting, ErrorLevel.Critical);
                throw;
            }

            return agent;
        }

        /// <summary>        
        /// Get Dialing Rule By Agent ID
        /// </summary>
        /// <returns> Dialing Rule </returns>
        public DialingRule GetDialingRule(int agentID)
        {
            DialingRule dRule = null;

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // Input Parameters
                parameters.Add(new InputDataParameter(Sql_Parameter.pParam, agentID, DbType.Int32));

                // This overload filters by agent only, using Sql_Get_DialingRule_ByAgent. The
                // three-argument GetDialingRule runs a different query keyed by agent, board and
                // port.
                dRule = DbUtil.RetrieveObject<DialingRule>(Sql_Fax_Agent.Sql_Get_DialingRule_ByAgent, parameters, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Attempting, ErrorLevel.Critical);
                throw;
            }

            return dRule;
        }

        /// <summary>        
        /// Get Agent Status Table
        /// </summary>
        /// <returns>Agent Status Table</returns>
        public IEnumerable<object> GetAgentStatusDt()
        {
            IEnumerable<object> result = Enumerable.Empty<object>();

            try
            {
                // The status of every agent is returned as untyped rows, with no parameters.
                result = DbUtil.Query(Sql_Fax_Agent.Sql_Get_FaxAgentList_Status, new DataParameterCollection(), CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Attempting, ErrorLevel.Critical);
                throw;
            }

            return result;
        }
        #endregion

        #region Fax Channel
        /// <summary>        
        /// Get Fax Channel by ID
        /// </summary>
        /// <returns> Fax Channel </returns>
        public FaxChannel GetChannelByID(int channelID)
        {
            FaxChannel channel = null;

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // Input Parameters
                parameters.Add(new InputDataParameter(Sql_Parameter.pParam, channelID, DbType.Int32));

                // Channel lookups log under ErrorGroup.Channel, and channel-group lookups further
                // down log under ChannelGroup.
                channel = DbUtil.RetrieveObject<FaxChannel>(Sql_Fax_Agent.Sql_Get_Channel_ByID, parameters, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Channel, ErrorLevel.Critical);
                throw;
            }

            return channel;
        }

        /// <summary>        
        /// Get Fax Channel by Config
        /// </summary>
        /// <returns> Fax Channel </returns>
        public FaxChannel GetChannelConfig(int agentID, string module)
        {
            FaxChannel channel = null;

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // Input Parameters
                parameters.Add(new InputDataParameter(Sql_Parameter.pParam, agentID, DbType.Int32));
                // The module string is bound as pParam1 with declared length 125, the same size
                // used for board IDs elsewhere in this class.
                parameters.Add(new InputDataParameter(Sql_Parameter.pParam1, module, DbType.String, 125));

                channel = DbUtil.RetrieveObject<FaxChannel>(Sql_Fax_Agent.Sql_Get_ChannelConfig, parameters, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Channel, ErrorLevel.Critical);
                throw;
            }

            return channel;
        }

        /// <summary>        
        /// Get Fax Channel List
        /// </summary>
        /// <returns> Fax Channel List </returns>
        public List<FaxChannel> GetChannelListByAgent(int agentID)
        {
            List<FaxChannel> channelList = new List<FaxChannel>();

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // Input Parameters
                parameters.Add(new InputDataParameter(Sql_Parameter.pParam, agentID, DbType.Int32));

                // GetChannelDtByAgent runs this same Sql_Get_ChannelList_ByAgent text but returns
                // untyped rows, so a change to the SQL affects both methods.
                channelList = DbUtil.RetrieveObjectList<FaxChannel>(Sql_Fax_Agent.Sql_Get_ChannelList_ByAgent, parameters, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Channel, ErrorLevel.Critical);
                throw;
            }

            return channelList;
        }

        /// <summary>        
        /// Get Fax Channel Table By Agent
        /// </summary>
        /// <returns> Fax Channel Table </returns>
        public IEnumerable<object> GetChannelDtByAgent(int agentID)
        {
            IEnumerable<object> channelList = Enumerable.Empty<object>();

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // Input Parameters
                parameters.Add(new InputDataParameter(Sql_Parameter.pParam, agentID, DbType.Int32));

                // This is the untyped counterpart of GetChannelListByAgent and binds the same
                // single agent parameter.
                channelList = DbUtil.Query(Sql_Fax_Agent.Sql_Get_ChannelList_ByAgent, parameters, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Channel, ErrorLevel.Critical);
                throw;
            }

            return channelList;
        }

        /// <summary>        
        /// Get Fax Channel Group Table By Agent
        /// </summary>
        /// <returns> Fax Channel Group Table </returns>
        public IEnumerable<object> GetChannelGrpDtByAgent(int agentID)
        {
            IEnumerable<object> channelGrpList = Enumerable.Empty<object>();

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // Input Parameters
                parameters.Add(new InputDataParameter(Sql_Parameter.pParam, agentID, DbType.Int32));

                // Channel groups for one agent come back as untyped rows.
                channelGrpList = DbUtil.Query(Sql_Fax_Agent.Sql_Get_ChannelGrpList_ByAgent, parameters, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ChannelGroup, ErrorLevel.Critical);
                throw;
            }

            return channelGrpList;
        }

        /// <summary>        
        /// Get Fax Channel Group Load Balancing
        /// </summary>
        /// <returns> Fax Channel Group </returns>
        public RouteResult GetLoadBalanceByChannelGrp(int channelGrpID)
        {
            RouteResult pRule = null;

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // Input Parameters
                parameters.Add(new InputDataParameter(Sql_Parameter.pParam, channelGrpID, DbType.Int32));

                // The single row chosen by the load-balance query is mapped into RouteResult.
                // GetDuplicateFaxAddress builds the same type by hand from output parameters.
                pRule = DbUtil.RetrieveObject<RouteResult>(Sql_Fax_Agent.Sql_Get_ChannelGrp_LoadBalance, parameters, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ChannelGroup, ErrorLevel.Critical);
                throw;
            }

            return pRule;
        }

        /// <summary>        
        /// Get Fax Agent Load Balancing
        /// </summary>
        /// <returns> Fax Agent </returns>
        public RouteResult GetLoadBalanceByAgent(int agentID)
        {
            RouteResult result = null;

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // Input Parameters
                parameters.Add(new InputDataParameter(Sql_Parameter.pParam, agentID, DbType.Int32));

                // This is the agent-level counterpart of GetLoadBalanceByChannelGrp. It runs
                // Sql_Get_Channel_LoadBalance and logs under Channel rather than ChannelGroup.
                result = DbUtil.RetrieveObject<RouteResult>(Sql_Fax_Agent.Sql_Get_Channel_LoadBalance, parameters, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Channel, ErrorLevel.Critical);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Get Preset Agent by Transaction
        /// </summary>
        /// <param name="xsactID"> Transaction ID </param>
        /// <returns>Route Result</returns>
        public RouteResult GetPresetAgentByXsact(long xsactID)
        {
            RouteResult result = null;

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // Parameter Transaction ID
                parameters.Add(new InputDataParameter(Sql_Parameter.pParam, xsactID, DbType.Int64));

                // The transaction ID is bound as Int64, and failures log under ErrorGroup.FaxOut.
                result = DbUtil.RetrieveObject<RouteResult>(Sql_Fax_Agent.Sql_Get_PresetAgent_ByXsact, parameters, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.FaxOut, ErrorLevel.Critical);
                throw;
            }

            return result;
        }
        #endregion

        #region License
        /// <summary>        
        /// Get License Code by Agent
        /// </summary>
        /// <returns> License Code </returns>
        public string GetLicCodeByAgent(int agentID)
        {
            // An empty string is returned when the query yields no row, so an empty license code
            // also stands for "no license row".
            string licCode = string.Empty;

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // Input Parameters
                parameters.Add(new InputDataParameter(Sql_Parameter.pParam, agentID, DbType.Int32));

                using (DataConnector accessor = DbUtil.ExecuteReader(Sql_Fax_Agent.Sql_Get_LicCode_ByAgent, parameters, _ConnStr))
                {
                    if (accessor.DataReader.Read())
                    {
                        // Only column 0 of the first row is read. GetString throws if that value
                        // is DBNull.
                        licCode = accessor.DataReader.GetString(0);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.License, ErrorLevel.Critical);
                throw;
            }

            return licCode;
        }

        /// <summary>        
        /// Get License Channel List
        /// </summary>
        /// <returns> License Channel List </returns>
        public List<FaxChannel> GetLicChannelList(int agentID)
        {
            // The empty start list is replaced by the query result on success.
            List<FaxChannel> licChannelList = new List<FaxChannel>();

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // Input Parameters
                parameters.Add(new InputDataParameter(Sql_Parameter.pParam, agentID, DbType.Int32));

                // Get Existing License Channel List
                licChannelList = DbUtil.RetrieveObjectList<FaxChannel>(Sql_Fax_Agent.Sql_Get_LicChannelList_ByAgent, parameters, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.License, ErrorLevel.Critical);
                throw;
            }

            return licChannelList;
        }
        #endregion

        #region Dialing Rule
        #region Custom Rule
        /// <summary>
        /// Get Custom Dialing Rule List By Domain ID
        /// </summary>
        /// <param name="domainID"> Domain ID </param>
        /// <returns> Custom Dialing Rule List </returns>
        public List<DomainCustomRule> GetCustomDRListByDomain(long domainID)
        {
            List<DomainCustomRule> domainCRList = new List<DomainCustomRule>();

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // Input Parameters
                parameters.Add(new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64));

                // GetCustomDRDtByDomain runs this same Sql_Get_CustomDRList_ByDomain text as
                // untyped rows. Here the rows are mapped into DomainCustomRule objects.
                domainCRList = DbUtil.RetrieveObjectList<DomainCustomRule>(Sql_Dialing_Rule.Sql_Get_CustomDRList_ByDomain, parameters, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.DialingRule, ErrorLevel.Critical);
                throw;
            }

            return domainCRList;
        }

        /// <summary>
        /// Get Custom Dialing Rule Table By Domain ID
        /// </summary>
        /// <param name="domainID"> Domain ID </param>
        /// <returns> Custom Dialing Rule Table Result </returns>
        public IEnumerable<object> GetCustomDRDtByDomain(long domainID)
        {
            IEnumerable<object> result = Enumerable.Empty<object>();

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                parameters.Add(new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64));

                // This is the untyped twin of GetCustomDRListByDomain, with the same Int64 domain
                // parameter.
                result = DbUtil.Query(Sql_Dialing_Rule.Sql_Get_CustomDRList_ByDomain, parameters, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.DialingRule, ErrorLevel.Critical);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Get Custom Dialing Rule List By Agent ID
        /// </summary>
        /// <param name="agentID"> Agent ID </param>
        /// <returns> Custom Dialing Rule List </returns>
        public List<AgentCustomRule> GetCustomDRListByAgent(int agentID)
        {
            List<AgentCustomRule> cRuleList = new List<AgentCustomRule>();

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // Input Parameters
                parameters.Add(new InputDataParameter(Sql_Parameter.pParam, agentID, DbType.Int32));

                // GetCustomDRDtByAgent reuses this Sql_Get_CustomDRList_ByAgent text. Here the
                // rows are mapped into AgentCustomRule objects.
                cRuleList = DbUtil.RetrieveObjectList<AgentCustomRule>(Sql_Dialing_Rule.Sql_Get_CustomDRList_ByAgent, parameters, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.DialingRule, ErrorLevel.Critical);
                throw;
            }

            return cRuleList;
        }

        /// <summary>
        /// Get Custom Dialing Rule Table By Agent ID
        /// </summary>
        /// <param name="agentID"> Agent ID </param>
        /// <returns> Custom Dialing Rule Table Result </returns>
        public IEnumerable<object> GetCustomDRDtByAgent(int agentID)
        {
            IEnumerable<object> result = Enumerable.Empty<object>();

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                parameters.Add(new InputDataParameter(Sql_Parameter.pParam, agentID, DbType.Int32));

                // This is the untyped twin of GetCustomDRListByAgent.
                result = DbUtil.Query(Sql_Dialing_Rule.Sql_Get_CustomDRList_ByAgent, parameters, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.DialingRule, ErrorLevel.Critical);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Get Inheritance Dialing Rule Table By Domain ID
        /// </summary>
        /// <param name="domainID"> Domain ID </param>
        /// <returns> Custom Dialing Rule Table Result </returns>
        public NameValueCollection GetInheritCustomDRByDomain(long domainID)
        {
            NameValueCollection result = new NameValueCollection();

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                parameters.Add(new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64));

                // The empty collection created above is replaced by the one RetrieveInColl builds
                // from the query result, so callers read the domain's inheritance settings by
                // column name.
                result = DbUtil.RetrieveInColl(Sql_Dialing_Rule.Sql_Get_Inheritance_ByDomain, parameters, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.DialingRule, ErrorLevel.Critical);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Get Active Custom Dialing Rule List By Domain ID
        /// </summary>
        /// <param name="domainID"> Domain ID </param>
        /// <returns> Custom Dialing Rule List </returns>
        public IEnumerable<object> GetActiveCustomDRByDomain(long domainID)
        {
            IEnumerable<object> result = Enumerable.Empty<object>();

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // Input Parameters
                parameters.Add(new InputDataParameter(DL_SP.SP_fxsp_Domain_CustR_get.pDomainID, domainID, DbType.Int64));

                // This call passes the stored-procedure name from SP_fxsp_Domain_CustR_get to the
                // Query overload that takes no CommandType, unlike the other Query calls here,
                // which pass CommandType.Text.
                result = DbUtil.Query(DL_SP.SP_fxsp_Domain_CustR_get.SP_Name, parameters, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.DialingRule, ErrorLevel.Critical);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Get Active Custom Dialing Rule Table By Agent ID
        /// </summary>
        /// <param name="agentID"> Agent ID </param>
        /// <returns> Custom Dialing Rule Table Result </returns>
        public IEnumerable<object> GetActiveCustomDRDtByAgent(int agentID, string boardID, int portID)
        {
            IEnumerable<object> result = Enumerable.Empty<object>();

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                parameters.Add(new InputDataParameter(Sql_Parameter.pParam, agentID, DbType.Int32));
                parameters.Add(new InputDataParameter(Sql_Parameter.pParam1, boardID, DbType.String, 125));
                // Agent, board and port are bound as pParam, pParam1 and pParam2. The SQL must use
                // these names to select the rules for one port.
                parameters.Add(new InputDataParameter(Sql_Parameter.pParam2, portID, DbType.Int32));

                result = DbUtil.Query(Sql_Dialing_Rule.Sql_Get_CustomDR_List, parameters, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.DialingRule, ErrorLevel.Critical);
                throw;
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Get Dialing Rule By Agent and Port
        /// </summary>
        /// <param name="agentID"> Agent ID </param>
        /// <param name="portID"> Port ID </param>
        /// <returns> Dialing Rule Object </returns>
        public DialingRule GetDialingRule(int agentID, string boardID, int portID)
        {
            DialingRule dRule = null;

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // Input Parameters
                parameters.Add(new InputDataParameter(Sql_Parameter.pParam, agentID, DbType.Int32));
                parameters.Add(new InputDataParameter(Sql_Parameter.pParam1, boardID, DbType.String, 125));
                parameters.Add(new InputDataParameter(Sql_Parameter.pParam2, portID, DbType.Int32));

                // The agent, board and port parameters here match GetActiveCustomDRDtByAgent, but
                // the text is Sql_Get_DialingRule from the agent queries, and one DialingRule is
                // returned.
                dRule = DbUtil.RetrieveObject<DialingRule>(Sql_Fax_Agent.Sql_Get_DialingRule, parameters, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.DialingRule, ErrorLevel.Critical);
                throw;
            }

            return dRule;
        }

        /// <summary>        
        /// Get Fax Agent Group List
        /// </summary>
        /// <returns> Fax Agent Group List </returns>
        public List<FaxAgentGroup> GetFaxAgentGroup(int agentID)
        {
            List<FaxAgentGroup> grpList = new List<FaxAgentGroup>();

            try
            {
                DataParameterCollection parameters = new DataParameterCollection();

                // Input Parameters
                parameters.Add(new InputDataParameter(DL_SP.SP_fxsp_AgentsGrp_get.pPriAgentID, agentID, DbType.Int32));

                // The primary agent ID is bound under the procedure's own name, pPriAgentID. The
                // group rows come back through the stored-procedure list mapper, and failures log
                // under ErrorGroup.AgentGroup.
                grpList = DbUtil.RetrieveObjectListBySP<FaxAgentGroup>(DL_SP.SP_fxsp_AgentsGrp_get.SP_Name, parameters, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.AgentGroup, ErrorLevel.Critical);
                throw;
            }

            return grpList;
        }
        #endregion
    }
}
