/*
 * Holds the SQL Server query text used to read user and user-group records, exposed as static
 * read-only string properties. Each getter only returns a constant verbatim string and runs
 * nothing itself, so callers execute the text and bind the parameters it names: mostly @xParam and
 * @xParam1, and @domainID, @blpID and @filter in the blacklist subscription queries. fxtb_Users
 * holds both single users (xUserTypeID 1) and groups (xUserTypeID 2). Group membership rows live
 * in fxtb_Users_Group_Entrys, and a user's own contact is the fxtb_Contacts row with
 * xIsSelfContact = 1. Get/Search pairs share columns and joins, and the Search form adds a LIKE
 * filter on the name.
 */
using System.Linq;

namespace FENNOLIN.DL.Lib.Query
{
    /// <summary>
    /// Static holder with no state, so the properties can be read in any order and any number of
    /// times; a changed column list or alias here changes what the caller's row mapping receives.
    /// </summary>
    public static class Sql_User
    {
        public static string Sql_Get_UserInfo_ByID
        {
            get
            {
                // ISNULL turns a missing sync object id into '' rather than NULL. xAuthType is
                // 'External' only when xIsExternalAuth = 1, so 0 and NULL both give 'Internal'.
                // This variant also returns xMfpSyncID, which the domain-scoped variant below does
                // not.
                return @"SELECT u.xUserID, u.xUsername, u.xUID, c.xDisplayName, c.xFirstName, c.xMiddleName, u.xUserTypeID, u.xDesc, c.xLastName, xCompName, u.xDomainID
							,dbo.fxfn_Domain_DomainName_get(u.xDomainID) xDomainName
							, u.xRoleID
							,dbo.fxfn_User_RoleName_Get(u.xRoleID) xUserRoleType
							,u.xIsMultipleLogin, u.xIsExternalAuth
							,dbo.fxfn_User_StatusDef_get(u.xIsUserActive) xUserStatusType
							,u.xIsUserActive, u.xUserCrDate, ISNULL(u.xSyncObjectID,'') xSyncObjectID, u.xSyncUserName 
							,dbo.fxfn_Address_TypeName_get(c.xPreferAddressTypeID) xPreferAddrTypeDef
							,CASE WHEN u.xIsExternalAuth = 1 THEN 'External' ELSE 'Internal' END xAuthType 
							,dbo.fxfn_User_Cfg_get(u.xUserID, N'COMPANY.NAME') xCompanyName
							,u.xLastLoginDate, u.xMfpSyncID
				FROM dbo.fxtb_Users u WITH (NOLOCK) 
							LEFT JOIN dbo.fxtb_Contacts c WITH (NOLOCK) ON (u.xUserID = c.xUserID AND c.xIsSelfContact = 1) 
				WHERE u.xUserID = @xParam;";
            }
        }
        
        public static string Sql_Get_UserInfo_ByIDandDomainId
        {
            get
            {
                // The recursive CTE starts at domain @xParam1 and repeatedly adds domains whose
                // xParentDomainID is already in the set. Example: with links 1 → 5 → 9 and
                // @xParam1 = 5, ret holds 5 and 9, so a user in domain 1 is excluded. A cycle in
                // the parent links would make the recursion stop with an error at SQL Server's
                // default limit of 100 levels.
                return @";WITH ret AS(
								SELECT  *
								FROM    [dbo].[fxtb_Domains]
								WHERE   xDomainID = @xParam1
								UNION ALL
								SELECT  t.*
								FROM    [dbo].[fxtb_Domains] t INNER JOIN
										ret r ON t.xParentDomainID = r.xDomainID
						)

						SELECT u.xUserID, u.xUsername, u.xUID, c.xDisplayName, c.xFirstName, c.xMiddleName, u.xUserTypeID, u.xDesc, c.xLastName, xCompName, u.xDomainID
										,dbo.fxfn_Domain_DomainName_get(u.xDomainID) xDomainName
										, u.xRoleID
										,dbo.fxfn_User_RoleName_Get(u.xRoleID) xUserRoleType
										,u.xIsMultipleLogin, u.xIsExternalAuth
										,dbo.fxfn_User_StatusDef_get(u.xIsUserActive) xUserStatusType
										,u.xIsUserActive, u.xUserCrDate, ISNULL(u.xSyncObjectID,'') xSyncObjectID, u.xSyncUserName 
										,dbo.fxfn_Address_TypeName_get(c.xPreferAddressTypeID) xPreferAddrTypeDef
										,CASE WHEN u.xIsExternalAuth = 1 THEN 'External' ELSE 'Internal' END xAuthType 
										,dbo.fxfn_User_Cfg_get(u.xUserID, N'COMPANY.NAME') xCompanyName
										,u.xLastLoginDate
							FROM dbo.fxtb_Users u WITH (NOLOCK) 
										LEFT JOIN dbo.fxtb_Contacts c WITH (NOLOCK) ON (u.xUserID = c.xUserID AND c.xIsSelfContact = 1) 
							WHERE u.xUserID = @xParam AND
								u.xDomainID IN (SELECT  Distinct xDomainID FROM ret);";
            }
        }

