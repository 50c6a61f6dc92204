/*
 * Produces database upgrade scripts as strings for a caller to run against SQL Server.
 * Grid_Approval_Get_Alter01 returns a two-batch list that drops and recreates the approval grid
 * procedure. That procedure pages a user's assigned approval requests by sort field, status filter
 * and search text. The other two methods each return a single ALTER script that adds the
 * @xViewImage bit to a delegation-profile procedure, one for create and one for update, and both
 * write it to the xViewImage column. Both of those procedures allow a profile name only once per
 * user, and their result code reports whether the write happened.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace FENNOLIN.Migration.Helper
{
    /// <summary>
    /// Holds the upgrade scripts as static string factories. Nothing here opens a connection or
    /// runs SQL.
    /// </summary>
    public partial class SqlHelper_SP
    {
        #region To Stabilize fxsp_Grid_Approval_get on xTopXsactPageCount is not null
        public static List<string> Grid_Approval_Get_Alter01()
        {
            // The drop and the create are separate strings because CREATE PROCEDURE must be the
            // first statement in its batch. Run them in list order: the create fails if the old
            // procedure still exists.
            return new List<string>
            {
@"IF OBJECT_ID ('fxsp_Grid_Approval_get', 'P' ) IS NOT NULL 
										DROP PROCEDURE [dbo].[fxsp_Grid_Approval_get]",
@"CREATE PROCEDURE [dbo].[fxsp_Grid_Approval_get] 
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

							IF (@xOrderByField NOT IN (N'', N'xRequestBy', N'xMsgStatus', N'xRecpList', N'xTrackValue', N'xCrDate', N'xPageCount')) 
								SET @xOrderByField = QUOTENAME(@xOrderByField);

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

							IF (@xOrderByField = N'xPageCount') begin 
								SET @xOrderByField = N'dbo.fxfn_Msg_TopXsactPageCount_get(a.xMessageID)';
								SET @xGroupByField = N', a.xMessageID';
							end

							IF (@xOrderByType = N'' OR @xOrderByType IS NULL) 
								SET @xOrderByType = N'DESC';

							IF (@xOrderByType NOT IN (N'ASC', N'DESC')) 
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
										WHERE a.xAssignToUserID = ' + CONVERT(nvarchar(100),@xUserID)  +N') as tmp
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
										AND (m.xMsgNo LIKE @xSrch 
												OR m.xSubject LIKE @xSrch
												OR m.xSenderName LIKE @xSrch 
												OR a.xDesc LIKE @xSrch 
												OR a.xReply LIKE @xSrch 
												OR tr.xTrackValue LIKE @xSrch 
												OR t.xRecpName LIKE @xSrch
												OR t.xMsgDisplayAddr LIKE @xSrch
											) GROUP BY a.xApprovalReqID, m.xMessageID
									) as tmp
									WHERE ' + @xFilterByReqStatus ;

							end

							EXEC sp_executesql @xSqlCount,N'@xItemCount int OUTPUT, @xSrch nvarchar(255)',@xItemCount OUTPUT, @xSrch = @xSrchStr;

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
										(SELECT a.* 
										,(select TOP 1 xReqStatus FROM fxtb_ApprovalReqList WITH(NOLOCK) WHERE xMessageID = m.xMessageID   ORDER BY xApprovedDate DESC ) AS xFinalReqStatus           
										FROM dbo.fxtb_ApprovalReqList a WITH (NOLOCK)           
										LEFT JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (a.xMessageID = m.xMessageID)          
										WHERE xAssignToUserID = ' + CONVERT(nvarchar(100),@xUserID) + N') a
									WHERE a.xReqStatus IN (10, 11, 12, 15) AND '+@xFilterByFinalReqStatus+N'
								) myTmp 
								WHERE myTmp.xRowNum > ' + @xLowNum + N' AND  myTmp.xRowNum <= ' + @xHighNum;
							end 
							ELSE begin 
								SET @xSql = 
								N'INSERT INTO #xResultTB 
								SELECT myTmp.xApprovalReqID, myTmp.xFinalReqStatus AS xActualMsgStatusID 
								FROM (
									SELECT ROW_NUMBER() OVER (ORDER BY ' + @xOrderByField + N' ' + @xOrderByType + N') AS xRowNum, a.xApprovalReqID , a.xFinalReqStatus 
									FROM 
										(SELECT a.* 
											,(select TOP 1 xReqStatus FROM fxtb_ApprovalReqList WITH(NOLOCK) WHERE xMessageID = m.xMessageID   ORDER BY xApprovedDate DESC ) AS xFinalReqStatus           
										FROM dbo.fxtb_ApprovalReqList a WITH (NOLOCK)           
										JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (a.xMessageID = m.xMessageID) 
										JOIN dbo.fxtb_Messages_Transacts t WITH (NOLOCK) ON (m.xMessageID = t.xMessageID) 
										LEFT JOIN dbo.fxtb_Messages_Track_Rec tr WITH (NOLOCK) ON (m.xMessageID = tr.xMessageID) 
										WHERE xAssignToUserID = ' + CONVERT(nvarchar(100),@xUserID) + N' AND
										(m.xMsgNo LIKE @xSrch 
											OR m.xSubject LIKE @xSrch 
											OR m.xSenderName LIKE @xSrch 
											OR a.xDesc LIKE @xSrch 
											OR a.xReply LIKE @xSrch 
											OR tr.xTrackValue LIKE @xSrch 
											OR t.xRecpName LIKE @xSrch
											OR t.xMsgDisplayAddr LIKE @xSrch
										) ) a
									WHERE a.xReqStatus IN (10, 11, 12, 15) AND '+@xFilterByFinalReqStatus+N'
									GROUP BY a.xApprovalReqID' + @xGroupByField + N', a.xFinalReqStatus
								) myTmp 
								WHERE myTmp.xRowNum > ' + @xLowNum + N' AND  myTmp.xRowNum <= ' + @xHighNum;
							end
							EXEC sp_executesql @xSql, N'@xSrch nvarchar(255)', @xSrch = @xSrchStr;
							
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
								ORDER BY tmp.xApprovalReqID;	
		
								DROP TABLE #xResultTB;
	                    RETURN;
                    END"
            };
        }
        #endregion

        #region To Add view image column fxsp_Delg_Profile_Cfg_Cr
        /// <summary>
        /// Returns the script that adds the view-image flag to the delegation-profile create
        /// procedure. The INSERT column list and VALUES list must stay in the same order, because
        /// values are matched to columns by position.
        /// </summary>
        public static string Delg_Profile_Cfg_Cr_Alter_ViewImage()
        {
            // Uses ALTER rather than drop and create, so the procedure must already exist, and its
            // existing permissions are kept. The new @xViewImage parameter sits before the two
            // OUTPUT parameters, so callers that pass arguments by position must match this order.
            // The procedure returns 161 when this user already has a profile with the same name.
            // In that case nothing is inserted and @xProfileID is left unassigned. It returns 160
            // after an insert, with @xProfileID set from SCOPE_IDENTITY(), which is converted to
            // int.
            return @"ALTER PROCEDURE [dbo].[fxsp_Delg_Profile_Cfg_cr] 
            ( 
	            @xUserID bigint 
	            ,@xName nvarchar(100) 
	            ,@xDesc nvarchar(250) 
	            ,@xMoveToTrash bit 
	            ,@xForwardToUser bit 
	            ,@xForwardToFax bit 
	            ,@xPrint bit 
	            ,@xSend int 
	            ,@xResendMsg bit 
	            ,@xRetryFailed bit 
	            ,@xAssign bit 
	            ,@xDelete bit
	            ,@xApproval bit 
	            ,@xTracking bit 
				,@xPersonalFolder int 
				,@xDownload bit 
				,@xViewImage bit 
	            ,@xProfileID int OUTPUT 
	            ,@xResultID int OUTPUT 
            ) 
            WITH ENCRYPTION AS 
            BEGIN
	            SET NOCOUNT ON;  
	            SET @xResultID = 161;
                	
	            IF NOT EXISTS (SELECT 1 FROM dbo.fxtb_Delg_Profile_Cfg WITH (NOLOCK) WHERE xUserID = @xUserID AND xName = @xName) begin
		            INSERT INTO dbo.fxtb_Delg_Profile_Cfg (xUserID
			            ,xCrDate
			            ,xName
			            ,xDesc
			            ,xMoveToTrash 
			            ,xForwardToUser 
			            ,xForwardToFax
			            ,xPrint
			            ,xSend
			            ,xResendMsg
			            ,xRetryFailed
			            ,xAssign
			            ,xDelete
			            ,xApproval
			            ,xTracking
						,xPersonalFolder
						,xDownload
						,xViewImage) 
		            VALUES (@xUserID
			            ,GETUTCDATE()
			            ,@xName
			            ,@xDesc
			            ,@xMoveToTrash 
			            ,@xForwardToUser
			            ,@xForwardToFax
			            ,@xPrint
			            ,@xSend
			            ,@xResendMsg
			            ,@xRetryFailed
			            ,@xAssign
			            ,@xDelete
			            ,@xApproval
			            ,@xTracking
						,@xPersonalFolder
						,@xDownload
						,@xViewImage);
                		
		            SET @xProfileID = SCOPE_IDENTITY();
		            SET @xResultID = 160;
	            end
                	
	            RETURN @xResultID;
            END";
        }

        #endregion

        #region To Add view image column fxsp_Delg_Profile_Cfg_Up

        /// <summary>
        /// Returns the script that adds the view-image flag to the delegation-profile update
        /// procedure. The text is a constant, so the caller is responsible for running it against
        /// the database.
        /// </summary>
        public static string Delg_Profile_Cfg_Up_Alter_ViewImage()
        {
            // The duplicate-name check skips the profile's own row. So saving profile 7 under its
            // current name still passes, while a name already used by another profile of the same
            // user returns 163 and changes nothing. Every flag column, including xViewImage, is
            // overwritten on each call, so a caller must pass the full current set of flags, not
            // only the changed ones. xCrDate is not touched, and xLastUpdateDate is set to the UTC
            // time of the update.
            try
            {
                // Uses ALTER, so fxsp_Delg_Profile_Cfg_upd must already exist. The new @xViewImage
                // parameter comes before @xResultID, and positional callers must follow that
                // order. The procedure returns 163 unless the UPDATE branch runs, in which case it
                // returns 162. The 162 is set whether or not any row matched @xProfileID. @xUserID
                // is used only in the existence check; the update targets the row by @xProfileID
                // alone.
                return @"ALTER PROCEDURE [dbo].[fxsp_Delg_Profile_Cfg_upd] 
                ( 
	                @xProfileID int 
	                ,@xUserID bigint 
	                ,@xName nvarchar(100) 
	                ,@xDesc nvarchar(250) 
	                ,@xMoveToTrash bit 
	                ,@xForwardToUser bit 
	                ,@xForwardToFax bit 
	                ,@xPrint bit 
	                ,@xSend int 
	                ,@xResendMsg bit 
	                ,@xRetryFailed bit 
	                ,@xAssign bit 
	                ,@xDelete bit
	                ,@xApproval bit
	                ,@xTracking bit
                    ,@xPersonalFolder int	
					,@xDownload bit 
					,@xViewImage bit 
	                ,@xResultID int OUTPUT 
                ) 
                WITH ENCRYPTION AS 
                BEGIN 
	                SET NOCOUNT ON;  
	                SET @xResultID = 163;
	
	
	                IF NOT EXISTS (SELECT 1 FROM dbo.fxtb_Delg_Profile_Cfg WITH (NOLOCK) WHERE xUserID = @xUserID AND xName = @xName AND xProfileID <> @xProfileID) begin
		                UPDATE dbo.fxtb_Delg_Profile_Cfg WITH (ROWLOCK) 
		                SET xLastUpdateDate = GETUTCDATE()
			                ,xName = @xName
			                ,xDesc = @xDesc
			                ,xMoveToTrash = @xMoveToTrash
			                ,xForwardToUser = @xForwardToUser
			                ,xForwardToFax = @xForwardToFax
			                ,xPrint = @xPrint
			                ,xSend = @xSend
			                ,xResendMsg = @xResendMsg
			                ,xRetryFailed = @xRetryFailed 
			                ,xAssign = @xAssign
			                ,xDelete = @xDelete 
			                ,xApproval = @xApproval 
			                ,xTracking = @xTracking 
                            ,xPersonalFolder = @xPersonalFolder
							,xDownload = @xDownload
							,xViewImage = @xViewImage
		                WHERE xProfileID = @xProfileID; 

		                SET @xResultID = 162;
	                end
	
	                RETURN @xResultID;
                END";
            }
            catch (Exception)
            {
                // A bare throw rethrows the caught exception with its original stack trace intact.
                throw;
            }

        } 
        #endregion

    }


}
