/*
 * Holds the SQL text for reading inbound and outbound routing rules as read-only static string
 * properties, and it runs nothing and keeps no state. Each getter returns a constant query, and
 * the caller binds its named parameters (@xParam, plus @xParam1 or @xPage and @xPageSize where
 * they appear) before running it. Inbound reads use either the view dbo.fxvw_Route_IB, which adds
 * display labels, or the raw table dbo.fxtb_Route_IB_Rules. Outbound reads use dbo.fxvw_Route_OB,
 * dbo.fxtb_Route_OB_Rules and its attempts table. Most reads use the NOLOCK hint, so they can
 * return uncommitted rows.
 */
namespace FENNOLIN.DL.Lib.Query
{
    /// <summary>
    /// Every member is a get-only property with a constant body, so each call returns the same
    /// text. Column names and aliases in these strings are the contract with whatever code reads
    /// the results by name.
    /// </summary>
    public static class Sql_Route_Rule
    {
        /// <summary>
        ///  Get List of All Inbound Routes
        /// </summary>
        public static string Sql_Get_AllIBRouteList
        {
            get
            {
                // Returns every inbound route, active or not, with the view's label columns. The
                // highest xPriority comes first, and ties have no set order.
                return @"SELECT xIBRouteID
                            ,xDestTypeID
                            ,xCrDate
                            ,xIsActive
                            ,xIsActiveLabel
                            ,xPriority
                            ,xPrioLabel
                            ,xDestTypeSelect
                            ,xDestExpr
                            ,xDestExprValue
                            ,xRouteByString
                            ,xRouteByStringExpr
                            ,xIsRestrict
                            ,xIsRestrictLabel
                            ,xValidDay
                            ,xValidBeginTime
                            ,xValidEndTime
                            ,xAllowLoopBack
                            ,xAllowLoopBackLabel
                            FROM dbo.fxvw_Route_IB WITH(NOLOCK) ORDER BY xPriority DESC;";
            }
        }

        /// <summary>
        ///  Get Paged List of Inbound Routes
        /// </summary>
        public static string Sql_Get_Paged_IBRouteList
        {
            get
            {
                // Numbers all rules by xIBRouteID in the CTE, then keeps the rows whose number
                // falls between the two bounds, inclusive. For example, @xPage = 11 and @xPageSize
                // = 20 return rows 11 through 20. The labels are built inline here rather than
                // read from the view. xAllowLoopBackLabel uses non-Unicode literals, while the
                // other labels use N'' strings.
                return @"
;WITH UserList AS 
(
	SELECT ROW_NUMBER() OVER (ORDER BY a.xIBRouteID) AS xTotal
		,a.xIBRouteID
		,a.xCrDate 
		,a.xIsActive 
		,CASE WHEN a.xIsActive = 1 THEN N'Yes' ELSE N'No' END AS xIsActiveLabel
		,a.xPriority 
		,dbo.fxfn_Priority_Level_get(a.xPriority) AS xPrioLabel
		,a.xDestTypeID 
		,(select b.xDestTypeSelect from dbo.fxtb_Route_Dest_Types b with (NOLOCK) where b.xDestTypeID = a.xDestTypeID) AS N'xDestTypeSelect' 
		,a.xDestExpr 
		,dbo.fxfn_Route_DestExpr_Value_get(a.xDestTypeID,a.xDestExpr) AS N'xDestExprValue'
		,a.xRouteByString 
		,dbo.fxfn_RouteByString_Expr_get(a.xRouteByString) xRouteByStringExpr 
		,a.xIsRestrict 
		,CASE WHEN a.xIsRestrict = 0 THEN N'No' ELSE N'Yes' END xIsRestrictLabel 
		,a.xValidDay 
		,a.xValidBeginTime 
		,a.xValidEndTime 
		,a.xAllowLoopBack  
		,CASE WHEN a.xAllowLoopBack = 0 THEN 'No' ELSE 'Yes' END xAllowLoopBackLabel 
	FROM dbo.fxtb_Route_IB_Rules a WITH (NOLOCK)
	
)
SELECT a.*
FROM UserList a
WHERE a.xTotal >= @xPage AND a.xTotal <= @xPageSize";
            }
        }