        public static string Sql_Get_UserGroup_ByID
        {
            get
            {
                return @"SELECT xUserID, xDomainID, xUserName, xRoleID, xUserTypeID, xIsMultipleLogin, 
									xIsExternalAuth, xIsUserActive, xUserCrDate, xSyncObjectID, 
									xSyncUserName, xDesc, xLastLoginDate, xLastSyncDate, xLastUpdateDate
					FROM fxtb_Users 
					WHERE xUserID = @xParam AND xUserTypeID = 2;";
            }
        }

        public static string Sql_Get_UserList_ByGrpID
        {
            get
            {
                // xName example: display name "Sales Desk" and user name "desk1" give "Sales Desk
                // ( desk1 )", and an empty or NULL display name gives "( desk1 )". A missing user
                // row makes the whole xName NULL, because concatenating NULL yields NULL under SQL
                // Server's default setting.
                return @"SELECT g.xRecUID, g.xUserID, u.xIsUserActive, u.xUserName, c.xDisplayName, u.xDomainID,
									CASE WHEN ISNULL(c.xDisplayName,'') = '' THEN '' ELSE c.xDisplayName + ' ' END + '( ' + u.xUserName + ' )' AS xName 
									FROM dbo.fxtb_Users_Group_Entrys AS g WITH (NOLOCK)  
										LEFT OUTER JOIN dbo.fxtb_Users AS u WITH (NOLOCK) ON u.xUserID = g.xUserID 
										LEFT JOIN dbo.fxtb_Contacts c WITH (NOLOCK) ON (u.xUserID = c.xUserID AND c.xIsSelfContact = 1)
									WHERE (g.xGroupID = @xParam) ORDER BY g.xRecUID;";
            }
        }

        public static string Sql_Get_ActiveUserList_ByGrpID
        {
            get
            {
                return @"SELECT u.xDomainID, u.xUserID, g.xRecUID, u.xUserName, c.xDisplayName
									FROM dbo.fxtb_Users_Group_Entrys AS g WITH (NOLOCK)  
										LEFT OUTER JOIN dbo.fxtb_Users AS u WITH (NOLOCK) ON u.xUserID = g.xUserID 
										LEFT JOIN dbo.fxtb_Contacts c WITH (NOLOCK) ON (u.xUserID = c.xUserID AND c.xIsSelfContact = 1)
                WHERE (g.xGroupID = @xParam) AND u.xIsUserActive = 1 ORDER BY g.xRecUID;";
            }
        }

        public static string Sql_Get_UserList_ByDomain
        {
            get
            {
                // xGroupInboundRoute concatenates one entry per group the user belongs to, using
                // FOR XML PATH(''). Groups whose route text is empty add nothing. STUFF then drops
                // the leading two characters: ", (grpA) r1, (grpB) r2" becomes "(grpA) r1, (grpB)
                // r2". With no group rows the subquery is NULL.
                return @"SELECT u.xUserID, u.xUserName, c.xDisplayName, c.xFirstName, c.xMiddleName
										,c.xLastName, c.xCompName, u.xDomainID, dbo.fxfn_Domain_DomainName_get(u.xDomainID) AS  xDomainName
										,u.xRoleID, u.xIsUserActive, u.xIsMultipleLogin, xIsExternalAuth
										,dbo.fxfn_User_StatusDef_get(u.xIsUserActive) AS  xUserStatusType
										,dbo.fxfn_User_RoleName_get(u.xRoleID) AS xUserRoleType
										,dbo.fxfn_IB_Route_Concat(u.xUserID) AS xInboundRoute 
										,idu.LockoutEndDateUtc
										,idu.AccessFailedCount
										,u.xUID
										,STUFF((SELECT CASE WHEN dbo.fxfn_IB_Route_Concat(ug.xGroupID) != ''
													THEN ', ' + '(' + g.xUserName + ') ' + dbo.fxfn_IB_Route_Concat(ug.xGroupID)
													ELSE ''
													END
												FROM dbo.fxtb_Users_Group_Entrys ug 
													JOIN dbo.fxtb_Users g ON ug.xGroupID = g.xUserID AND g.xUserTypeID = 2
													WHERE u.xUserID = ug.xUserID 
													FOR XML PATH(''), TYPE).value('.', 'NVARCHAR(MAX)'), 1, 2, '') AS xGroupInboundRoute
									FROM dbo.fxtb_Users u WITH (NOLOCK) 
											JOIN dbo.fxtb_Contacts c WITH (NOLOCK) ON (u.xUserID = c.xUserID AND c.xIsSelfContact = 1) 
											JOIN dbo.fxtb_iDUsers idu WITH (NOLOCK) ON (idu.Id = u.xUID)
									WHERE u.xDomainID = @xParam AND u.xUserTypeID = 1 
									ORDER BY u.xUserName;";
            }
        }

