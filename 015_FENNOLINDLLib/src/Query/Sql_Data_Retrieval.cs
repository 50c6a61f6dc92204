/*
 * Supplies fixed T-SQL text for lookup lists, token and sync-provider data, page usage and
 * transaction reports, as read-only static properties plus one builder method. Callers read a
 * property and bind the parameters named inside it, mostly a single @xParam; the page-count query
 * also needs @xParam1 and @xParam2, and the report needs @xUserID, @startDate and @endDate.
 * Members share nothing, so they can be used in any order. Most list queries return a label column
 * first and a key column second.
 */
namespace FENNOLIN.DL.Lib.Query {
    public static class Sql_Data_Retrieval {
        public static string Sql_Get_AgentResult_ByName {
            get { return @"SELECT xResultName,xDesc,xResultType,xResultContext 
									FROM dbo.fxtb_Agents_Results WITH (NOLOCK) 
									WHERE xResultName = @xParam;"; }
        }

		public static string Sql_Get_DestType_List {
            get { return "SELECT xDestTypeSelect, xDestTypeID FROM fxtb_Route_Dest_Types WITH (NOLOCK) ORDER BY xDestTypeID;"; }
        }

        public static string Sql_Get_IBRouteType_List {
            get { return @"SELECT xRouteTypeSelect,xRouteTypeToken 
									FROM dbo.fxtb_Route_Types WITH (NOLOCK) 
									WHERE xIsForInbound = 1;"; }
        }

        public static string Sql_Get_OBRouteType_List {
            get { return @"SELECT xRouteTypeSelect,xRouteTypeToken 
                  FROM dbo.fxtb_Route_Types WITH (NOLOCK) 
                  WHERE xIsForOutbound = 1;"; }
        }

        /// <summary>
        /// Address type ids 11 and 12 are left out of this list, while the contact variant further
        /// down omits only 11.
        /// </summary>
        public static string Sql_Get_AddrType_List {
            get { return @"SELECT xAddressTypeName,xAddressTypeID 
									FROM dbo.fxtb_Address_Types WITH (NOLOCK) 
									WHERE xAddressTypeID NOT IN (11,12) 
									ORDER BY xAddressTypeName;"; }
        }

        public static string Sql_Get_OB_AddrType_List {
            get { return @"SELECT e.xAddressTypeName,e.xAddressTypeID FROM (
									SELECT xAddressTypeID,xAddressTypeName, dbo.fxfn_User_Permission_get(@xParam,N'SEND.CTRL.USER_' + CONVERT(varchar(11),xAddressTypeID)) xIsAllow, xAddressCtrl   
									FROM dbo.fxtb_Address_Types WITH (NOLOCK) 
									WHERE xAddressCtrl IS NOT NULL ) e 
									WHERE e.xIsAllow = 1 
									ORDER BY e.xAddressCtrl;"; }
        }

        /// <summary>
        /// Uses the same per-type permission filter as the outbound list but with the forward key;
        /// it has no ORDER BY, so row order is left to the server.
        /// </summary>
        public static string Sql_Get_RecvFwd_AddrType_List {
            get { return @"SELECT e.xAddressTypeName,e.xAddressTypeID 
									FROM ( 
									SELECT xAddressTypeID,xAddressTypeName, dbo.fxfn_User_Permission_get(@xParam,N'RECV.CTRL.USER.FORWARD_' + CONVERT(varchar(11),xAddressTypeID)) xIsAllow, xAddressCtrl 
									FROM dbo.fxtb_Address_Types WITH (NOLOCK) 
									WHERE xAddressCtrl IS NOT NULL ) e 
									WHERE e.xIsAllow = 1;"; }
        }

        public static string Sql_Get_UserRole_List {
            get { return @"SELECT xRoleName, xRoleID
                  FROM dbo.fxtb_Users_Roles WITH (NOLOCK) 
                  WHERE xRoleID >= (SELECT xRoleID FROM dbo.fxtb_Users WITH (NOLOCK) WHERE xUserID = @xParam)   
                  ORDER BY xRoleID ;"; }
        }

        public static string Sql_Get_Visibility_List {
            get { return "SELECT xVisibilityLabel, xVisibilityID FROM dbo.fxfn_Visibility_Opt_get(@xParam) ORDER BY xVisibilityID;"; }
        }

		public static string Sql_Get_Interval_List {
            get { return @"SELECT i.xIntervalLabel, i.xIntervalType FROM dbo.fxtb_Intervals i WITH (NOLOCK) WHERE i.xIsActive = 1;"; }
        }

        /// <summary>
        /// Document type id 3 is left out of the list.
        /// </summary>
        public static string Sql_Get_DocType_List {
            get { return @"SELECT dt.xDocTypeName, dt.xDocTypeID 
										FROM dbo.fxtb_Documents_Types dt WITH (NOLOCK) 
										WHERE dt.xDocTypeID <> 3 
										ORDER BY dt.xDocTypeID;"; }
        }

        public static string Sql_Get_Priority_List {
            get { return "SELECT xPrioLabel, xPrioValue FROM dbo.fxtb_Priority_Levels WITH (NOLOCK) ORDER BY xPrioValue;"; }
        }

        /// <summary>
        /// Caps priority values at the user's QUEUE.PRIORITY setting, so a cap of 3 keeps every
        /// value up to 3, and a NULL setting makes the comparison fail and empties the list. Rows
        /// sort by xPrioLevel, unlike the full list, which sorts by xPrioValue.
        /// </summary>
        public static string Sql_Get_MsgPriority_List {
            get { return @"SELECT xPrioLabel,xPrioValue FROM dbo.fxtb_Priority_Levels WITH (NOLOCK) 
                  WHERE xPrioValue <= dbo.fxfn_User_Cfg_get(@xParam, N'QUEUE.PRIORITY')  
                  ORDER BY xPrioLevel;"; }
        }

        public static string Sql_Get_ServerType_List {
            get { return "SELECT xServerLabel, xServerType FROM dbo.fxtb_Route_Server_Types WITH(NOLOCK) ORDER BY xServerType;"; }
        }

        /// <summary>
        /// DISTINCT collapses country names repeated across rows into one entry each.
        /// </summary>
        public static string Sql_Get_Country_List {
            get { return "SELECT DISTINCT xName FROM dbo.fxtb_Telco_Countrys WITH (NOLOCK) ORDER BY xName;"; }
        }

        public static string Sql_Get_TokenGrp_List {
            get { return "SELECT xLabel, xTokenGrpID FROM dbo.fxtb_Token_Groups WITH(NOLOCK) ORDER BY xTokenGrpID;"; }
        }

        public static string Sql_Get_ExtConnType_List {
            get { return @"SELECT xExtConnTypeName, xExtConnTypeID
                  FROM dbo.fxtb_ExtConn_Type WITH(NOLOCK)
                  WHERE (xIsActive = 1) ORDER BY xExtConnTypeID;"; }
        }

        public static string Sql_Get_SyncProv_List {
            get { return "SELECT xProviderLabel,xProviderType FROM dbo.fxtb_Sync_Providers WHERE xIsActive = 1 ORDER BY xSeq;"; }
        }

        /// <summary>
        /// GROUP BY here only removes duplicates; rows with an empty group are dropped, and with no
        /// ORDER BY the order is unspecified.
        /// </summary>
        public static string Sql_Get_ActionGrp_List {
            get { return @"SELECT xActionGrp FROM dbo.fxtb_ActionTrail_Refs WHERE xActionGrp <> '' GROUP BY xActionGrp;"; }
        }

        public static string Sql_Get_ActionTitle_List_ByGrp {
            get { return @"SELECT xActionTitle 
								From dbo.fxtb_ActionTrail_Refs 
								WHERE xActionGrp = @xParam 
								GROUP BY xActionTitle 
								ORDER BY xActionTitle;"; }
        }

        public static string Sql_Get_ActionTitle_List {
            get { return @"SELECT xActionTitle 
									FROM dbo.fxtb_ActionTrail_Refs 
									WHERE xActionGrp <> '' 
									GROUP BY xActionTitle 
									ORDER BY xActionTitle;"; }
        }

        public static string Sql_Get_TokenList_ByGrp {
            get { return @"SELECT xTokenLabel, xTokenID 
                FROM dbo.fxtb_Tokens WITH(NOLOCK) 
                WHERE xTokenGrpID LIKE '%' + @xParam + '%' 
                ORDER BY xTokenLabel;"; }
        }

        /// <summary>
        /// SELECT * returns whatever columns the table has, so readers that address columns by
        /// position depend on its layout.
        /// </summary>
        public static string Sql_Get_TokenList {
            get { return "SELECT * FROM dbo.fxtb_Tokens WITH(NOLOCK);"; }
        }

        public static string Sql_Get_SyncMap_List_ByProv {
            get { return @"SELECT xSyncMapID, xProviderType, xIsActive, xUsageRef, xSyncMapName, xSyncMapLabel, xSyncMapValue
                  FROM fxtb_Sync_Maps WITH(NOLOCK)
                  WHERE xProviderType = @xParam;"; }
        }

        public static string Sql_Get_SyncProv_List_ByProv {
            get { return @"SELECT xProviderLabel, xProviderHeaderRef, xProviderSubRef, xProviderType
								FROM fxtb_Sync_Providers WITH(NOLOCK)
								WHERE xProviderType = @xParam;"; }
        }

        public static string Sql_Get_TokenQuery {
            get { return "SELECT xTokenGrpID, xSQL FROM dbo.fxfn_Token_Query_get(@xParam);"; }
        }

		public static string Sql_Get_Contact_AddrType_List {
            get { return @"SELECT xAddressTypeName,xAddressTypeID 
									FROM dbo.fxtb_Address_Types WITH (NOLOCK) 
									WHERE xAddressTypeID NOT IN (11) 
									ORDER BY xAddressTypeName;"; }
        }

        public static string Sql_Get_PageCount {
            get { return @"SELECT u.xUserID
      ,CASE WHEN ISNULL(c.xDisplayName,'') = '' THEN '( ' + dbo.fxfn_Domain_DomainName_get(c.xDomainID) + '\' + u.xUserName + ' )' ELSE  c.xDisplayName + ' ( ' + dbo.fxfn_Domain_DomainName_get(c.xDomainID) + '\' + u.xUserName + ' )' END xName
      ,ISNULL(z.xTotalPageSent,0) xTotalPageSent 
      ,ISNULL(z.xTotalPageReceived,0) xTotalPageReceived 
      ,ISNULL(z.xTotalPageSent,0) + ISNULL(z.xTotalPageReceived,0) xTotalUsage
FROM dbo.fxtb_Users u WITH (NOLOCK) 
      JOIN dbo.fxtb_Contacts c WITH (NOLOCK) ON (u.xUserID = c.xUserID AND c.xIsSelfContact = 1) 
      LEFT JOIN (
            SELECT v.xUserID
                  ,SUM(v.xTotalPageSent) xTotalPageSent 
                  ,SUM(v.xTotalPageReceived) xTotalPageReceived
            FROM (
            SELECT o.xUserID 
                  ,SUM(xs.xPageCountSent) xTotalPageSent
                  ,0 xTotalPageReceived
            FROM dbo.fxtb_Messages m WITH (NOLOCK) 
                  JOIN dbo.fxtb_Messages_Owners o WITH (NOLOCK) ON (m.xMessageID = o.xMessageID) 
                  JOIN dbo.fxvw_Msg_Xmit_Summary xs WITH (NOLOCK) ON (o.xMessageID = xs.xMessageID AND xs.xAddrTypeID IN (2,9,11))
            WHERE m.xMsgTypeID = 1 
                  AND m.xCrDate BETWEEN @xParam1 AND DATEADD(SECOND,1,@xParam2) 
                  AND m.xUserID = @xParam  
            GROUP BY o.xUserID
            UNION ALL
            SELECT o.xUserID 
                  ,0 xTotalPageSent 
                  ,SUM(xs.xPageCountSent) xTotalPageReceived
            FROM dbo.fxtb_Messages m WITH (NOLOCK) 
                  JOIN dbo.fxtb_Messages_Owners o WITH (NOLOCK) ON (m.xMessageID = o.xMessageID) 
                  JOIN dbo.fxvw_Msg_Xmit_Summary xs WITH (NOLOCK) ON (o.xMessageID = xs.xMessageID AND xs.xAddrTypeID IN (2,9,11))
            WHERE m.xMsgTypeID = 2 
                  AND m.xCrDate BETWEEN @xParam1 AND DATEADD(SECOND,1,@xParam2) 
                  AND o.xUserID = @xParam 
            GROUP BY o.xUserID) v 
      GROUP BY v.xUserID) z ON (u.xUserID = z.xUserID)
WHERE u.xUserID = @xParam  
ORDER BY c.xDisplayName ASC, u.xUserName ASC;"; }
        }

        public static string Sql_Get_TransactionReport(int msgType) {
            var baseSQL = @"SELECT
                        xMsgTransactID AS MessageTransactionId
                        ,xUserID AS UserId
                        ,xTransactCompleteDate AS CompleteDate
                        ,xMsgDisplayAddr AS DialNumber
                        ,xTotalPageSent AS PagesDelivered
                        ,xLocalCSID AS LocalId
                        ,xLastXmitCallerID AS CallerId
                        ,xLastXmitRemoteCSID AS RemoteId
                        ,xTransactStatusName AS FaxResult
                        ,xMessageID AS MessageId
						,xMsgNo AS MessageNo
                        ,xMsgTypeName AS Direction
                    FROM fxvw_Msg_UserOwn_Summary_Pr
                    WHERE xUserID = @xUserID
                        AND xGrantOwnerType = 1
						AND xBaseAddrTypeID = 2
                        AND xTransactCompleteDate BETWEEN @startDate AND @endDate";

            // A msgType of 0 returns the base query unchanged; any other value appends its digits,
            // so 2 adds " AND xMsgTypeID = 2".
            if (msgType != 0) {
                baseSQL = baseSQL + " AND xMsgTypeID = " + msgType.ToString();
            }

            return baseSQL;
        }

    }
}