        /// <summary>
        /// Get IB Route by Route ID
        /// </summary>
        public static string Sql_Get_IBRoute_ByID
        {
            get
            {
                // Looks up one inbound route by primary key through the view. It returns one row
                // or an empty set when the ID does not exist.
                return @"SELECT xIBRouteID
                            ,xCrDate
                            ,xIsActive
                            ,xIsActiveLabel
                            ,xPriority
                            ,xPrioLabel
                            ,xDestTypeSelect
                            ,xDestTypeID
                            ,xDestExpr
                            ,xDestExprValue
                            ,xRouteByString
                            ,xRouteByStringExpr
                            ,xIsRestrict
                            ,xIsRestrictLabel
                            ,xValidDay
                            ,xValidBeginTime
                            ,xValidEndTime
                            ,xAllowLoopBack
                            ,xAllowLoopBackLabel
                         FROM dbo.fxvw_Route_IB WITH(NOLOCK) WHERE xIBRouteID=@xParam;";
            }
        }

        /// <summary>
        /// Get Queryable Inbound Route List
        /// </summary>
        public static string Sql_Get_IBRouteList
        {
            get
            {
                // Reads from the table-valued function dbo.fxfn_RIB_Rules_get() and keeps rows
                // whose loopback flag differs from @xParam. Sql_Get_IBRouteList_DP filters with
                // equality instead, so passing the same value to both splits the rules into two
                // disjoint sets.
                return @"SELECT xRowID
                            ,xIBRouteID 
			                ,xDestTypeID 
			                ,xDestExpr
			                ,xRouteByString 
			                ,xPriority 
			                ,xAllowLoopBack
			                ,xIsRestrict 
			                ,xValidDay
			                ,xValidBeginTime
			                ,xValidEndTime
                        FROM dbo.fxfn_RIB_Rules_get() WHERE xAllowLoopback <> @xParam;";
            }
        }

        /// <summary>
        /// Get IB Route List
        /// </summary>
        public static string Sql_Get_IBRouteList_2
        {
            get
            {
                // Only active rules are returned. xRowID ranks them by priority descending, with
                // xIBRouteID ascending as a tie-breaker, so two rules with priority 5 and IDs 3
                // and 8 get consecutive numbers, 3 first. The SELECT has no ORDER BY, so xRowID
                // gives the rank but not the order of the rows.
                return @"SELECT ROW_NUMBER() OVER (ORDER BY xPriority DESC, xIBRouteID ASC) xRowID 
											,xIBRouteID 
			                ,xDestTypeID 
			                ,xDestExpr
			                ,xRouteByString 
			                ,xPriority 
			                ,xAllowLoopBack
			                ,xIsRestrict 
			                ,xValidDay
			                ,xValidBeginTime
			                ,xValidEndTime
	                FROM dbo.fxtb_Route_IB_Rules WITH (NOLOCK) 
	                WHERE xIsActive = 1;";
            }
        }

        /// <summary>
        /// Get Queryable Inbound Route List DP
        /// </summary>
        public static string Sql_Get_IBRouteList_DP
        {
            get
            {
                // Same ranking and active-only filter as Sql_Get_IBRouteList_2, restricted to
                // rules whose loopback flag equals @xParam. The aliases drop the x prefix, and
                // DestExpr is renamed to DestExprID, so code that maps results by column name
                // depends on these exact aliases.
                return @"SELECT ROW_NUMBER() OVER (ORDER BY xPriority DESC, xIBRouteID ASC) xRowID 
											,xIBRouteID AS IBRouteID
			                ,xDestTypeID AS DestTypeID
			                ,xDestExpr AS DestExprID
			                ,xRouteByString AS RouteByString
			                ,xPriority AS Priority
			                ,xAllowLoopBack AS AllowLoopBack
			                ,xIsRestrict AS IsRestrict
			                ,xValidDay AS ValidDay
			                ,xValidBeginTime AS ValidBeginTime
			                ,xValidEndTime AS ValidEndTime 
	                FROM dbo.fxtb_Route_IB_Rules WITH (NOLOCK) 
	                WHERE xIsActive = 1 AND xAllowLoopback = @xParam;";
            }
        }