        public static string Sql_Search_UserList_ByDomain
        {
            get
            {
                // The '%' on both sides makes this a contains-match. An empty filtered value
                // matches every user name that is not NULL.
                return @"SELECT u.xUserID, u.xUserName, c.xDisplayName, c.xFirstName, c.xMiddleName
										,c.xLastName, c.xCompName, u.xDomainID, dbo.fxfn_Domain_DomainName_get(u.xDomainID) AS  xDomainName
										,u.xRoleID, u.xIsUserActive, u.xIsMultipleLogin, xIsExternalAuth
										,dbo.fxfn_User_StatusDef_get(u.xIsUserActive) AS  xUserStatusType
										,dbo.fxfn_User_RoleName_get(u.xRoleID) AS xUserRoleType 
										,dbo.fxfn_IB_Route_Concat(u.xUserID) AS xInboundRoute
										,idu.LockoutEndDateUtc
										,idu.AccessFailedCount
										,STUFF((SELECT CASE WHEN dbo.fxfn_IB_Route_Concat(ug.xGroupID) != ''
													THEN ', ' + '(' + g.xUserName + ') ' + dbo.fxfn_IB_Route_Concat(ug.xGroupID)
													ELSE ''
													END
												FROM dbo.fxtb_Users_Group_Entrys ug 
													JOIN dbo.fxtb_Users g ON ug.xGroupID = g.xUserID AND g.xUserTypeID = 2
													WHERE u.xUserID = ug.xUserID 
													FOR XML PATH(''), TYPE).value('.', 'NVARCHAR(MAX)'), 1, 2, '') AS xGroupInboundRoute
									FROM dbo.fxtb_Users u WITH (NOLOCK) 
											JOIN dbo.fxtb_Contacts c WITH (NOLOCK) ON (u.xUserID = c.xUserID AND c.xIsSelfContact = 1) 
											JOIN dbo.fxtb_iDUsers idu WITH (NOLOCK) ON (idu.Id = u.xUID)
									WHERE u.xDomainID = @xParam AND u.xUserTypeID = 1 
											AND u.xUserName LIKE '%' +  dbo.fxfn_WildCard_Filter(@xParam1) + '%' 
									ORDER BY u.xUserName;";
            }
        }

