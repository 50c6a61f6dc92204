/*
 * Supplies SQL texts over dbo.fxtb_Domains_Email_Maps: a display list with Yes/No labels, one map
 * by ID for editing, and a lookup of the active maps whose stored search pattern fits a given
 * value.
 */
using System.Data.SqlClient;

namespace FENNOLIN.DL.Lib.Query
{
    public static class Sql_Email_Map
    {
        public static string Sql_Get_EmailMapList
        {
            get
            {
                // Each flag comes back twice, raw and as an N'Yes'/N'No' label in which anything
                // but 1, NULL included, reads No; ISNULL turns a NULL result from
                // dbo.fxfn_User_UserName_get into an empty string.
                return @"SELECT xMapID 
                            ,CASE WHEN xIsActive = 1 THEN N'Yes' ELSE N'No' END AS xIsActiveLabel, xIsActive 
                            ,dbo.fxfn_Domain_DomainName_get(xDomainID) AS xDomainName 
                            ,xExtDomain 
                            ,CASE WHEN xIsAllowSubDomainSrch = 1 THEN N'Yes' ELSE N'No' END AS xIsAllowSubDomainSrchLabel
														,xIsAllowSubDomainSrch 
                            ,CASE WHEN xIsAllowAnonymousUser = 1 THEN N'Yes' ELSE N'No' END AS xIsAllowAnonymousUserLabel 
                            ,xIsAllowAnonymousUser
														,ISNULL(dbo.fxfn_User_UserName_get(xAnonymousUserID),N'') AS xUserProfile
                FROM dbo.fxtb_Domains_Email_Maps WITH (NOLOCK) 
                ORDER BY xMapID;";
            }
        }
        public static string Sql_Get_EmailMap_ByID
        {
            get
            {
                return @"SELECT xIsActive
                            ,xDomainID
                            ,dbo.fxfn_Domain_DomainName_get(xDomainID) AS xDomainName 
                            ,xExtDomain 
                            ,xIsAllowSubDomainSrch
                            ,xIsAllowAnonymousUser  
                            ,xAnonymousUserID 
                            ,ISNULL(dbo.fxfn_User_UserName_get(xAnonymousUserID),N'') AS xUserProfile
                FROM dbo.fxtb_Domains_Email_Maps WITH (NOLOCK) 
                WHERE xMapID = @xParam;";
            }
        }
        public static string Sql_Search_EmailMapList
        {
            get
            {
                // The bound value is the LIKE subject and the stored xExtDomainSrch column is the
                // pattern, so a row matches when the value fits that row's pattern, including its
                // wildcards; several active rows can match and no order is set.
                return @"SELECT xMapID, xDomainID, xIsAllowSubDomainSrch, xIsAllowAnonymousUser, xAnonymousUserID
                FROM fxtb_Domains_Email_Maps WITH (NOLOCK)
                WHERE xIsActive = 1 AND @xParam LIKE xExtDomainSrch";
            }
        }
    }
}