        /// <summary>
        /// Get IB Route List DP
        /// </summary>
        public static string Sql_Get_IBRouteList_2_DP
        {
            get
            {
                // This is the unfiltered counterpart of Sql_Get_IBRouteList_DP. It returns all
                // active rules with the same prefix-less aliases, whatever their loopback flag.
                return @"SELECT ROW_NUMBER() OVER (ORDER BY xPriority DESC, xIBRouteID ASC) xRowID 
											,xIBRouteID AS IBRouteID
			                ,xDestTypeID AS DestTypeID
			                ,xDestExpr AS DestExprID
			                ,xRouteByString AS RouteByString
			                ,xPriority AS Priority
			                ,xAllowLoopBack AS AllowLoopBack
			                ,xIsRestrict AS IsRestrict
			                ,xValidDay AS ValidDay
			                ,xValidBeginTime AS ValidBeginTime
			                ,xValidEndTime AS ValidEndTime 
	                FROM dbo.fxtb_Route_IB_Rules WITH (NOLOCK) 
	                WHERE xIsActive = 1;";
            }
        }

        /// <summary>
        /// Get IB Route by Sync Object ID 
        /// </summary>
        public static string Sql_Get_IBRoute_BySyncObj
        {
            get
            {
                // Matches on xSyncObjectID rather than the route ID, so more than one row can come
                // back if several rules share that value. It returns raw table columns only, with
                // no labels or xRouteByString.
                return @"SELECT xIBRouteID 
                              ,xIsActive 
                              ,xPriority
                              ,xDestTypeID 
                              ,xDestExpr 
                              ,xIsRestrict 
                              ,xValidDay 
                              ,xValidBeginTime 
                              ,xValidEndTime 
															,xAllowLoopBack
                  FROM dbo.fxtb_Route_IB_Rules WITH (NOLOCK) 
                  WHERE xSyncObjectID = @xParam;";
            }
        }

        /// <summary>
        /// Get Filtered Inbound Route List
        /// </summary>
        public static string Sql_Filter_IBRouteList
        {
            get
            {
                // Substring search across two display columns of the view. @xParam first goes
                // through dbo.fxfn_WildCard_Filter and is then wrapped in % on both sides. A row
                // is kept if either column matches.
                return @"SELECT xIBRouteID
                            ,xCrDate
                            ,xIsActive
                            ,xIsActiveLabel
                            ,xPriority
                            ,xPrioLabel
                            ,xDestTypeSelect
                            ,xDestExpr
                            ,xDestTypeID
                            ,xDestExprValue
                            ,xRouteByString
                            ,xRouteByStringExpr
                            ,xIsRestrict
                            ,xIsRestrictLabel
                            ,xValidDay
                            ,xValidBeginTime
                            ,xValidEndTime
                            ,xAllowLoopBack
                            ,xAllowLoopBackLabel
									FROM dbo.fxvw_Route_IB WITH (NOLOCK) 
									WHERE (xDestExprValue LIKE '%' + dbo.fxfn_WildCard_Filter(@xParam) + '%'
										OR xRouteByStringExpr LIKE '%' + dbo.fxfn_WildCard_Filter(@xParam) + '%') 
									ORDER BY xPriority DESC;";
            }
        }

        /// <summary>
        /// Get IB Route List by Domain
        /// </summary>
        public static string Sql_Get_IBRouteList_ByDomain
        {
            get
            {
                // Keeps routes whose destination user's domain is a child of the parent domain
                // @xParam in dbo.fxtb_Domains_Joints. The WHERE clause compares
                // j.xJntChildDomainID with d.xDomainID. Because of that, rows where the left joins
                // found no user or domain (d.xDomainID is null) are removed. A route can appear
                // more than once if its domain has more than one matching joint row.
                return @"SELECT i.* FROM dbo.fxvw_Route_IB i WITH(NOLOCK) 
										LEFT JOIN dbo.fxtb_Users u WITH (NOLOCK) ON (i.xDestExpr = u.xUserID)
										LEFT JOIN dbo.fxtb_Domains d WITH (NOLOCK) ON (u.xDomainID = d.xDomainID)
												, dbo.fxtb_Domains_Joints j WITH (NOLOCK)
									WHERE j.xJntChildDomainID = d.xDomainID AND j.xJntParentDomainID = @xParam
									ORDER BY xPriority DESC;";
            }
        }

