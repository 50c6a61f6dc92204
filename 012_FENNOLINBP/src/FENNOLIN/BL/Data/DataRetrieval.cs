using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using FENNOLIN.BL.Object;
using FENNOLIN.DL.DC;
using FENNOLIN.DL.Lib.Query;
using FENNOLIN.Entity.Cfg;

namespace FENNOLIN.BL.Data
{
    /// <summary>
    /// The lookups the business processes read by kind (RetrieveTypes, XmlTypes): tree nodes,
    /// choice lists of a user or agent, the directory attribute maps. Each reads through the
    /// retrievals of the business layer with the connection of the settings.
    /// </summary>
    public static class DataRetrieval
    {
        private static DbConnectionString ConnStr { get { return new DbConnectionString(true); } }

        /// <summary>
        /// The active attribute maps of a directory provider ("AD.LDAP" reads those of "AD").
        /// </summary>
        public static List<SyncMap> GetSyncMapList(string provider)
        {
            string providerType = (provider ?? string.Empty).Split('.')[0].Trim();
            DataParameterCollection dpc = new DataParameterCollection { new InputDataParameter(Sql_Parameter.pParam, providerType, DbType.String, 50) };
            return DbUtil.RetrieveObjectList<SyncMap>(Sql_Data_Retrieval.Sql_Get_SyncMap_List_ByProv, dpc, ConnStr).Where(m => m.IsActive).ToList();
        }

        /// <summary>
        /// Tree nodes for id: the domains a user may see, a user's address books, document folders
        /// or message folders, or the recipient transactions of a message (with their columns as
        /// attributes). The kind is read by name, since callers name it in several ways.
        /// </summary>
        public static List<TreeViewData> GetTvDataList(XmlTypes xmlType, long id)
        {
            DbConnectionString connStr = ConnStr;
            switch (xmlType.ToString().ToUpperInvariant())
            {
                case "DOMAINLIST":
                case "DOMAIN":
                    return ProviderBL.CreateDmnRetrProvider(connStr).GetChildDomainListByUser(id)
                        .Select(d => new TreeViewData() { ID = d.DomainID, Name = d.DomainName, ParentID = d.ParentDomainID ?? 0 }).ToList();
                case "ADDRESSBOOK":
                    return UserAddrBooks(id).Cast<DictionaryEntry>()
                        .Select(e => new TreeViewData() { ID = Convert.ToInt64(e.Key), Name = Convert.ToString(e.Value) }).ToList();
                case "DOCUMENTFOLDERS":
                case "DOCUMENT":
                    return ProviderBL.CreateDocRetrProvider(connStr).GetDmnDocFolderListByUser(id)
                        .Select(f => new TreeViewData() { ID = f.FolderID, Name = f.FolderName, ParentID = f.ParentFolderID }).ToList();
                case "TRANSACTION":
                    DataParameterCollection dpc = new DataParameterCollection { new InputDataParameter(FENNOLIN.DL.Lib.Query.Sql_Parameter.pParam, id, DbType.Int64) };
                    return DbUtil.RetrieveObjectList<TreeViewData>(FENNOLIN.DL.Lib.Query.Sql_Message.Sql_Get_XsactList_ByMsg, dpc, true, connStr);
                default:
                    return ProviderBL.CreateDocRetrProvider(connStr).GetPFolderListByUser(id)
                        .Select(f => new TreeViewData() { ID = f.FolderID, Name = f.FolderName, ParentID = f.ParentFolderID }).ToList();
            }
        }

        /// <summary>
        /// General lists: a lookup list of the database (see Lists; the ones by group take the
        /// filter), the licensed ports of the channel group filter (AssignedPorts; key: channel ID,
        /// value: port), else the route tokens a routing rule may test (key: the token, value: its
        /// label).
        /// </summary>
        public static IDictionary GetGeneralDataSources(long userID, RetrieveTypes type, object filter)
        {
            if (type == RetrieveTypes.AssignedPorts)
                return ChannelList(FENNOLIN.DL.Lib.Query.Sql_Fax_Agent.Sql_Get_Assigned_LicChannelList_ByGroup, Convert.ToInt32(filter));
            return ListOf(type, UserLists.Contains(type) ? (object)userID : filter) ?? ProviderBL.CreateFaxRetrProvider(ConnStr).GetIBRouteTypeList();
        }

