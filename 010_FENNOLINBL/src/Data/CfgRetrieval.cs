/*
 * Read-only data access for configuration records: blacklists and their subscriptions,
 * configuration values, sync object ids, email maps, external profiles, printers, purge profiles,
 * templates, tracking settings, system and version information, DID pools and fax numbers. Each
 * method builds a DataParameterCollection, hands it with a query constant, function name or stored
 * procedure name and the stored connection string to DbUtil, and returns either mapped entity
 * objects or dynamic rows. Failures are logged through LoggerManager with an error group and
 * Critical level, and most methods then rethrow; GetPrinterList, GetDbVersion and
 * GetMigrationVersion return a fallback instead. The connection string is the only shared state,
 * and the methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using WelsaRix.Web.Localization;
using Global = WelsaRix.Web.Localization.Global;
using FENNOLIN.BL.IF.Data;
using FENNOLIN.DL.DC;
using FENNOLIN.DL.Lib.Function;
using FENNOLIN.DL.Lib.Query;
using FENNOLIN.DL.Lib.SP;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Msg;
using FENNOLIN.Log;

namespace FENNOLIN.BL.Data
{
    /// <summary>
    /// Every public method has the same shape: it starts from a default result (an empty sequence,
    /// an empty list, null or 0), binds its arguments as typed parameters, runs one DbUtil call and
    /// returns what that call produced. Methods whose names end in "Dt" return dynamic rows from
    /// DbUtil.Query, while the others map rows onto entity types through RetrieveObject,
    /// RetrieveObjectList or a function or procedure result parameter.
    /// </summary>
    public class CfgRetrieval : ICfgRetrieval
    {
        /// <summary>
        /// Set once by the constructor and never changed. It is passed to every DbUtil call and
        /// also to LoggerManager.LogError, so errors are written using the same connection string
        /// that the failed query used.
        /// </summary>
        private readonly DbConnectionString _ConnStr;

        /// <summary>
        /// connStr is stored without any check, so a null value is kept as it is.
        /// </summary>
        public CfgRetrieval(DbConnectionString connStr)
        {
            _ConnStr = connStr;
        }
        #region BlackListPub

        /// <summary>		
        /// Retrieve BlackListEntry list by BlackListPub id.
        /// </summary>		
        /// <param name="blpID"></param>		
        /// <returns></returns>		
        public IEnumerable<dynamic> GetBLEntryDtByBLPub(long blpID)
        {
            // The empty default is replaced by the result of Query. If Query throws, the catch
            // rethrows, so callers never receive this default in place of a failure.
            IEnumerable<dynamic> items = Enumerable.Empty<dynamic>();

            try
            {
                // The query text in Sql_BlackList must refer to the shared parameter name
                // Sql_Parameter.pParam. The blacklist id is bound as Int64 to match the long
                // argument.
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(Sql_Parameter.pParam, blpID, DbType.Int64)
                };
                // CommandType.Text tells DbUtil that the constant is SQL text and not a stored
                // procedure name. The rows come back as dynamic objects; elsewhere in this class
                // such rows are read by casting each row to IDictionary<string, object> and
                // indexing it by column name.
                items = DbUtil.Query(Sql_BlackList.Sql_Get_BLEList_ByBLP, dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                // The exception is logged under CfgRetrieval at Critical level, and the bare throw
                // then rethrows it with its original stack trace. The same log-then-rethrow
                // pattern is repeated in most methods below, with only the error group changing.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.CfgRetrieval, ErrorLevel.Critical);
                throw;
            }

            return items;
        }

        /// <summary>		
        /// Retrieve BlackListEntry list by BlackListPub id.
        /// </summary>		
        /// <param name="blpID"></param>		
        /// <returns></returns>		
        public List<BlackListEntry> GetBLEntryListByBLPub(long blpID)
        {
            List<BlackListEntry> blackListEntryList = new List<BlackListEntry>();

            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(Sql_Parameter.pParam, blpID, DbType.Int64)
                };
                // This runs the same query as GetBLEntryDtByBLPub, but the rows are mapped onto
                // BlackListEntry. The entity's properties therefore have to match the columns that
                // Sql_Get_BLEList_ByBLP returns.
                blackListEntryList = DbUtil.RetrieveObjectList<BlackListEntry>(Sql_BlackList.Sql_Get_BLEList_ByBLP, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.CfgRetrieval, ErrorLevel.Critical);
                throw;
            }

            return blackListEntryList;
        }

        /// <summary>		
        /// Retrieve specific BlackListPub record by id.
        /// </summary>		
        /// <param name="blpID"></param>		
        /// <returns></returns>		
        public BlackListPub GetBLPubByID(long blpID)
        {
            // The null start value is returned only if RetrieveObject itself yields null, so
            // callers should be ready for a null BlackListPub.
            BlackListPub blacklistPub = null;

            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(Sql_Parameter.pParam, blpID, DbType.Int64)
                };
                blacklistPub = DbUtil.RetrieveObject<BlackListPub>(Sql_BlackList.Sql_Get_BLP_ByID, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.CfgRetrieval, ErrorLevel.Critical);
                throw;
            }

            return blacklistPub;
        }

        /// <summary>		
        /// Retrieve blacklist publics.
        /// </summary>		
        /// <returns></returns>		
        public IEnumerable<dynamic> GetBLPubDt()
        {
            IEnumerable<dynamic> items = Enumerable.Empty<dynamic>();

            try
            {
                // The list query takes no parameters, but Query still requires a collection, so an
                // empty one is passed.
                DataParameterCollection dpc = new DataParameterCollection { };
                items = DbUtil.Query(Sql_BlackList.Sql_Get_BLPList, dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.CfgRetrieval, ErrorLevel.Critical);
                throw;
            }

            return items;
        }


        /// <summary>		
        /// Retrieve blacklist publics with filter.
        /// </summary>		
        /// <param name="filter"></param>		
        /// <returns></returns>		
        public IEnumerable<dynamic> GetBLPubDtWithFilter(string filter)
        {
            IEnumerable<dynamic> items = Enumerable.Empty<dynamic>(); ;

            try
            {
                // The filter is bound exactly as given, with size 255. GetUserDtSubsByBLPubFilter
                // adds % wildcards to its search text; this method does not, so any pattern
                // characters must come from the caller or from the query text.
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(Sql_Parameter.pParam, filter, DbType.String, 255)
                };

                items = DbUtil.Query(Sql_BlackList.Sql_Get_BLPList_Filter, dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.CfgRetrieval, ErrorLevel.Critical);
                throw;
            }

            return items;
        }

        /// <summary>		
        /// Retrieve active blacklist publics.
        /// </summary>		
        /// <returns></returns>		
        public IEnumerable<dynamic> GetActiveBLPubDt()
        {
            IEnumerable<dynamic> items = Enumerable.Empty<dynamic>();

            try
            {
                DataParameterCollection dpc = new DataParameterCollection { };
                // This is the same call as GetBLPubDt, except that it uses the active-only query
                // constant.
                items = DbUtil.Query(Sql_BlackList.Sql_Get_ActiveBLPList, dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.CfgRetrieval, ErrorLevel.Critical);
                throw;
            }

            return items;
        }

        /// <summary>		
        /// Retrieve active blacklist publics with filter.
        /// </summary>		
        /// <param name="filter">Filter keyword</param>		
        /// <returns></returns>		
        public IEnumerable<dynamic> GetActiveBLPubDtWithFilter(string filter)
        {
            IEnumerable<dynamic> items = Enumerable.Empty<dynamic>(); ;

            try
            {
                // The filter is handled the same way as in GetBLPubDtWithFilter: it is passed
                // verbatim, with no wildcards added.
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(Sql_Parameter.pParam, filter, DbType.String, 255)
                };

                items = DbUtil.Query(Sql_BlackList.Sql_Get_ActiveBLPList_Filter, dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.CfgRetrieval, ErrorLevel.Critical);
                throw;
            }

            return items;
        }

        /// <summary>
        /// Retrieve list of domain list subscriptions by blacklist.
        /// </summary>
        /// <param name="blpID"></param>
        /// <returns></returns>
        public List<string> GetDomainListSubsByBLPub(long blpID)
        {
            var domainList = new List<string>();

            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(Sql_Parameter.pParam, blpID, DbType.Int64)
                };

                // The result is enumerated twice, first by Count() and then by foreach. Each row
                // is flattened to a single domain id string.
                var items = DbUtil.Query(Sql_BlackList.Sql_Get_DomainList_Subs_ByBLP, dpc, CommandType.Text, _ConnStr);                
                if (items.Count() > 0)
                {
                    foreach (var item in items)
                    {
                        // The cast works because each dynamic row exposes its columns as a
                        // string-keyed dictionary, so the column name xDomainID is the key.
                        IDictionary<string, object> dr = (IDictionary<string, object>)item;
                        // ToString().Trim() turns any column type into a trimmed string: a numeric
                        // 42 becomes "42", and a space-padded char value loses its padding. A
                        // DBNull value would become "", because DBNull.ToString returns an empty
                        // string.
                        domainList.Add(dr["xDomainID"].ToString().Trim());                        
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.CfgRetrieval, ErrorLevel.Critical);
                throw;
            }

            return domainList;
        }

        /// <summary>
        /// Retrieve userlist subscriptions by blacklist
        /// </summary>
        /// <param name="domainID"></param>
        /// <param name="blpID"></param>
        /// <returns></returns>
        public IEnumerable<dynamic> GetUserDtSubsByBLPub(long domainID, long blpID)
        {
            IEnumerable<dynamic> items = Enumerable.Empty<dynamic>();

            try
            {
                // The blacklist id goes to pParam and the domain id to pParam1, which is the
                // reverse of the signature order (domainID, blpID). Keep the mapping by name when
                // editing the query or the signature.
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(Sql_Parameter.pParam, blpID, DbType.Int64),
                    new InputDataParameter(Sql_Parameter.pParam1, domainID, DbType.Int64)
                };

                items = DbUtil.Query(Sql_BlackList.Sql_Get_UserList_Subs_ByBLPub, dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.CfgRetrieval, ErrorLevel.Critical);
                throw;
            }

            return items;
        }


        /// <summary>
        /// Retrieve userlist subscriptions by blacklist with search criteria.
        /// </summary>
        /// <param name="domainID"></param>
        /// <param name="blpID"></param>
        /// <param name="search">Search by username or email</param>
        /// <returns></returns>
        public IEnumerable<dynamic> GetUserDtSubsByBLPubFilter(long domainID, long blpID, string search)
        {
            IEnumerable<dynamic> items = Enumerable.Empty<dynamic>();

            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(Sql_Parameter.pParam, blpID, DbType.Int64),
                    new InputDataParameter(Sql_Parameter.pParam1, domainID, DbType.Int64),
                    new InputDataParameter(Sql_Parameter.pParam2, string.Format("%{0}%", search), DbType.String, 100)
                };

                items = DbUtil.Query(Sql_BlackList.Sql_Get_UserList_Subs_ByBLPub_Filter, dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.CfgRetrieval, ErrorLevel.Critical);
                throw;
            }

            return items;
        }
        #endregion      
        // ====================================================================================================

        #region BlackListSub

        /// <summary>
        /// Retrieve blacklist subscriptions list by domain
        /// </summary>
        /// <param name="domainID"></param>
        /// <param name="blpID"></param>
        /// <returns>Subscription id mapped to blacklist id</returns>
        public IDictionary<long, long> GetBlackListSubsByDomain(long domainID, long blpID)
        {
            // The result maps each subscription id (xBLsID) to the blacklist id (xBLpID) it points
            // to.
            IDictionary<long, long> items = new Dictionary<long, long>();

            try
            {
                string mySql;

                // Unlike most methods here, the parameter names are literal strings, so both
                // Sql_BlackList queries chosen below must use @xSubscriberID, and the
                // single-blacklist query must also use @xBLpID.
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter("@xSubscriberID", domainID, DbType.Int64)
                };

                // A positive blpID narrows the result to that one blacklist: for example, blpID 7
                // adds @xBLpID = 7 and uses Sql_Get_BLPubs_ByDomain. Zero or a negative id adds no
                // second parameter and uses the whole-list query Sql_Get_BLPubsList_ByDomain.
                if (blpID > 0)
                {
                    dpc.Add(new InputDataParameter("@xBLpID", blpID, DbType.Int64));                    
                    mySql = Sql_BlackList.Sql_Get_BLPubs_ByDomain;
                }
                else
                {
                    mySql = Sql_BlackList.Sql_Get_BLPubsList_ByDomain;
                }

                foreach (var item in DbUtil.Query(mySql, dpc, CommandType.Text, _ConnStr))
                {
                    IDictionary<string, object> dr = (IDictionary<string, object>)item;
                    // The (long) casts unbox the values, so both columns must arrive as Int64
                    // exactly, or an InvalidCastException is raised. Dictionary.Add throws on a
                    // repeated xBLsID. In either case the catch logs and rethrows, so no partly
                    // filled dictionary is returned.
                    items.Add((long)dr["xBLsID"], (long)dr["xBLpID"]);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.CfgRetrieval, ErrorLevel.Critical);
                throw;
            }

            return items;

        }

       

        /// <summary>
        /// Retrieve lists of black list subscription id by users and lists
        /// </summary>
        /// <param name="userList"></param>
        /// <param name="blPubID"></param>
        /// <returns></returns>
        public List<long> GetBlackListSubIDByUsers(List<long> userList, List<long> blPubID)
        {
            List<long> blackLists = new List<long>();

            try
            {
                // Parameters are added one per id in the loops below, so the collection starts
                // empty.
                DataParameterCollection dpc = new DataParameterCollection { };

                string subIDs = "";
                // Each user id gets a numbered placeholder. For userList [5, 9], the loop adds
                // @xSubscriberList0 = 5 and @xSubscriberList1 = 9 and builds
                // "@xSubscriberList0,@xSubscriberList1,".
                int index = 0;
                foreach (var sub in userList)
                {
                    subIDs = subIDs + "@xSubscriberList" + index.ToString() + ",";
                    dpc.Add(new InputDataParameter("@xSubscriberList" + index.ToString(), sub, DbType.Int64));
                    index++;
                }

                string pubIDs = "";
                // The index restarts at 0 for the second list. The names cannot collide with the
                // first list because the prefix differs: for blPubID [3], the only name is
                // @xBLpList0.
                index = 0;
                // The combined length of both lists sets the number of bound parameters, and SQL
                // Server caps a single request at 2100 parameters.
                foreach (var pub in blPubID)
                {
                    pubIDs = pubIDs + "@xBLpList" + index.ToString() + ",";
                    dpc.Add(new InputDataParameter("@xBLpList" + index.ToString(), pub, DbType.Int64));
                    index++;
                }

                // Only the generated placeholder names are concatenated into the SQL; the id
                // values themselves travel as Int64 parameters. TrimEnd(',') removes the trailing
                // comma, so the example gives "xSubscriberID IN
                // (@xSubscriberList0,@xSubscriberList1)". The fixed literal filters on
                // xSubscriberTypeID and xSubscriberTermID are always applied. WITH (NOLOCK) reads
                // without taking shared locks, so rows from uncommitted transactions can appear.
                string mySql = "SELECT xBLsID\n" +
                        "                        FROM dbo.fxtb_BlackList_Subscriptions WITH (NOLOCK)\n" +
                        "                        WHERE xSubscriberID IN (" + subIDs.TrimEnd(',') + ") " +
                        "AND xSubscriberTypeID = 'U' AND xSubscriberTermID = 'SU' " +
                        "AND xBLpID IN (" + pubIDs.TrimEnd(',') + ")";

                foreach (var item in DbUtil.Query(mySql, dpc, CommandType.Text, _ConnStr))
                {
                    IDictionary<string, object> dr = (IDictionary<string, object>)item;
                    // Each row contributes one subscription id. The unboxing cast requires xBLsID
                    // to be an Int64 column.
                    blackLists.Add((long)dr["xBLsID"]);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.CfgRetrieval, ErrorLevel.Critical);
                throw;
            }

            return blackLists;

        }

        /// <summary>
        /// Retrieve blacklist entries of a user.
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        public List<BlackListEntry> GetUserBlackList(long userID)
        {
            List<BlackListEntry> blackListEntryList = new List<BlackListEntry>();

            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64)
                };
                // This reads the user's blacklist entries. GetUserInboundBlackList differs only in
                // using Sql_Get_BLList_ByUser_In.
                blackListEntryList = DbUtil.RetrieveObjectList<BlackListEntry>(Sql_BlackList.Sql_Get_BLList_ByUser, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.CfgRetrieval, ErrorLevel.Critical);
                throw;
            }

            return blackListEntryList;
        }

        /// <summary>
        /// Retrieve inbound blacklist entries of a user.
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        public List<BlackListEntry> GetUserInboundBlackList(long userID)
        {
            List<BlackListEntry> blackListEntryList = new List<BlackListEntry>();

            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64)
                };
                // The parameters and the mapping match GetUserBlackList; only the query constant
                // differs, and it selects the inbound entries.
                blackListEntryList = DbUtil.RetrieveObjectList<BlackListEntry>(Sql_BlackList.Sql_Get_BLList_ByUser_In, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.CfgRetrieval, ErrorLevel.Critical);
                throw;
            }

            return blackListEntryList;
        }

        #endregion

        // ====================================================================================================
        

        #region Configuration

        /// <summary>
        /// Retrieve specific configuration value.
        /// </summary>
        /// <returns></returns>
        public string GetConfigValueByID(long id, string cfgID)
        {
            string cfgValue = string.Empty;

            try
            {
                // The function is given a numeric owner id and a configuration key of up to 50
                // characters. Its result comes back through a return-value parameter sized for
                // 2000 characters.
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(FN_fxfn_CfgValue_get.pID, id, DbType.Int64),
                    new InputDataParameter(FN_fxfn_CfgValue_get.pConfigID, cfgID, DbType.String, 50),
                    new ReturnValueDataParameter(FN_fxfn_CfgValue_get.pConfigValue, null, DbType.String, 2000)
                };

                // After ExecuteFunction, the result is read back out of the same collection by
                // parameter name. This only works because dpc is the instance that was passed in.
                DbUtil.ExecuteFunction(FN_fxfn_CfgValue_get.FN_Name, dpc, _ConnStr);

                // The value is trimmed before it is returned. If the function yields DBNull,
                // ToString produces an empty string.
                cfgValue = dpc[FN_fxfn_CfgValue_get.pConfigValue].Value.ToString().Trim();

            }
            catch (Exception ex)
            {
                // Errors here are logged under CfgGateway, not CfgRetrieval like the neighbouring
                // methods.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.CfgGateway, ErrorLevel.Critical);
                throw;
            }

            return cfgValue;
        }

        #endregion

        #region Other Data Retrieval Methods


        /// <summary>
        /// Retrieve user identifier number by external system sync object ID.
        /// </summary>
        /// <param name="syncObjectID">Sync object ID. Mandatory</param>
        /// <returns></returns>
        public long GetUserIDBySyncObject(string syncObjectID)
        {
            // The "USER" literal is passed both to the database as the object type and to
            // GetIDBySyncObject's error-group choice.
            return GetIDBySyncObject(syncObjectID, "USER");
        }

        /// <summary>
        /// Retrieve contact identifier number by external system sync object ID.
        /// </summary>
        /// <param name="syncObjectID">Sync object ID. Mandatory</param>
        /// <returns></returns>
        public long GetContactIDBySyncObject(string syncObjectID)
        {
            // The same lookup as for users, with "CONTACT" as the object type.
            return GetIDBySyncObject(syncObjectID, "CONTACT");
        }

        /// <summary>
        /// Retrieve sync object internal identifier by external sync object ID.
        /// </summary>
        /// <param name="syncObjectID">Sync object ID. Mandatory</param>
        /// <param name="syncObjectType">Sync object type (i.e. "USER", "CONTACT", etc). Mandatory</param>
        /// <returns></returns>
        private long GetIDBySyncObject(string syncObjectID, string syncObjectType)
        {
            long id = 0;

            try
            {
                // The external id may be up to 255 characters and the type up to 10. The internal
                // id is returned through an Int64 return-value parameter.
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(FN_fxfn_ID_get_bySyncObjectID.pSyncObjectID, syncObjectID, DbType.String, 255),
                    new InputDataParameter(FN_fxfn_ID_get_bySyncObjectID.pSyncObjectType, syncObjectType, DbType.String, 10),
                    new ReturnValueDataParameter(FN_fxfn_ID_get_bySyncObjectID.pID, null, DbType.Int64)
                };

                DbUtil.ExecuteSP(FN_fxfn_ID_get_bySyncObjectID.FN_Name, dpc, _ConnStr);

                // Convert.ToInt64 turns a null parameter value into 0, which matches the 0 default
                // used when nothing is assigned.
                id = Convert.ToInt64(dpc[FN_fxfn_ID_get_bySyncObjectID.pID].Value);

            }
            catch (Exception ex)
            {
                // The error group is chosen by a case-insensitive match on the type: "user" or
                // "USER" logs under UserRetrieval, "contact" logs under ContactRetrieval, and any
                // other type falls through to SysRetrieval. ToUpperInvariant keeps the result the
                // same whatever the thread's culture is.
                if (syncObjectType.ToUpperInvariant().Equals("USER")) {
                    LoggerManager.LogError(_ConnStr, ex, ErrorGroup.UserRetrieval, ErrorLevel.Critical);
                }
                else if (syncObjectType.ToUpperInvariant().Equals("CONTACT"))
                {
                    LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ContactRetrieval, ErrorLevel.Critical);
                }
                else
                {
                    LoggerManager.LogError(_ConnStr, ex, ErrorGroup.SysRetrieval, ErrorLevel.Critical);
                }
                throw;
            }

            return id;
        }

        /// <summary>
        /// Retrieve specific email map record.
        /// </summary>
        /// <param name="emailMapID">System generated id. Mandatory</param>
        /// <returns></returns>
        public EmailMap GetEmailMapByID(int emailMapID)
        {
            EmailMap emailMap = null; ;

            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(Sql_Parameter.pParam, emailMapID, DbType.Int32)
                };

                // The email map id is bound as Int32 to match the int argument. This lookup
                // returns null whenever RetrieveObject does.
                emailMap = DbUtil.RetrieveObject<EmailMap>(Sql_Email_Map.Sql_Get_EmailMap_ByID, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.EmailMapRetrieval, ErrorLevel.Critical);
                throw;
            }

            return emailMap;
        }

        /// <summary>
        /// Retrieve email map list.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<dynamic> GetEmailMapDt()
        {
            IEnumerable<dynamic> items = Enumerable.Empty<dynamic>();

            try
            {
                DataParameterCollection dpc = new DataParameterCollection { };
                // The list query takes no arguments, so the collection is empty.
                items = DbUtil.Query(Sql_Email_Map.Sql_Get_EmailMapList, dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.EmailMapRetrieval, ErrorLevel.Critical);
                throw;
            }

            return items;
        }

        /// <summary>
        /// Retrieve matched email map list.
        /// </summary>
        /// <param name="extDomain">External domain keyword</param>
        /// <returns></returns>
        public List<EmailMap> SearchEmailMapList(string extDomain)
        {
            List<EmailMap> emailMapList = new List<EmailMap>();

            try
            {
                // The external domain keyword is passed verbatim, with size 256; no wildcards are
                // added here.
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(Sql_Parameter.pParam, extDomain, DbType.String, 256)
                };


                emailMapList = DbUtil.RetrieveObjectList<EmailMap>(Sql_Email_Map.Sql_Search_EmailMapList, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.EmailMapRetrieval, ErrorLevel.Critical);
                throw;
            }

            return emailMapList;
        }

        /// <summary>
        /// Retrieve specific external profile record.
        /// </summary>
        /// <param name="domainID">Domain id which ext profile belong to. Mandatory</param>
        /// <returns></returns>
        public ExtProfile GetExtProfileByID(long domainID)
        {
            ExtProfile extProfile = null;

            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64)
                };

                // The profile is looked up by the domain id it belongs to, bound under pParam as
                // Int64.
                extProfile = DbUtil.RetrieveObject<ExtProfile>(Sql_Ext_Profile.Sql_Get_ExtProfile_ByID, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ExtProfileRetrieval, ErrorLevel.Critical);
                throw;
            }

            return extProfile;
        }

        /// <summary>
        /// Retrieve list of ext profile with auto sync setting
        /// </summary>
        /// <param name="id">Sync sign</param>
        /// <returns></returns>
        public List<ExtProfile> GetAutoSyncProfilList(string id)
        {
            List<ExtProfile> extProfile = new List<ExtProfile>();

            try
            {
                // The sync sign goes to a stored procedure, not to SQL text, so the parameter name
                // comes from the procedure's constant class SP_fxsp_Domain_AutoSync_Profile_get.
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(SP_fxsp_Domain_AutoSync_Profile_get.pSyncSign, id, DbType.String, 255)
                };

                // RetrieveObjectListBySP runs the named procedure and maps its rows onto
                // ExtProfile.
                extProfile = DbUtil.RetrieveObjectListBySP<ExtProfile>
                    (SP_fxsp_Domain_AutoSync_Profile_get.SP_Name, dpc, _ConnStr);

            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ExtProfileRetrieval, ErrorLevel.Critical);
                throw;
            }

            return extProfile;
        }

        /// <summary>
        /// Retrieve specific printer record.
        /// </summary>
        /// <param name="printerID"></param>
        /// <returns></returns>
        public Printer GetPrinterByID(int printerID)
        {
            Printer printer = null;

            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(Sql_Parameter.pParam, printerID, DbType.Int32)
                };

                printer = DbUtil.RetrieveObject<Printer>(Sql_Printer.Sql_Get_Printer_ByID, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.PrinterRetrieval, ErrorLevel.Critical);
                throw;
            }

            return printer;
        }


        /// <summary>
        /// Retrieve domain printer list.
        /// </summary>
        /// <returns></returns>
        public List<Printer> GetPrinterList()
        {
            List<Printer> printerList = new List<Printer>();

            try
            {
                DataParameterCollection dpc = new DataParameterCollection { };
                // The list query takes no arguments and maps rows onto Printer.
                printerList = DbUtil.RetrieveObjectList<Printer>(Sql_Printer.Sql_Get_PrinterList, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                // This catch logs but does not rethrow. On failure, the method returns the empty
                // list it started with, so callers see the same result for a failed query as for a
                // domain with no printers.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.PrinterRetrieval, ErrorLevel.Critical);
            }

            return printerList;
        }

        /// <summary>		
        /// Retrieve printer list.
        /// </summary>		
        /// <returns></returns>		
        public IEnumerable<dynamic> GetPrinterDt()
        {
            IEnumerable<dynamic> items = Enumerable.Empty<dynamic>();

            try
            {
                DataParameterCollection dpc = new DataParameterCollection { };
                // This runs the same query as GetPrinterList but returns dynamic rows. Unlike
                // GetPrinterList, this method rethrows after logging.
                items = DbUtil.Query(Sql_Printer.Sql_Get_PrinterList, dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.PrinterRetrieval, ErrorLevel.Critical);
                throw;
            }

            return items;
        }

        /// <summary>
        /// Retrieve printer id by printer label and domain identidier.
        /// </summary>
        /// <param name="printerLabel">Printer label. Mandatory</param>
        /// <param name="domainID">Domain idenidfier. Mandatory</param>
        /// <returns>Return printer id (or 0 if null).</returns>
        public int GetPrinterID(string printerLabel, long domainID)
        {
            int printerID = 0;

            // The collection is built before the try block, so an exception while binding is not
            // logged here. The domain id goes to pParam and the label to pParam1, which is the
            // reverse of the signature order.
            DataParameterCollection dpc = new DataParameterCollection
            {
                new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64),
                new InputDataParameter(Sql_Parameter.pParam1, printerLabel, DbType.String, 256)
            };

            try
            {
                // The using block disposes the reader wrapper whether the read succeeds or throws.
                using (var reader = DbUtil.ExecuteReader(Sql_Printer.Sql_Get_Printer_ByLabelAndDomain, dpc, _ConnStr))
                {
                    // Only the first row is read, and its first column must be an Int32 for
                    // GetInt32. With no row, printerID stays 0, which is the "0 if null" result
                    // the documentation promises.
                    if (reader.DataReader.Read())
                        printerID = reader.DataReader.GetInt32(0);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.PrinterRetrieval, ErrorLevel.Critical);
                throw;
            }

            return printerID;
        }

        /// <summary>
        /// Retrieve specific purge profile record.
        /// </summary>
        /// <param name="domainID"></param>
        /// <returns></returns>
        public PurgeProfile GetPurgeProfileByID(long domainID)
        {
            PurgeProfile purgeProfile = null;

            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int32)
                };

                // The purge profile for the given domain is mapped by RetrieveObject. A null
                // result is passed straight to the caller.
                purgeProfile = DbUtil.RetrieveObject<PurgeProfile>(Sql_Purge.Sql_Get_PurgeProfile, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.PurgeRetrieval, ErrorLevel.Critical);
                throw;
            }

            return purgeProfile;
        }

        /// <summary>
        /// Retrieve specific template record with/without raw component list.
        /// </summary>
        /// <param name="templateID">Template id. Mandatory</param>
        /// <param name="inclComponent">Indicate to include raw component or not. Mandatory</param>
        /// <returns></returns>
        public Template GetTemplateByID(long templateID, bool inclComponent = false)
        {
            Template template = null;

            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(Sql_Parameter.pParam, templateID, DbType.Int64)
                };

                // The template row is fetched first. The component list is loaded only afterwards,
                // and only when needed.
                template = DbUtil.RetrieveObject<Template>(Sql_Template.Sql_Get_Template_ByID, dpc, _ConnStr);

                // The components are loaded only when the template exists and inclComponent is
                // true. This means a missing template never triggers the second query, and the
                // default call returns ComponentList as RetrieveObject left it.
                if (template != null && inclComponent)
                {
                    // The same parameter collection, which binds the template id under pParam, is
                    // reused for the component query, so Sql_Get_ComponentList_ByTempl must use
                    // the same parameter name.
                    template.ComponentList = DbUtil.RetrieveObjectList<RawComponent>(Sql_Template.Sql_Get_ComponentList_ByTempl, dpc, _ConnStr);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.TemplateRetrieval, ErrorLevel.Critical);
                throw;
            }

            return template;
        }

        /// <summary>
        /// Retrieve template list by domain identifier.
        /// </summary>
        /// <param name="domainID">Domain identifier. Mandatory</param>
        /// <returns></returns>
        public List<Template> GetTemplateListByDomain(long domainID)
        {
            List<Template> _dataList = new List<Template>();

            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64)
                };

                // This runs the same query as GetTemplateDtByDomain, but the rows are mapped onto
                // Template.
                _dataList = DbUtil.RetrieveObjectList<Template>(Sql_Template.Sql_Get_TemplateList_ByDomain, dpc, _ConnStr);

            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.TemplateRetrieval, ErrorLevel.Critical);
                throw;
            }

            return _dataList;
        }


        /// <summary>
        /// Retrieve template list by domain identifier.
        /// </summary>
        /// <param name="domainID">Domain identifier. Mandatory</param>
        /// <returns></returns>
        public IEnumerable<dynamic> GetTemplateDtByDomain(long domainID)
        {
            IEnumerable<dynamic> items = Enumerable.Empty<dynamic>();

            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64)
                };

                // The same query as GetTemplateListByDomain, returned as dynamic rows instead of
                // Template objects.
                items = DbUtil.Query(Sql_Template.Sql_Get_TemplateList_ByDomain, dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.TemplateRetrieval, ErrorLevel.Critical);
                throw;
            }

            return items;
        }

        /// <summary>
        /// Retrieve raw component list by template identifier and address type.
        /// </summary>
        /// <param name="templateID">Template identifier. Mandatory</param>
        /// <param name="addrTypeID">Add address type identifier. Mandatory</param>
        /// <returns></returns>
        public List<RawComponent> GetRawComponentList(long templateID, int addrTypeID)
        {
            List<RawComponent> _dataList = new List<RawComponent>();

            try
            {
                // The template id is bound under pParam as Int64 and the address type under
                // pParam1 as Int32, and both filter the raw component query.
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(Sql_Parameter.pParam, templateID, DbType.Int64),
                    new InputDataParameter(Sql_Parameter.pParam1, addrTypeID, DbType.Int32)
                };

                _dataList = DbUtil.RetrieveObjectList<RawComponent>(Sql_Template.Sql_Get_RawComponent_List, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.TemplateRetrieval, ErrorLevel.Critical);
                throw;
            }

            return _dataList;
        }

        /// <summary>
        /// Retrieve template HTTP header list by data identifier.
        /// </summary>
        /// <param name="templateID">Data identifier. Mandatory</param>
        /// <returns></returns>
        public List<TemplateHTTPHeader> GetTemplateHTTPHeaders(long templateID)
        {
            List<TemplateHTTPHeader> _dataList = new List<TemplateHTTPHeader>();

            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(Sql_Parameter.pParam, templateID, DbType.Int64)
                };

                // The template id is bound under pParam for the header query, and each row is
                // mapped onto TemplateHTTPHeader.
                _dataList = DbUtil.RetrieveObjectList<TemplateHTTPHeader>(Sql_Template.Sql_Get_Template_HTTPHeaders_ByDataID, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.TemplateRetrieval, ErrorLevel.Critical);
                throw;
            }

            return _dataList;
        }

        /// <summary>
        /// Retrieve specific tracking configuration record.
        /// </summary>
        /// <param name="cfgID"></param>
        /// <returns></returns>
        public TrackCfg GetConfigByID(long cfgID)
        {
            TrackCfg trackCfg = null;

            try
            {
                DataParameterCollection dpc = new DataParameterCollection   
                {                    
                    new InputDataParameter(Sql_Parameter.pParam, cfgID, DbType.Int64)                    
                };         

                // A single tracking configuration is fetched by its Int64 id. A null result is
                // passed through unchanged.
                trackCfg = DbUtil.RetrieveObject<TrackCfg>(Sql_Track.Sql_Get_TrackCfg_ByID, dpc, _ConnStr);              
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.TrackRetrieval, ErrorLevel.Critical);
                throw;
            }

            return trackCfg;
        }


        /// <summary>
        /// Retrieve track configuration list by domain id.
        /// </summary>
        /// <param name="domainID"></param>
        /// <returns></returns>
        public List<TrackCfg> GetConfigListByDomain(long domainID)
        {
            List<TrackCfg> trackCfgList = new List<TrackCfg>();

            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64)
                };

                // This runs the same query as GetConfigDtByDomain, but the rows are mapped onto
                // TrackCfg.
                trackCfgList = DbUtil.RetrieveObjectList<TrackCfg>(Sql_Track.Sql_Get_TrackCfgList_ByDomain, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.TrackRetrieval, ErrorLevel.Critical);
                throw;
            }

            return trackCfgList;
        }

        /// <summary>		
        /// Retrieve track configuration list by domain id.
        /// </summary>		
        /// <param name="domainID"></param>		
        /// <returns></returns>		
        public IEnumerable<dynamic> GetConfigDtByDomain(long domainID)
        {
            IEnumerable<dynamic> items = Enumerable.Empty<dynamic>();

            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64)
                };

                // The same query as GetConfigListByDomain, returned as dynamic rows.
                items = DbUtil.Query(Sql_Track.Sql_Get_TrackCfgList_ByDomain, dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.TrackRetrieval, ErrorLevel.Critical);
                throw;
            }

            return items;
        }

        /// <summary>
        /// Retrieve track configuration list by user id, including delivered and in processing message.
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        public List<TrackRec> GetConfigListByUser(long userID)
        {
            List<TrackRec> trackRecList = new List<TrackRec>();

            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64)
                };

                // The rows are mapped onto TrackRec, not TrackCfg, so the columns of
                // Sql_Get_TrackCfgList_ByUser must match TrackRec's properties.
                trackRecList = DbUtil.RetrieveObjectList<TrackRec>(Sql_Track.Sql_Get_TrackCfgList_ByUser, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.TrackRetrieval, ErrorLevel.Critical);
                throw;
            }

            return trackRecList;
        }

        /// <summary>
        /// Retrieve specific track dictionary record.
        /// </summary>
        /// <param name="dictID"></param>
        /// <returns></returns>
        public TrackDict GetDictByID(int dictID)
        {
            TrackDict trackDict = null;

            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(Sql_Parameter.pParam, dictID, DbType.Int32)
                };

                // Dictionary ids are int, so this method and the other dictionary-value methods
                // bind them as Int32.
                trackDict = DbUtil.RetrieveObject<TrackDict>(Sql_Track.Sql_Get_TrackDict_ByID, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.TrackRetrieval, ErrorLevel.Critical);
                throw;
            }

            return trackDict;
        }


        /// <summary>
        /// Retrieve track dictionary list by domain id. 
        /// </summary>
        /// <param name="domainID"></param>
        /// <returns></returns>
        public List<TrackDict> GetDictListByDomain(long domainID)
        {
            List<TrackDict> trackDictList = new List<TrackDict>();

            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64)
                };

                // This runs the same query as GetDictDtByDomain, but the rows are mapped onto
                // TrackDict.
                trackDictList = DbUtil.RetrieveObjectList<TrackDict>(Sql_Track.Sql_Get_TrackDictList_ByDomain, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.TrackRetrieval, ErrorLevel.Critical);
                throw;
            }

            return trackDictList;
        }


        /// <summary>
        /// Retrieve track dictionary list by domain id. 
        /// </summary>
        /// <param name="domainID"></param>
        /// <returns></returns>
        public IEnumerable<dynamic> GetDictDtByDomain(long domainID)
        {
            IEnumerable<dynamic> trackDictList = Enumerable.Empty<dynamic>();

            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64)
                };

                // The same query as GetDictListByDomain, returned as dynamic rows.
                trackDictList = DbUtil.Query(Sql_Track.Sql_Get_TrackDictList_ByDomain, dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.TrackRetrieval, ErrorLevel.Critical);
                throw;
            }

            return trackDictList;
        }


        /// <summary>
        /// Retrieve track dictionary value list by track dictionary identifier.
        /// </summary>
        /// <param name="dictID"></param>
        /// <returns></returns>
        public List<TrackDictValue> GetDictValueListByDict(int dictID)
        {
            List<TrackDictValue> trackDictValueList = new List<TrackDictValue>();

            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(Sql_Parameter.pParam, dictID, DbType.Int32)
                };

                // This runs the same query as GetDictValueDtByDict, but the rows are mapped onto
                // TrackDictValue.
                trackDictValueList = DbUtil.RetrieveObjectList<TrackDictValue>(Sql_Track.Sql_Get_TrackDictValueList_ByTrackDict, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.TrackRetrieval, ErrorLevel.Critical);
                throw;
            }

            return trackDictValueList;
        }

        /// <summary>
        /// Retrieve track dictionary value list by track dictionary identifier.
        /// </summary>
        /// <param name="dictID"></param>
        /// <returns></returns>
        public IEnumerable<dynamic> GetDictValueDtByDict(int dictID)
        {
            IEnumerable<dynamic> trackDictValueList = Enumerable.Empty<dynamic>();

            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(Sql_Parameter.pParam, dictID, DbType.Int32)
                };

                // The same query as GetDictValueListByDict, returned as dynamic rows.
                trackDictValueList = DbUtil.Query(Sql_Track.Sql_Get_TrackDictValueList_ByTrackDict, dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.TrackRetrieval, ErrorLevel.Critical);
                throw;
            }

            return trackDictValueList;
        }


        /// <summary>
        /// Retrieve specific track dictionary value record.
        /// </summary>
        /// <param name="dictValueID"></param>
        /// <returns></returns>
        public TrackDictValue GetDictValue(int dictValueID)
        {
            TrackDictValue trackDictValue = null;

            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(Sql_Parameter.pParam, dictValueID, DbType.Int32)
                };

                // A single dictionary value is fetched by its Int32 id. The method returns null
                // whenever RetrieveObject does.
                trackDictValue = DbUtil.RetrieveObject<TrackDictValue>(Sql_Track.Sql_Get_TrackDictValue_ByID, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.TrackRetrieval, ErrorLevel.Critical);
                throw;
            }

            return trackDictValue;
        }

        /// <summary>
        /// Retrieve track dictionary value.
        /// </summary>
        /// <param name="dictValueID"></param>
        /// <returns></returns>
        public string GetTrackValue(int dictValueID)
        {
            string dictValue = string.Empty;

            try
            {
                // The value comes back through an output parameter sized for 255 characters.
                // GetConfigValueByID uses a function return value instead.
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(SP_fxsp_Msg_Track_Value_get.pDictValueID, dictValueID, DbType.Int32),
                    new OutputDataParameter(SP_fxsp_Msg_Track_Value_get.pTrackOutput, null, DbType.String, 255)
                };

                DbUtil.ExecuteSP(SP_fxsp_Msg_Track_Value_get.SP_Name, dpc, _ConnStr);
                // The output is read from dpc by name after ExecuteSP. Unlike GetConfigValueByID,
                // it is not trimmed, so any padding is kept. A DBNull output becomes "".
                dictValue = dpc[SP_fxsp_Msg_Track_Value_get.pTrackOutput].Value.ToString();
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.MsgTrackRetrieval, ErrorLevel.Critical);
                throw;
            }

            return dictValue;
        }
        #endregion
        // ====================================================================================================

        #region System

        /// <summary>
        /// Retrieve system information.
        /// </summary>
        /// <returns></returns>
        public SysSerial GetSystemInfo()
        {
            SysSerial sysInfo = null;

            try
            {
                // The serial query takes no arguments, so a new empty collection is passed inline.
                sysInfo = DbUtil.RetrieveObject<SysSerial>(Sql_System.Sql_Get_System_Serial, new DataParameterCollection { }, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.SysInfoRetrieval, ErrorLevel.Critical);
                throw;
            }

            return sysInfo;
        }


        /// <summary>
        /// Retrieve module status list.
        /// </summary>
        /// <returns></returns>
        public List<License> GetModuleStatus()
        {
            List<License> modulesStatusList = new List<License>();

            try
            {
                // Each module status row is mapped onto License. Failures are logged under
                // SysInfoRetrieval, like GetSystemInfo.
                modulesStatusList = DbUtil.RetrieveObjectList<License>(Sql_System.Sql_Get_ModuleStatus_List, new DataParameterCollection { }, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.SysInfoRetrieval, ErrorLevel.Critical);
                throw;
            }

            return modulesStatusList;
        }


        /// <summary>
        /// Retrieve system sequence value.
        /// </summary>
        /// <param name="seqID"></param>
        /// <param name="seqIncValue"></param>
        /// <returns></returns>
        public long GetSysSeqValue(int seqID, int seqIncValue)
        {
            long seqValue = 0;

            try
            {
                // The sequence id and the increment are input parameters. The resulting sequence
                // value comes back through an Int64 output parameter.
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(SP_fxsp_Sys_Seq_get.pSeqID, seqID, DbType.Int32),
                    new InputDataParameter(SP_fxsp_Sys_Seq_get.pSeqIncrementValue, seqIncValue, DbType.Int32),
                    new OutputDataParameter(SP_fxsp_Sys_Seq_get.pSeqValue, null, DbType.Int64)
                };

                DbUtil.ExecuteSP(SP_fxsp_Sys_Seq_get.SP_Name, dpc, _ConnStr);

                // Convert.ToInt64 turns a null output value into 0, the same as the default.
                seqValue = Convert.ToInt64(dpc[SP_fxsp_Sys_Seq_get.pSeqValue].Value);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.SysSeqRetrieval, ErrorLevel.Critical);
                throw;
            }

            return seqValue;
        }


        /// <summary>
        /// Retrieve system database version information.
        /// </summary>
        /// <returns></returns>
        public string GetDbVersion()
        {

            string VersionInfo = string.Empty;

            try
            {
                // The reader wrapper gives direct access to the first row's columns by name.
                using (var mConn = DbUtil.ExecuteReader(Sql_System.Sql_Get_DbVersion, new DataParameterCollection { }, _ConnStr))
                {
                    // The result of Read() is not checked. If there is no row, the indexer throws,
                    // and the catch below turns that into the fallback text.
                    mConn.DataReader.Read();
                    VersionInfo = mConn.DataReader["xversionno"].ToString().Trim();
                    // The reader and the connection are closed explicitly before the using block
                    // disposes the wrapper.
                    mConn.CloseReader();
                    mConn.CloseConnection();
                }
            }
            catch (Exception ex)
            {
                // This method does not rethrow. Any failure is logged and reported as the
                // localized DBUnavailable message in place of a version, so callers receive a
                // string either way.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.VersionRetrieval, ErrorLevel.Critical);
                VersionInfo = Global.ErrorMessage.DBUnavailable;
            }

            return VersionInfo;
        }


        /// <summary>
        /// Retrives welsarix library version.
        /// </summary>
        /// <returns></returns>
        public string GetFXCDLVersionInfo()
        {
            // This reports the version of the assembly that defines DL.IF.IDataConnector, as a
            // four-part Major.Minor.Build.Revision string. No database access is involved.
            return Assembly.GetAssembly(typeof(DL.IF.IDataConnector)).GetName().Version.ToString();
        }

        /// <summary>
        /// Retrives welsarix data library version.
        /// </summary>
        /// <returns></returns>
        public string GetFXCDLLibVersionInfo()
        {
            // This reports the version of the assembly that defines FN_fxfn_CfgValue_get, read
            // from the assembly metadata in the same way.
            return Assembly.GetAssembly(typeof(FN_fxfn_CfgValue_get)).GetName().Version.ToString();
        }
        #endregion



        /// <summary>
        /// Retrieve document signature.
        /// </summary>
        /// <param name="folderId">Folder ID. Mandatory</param>		
        /// <returns></returns>		
        public IEnumerable<dynamic> GetDocumentSignature(string folderId)
        {
            IEnumerable<dynamic> items = Enumerable.Empty<dynamic>();

            try
            {
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(Sql_Parameter.pParam, folderId, DbType.Int32)
                };
                // The folder id is bound under pParam for the signature query. Errors here are
                // logged under TransferRetrieval.
                items = DbUtil.Query(Sql_Annotation.Sql_Get_Signature_ByFolderID, dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.TransferRetrieval, ErrorLevel.Critical);
                throw;
            }

            return items;
        }


        /// <summary>		
        /// Retrieve latest migration version.
        /// </summary>		
        /// <returns></returns>		
        public string GetMigrationVersion()
        {
            string lastMigration = string.Empty;

            try
            {
                // This follows the same single-row read pattern as GetDbVersion, taking the
                // latestMigration column from the first row.
                using (var mConn = DbUtil.ExecuteReader(Sql_Migration.Sql_Get_LatestMigration, new DataParameterCollection { }, _ConnStr))
                {
                    mConn.DataReader.Read();
                    lastMigration = mConn.DataReader["latestMigration"].ToString().Trim();
                    mConn.CloseReader();
                    mConn.CloseConnection();
                }
            }
            catch (Exception ex)
            {
                // Like GetDbVersion, any failure, including an empty result, is logged and
                // replaced by the DBUnavailable message instead of being rethrown.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.VersionRetrieval, ErrorLevel.Critical);
                lastMigration = Global.ErrorMessage.DBUnavailable;
            }

            return lastMigration;
        }

        /// <summary>		
        /// Retrieve DID number pool list.
        /// </summary>		
        /// <returns></returns>		
        public IEnumerable<dynamic> GetDIDPoolDt(string filter)
        {
            IEnumerable<dynamic> items = Enumerable.Empty<dynamic>();

            try
            {
                // The filter is passed verbatim, with size 255. Errors are logged under
                // MessengerRetrieval.
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(Sql_Parameter.pParam, filter, DbType.String, 255)
                };
                items = DbUtil.Query(Sql_DIDPool.Sql_Get_DIDPool, dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.MessengerRetrieval, ErrorLevel.Critical);
                throw;
            }

            return items;
        }

        /// <summary>		
        /// Retrieve Fax Number list.
        /// </summary>		
        /// <param name="domainID"></param>		
        /// <param name="filter"></param>		
        /// <returns></returns>		
        public IEnumerable<dynamic> GetFaxNumbersDt(long domainID, string filter)
        {
            IEnumerable<dynamic> items = Enumerable.Empty<dynamic>();

            try
            {
                // The domain id goes to pParam and the filter to pParam1, following the signature
                // order. Like the DID pool query, failures are logged under MessengerRetrieval and
                // rethrown.
                DataParameterCollection dpc = new DataParameterCollection
                {
                    new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64),
                    new InputDataParameter(Sql_Parameter.pParam1, filter, DbType.String, 255)
                };
                items = DbUtil.Query(Sql_FaxNumbers.Sql_Get_FaxNumbers, dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.MessengerRetrieval, ErrorLevel.Critical);
                throw;
            }

            return items;
        }
    }
}