        /// <summary>
        /// Get Filtered IB Route List by Domain
        /// </summary>
        public static string Sql_Filter_IBRouteList_ByDomain
        {
            get
            {
                // Combines the text filter of Sql_Filter_IBRouteList with the domain restriction
                // of Sql_Get_IBRouteList_ByDomain. @xParam is the search text and @xParam1 is the
                // parent domain ID, so two parameters must be bound.
                return @"SELECT i.* 
									FROM dbo.fxvw_Route_IB i WITH (NOLOCK) 
										LEFT JOIN dbo.fxtb_Users u WITH (NOLOCK) ON (i.xDestExpr = u.xUserID)
										LEFT JOIN dbo.fxtb_Domains d WITH (NOLOCK) ON (u.xDomainID = d.xDomainID)
												, dbo.fxtb_Domains_Joints j WITH (NOLOCK)
									WHERE (xDestExprValue LIKE '%' + dbo.fxfn_WildCard_Filter(@xParam) + '%'
										OR xRouteByStringExpr LIKE '%' + dbo.fxfn_WildCard_Filter(@xParam) + '%') 
										AND j.xJntChildDomainID = d.xDomainID AND j.xJntParentDomainID = @xParam1
									ORDER BY xPriority DESC;";
            }
        }

        /// <summary>
        /// Get Inbound Routes by DID Pool
        /// </summary>
        public static string Sql_Get_IBRoute_ByDIDPool
        {
            get
            {
                // The inner join means only routes referenced by at least one fax number are
                // returned. A route linked to several numbers in the pool comes back once per
                // number, not once per route.
                return @"SELECT ib.xIBRouteID 
                                ,ib.xIsActive 
                                ,ib.xPriority
                                ,ib.xDestTypeID 
                                ,ib.xDestExpr
                                ,ib.xRouteByString
                                ,ib.xIsRestrict 
                                ,ib.xValidDay 
                                ,ib.xValidBeginTime 
                                ,ib.xValidEndTime 
			                    ,ib.xAllowLoopBack
                    FROM dbo.fxtb_Route_IB_Rules ib WITH (NOLOCK) 
                    INNER JOIN dbo.fxtb_FaxNumbers f WITH (NOLOCK) ON (ib.xIBRouteID = f.xInboundRouteID) 
                    WHERE xDIDPoolID = @xParam;";
            }
        }

        /// <summary>
        /// Get List of All Outbound Routes
        /// </summary>
        public static string Sql_Get_AllOBRouteList
        {
            get
            {
                // The derived table yields one row per route that has at least one active attempt,
                // because GROUP BY collapses multiple attempts. The left join therefore never
                // duplicates routes. The CASE turns a match into 'True' and a missing match (NULL)
                // into 'False'.
                return @"SELECT vob.*,CASE WHEN xAlternateNetRoute = 1 THEN 'True' ELSE 'False' END xAlternateNetRoute 
									FROM dbo.fxvw_Route_OB vob WITH(NOLOCK) 
										LEFT JOIN (SELECT xOBRouteID,1 xAlternateNetRoute
																	FROM dbo.fxtb_Route_OB_Rules_Attempts WITH (NOLOCK) 
																	WHERE xIsActive = 1 
																	GROUP BY xOBRouteID) b ON (vob.xOBRouteID = b.xOBRouteID) 
									ORDER BY vob.xPriority DESC;";
            }
        }

        /// <summary>
        /// Get Outbound Route by Route ID
        /// </summary>
        public static string Sql_Get_OBRoute_ByID
        {
            get
            {
                // Returns every view column for one outbound route, or no row when the ID does not
                // exist.
                return @"SELECT * FROM dbo.fxvw_Route_OB WITH(NOLOCK) WHERE xOBRouteID=@xParam;";
            }
        }

        /// <summary>
        /// Get Filtered Outbound Route List
        /// </summary>
        public static string Sql_Filter_OBRouteList
        {
            get
            {
                // Same alternate-route flag as Sql_Get_AllOBRouteList, but the literals are
                // lowercase 'true' and 'false'. The search text in @xParam is matched as a
                // substring against the agent name or the route-by expression, after passing
                // through dbo.fxfn_WildCard_Filter.
                return @"SELECT vob.*,CASE WHEN b.xAlternateNetRoute = 1 THEN 'true' ELSE 'false' END xAlternateNetRoute  
									FROM dbo.fxvw_Route_OB vob WITH(NOLOCK) 
										LEFT JOIN (SELECT xOBRouteID,1 xAlternateNetRoute
																FROM dbo.fxtb_Route_OB_Rules_Attempts WITH (NOLOCK) 
																WHERE xIsActive = 1 
																GROUP BY xOBRouteID) b ON (vob.xOBRouteID = b.xOBRouteID) 
									WHERE (vob.xAgentUniqueName LIKE '%' + dbo.fxfn_WildCard_Filter(@xParam) + '%' 
										OR vob.xRouteByStringExpr LIKE '%' + dbo.fxfn_WildCard_Filter(@xParam) + '%') ORDER BY vob.xPriority DESC;";
            }
        }

