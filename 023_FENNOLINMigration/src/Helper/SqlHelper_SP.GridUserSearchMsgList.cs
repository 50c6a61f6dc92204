/*
 * Builds, as lists of T-SQL strings, the scripts that install the stored procedure
 * fxsp_Grid_UserSearchMsgList_get, which returns one page of a user's messages filtered by a
 * search string and sorted by a whitelisted column. Each method returns two batches, a conditional
 * DROP PROCEDURE and then a CREATE PROCEDURE. They must run in that order, because CREATE fails
 * while the procedure exists and must begin its own batch. Both methods define a procedure of the
 * same name and parameters, so whichever list runs last decides which one is installed. The second
 * differs only in its final result set, which adds xMsgTypeID and a derived xIsRead column.
 */
using System.Collections.Generic;

namespace FENNOLIN.Migration.Helper
{
    public partial class SqlHelper_SP
    {
        public static List<string> Grid_UserSearchMsgList_Create()
        {
            // @xOrderByField is checked against thirteen names, and any other value becomes empty
            // and, like NULL, falls back to o.xMessageID. Each accepted name is replaced by a
            // column or dbo function expression, and its grouping column is appended after GROUP
            // BY o.xUserMsgID so the ORDER BY stays valid over grouped rows. Once a field is
            // rewritten, none of the later IF tests match it again. @xOrderByType is kept only as
            // ASC or DESC, else DESC. A non-empty search has '*' turned into '%' and reaches
            // sp_executesql as the parameter @xSrch, matched with LIKE against six columns.
            return new List<string>()
            {
                //IF EXIST THEN DROP THE PROCEDURE
                @"IF OBJECT_ID ('fxsp_Grid_UserSearchMsgList_get', 'P' ) IS NOT NULL 
						DROP PROCEDURE [dbo].[fxsp_Grid_UserSearchMsgList_get]" ,
                //CREATE THE PROCEDURE
                @"CREATE PROCEDURE [dbo].[fxsp_Grid_UserSearchMsgList_get] 
				( 
					@xUserID bigint 
					,@xPageNum int 
					,@xPageSize int
					,@xOrderByField nvarchar(500) 
					,@xOrderByType nvarchar(5) 
					,@xSrchStr nvarchar(255)
					,@xItemCount int OUTPUT  
				) 
				AS 
				BEGIN 
	
					DECLARE @xLowNum nvarchar(10);
					DECLARE @xHighNum nvarchar(10);
					DECLARE @xSql1Select nvarchar(500);
					DECLARE @xSql1From nvarchar(1000); 
					DECLARE @xSql1Where nvarchar(1500); 
					DECLARE @xSql1GroupBy nvarchar(1000);
					DECLARE @xSql1End nvarchar(500); 
					DECLARE @xSql1SubFrom nvarchar(500); 
					DECLARE @xSql2Select nvarchar(500);
					DECLARE @xSql1 nvarchar(4000);
					DECLARE @xSql2 nvarchar(4000);
					DECLARE @xTopCount varchar(15); 

					IF (@xSrchStr <> '') 
					SET @xSrchStr = REPLACE(@xSrchStr,'*','%');

					CREATE TABLE #xResultTB (xRowNum bigint IDENTITY (1,1) PRIMARY KEY NOT NULL,xUserMsgID bigint);

					SET @xSql1Select = N'';
					SET @xSql1From = N'';
					SET @xSql1Where = N'';
					SET @xSql1SubFrom = N'';
					SET @xSql1GroupBy = N'GROUP BY o.xUserMsgID ';
					SET @xSql2Select = N'';

					SET @xTopCount = @xPageNum * @xPageSize;

					IF (@xOrderByField NOT IN (N'xRecpList', N'xMsgStatus', N'xPageCount', N'xAddress', N'xTrackValue', N'xMsgTypeID', N'xCrDate', N'xMsgNo', N'xMessageID', N'xSubject', N'xSenderName', N'xCallerID', N'xRouteInfo'))
						SET @xOrderByField = N'';

					IF (@xOrderByField = N'' OR @xOrderByField IS NULL) begin 
						SET @xSql1GroupBy = @xSql1GroupBy + ', o.xMessageID ';
						SET @xOrderByField = N'o.xMessageID'; 
					end
	
					IF (@xOrderByField = N'xRecpList') begin 
						SET @xSql1GroupBy = @xSql1GroupBy + ', o.xMessageID ';
						SET @xOrderByField = N'dbo.fxfn_TopRecpName_get_byMsg(o.xMessageID,0)'; 
					end

					IF (@xOrderByField = N'xMsgStatus') begin 
						SET @xSql1GroupBy = @xSql1GroupBy + ', o.xMessageID ';
						SET @xOrderByField = N'dbo.fxfn_Msg_LSS_Info_get(o.xMessageID,o.xUserMsgID)';
					end

					IF (@xOrderByField = N'xPageCount') begin 
						SET @xSql1GroupBy = @xSql1GroupBy + ', o.xMessageID ';
						SET @xOrderByField = N'dbo.fxfn_Msg_TopXsactPageCount_get(o.xMessageID)';
					end

					IF (@xOrderByField = N'xAddress') begin 
						SET @xSql1GroupBy = @xSql1GroupBy + ', o.xMessageID ';
						SET @xOrderByField = N'dbo.fxfn_Msg_TopXsactDisplayAddr_get(o.xMessageID)';
					end

					IF (@xOrderByField = N'xTrackValue') begin
						SET @xSql1GroupBy = @xSql1GroupBy + ', o.xMessageID ';
						SET @xOrderByField = N'dbo.fxfn_Msg_Tracking_Concat(o.xMessageID)';
					end

					IF (@xOrderByField = N'xMsgTypeID') begin 
						SET @xSql1GroupBy = @xSql1GroupBy + ', m.xMsgTypeID ';
						SET @xOrderByField = N'm.xMsgTypeID';
					end

					IF (@xOrderByField = N'xCrDate') begin 
						SET @xSql1GroupBy = @xSql1GroupBy + ', m.xCrDate ';
						SET @xOrderByField = N'm.xCrDate';
					end
	
					IF (@xOrderByField = N'xMsgNo') begin 
						SET @xSql1GroupBy = @xSql1GroupBy + ', m.xMsgNo ';
						SET @xOrderByField = N'm.xMsgNo';
					end

					IF (@xOrderByField = N'xMessageID') begin 
						SET @xSql1GroupBy = @xSql1GroupBy + ', m.xMessageID ';
						SET @xOrderByField = N'm.xMessageID';
					end
	
					IF (@xOrderByField = N'xSubject') begin 
						SET @xSql1GroupBy = @xSql1GroupBy + ', m.xSubject ';
						SET @xOrderByField = N'm.xSubject';
					end

					IF (@xOrderByField = N'xSenderName') begin 
						SET @xSql1GroupBy = @xSql1GroupBy + ', m.xSenderName ';
						SET @xOrderByField = N'm.xSenderName';
					end

					IF (@xOrderByField = N'xCallerID') begin 
						SET @xSql1GroupBy =  @xSql1GroupBy + N', o.xMessageID ';
						SET @xOrderByField = N'dbo.fxfn_XmitCallerID_get_byMsg(o.xMessageID) '; 
					end

					IF (@xOrderByField = N'xRouteInfo') begin 
						SET @xSql1GroupBy  =  @xSql1GroupBy + N', o.xMessageID ';
						SET @xOrderByField = N'dbo.fxfn_XmitRouteInfo_get_byMsg(o.xMessageID)'; 
					end

					IF (@xOrderByType = N'' OR @xOrderByType IS NULL OR @xOrderByType NOT IN (N'ASC', N'DESC')) 
						SET @xOrderByType = N'DESC';
	


					SET @xSql1Select = N'INSERT INTO #xResultTB (xUserMsgID) SELECT TOP ' + @xTopCount + N' o.xUserMsgID ';
					SET @xSql1From = N'FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK) 
											JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (m.xMessageID = o.xMessageID) 
											JOIN dbo.fxtb_Messages_Transacts t WITH (NOLOCK) ON (m.xMessageID = t.xMessageID) 
											LEFT JOIN dbo.fxtb_Messages_Track_Rec tr WITH (NOLOCK) ON (m.xMessageID = tr.xMessageID)  ';						

					SET @xSql1Where = N' WHERE o.xUserID = ' + CONVERT(nvarchar(100),@xUserID) + N' ';

					IF(@xSrchStr IS NOT NULL AND @xSrchStr != '')
					BEGIN 
						SET @xSql1Where += N' AND (m.xMsgNo LIKE @xSrch 
											OR m.xMessageID LIKE @xSrch 
											OR m.xSubject LIKE @xSrch 
											OR tr.xTrackValue LIKE @xSrch 
											OR t.xRecpName LIKE @xSrch
											OR t.xMsgDisplayAddr LIKE @xSrch)';
					END

	
					SET @xSql1End = N''; 
		
					SET @xSql1End = N'ORDER BY ' + @xOrderByField + N' ' + @xOrderByType;

					SET @xSql1 = @xSql1Select + @xSql1From + @xSql1Where + @xSql1GroupBy + @xSql1End; 
					print @xSql1;
					EXEC sp_executesql @xSql1,N'@xSrch nvarchar(255)',@xSrchStr;

					SET @xSql2Select = N'SELECT @xItemCount = COUNT(*) FROM (SELECT o.xUserMsgID ';
								
					SET @xSql2 = @xSql2Select + @xSql1From + @xSql1Where + N' GROUP BY o.xUserMsgID) a ';
					EXEC sp_executesql @xSql2,N'@xItemCount int OUTPUT, @xSrch nvarchar(255)',@xItemCount OUTPUT,@xSrchStr; 
					print @xSql2;

					IF (CONVERT(numeric(12,2),(@xItemCount / @xPageSize)) < (@xPageNum - 1)) begin 
							SET @xPageNum = 1;
					end
	
					SET @xLowNum = (@xPageSize * (@xPageNum - 1)) + 1;
					SET @xHighNum = @xPageSize * @xPageNum;

					SELECT tmp.xRowNum ,tmp.xUserMsgID ,m.xMessageID ,m.xMID ,m.xMsgNo ,m.xCrDate ,m.xCompleteDate
						,o.xFolderID
						,dbo.fxfn_Msg_Tracking_Concat(m.xMessageID) AS xTrackValue 
						,m.xSenderName
						,dbo.fxfn_TopRecpName_get_byMsg(m.xMessageID,0) + CASE WHEN m.xMsgTypeID = 1 THEN ' [' + dbo.fxfn_Msg_TopXsactDisplayAddr_get(m.xMessageID) +']' ELSE '' END xRecpList 
						,CASE WHEN m.xSubject IS NULL OR m.xSubject = '' THEN N'No subject' WHEN LEN(m.xSubject) > 45 THEN SUBSTRING(m.xSubject,1,45) + '.....' ELSE m.xSubject END AS xSubject 
						,ISNULL(dbo.fxfn_Msg_TopXsactFullPath_get(m.xMessageID),'') xFullPath 
						,dbo.fxfn_msg_LSS_info_get(m.xMessageID, o.xUserMsgID) xMsgStatus 
						,o.xProcessSignID 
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
						LEFT JOIN dbo.fxtb_Messages_Owners o WITH (NOLOCK) ON (tmp.xUserMsgID = o.xUserMsgID)
						LEFT JOIN dbo.fxtb_Messages m ON (m.xMessageID = o.xMessageID) 
					WHERE tmp.xRowNum BETWEEN @xLowNum AND @xHighNum ORDER BY tmp.xRowNum;

					DROP TABLE #xResultTB;
					RETURN;
				END"
            };
        }

