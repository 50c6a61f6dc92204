/*
 * Supplies the T-SQL text of a stored procedure that searches one user's messages and returns one
 * page of results along with the total number of matches. The procedure builds a dynamic query
 * from separate select, from, where, group by and order by fragments. It joins the contents,
 * tracking, transaction, transmit-summary and barcode tables only when a filter that needs them is
 * set. It runs the query through sp_executesql, so filter values are passed as parameters rather
 * than pasted into the text. An identity column in a temporary table numbers the matching ids for
 * paging, and the same from and where fragments are reused to count all matches. The C# side only
 * returns the script as a string.
 */
using System.Linq;
using log4net;
using log4net.Config;
using FENNOLIN.Migration;

namespace FENNOLIN.MigrationTool.Scripts
{
    public partial class UpdatedProcedures
    {
        public static string Grid_Srch_UserMsg_get()
        {
            // Sorting accepts only the listed column keys; anything else falls back to
            // o.xMessageID, and the direction defaults to DESC. Each chosen sort column is also
            // added to GROUP BY because rows are grouped by o.xUserMsgID. For page 3 of size 20,
            // TOP 60 ids go into #xResultTB numbered 1 to 60, and rows 41 to 60 are returned. When
            // the integer quotient @xItemCount / @xPageSize is below @xPageNum - 1, page 1 is
            // served instead: 35 matches at size 20 give 1, which is below 2, so rows 1 to 20 come
            // back. @xMsgTypeID, @xIsFailed and @xIsHeld use -1 to mean no filter; @xStatusState
            // uses 0.
            return @"CREATE PROCEDURE [dbo].[fxsp_Grid_Srch_UserMsg_get] 
                    (
                        @xUserID bigint
                        ,@xFromDate datetime 
                        ,@xToDate datetime 
                        ,@xMsgNo nvarchar(100) 
                        ,@xTrackValue nvarchar(255) 
                        ,@xRecpName nvarchar(255) 
                        ,@xFaxAddr nvarchar(255) 
                        ,@xEmail nvarchar(255) 
                        ,@xLocalCSID nvarchar(255)
                        ,@xSubject nvarchar(255) 
                        ,@xStatusState int
                        ,@xMsgTypeID int 
                        ,@xIsFailed int 
                        ,@xIsHeld int
                        ,@xRoutingInfo nvarchar(255) 
	                    ,@xKeywords nvarchar(255)
                        ,@xPageNum int 
                        ,@xPageSize int
                        ,@xOrderByField nvarchar(100) 
                        ,@xOrderByType nvarchar(5) 
	                    ,@xFixMsgNo bit 
	                    ,@xFixSubject bit 
	                    ,@xFixTrackValue bit 
	                    ,@xFixRecpName bit 
	                    ,@xFixFaxAddr bit 
	                    ,@xFixEmail bit 
	                    ,@xFixLocalCSID bit 
	                    ,@xFixRoutingInfo bit 
	                    ,@xIsPrinted int 
	                    ,@xIsSave int 
                        ,@xItemCount int OUTPUT
                    )
                    WITH ENCRYPTION AS BEGIN
                        SET NOCOUNT ON; 
	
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

	                    CREATE TABLE #xResultTB (xRowNum bigint IDENTITY (1,1) PRIMARY KEY NOT NULL,xUserMsgID bigint);

	                    SET @xSql1Select = N'';
                        SET @xSql1From = N'';
	                    SET @xSql1Where = N'';
	                    SET @xSql1SubFrom = N'';
	                    SET @xSql1GroupBy = N'GROUP BY o.xUserMsgID ';
	                    SET @xSql2Select = N'';

	                    SET @xTopCount = @xPageNum * @xPageSize;

                        IF (@xOrderByField NOT IN (N'xRecipientList', N'xMsgCurrStatus', N'xMsgPageCount', N'xAddress', N'xMsgTrackingValue', N'xMsgTypeID', N'xCrDate', N'xMsgNo', N'xSubject', N'xSenderName')) 
                            SET @xOrderByField = NULL;

                        IF (@xOrderByField = N'' OR @xOrderByField IS NULL) begin 
		                    SET @xSql1GroupBy = @xSql1GroupBy + ', o.xMessageID ';
                            SET @xOrderByField = N'o.xMessageID'; 
	                    end
	
                        IF (@xOrderByField = N'xRecipientList') begin 
		                    SET @xSql1GroupBy = @xSql1GroupBy + ', o.xMessageID ';
                            SET @xOrderByField = N'dbo.fxfn_TopRecpName_get_byMsg(o.xMessageID,0)'; 
	                    end

                        IF (@xOrderByField = N'xMsgCurrStatus') begin 
		                    SET @xSql1GroupBy = @xSql1GroupBy + ', o.xMessageID ';
                            SET @xOrderByField = N'dbo.fxfn_Msg_LSS_Info_get(o.xMessageID,o.xUserMsgID)';
	                    end

                        IF (@xOrderByField = N'xMsgPageCount') begin 
		                    SET @xSql1GroupBy = @xSql1GroupBy + ', o.xMessageID ';
                            SET @xOrderByField = N'dbo.fxfn_Msg_TopXsactPageCount_get(o.xMessageID)';
	                    end

	                    IF (@xOrderByField = N'xAddress') begin 
		                    SET @xSql1GroupBy = @xSql1GroupBy + ', o.xMessageID ';
		                    SET @xOrderByField = N'dbo.fxfn_Msg_TopXsactDisplayAddr_get(o.xMessageID)';
	                    end

	                    IF (@xOrderByField = N'xMsgTrackingValue') begin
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
	
	                    IF (@xOrderByField = N'xSubject') begin 
		                    SET @xSql1GroupBy = @xSql1GroupBy + ', m.xSubject ';
		                    SET @xOrderByField = N'm.xSubject';
	                    end

	                    IF (@xOrderByField = N'xSenderName') begin 
		                    SET @xSql1GroupBy = @xSql1GroupBy + ', m.xSenderName ';
		                    SET @xOrderByField = N'm.xSenderName';
	                    end

                        IF (@xOrderByType = N'' OR @xOrderByType IS NULL) 
                            SET @xOrderByType = N'DESC';
                        IF (UPPER(@xOrderByType) NOT IN (N'ASC', N'DESC')) 
                            SET @xOrderByType = N'DESC';
	
	                    SET @xMsgNo = dbo.fxfn_WildCard_Filter(@xMsgNo);
                        SET @xTrackValue = dbo.fxfn_WildCard_Filter(@xTrackValue);
                        SET @xRecpName = dbo.fxfn_WildCard_Filter(@xRecpName);
                        SET @xFaxAddr = dbo.fxfn_WildCard_Filter(@xFaxAddr);
                        SET @xEmail = dbo.fxfn_WildCard_Filter(@xEmail);
                        SET @xLocalCSID = dbo.fxfn_WildCard_Filter(@xLocalCSID);
                        SET @xSubject = dbo.fxfn_WildCard_Filter(@xSubject);	
	                    SET @xRoutingInfo = dbo.fxfn_WildCard_Filter(@xRoutingInfo);

	                    SET @xSql1Select = N'INSERT INTO #xResultTB (xUserMsgID) SELECT TOP ' + @xTopCount + N' o.xUserMsgID ';
	                    SET @xSql1From = N'FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK) JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (m.xMessageID = o.xMessageID) ';						
	                    SET @xSql1Where = N'WHERE o.xUserID = ' + CONVERT(nvarchar(100),@xUserID) + N' ';
	                    SET @xSql1End = N''; 

	                    IF (@xIsPrinted IS NOT NULL OR @xIsSave IS NOT NULL) begin 
		                    IF (@xIsPrinted IS NOT NULL) begin 
			                    SET @xSql1Where = @xSql1Where + N'AND o.xIsPrinted = @xIsPrinted ';
		                    end 
		
		                    IF (@xIsSave IS NOT NULL) begin 
			                    SET @xSql1Where = @xSql1Where + N'AND o.xIsSave = @xIsSave ';
		                    end
	                    end

	                    IF (ISNULL(@xFromDate,N'') <> N'' OR ISNULL(@xToDate,N'') <> N'' OR ISNULL(@xMsgNo,N'') <> N'' OR @xMsgTypeID > -1 OR ISNULL(@xSubject,N'') <> N'') begin 

		                    IF (ISNULL(@xFromDate,N'') <> N'') begin 
			                    SET @xSql1Where = @xSql1Where + N'AND m.xCrDate >= @xFromDate ';
		                    end 

		                    IF (ISNULL(@xToDate,N'') <> N'') begin 
			                    SET @xSql1Where = @xSql1Where + N'AND m.xCrDate < @xToDate ';
		                    end 

		                    IF (ISNULL(@xMsgNo,N'') <> N'') begin 
			                    IF (@xFixMsgNo = 0) begin 
				                    SET @xSql1Where = @xSql1Where + N'AND m.xMsgNo LIKE N''%'' + @xMsgNo + N''%'' ';
			                    end
			                    ELSE begin 
				                    SET @xSql1Where = @xSql1Where + N'AND m.xMsgNo = @xMsgNo '; 
			                    end
		                    end 

		                    IF (@xMsgTypeID > -1) begin 
			                    SET @xSql1Where = @xSql1Where + N'AND m.xMsgTypeID = ' + CONVERT(nvarchar(2),@xMsgTypeID) + N' ';
		                    end 

		                    IF (ISNULL(@xSubject,N'') <> N'') begin 
			                    IF (@xFixSubject = 0) begin 
				                    SET @xSql1Where = @xSql1Where + N'AND m.xSubject LIKE N''%'' + @xSubject + N''%'' ';
			                    end 
			                    ELSE begin 
				                    SET @xSql1Where = @xSql1Where + N'AND m.xSubject = @xSubject ';
			                    end
		                    end
	                    end

	                    IF (ISNULL(@xKeywords, '') <> '') begin
		                    SET @xSql1From = @xSql1From + N' JOIN dbo.fxtb_Messages_Contents ct WITH (NOLOCK) ON (o.xMessageID = ct.xMessageID) ';
		                    SET @xSql1Where = @xSql1Where + N' AND FREETEXT(ct.xContent, @xKeywords)';
	                    end

	                    IF (ISNULL(@xTrackValue,N'') <> N'') begin 
		                    SET @xSql1From = @xSql1From + N' JOIN dbo.fxtb_Messages_Track_rec r WITH (NOLOCK) ON (o.xMessageID = r.xMessageID) ';
		
		                    IF (@xFixTrackValue = 0) begin 
			                    SET @xTrackValue = REPLACE(@xTrackValue,'*','%');
			                    SET @xSql1From = @xSql1From + N' JOIN (SELECT r.xMessageID, COUNT(r.xMessageID) xMatchCount FROM dbo.fxtb_Messages_Track_Rec r JOIN dbo.fxfn_Split(@xTrackValue, '','') s ON (r.xtrackvalue LIKE s.xsplitarray) GROUP BY r.xMessageID) AS ts ON (r.xMessageID = ts.xMessageID) ';  
		                    end
		                    ELSE begin 
			                    SET @xSql1From = @xSql1From + N' JOIN (SELECT r.xMessageID, COUNT(r.xMessageID) xMatchCount FROM dbo.fxtb_Messages_Track_Rec r JOIN dbo.fxfn_Split(@xTrackValue, '','') s ON (r.xtrackvalue LIKE s.xsplitarray) GROUP BY r.xMessageID HAVING COUNT(r.xMessageID) = (SELECT COUNT(*) from dbo.fxfn_Split(@xTrackValue, '',''))) AS ts ON (r.xMessageID = ts.xMessageID) ';  
		                    end
                        end

	                    IF (ISNULL(@xRecpName,N'') <> N'' OR @xStatusState > 0 OR ISNULL(@xFaxAddr,N'') <> N'' OR ISNULL(@xEmail,N'') <> N'' OR ISNULL(@xLocalCSID,N'') <> N'' OR ISNULL(@xRoutingInfo,N'') <> N'' OR @xIsFailed > -1 OR @xIsHeld > -1) begin 
		                    SET @xSql1From = @xSql1From + N' JOIN dbo.fxtb_Messages_Transacts t WITH (NOLOCK) ON (o.xMessageID = t.xMessageID) ';
		                    SET @xSql1Where = @xSql1Where + N' AND t.xIsNotifyTransaction = 0 ';        

		                    IF (ISNULL(@xRecpName,N'') <> N'') begin 
			                    IF (@xFixRecpName = 0) begin 
				                    SET @xSql1Where = @xSql1Where + N'AND t.xRecpName LIKE N''%'' + @xRecpName + N''%'' '; 
			                    end 
			                    ELSE begin 
				                    SET @xSql1Where = @xSql1Where + N'AND t.xRecpName = @xRecpName '; 
			                    end
		                    end
    
		                    IF (@xStatusState > 0) begin 
			                    -- In progress --
			                    IF (@xStatusState = 1) begin 
				                    SET @xSql1Where = @xSql1Where + N'AND t.xTransactStatus = 3 '; 
			                    end
			                    -- In render queue --
			                    IF (@xStatusState = 2) begin 
				                    SET @xSql1Where = @xSql1Where + N'AND t.xTransactStatus = 22 '; 
			                    end
			                    -- Rendering --
			                    IF (@xStatusState = 3) begin 
				                    SET @xSql1Where = @xSql1Where + N'AND t.xTransactStatus = 9 '; 
			                    end
			                    -- Sending --
			                    IF (@xStatusState = 4) begin 
				                    SET @xSql1Where = @xSql1Where + N'AND t.xTransactStatus = 7 '; 
			                    end
			                    -- Awaiting approval --
			                    IF (@xStatusState = 5) begin 
				                    SET @xSql1Where = @xSql1Where + N'AND t.xTransactStatus = 10 '; 
			                    end 
			                    -- Completed --
			                    IF (@xStatusState = 6) begin 
				                    SET @xSql1Where = @xSql1Where + N'AND t.xTransactStatus = 0 '; 
			                    end
			                    -- Not in progress --
			                    IF (@xStatusState = 7) begin 
				                    SET @xSql1Where = @xSql1Where + N'AND t.xTransactStatus IN (0,1,2,12,15,16,18,20,21,25,26,27,28,29) '; 
			                    end 
			                    -- Still in progress --
			                    IF (@xStatusState = 8) begin 
				                    SET @xSql1Where = @xSql1Where + N'AND t.xTransactStatus IN (3,4,5,6,7,8,9,10,13,14,19,22,23,24) '; 
			                    end
		                    end    
		
		                    IF (@xIsFailed > -1) begin 
			                    IF (@xIsFailed = 1) begin 
				                    SET @xSql1Where = @xSql1Where + N'AND t.xTransactStatus IN (1,16,21,28,29) ';
			                    end
			                    ELSE begin 
				                    SET @xSql1Where = @xSql1Where + N'AND t.xTransactStatus NOT IN (1,16,21,28,29) ';
			                    end
		                    end

		                    IF (@xIsHeld > -1) begin 
			                    IF (@xIsHeld = 1) begin 
				                    SET @xSql1Where = @xSql1Where + N'AND t.xTransactStatus IN (10,19) ';
			                    end
			                    ELSE begin 
				                    SET @xSql1Where = @xSql1Where + N'AND t.xTransactStatus NOT IN (10,19) ';
			                    end
		                    end 

		                    IF (ISNULL(@xFaxAddr,N'') <> N'' OR ISNULL(@xEmail,N'') <> N'') begin 
			                    IF (ISNULL(@xFaxAddr,N'') <> N'' AND ISNULL(@xEmail,N'') <> N'') begin 
				                    SET @xSql1SubFrom = @xSql1SubFrom + N'JOIN dbo.fxvw_Msg_Xmit_Summary s WITH (NOLOCK) ON (s.xMsgTransactID = t.xMsgTransactID AND s.xAddrTypeID IN (1,2,11)) ';
				                    SET @xSql1From = @xSql1From + @xSql1SubFrom;
				                    SET @xSql1Where = @xSql1Where + N'AND t.xBaseAddrTypeID IN (1,2,11) '; 
				
				                    IF (@xFixFaxAddr = 0) begin 
					                    SET @xSql1Where = @xSql1Where + N'AND (t.xMsgDisplayAddr LIKE N''%'' + @xFaxAddr + N''%'' OR s.xCallingNumber LIKE N''%'' + @xFaxAddr + N''%'' OR s.xCalledNumber LIKE N''%'' + @xFaxAddr + N''%'' '; 
				                    end
				                    ELSE begin 
					                    SET @xSql1Where = @xSql1Where + N'AND (t.xMsgDisplayAddr = @xFaxAddr OR s.xCallingNumber = @xFaxAddr OR s.xCalledNumber = @xFaxAddr '; 
				                    end
				
				                    IF (@xFixEmail = 0) begin 
					                    SET @xSql1Where = @xSql1Where + N'OR t.xMsgDisplayAddr LIKE N''%'' + @xEmail + N''%'') '; 
				                    end
				                    ELSE begin 
					                    SET @xSql1Where = @xSql1Where + N'OR t.xMsgDisplayAddr = @xEmail) '; 
				                    end
			                    end
			
			                    ELSE IF (ISNULL(@xFaxAddr,N'') <> N'' AND ISNULL(@xEmail,N'') = N'') begin 
				                    SET @xSql1SubFrom = @xSql1SubFrom + N'JOIN dbo.fxvw_Msg_Xmit_Summary s WITH (NOLOCK) ON (s.xMsgTransactID = t.xMsgTransactID AND s.xAddrTypeID IN (2,11)) '; 			
				                    SET @xSql1From = @xSql1From + @xSql1SubFrom; 
				                    SET @xSql1Where = @xSql1Where + N'AND t.xBaseAddrTypeID IN (2,11) '; 
				
				                    IF (@xFixFaxAddr = 0) begin 
					                    SET @xSql1Where = @xSql1Where + N'AND (t.xMsgDisplayAddr LIKE N''%'' + @xFaxAddr + N''%'' OR s.xCallingNumber LIKE N''%'' + @xFaxAddr + N''%'' OR s.xCalledNumber LIKE N''%'' + @xFaxAddr + N''%'') ';
				                    end 
				                    ELSE begin 
					                    SET @xSql1Where = @xSql1Where + N'AND (t.xMsgDisplayAddr = @xFaxAddr OR s.xCallingNumber = @xFaxAddr OR s.xCalledNumber = @xFaxAddr) ';
				                    end
				
			                    end
			
			                    ELSE IF (ISNULL(@xFaxAddr,N'') = N'' AND ISNULL(@xEmail,N'') <> N'') begin 
				                    IF (@xFixEmail = 0) begin 				
					                    SET @xSql1Where = @xSql1Where + N'AND (t.xMsgDisplayAddr LIKE N''%'' + @xEmail + N''%'' AND t.xBaseAddrTypeID = 1) ';
				                    end
				                    ELSE begin 
					                    SET @xSql1Where = @xSql1Where + N'AND (t.xMsgDisplayAddr = @xEmail AND t.xBaseAddrTypeID = 1) ';
				                    end
			                    end
		                    end
	
		                    IF (ISNULL(@xLocalCSID,N'') <> N'') begin 
			                    IF (@xSql1SubFrom = N'') begin 
				                    SET @xSql1SubFrom = @xSql1SubFrom + N'JOIN dbo.fxvw_Msg_Xmit_Summary s WITH (NOLOCK) ON (s.xMsgTransactID = t.xMsgTransactID AND s.xAddrTypeID IN (2,11)) ';
				                    SET @xSql1From = @xSql1From + @xSql1SubFrom; 
				                    SET @xSql1Where = @xSql1Where + N'AND t.xBaseAddrTypeID IN (2,11) ';
			                    end 
			
			                    IF (@xFixLocalCSID = 0) begin 
				                    SET @xSql1Where = @xSql1Where + N'AND (s.xRemoteCSID LIKE N''%'' + @xLocalCSID + N''%'' OR t.xLocalCSID LIKE N''%'' + @xLocalCSID + N''%'') ';
			                    end
			                    ELSE begin 
				                    SET @xSql1Where = @xSql1Where + N'AND (s.xRemoteCSID = @xLocalCSID OR t.xLocalCSID = @xLocalCSID) ';
			                    end
		                    end

		                    IF (ISNULL(@xRoutingInfo,N'') <> N'') begin 
			                    IF (@xSql1SubFrom = N'') begin 
				                    SET @xSql1SubFrom = @xSql1SubFrom + N'JOIN dbo.fxvw_Msg_Xmit_Summary s WITH (NOLOCK) ON (s.xMsgTransactID = t.xMsgTransactID AND s.xAddrTypeID IN (2,11)) ';
				                    SET @xSql1From = @xSql1From + @xSql1SubFrom; 
				                    SET @xSql1Where = @xSql1Where + N'AND t.xBaseAddrTypeID IN (2,11) ';
			                    end 
			                    SET @xSql1From = @xSql1From + N'LEFT JOIN dbo.fxtb_Messages_BarCodes bc WITH (NOLOCK) ON (o.xMessageID = bc.xMessageID) ';
			
			                    IF (@xFixRoutingInfo = 0) begin 
				                    SET @xSql1Where = @xSql1Where + N'AND (s.xRoutingInfo LIKE N''%'' + @xRoutingInfo + N''%'' OR bc.xBarCodeValue LIKE N''%'' + @xRoutingInfo + N''%'') ';
			                    end 
			                    ELSE begin 
				                    SET @xSql1Where = @xSql1Where + N'AND (s.xRoutingInfo = @xRoutingInfo OR bc.xBarCodeValue = @xRoutingInfo) ';
			                    end	
		                    end
	                    end		

	                    SET @xSql1End = N'ORDER BY ' + @xOrderByField + N' ' + @xOrderByType;

	                    SET @xSql1 = @xSql1Select + @xSql1From + @xSql1Where + @xSql1GroupBy + @xSql1End; 
	                    print @xSql1;
                        EXEC sp_executesql @xSql1,N'@xFromDate datetime,@xToDate datetime,@xIsPrinted int,@xIsSave int,@xKeywords nvarchar(255),@xMsgNo nvarchar(100),@xSubject nvarchar(255),@xTrackValue nvarchar(255),@xRecpName nvarchar(255),@xFaxAddr nvarchar(255),@xEmail nvarchar(255),@xLocalCSID nvarchar(255),@xRoutingInfo nvarchar(255)',@xFromDate,@xToDate,@xIsPrinted,@xIsSave,@xKeywords,@xMsgNo,@xSubject,@xTrackValue,@xRecpName,@xFaxAddr,@xEmail,@xLocalCSID,@xRoutingInfo; 

	                    SET @xSql2Select = N'SELECT @xItemCount = COUNT(*) FROM (SELECT o.xUserMsgID ';
							
	                    SET @xSql2 = @xSql2Select + @xSql1From + @xSql1Where + N' GROUP BY o.xUserMsgID) a ';
	                    EXEC sp_executesql @xSql2,N'@xFromDate datetime,@xToDate datetime,@xIsPrinted int,@xIsSave int,@xKeywords nvarchar(255),@xMsgNo nvarchar(100),@xSubject nvarchar(255),@xTrackValue nvarchar(255),@xRecpName nvarchar(255),@xFaxAddr nvarchar(255),@xEmail nvarchar(255),@xLocalCSID nvarchar(255),@xRoutingInfo nvarchar(255),@xItemCount int OUTPUT',@xFromDate,@xToDate,@xIsPrinted,@xIsSave,@xKeywords,@xMsgNo,@xSubject,@xTrackValue,@xRecpName,@xFaxAddr,@xEmail,@xLocalCSID,@xRoutingInfo,@xItemCount OUTPUT; 
	                    print @xSql2;

                        IF (CONVERT(numeric(12,2),(@xItemCount / @xPageSize)) < (@xPageNum - 1)) begin 
                                SET @xPageNum = 1;
                        end
	
                        SET @xLowNum = (@xPageSize * (@xPageNum - 1)) + 1;
                        SET @xHighNum = @xPageSize * @xPageNum;

	                    SELECT tmp.xRowNum ,tmp.xUserMsgID ,m.xMessageID ,m.xMsgNo ,m.xSubject 
		                    ,SUBSTRING(dbo.fxfn_TopRecpName_get_byMsg(m.xMessageID,0),0,30) + CASE WHEN LEN(dbo.fxfn_TopRecpName_get_byMsg(m.xMessageID,0)) > 30 THEN N' ...' ELSE N'' END xRecipientList 
		                    ,m.xSenderName ,dbo.fxfn_User_UserName_get(o.xUserID) xUserName 
		                    ,dbo.fxfn_Domain_DomainName_get(o.xDomainID) xDomainName 
		                    ,m.xCrDate 
		                    ,dbo.fxfn_Msg_LSS_Info_get(m.xMessageID, o.xUserMsgID) xMsgCurrStatus 
		                    ,dbo.fxfn_Msg_TopXsactPageCount_get(m.xMessageID) xMsgPageCount 
		                    ,dbo.fxfn_Msg_Tracking_Concat(m.xMessageID) AS xMsgTrackingValue 
		                    ,dbo.fxfn_Msg_TopXsactDisplayAddr_get(m.xMessageID) xAddress 
		                    ,m.xMsgTypeID 
		                    ,dbo.fxfn_Msg_LSS_ID_get(m.xMessageID, o.xUserMsgID) xMsgStatusID 
		                    ,dbo.fxfn_Msg_LSS_ErrInfo_get(m.xMessageID, o.xUserMsgID) xMsgStatusErrInfo 
		                    ,o.xIsPrinted 
		                    ,o.xIsSave
	                    FROM #xResultTB tmp WITH (NOLOCK) 
		                    LEFT JOIN dbo.fxtb_Messages_Owners o WITH (NOLOCK) ON (tmp.xUserMsgID = o.xUserMsgID)
		                    LEFT JOIN dbo.fxtb_Messages m ON (m.xMessageID = o.xMessageID) 
	                    WHERE tmp.xRowNum BETWEEN @xLowNum AND @xHighNum ORDER BY tmp.xRowNum;

	                    DROP TABLE #xResultTB;
                        RETURN;
                    END";

        }
    }
}