        /// <summary>
        /// Get Active Outbound Route List
        /// </summary>
        public static string Sql_Get_Active_OBRouteList
        {
            get
            {
                // Reads active outbound rules straight from the table, and both remote passwords
                // pass through dbo.fxfn_Decrypt under the aliases RmtPwd1 and RmtPwd2. Rows are
                // ordered by priority descending, and equal priorities are ordered by
                // xRouteByString descending.
                return @"SELECT xOBRouteID,xRouteByString,xIsRestrict,xValidDay,xValidBeginTime,xValidEndTime,
										xServerType,xRmtUsn1,dbo.fxfn_Decrypt(xRmtPwd1) RmtPwd1, xRmtUsn2, dbo.fxfn_Decrypt(xRmtPwd2) RmtPwd2,
										xPriority, xAgentID, xServerIP, xPortAssignMethod, xBoardID, xPortID, xOverridePriority,
										xOverridePriorityEnable 
									FROM dbo.fxtb_Route_OB_Rules WITH (NOLOCK) WHERE xIsActive = 1 
									ORDER BY xPriority DESC,xRouteByString DESC;";
            }
        }

        /// <summary>
        /// Get Outbound Route Attempt List
        /// </summary>
        public static string Sql_Get_OBRoute_AttemptList
        {
            get
            {
                // Lists every attempt for one outbound route, active or not, in xAttemptNo order.
                // xServerNameDef shows the agent name with the agent ID in parentheses when
                // xServerType is 1, for example "Name (7)". Otherwise it shows xServerIP. The left
                // join keeps attempts whose agent row is missing.
                return @"SELECT atp.*, dbo.fxfn_Decrypt(atp.xRmtPwd1) AS RmtPwd1, dbo.fxfn_Decrypt(atp.xRmtPwd2) AS RmtPwd2
								 ,CASE WHEN atp.xServerType = 1 THEN a.xServerName + ' (' + CONVERT(varchar,atp.xAgentID) + ')' ELSE atp.xServerIP END xServerNameDef
								FROM dbo.fxtb_Route_OB_Rules_Attempts atp WITH (NOLOCK) 
								 LEFT JOIN dbo.fxtb_Agents a WITH (NOLOCK) ON (atp.xAgentID = a.xAgentID) 
								WHERE atp.xOBRouteID = @xParam 
								ORDER BY atp.xAttemptNo ASC;";
            }
        }

        /// <summary>
        /// Get OB Route Attempt by ID
        /// </summary>
        public static string Sql_Get_OBRoute_Attempt_ByID
        {
            get
            {
                // Fetches a single attempt by its own ID, with decrypted password columns. This
                // query uses no NOLOCK hint and no dbo prefix, so it reads under the session's
                // normal locking and its default schema.
                return @"SELECT xAttemptID, xOBRouteID, xAttemptNo, xCrDate, xLastUpdDate, xLastUsedDate, xIsActive, xServerType, xAgentID, xServerIP, xPortAssignMethod, xBoardID, xPortID, 
                         xRmtUsn1, dbo.fxfn_Decrypt(xRmtPwd1) AS RmtPwd1, xRmtUsn2, dbo.fxfn_Decrypt(xRmtPwd2) AS RmtPwd2
									FROM fxtb_Route_OB_Rules_Attempts
									WHERE xAttemptID = @xParam";
            }
        }

        /// <summary>
        /// Count Active Outbound Route Attempt by OB Route Rule
        /// </summary>
        public static string Sql_Count_Active_OBRoute_Attempt_ByOBRoute
        {
            get
            {
                // COUNT(*) without GROUP BY always returns exactly one row, so a route with no
                // active attempts yields 0 rather than an empty result.
                return @"SELECT COUNT(*)  xOBRouteRuleAttemptCount
									FROM dbo.fxtb_Route_OB_Rules_Attempts WITH (NOLOCK) 
									WHERE xOBRouteID = @xParam AND xIsActive = 1;";
            }
        }
    }
}
