/*
 * Holds fixed T-SQL for approval requests as read-only static properties; each statement expects
 * the caller to bind one @xParam value, and the properties share no state.
 */
namespace FENNOLIN.DL.Lib.Query {
    public static class Sql_Approval {
        /// <summary>
        /// The inner join drops a request whose message row is missing, and the status text and
        /// requester name are resolved by database functions.
        /// </summary>
        public static string Sql_Get_Approval_ByID {
            get { return @"SELECT a.xApprovalReqID, a.xFromUserID, a.xAssignToUserID, a.xMessageID, m.xMsgNo As MessageNo, a.xCrDate, a.xApprovedDate, 
                        a.xReqStatus, a.xDesc, a.xReply, dbo.fxfn_Msg_StatusDef_get(a.xReqStatus) xStatus,
                        dbo.fxfn_User_UserName_get(a.xFromUserID) xRequestBy
                FROM fxtb_ApprovalReqList a
				INNER JOIN [dbo].[fxtb_Messages] m ON a.xMessageId = m .xMessageId
                WHERE xApprovalReqID = @xParam;"; }
        }

        public static string Sql_Get_ApprovalCount_ByApprover {
            get { return @"SELECT COUNT(xApprovalReqID) AS xTotalCount, 
                (SELECT COUNT(xApprovalReqID) FROM dbo.fxtb_ApprovalReqList WITH (NOLOCK) 
                    WHERE xAssignToUserID = @xParam AND xReqStatus = 10) AS xTotalNew    
                FROM dbo.fxtb_ApprovalReqList WITH (NOLOCK) 
                WHERE xAssignToUserID = @xParam;"; }
        }

        public static string Sql_Get_Message_ApprovalStatus {
            get { return @"SELECT TOP 1 xReqStatus
					FROM fxtb_ApprovalReqList WITH(NOLOCK)
					WHERE xMessageId = @xParam
					ORDER BY xApprovedDate DESC;"; }
        }
        }

}