        public static List<string> Grid_UserSearchMsgList_Alter01()
        {
            // The final SELECT adds m.xMsgTypeID and xIsRead. xIsRead is 0 for xProcessSignID 1 or
            // 3 and 1 for 2, 4, 5 or 6, and any other value gives NULL because the CASE has no
            // ELSE. As in the first form, an empty or NULL subject shows as No subject, and one
            // longer than 45 characters is cut to 45 plus five dots. xRecpList appends the
            // bracketed display address only when xMsgTypeID is 1. xWithNotification is 1 when any
            // transaction of the message has xIsNotifyTransaction = 1. The temp table is dropped
            // before RETURN.
            return new List<string>()
            {
                //IF EXIST THEN DROP THE PROCEDURE
                @"IF OBJECT_ID ('fxsp_Grid_UserSearchMsgList_get', 'P' ) IS NOT NULL 
						DROP PROCEDURE [dbo].[fxsp_Grid_UserSearchMsgList_get]" ,
                //CREATE THE PROCEDURE
                @"CREATE PROCEDURE [dbo].[fxsp_Grid_UserSearchMsgList_get] 
				( 
					@xUserID bigint 
					,@xPageNum int 
					,@xPageSize int
					,@xOrderByField nvarchar(500) 
					,@xOrderByType nvarchar(5) 
					,@xSrchStr nvarchar(255)
					,@xItemCount int OUTPUT  
				) 
				AS 
				BEGIN 
	
					DECLARE @xLowNum nvarchar(10);
					DECLARE @xHighNum nvarchar(10);
					DECLARE @xSql1Select nvarchar(500);
					DECLARE @xSql1From nvarchar(1000); 
					DECLARE @xSql1Where nvarchar(1500); 
					DECLARE @xSql1GroupBy nvarchar(1000);
					DECLARE @xSql1End nvarchar(500); 
					DECLARE @xSql1SubFrom nvarchar(500); 
					DECLARE @xSql2Select nvarchar(500);
					DECLARE @xSql1 nvarchar(4000);
					DECLARE @xSql2 nvarchar(4000);
					DECLARE @xTopCount varchar(15); 

					IF (@xSrchStr <> '') 
					SET @xSrchStr = REPLACE(@xSrchStr,'*','%');

					CREATE TABLE #xResultTB (xRowNum bigint IDENTITY (1,1) PRIMARY KEY NOT NULL,xUserMsgID bigint);

					SET @xSql1Select = N'';
					SET @xSql1From = N'';
					SET @xSql1Where = N'';
					SET @xSql1SubFrom = N'';
					SET @xSql1GroupBy = N'GROUP BY o.xUserMsgID ';
					SET @xSql2Select = N'';

					SET @xTopCount = @xPageNum * @xPageSize;

					IF (@xOrderByField NOT IN (N'xRecpList', N'xMsgStatus', N'xPageCount', N'xAddress', N'xTrackValue', N'xMsgTypeID', N'xCrDate', N'xMsgNo', N'xMessageID', N'xSubject', N'xSenderName', N'xCallerID', N'xRouteInfo'))
						SET @xOrderByField = N'';

					IF (@xOrderByField = N'' OR @xOrderByField IS NULL) begin 
						SET @xSql1GroupBy = @xSql1GroupBy + ', o.xMessageID ';
						SET @xOrderByField = N'o.xMessageID'; 
					end
	
					IF (@xOrderByField = N'xRecpList') begin 
						SET @xSql1GroupBy = @xSql1GroupBy + ', o.xMessageID ';
						SET @xOrderByField = N'dbo.fxfn_TopRecpName_get_byMsg(o.xMessageID,0)'; 
					end

					IF (@xOrderByField = N'xMsgStatus') begin 
						SET @xSql1GroupBy = @xSql1GroupBy + ', o.xMessageID ';
						SET @xOrderByField = N'dbo.fxfn_Msg_LSS_Info_get(o.xMessageID,o.xUserMsgID)';
					end

					IF (@xOrderByField = N'xPageCount') begin 
						SET @xSql1GroupBy = @xSql1GroupBy + ', o.xMessageID ';
						SET @xOrderByField = N'dbo.fxfn_Msg_TopXsactPageCount_get(o.xMessageID)';
					end

					IF (@xOrderByField = N'xAddress') begin 
						SET @xSql1GroupBy = @xSql1GroupBy + ', o.xMessageID ';
						SET @xOrderByField = N'dbo.fxfn_Msg_TopXsactDisplayAddr_get(o.xMessageID)';
					end

					IF (@xOrderByField = N'xTrackValue') begin
						SET @xSql1GroupBy = @xSql1GroupBy + ', o.xMessageID ';
						SET @xOrderByField = N'dbo.fxfn_Msg_Tracking_Concat(o.xMessageID)';
					end

					IF (@xOrderByField = N'xMsgTypeID') begin 
						SET @xSql1GroupBy = @xSql1GroupBy + ', m.xMsgTypeID ';
						SET @xOrderByField = N'm.xMsgTypeID';
					end

					IF (@xOrderByField = N'xCrDate') begin 
						SET @xSql1GroupBy = @xSql1GroupBy + ', m.xCrDate ';
						SET @xOrderByField = N'm.xCrDate';
					end
	
					IF (@xOrderByField = N'xMsgNo') begin 
						SET @xSql1GroupBy = @xSql1GroupBy + ', m.xMsgNo ';
						SET @xOrderByField = N'm.xMsgNo';
					end

					IF (@xOrderByField = N'xMessageID') begin 
						SET @xSql1GroupBy = @xSql1GroupBy + ', m.xMessageID ';
						SET @xOrderByField = N'm.xMessageID';
					end
	
					IF (@xOrderByField = N'xSubject') begin 
						SET @xSql1GroupBy = @xSql1GroupBy + ', m.xSubject ';
						SET @xOrderByField = N'm.xSubject';
					end

					IF (@xOrderByField = N'xSenderName') begin 
						SET @xSql1GroupBy = @xSql1GroupBy + ', m.xSenderName ';
						SET @xOrderByField = N'm.xSenderName';
					end

					IF (@xOrderByField = N'xCallerID') begin 
						SET @xSql1GroupBy =  @xSql1GroupBy + N', o.xMessageID ';
						SET @xOrderByField = N'dbo.fxfn_XmitCallerID_get_byMsg(o.xMessageID) '; 
					end

					IF (@xOrderByField = N'xRouteInfo') begin 
						SET @xSql1GroupBy  =  @xSql1GroupBy + N', o.xMessageID ';
						SET @xOrderByField = N'dbo.fxfn_XmitRouteInfo_get_byMsg(o.xMessageID)'; 
					end

					IF (@xOrderByType = N'' OR @xOrderByType IS NULL OR @xOrderByType NOT IN (N'ASC', N'DESC')) 
						SET @xOrderByType = N'DESC';
	


					SET @xSql1Select = N'INSERT INTO #xResultTB (xUserMsgID) SELECT TOP ' + @xTopCount + N' o.xUserMsgID ';
					SET @xSql1From = N'FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK) 
											JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (m.xMessageID = o.xMessageID) 
											JOIN dbo.fxtb_Messages_Transacts t WITH (NOLOCK) ON (m.xMessageID = t.xMessageID) 
											LEFT JOIN dbo.fxtb_Messages_Track_Rec tr WITH (NOLOCK) ON (m.xMessageID = tr.xMessageID)  ';						

					SET @xSql1Where = N' WHERE o.xUserID = ' + CONVERT(nvarchar(100),@xUserID) + N' ';

					IF(@xSrchStr IS NOT NULL AND @xSrchStr != '')
					BEGIN 
						SET @xSql1Where += N' AND (m.xMsgNo LIKE @xSrch 
											OR m.xMessageID LIKE @xSrch 
											OR m.xSubject LIKE @xSrch 
											OR tr.xTrackValue LIKE @xSrch 
											OR t.xRecpName LIKE @xSrch
											OR t.xMsgDisplayAddr LIKE @xSrch)';
					END

	
					SET @xSql1End = N''; 
		
					SET @xSql1End = N'ORDER BY ' + @xOrderByField + N' ' + @xOrderByType;

					SET @xSql1 = @xSql1Select + @xSql1From + @xSql1Where + @xSql1GroupBy + @xSql1End; 
					print @xSql1;
					EXEC sp_executesql @xSql1,N'@xSrch nvarchar(255)',@xSrchStr;

					SET @xSql2Select = N'SELECT @xItemCount = COUNT(*) FROM (SELECT o.xUserMsgID ';
								
					SET @xSql2 = @xSql2Select + @xSql1From + @xSql1Where + N' GROUP BY o.xUserMsgID) a ';
					EXEC sp_executesql @xSql2,N'@xItemCount int OUTPUT, @xSrch nvarchar(255)',@xItemCount OUTPUT,@xSrchStr; 
					print @xSql2;

					IF (CONVERT(numeric(12,2),(@xItemCount / @xPageSize)) < (@xPageNum - 1)) begin 
							SET @xPageNum = 1;
					end
	
					SET @xLowNum = (@xPageSize * (@xPageNum - 1)) + 1;
					SET @xHighNum = @xPageSize * @xPageNum;

					SELECT tmp.xRowNum ,tmp.xUserMsgID ,m.xMessageID ,m.xMID ,m.xMsgNo ,m.xCrDate ,m.xCompleteDate
						,o.xFolderID
						,dbo.fxfn_Msg_Tracking_Concat(m.xMessageID) AS xTrackValue 
						,m.xSenderName
						,m.xMsgTypeID 
						,dbo.fxfn_TopRecpName_get_byMsg(m.xMessageID,0) + CASE WHEN m.xMsgTypeID = 1 THEN ' [' + dbo.fxfn_Msg_TopXsactDisplayAddr_get(m.xMessageID) +']' ELSE '' END xRecpList 
						,CASE WHEN m.xSubject IS NULL OR m.xSubject = '' THEN N'No subject' WHEN LEN(m.xSubject) > 45 THEN SUBSTRING(m.xSubject,1,45) + '.....' ELSE m.xSubject END AS xSubject 
						,ISNULL(dbo.fxfn_Msg_TopXsactFullPath_get(m.xMessageID),'') xFullPath 
						,dbo.fxfn_msg_LSS_info_get(m.xMessageID, o.xUserMsgID) xMsgStatus 
						,o.xProcessSignID 
						,dbo.fxfn_Msg_TopXsactPageCount_get(m.xMessageID) xPageCount 
						,dbo.fxfn_Msg_LSS_ID_get(m.xMessageID,o.xUserMsgID) xMsgStatusID 
						,dbo.fxfn_Msg_LSS_ErrInfo_get(m.xMessageID,o.xUserMsgID) xMsgStatusErrInfo 
						,dbo.fxfn_XmitCallerID_get_byMsg(m.xMessageID) xCallerID 
						,dbo.fxfn_XmitRouteInfo_get_byMsg(m.xMessageID) xRouteInfo 
						,CONVERT(bit,CASE WHEN o.xProcessSignID IN (1,3) THEN 0 
										WHEN o.xProcessSignID IN (2,4,5,6) THEN 1 
									END) AS xIsRead 
						,CONVERT(bit, o.xIsPrinted) xIsPrinted
						,CONVERT(bit, o.xIsSave) xIsSave
						,o.xIsForwarded AS xIsForwarded 
						,CONVERT(bit,(SELECT CASE WHEN COUNT(xMsgTransactID) = 0 THEN 0 ELSE 1 END FROM dbo.fxtb_Messages_Transacts WITH (NOLOCK) WHERE xMessageID = o.xMessageID AND xIsNotifyTransaction = 1)) xWithNotification
					FROM #xResultTB tmp WITH (NOLOCK) 
						LEFT JOIN dbo.fxtb_Messages_Owners o WITH (NOLOCK) ON (tmp.xUserMsgID = o.xUserMsgID)
						LEFT JOIN dbo.fxtb_Messages m ON (m.xMessageID = o.xMessageID) 
					WHERE tmp.xRowNum BETWEEN @xLowNum AND @xHighNum ORDER BY tmp.xRowNum;

					DROP TABLE #xResultTB;
					RETURN;
				END"
            };
        }
    }
}