        public static string Sql_Get_ActiveUserList_ByDomain
        {
            get
            {
                // xReturnVal adds the domain: "Sales Desk" in domain D with user "desk1" gives
                // "Sales Desk ( D\desk1 )". The backslash is literal, because C# verbatim strings
                // do not treat it as an escape and in T-SQL '\' is a one-character string.
                return @"SELECT CASE WHEN ISNULL(c.xDisplayName,'') = '' THEN '' ELSE c.xDisplayName + ' ' END + '( ' + u.xUserName + ' )' AS xName
																,u.xUserID, u.xUserName, c.xDisplayName, c.xCompName, u.xDomainID, u.xRoleID
																,ISNULL(CASE WHEN ISNULL(c.xDisplayName,'') <> '' THEN c.xDisplayName + ' ' ELSE '' END, '') + '( '  + dbo.fxfn_Domain_DomainName_get(u.xDomainID) + '\' + u.xUserName + ' )' AS xReturnVal 
									FROM dbo.fxtb_Users u WITH (NOLOCK) 
													JOIN dbo.fxtb_Contacts c WITH (NOLOCK) ON (u.xUserID = c.xUserID AND c.xIsSelfContact = 1) 
									WHERE u.xDomainID = @xParam AND u.xUserTypeID = 1 AND u.xIsUserActive = 1 
									ORDER BY xName;";
            }
        }

        public static string Sql_Search_ActiveUserList_ByDomain
        {
            get
            {
                return @"SELECT  CASE WHEN ISNULL(c.xDisplayName,'') = '' THEN '' ELSE c.xDisplayName + ' ' END + '( ' + u.xUserName + ' )' AS xName
											,u.xUserID, u.xUserName, c.xCompName, u.xRoleID
											,ISNULL(CASE WHEN ISNULL(c.xDisplayName,'') <> '' THEN c.xDisplayName + ' ' ELSE '' END, '') + '( '  + dbo.fxfn_Domain_DomainName_get(u.xDomainID) + '\' + u.xUserName + ' )' AS xReturnVal 
								FROM dbo.fxtb_Users u WITH (NOLOCK) 
											JOIN dbo.fxtb_Contacts c WITH (NOLOCK) ON (u.xUserID = c.xUserID AND c.xIsSelfContact = 1) 
								WHERE u.xDomainID = @xParam AND u.xUserTypeID = 1  AND u.xIsUserActive = 1 
											AND u.xUserName LIKE '%' +  dbo.fxfn_WildCard_Filter(@xParam1) + '%' 
								ORDER BY xName;";
            }
        }

        public static string Sql_Get_ActiveUserList_ByDomain_NotGrp
        {
            get
            {
                // The LEFT JOIN keeps users with no self-contact; their xName is "( username )",
                // and they sort where SQL Server places NULL display names, which is first in
                // ascending order.
                return @"SELECT u.xUserID, u.xUserName, c.xDisplayName, u.xDomainID, 
									 CASE WHEN ISNULL(c.xDisplayName,'') = '' THEN '' ELSE c.xDisplayName + ' ' END + '( ' + u.xUserName + ' )' AS xName 
								FROM dbo.fxtb_Users u WITH (NOLOCK) 
									 LEFT JOIN dbo.fxtb_Contacts c WITH (NOLOCK) ON (u.xUserID = c.xUserID AND c.xIsSelfContact = 1)
								WHERE u.xDomainID = @xParam AND u.xUserTypeID = 1 AND u.xIsUserActive = 1 AND NOT EXISTS 
								(SELECT *
									 FROM dbo.fxtb_Users_Group_Entrys e 
										WHERE e.xUserID = u.xUserID AND e.xGroupID = @xParam1) 
								ORDER BY c.xDisplayName, u.xUserName;";
            }
        }

        public static string Sql_Get_UserGroup_byDomain
        {
            get
            {
                return @"SELECT xUserName ,xUserID, xDesc, xIsUserActive,
							dbo.fxfn_IB_Route_Concat(xUserID) AS xInboundRoute
                        FROM dbo.fxtb_Users WITH (NOLOCK) 
                        WHERE xDomainID = @xParam  
		                        AND xUserTypeID = 2 
                        ORDER BY xUserID;";
            }
        }

        public static string Sql_Search_UserGroup_byDomain
        {
            get
            {
                return @"SELECT xUserName ,xUserID, xDesc, xIsUserActive, xUserName As xName,
							dbo.fxfn_IB_Route_Concat(xUserID) AS xInboundRoute
                        FROM dbo.fxtb_Users WITH (NOLOCK) 
                        WHERE xDomainID = @xParam  
		                        AND xUserTypeID = 2 
										AND xUserName LIKE '%' +  dbo.fxfn_WildCard_Filter(@xParam1) + '%' 
                        ORDER BY xUserID;";
            }
        }

        public static string Sql_Get_ActiveUserGroup_byDomain
        {
            get
            {
                return @"SELECT xUserName ,xUserID, xDesc, xIsUserActive, xUserName As xName 
											,xUserName + ' ( ' + dbo.fxfn_Domain_DomainName_get(xDomainID) + ' )' AS xReturnVal 
								FROM dbo.fxtb_Users WITH (NOLOCK) 
								WHERE xDomainID = @xParam  
											AND xUserTypeID = 2 AND xIsUserActive = 1 
								ORDER BY xUserName;";
            }
        }

        public static string Sql_Search_ActiveUserGroup_byDomain
        {
            get
            {
                return @"SELECT xUserName ,xUserID, xDesc, xIsUserActive, xUserName As xName
											,xUserName + ' ( ' + dbo.fxfn_Domain_DomainName_get(xDomainID) + ' )' AS xReturnVal 
								FROM dbo.fxtb_Users WITH (NOLOCK) 
								WHERE xDomainID = @xParam  
											AND xUserTypeID = 2  AND xIsUserActive = 1 
											AND xUserName LIKE '%' +  dbo.fxfn_WildCard_Filter(@xParam1) + '%' 
								ORDER BY xUserName;";
            }
        }

        public static string Sql_Get_UserNameAndDomain
        {
            get
            {
                // Type 1 gives "Sales Desk ( D\desk1 )". Any other type, not only 2, falls to ELSE
                // and gives "grp(D\User Group)".
                return @"SELECT CASE WHEN xUserTypeID = 1 THEN ISNULL(CASE WHEN ISNULL(c.xDisplayName, '') <> '' THEN c.xDisplayName + ' ' ELSE '' END, '') 
												 + '( ' + dbo.fxfn_Domain_DomainName_get(u.xDomainID) + '\' + u.xUserName + ' )' ELSE xUserName + '(' + dbo.fxfn_Domain_DomainName_get(u.xDomainID) 
												 + '\' + N'User Group)' END AS xUser
										FROM fxtb_Users AS u WITH (NOLOCK) LEFT OUTER JOIN
												 fxtb_Contacts AS c WITH (NOLOCK) ON u.xUserID = c.xUserID AND c.xIsSelfContact = 1
										WHERE u.xUserID = @xParam";
            }
        }

        public static string Sql_IsUser_Active
        {
            get
            {
                return @"SELECT * FROM dbo.fxtb_Users WHERE xUserID = @xParam AND xIsUserActive = 1;";
            }
        }

        public static string Sql_Get_UserID_ByName
        {
            get
            {
                return @"SELECT xUserID 
              from dbo.fxtb_users WITH(NOLOCK)
                where xUsername = @xParam
                and xisuseractive = 1;";
            }
        }

        public static string Sql_Get_UserID_ByUserId
        {
            get
            {
                return @"SELECT xUserID 
              from dbo.fxtb_users WITH(NOLOCK)
                where xUserId = @xParam
                and xisuseractive = 1;";
            }
        }
        public static string Sql_Get_UserID_ByNameAndDomainId
        {
            get
            {
                return @";WITH ret AS(
								SELECT  *
								FROM    [dbo].[fxtb_Domains]
								WHERE   xDomainID = @xParam1
								UNION ALL
								SELECT  t.*
								FROM    [dbo].[fxtb_Domains] t INNER JOIN
										ret r ON t.xParentDomainID = r.xDomainID
						)

				SELECT xUserID 
					from dbo.fxtb_users WITH(NOLOCK)
					where xUsername = @xParam
						AND xisuseractive = 1 
						AND xDomainID IN (SELECT  Distinct xDomainID FROM ret);";
            }
        }
        
        public static string Sql_Get_UserID_ByUserIdAndDomainId
        {
            get
            {
                return @";WITH ret AS(
								SELECT  *
								FROM    [dbo].[fxtb_Domains]
								WHERE   xDomainID = @xParam1
								UNION ALL
								SELECT  t.*
								FROM    [dbo].[fxtb_Domains] t INNER JOIN
										ret r ON t.xParentDomainID = r.xDomainID
						)

				SELECT xUserID 
					from dbo.fxtb_users WITH(NOLOCK)
					where xUserId = @xParam
						AND xisuseractive = 1 
						AND xDomainID IN (SELECT  Distinct xDomainID FROM ret);";
            }
        }
        public static string Sql_Get_AllActiveUserList_ByDomain
        {
            get
            {
                // In this label the display name gets no trailing space: "Sales Desk (desk1)", or
                // " (desk1)" when the display name is empty. Type 2 gives "grp(User Group)", and
                // any other type gives NULL.
                return @"SELECT u.xUserID/*, dbo.fxfn_User_Display_get(u.xUserID) AS xReturnVal
										,dbo.fxfn_User_Display_get(u.xUserID) AS xName*/
										, u.xDomainID
										, (SELECT CASE WHEN xUserTypeID = 1 THEN ISNULL(CASE WHEN ISNULL(c.xDisplayName, '') <> '' THEN c.xDisplayName 
											ELSE '' END, '') + ' (' + u.xUserName + ')' WHEN xUserTypeID = 2 THEN xUserName + '(User Group)' END )   AS xName
									FROM fxtb_Users AS u WITH (NOLOCK) LEFT OUTER JOIN fxtb_Contacts AS c WITH (NOLOCK) ON u.xUserID = c.xUserID AND c.xIsSelfContact = 1
									WHERE (u.xDomainID = @xParam) AND (u.xIsUserActive = 1)
									ORDER BY xName";
            }
        }

        public static string Sql_Search_AllActiveUserList_ByDomain
        {
            get
            {
                // For a group with no contact, c.xDisplayName is NULL and its LIKE is unknown, so
                // the group still matches if its user name does.
                return @"SELECT u.xUserID
								, u.xDomainID
										, (SELECT CASE WHEN xUserTypeID = 1 THEN ISNULL(CASE WHEN ISNULL(c.xDisplayName, '') <> '' THEN c.xDisplayName 
											ELSE '' END, '') + ' (' + u.xUserName + ')' WHEN xUserTypeID = 2 THEN xUserName + '(User Group)' END )   AS xName
									FROM fxtb_Users AS u WITH (NOLOCK) 
											LEFT OUTER JOIN dbo.fxtb_Contacts c WITH (NOLOCK) ON (u.xUserID = c.xUserID AND c.xIsSelfContact = 1) 
									WHERE (u.xDomainID = @xParam) AND (u.xIsUserActive = 1)
									AND (u.xUserName LIKE '%' + dbo.fxfn_WildCard_Filter(@xParam1) + '%'
											OR c.xDisplayName LIKE '%' + dbo.fxfn_WildCard_Filter(@xParam1) + '%')
									ORDER BY xName;";
            }
        }

        public static string Sql_IsAdmin_Allow_Update_User
        {
            get
            {
                // If @xParam1 does not exist, the role subquery is NULL and the comparison is
                // unknown. COUNT is then 0 and the result is 'false', and a row is always
                // returned.
                return @"SELECT CASE WHEN COUNT(xJntParentDomainID) > 0 THEN 'true' ELSE 'false' END xIsAdminAllow 
									FROM dbo.fxtb_Domains_Joints WITH (NOLOCK) 
									WHERE xJntChildDomainID = dbo.fxfn_User_DomainID_get(@xParam) 
									AND xJntParentDomainID = dbo.fxfn_User_DomainID_get(@xParam1) AND 
									(SELECT xRoleID FROM dbo.fxtb_Users WITH (NOLOCK) WHERE xUserID = @xParam1) < 3;";
            }
        }

        public static string Sql_IsAdmin_Role
        {
            get
            {
                return @"SELECT CASE WHEN (xRoleID < 3) THEN 'true' ELSE 'false' END AS xIsAdminRole
									FROM fxtb_Users WITH (NOLOCK)
									WHERE (xUserID = @xParam);";
            }
        }

        public static string Sql_Get_UserPwd
        {
            get
            {
                return @"SELECT dbo.fxfn_Decrypt(u.xUserPwd) AS UserPwdX FROM dbo.fxtb_Users u WITH (NOLOCK) WHERE u.xUserID = @xParam;";
            }
        }

        public static string Sql_IsDomain_Child_ToUser
        {
            get
            {
                return @"SELECT CASE WHEN COUNT(j.xJntID) > 0 THEN 'true' ELSE 'false' END xResult 
									FROM dbo.fxtb_Users u WITH (NOLOCK) 
									JOIN dbo.fxtb_Domains_Joints j WITH (NOLOCK) ON (u.xDomainID = j.xJntParentDomainID) 
									WHERE u.xUserID = @xParam1 
									AND j.xJntChildDomainID = @xParam;";
            }
        }

        public static string Sql_Get_LoginUser_ByUserName
        {
            get
            {
                // The email is the primary contact address with xAddressTypeID 1, or NULL when
                // there is none. CONVERT(int, ...) on xIsAutoLogin raises an error if the stored
                // setting is not numeric. xAllowDelg turns a missing permission into 0 and any
                // other number into bit 1.
                return @"SELECT u.xUserID AS xUserID 
            ,u.xUserName AS xUserName 
            ,u.xRoleID AS xRoleID
            ,u.xIsUserActive AS xIsUserActive 
            ,u.xUserCrDate AS xCrDate 
            ,u.xLastLoginDate AS xLastLoginDate
            ,u.xDomainID AS xDomainID 
            ,d.xDomainName AS xDomainName
            ,a.xDisplayAddress AS xEmailAddr
            ,u.xIsExternalAuth AS xIsExternalAuth
            ,CONVERT(int,dbo.fxfn_User_Cfg_get(u.xUserID,N'USER.AUTO.LOGON')) AS xIsAutoLogin
            ,d.xIsActive AS xIsDomainActive, u.xSyncObjectID, u.xSyncUserName, c.xDisplayName
						,dbo.fxfn_User_Cfg_get(u.xUserID,N'CULTURE.DATE.FORMAT') AS xDateFormat
						,dbo.fxfn_User_Cfg_get(u.xUserID,N'CULTURE.LANGUAGE') AS xLanguage
						,dbo.fxfn_User_Cfg_get(u.xUserID,N'CULTURE.TIME.FORMAT') AS xTimeFormat
						,dbo.fxfn_User_Cfg_get(u.xUserID,N'CULTURE.TIME.ZONE') AS xTimeZone
						,CONVERT(bit,ISNULL(dbo.fxfn_User_Permission_get(u.xUserID,N'USER.DELEGATION.ALLOW'),0)) AS xAllowDelg
						,dbo.fxfn_User_Cfg_get(u.xUserID,N'USER.DEFAULT.GRID.PAGE.SIZE') AS xDefaultPgSize
						,dbo.fxfn_User_Cfg_get(u.xUserID,N'USER.DEFAULT.GRID.REFRESH.INTERVAL') AS xDefaultRefreshInt
						FROM dbo.fxtb_Users u WITH (NOLOCK) 
								LEFT JOIN dbo.fxtb_Domains d WITH (NOLOCK) ON (u.xDomainID = d.xDomainID) 
								LEFT JOIN dbo.fxtb_Contacts c WITH (NOLOCK) ON (u.xUserID = c.xUserID AND c.xIsSelfContact = 1)  
								LEFT JOIN dbo.fxtb_Contact_Addresses a WITH (NOLOCK) ON (c.xContactID = a.xContactID AND a.xAddressTypeID = 1 AND a.xIsPrimary = 1)
						WHERE (u.xUserName = @xParam OR u.xSyncUserName = @xParam) AND u.xUserTypeID = 1;";
            }
        }

        public static string Sql_Validate_User
        {
            get
            {
                // The explicit COLLATE on @xParam1 decides the collation of the comparison, so the
                // password match is case-sensitive: "Abc" does not match "abc". The user name uses
                // the column's own collation.
                return @"SELECT u.xUserID AS xUserID 
            ,u.xUserName AS xUserName 
            ,u.xRoleID AS xRoleID
            ,u.xIsUserActive AS xIsActive 
            ,u.xUserCrDate AS xCrDate 
            ,u.xLastLoginDate AS xLastLoginDate
            ,u.xDomainID AS xDomainID 
            ,d.xDomainName AS xDomainName
            ,a.xDisplayAddress AS xEmailAddr
            ,u.xIsExternalAuth AS xIsExternalAuth
        FROM dbo.fxtb_Users u WITH (NOLOCK) 
            LEFT JOIN dbo.fxtb_Domains d WITH (NOLOCK) ON (u.xDomainID = d.xDomainID) 
            LEFT JOIN dbo.fxtb_Contacts c WITH (NOLOCK) ON (u.xUserID = c.xUserID AND c.xIsSelfContact = 1)  
            LEFT JOIN dbo.fxtb_Contact_Addresses a WITH (NOLOCK) ON (c.xContactID = a.xContactID AND a.xAddressTypeID = 1 AND a.xIsPrimary = 1)
        WHERE u.xUserName = @xParam AND dbo.fxfn_Decrypt(u.xUserPwd) = @xParam1 COLLATE SQL_Latin1_General_CP1_CS_AS;";
            }
        }

        public static string Sql_Get_SyncUserList_ByDomain
        {
            get
            {
                return @"SELECT u.xUID
                      ,u.xUserID
                      ,u.xDomainID
                      ,u.xUserName
                      ,u.xRoleID
                      ,u.xUserTypeID
                      ,u.xIsMultipleLogin
                      ,u.xIsExternalAuth
                      ,u.xIsUserActive
                      ,u.xUserCrDate
                      ,u.xSyncObjectID
                      ,u.xDesc
                      ,u.xLastLoginDate 
                      ,c.xPreferAddressTypeID 
                FROM dbo.fxtb_Users u WITH (NOLOCK) 
                            LEFT JOIN dbo.fxtb_Contacts c ON (u.xUserID = c.xUserID AND c.xIsSelfContact = 1) 
                WHERE     (u.xDomainID = @xParam) AND (ISNULL(u.xSyncObjectID, N'') <> '')
                ORDER BY u.xUserID;";
            }
        }

        public static string Sql_Get_InternalUserList
        {
            get
            {
                // xName follows the "Sales Desk ( desk1 )" pattern and falls back to "( desk1 )"
                // when there is no display name.
                return @"SELECT CASE WHEN ISNULL(c.xDisplayName, '') = '' THEN '' ELSE c.xDisplayName + ' ' END + '( ' + u.xUserName + ' )' AS xName, u.xUserID, u.xUserName, 
                         u.xUserTypeID, c.xCompName, u.xDomainID, c.xDisplayName
								FROM fxtb_Users AS u WITH (NOLOCK) LEFT OUTER JOIN
										 fxtb_Contacts AS c WITH (NOLOCK) ON u.xUserID = c.xUserID AND c.xIsSelfContact = 1
								WHERE u.xUserID IN (@xParam);";
            }
        }

        public static string Sql_Get_ActiveUserList_ByAdminID
        {
            get
            {
                // TOP (100) PERCENT is what allows the inner subquery to carry ORDER BY, and IN
                // only tests membership, so the row order comes from the outer ORDER BY. Types
                // other than 1 and 2 give a NULL xDisplay.
                return @"SELECT CASE WHEN xUserTypeID = 1 THEN ISNULL(CASE WHEN ISNULL(c.xDisplayName, '') <> '' THEN c.xDisplayName + ' ' ELSE '' END, '') 
                         + '( ' + dbo.fxfn_Domain_DomainName_get(u.xDomainID) 
                         + '\' + u.xUserName + ' )' WHEN xUserTypeID = 2 THEN xUserName + '(' + dbo.fxfn_Domain_DomainName_get(u.xDomainID) + '\' + N'User Group)' END AS xDisplay,
                         u.xUserID, u.xDomainID
										FROM fxtb_Users AS u WITH (NOLOCK) LEFT OUTER JOIN
													fxtb_Contacts AS c WITH (NOLOCK) ON u.xUserID = c.xUserID AND c.xIsSelfContact = 1
										WHERE (u.xDomainID IN
													(SELECT TOP (100) PERCENT d.xDomainID
														FROM fxtb_Domains_Joints AS dj WITH (NOLOCK) LEFT OUTER JOIN
														fxtb_Domains AS d WITH (NOLOCK) ON dj.xJntChildDomainID = d.xDomainID
														WHERE (dj.xJntParentDomainID IN
																	(SELECT xDomainID
																		FROM fxtb_Users AS fxtb_Users_1 WITH (NOLOCK)
																		WHERE        (xUserID = @xParam)))
														ORDER BY d.xDomainID)) AND (u.xIsUserActive = 1)
										ORDER BY u.xDomainID, u.xUserID;";
            }
        }

        public static string Sql_Get_SubscribedUserList_ByDomainID
        {
            get
            {
                // xUserList is "Sales Desk [desk1]", or just "desk1" when the display name is NULL
                // or empty. A user with several matching subscription rows appears once per row,
                // each with its own xBLsID.
                return @"SELECT u.xUserID, 
                        ISNULL(c.xDisplayName, '') + CASE WHEN ISNULL(c.xDisplayName,'') = '' THEN u.xUserName ELSE ' [' + u.xUserName + ']' END xUserList 
                        ,s.xBLsID 
                        FROM dbo.fxtb_Users u WITH (NOLOCK) 
                        INNER JOIN dbo.fxtb_BlackList_Subscriptions s WITH (NOLOCK) ON (u.xUserID = s.xSubscriberID AND s.xSubscriberTypeID = 'U' 
	                        AND s.xSubscriberTermID = 'SU' AND s.xBLpID = @blpID)
                        LEFT JOIN dbo.fxtb_Contacts c WITH (NOLOCK) ON (u.xUserID = c.xUserID AND c.xIsSelfContact = 1) 
                        WHERE u.xDomainID = @domainID 
                        AND u.xIsUserActive = 1 ";
            }
        }
        public static string Sql_Search_SubscribedUserList_ByDomainID
        {
            get
            {
                return @"SELECT u.xUserID, 
                         ISNULL(c.xDisplayName, '') + CASE WHEN ISNULL(c.xDisplayName,'') = '' THEN u.xUserName ELSE ' [' + u.xUserName + ']' END xUserList 
                        ,s.xBLsID 
                        FROM dbo.fxtb_Users u WITH (NOLOCK) 
                        INNER JOIN dbo.fxtb_BlackList_Subscriptions s WITH (NOLOCK) ON (u.xUserID = s.xSubscriberID AND s.xSubscriberTypeID = 'U' 
	                        AND s.xSubscriberTermID = 'SU' AND s.xBLpID = @blpID)
                        LEFT JOIN dbo.fxtb_Contacts c WITH (NOLOCK) ON (u.xUserID = c.xUserID AND c.xIsSelfContact = 1) 
                        WHERE u.xDomainID = @domainID 
                        AND u.xIsUserActive = 1
                        AND (u.xUserName LIKE '%' + @filter + '%' OR c.xDisplayName LIKE'%' + @filter + '%')";
            }
        }

        public static string Sql_Get_UnsubscribedUserList_ByDomainID
        {
            get
            {
                return @"SELECT u.xUserID
                        , ISNULL(c.xDisplayName, '') + CASE WHEN ISNULL(c.xDisplayName,'') = '' THEN u.xUserName ELSE ' [' + u.xUserName + ']' END xUserList 
                        FROM dbo.fxtb_Users u WITH (NOLOCK) 
                        INNER JOIN dbo.fxtb_Contacts c WITH (NOLOCK) ON (u.xUserID = c.xUserID AND c.xIsSelfContact = 1) 
                        WHERE u.xDomainID = @domainID 
                        AND u.xIsUserActive = 1 
                        AND u.xUserID NOT IN ( SELECT s.xSubscriberID FROM dbo.fxtb_BlackList_Subscriptions s WHERE s.xBLpID = @blpID)";
            }
        }

        public static string Sql_Search_UnsubscribedUserList_ByDomainID
        {
            get
            {
                return @"SELECT u.xUserID
                        , ISNULL(c.xDisplayName, '') + CASE WHEN ISNULL(c.xDisplayName,'') = '' THEN u.xUserName ELSE ' [' + u.xUserName + ']' END xUserList 
                        FROM dbo.fxtb_Users u WITH (NOLOCK) 
                        INNER JOIN dbo.fxtb_Contacts c WITH (NOLOCK) ON (u.xUserID = c.xUserID AND c.xIsSelfContact = 1) 
                        WHERE u.xDomainID = @domainID 
                        AND u.xIsUserActive = 1 
                        AND (u.xUserName LIKE '%' + @filter + '%' OR c.xDisplayName LIKE'%' + @filter + '%')
                        AND u.xUserID NOT IN ( SELECT s.xSubscriberID FROM dbo.fxtb_BlackList_Subscriptions s WHERE s.xBLpID = @blpID)";
            }
        }
    }
}
