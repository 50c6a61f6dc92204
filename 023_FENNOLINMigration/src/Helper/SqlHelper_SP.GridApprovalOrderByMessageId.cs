/*
 * Builds the drop-and-create scripts for the approval grid procedure, which returns one page of
 * the approval requests assigned to a user. The procedure first turns the sort name and filter
 * type into SQL fragments. It then runs a count query into @xItemCount, resets an out-of-range
 * page number to 1, and stores the page's request IDs and final statuses in a temporary table. A
 * last query joins that table back to the request and message tables and returns display columns
 * in the order of the computed row numbers. Only requests with status 10, 11, 12 or 15 are counted
 * or listed.
 */
using FENNOLIN.Entity.Data;
using System.Collections.Generic;

namespace FENNOLIN.Migration.Helper
{
    public partial class SqlHelper_SP
    {
        #region [ Alter ]

        #region Grid_Approval_Get_Alter_OrderByMessageId
        /// <summary>
        /// Returns the migration as two separate batches, first the drop and then the create,
        /// because CREATE PROCEDURE must be the first statement in its batch. Run them in list
        /// order.
        /// </summary>
        public static List<string> Grid_Approval_Get_Alter_OrderByMessageId()
        {
            // Sort names xRequestBy, xMsgStatus, xRecpList, xTrackValue, xCrDate, xMsgNo,
            // xMessageID and xPageCount map to fixed expressions. An empty or NULL name sorts by
            // a.xReqStatus ASC, a.xApprovalReqID. Any other name leaves @xGroupByField NULL and is
            // then quoted and qualified, so xDesc becomes a.[xDesc], with ', a.[xDesc]' as its
            // GROUP BY column. The sort direction is checked through UPPER, so 'asc' is accepted,
            // while NULL, empty or any other value falls back to DESC.
            List<string> result = new List<string>();
            // The OBJECT_ID guard lets this batch run whether or not the procedure exists, so the
            // list can also be applied to a database that lacks it. Dropping the procedure also
            // drops any permissions granted on it, and the create batch grants none.
            result.Add(@"IF OBJECT_ID ('fxsp_Grid_Approval_get', 'P' ) IS NOT NULL 
										DROP PROCEDURE [dbo].[fxsp_Grid_Approval_get]");
            // Paging example: with @xPageSize 20 and @xItemCount 45, page 3 is kept, because 45 /
            // 20 is 2 in integer math and 2 < 2 is false. That gives row numbers 41 to 60, of
            // which only 41 to 45 exist. Page 5 gives 2 < 4, so it is reset to page 1. The page
            // size must not be zero, since the count is divided by it. With search text, LIKE also
            // tests m.xMessageID. A NULL search string takes the search branch too, where LIKE
            // NULL matches nothing, so the count is zero and the page is empty.
            result.Add(@"CREATE PROCEDURE [dbo].[fxsp_Grid_Approval_get] 
                    (
	                    @xUserID bigint 
	                    ,@xPageNum int 
	                    ,@xPageSize int
	                    ,@xOrderByField nvarchar(100) 
	                    ,@xOrderByType nvarchar(5) 
	                    ,@xFilterByType int 
	                    ,@xSrchStr nvarchar(255)
	                    ,@xItemCount int OUTPUT
                    )
                    WITH ENCRYPTION AS 
                    BEGIN
	                    	SET NOCOUNT ON; 
 
							DECLARE @xLowNum nvarchar(10);
							DECLARE @xHighNum nvarchar(10);
							DECLARE @xSql nvarchar(4000);
							DECLARE @xSqlCount nvarchar(4000);
							DECLARE @xFilterByReqStatus nvarchar(100);
							DECLARE @xFilterByFinalReqStatus nvarchar(100);
							DECLARE @xGroupByField nvarchar(255);
							SET @xSql = '';
							SET @xSqlCount = '';
							SET @xFilterByReqStatus = N' xReqStatus NOT IN (3) ';
							SET @xFilterByFinalReqStatus = N' xFinalReqStatus NOT IN (3) ';
							SET @xSrchStr = REPLACE(@xSrchStr,'*','%');

							CREATE TABLE #xResultTB (xRowNum bigint IDENTITY (1,1) PRIMARY KEY NOT NULL, xApprovalReqID bigint, xActualMsgStatusID int); 	
							CREATE NONCLUSTERED INDEX [#xResultTB_idx_01] ON [#xResultTB]
							(xApprovalReqID ASC);

							IF (@xOrderByField = N'' OR @xOrderByField IS NULL) begin 
								SET @xOrderByField = N'a.xReqStatus ASC, a.xApprovalReqID';
								SET @xGroupByField = N', a.xReqStatus';
							end

							IF (@xOrderByField = N'xRequestBy') begin 
								SET @xOrderByField = N'dbo.fxfn_User_UserName_get(a.xFromUserID)';
								SET @xGroupByField = N', a.xFromUserID';
							end

							IF (@xOrderByField = N'xMsgStatus') begin 
								SET @xOrderByField = N'dbo.fxfn_Msg_StatusDef_get(a.xReqStatus)'; 
								SET @xGroupByField = N', a.xReqStatus';
							end 
	
							IF (@xOrderByField = N'xRecpList') begin 
								SET @xOrderByField = N'dbo.fxfn_Msg_Recipient_Concat(a.xMessageID)';
								SET @xGroupByField = N', a.xMessageID';
							end
	
							IF (@xOrderByField = N'xTrackValue') begin 
								SET @xOrderByField = N'dbo.fxfn_Msg_Tracking_Concat(a.xMessageID)';
								SET @xGroupByField = N', a.xMessageID';
							end

							IF (@xOrderByField = N'xCrDate') begin 
								SET @xOrderByField = N'a.xCrDate';
								SET @xGroupByField = N', a.xCrDate';	
							end

							IF (@xOrderByField = N'xMsgNo') begin 
								SET @xOrderByField = N'a.xMsgNo';
								SET @xGroupByField = N', a.xMsgNo';	
							end

							IF (@xOrderByField = N'xMessageID') begin 
								SET @xOrderByField = N'a.xMessageID';
								SET @xGroupByField = N', a.xMessageID';	
							end

							IF (@xOrderByField = N'xPageCount') begin 
								SET @xOrderByField = N'dbo.fxfn_Msg_TopXsactPageCount_get(a.xMessageID)';
								SET @xGroupByField = N', a.xMessageID';
							end

							IF (@xGroupByField IS NULL) begin 
								SET @xOrderByField = N'a.' + QUOTENAME(@xOrderByField);
								SET @xGroupByField = N', ' + @xOrderByField;
							end

							IF (@xOrderByType IS NULL OR UPPER(@xOrderByType) NOT IN (N'ASC', N'DESC')) 
								SET @xOrderByType = N'DESC';

							IF (@xFilterByType = 1) 
							BEGIN
								SET @xFilterByReqStatus = N' xReqStatus IN (10) ';
								SET @xFilterByFinalReqStatus = N' xFinalReqStatus IN (10) ';
							END

							IF (@xFilterByType = 2) 
							BEGIN
								SET @xFilterByReqStatus = N' xReqStatus IN (11) ';
								SET @xFilterByFinalReqStatus = N' xFinalReqStatus IN (11) ';
							END
		
							IF (@xFilterByType = 3) 
							BEGIN
								SET @xFilterByReqStatus = N' xReqStatus IN (12) ';
								SET @xFilterByFinalReqStatus = N' xFinalReqStatus IN (12) ';
							END
		
							IF (@xFilterByType = 4) 
							BEGIN
								SET @xFilterByReqStatus = N' xReqStatus IN (15) ';
								SET @xFilterByFinalReqStatus = N' xFinalReqStatus IN (15) ';
							END
	
							IF (@xSrchStr = '') begin 
								SET @xSqlCount = 
								N'SELECT @xItemCount = COUNT(1) 
									FROM (SELECT Distinct a.xApprovalReqID
											,(select TOP 1 xReqStatus FROM fxtb_ApprovalReqList WITH(NOLOCK) 
												WHERE xMessageID = m.xMessageID ORDER BY xApprovedDate DESC ) AS xReqStatus
										FROM dbo.fxtb_ApprovalReqList a WITH (NOLOCK) 
										LEFT JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (a.xMessageID = m.xMessageID)
										WHERE a.xAssignToUserID = ' + CONVERT(nvarchar(100),@xUserID)  +N' AND a.xReqStatus IN (10, 11, 12, 15)) as tmp
									WHERE ' + @xFilterByReqStatus ;


							end 
							ELSE begin 
								SET @xSqlCount = 
								N'SELECT @xItemCount = COUNT(1) 
									FROM (SELECT Distinct a.xApprovalReqID
											,(select TOP 1 xReqStatus FROM fxtb_ApprovalReqList WITH(NOLOCK) 
												WHERE xMessageID = m.xMessageID ORDER BY xApprovedDate DESC ) AS xReqStatus
										FROM dbo.fxtb_ApprovalReqList a WITH (NOLOCK) 
										JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (a.xMessageID = m.xMessageID) 
										JOIN dbo.fxtb_Messages_Transacts t WITH (NOLOCK) ON (m.xMessageID = t.xMessageID) 
										LEFT JOIN dbo.fxtb_Messages_Track_Rec tr WITH (NOLOCK) ON (m.xMessageID = tr.xMessageID) 
										WHERE a.xAssignToUserID = ' + CONVERT(nvarchar(100),@xUserID)  +N'
										AND (m.xMsgNo LIKE @xSrchStr 
												OR m.xSubject LIKE @xSrchStr
												OR m.xMessageID LIKE @xSrchStr
												OR m.xSenderName LIKE @xSrchStr 
												OR a.xDesc LIKE @xSrchStr 
												OR a.xReply LIKE @xSrchStr 
												OR tr.xTrackValue LIKE @xSrchStr 
												OR t.xRecpName LIKE @xSrchStr
												OR t.xMsgDisplayAddr LIKE @xSrchStr
											) AND a.xReqStatus IN (10, 11, 12, 15) GROUP BY a.xApprovalReqID, m.xMessageID
									) as tmp
									WHERE ' + @xFilterByReqStatus ;

							end

							EXEC sp_executesql @xSqlCount,N'@xItemCount int OUTPUT, @xSrchStr nvarchar(255)',@xItemCount OUTPUT, @xSrchStr;

							IF ((@xItemCount / @xPageSize) < (@xPageNum - 1)) begin 
									SET @xPageNum = 1;			
							end

							SET @xLowNum = CONVERT(nvarchar(10), (@xPageSize * (@xPageNum - 1)));
							SET @xHighNum = CONVERT(nvarchar(10), (@xPageSize * @xPageNum));
	
							IF (@xSrchStr = '') begin 
								SET @xSql = 
								N'INSERT INTO #xResultTB 
								SELECT myTmp.xApprovalReqID, myTmp.xFinalReqStatus AS xActualMsgStatusID 
								FROM (
									SELECT ROW_NUMBER() OVER (ORDER BY ' + @xOrderByField + N' ' + @xOrderByType + N') AS xRowNum, * 
									FROM 
										(SELECT a.* , m.xMsgNo
										,(select TOP 1 xReqStatus FROM fxtb_ApprovalReqList WITH(NOLOCK) WHERE xMessageID = m.xMessageID   ORDER BY xApprovedDate DESC ) AS xFinalReqStatus           
										FROM dbo.fxtb_ApprovalReqList a WITH (NOLOCK)           
										LEFT JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (a.xMessageID = m.xMessageID)          
										WHERE xAssignToUserID = ' + CONVERT(nvarchar(100),@xUserID) + N') a
									WHERE a.xReqStatus IN (10, 11, 12, 15) AND '+@xFilterByFinalReqStatus+N'
								) myTmp 
								WHERE myTmp.xRowNum > ' + @xLowNum + N' AND  myTmp.xRowNum <= ' + @xHighNum + N' ORDER BY myTmp.xRowNum';
							end 
							ELSE begin 
								SET @xSql = 
								N'INSERT INTO #xResultTB 
								SELECT myTmp.xApprovalReqID, myTmp.xFinalReqStatus AS xActualMsgStatusID 
								FROM (
									SELECT ROW_NUMBER() OVER (ORDER BY ' + @xOrderByField + N' ' + @xOrderByType + N') AS xRowNum, a.xApprovalReqID , a.xFinalReqStatus 
									FROM 
										(SELECT a.* , m.xMsgNo
											,(select TOP 1 xReqStatus FROM fxtb_ApprovalReqList WITH(NOLOCK) WHERE xMessageID = m.xMessageID   ORDER BY xApprovedDate DESC ) AS xFinalReqStatus           
										FROM dbo.fxtb_ApprovalReqList a WITH (NOLOCK)           
										JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (a.xMessageID = m.xMessageID) 
										JOIN dbo.fxtb_Messages_Transacts t WITH (NOLOCK) ON (m.xMessageID = t.xMessageID) 
										LEFT JOIN dbo.fxtb_Messages_Track_Rec tr WITH (NOLOCK) ON (m.xMessageID = tr.xMessageID) 
										WHERE xAssignToUserID = ' + CONVERT(nvarchar(100),@xUserID) + N' AND
										(m.xMsgNo LIKE @xSrchStr 
											OR m.xMessageID LIKE @xSrchStr
											OR m.xSubject LIKE @xSrchStr 
											OR m.xSenderName LIKE @xSrchStr 
											OR a.xDesc LIKE @xSrchStr 
											OR a.xReply LIKE @xSrchStr 
											OR tr.xTrackValue LIKE @xSrchStr 
											OR t.xRecpName LIKE @xSrchStr
											OR t.xMsgDisplayAddr LIKE @xSrchStr
										) ) a
									WHERE a.xReqStatus IN (10, 11, 12, 15) AND '+@xFilterByFinalReqStatus+N'
									GROUP BY a.xApprovalReqID' + @xGroupByField + N', a.xFinalReqStatus
								) myTmp 
								WHERE myTmp.xRowNum > ' + @xLowNum + N' AND  myTmp.xRowNum <= ' + @xHighNum + N' ORDER BY myTmp.xRowNum';
							end
							EXEC sp_executesql @xSql, N'@xSrchStr nvarchar(255)', @xSrchStr;
							
							SELECT tmp.xRowNum 
								,a.xApprovalReqID 
								,dbo.fxfn_User_UserName_get(a.xFromUserID) xSenderName
								,a.xMessageID 
								,m.xMID
								,a.xCrDate 
								,a.xApprovedDate 
								,dbo.fxfn_Msg_StatusDef_get(a.xReqStatus) xApprovalMsgStatus
								,a.xDesc 
								,a.xReply 
								,ISNULL(dbo.fxfn_Msg_TopXsactFullPath_get(a.xMessageID),N'') AS xFullPath
								,m.xMsgNo 
								,CASE WHEN m.xSubject IS NULL OR m.xSubject = '' THEN N'No subject' WHEN LEN(m.xSubject) > 45 THEN SUBSTRING(m.xSubject,1,45) + '.....' ELSE m.xSubject END AS xSubject 
								,dbo.fxfn_Msg_Recipient_Concat(a.xMessageID) AS xRecpList 
								,dbo.fxfn_Msg_Tracking_Concat(a.xMessageID) AS xTrackValue
								,dbo.fxfn_Msg_TopXsactPageCount_get(a.xMessageID) xPageCount
								,a.xReqStatus xApprovalMsgStatusID 
								,dbo.fxfn_Msg_LSS_ErrInfo_get(a.xMessageID,-1) xMsgStatusErrInfo 
								,tmp.xActualMsgStatusID AS xMsgStatusID
								,dbo.fxfn_Msg_StatusDef_get(tmp.xActualMsgStatusID) xMsgStatus
							FROM #xResultTB tmp WITH (NOLOCK) 
								,dbo.fxtb_ApprovalReqList a WITH (NOLOCK) 
								,dbo.fxtb_Messages m WITH (NOLOCK) 	
							WHERE tmp.xApprovalReqID = a.xApprovalReqID 
								AND a.xMessageID = m.xMessageID 
								ORDER BY tmp.xRowNum;	
	
								DROP TABLE #xResultTB;
	                    RETURN;
                    END");
            // The two strings must run as separate batches in list order. If they ran as one
            // batch, the CREATE would not be the first statement of its batch. If the create ran
            // first while the procedure still existed, it would fail. Grid_Approval_Get_Alter01
            // drops and recreates the same procedure, so whichever list runs last decides how it
            // behaves.
            return result;
        }
        #endregion
        #endregion
    }
}