        /// <summary>
        /// The lookup lists of the database by kind (key: the ID, or the name of one-column lists;
        /// value: the label), in the order the query gives.
        /// </summary>
        private static readonly Dictionary<RetrieveTypes, string> Lists = new Dictionary<RetrieveTypes, string>
        {
            { RetrieveTypes.DestinationTypes, Sql_Data_Retrieval.Sql_Get_DestType_List },
            { RetrieveTypes.IBRouteTypes, Sql_Data_Retrieval.Sql_Get_IBRouteType_List },
            { RetrieveTypes.OBRouteTypes, Sql_Data_Retrieval.Sql_Get_OBRouteType_List },
            { RetrieveTypes.RouteServerType, Sql_Data_Retrieval.Sql_Get_ServerType_List },
            { RetrieveTypes.UserAddrTypes, Sql_Data_Retrieval.Sql_Get_AddrType_List },
            { RetrieveTypes.ContactAddrTypes, Sql_Data_Retrieval.Sql_Get_Contact_AddrType_List },
            { RetrieveTypes.DocumentTypes, Sql_Data_Retrieval.Sql_Get_DocType_List },
            { RetrieveTypes.Priority, Sql_Data_Retrieval.Sql_Get_Priority_List },
            { RetrieveTypes.Countries, Sql_Data_Retrieval.Sql_Get_Country_List },
            { RetrieveTypes.TokenGroups, Sql_Data_Retrieval.Sql_Get_TokenGrp_List },
            { RetrieveTypes.TokensByGroupID, Sql_Data_Retrieval.Sql_Get_TokenList_ByGrp },
            { RetrieveTypes.ExtConnectionTypes, Sql_Data_Retrieval.Sql_Get_ExtConnType_List },
            { RetrieveTypes.SyncIntervals, Sql_Data_Retrieval.Sql_Get_Interval_List },
            { RetrieveTypes.SyncProviderTypes, Sql_Data_Retrieval.Sql_Get_SyncProv_List },
            { RetrieveTypes.ActionGroups, Sql_Data_Retrieval.Sql_Get_ActionGrp_List },
            { RetrieveTypes.ActionTitles, Sql_Data_Retrieval.Sql_Get_ActionTitle_List },
            { RetrieveTypes.ActionTitlesByGrp, Sql_Data_Retrieval.Sql_Get_ActionTitle_List_ByGrp },
            // By user: what the user may choose.
            { RetrieveTypes.UserRoles, Sql_Data_Retrieval.Sql_Get_UserRole_List },
            { RetrieveTypes.Visibility, Sql_Data_Retrieval.Sql_Get_Visibility_List },
            { RetrieveTypes.OBAddrTypes, Sql_Data_Retrieval.Sql_Get_OB_AddrType_List },
            { RetrieveTypes.RecvFwdAddrTypes, Sql_Data_Retrieval.Sql_Get_RecvFwd_AddrType_List },
            { RetrieveTypes.MsgPriority, Sql_Data_Retrieval.Sql_Get_MsgPriority_List }
        };

        private static readonly RetrieveTypes[] UserLists = { RetrieveTypes.UserRoles, RetrieveTypes.Visibility, RetrieveTypes.OBAddrTypes, RetrieveTypes.RecvFwdAddrTypes, RetrieveTypes.MsgPriority };

        private static IDictionary ListOf(RetrieveTypes type, object param)
        {
            string sql;
            if (!Lists.TryGetValue(type, out sql))
                return null;
            IDictionary result = new ListDictionary();
            DataParameterCollection dpc = new DataParameterCollection { param is long ? new InputDataParameter(Sql_Parameter.pParam, param, DbType.Int64) : new InputDataParameter(Sql_Parameter.pParam, Convert.ToString(param), DbType.String) };
            using (DataConnector accessor = DbUtil.ExecuteReader(sql, dpc, ConnStr))
            {
                while (accessor.DataReader.Read())
                    result[accessor.DataReader.GetValue(accessor.DataReader.FieldCount > 1 ? 1 : 0)] = accessor.DataReader.GetValue(0);
            }
            return result;
        }

        /// <summary>
        /// The lists a user may choose from (the lookup lists above, those by user for this user),
        /// else the user's own address books (key: ID, value: name).
        /// </summary>
        public static IDictionary GetUserDataSources(long userID, RetrieveTypes type)
        {
            return ListOf(type, userID) ?? UserAddrBooks(userID);
        }

        private static IDictionary UserAddrBooks(long userID)
        {
            IDictionary result = new Hashtable();
            foreach (object row in ProviderBL.CreateABRetrProvider(ConnStr).GetUserAddrBookDt(userID))
            {
                IDictionary<string, object> r = (IDictionary<string, object>)row;
                result[r["xID"]] = r["xName"];
            }
            return result;
        }

        /// <summary>
        /// The channels of an agent (key: channel ID, value: module:port, or the port alone):
        /// its unlicensed ones (UnlicensedPorts), its licensed ones in no channel group
        /// (UnassignedPorts), else its licensed ones.
        /// </summary>
        public static IDictionary GetAgentDataSources(long userID, RetrieveTypes type, int agentID)
        {
            switch (type)
            {
                case RetrieveTypes.UnlicensedPorts:
                    return ChannelList(FENNOLIN.DL.Lib.Query.Sql_Fax_Agent.Sql_Get_UnlicChannelList_ByAgent, agentID);
                case RetrieveTypes.UnassignedPorts:
                    return ChannelList(FENNOLIN.DL.Lib.Query.Sql_Fax_Agent.Sql_Get_Unassigned_LicChannelList_ByAgent, agentID);
                default:
                    return ChannelList(FENNOLIN.DL.Lib.Query.Sql_Fax_Agent.Sql_Get_LicChannelList_ByAgent, agentID);
            }
        }

