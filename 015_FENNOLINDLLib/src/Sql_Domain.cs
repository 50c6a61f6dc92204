/*
 * Returns fixed T-SQL text for domain lookups as static read-only properties. The queries cover
 * single-domain details, domain lists built from the parent/child pairs in fxtb_Domains_Joints,
 * counts of active users per domain, and an id lookup by name. The caller binds @xParam where a
 * query uses it; no state is shared, and the properties can be read in any order.
 */
namespace FENNOLIN.DL.Lib
{
	namespace Query
	{
		public static class Sql_Domain
		{
			public static string Sql_Get_DomainInfo_ByID
			{
				get
				{
					return @"SELECT xDomainID, xDomainName, xParentDomainID, xDomainDesc, xLastEditDate, 
												xCrDate, xIsDomainActive, xSyncObjectID, 
                        dbo.fxfn_Domain_DomainName_get(xParentDomainID) AS xParentDomainName
                  FROM fxvw_Domains_ProfAndSett
                  WHERE xDomainID = @xParam;";
				}
			}

			/// <summary>
			/// Returns every domain and takes no parameter. It uses the same aliases as the
			/// child-domain lists, including a constant string 'false' for xIsAdded. Ordering by
			/// parent id first groups sibling domains together.
			/// </summary>
			public static string Sql_Get_AllDomainList
			{
				get
				{
					return @"SELECT xDomainName AS 'xName'
										, xDomainID AS 'xID'
										, xParentDomainID AS xParentID
										, 'false' AS xIsAdded 
										FROM fxtb_Domains 
										ORDER BY xParentDomainID, xDomainName;";
				}
			}

			public static string Sql_Get_ChildDomainList_ByID
			{
				get
				{
					return @"SELECT d.xDomainName AS 'xName'
									, dj.xJntChildDomainID AS 'xID'
									, d.xParentDomainID AS 'xParentID'
									, 'false' AS xIsAdded, d.xIsActive, d.xSyncObjectID
									FROM fxtb_Domains_Joints AS dj WITH (NOLOCK) LEFT OUTER JOIN 
									fxtb_Domains AS d WITH (NOLOCK) ON dj.xJntChildDomainID = d.xDomainID 
									WHERE (dj.xJntParentDomainID = @xParam) 
									ORDER BY d.xParentDomainID ASC, d.xDomainName ASC;";
				}
			}

			public static string Sql_Get_ChildDomainList_ByUser
			{
				get
				{
					return @"SELECT d.xDomainName AS 'xName'
									, dj.xJntChildDomainID AS 'xID'
									, d.xParentDomainID AS 'xParentID'
									, 'false' AS xIsAdded, d.xIsActive, d.xSyncObjectID, d.xDomainName, d.xDomainID 
									FROM fxtb_Domains_Joints AS dj WITH (NOLOCK) LEFT OUTER JOIN 
									fxtb_Domains AS d WITH (NOLOCK) ON dj.xJntChildDomainID = d.xDomainID 
									WHERE (dj.xJntParentDomainID IN (SELECT xDomainID FROM fxtb_Users WITH (NOLOCK) WHERE xUserID = @xParam)) 
									ORDER BY d.xParentDomainID ASC, d.xDomainName ASC;";
				}
			}

			public static string Sql_Get_Domain_Summary
			{
				get
				{
					return @"SELECT jnt.xTotalUser,jnt.xTotalSyncUser,jnt.xTotalNonSyncUser 
              FROM  
              (SELECT j.*
                          ,ISNULL(a.xTotalUser,0) AS xTotalUser
                          ,ISNULL(b.xTotalSyncUser,0) AS xTotalSyncUser
                          ,ISNULL(c.xTotalNonSyncUser,0) AS xTotalNonSyncUser  
              FROM fxtb_Domains_Joints j WITH (NOLOCK) 
                          LEFT JOIN (SELECT xDomainID,COUNT(xUserID) AS xTotalUser FROM dbo.fxtb_Users WITH (NOLOCK) WHERE xIsUserActive = 1 and xUserTypeID = 1 GROUP BY xDomainID) a ON (j.xJntChildDomainID = a.xDomainID)
                          LEFT JOIN (SELECT xDomainID,COUNT(xUserID) AS xTotalSyncUser FROM dbo.fxtb_Users WITH (NOLOCK) WHERE xIsUserActive = 1 and xUserTypeID = 1 AND xSyncObjectID <> '' GROUP BY xDomainID) b ON (j.xJntChildDomainID = b.xDomainID)
                          LEFT JOIN (SELECT xDomainID,COUNT(xUserID) AS xTotalNonSyncUser FROM dbo.fxtb_Users WITH (NOLOCK) WHERE xIsUserActive = 1 and xUserTypeID = 1 AND (xSyncObjectID IS NULL OR xSyncObjectID = '') GROUP BY xDomainID) c ON (j.xJntChildDomainID = c.xDomainID)
              WHERE j.xJntParentDomainID = @xParam) jnt  
              WHERE jnt.xJntChildDomainID = @xParam;";
				}
			}

			public static string Sql_Get_Domain_Summary_InclChild
			{
				get
				{
					return @"SELECT SUM(jnt.xTotalUser) AS xTotalUser
                        ,SUM(jnt.xTotalSyncUser) AS xTotalSyncUser
                        ,SUM(jnt.xTotalNonSyncUser) AS xTotalNonSyncUser
                  FROM  (SELECT j.*
                              ,ISNULL(a.xTotalUser,0) AS xTotalUser
                              ,ISNULL(b.xTotalSyncUser,0) AS xTotalSyncUser
                              ,ISNULL(c.xTotalNonSyncUser,0) AS xTotalNonSyncUser  
                  FROM fxtb_Domains_Joints j WITH (NOLOCK) 
                              LEFT JOIN (SELECT xDomainID,COUNT(xUserID) AS xTotalUser FROM dbo.fxtb_Users WITH (NOLOCK) WHERE xIsUserActive = 1 and xUserTypeID = 1 GROUP BY xDomainID) a ON (j.xJntChildDomainID = a.xDomainID)
                              LEFT JOIN (SELECT xDomainID,COUNT(xUserID) AS xTotalSyncUser FROM dbo.fxtb_Users WITH (NOLOCK) WHERE xIsUserActive = 1 and xUserTypeID = 1 AND xSyncObjectID <> '' GROUP BY xDomainID) b ON (j.xJntChildDomainID = b.xDomainID)
                              LEFT JOIN (SELECT xDomainID,COUNT(xUserID) AS xTotalNonSyncUser FROM dbo.fxtb_Users WITH (NOLOCK) WHERE xIsUserActive = 1 and xUserTypeID = 1 AND (xSyncObjectID IS NULL OR xSyncObjectID = '') GROUP BY xDomainID) c ON (j.xJntChildDomainID = c.xDomainID)
                  WHERE j.xJntParentDomainID = @xParam) jnt  
                  WHERE jnt.xJntParentDomainID = @xParam;";
				}
			}

			public static string Sql_Get_DomainID_ByName
			{
				get
				{
					return @"SELECT xDomainID FROM dbo.fxtb_Domains WHERE xDomainName = @xParam;";
				}
			}
		}
	}
}
