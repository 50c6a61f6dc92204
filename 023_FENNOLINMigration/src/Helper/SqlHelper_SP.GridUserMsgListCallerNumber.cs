/*
 * Supplies, as a list of two T-SQL batch strings, the statements that replace the stored procedure
 * fxsp_Grid_UserMsgList_get, which returns one page of a user's message list for a folder. The
 * first string drops the procedure if it exists and the second creates it, so callers must run
 * them in list order as separate batches: CREATE PROCEDURE must stand alone in its batch and fails
 * if the procedure already exists. Inside the procedure, the folder ID picks a query branch. Each
 * branch first counts the matching rows into @xItemCount through sp_executesql. It then writes the
 * requested page of xUserMsgID values into the temp table #xResultTB, whose identity column keeps
 * the sort order. A final select joins that table back to the owner and message tables to build
 * the display columns.
 */
namespace FENNOLIN.Migration.Helper
{
    using System.Collections.Generic;

    public partial class SqlHelper_SP
    {
        public static List<string> Grid_UserMsgList_Get_Alter_ColCallerNumber() {
            // A non-empty search string has '*' turned into the LIKE wildcard '%' and each single
            // quote doubled, because it is pasted into N'...' literals inside the dynamic SQL.
            // Folders 1001 and 1012 get a random six-character code when sender-name matching is
            // not 'Off'. Contact-match rows are stored under that code and later deleted by it.
            // Folder 1008 lists type-2 messages in folder 1001 of the user ID read from config.
            // Folders 1005 and 1006 map to system folders 1003 and 1002 with transaction statuses
            // 15 and 19. In the output, subjects longer than 45 characters are cut and given
            // '.....', and xIsRead is 0 for process signs 1 and 3, 1 for signs 2, 4, 5 and 6, and
            // null otherwise.
            return new List<string>{
                @"IF OBJECT_ID ('fxsp_Grid_UserMsgList_get', 'P' ) IS NOT NULL 
						DROP PROCEDURE [dbo].[fxsp_Grid_UserMsgList_get]",
                @"CREATE PROCEDURE [dbo].[fxsp_Grid_UserMsgList_get] 
				( 
					@xUserID bigint 
					,@xFolderID int 
					,@xPageNum int 
					,@xPageSize int
					,@xOrderByField nvarchar(500) 
					,@xOrderByType nvarchar(5) 
					,@xSrchStr nvarchar(max)
					,@xItemCount int OUTPUT  
				) 
				AS 
				BEGIN 
					DECLARE @xLowNum nvarchar(10);
					DECLARE @xHighNum nvarchar(10);
					DECLARE @xTransactStatus int; 
					DECLARE @xSysUnroutedID bigint;
					DECLARE @xSysFolderID int; 
					DECLARE @xUserID_char nvarchar(100);
					DECLARE @xSql nvarchar(4000); 
					DECLARE @xSqlHeader nvarchar(1000); 
					DECLARE @xDisplayCount varchar(15);
					DECLARE @xSql2 nvarchar(4000);
					DECLARE @xGroupByField nvarchar(255);
					DECLARE @xMatchCtrlSource nvarchar(255);
					DECLARE @xTmpCode varchar(6);	

					SET @xDisplayCount = '0';
					SET @xDisplayCount = @xPageNum * @xPageSize;
					SET @xMatchCtrlSource = dbo.fxfn_User_Cfg_get(@xUserID,N'USER.MSG.IB.SENDER.NAME.MATCH');
					SET @xTmpCode = '';
	
					IF (@xSrchStr <> '') begin 
						SET @xSrchStr = REPLACE(@xSrchStr,'*','%');
						SET @xSrchStr = REPLACE(@xSrchStr,'''','''''');
					end

					CREATE TABLE #xResultTB (xRowNum bigint IDENTITY (1,1) PRIMARY KEY NOT NULL, xUserMsgID bigint); 	
					CREATE NONCLUSTERED INDEX [#xResultTB_idx_01] ON [#xResultTB]
					(xUserMsgID ASC);
	
					IF (@xMatchCtrlSource <> 'Off' AND (@xFolderID = 1001 OR @xFolderID = 1012)) begin 
						EXECUTE dbo.fxsp_RandomID_cr 6, @xTmpCode OUTPUT; 

						EXECUTE dbo.fxsp_Contacts_Match_tmp_cr @xTmpCode, @xUserID;
					end

					IF (@xOrderByType IS NULL OR UPPER(@xOrderByType) NOT IN (N'ASC', N'DESC')) 
						SET @xOrderByType = N'DESC';

					IF (@xOrderByField IS NULL OR @xOrderByField NOT IN (N'xCrDate', N'xTrackValue', N'xCalledNumber', N'xRecpList', N'xMsgStatus', N'xPageCount', N'xCallerID', N'xMsgNo', N'xMessageID', N'xSenderName', N'xSubject', N'xRouteInfo')) begin 
						IF (@xFolderID = 1001 OR @xFolderID = 1012) begin 
							SET @xOrderByField = N'o.xUserMsgID'; 
							SET @xGroupByField = N'';
						end
						ELSE IF (@xFolderID = 1008) begin 
							SET @xOrderByField = N'm.xCompleteDate'; 
							SET @xGroupByField = N', m.xCompleteDate';
						end 
						ELSE begin 
							SET @xOrderByField = N'm.xCompleteDate ?,m.xScheduleDate'; 
							SET @xGroupByField = N', m.xCompleteDate, m.xScheduleDate';
						end
					end

					IF (@xOrderByField = N'xCrDate') begin 
						IF (@xFolderID = 1008) begin 
							SET @xOrderByField = N'm.xCompleteDate'; 
							SET @xGroupByField = N', m.xCompleteDate';
						end
						ELSE begin 							
							SET @xOrderByField = N'm.xCompleteDate ?,m.xScheduleDate'; 
							SET @xGroupByField = N', m.xCompleteDate, m.xScheduleDate';
						end
					end

					IF (@xOrderByField = N'xTrackValue') begin 
						SET @xOrderByField = N'dbo.fxfn_Msg_Tracking_Concat(o.xMessageID)'; 
						SET @xGroupByField = N', o.xMessageID';
					end

					IF (@xOrderByField = N'xCalledNumber') begin 
						SET @xOrderByField = N'dbo.fxfn_Msg_FaxCleansedAddr_Concat(o.xMessageID)'; 
						SET @xGroupByField = N', o.xMessageID';
					end

					IF (@xOrderByField = N'xRecpList') begin 
						SET @xOrderByField = N'dbo.fxfn_TopRecpName_get_byMsg(o.xMessageID,0)'; 
						SET @xGroupByField = N', o.xMessageID';
					end
	
					IF (@xOrderByField = N'xMsgStatus') begin 
						SET @xOrderByField = N'dbo.fxfn_msg_LSS_info_get(o.xMessageID,o.xUserMsgID)'; 
						SET @xGroupByField = N', o.xMessageID';
					end

					IF (@xOrderByField = N'xPageCount') begin 
						SET @xOrderByField = N'dbo.fxfn_Msg_TopXsactPageCount_get(o.xMessageID)';
						SET @xGroupByField = N', o.xMessageID';
					end

					IF (@xOrderByField = N'xCallerID') begin 
						SET @xOrderByField = N'dbo.fxfn_XmitCallerID_get_byMsg(o.xMessageID)'; 
						SET @xGroupByField = N', o.xMessageID';
					end

					IF (@xOrderByField = N'xMsgNo') begin 
						SET @xGroupByField = N', m.xMsgNo'; 
					end 

					IF (@xOrderByField = N'xMessageID') begin 
						SET @xOrderByField = N'o.xMessageID'; 
						SET @xGroupByField = N', o.xMessageID'; 
					end 

					IF (@xOrderByField = N'xSenderName') begin 
						SET @xOrderByField = N'm.xSenderName';
						SET @xGroupByField = N', m.xSenderName';			
					end

					IF (@xORderByField = N'xSubject') begin 
						SET @xGroupByField = N', m.xSubject';
					end

					IF (@xOrderByField = N'xRouteInfo') begin 
						SET @xOrderByField = N'dbo.fxfn_XmitRouteInfo_get_byMsg(o.xMessageID)'; 
						SET @xGroupByField = N', o.xMessageID';
					end
	
					SET @xOrderByField = REPLACE(@xOrderByField,'?',@xOrderByType);

					IF (@xFolderID = 1001 OR @xFolderID = 1012) begin 
						IF (@xSrchStr = '') begin 
							SET @xSql2 = 
							N'SELECT @xItemCount = COUNT(*) 
							FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK) 						
							WHERE o.xUserID = ' + CONVERT(nvarchar(100),@xUserID) + N' AND o.xFolderID = ' + CONVERT(nvarchar(100),@xFolderID) + N' 
										AND o.xIsDeleted = 0';
						end
						ELSE begin 
							SET @xSql2 = 
							N'SELECT @xItemCount = COUNT(tmp.xUserMsgID) FROM (
							SELECT o.xUserMsgID 
							FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK) 
								JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (o.xMessageID = m.xMessageID) 
								JOIN dbo.fxtb_Messages_Transacts t WITH (NOLOCK) ON (m.xMessageID = t.xMessageID) 
								LEFT JOIN dbo.fxtb_Messages_Track_Rec tr WITH (NOLOCK) ON (m.xMessageID = tr.xMessageID) 
							WHERE o.xUserID = ' + CONVERT(nvarchar(100),@xUserID) + N' AND o.xFolderID = ' + CONVERT(nvarchar(100),@xFolderID) + N' AND o.xIsDeleted = 0 AND 
								(m.xMsgNo LIKE N''' + @xSrchStr + N''' 
								OR m.xMessageID LIKE N''' + @xSrchStr + N''' 
								OR m.xSenderName LIKE N''' + @xSrchStr + N''' 
								OR tr.xTrackValue LIKE N''' + @xSrchStr + N''' 
								OR t.xFaxCleansedAddr LIKE N''' + @xSrchStr + N''' 
								OR dbo.fxfn_XmitRouteInfo_get_byXsact(t.xMsgTransactID) LIKE N''' + @xSrchStr + N''' 
								OR dbo.fxfn_XmitCallerID_get_byXsact(t.xMsgTransactID) LIKE N''' + @xSrchStr + N''' 
							) GROUP BY o.xUserMsgID) tmp';
						end
		
						EXEC sp_executesql @xSql2,N'@xItemCount int OUTPUT',@xItemCount OUTPUT; 
	
						IF ((@xItemCount / @xPageSize) < (@xPageNum - 1)) begin 
							SET @xPageNum = 1;	
						end
		
						SET @xLowNum = (@xPageSize * (@xPageNum - 1)) + 1;
						SET @xHighNum = @xPageSize * @xPageNum;		
	
						IF (@xSrchStr = '') begin 
							SET @xSql = 
							N'INSERT INTO #xResultTB SELECT myTmp.xUserMsgID FROM (
							SELECT ROW_NUMBER() OVER (ORDER BY ' + @xOrderByField + N' ' + @xOrderByType + N') xRowNo, o.xUserMsgID 							
							FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK) 
									LEFT JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (o.xMessageID = m.xMessageID) 
							WHERE o.xUserID = ' + CONVERT(nvarchar(100),@xUserID) + N' AND o.xFolderID = ' + CONVERT(nvarchar(100),@xFolderID) + N' 
									AND o.xIsDeleted = 0 
							GROUP BY o.xUserMsgID' + @xGroupByField + N') myTmp WHERE myTmp.xRowNo BETWEEN ' + CONVERT(varchar(20),@xLowNum) + N' AND ' + CONVERT(varchar(20),@xHighNum);
						end
						else begin 
							SET @xSql = 
							N'INSERT INTO #xResultTB SELECT myTmp.xUserMsgID FROM (
							SELECT ROW_NUMBER() OVER (ORDER BY ' + @xOrderByField + N' ' + @xOrderByType + N') xRowNo, o.xUserMsgID 
							FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK) 
								JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (o.xMessageID = m.xMessageID) 
								JOIN dbo.fxtb_Messages_Transacts t WITH (NOLOCK) ON (m.xMessageID = t.xMessageID) 
								LEFT JOIN dbo.fxtb_Messages_Track_Rec tr WITH (NOLOCK) ON (m.xMessageID = tr.xMessageID) 
							WHERE o.xUserID = ' + CONVERT(nvarchar(100),@xUserID) + N' AND o.xFolderID = ' + CONVERT(nvarchar(100),@xFolderID) + N' AND o.xIsDeleted = 0 AND 
								(m.xMsgNo LIKE N''' + @xSrchStr + N''' 
								OR m.xMessageID LIKE N''' + @xSrchStr + N''' 
								OR m.xSenderName LIKE N''' + @xSrchStr + N''' 
								OR tr.xTrackValue LIKE N''' + @xSrchStr + N''' 
								OR t.xFaxCleansedAddr LIKE N''' + @xSrchStr + N''' 
								OR dbo.fxfn_XmitRouteInfo_get_byXsact(t.xMsgTransactID) LIKE N''' + @xSrchStr + N''' 
								OR dbo.fxfn_XmitCallerID_get_byXsact(t.xMsgTransactID) LIKE N''' + @xSrchStr + N''' 
							) GROUP BY o.xUserMsgID' + @xGroupByField + N') myTmp WHERE myTmp.xRowNo BETWEEN ' + CONVERT(varchar(20),@xLowNum) + N' AND ' + CONVERT(varchar(20),@xHighNum); 	
						end
				
						EXEC sp_executesql @xSql; 
					end
	
					IF (@xFolderID = 1002 OR @xFolderID = 1003 OR @xFolderID = 1007 OR @xFolderID > 1999) begin 
						IF (@xSrchStr = '') begin 
							SET @xSql2 = 
							N'SELECT @xItemCount = COUNT(*) 
							FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK) 						
							WHERE o.xUserID = ' + CONVERT(nvarchar(100),@xUserID) + N' AND o.xFolderID = ' + CONVERT(nvarchar(100),@xFolderID) + N' 
										AND o.xIsDeleted = 0';
						end 
						ELSE begin 
							IF (@xFolderID = 1007 OR @xFolderID > 1999) begin 
								SET @xSql2 = 
								N'SELECT @xItemCount = COUNT(tmp.xUserMsgID) FROM (
								SELECT o.xUserMsgID 
								FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK) 
									JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (o.xMessageID = m.xMessageID) 
									JOIN dbo.fxtb_Messages_Transacts t WITH (NOLOCK) ON (m.xMessageID = t.xMessageID) 
									LEFT JOIN dbo.fxtb_Messages_Track_Rec tr WITH (NOLOCK) ON (m.xMessageID = tr.xMessageID) 
								WHERE o.xUserID = ' + CONVERT(nvarchar(100),@xUserID) + N' AND o.xFolderID = ' + CONVERT(nvarchar(100),@xFolderID) + N' AND o.xIsDeleted = 0 AND 
									(m.xMsgNo LIKE N''' + @xSrchStr + N''' 
									OR m.xMessageID LIKE N''' + @xSrchStr + N''' 
									OR m.xSubject LIKE N''' + @xSrchStr + N''' 
									OR m.xSenderName LIKE N''' + @xSrchStr + N''' 
									OR tr.xTrackValue LIKE N''' + @xSrchStr + N''' 
									OR t.xFaxCleansedAddr LIKE N''' + @xSrchStr + N''' 
									OR t.xRecpName LIKE N''' + @xSrchStr + N'''
									OR t.xMsgDisplayAddr LIKE N''' + @xSrchStr + N'''
									OR dbo.fxfn_XmitRouteInfo_get_byXsact(t.xMsgTransactID) LIKE N''' + @xSrchStr + N''' 
									OR dbo.fxfn_XmitCallerID_get_byXsact(t.xMsgTransactID) LIKE N''' + @xSrchStr + N''' 
								) GROUP BY o.xUserMsgID) tmp';			 
							end
							else begin 
								SET @xSql2 = 
								N'SELECT @xItemCount = COUNT(tmp.xUserMsgID) FROM (
								SELECT o.xUserMsgID 
								FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK) 
									JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (o.xMessageID = m.xMessageID) 
									JOIN dbo.fxtb_Messages_Transacts t WITH (NOLOCK) ON (m.xMessageID = t.xMessageID) 
									LEFT JOIN dbo.fxtb_Messages_Track_Rec tr WITH (NOLOCK) ON (m.xMessageID = tr.xMessageID) 
								WHERE o.xUserID = ' + CONVERT(nvarchar(100),@xUserID) + N' AND o.xFolderID = ' + CONVERT(nvarchar(100),@xFolderID) + N' AND o.xIsDeleted = 0 AND 
									(m.xMsgNo LIKE N''' + @xSrchStr + N''' 
									OR m.xMessageID LIKE N''' + @xSrchStr + N''' 
									OR m.xSubject LIKE N''' + @xSrchStr + N''' 
									OR tr.xTrackValue LIKE N''' + @xSrchStr + N''' 
									OR t.xFaxCleansedAddr LIKE N''' + @xSrchStr + N''' 
									OR t.xRecpName LIKE N''' + @xSrchStr + N'''
									OR t.xMsgDisplayAddr LIKE N''' + @xSrchStr + N'''
								) GROUP BY o.xUserMsgID) tmp';
							end			
						end
		
						EXEC sp_executesql @xSql2,N'@xItemCount int OUTPUT',@xItemCount OUTPUT; 		
		
						IF ((@xItemCount / @xPageSize) < (@xPageNum - 1)) begin 
							SET @xPageNum = 1;	
						end
		
						SET @xLowNum = (@xPageSize * (@xPageNum - 1)) + 1;
						SET @xHighNum = @xPageSize * @xPageNum;	

						IF (@xSrchStr = '') begin 
							SET @xSql = 
							N'INSERT INTO #xResultTB SELECT myTmp.xUserMsgID FROM ( 
							SELECT ROW_NUMBER() OVER (ORDER BY ' + @xOrderByField + N' ' + @xOrderByType + N') xRowNo, o.xUserMsgID 							
							FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK) 
									LEFT JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (o.xMessageID = m.xMessageID) 
							WHERE o.xUserID = ' + CONVERT(nvarchar(100),@xUserID) + N' AND o.xFolderID = ' + CONVERT(nvarchar(100),@xFolderID) + N' 
									AND o.xIsDeleted = 0 
							GROUP BY o.xUserMsgID' + @xGroupByField + N') myTmp WHERE myTmp.xRowNo BETWEEN ' + CONVERT(varchar(20),@xLowNum) + N' AND ' + CONVERT(varchar(20),@xHighNum);
						end 
						ELSE begin 
							IF (@xFolderID = 1007 OR @xFolderID > 1999) begin 
								SET @xSql = 
								N'INSERT INTO #xResultTB SELECT myTmp.xUserMsgID FROM (
								SELECT ROW_NUMBER() OVER (ORDER BY ' + @xOrderByField + N' ' + @xOrderByType + N') xRowNo, o.xUserMsgID 
								FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK) 
									JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (o.xMessageID = m.xMessageID) 
									JOIN dbo.fxtb_Messages_Transacts t WITH (NOLOCK) ON (m.xMessageID = t.xMessageID) 
									LEFT JOIN dbo.fxtb_Messages_Track_Rec tr WITH (NOLOCK) ON (m.xMessageID = tr.xMessageID) 
								WHERE o.xUserID = ' + CONVERT(nvarchar(100),@xUserID) + N' AND o.xFolderID = ' + CONVERT(nvarchar(100),@xFolderID) + N' AND o.xIsDeleted = 0 AND 
									(m.xMsgNo LIKE N''' + @xSrchStr + N''' 
									OR m.xMessageID LIKE N''' + @xSrchStr + N''' 
									OR m.xSubject LIKE N''' + @xSrchStr + N''' 
									OR m.xSenderName LIKE N''' + @xSrchStr + N''' 
									OR tr.xTrackValue LIKE N''' + @xSrchStr + N''' 
									OR t.xFaxCleansedAddr LIKE N''' + @xSrchStr + N''' 
									OR t.xRecpName LIKE N''' + @xSrchStr + N'''
									OR t.xMsgDisplayAddr LIKE N''' + @xSrchStr + N'''
									OR dbo.fxfn_XmitRouteInfo_get_byXsact(t.xMsgTransactID) LIKE N''' + @xSrchStr + N''' 
									OR dbo.fxfn_XmitCallerID_get_byXsact(t.xMsgTransactID) LIKE N''' + @xSrchStr + N''' 
								) GROUP BY o.xUserMsgID' + @xGroupByField + N') myTmp WHERE myTmp.xRowNo BETWEEN ' + CONVERT(varchar(20),@xLowNum) + N' AND ' + CONVERT(varchar(20),@xHighNum); 
							end
							ELSE begin 
								SET @xSql = 
								N'INSERT INTO #xResultTB SELECT myTmp.xUserMsgID FROM (
								SELECT ROW_NUMBER() OVER (ORDER BY ' + @xOrderByField + N' ' + @xOrderByType + N') xRowNo, o.xUserMsgID 
								FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK) 
									JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (o.xMessageID = m.xMessageID) 
									JOIN dbo.fxtb_Messages_Transacts t WITH (NOLOCK) ON (m.xMessageID = t.xMessageID) 
									LEFT JOIN dbo.fxtb_Messages_Track_Rec tr WITH (NOLOCK) ON (m.xMessageID = tr.xMessageID) 
								WHERE o.xUserID = ' + CONVERT(nvarchar(100),@xUserID) + N' AND o.xFolderID = ' + CONVERT(nvarchar(100),@xFolderID) + N' AND o.xIsDeleted = 0 AND 
									(m.xMsgNo LIKE N''' + @xSrchStr + N''' 
									OR m.xMessageID LIKE N''' + @xSrchStr + N''' 
									OR m.xSubject LIKE N''' + @xSrchStr + N''' 
									OR tr.xTrackValue LIKE N''' + @xSrchStr + N'''
									OR t.xFaxCleansedAddr LIKE N''' + @xSrchStr + N''' 
									OR t.xRecpName LIKE N''' + @xSrchStr + N'''
									OR t.xMsgDisplayAddr LIKE N''' + @xSrchStr + N'''
								) GROUP BY o.xUserMsgID' + @xGroupByField + N') myTmp WHERE myTmp.xRowNo BETWEEN ' + CONVERT(varchar(20),@xLowNum) + N' AND ' + CONVERT(varchar(20),@xHighNum); 
							end
						end
		
						EXEC sp_executesql @xSql; 	
					end

					IF (@xFolderID = 1004) begin 
						IF (@xSrchStr = '') begin 
							SET @xSql2 = 
							N'SELECT @xItemCount = COUNT(*) FROM (SELECT o.xUserMsgID 							
							FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK) 
								LEFT JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (o.xMessageID = m.xMessageID) 
								LEFT JOIN dbo.fxtb_Messages_Transacts t WITH (NOLOCK) ON (o.xMessageID = t.xMessageID) 
							WHERE o.xUserID = ' + CONVERT(nvarchar(100),@xUserID) + N' 
									AND o.xFolderID IN (1001,1003)
									AND o.xIsDeleted = 0 
									AND t.xTransactStatus IN (1,2,12,16,20,21,25,28,29) 
									AND t.xIsNotifyTransaction = 0 
							GROUP BY o.xUserMsgID) a';
						end
						ELSE begin 
							SET @xSql2 = 
								N'SELECT @xItemCount = COUNT(tmp.xUserMsgID) FROM (
								SELECT o.xUserMsgID 
								FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK) 
									JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (o.xMessageID = m.xMessageID) 
									JOIN dbo.fxtb_Messages_Transacts t WITH (NOLOCK) ON (m.xMessageID = t.xMessageID) 
									LEFT JOIN dbo.fxtb_Messages_Track_Rec tr WITH (NOLOCK) ON (m.xMessageID = tr.xMessageID) 
								WHERE o.xUserID = ' + CONVERT(nvarchar(100),@xUserID) + N' AND o.xFolderID IN (1001, 1003) AND o.xIsDeleted = 0 
									AND t.xTransactStatus IN (1,2,12,16,20,21,25,28,29) AND 
									(m.xMsgNo LIKE N''' + @xSrchStr + N''' 
									OR m.xMessageID LIKE N''' + @xSrchStr + N''' 
									OR m.xSubject LIKE N''' + @xSrchStr + N''' 
									OR m.xSenderName LIKE N''' + @xSrchStr + N''' 
									OR tr.xTrackValue LIKE N''' + @xSrchStr + N''' 
									OR t.xFaxCleansedAddr LIKE N''' + @xSrchStr + N''' 
									OR t.xRecpName LIKE N''' + @xSrchStr + N'''
									OR t.xMsgDisplayAddr LIKE N''' + @xSrchStr + N'''
									OR dbo.fxfn_XmitRouteInfo_get_byXsact(t.xMsgTransactID) LIKE N''' + @xSrchStr + N''' 
									OR dbo.fxfn_XmitCallerID_get_byXsact(t.xMsgTransactID) LIKE N''' + @xSrchStr + N''' 
								) GROUP BY o.xUserMsgID) tmp';			 
						end
		
						EXEC sp_executesql @xSql2,N'@xItemCount int OUTPUT',@xItemCount OUTPUT;
		
						IF ((@xItemCount / @xPageSize) < (@xPageNum - 1)) begin 
							SET @xPageNum = 1;	
						end
		
						SET @xLowNum = (@xPageSize * (@xPageNum - 1)) + 1;
						SET @xHighNum = @xPageSize * @xPageNum;	
		
						IF (@xSrchStr = '') begin 
							SET @xSql = 
							N'INSERT INTO #xResultTB SELECT myTmp.xUserMsgID FROM ( 
							SELECT ROW_NUMBER() OVER (ORDER BY ' + @xOrderByField + N' ' + @xOrderByType + N') xRowNo, o.xUserMsgID 						
							FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK) 
								LEFT JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (o.xMessageID = m.xMessageID) 
								LEFT JOIN dbo.fxtb_Messages_Transacts t WITH (NOLOCK) ON (o.xMessageID = t.xMessageID) 
							WHERE o.xUserID = ' + CONVERT(nvarchar(100),@xUserID) + N' 
									AND o.xFolderID IN (1001,1003)
									AND o.xIsDeleted = 0 
									AND t.xTransactStatus IN (1,2,12,16,20,21,25,28,29) 
									AND t.xIsNotifyTransaction = 0 
							GROUP BY o.xUserMsgID' + @xGroupByField + N') myTmp WHERE myTmp.xRowNo BETWEEN ' + CONVERT(varchar(20),@xLowNum) + N' AND ' + CONVERT(varchar(20),@xHighNum);
						end 
						ELSE begin 
							SET @xSql = 
								N'INSERT INTO #xResultTB SELECT myTmp.xUserMsgID FROM (
								SELECT ROW_NUMBER() OVER (ORDER BY ' + @xOrderByField + N' ' + @xOrderByType + N') xRowNo, o.xUserMsgID 
								FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK) 
									JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (o.xMessageID = m.xMessageID) 
									JOIN dbo.fxtb_Messages_Transacts t WITH (NOLOCK) ON (m.xMessageID = t.xMessageID) 
									LEFT JOIN dbo.fxtb_Messages_Track_Rec tr WITH (NOLOCK) ON (m.xMessageID = tr.xMessageID) 
								WHERE o.xUserID = ' + CONVERT(nvarchar(100),@xUserID) + N' AND o.xFolderID IN (1001, 1003) AND o.xIsDeleted = 0 
									AND t.xTransactStatus IN (1,2,12,16,20,21,25,28,29) AND 
									(m.xMsgNo LIKE N''' + @xSrchStr + N''' 
									OR m.xMessageID LIKE N''' + @xSrchStr + N''' 
									OR m.xSubject LIKE N''' + @xSrchStr + N''' 
									OR m.xSenderName LIKE N''' + @xSrchStr + N''' 
									OR tr.xTrackValue LIKE N''' + @xSrchStr + N''' 
									OR t.xFaxCleansedAddr LIKE N''' + @xSrchStr + N''' 
									OR t.xRecpName LIKE N''' + @xSrchStr + N'''
									OR t.xMsgDisplayAddr LIKE N''' + @xSrchStr + N'''
									OR dbo.fxfn_XmitRouteInfo_get_byXsact(t.xMsgTransactID) LIKE N''' + @xSrchStr + N''' 
									OR dbo.fxfn_XmitCallerID_get_byXsact(t.xMsgTransactID) LIKE N''' + @xSrchStr + N''' 
								) GROUP BY o.xUserMsgID' + @xGroupByField + N') myTmp WHERE myTmp.xRowNo BETWEEN ' + CONVERT(varchar(20),@xLowNum) + N' AND ' + CONVERT(varchar(20),@xHighNum); 
						end
		
						EXEC sp_executesql @xSql; 		
					end

					IF (@xFolderID = 1008) begin 
						SELECT @xSysUnroutedID = CONVERT(bigint,dbo.fxfn_CfgValue_get(@xUserID,N'FAX.RECV.UNASSIGNED.USER'));

						IF (@xSrchStr = '') begin 
							SET @xSql2 = 
							N'SELECT @xItemCount = COUNT(*) FROM (SELECT o.xUserMsgID 					
							FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK) 
								INNER JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (o.xMessageID = m.xMessageID) 
							WHERE o.xUserID = ' + CONVERT(nvarchar(100),@xSysUnroutedID) + N' 
									AND o.xFolderID = 1001 
									AND o.xIsDeleted = 0 
									AND m.xMsgTypeID = 2
							GROUP BY o.xUserMsgID) a';
						end
						ELSE begin 
							SET @xSql2 = 
							N'SELECT @xItemCount = COUNT(tmp.xUserMsgID) FROM (
							SELECT o.xUserMsgID 
							FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK) 
								JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (o.xMessageID = m.xMessageID) 
								JOIN dbo.fxtb_Messages_Transacts t WITH (NOLOCK) ON (m.xMessageID = t.xMessageID) 
								LEFT JOIN dbo.fxtb_Messages_Track_Rec tr WITH (NOLOCK) ON (m.xMessageID = tr.xMessageID) 
							WHERE o.xUserID = ' + CONVERT(nvarchar(100),@xSysUnroutedID) + N' AND o.xFolderID = 1001 AND o.xIsDeleted = 0 AND m.xMsgTypeID = 2 AND 
								(m.xMsgNo LIKE N''' + @xSrchStr + N''' 
								OR m.xMessageID LIKE N''' + @xSrchStr + N''' 
								OR m.xSenderName LIKE N''' + @xSrchStr + N''' 
								OR tr.xTrackValue LIKE N''' + @xSrchStr + N''' 
								OR t.xFaxCleansedAddr LIKE N''' + @xSrchStr + N''' 
								OR dbo.fxfn_XmitRouteInfo_get_byXsact(t.xMsgTransactID) LIKE N''' + @xSrchStr + N''' 
								OR dbo.fxfn_XmitCallerID_get_byXsact(t.xMsgTransactID) LIKE N''' + @xSrchStr + N''' 
							) GROUP BY o.xUserMsgID) tmp';
						end
		
						EXEC sp_executesql @xSql2,N'@xItemCount int OUTPUT',@xItemCount OUTPUT; 

						IF ((@xItemCount / @xPageSize) < (@xPageNum - 1)) begin 
							SET @xPageNum = 1;	
						end
		
						SET @xLowNum = (@xPageSize * (@xPageNum - 1)) + 1;
						SET @xHighNum = @xPageSize * @xPageNum;	

						IF (@xSrchStr = '') begin 
							SET @xSql = 
							N'INSERT INTO #xResultTB SELECT myTmp.xUserMsgID FROM ( 
							SELECT ROW_NUMBER() OVER (ORDER BY ' + @xOrderByField + N' ' + @xOrderByType + N') xRowNo, o.xUserMsgID 						
							FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK) 
								INNER JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (o.xMessageID = m.xMessageID) 
							WHERE o.xUserID = ' + CONVERT(nvarchar(100),@xSysUnroutedID) + N' 
									AND o.xFolderID = 1001 
									AND o.xIsDeleted = 0 
									AND m.xMsgTypeID = 2
							GROUP BY o.xUserMsgID' + @xGroupByField + N') myTmp WHERE myTmp.xRowNo BETWEEN ' + CONVERT(varchar(20),@xLowNum) + N' AND ' + CONVERT(varchar(20),@xHighNum);
						end 
						ELSE begin 
							SET @xSql = 
							N'INSERT INTO #xResultTB SELECT myTmp.xUserMsgID FROM (
							SELECT ROW_NUMBER() OVER (ORDER BY ' + @xOrderByField + N' ' + @xOrderByType + N') xRowNo, o.xUserMsgID 
							FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK) 
								JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (o.xMessageID = m.xMessageID) 
								JOIN dbo.fxtb_Messages_Transacts t WITH (NOLOCK) ON (m.xMessageID = t.xMessageID) 
								LEFT JOIN dbo.fxtb_Messages_Track_Rec tr WITH (NOLOCK) ON (m.xMessageID = tr.xMessageID) 
							WHERE o.xUserID = ' + CONVERT(nvarchar(100),@xSysUnroutedID) + N' AND o.xFolderID = 1001 AND o.xIsDeleted = 0 AND m.xMsgTypeID = 2 AND 
								(m.xMsgNo LIKE N''' + @xSrchStr + N''' 
								OR m.xMessageID LIKE N''' + @xSrchStr + N''' 
								OR m.xSenderName LIKE N''' + @xSrchStr + N''' 
								OR tr.xTrackValue LIKE N''' + @xSrchStr + N''' 
								OR t.xFaxCleansedAddr LIKE N''' + @xSrchStr + N''' 
								OR dbo.fxfn_XmitRouteInfo_get_byXsact(t.xMsgTransactID) LIKE N''' + @xSrchStr + N''' 
								OR dbo.fxfn_XmitCallerID_get_byXsact(t.xMsgTransactID) LIKE N''' + @xSrchStr + N''' 
							) GROUP BY o.xUserMsgID' + @xGroupByField + N') myTmp WHERE myTmp.xRowNo BETWEEN ' + CONVERT(varchar(20),@xLowNum) + N' AND ' + CONVERT(varchar(20),@xHighNum);
						end
		
						EXEC sp_executesql @xSql; 				
					end

					ELSE begin 
						IF (@xFolderID = 1005) begin 
							SET @xTransactStatus = 15;
							SET @xSysFolderID = 1003; 
						end 
						IF (@xFolderID = 1006) begin 
							SET @xTransactStatus = 19; 
							SET @xSysFolderID = 1002;
						end 

						IF (@xSrchStr = '') begin 
							SET @xSql2 = 
							N'SELECT @xItemCount = COUNT(*) FROM (SELECT o.xUserMsgID 
								FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK) 
								LEFT JOIN dbo.fxtb_Messages_Transacts t WITH (NOLOCK) ON (o.xMessageID = t.xMessageID) 
								LEFT JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (o.xMessageID = m.xMessageID) 
							WHERE o.xUserID = ' + CONVERT(nvarchar(100),@xUserID) + N'  
									AND o.xFolderID = ' + CONVERT(nvarchar(100),@xSysFolderID) + N'  
									AND o.xIsDeleted = 0 
									AND t.xTransactStatus = ' + CONVERT(nvarchar(100),@xTransactStatus) + N' 
							GROUP BY o.xUserMsgID) a';
						end 
						ELSE begin 
							SET @xSql2 = 
								N'SELECT @xItemCount = COUNT(tmp.xUserMsgID) FROM (
								SELECT o.xUserMsgID 
								FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK) 
									JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (o.xMessageID = m.xMessageID) 
									JOIN dbo.fxtb_Messages_Transacts t WITH (NOLOCK) ON (m.xMessageID = t.xMessageID) 
									LEFT JOIN dbo.fxtb_Messages_Track_Rec tr WITH (NOLOCK) ON (m.xMessageID = tr.xMessageID) 
								WHERE o.xUserID = ' + CONVERT(nvarchar(100),@xUserID) + N' AND o.xFolderID = ' + CONVERT(nvarchar(100),@xSysFolderID) + N' AND o.xIsDeleted = 0 AND t.xTransactStatus = ' + CONVERT(nvarchar(100),@xTransactStatus) + N' AND 
									(m.xMsgNo LIKE N''' + @xSrchStr + N''' 
									OR m.xMessageID LIKE N''' + @xSrchStr + N''' 
									OR m.xSubject LIKE N''' + @xSrchStr + N''' 
									OR tr.xTrackValue LIKE N''' + @xSrchStr + N''' 
									OR t.xFaxCleansedAddr LIKE N''' + @xSrchStr + N''' 
									OR t.xRecpName LIKE N''' + @xSrchStr + N'''
									OR t.xMsgDisplayAddr LIKE N''' + @xSrchStr + N'''
								) GROUP BY o.xUserMsgID) tmp';
						end
		
						EXEC sp_executesql @xSql2,N'@xItemCount int OUTPUT',@xItemCount OUTPUT;

						IF ((@xItemCount / @xPageSize) < (@xPageNum - 1)) begin 
							SET @xPageNum = 1;	
						end
		
						SET @xLowNum = (@xPageSize * (@xPageNum - 1)) + 1;
						SET @xHighNum = @xPageSize * @xPageNum;	

						IF (@xSrchStr = '') begin 
							SET @xSql = 
							N'INSERT INTO #xResultTB SELECT myTmp.xUserMsgID FROM ( 
							SELECT ROW_NUMBER() OVER (ORDER BY ' + @xOrderByField + N' ' + @xOrderByType + N') xRowNo, o.xUserMsgID 						
							FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK) 
								LEFT JOIN dbo.fxtb_Messages_Transacts t WITH (NOLOCK) ON (o.xMessageID = t.xMessageID) 
								LEFT JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (o.xMessageID = m.xMessageID) 
							WHERE o.xUserID = ' + CONVERT(nvarchar(100),@xUserID) + N'  
									AND o.xFolderID = ' + CONVERT(nvarchar(100),@xSysFolderID) + N'  
									AND o.xIsDeleted = 0 
									AND t.xTransactStatus = ' + CONVERT(nvarchar(100),@xTransactStatus) + N' 
							GROUP BY o.xUserMsgID' + @xGroupByField + N') myTmp WHERE myTmp.xRowNo BETWEEN ' + CONVERT(varchar(20),@xLowNum) + N' AND ' + CONVERT(varchar(20),@xHighNum);
						end 
						ELSE begin 
							SET @xSql = 
							N'INSERT INTO #xResultTB SELECT myTmp.xUserMsgID FROM (
							SELECT ROW_NUMBER() OVER (ORDER BY ' + @xOrderByField + N' ' + @xOrderByType + N') xRowNo, o.xUserMsgID 
							FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK) 
								JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (o.xMessageID = m.xMessageID) 
								JOIN dbo.fxtb_Messages_Transacts t WITH (NOLOCK) ON (m.xMessageID = t.xMessageID) 
								LEFT JOIN dbo.fxtb_Messages_Track_Rec tr WITH (NOLOCK) ON (m.xMessageID = tr.xMessageID) 
							WHERE o.xUserID = ' + CONVERT(nvarchar(100),@xUserID) + N' AND o.xFolderID = ' + CONVERT(nvarchar(100),@xSysFolderID) + N' AND o.xIsDeleted = 0 AND t.xTransactStatus = ' + CONVERT(nvarchar(100),@xTransactStatus) + N' AND 
								(m.xMsgNo LIKE N''' + @xSrchStr + N''' 
								OR m.xMessageID LIKE N''' + @xSrchStr + N''' 
								OR m.xSubject LIKE N''' + @xSrchStr + N''' 
								OR tr.xTrackValue LIKE N''' + @xSrchStr + N''' 
								OR t.xFaxCleansedAddr LIKE N''' + @xSrchStr + N''' 
								OR t.xRecpName LIKE N''' + @xSrchStr + N'''
								OR t.xMsgDisplayAddr LIKE N''' + @xSrchStr + N'''
							) GROUP BY o.xUserMsgID' + @xGroupByField + N') myTmp WHERE myTmp.xRowNo BETWEEN ' + CONVERT(varchar(20),@xLowNum) + N' AND ' + CONVERT(varchar(20),@xHighNum); 
						end
				
						EXEC sp_executesql @xSql; 
					end 

					SELECT tmp.xRowNum 
						,tmp.xUserMsgID
						,o.xMessageID 
						,m.xMID
						,m.xMsgNo 
						,m.xCrDate 
						,m.xCompleteDate
						,dbo.fxfn_Msg_Tracking_Concat(m.xMessageID) xTrackValue 
						,dbo.fxfn_Msg_FaxCleansedAddr_Concat(m.xMessageID) xCalledNumber 
						,CASE WHEN (@xFolderID = 1001 OR @xFolderID = 1012) AND @xMatchCtrlSource <> 'Off' AND m.xMsgTypeID = 2 THEN m.xSenderName + ' ' + ISNULL(dbo.fxfn_Contact_DisplayName_get(dbo.fxfn_Msg_IB_Sender_Matcher(o.xMessageID,@xTmpCode,@xMatchCtrlSource),'[',']'),'') ELSE m.xSenderName END xSenderName	
						,dbo.fxfn_TopRecpName_get_byMsg(m.xMessageID,0) + CASE WHEN m.xMsgTypeID = 1 THEN ' [' + dbo.fxfn_Msg_TopXsactDisplayAddr_get(m.xMessageID) +']' ELSE '' END xRecpList 
						,CASE WHEN m.xSubject IS NULL OR m.xSubject = '' THEN N'No subject' WHEN LEN(m.xSubject) > 45 THEN SUBSTRING(m.xSubject,1,45) + '.....' ELSE m.xSubject END AS xSubject 
						,ISNULL(dbo.fxfn_Msg_TopXsactFullPath_get(m.xMessageID),'') xFullPath 
						,dbo.fxfn_msg_LSS_info_get(m.xMessageID,o.xUserMsgID) xMsgStatus 
						,o.xProcessSignID 
						,CONVERT(bit,CASE WHEN o.xProcessSignID IN (1,3) THEN 0 
								WHEN o.xProcessSignID IN (2,4,5,6) THEN 1 
							END) AS xIsRead 
						,dbo.fxfn_Msg_TopXsactPageCount_get(m.xMessageID) xPageCount 
						,dbo.fxfn_Msg_LSS_ID_get(m.xMessageID,o.xUserMsgID) xMsgStatusID 
						,dbo.fxfn_Msg_LSS_ErrInfo_get(m.xMessageID,o.xUserMsgID) xMsgStatusErrInfo 
						,dbo.fxfn_XmitCallerID_get_byMsg(m.xMessageID) xCallerID 
						,dbo.fxfn_XmitRouteInfo_get_byMsg(m.xMessageID) xRouteInfo 
						,CONVERT(bit, o.xIsPrinted) xIsPrinted
						,CONVERT(bit, o.xIsSave) xIsSave
						,o.xIsForwarded AS xIsForwarded 
						,CONVERT(bit,(SELECT CASE WHEN COUNT(xMsgTransactID) = 0 THEN 0 ELSE 1 END FROM dbo.fxtb_Messages_Transacts WITH (NOLOCK) WHERE xMessageID = o.xMessageID AND xIsNotifyTransaction = 1)) xWithNotification
					FROM #xResultTB tmp WITH (NOLOCK) 
						,dbo.fxtb_Messages_Owners o WITH (NOLOCK) 
						,dbo.fxtb_Messages m WITH (NOLOCK) 	
					WHERE tmp.xUserMsgID = o.xUserMsgID 
						AND o.xMessageID = m.xMessageID 
						ORDER BY tmp.xRowNum;	

					DROP TABLE #xResultTB;
					DELETE FROM dbo.fxtb_Contacts_Match_Tmp WHERE xTmpCode = @xTmpCode;
				END"
			};
        }
    }
}
