/*
 * Holds T-SQL that creates a stored procedure for a paged, filtered search over messages. The
 * procedure can be scoped to one domain or to a domain and its joined child domains. The C# side
 * only returns this script as a string; it does not touch a database. The procedure turns each
 * supplied filter into extra JOIN and WHERE text, then runs one query to fill a numbered temp
 * table and a second to count all matches. It returns the requested page as a result set and puts
 * the total in the @xItemCount output.
 */
namespace FENNOLIN.MigrationTool.Scripts
{
    public partial class UpdatedProcedures
    {
        /// <summary>
        /// Returns the CREATE PROCEDURE text unchanged on every call, so the caller must run it
        /// against the database. An empty or null text filter adds no clause. Each Fix flag set to
        /// 0 gives a LIKE '%value%' match, and set to 1 gives an equality match. Text filters reach
        /// the dynamic SQL as sp_executesql parameters. Domain IDs, dates, type IDs and status
        /// codes are joined into the SQL text as literals instead. The count query is built inside
        /// the local CSID branch when that filter is set, and by the later NULLIF block when it is
        /// not.
        /// </summary>
        public static string Grid_Srch_DomainMsg_get()
        {
            // The verbatim literal needs doubled quotes only for a double quote; the doubled
            // single quotes are SQL escapes. Worked paging trace with @xPageNum 3 and @xPageSize
            // 20: @xLowNum is 20*2+1 = 41 and @maxRow is 41+20-1 = 60. The insert takes TOP (60)
            // in the chosen order, and the IDENTITY column numbers those rows 1 to 60. The final
            // SELECT TOP (20) keeps rows with xRowNum >= 41, so it returns rows 41 through 60. An
            // empty sort direction, or any value other than ASC or DESC, becomes DESC. An empty
            // sort field becomes m.xMessageID.
            return @"CREATE PROCEDURE [dbo].[fxsp_Grid_Srch_DomainMsg_get] 
                    ( 
	                    @xDomainID bigint 
                        ,@xIncludeSubDomain bit
                        ,@xUserName nvarchar(100)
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
                        ,@xFixUserName bit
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
	                    ,@xItemCount bigint OUTPUT 
                    ) 
                    WITH ENCRYPTION AS 

                    BEGIN
	                    SET NOCOUNT ON; 
	                    DECLARE 
		                    @xLowNum bigint,
		                    @xHighNum bigint,	
		                    @maxRow bigint,
		                    @xFixUserID nvarchar(25),
		                    @xSqlFrom nvarchar(1000),
		                    @xSqlSubFrom nvarchar(1000),
		                    @xSqlWhere nvarchar(MAX),
		                    @xSqlOrderBy varchar(120),
		                    @xSqlQuery nvarchar(MAX),
		                    @xSqlIncludeSubDomain nvarchar(200),
		                    @xSqlCount nvarchar(MAX),
		                    @xSqlParams nvarchar(1000),
		                    @ParmDefinition nvarchar(500)
		

	                    SET @xLowNum = (@xPageSize * (@xPageNum - 1)) + 1;
	                    SET @xHighNum = @xPageSize * @xPageNum;
	                    SET @maxRow = (@xLowNum + @xPageSize) - 1
	                    SET @xSqlIncludeSubDomain = N'';
	                    SET @xFixUserID = '-1';
	                    SET @xSqlFrom = N'';
	                    SET @xSqlSubFrom = N'';
	                    SET @xSqlWhere = N'WHERE 1 = 1 ';
	                    SET @xSqlOrderBy = N'';
	                    SET @xSqlQuery = N'';
	                    SET @xSqlCount = N'';

	                    --Include SubDomain in Search
	                    IF @xIncludeSubDomain = 1
		                    BEGIN			
			                    SET @xSqlIncludeSubDomain = N'INNER JOIN fxtb_Domains_Joints dj WITH (NOLOCK) ON dj.xJntParentDomainID = ' + CAST(@xDomainID AS varchar(20)) + N' AND o.xDomainID = dj.xJntChildDomainID ' + CHAR(13);
		                    END
                        ELSE 
		                    BEGIN
			                    SET @xSqlWhere = @xSqlWhere + N'AND o.xDomainID = ' + CONVERT(nvarchar(100),@xDomainID) + N' ' + CHAR(13);
		                    END

	                    --Configure/Set Sort Properties
	                    IF (@xOrderByField = N'' OR @xOrderByField IS NULL) 
		                    BEGIN
                                    SET @xSqlOrderBy = N'm.xMessageID ';
		                    END
       
                        IF (@xOrderByField = N'xRecipientList') 
		                    BEGIN
                                    SET @xSqlOrderBy = N'xRecipientList';--N'dbo.fxfn_TopRecpName_get_byMsg(o.xMessageID,0)'; 
		                    END

                        IF (@xOrderByField = N'xMsgCurrStatus') 
		                    BEGIN
                                    SET @xSqlOrderBy = N'xMsgCurrStatus'; --N'dbo.fxfn_Msg_LSS_Info_get(o.xMessageID,o.xUserMsgID)';
		                    END

                        IF (@xOrderByField = N'xMsgPageCount') 
		                    BEGIN
                                    SET @xSqlOrderBy = N'xMsgPageCount'; --N'dbo.fxfn_Msg_TopXsactPageCount_get(o.xMessageID)';
		                    END

	                    IF (@xOrderByField = N'xAddress') 
		                    BEGIN
                                    SET @xSqlOrderBy = N'xAddress'; --N'dbo.fxfn_Msg_TopXsactDisplayAddr_get(o.xMessageID)';
		                    END

	                    IF (@xOrderByField = N'xUserName') 
		                    BEGIN 
                                    SET @xSqlOrderBy = N'xUserName'; -- N'dbo.fxfn_User_UserName_get(o.xUserID)'; 
		                    END

	                    IF (@xOrderByField = N'xDomainName') 
		                    BEGIN
                                    SET @xSqlOrderBy = N'dm.xDomainName'; -- N'dbo.fxfn_Domain_DomainName_get(o.xDomainID)';
		                    END

	                    IF (@xOrderByField = N'xMsgTrackingValue') 
		                    BEGIN
                                    SET @xSqlOrderBy = N'xMsgTrackingValue'; -- N'dbo.fxfn_Msg_Tracking_Concat(o.xMessageID)';
		                    END

                        IF (@xOrderByField = N'xMsgTypeID') 
	                        BEGIN
                                    SET @xSqlOrderBy = N'm.xMsgTypeID';
                            END

	                    IF (@xOrderByField = N'xCrDate') 
	                        BEGIN
                                    SET @xSqlOrderBy = N'm.xCrDate';
                            END

                        IF (@xOrderByField = N'xMsgNo') 
		                    BEGIN
                                    SET @xSqlOrderBy = N'm.xMsgNo';
		                    END
       
	                    IF (@xOrderByField = N'xSubject') 
	                        BEGIN
                                    SET @xSqlOrderBy = N'm.xSubject';
                            END

                        IF (@xOrderByField = N'xSenderName') 
		                    BEGIN
                                    SET @xSqlOrderBy = N'm.xSenderName';
		                    END

                        IF (@xOrderByType = N'' OR @xOrderByType IS NULL) 
                            SET @xOrderByType = N' DESC';

                        IF (UPPER(LTRIM(RTRIM(@xOrderByType))) NOT IN (N'ASC', N'DESC')) 
                            SET @xOrderByType = N' DESC';

	                    --Configure WildCard Filters for search variables
                        SET @xUserName = dbo.fxfn_WildCard_Filter(@xUserName);
                        SET @xMsgNo = dbo.fxfn_WildCard_Filter(@xMsgNo);
                        SET @xTrackValue = dbo.fxfn_WildCard_Filter(@xTrackValue);
                        SET @xRecpName = dbo.fxfn_WildCard_Filter(@xRecpName);
                        SET @xFaxAddr = dbo.fxfn_WildCard_Filter(@xFaxAddr);
                        SET @xEmail = dbo.fxfn_WildCard_Filter(@xEmail);
                        SET @xLocalCSID = dbo.fxfn_WildCard_Filter(@xLocalCSID);
                        SET @xSubject = dbo.fxfn_WildCard_Filter(@xSubject);      
                        SET @xRoutingInfo = dbo.fxfn_WildCard_Filter(@xRoutingInfo);

	                    --Configure Search Variables
	                    --UserName Search
	                    IF (ISNULL(@xUserName,N'') <> N'') 
		                    BEGIN 
		                    IF (@xFixUserName = 0) 
			                    BEGIN 
				                    SET @xSqlWhere = @xSqlWhere + N'AND o.xUserID IN (SELECT xUserID FROM dbo.fxtb_Users WITH (NOLOCK) WHERE xUserName LIKE N''%'' + @xUserName + N''%'') ' + CHAR(13); 
                                END
                                    ELSE begin 
                                            IF EXISTS (SELECT xUserID FROM dbo.fxtb_Users WITH (NOLOCK) WHERE xUserName = @xUserName) 
                                                SELECT @xFixUserID = xUserID FROM dbo.fxtb_Users WITH (NOLOCK) WHERE xUserName = @xUserName;
                                            SET @xSqlWhere = @xSqlWhere + N'AND o.xUserID = ' + @xFixUserID + ' ' + CHAR(13); 
                                    END
		                    END

	                    --Is Printed? or Is Save?
	                    IF (@xIsPrinted IS NOT NULL OR @xIsSave IS NOT NULL) 
		                    BEGIN
                                    IF (@xIsPrinted IS NOT NULL) 
				                    BEGIN
                                            SET @xSqlWhere = @xSqlWhere + N'AND o.xIsPrinted = ' + CAST(@xIsPrinted AS varchar(3)) + N' ';
				                    END
              
                                    IF (@xIsSave IS NOT NULL) 
				                    BEGIN
                                            SET @xSqlWhere = @xSqlWhere + N'AND o.xIsSave = ' + CAST(@xIsSave AS varchar(3)) + N' ';
				                    END
                            END

	                    --Date Range/MsgNo/MsgType/Subject
	                    IF (ISNULL(@xFromDate,N'') <> N'' OR ISNULL(@xToDate,N'') <> N'' OR ISNULL(@xMsgNo,N'') <> N'' OR @xMsgTypeID > -1 OR ISNULL(@xSubject,N'') <> N'') 
		                    BEGIN
                                    IF (ISNULL(@xFromDate,N'') <> N'') 
				                    BEGIN
                                            SET @xSqlWhere = @xSqlWhere + N'AND m.xCrDate >= ''' + CAST(@xFromDate AS varchar(20)) + N''' ';
				                    END

                                    IF (ISNULL(@xToDate,N'') <> N'') 
				                    BEGIN
                                            SET @xSqlWhere = @xSqlWhere + N'AND m.xCrDate < ''' + CAST(@xToDate AS varchar(20)) + N''' ';
				                    END

                                    IF (ISNULL(@xMsgNo,N'') <> N'') 
				                    BEGIN
                                            IF (@xFixMsgNo = 0) 
						                    BEGIN
                                                SET @xSqlWhere = @xSqlWhere + N'AND m.xMsgNo LIKE N''%'' + @xMsgNo + N''%'' ';
						                    END
                                            ELSE 
						                    BEGIN
                                                SET @xSqlWhere = @xSqlWhere + N'AND m.xMsgNo = @xMsgNo ';
						                    END
                                    END

                                    IF (@xMsgTypeID > -1) 
				                    BEGIN
                                            SET @xSqlWhere = @xSqlWhere + N'AND m.xMsgTypeID = ' + CONVERT(nvarchar(2),@xMsgTypeID) + N' ';
				                    END

                                    IF (ISNULL(@xSubject,N'') <> N'') 
				                    BEGIN
                                            IF (@xFixSubject = 0) 
						                    BEGIN
                                                SET @xSqlWhere = @xSqlWhere + N'AND m.xSubject LIKE N''%'' + @xSubject + N''%'' ';
						                    END
                                            ELSE 
						                    BEGIN
                                                SET @xSqlWhere = @xSqlWhere + N'AND m.xSubject = @xSubject ';
						                    END
				                    END
                            END

	                    --Full Text/Content Search
	                    IF (ISNULL(@xKeywords, '') <> '') 
		                    BEGIN
                                    SET @xSqlFrom = @xSqlFrom + N' JOIN dbo.fxtb_Messages_Contents ct WITH (NOLOCK) ON (o.xMessageID = ct.xMessageID) ';
                                    SET @xSqlWhere = @xSqlWhere + N' AND FREETEXT(ct.xContent, @xKeywords)';
		                    END

	                    --Tracking Key Search
	                    IF (ISNULL(@xTrackValue,N'') <> N'') 
		                    BEGIN
                                    SET @xSqlFrom = @xSqlFrom + N' JOIN dbo.fxtb_Messages_Track_rec r WITH (NOLOCK) ON (o.xMessageID = r.xMessageID) ' + CHAR(13);              
                                    IF (@xFixTrackValue = 0) 
				                    BEGIN
                                            SET @xTrackValue = REPLACE(@xTrackValue,'*','%');
                                            SET @xSqlFrom = @xSqlFrom + N' JOIN (SELECT r.xMessageID, COUNT(r.xMessageID) xMatchCount FROM dbo.fxtb_Messages_Track_Rec r JOIN dbo.fxfn_Split(@xTrackValue, '','') s ON (r.xtrackvalue LIKE ''%'' + s.xsplitarray + ''%'') GROUP BY r.xMessageID) AS ts ON (r.xMessageID = ts.xMessageID) ' + CHAR(13);                      
				                    END
                                    ELSE 
				                    BEGIN
                                            SET @xSqlFrom = @xSqlFrom + N' JOIN (SELECT r.xMessageID, COUNT(r.xMessageID) xMatchCount FROM dbo.fxtb_Messages_Track_Rec r JOIN dbo.fxfn_Split(@xTrackValue, '','') s ON (r.xtrackvalue = s.xsplitarray) GROUP BY r.xMessageID HAVING COUNT(r.xMessageID) = (SELECT COUNT(*) from dbo.fxfn_Split(@xTrackValue, '',''))) AS ts ON (r.xMessageID = ts.xMessageID) ' + CHAR(13); 
				                    END
                        END

	                    --Recipient Name/StatusState/Fax Address/Email/CSID
	                    IF (ISNULL(@xRecpName,N'') <> N'' OR @xStatusState > 0 OR ISNULL(@xFaxAddr,N'') <> N'' OR ISNULL(@xEmail,N'') <> N'' OR ISNULL(@xLocalCSID,N'') <> N'' OR ISNULL(@xRoutingInfo,N'') <> N'' OR @xIsFailed > -1 OR @xIsHeld > -1) 
		                    BEGIN
			                    SET @xSqlFrom = @xSqlFrom + N' JOIN dbo.fxtb_Messages_Transacts t WITH (NOLOCK) ON (o.xMessageID = t.xMessageID) ' + CHAR(13);
                                SET @xSqlWhere = @xSqlWhere + N' AND t.xIsNotifyTransaction = 0 ' + CHAR(13);        

                                IF (ISNULL(@xRecpName,N'') <> N'') 
				                    BEGIN
					                    IF (@xFixRecpName = 0) 
						                    BEGIN
                                                SET @xSqlWhere = @xSqlWhere + N'AND t.xRecpName LIKE N''%'' + @xRecpName + N''%'' ' + CHAR(13); 
						                    END
                                            ELSE 
						                    BEGIN
                                                SET @xSqlWhere = @xSqlWhere + N'AND t.xRecpName = @xRecpName ' + CHAR(13); 
						                    END
				                    END
    
                                    IF (@xStatusState > 0) 
				                    BEGIN--                   
                                            -- In progress --
                                            IF (@xStatusState = 1) 
						                    BEGIN
                                                SET @xSqlWhere = @xSqlWhere + N'AND t.xTransactStatus = 3 '; 
						                    END
                                            -- In render queue --
                                            IF (@xStatusState = 2) 
						                    BEGIN
                                                SET @xSqlWhere = @xSqlWhere + N'AND t.xTransactStatus = 22 '; 
						                    END
                                            -- Rendering --
                                            IF (@xStatusState = 3) 
						                    BEGIN
                                                SET @xSqlWhere = @xSqlWhere + N'AND t.xTransactStatus = 9 '; 
						                    END
                                            -- Sending --
                                            IF (@xStatusState = 4) 
						                    BEGIN
                                                SET @xSqlWhere = @xSqlWhere + N'AND t.xTransactStatus = 7 '; 
						                    END
                                            -- Awaiting approval --
                                            IF (@xStatusState = 5) 
						                    BEGIN
                                                SET @xSqlWhere = @xSqlWhere + N'AND t.xTransactStatus = 10 '; 
						                    END
                                            -- Completed --
                                            IF (@xStatusState = 6) 
						                    BEGIN
                                                SET @xSqlWhere = @xSqlWhere + N'AND t.xTransactStatus = 0 '; 
						                    END
                                            -- Not in progress --
                                            IF (@xStatusState = 7) 
						                    BEGIN
                                                SET @xSqlWhere = @xSqlWhere + N'AND t.xTransactStatus IN (0,1,2,12,15,16,18,20,21,25,26,27,28,29) '; 
						                    END
                                            -- Still in progress --
                                            IF (@xStatusState = 8) 
						                    BEGIN
                                                SET @xSqlWhere = @xSqlWhere + N'AND t.xTransactStatus IN (3,4,5,6,7,8,9,10,13,14,19,22,23,24) '; 
						                    END
                                    END
              
                                    IF (@xIsFailed > -1) 
				                    BEGIN
                                            IF (@xIsFailed = 1) 
						                    BEGIN
                                                SET @xSqlWhere = @xSqlWhere + N'AND t.xTransactStatus IN (1,16,21,28,29) ';
						                    END
                                            ELSE 
						                    BEGIN
                                                SET @xSqlWhere = @xSqlWhere + N'AND t.xTransactStatus NOT IN (1,16,21,28,29) ';
						                    END
				                    END

                                    IF (@xIsHeld > -1) 
				                    BEGIN
                                            IF (@xIsHeld = 1) 
						                    BEGIN
                                                SET @xSqlWhere = @xSqlWhere + N'AND t.xTransactStatus IN (10,19) ';
						                    END
                                            ELSE 
						                    BEGIN
                                                SET @xSqlWhere = @xSqlWhere + N'AND t.xTransactStatus NOT IN (10,19) ' + CHAR(13);
						                    END
                                    end 

                                    IF (ISNULL(@xFaxAddr,N'') <> N'' OR ISNULL(@xEmail,N'') <> N'') 
				                    BEGIN
                                            IF (ISNULL(@xFaxAddr,N'') <> N'' AND ISNULL(@xEmail,N'') <> N'') 
						                    BEGIN
							                    SET @xSqlSubFrom = @xSqlSubFrom + N'JOIN dbo.fxvw_Msg_Xmit_Summary s WITH (NOLOCK) ON (s.xMsgTransactID = t.xMsgTransactID AND s.xAddrTypeID IN (1,2,11)) ' +CHAR(13);
							                    SET @xSqlFrom = @xSqlFrom + @xSqlSubFrom;
							                    SET @xSqlWhere = @xSqlWhere + N'AND t.xBaseAddrTypeID IN (1,2,11) ' + CHAR(13); 
                           
							                    IF (@xFixFaxAddr = 0) 
								                    BEGIN
                                                        SET @xSqlWhere = @xSqlWhere + N'AND (t.xMsgDisplayAddr LIKE N''%'' + @xFaxAddr + N''%'' OR s.xCallingNumber LIKE N''%'' + @xFaxAddr + N''%'' OR s.xCalledNumber LIKE N''%'' + @xFaxAddr + N''%'' ' + CHAR(13); 
								                    END
							                    ELSE 
								                    BEGIN
                                                        SET @xSqlWhere = @xSqlWhere + N'AND (t.xMsgDisplayAddr = @xFaxAddr OR s.xCallingNumber = @xFaxAddr OR s.xCalledNumber = @xFaxAddr ' + CHAR(13); 
								                    END
                           
							                    IF (@xFixEmail = 0) 
								                    BEGIN
                                                        SET @xSqlWhere = @xSqlWhere + N'OR t.xMsgDisplayAddr LIKE N''%'' + @xEmail + N''%'') ' + CHAR(13); 
								                    END
                                                ELSE 
								                    BEGIN
                                                        SET @xSqlWhere = @xSqlWhere + N'OR t.xMsgDisplayAddr = @xEmail) ' + CHAR(13); 
								                    END
						                    END
                     
                                            ELSE IF (ISNULL(@xFaxAddr,N'') <> N'' AND ISNULL(@xEmail,N'') = N'') 
						                    BEGIN
							                    SET @xSqlSubFrom = @xSqlSubFrom + N'JOIN dbo.fxvw_Msg_Xmit_Summary s WITH (NOLOCK) ON (s.xMsgTransactID = t.xMsgTransactID AND s.xAddrTypeID IN (2,11)) ' + CHAR(13);                
							                    SET @xSqlFrom = @xSqlFrom + @xSqlSubFrom; 
							                    SET @xSqlWhere = @xSqlWhere + N'AND t.xBaseAddrTypeID IN (2,11) ' + CHAR(13); 
                           
							                    IF (@xFixFaxAddr = 0) 
								                    BEGIN
									                    SET @xSqlWhere = @xSqlWhere + N'AND (t.xMsgDisplayAddr LIKE N''%'' + @xFaxAddr + N''%'' OR s.xCallingNumber LIKE N''%'' + @xFaxAddr + N''%'' OR s.xCalledNumber LIKE N''%'' + @xFaxAddr + N''%'') ' + CHAR(13);
								                    END
                                                ELSE 
								                    BEGIN
                                                        SET @xSqlWhere = @xSqlWhere + N'AND (t.xMsgDisplayAddr = @xFaxAddr OR s.xCallingNumber = @xFaxAddr OR s.xCalledNumber = @xFaxAddr) ' + CHAR(13);
								                    END                           
						                    END                     
                                            ELSE IF (ISNULL(@xFaxAddr,N'') = N'' AND ISNULL(@xEmail,N'') <> N'') 
						                    BEGIN
							                    IF (@xFixEmail = 0) 
								                    BEGIN
                                                        SET @xSqlWhere = @xSqlWhere + N'AND (t.xMsgDisplayAddr LIKE N''%'' + @xEmail + N''%'' AND t.xBaseAddrTypeID = 1) ' + CHAR(13);
								                    END
							                    ELSE 
								                    BEGIN
                                                        SET @xSqlWhere = @xSqlWhere + N'AND (t.xMsgDisplayAddr = @xEmail AND t.xBaseAddrTypeID = 1) ' + CHAR(13);
								                    END
						                    END
				                    END				

				                    IF (ISNULL(@xRoutingInfo,N'') <> N'') 
					                    BEGIN
						                    IF (@xSqlSubFrom = N'') 
							                    BEGIN
								                    SET @xSqlSubFrom = @xSqlSubFrom + N'JOIN fxtb_Messages_Transmits_2 s WITH (NOLOCK) ON (s.xMsgTransactID = t.xMsgTransactID) ' + CHAR(13);
								                    SET @xSqlFrom = @xSqlFrom + @xSqlSubFrom; 								
							                    END
						                    SET @xSqlFrom = @xSqlFrom + N'LEFT JOIN dbo.fxtb_Messages_BarCodes bc WITH (NOLOCK) ON (o.xMessageID = bc.xMessageID) ' + CHAR(13);
                     
						                    IF (@xFixRoutingInfo = 0) 
							                    BEGIN
								                    SET @xSqlWhere = @xSqlWhere + N'AND (s.xRoutingInfo LIKE N''%'' + @xRoutingInfo + N''%'' OR bc.xBarCodeValue LIKE N''%'' + @xRoutingInfo + N''%'') ' + CHAR(13);
							                    END
						                    ELSE 
							                    BEGIN
								                    SET @xSqlWhere = @xSqlWhere + N'AND (s.xRoutingInfo = @xRoutingInfo OR bc.xBarCodeValue = @xRoutingInfo) ' + CHAR(13);
							                    END						
					                    END

				                    IF (ISNULL(@xLocalCSID,N'') <> N'') 
					                    BEGIN
						                    IF (@xSqlSubFrom = N'') 
							                    BEGIN
								                    SET @xSqlSubFrom = @xSqlSubFrom + N'JOIN dbo.fxtb_Messages_Transmits_2 s WITH (NOLOCK) ON (s.xMsgTransactID = t.xMsgTransactID) ' + CHAR(13);
								                    SET @xSqlFrom = @xSqlFrom + @xSqlSubFrom; 
								                    SET @xSqlWhere = @xSqlWhere + N'AND t.xBaseAddrTypeID IN (2,11) ' + CHAR(13);
							                    END
                     
						                    IF (@xFixLocalCSID = 0) 
							                    BEGIN
								                    SET @xSqlWhere = @xSqlWhere + N'AND (s.xRemoteCSID LIKE N''%'' + @xLocalCSID + N''%'' OR t.xLocalCSID LIKE N''%'' + @xLocalCSID + N''%'') ' + CHAR(13);
							                    END
						                    ELSE 
							                    BEGIN	
								                    SET @xSqlWhere = @xSqlWhere + N'AND (s.xRemoteCSID = @xLocalCSID OR t.xLocalCSID = @xLocalCSID) ' + CHAR(13);
							                    END		
						                    SET @xSqlCount = N'
							                    SELECT @CountOUT = COUNT(*)		
							                    FROM
							                        ( SELECT o.xUserMsgID 
								                    FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK)
								                    INNER JOIN fxtb_Messages m WITH (NOLOCK) ON (m.xMessageID = o.xMessageID)'			
								                    + CHAR(13)
								                    + @xSqlIncludeSubDomain
								                    + @xSqlFrom
								                    + @xSqlWhere 
								                    + N'GROUP BY o.xUserMsgID) a';			
					                    END
		                    END

		



	                    IF NULLIF(@xLocalCSID, '') IS NULL
		                    BEGIN
			                    SET @xSqlCount = N'
                                    SELECT @CountOUT = count(*) FROM (
				                    SELECT o.xUserMsgID																			
				                    FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK)
				                    INNER JOIN fxtb_Messages m WITH (NOLOCK) ON (m.xMessageID = o.xMessageID)' + CHAR(13)
				                    + @xSqlIncludeSubDomain
				                    + @xSqlFrom
				                    + @xSqlWhere + CHAR(13)
                                    + N'GROUP BY o.xUserMsgID
                                    )as table1';	
		                    END


	                    CREATE TABLE #xResultTB
	                    (
	                        xRowNum bigint IDENTITY (1,1),
	                        xUserMsgID bigint,   
	                        xMessageID bigint,
	                        xRecipientList nvarchar(200), 
	                        xMsgCurrStatus nvarchar(200), 
	                        xMsgPageCount int,
	                        xUserName nvarchar(100), 
	                        xAddress nvarchar(100),
	                        xDomainName nvarchar(100),
	                        xMsgTrackingValue nvarchar(1000),   
	                        xMsgTypeID int,
	                        xCrDate DateTime,   
	                        xMsgNo bigint,
	                        xSenderName nvarchar(200),   
	                        xSubject nvarchar(255),
	                        xIsSave bit,
	                        xIsPrinted bit   
	                    )
	
	                    SET @xSqlQuery = N'
	                    INSERT INTO #xResultTB
	                    (
		                    xMessageID, 
		                    xUserMsgID, 
		                    xMsgNo,
		                    xCrDate,	
		                    xRecipientList,
		                    xMsgCurrStatus,
		                    xMsgPageCount,
		                    xAddress,
		                    xUserName,
		                    xDomainName,
		                    xMsgTrackingValue,
		                    xMsgTypeID,			
		                    xSubject,
		                    xSenderName,
		                    xIsSave,
		                    xIsPrinted
	                    )
	                    SELECT TOP (' + CAST(@maxRow AS varchar(50)) + N')
		                    m.xMessageID,
		                    o.xUserMsgID,
		                    m.xMsgNo,
		                    m.xCrDate,
		                    SUBSTRING(dbo.fxfn_TopRecpName_get_byMsg(m.xMessageID,0),0,30) + CASE WHEN LEN(dbo.fxfn_TopRecpName_get_byMsg(m.xMessageID,0)) > 30 THEN N'' ...'' ELSE N'''' END xRecipientList,
		                    dbo.fxfn_Msg_LSS_Info_get(m.xMessageID, o.xUserMsgID) xMsgCurrStatus,
		                    dbo.fxfn_Msg_TopXsactPageCount_get(m.xMessageID) xMsgPageCount,
		                    dbo.fxfn_Msg_TopXsactDisplayAddr_get(m.xMessageID) xAddress,
		                    dbo.fxfn_User_UserName_get(o.xUserID) xUserName,
		                    dm.xDomainName,
		                    dbo.fxfn_Msg_Tracking_Concat(m.xMessageID) AS xMsgTrackingValue,
		                    m.xMsgTypeID,				
		                    m.xSubject,
		                    m.xSenderName,
		                    o.xIsSave,
		                    o.xIsPrinted
	                    FROM fxtb_Messages_Owners o WITH (NOLOCK)
	                    INNER JOIN fxtb_Messages m WITH (NOLOCK)
	                    ON m.xMessageID = o.xMessageID 	
	                    INNER JOIN fxtb_Domains dm WITH (NOLOCK)
	                    ON o.xDomainID = dm.xDomainID ' + CHAR(13)
	                    + @xSqlIncludeSubDomain
	                    + @xSqlFrom
	                    + @xSqlWhere 
	                    + CHAR(13) +
                        N' GROUP BY m.xMessageID,o.xUserMsgID,m.xMsgNo,m.xCrDate,o.xUserID,dm.xDomainName,m.xMsgTypeID,m.xSubject,m.xSenderName,o.xIsSave,o.xIsPrinted' +
	                    N' ORDER BY ' + @xSqlOrderBy + N' ' + @xOrderByType 

	                    SET @ParmDefinition = N'@CountOUT bigint OUTPUT';	
	                    ALTER TABLE #xResultTB ADD PRIMARY KEY NONCLUSTERED (xRowNum)

	                    SET @xSqlParams = N'@xUserName nvarchar(100), @xMsgNo nvarchar(100), @xTrackValue nvarchar(255), @xRecpName nvarchar(255), @xFaxAddr nvarchar(255), @xEmail nvarchar(255), @xLocalCSID nvarchar(255), @xSubject nvarchar(255), @xRoutingInfo nvarchar(255), @xKeywords nvarchar(255)';
	                    SET @ParmDefinition = @xSqlParams + N', ' + @ParmDefinition;

	                    SET ANSI_WARNINGS OFF
	                    EXECUTE sp_executesql @xSqlQuery, @xSqlParams,
		                    @xUserName = @xUserName, @xMsgNo = @xMsgNo, @xTrackValue = @xTrackValue, @xRecpName = @xRecpName,
		                    @xFaxAddr = @xFaxAddr, @xEmail = @xEmail, @xLocalCSID = @xLocalCSID, @xSubject = @xSubject,
		                    @xRoutingInfo = @xRoutingInfo, @xKeywords = @xKeywords
	                    EXECUTE sp_executesql @xSqlCount, @ParmDefinition,
		                    @xUserName = @xUserName, @xMsgNo = @xMsgNo, @xTrackValue = @xTrackValue, @xRecpName = @xRecpName,
		                    @xFaxAddr = @xFaxAddr, @xEmail = @xEmail, @xLocalCSID = @xLocalCSID, @xSubject = @xSubject,
		                    @xRoutingInfo = @xRoutingInfo, @xKeywords = @xKeywords,
		                    @CountOUT=@xItemCount OUTPUT;
	
	                    PRINT @xSqlCount
	                    PRINT @xSqlQuery
	                    SET ANSI_WARNINGS ON	
	  
	                    SELECT TOP (@xPageSize)	
		                    xRowNum,
		                    t.xUserMsgID, 
		                    t.xMessageID, 
		                    t.xMsgNo,
		                    t.xSubject,
		                    t.xRecipientList,
		                    t.xSenderName,
		                    t.xUserName,
		                    t.xDomainName,
		                    t.xCrDate,
		                    t.xMsgCurrStatus,
		                    t.xMsgPageCount,
		                    t.xMsgTrackingValue,
		                    t.xAddress,
		                    t.xMsgTypeID,
		                    dbo.fxfn_Msg_LSS_ID_get(t.xMessageID, t.xUserMsgID) xMsgStatusID,
		                    dbo.fxfn_Msg_LSS_ErrInfo_get(t.xMessageID, t.xUserMsgID) xMsgStatusErrInfo,
		                    t.xIsPrinted,
		                    t.xIsSave
		
	                    FROM #xResultTB t		
	                    WHERE xRowNum >= @xLowNum

	                    DROP TABLE #xResultTB

	                    RETURN;
                    END";
        }

    }
}
