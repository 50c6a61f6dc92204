/*
 * Supplies fixed T-SQL text for delegation features as static read-only properties. Each property
 * returns a constant query that the caller runs after binding @xParam and, where the query uses
 * them, @xParam1 and @xParam2. The queries link delegators to delegatees through fxtb_Delg_Assign,
 * read delegation profiles from fxtb_Delg_Profile_Cfg, and read the delegation action trail. No
 * state is shared, and the properties can be read in any order.
 */
namespace FENNOLIN.DL.Lib
{
	namespace Query
	{
		public static class Sql_Delegate
		{
			public static string Sql_Get_DelegatorList
			{
				get
				{
					return @"SELECT u.xUserName ,dbo.fxfn_Domain_DomainName_get(u.xDomainID) xDomainName , xDelegator, xProfileID, u.xDomainID
										FROM dbo.fxtb_Delg_Assign da WITH (NOLOCK) 
										INNER JOIN dbo.fxtb_Users u WITH (NOLOCK) ON 
										(da.xDelegator = u.xUserID AND u.xIsUserActive = 1)
										WHERE xDelegatee = @xParam  OR xDelegatee IN (Select xGroupID From fxtb_Users_Group_Entrys WITH (NOLOCK)
										where xUserID = @xParam  )
										ORDER BY u.xUserName; ";
				}
			}

			public static string Sql_Get_DelgProfileList_ByUser
			{
				get
				{
					return @"SELECT c.xProfileID,c.xCrDate,c.xName,c.xDesc,c.xMoveToTrash,c.xForwardToUser,c.xForwardToFax,c.xPrint,c.xSend 
                  ,c.xResendMsg,c.xRetryFailed,c.xAssign,c.xDelete,c.xApproval,c.xTracking, c.xPersonalFolder 
                  ,(SELECT COUNT(a.xAssignID) FROM dbo.fxtb_Delg_Assign a WITH (NOLOCK) WHERE a.xProfileID = c.xProfileID) xDelegateeCount
				  ,c.xDownload, c.xViewImage
                  FROM dbo.fxtb_Delg_Profile_Cfg c WITH (NOLOCK) 
                  WHERE c.xUserID = @xParam 
                  ORDER BY c.xName ASC;";
				}
			}

			public static string Sql_Get_DelgProfile_ByID
			{
				get
				{
					return @"SELECT d.xProfileID
													,dbo.fxfn_User_DomainID_get(d.xUserID) AS xDomainID
													,dbo.fxfn_Domain_DomainName_get(dbo.fxfn_User_DomainID_get(d.xUserID)) xDomainName
													,d.xUserID
													,d.xCrDate
													,d.xName
													,d.xDesc
													,d.xMoveToTrash 
													,d.xForwardToUser 
													,d.xForwardToFax 
													,d.xPrint 
													,d.xSend  
													,d.xResendMsg 
													,d.xRetryFailed 
													,d.xAssign 
													,d.xDelete 
													,d.xApproval 
													,d.xTracking
													,d.xPersonalFolder
													,c.xDisplayName
													,d.xDownload 
													,d.xViewImage
													,dbo.fxfn_User_UserName_get(d.xUserID) AS xUserName
							FROM dbo.fxtb_Delg_Profile_Cfg d WITH (NOLOCK) 
													LEFT JOIN dbo.fxtb_Contacts c WITH (NOLOCK) ON (d.xUserID = c.xUserID AND c.xIsSelfContact = 1)
							WHERE xProfileID = @xParam;";
				}
			}

			public static string Sql_Get_DelegateeList
			{
				get
				{
					return @"SELECT a.xAssignID
											,u.xUserName
											,dbo.fxfn_Domain_DomainName_get(u.xDomainID) xDomainName 
											,CASE WHEN ISNULL(c.xDisplayName,'') = '' THEN '' ELSE c.xDisplayName + ' ' END + '( ' + u.xUserName + ' )' AS xName
								FROM dbo.fxtb_Delg_Assign a WITH (NOLOCK) 
											LEFT JOIN dbo.fxtb_Users u WITH (NOLOCK) ON (a.xDelegatee = u.xUserID) 
											LEFT JOIN dbo.fxtb_Contacts c WITH (NOLOCK) ON (a.xDelegatee = c.xUserID AND c.xIsSelfContact = 1)
								WHERE xDelegator = @xParam
											AND xProfileID = @xParam1 
								ORDER BY xName, u.xUserName;";
				}
			}

