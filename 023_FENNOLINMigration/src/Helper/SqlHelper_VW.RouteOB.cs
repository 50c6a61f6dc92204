/*
 * Builds the SQL script that recreates the read-only view over outbound route rules. The method
 * runs no SQL; it returns two statements, in order, for a caller to execute. The first drops the
 * view if it exists. The second creates it with `WITH ENCRYPTION`, which hides the view's
 * definition text in SQL Server. The view joins the rules table to server types and agents and
 * adds display labels and decrypted remote passwords.
 */
using System;
using System.Collections.Generic;

namespace FENNOLIN.Migration.Helper
{
    public partial class SqlHelper_VW
    {
        /// <summary>
        /// The drop must run before the create, because `CREATE VIEW` fails when the view already
        /// exists. The two strings must also run as separate batches, since `CREATE VIEW` has to be
        /// the first statement in its batch.
        /// </summary>
        public static List<string> RouteOB_Alter()
        {
            try
            {
                // Both joins are LEFT JOINs, so a rule with no matching server type or agent still
                // appears, with null labels. For `xAgentUniqueName`, agent name `SRV1` and ID 7
                // give `SRV1 (7)`. A missing agent makes the whole value null, under SQL Server's
                // default null concatenation. For `DOMAINID` routes, the domain name is added in
                // parentheses. The raw expression stays available as `xInitRouteExpr1`.
                List<string> txtSql = new List<string>
                {
                    @"IF EXISTS (SELECT * FROM sys.objects 
                                    WHERE object_id = OBJECT_ID(N'[dbo].[fxvw_Route_OB]') AND type in (N'V'))
                                    DROP VIEW [dbo].[fxvw_Route_OB]",
                    @"CREATE VIEW [dbo].[fxvw_Route_OB] 
                                    WITH ENCRYPTION AS 
	                                    SELECT a.xOBRouteID
		                                    ,a.xCrDate 
		                                    ,a.xIsActive
		                                    ,CASE WHEN a.xIsActive = 1 THEN N'Yes' ELSE N'No' END AS xIsActiveLabel
		                                    ,a.xPriority 
		                                    ,dbo.fxfn_Priority_Level_get(a.xPriority) AS xPrioLabel 
		                                    ,a.xRouteTypeID1 
		                                    ,(select c.xRouteTypeSelect from dbo.fxtb_Route_Types c WITH (NOLOCK) where c.xRouteTypeID = a.xRouteTypeID1) AS N'xRouteTypeSelect1'
		                                    ,a.xRouteExpr1 AS xInitRouteExpr1
		                                    ,CASE 
			                                    WHEN a.xRouteTypeID1 = N'DOMAINID' THEN a.xRouteExpr1 + ' (' + dbo.fxfn_Domain_DomainName_get(a.xRouteExpr1) + ')' 
			                                    ELSE a.xRouteExpr1 
		                                        END xRouteExpr1 
		                                    ,a.xRouteExprSrch1
		                                    ,a.xRouteByString 
		                                    ,dbo.fxfn_RouteByString_Expr_get(a.xRouteByString) xRouteByStringExpr 
		                                    ,a.xServerType 
		                                    ,b.xServerLabel AS xServerTypeLabel
		                                    ,a.xAgentID 
		                                    ,c.xServerName AS xAgentServerName
		                                    ,c.xServerLabel AS xAgentServerLabel 
		                                    ,c.xServerName + N' (' + CONVERT(nvarchar(10),a.xAgentID) + N')' AS xAgentUniqueName 
		                                    ,a.xServerIP 
		                                    ,a.xPortAssignMethod
		                                    ,a.xBoardID 
		                                    ,a.xPortID
		                                    ,a.xIsRestrict 
		                                    ,CASE WHEN a.xIsRestrict = 0 THEN N'No' ELSE N'Yes' END xIsRestrictLabel 
		                                    ,a.xValidDay 
		                                    ,a.xValidBeginTime 
		                                    ,a.xValidEndTime 
		                                    ,a.xRmtUsn1 
		                                    ,dbo.fxfn_Decrypt(a.xRmtPwd1) AS N'RmtPwd1' 
		                                    ,a.xRmtUsn2 
		                                    ,dbo.fxfn_Decrypt(a.xRmtPwd2) AS N'RmtPwd2' 
                                            ,a.xOverridePriorityEnable 
		                                    ,ISNULL(a.xOverridePriority,'') xOverridePriority  
	                                    FROM dbo.fxtb_Route_OB_Rules a WITH (NOLOCK) 
			                                    LEFT JOIN dbo.fxtb_Route_Server_Types b WITH (NOLOCK) ON (a.xServerType = b.xServerType) 
			                                    LEFT JOIN dbo.fxtb_Agents c WITH (NOLOCK) ON (a.xAgentID = c.xAgentID);"
                };
                return txtSql;
            }
            catch (Exception)
            {
                // The bare throw rethrows the caught exception with its original stack trace.
                throw;
            }
        }
    }
}