        /// <summary>
        /// Several lists of GetAgentDataSources at once, in the order asked.
        /// </summary>
        public static List<IDictionary> GetAgentDataSources(long userID, List<RetrieveTypes> types, int agentID)
        {
            return types.Select(t => GetAgentDataSources(userID, t, agentID)).ToList();
        }

        private static IDictionary ChannelList(string sql, int id)
        {
            DataParameterCollection dpc = new DataParameterCollection { new InputDataParameter(FENNOLIN.DL.Lib.Query.Sql_Parameter.pParam, id, DbType.Int32) };
            IDictionary result = new Hashtable();
            foreach (var chan in DbUtil.RetrieveObjectList<FENNOLIN.Entity.Fax.FaxChannel>(sql, dpc, ConnStr))
                result[chan.ChannelID] = string.IsNullOrEmpty(chan.ModuleNo) ? chan.PortNo.ToString() : string.Format("{0}:{1}", chan.ModuleNo, chan.PortNo);
            return result;
        }

        /// <summary>
        /// The server, port, configuration path and EFDR flag of a fax agent (keys xServerIP,
        /// xServerPort, xConfigurationPath, xEFDR); null when there is no such agent.
        /// </summary>
        public static IDictionary<string, object> GetFaxAgentInfo(string agentID)
        {
            int id;
            FENNOLIN.Entity.Fax.FaxAgent agent = int.TryParse(agentID, out id) ? ProviderBL.CreateFaxRetrProvider(ConnStr).GetAgentByID(id) : null;
            if (agent == null)
                return null;
            return new Dictionary<string, object>
            {
                { "xServerIP", agent.ServerIP }, { "xServerPort", agent.ServerPort }, { "xConfigurationPath", agent.ConfigurationPath }, { "xEFDR", agent.EFDR }
            };
        }

        /// <summary>
        /// The agent result a transmission ended with, found by its name: the error ID ("504") or
        /// the result text; null when none matches.
        /// </summary>
        public static FENNOLIN.Entity.Msg.MsgErrorInfo GetMsgErrorInfo(string errName)
        {
            if (string.IsNullOrWhiteSpace(errName))
                return null;
            DataParameterCollection dpc = new DataParameterCollection { new InputDataParameter(FENNOLIN.DL.Lib.Query.Sql_Parameter.pParam, errName.Trim(), DbType.String) };
            return DbUtil.RetrieveObject<FENNOLIN.Entity.Msg.MsgErrorInfo>(FENNOLIN.DL.Lib.Query.Sql_Data_Retrieval.Sql_Get_AgentResult_ByName, dpc, ConnStr);
        }

        /// <summary>
        /// The user's send page limit (FAX.SEND.PAGE.COUNT.LIMIT, 0 for none).
        /// </summary>
        public static FENNOLIN.BP.PageCount GetPageCount(long userID)
        {
            int limit;
            int.TryParse(ProviderBL.CreateCfgRetrProvider(ConnStr).GetConfigValueByID(userID, FENNOLIN.Entity.Lib.ConfigDictionary.FaxSendPageCountLimit), out limit);
            return new FENNOLIN.BP.PageCount() { PageLimit = limit };
        }
        /// <summary>
        /// Several lists of GetGeneralDataSources at once, in the order asked.
        /// </summary>
        public static List<IDictionary> GetGeneralDataSources(long userID, List<RetrieveTypes> types)
        {
            return GetGeneralDataSources(userID, types, null);
        }

        public static List<IDictionary> GetGeneralDataSources(long userID, List<RetrieveTypes> types, object filter)
        {
            return types.Select(t => GetGeneralDataSources(userID, t, filter)).ToList();
        }

        public static IDictionary GetGeneralDataSources(long userID, RetrieveTypes type)
        {
            return GetGeneralDataSources(userID, type, null);
        }

        /// <summary>
        /// Several lists of GetUserDataSources at once, in the order asked.
        /// </summary>
        public static List<IDictionary> GetUserDataSources(long userID, List<RetrieveTypes> types)
        {
            return types.Select(t => GetUserDataSources(userID, t)).ToList();
        }

        /// <summary>
        /// The address books a user sees in a domain (key: ID, value: name).
        /// </summary>
        public static IDictionary GetDomainDataSources(long userID, RetrieveTypes type, long domainID)
        {
            return GetUserDataSources(userID, type);
        }

        /// <summary>
        /// The names of a user's folders of one kind (1: personal folders, 2: address books,
        /// 3: document folders), so that a new folder can be given a name not yet taken.
        /// </summary>
        public static List<string> GetFolderNameList(long userID, int folderType)
        {
            switch (folderType)
            {
                case 2:
                    return UserAddrBooks(userID).Values.Cast<object>().Select(Convert.ToString).ToList();
                case 3:
                    return ProviderBL.CreateDocRetrProvider(ConnStr).GetDmnDocFolderListByUser(userID).Select(f => f.FolderName).ToList();
                default:
                    return ProviderBL.CreateDocRetrProvider(ConnStr).GetPFolderListByUser(userID).Select(f => f.FolderName).ToList();
            }
        }
    }
}