			public static string Sql_Get_UnassignedDelegateeList
			{
				get
				{
					return @"SELECT  u.xUserID,u.xUserName 
											,CASE WHEN ISNULL(c.xDisplayName,'') = '' THEN '' ELSE c.xDisplayName + ' ' END + '( ' + u.xUserName + ')' AS xName
								FROM dbo.fxtb_Users u WITH (NOLOCK) 
											LEFT JOIN dbo.fxtb_Contacts c WITH (NOLOCK) ON (u.xUserID = c.xUserID AND c.xIsSelfContact = 1) 
								WHERE u.xDomainID = @xParam  
											AND u.xUserID <> @xParam1 
											AND u.xIsUserActive = 1 
											AND NOT EXISTS (SELECT a.* FROM dbo.fxtb_Delg_Assign a WITH (NOLOCK) WHERE a.xDelegator = @xParam1 AND u.xUserID = a.xDelegatee)
								ORDER BY xName, u.xUserName;";
				}
			}

			public static string Sql_Search_UnassignedDelegateeList
			{
				get
				{
					return @"SELECT u.xUserID,u.xUserName 
											,CASE WHEN ISNULL(c.xDisplayName,'') = '' THEN '' ELSE c.xDisplayName + ' ' END + '( ' + u.xUserName + ')' AS xName
								FROM dbo.fxtb_Users u WITH (NOLOCK) 
											LEFT JOIN dbo.fxtb_Contacts c WITH (NOLOCK) ON (u.xUserID = c.xUserID AND c.xIsSelfContact = 1) 
								WHERE u.xDomainID = @xParam 
											AND u.xUserID <> @xParam1 
											AND u.xIsUserActive = 1 
											AND NOT EXISTS (SELECT a.* FROM dbo.fxtb_Delg_Assign a WITH (NOLOCK) WHERE a.xDelegator = @xParam1 AND u.xUserID = a.xDelegatee) 
											AND (u.xUserName LIKE @xParam2 OR c.xDisplayName LIKE @xParam2)
								ORDER BY xName, u.xUserName;";
				}
			}

			public static string Sql_Get_Delg_ActionTrailList
			{
				get
				{
					return @"SELECT xPriUserName xDelegatee 
									,xActionID 
									,xSecUserName xDelegator 
									,xActionDate 
									,xActionTitle 
									,xActionDesc 
									,xExtraComment
									FROM dbo.fxvw_ActionTrail_Summary 
									WHERE xActionSourceID = @xParam AND xActionGrp = 'Delegation' 
									ORDER BY xLogID DESC;";
				}
			}

			public static string Sql_Get_Delg_ActionTrailListExist
			{
				get
				{
					return @"IF EXISTS (SELECT TOP 1 xActionID
									FROM dbo.fxvw_ActionTrail_Summary 
									WHERE xActionSourceID = @xParam AND xActionGrp = 'Delegation') 
									BEGIN
									   SELECT 1 AS xesult
									END
									ELSE
									BEGIN
										SELECT 0 AS xResult
									END";
				}
			}

			public static string Sql_Get_Delegator_ByMsg
			{
				get
				{
					return @"SELECT TOP 1 CONVERT(varchar(50),a.xProfileID) + '|' + CONVERT(varchar(50),a.xDelegator) 
									FROM dbo.fxtb_Delg_Assign a WITH (NOLOCK) 
									WHERE a.xDelegatee = @xParam 
									AND EXISTS (
									SELECT 1 
									FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK) 
									WHERE o.xMessageID = @xParam1 AND o.xUserID = a.xDelegator);";
				}
			}

			public static string Sql_Get_Delegator_ByUserName
			{
				get
				{
					return @"SELECT TOP 1 CASE WHEN ua.xRoleID = 1 THEN u.xUserID 
							WHEN ua.xRoleID != 1 AND u.xDomainID = ua.xDomainId THEN u.xUserID 
								ELSE 1 END AS 'xUserID'
					FROM dbo.fxtb_Users u WITH (NOLOCK) 
					INNER JOIN dbo.fxtb_Domains_Joints j WITH (NOLOCK) ON (j.xJntChildDomainID = u.xDomainID) AND j.xJntParentDomainID = dbo.fxfn_DomainID_get(@xParam1)
					LEFT JOIN dbo.fxtb_Users ua ON ua.xUserID = @xParam1
					WHERE u.xUserName = @xParam;";
				}
			}

		}
	}
}
