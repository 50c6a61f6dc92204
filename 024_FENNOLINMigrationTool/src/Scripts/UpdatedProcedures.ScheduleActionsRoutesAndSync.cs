/*
 * Builds, as C# string literals, the T-SQL text for stored procedures that schedule a transmit,
 * act on a transaction's scheduled and queued work, add an inbound route rule and pick directory
 * profiles for automatic sync. No method takes arguments or shares state. Each only returns its
 * text, which runs on the server only when the caller executes it. Two of the procedures append a
 * two-character address type ID to a table prefix and run the result through sp_executesql, so
 * that ID picks which per-type schedule, queue and transmit tables they touch. Every procedure
 * here is created WITH ENCRYPTION.
 */
namespace FENNOLIN.MigrationTool.Scripts
{
    /// <summary>
    /// Each static method returns the full CREATE PROCEDURE text for one procedure, so the upgrade
    /// can recreate it. The text is passed on exactly as written, so any change here changes the
    /// procedure on the server.
    /// </summary>
    public partial class UpdatedProcedures
    {
        /// <summary>
        /// Returns the CREATE PROCEDURE text for fxsp_Msg_QS_cr. It puts a transmit into the
        /// schedule table for its address type.
        /// </summary>
        public static string Msg_QS_cr()
        {
            // The status defaults to 6. It becomes 23 when the message has xIsPause = 1 or the
            // transaction is already in status 23. The same flag is stored as xIsPause on the new
            // row, so a paused message stays paused when it is scheduled. If no transmit row
            // matches, the flag stays 0. Status updates run before the insert. The insert target
            // is fxtb_Schedule_ + @xBaseAddrTypeID, so that value must name an existing table. New
            // rows are always inserted with xPickable = 1.
            return @"CREATE PROCEDURE [dbo].[fxsp_Msg_QS_cr] 
                    ( 
	                    @xMsgTransmitID bigint
	                    ,@xBaseAddrTypeID nvarchar(2)  
	                    ,@xAgentID int 
	                    ,@xServerIP nvarchar(50) 
	                    ,@xBoardID varchar(125) 
	                    ,@xPortNo int 
	                    ,@xCrDate datetime 
	                    ,@xScheduleDate datetime 
	                    ,@xPriority int
                    ) 
                    WITH ENCRYPTION AS 
                    BEGIN  
	                    SET NOCOUNT ON; 
	
	                    DECLARE @xSQL nvarchar(4000); 
	                    DECLARE @xParam nvarchar(1000); 
	                    DECLARE @xProcessType nvarchar(25); 
	                    DECLARE @xSQL1 nvarchar(1000);
	                    DECLARE @xIsMsgPause bit;
	                    DECLARE @xTheStatus int;

	                    SET @xTheStatus = 6;
	                    SET @xIsMsgPause = 0;

	                    EXECUTE dbo.fxsp_AgtCh_LastUsedDate_upd @xAgentID,@xBoardID,@xPortNo,1; 

	                    SELECT @xIsMsgPause = CASE WHEN m.xIsPause = 1 THEN 1 WHEN t.xTransactStatus = 23 THEN 1 ELSE 0 END  
	                    FROM dbo.fxtb_Messages_Transmits_All a WITH (NOLOCK) 
		                    LEFT JOIN dbo.fxtb_Messages_Transacts t WITH (NOLOCK) ON (a.xMsgTransactID = t.xMsgTransactID) 
		                    LEFT JOIN dbo.fxtb_Messages m WITH (NOLOCK) ON (t.xMessageID = m.xMessageID) 
	                    WHERE a.xMsgTransmitID = @xMsgTransmitID;

	                    IF (@xIsMsgPause = 1) 
		                    SET @xTheStatus = 23; 

		                    SET @xProcessType = N'Schedule'; 
		                    EXECUTE dbo.fxsp_Msg_Status_Transact_upd_byTransmit @xMsgTransmitID, @xTheStatus;
		                    EXECUTE dbo.fxsp_Msg_Status_Transmit_upd @xMsgTransmitID, @xTheStatus, 0;

	                    SET @xSQL = N'INSERT INTO dbo.fxtb_' + @xProcessType + N'_' + @xBaseAddrTypeID 
		                    + N'( 
				                    xMsgTransmitID 
				                    ,xCrDate 
				                    ,xScheduleDate 
				                    ,xPriority 
				                    ,xPickable 
				                    ,xAgentID 
				                    ,xServerIP 
				                    ,xBoardID 
				                    ,xPortNo 
				                    ,xIsPause' 
	                    + N') ' 
		                    + N'VALUES ' 
		                    + N'( 
				                    @xMsgTransmitID 
				                    ,@xCrDate 
				                    ,@xScheduleDate 
				                    ,@xPriority 
				                    ,1 
				                    ,@xAgentID 
				                    ,@xServerIP 
				                    ,@xBoardID 
				                    ,@xPortNo
				                    ,@xIsMsgPause'
	                    + N') ';
	  
	                    SET @xParam = N'@xMsgTransmitID bigint
			                    ,@xCrDate datetime 
			                    ,@xScheduleDate datetime 
			                    ,@xPriority int 
			                    ,@xAgentID int 
			                    ,@xServerIP nvarchar(50) 
			                    ,@xBoardID nvarchar(125) 
			                    ,@xPortNo int 
			                    ,@xIsMsgPause bit'


	                    EXECUTE sp_executesql @xSQL
							                    ,@xParam 
							                    ,@xMsgTransmitID 
							                    ,@xCrDate 
							                    ,@xScheduleDate 
							                    ,@xPriority 
							                    ,@xAgentID   
							                    ,@xServerIP 
							                    ,@xBoardID 
							                    ,@xPortNo
							                    ,@xIsMsgPause; 

	                    RETURN;
                    END";
        }

        public static string Xsact_Action_exe()
        {
            // Action 4 (1088) deletes status-5 render jobs, schedule rows and pickable queue rows.
            // It returns server IP, port and xEFDR for unpickable rows read from fxtb_Queue_2, and
            // moves a transmit in status 5, 6 or 7 to 15. Action 7 (994) deletes schedule and
            // queue rows, then sets the transmit to 26. In both, a changed transmit passes its
            // status to the transaction. When fxfn_IsMsg_Done_get returns 1, the message and its
            // owners move to folder 1003. Action 5 (1090) sets 23 and the pause flags, but only
            // outside its excluded statuses. Action 6 (1092) moves 23 to 24 and clears those
            // flags.
            return @"CREATE PROCEDURE [dbo].[fxsp_Xsact_Action_exe]
                    ( 
	                    @xXsactActionID int 
	                    ,@xMsgTransactID bigint
	                    ,@xResultID int OUTPUT
                    )
                    WITH ENCRYPTION AS 
                    BEGIN 
	                    DECLARE @xGetDate datetime;
	                    DECLARE @xCurrStatus int;
	                    DECLARE @xSQL1 nvarchar(4000);
	                    DECLARE @xBaseAddrTypeID nvarchar(2);
	                    DECLARE @xRowAffected int; 
	                    DECLARE @xMaxMsgTransmitID bigint;
	                    DECLARE @xIsMsgDone bit;
	                    DECLARE @xMessageID bigint;
	                    DECLARE @xAllowToGo int;
	                    DECLARE @xTotalRenderedCount int;
	                    DECLARE @tb_Action4 TABLE (xServerIP varchar(50), xPortNo int, xEFDR bit);
	
	                    SET @xAllowToGo = 0;
	                    SET @xGetDate = GETUTCDATE();
	                    SET @xRowAffected = 0;

	                    SELECT @xCurrStatus = xTransactStatus 
		                    ,@xBaseAddrTypeID = xBaseAddrTypeID 
		                    ,@xMessageID = xMessageID 
	                    FROM dbo.fxtb_Messages_Transacts WITH (NOLOCK) 
	                    WHERE xMsgTransactID = @xMsgTransactID; 

	                    SELECT @xMaxMsgTransmitID = MAX(xMsgTransmitID)  
	                    FROM dbo.fxtb_Messages_Transmits_All WITH (NOLOCK) 
	                    WHERE xMsgTransactID = @xMsgTransactID;

	                    IF (@xXsactActionID = 4) begin 
		                    SET @xResultID = 1088;

		                    DELETE FROM dbo.fxtb_WF_Render_Jobs 
		                    WHERE xSourceID = (SELECT xDocumentID FROM dbo.fxtb_Messages_Transacts WITH (NOLOCK) WHERE xMsgTransactID = @xMsgTransactID) 
			                    AND xRenderStatus = 5;

		                    SET @xSQL1 = N'
			                    DELETE FROM dbo.fxtb_Schedule_' + @xBaseAddrTypeID + N' 
			                    WHERE xMsgTransmitID = @xMaxMsgTransmitID';

		                    EXECUTE sp_executesql @xSQL1 ,N'@xMaxMsgTransmitID bigint', @xMaxMsgTransmitID;
		
		                    INSERT INTO @tb_Action4 SELECT q2.xServerIP,q2.xPortNo,a.xEFDR 
		                    FROM dbo.fxtb_Queue_2 q2 WITH (NOLOCK) 
			                    LEFT JOIN dbo.fxtb_Agents a WITH(NOLOCK) ON (q2.xAgentID = a.xAgentID) 
		                    WHERE q2.xMsgTransmitID = @xMaxMsgTransmitID AND q2.xPickable = 0;

		                    SET @xSQL1 = N'';	
		                    SET @xSQL1 = N'
			                    DELETE FROM dbo.fxtb_Queue_' + @xBaseAddrTypeID + N'  
			                    WHERE xMsgTransmitID = @xMaxMsgTransmitID  
			                    AND xPickable = 1';

		                    EXECUTE sp_executesql @xSQL1 ,N'@xMaxMsgTransmitID bigint' ,@xMaxMsgTransmitID;
	
		                    SET @xSQL1 = N'';
		                    SET @xSQL1 = N'
		                    UPDATE t WITH (ROWLOCK) 
		                    SET xTransmitStatus = 15 
			                    ,xCompleteDate = @xGetDate 
		                    FROM dbo.fxtb_Messages_Transmits_' + @xBaseAddrTypeID + N' t 
		                    WHERE t.xMsgTransmitID = @xMaxMsgTransmitID 
				                    AND xTransmitStatus IN (5,6,7)';

		                    EXECUTE sp_executesql @xSQL1 ,N'@xMaxMsgTransmitID bigint,@xGetdate datetime' ,@xMaxMsgTransmitID,@xGetDate;

		                    IF (@@ROWCOUNT <> 0) begin 
			                    UPDATE dbo.fxtb_Messages_Transacts WITH (ROWLOCK) 
			                    SET xTransactStatus = 15 
				                    ,xMsgCompleteDate = @xGetDate 
			                    WHERE xMsgTransactID = @xMsgTransactID; 

			                    SELECT @xIsMsgDone = dbo.fxfn_IsMsg_Done_get(@xMsgTransactID);

			                    IF (@xIsMsgDone = 1) begin 
				                    UPDATE dbo.fxtb_Messages WITH (ROWLOCK) 
				                    SET xFolderID = 1003 
					                    ,xCompleteDate = @xGetDate 
				                    WHERE xMessageID = @xMessageID; 

				                    UPDATE dbo.fxtb_Messages_Owners WITH (ROWLOCK) 
				                    SET xFolderID = 1003 
				                    WHERE xMessageID = @xMessageID;
			                    end
		                    end
		
		                    SELECT * FROM @tb_Action4;

			                    IF (@@ERROR <> 0) 
				                    SET @xResultID = 1089;
	                    end 

	                    IF (@xXsactActionID = 5) begin
		                    SET @xResultID = 1090;
		
		                    SELECT @xAllowToGo = 1   
		                    FROM dbo.fxtb_Messages_Transacts WITH (NOLOCK) 
		                    WHERE xMsgTransactID = @xMsgTransactID 
				                    AND xTransactStatus NOT IN (0,1,2,7,10,15,16,18,19,20,21,26);

		                    IF (@xAllowToGo = 1) begin 
			                    UPDATE dbo.fxtb_Messages_Transacts WITH (ROWLOCK) 
				                    SET xTransactStatus = 23 WHERE xMsgTransactID = @xMsgTransactID AND xTransactStatus NOT IN (0,1,2,7,10,15,16,18,19,20,21,26);

			                    SET @xSQL1 = N'';
			                    SET @xSQL1 = N'
			                    UPDATE qt WITH (ROWLOCK) 
			                    SET xIsPause = 1  
			                    FROM dbo.fxtb_Queue_' + @xBaseAddrTypeID + N' qt 
			                    WHERE qt.xMsgTransmitID = @xMaxMsgTransmitID';

			                    EXECUTE sp_executesql @xSQL1 ,N'@xMaxMsgTransmitID bigint' ,@xMaxMsgTransmitID;

			                    SET @xSQL1 = N'';
			                    SET @xSQL1 = N'
			                    UPDATE st WITH (ROWLOCK) 
			                    SET xIsPause = 1  
			                    FROM dbo.fxtb_Schedule_' + @xBaseAddrTypeID + N' st 
			                    WHERE st.xMsgTransmitID = @xMaxMsgTransmitID'; 

			                    EXECUTE sp_executesql @xSQL1 ,N'@xMaxMsgTransmitID bigint' ,@xMaxMsgTransmitID;

			                    SET @xSQL1 = N'';
			                    SET @xSQL1 = N'
			                    UPDATE tm WITH (ROWLOCK) 
			                    SET xTransmitStatus = 23   
			                    FROM dbo.fxtb_Messages_Transmits_' + @xBaseAddrTypeID + N' tm 
			                    WHERE tm.xMsgTransmitID = @xMaxMsgTransmitID AND tm.xTransmitStatus IN (5,6)'; 

			                    EXECUTE sp_executesql @xSQL1 ,N'@xMaxMsgTransmitID bigint' ,@xMaxMsgTransmitID;

			                    IF (@@ERROR <> 0) 
				                    SET @xResultID = 1091;
		                    end
	                    end

	                    IF (@xXsactActionID = 6) begin 
		                    SET @xResultID = 1092;

		                    UPDATE dbo.fxtb_Messages_Transacts WITH (ROWLOCK) 
		                    SET xTransactStatus = 24 
		                    WHERE xMsgTransactID = @xMsgTransactID 
				                    AND xTransactStatus = 23;

		                    SET @xSQL1 = N'';
		                    SET @xSQL1 = N'
		                    UPDATE tm WITH (ROWLOCK) 
		                    SET xTransmitStatus = 24    
		                    FROM dbo.fxtb_Messages_Transmits_' + @xBaseAddrTypeID + N' tm 
		                    WHERE tm.xMsgTransmitID = @xMaxMsgTransmitID AND tm.xTransmitStatus = 23'; 

		                    EXECUTE sp_executesql @xSQL1 ,N'@xMaxMsgTransmitID bigint' ,@xMaxMsgTransmitID;

		                    SET @xSQL1 = N'';
		                    SET @xSQL1 = N'
		                    UPDATE qt WITH (ROWLOCK) 
		                    SET xIsPause = 0  
		                    FROM dbo.fxtb_Queue_' + @xBaseAddrTypeID + N' qt 
		                    WHERE qt.xMsgTransmitID = @xMaxMsgTransmitID';

		                    EXECUTE sp_executesql @xSQL1 ,N'@xMaxMsgTransmitID bigint' ,@xMaxMsgTransmitID;

		                    SET @xSQL1 = N'';
		                    SET @xSQL1 = N'
		                    UPDATE st WITH (ROWLOCK) 
		                    SET xIsPause = 0  
		                    FROM dbo.fxtb_Schedule_' + @xBaseAddrTypeID + N' st 
		                    WHERE st.xMsgTransmitID = @xMaxMsgTransmitID';

		                    EXECUTE sp_executesql @xSQL1 ,N'@xMaxMsgTransmitID bigint' ,@xMaxMsgTransmitID;

		                    SELECT @xTotalRenderedCount = COUNT(r.xRenderingID)   
		                    FROM dbo.fxtb_Messages_Transacts t WITH (NOLOCK)   
			                    ,dbo.fxtb_WF_Render r WITH (NOLOCK) 
		                    WHERE t.xDocumentID = r.xSourceID 
				                    AND t.xTransactStatus = 19  
				                    AND t.xMsgTransactID = @xMsgTransactID;

		                    IF (@xTotalRenderedCount = 1) begin 
			                    SET @xResultID = 983;
			                    UPDATE dbo.fxtb_Messages_Transacts WITH (ROWLOCK) 
			                    SET xTransactStatus = 24 
			                    WHERE xMsgTransactID = @xMsgTransactID; 

			                    IF (@@ROWCOUNT <> 0) 
				                    SET @xResultID = 1093;
		                    end 
	                    end

	                    IF (@xXsactActionID = 7) begin 
		                    SET @xResultID = 994;

		                    SET @xSQL1 = N'
			                    DELETE FROM dbo.fxtb_Schedule_' + @xBaseAddrTypeID + N' 
			                    WHERE xMsgTransmitID IN (SELECT xMsgTransmitID FROM dbo.fxtb_Messages_Transmits_All WITH (NOLOCK) WHERE xMsgTransactID = @xMsgTransactID)';

		                    EXECUTE sp_executesql @xSQL1 ,N'@xMsgTransactID bigint', @xMsgTransactID;
		
		                    SET @xSQL1 = N'';	
		                    SET @xSQL1 = N'
			                    DELETE FROM dbo.fxtb_Queue_' + @xBaseAddrTypeID + N'  
			                    WHERE xMsgTransmitID IN (SELECT xMsgTransmitID FROM dbo.fxtb_Messages_Transmits_All WITH (NOLOCK) WHERE xMsgTransactID = @xMsgTransactID)';

		                    EXECUTE sp_executesql @xSQL1 ,N'@xMsgTransactID bigint' ,@xMsgTransactID;
	
		                    SET @xSQL1 = N'';
		                    SET @xSQL1 = N'
		                    UPDATE t WITH (ROWLOCK) 
		                    SET xTransmitStatus = 26 
			                    ,xCompleteDate = @xGetDate 
		                    FROM dbo.fxtb_Messages_Transmits_' + @xBaseAddrTypeID + N' t 
		                    WHERE t.xMsgTransmitID = @xMaxMsgTransmitID';

		                    EXECUTE sp_executesql @xSQL1 ,N'@xMaxMsgTransmitID bigint,@xGetdate datetime' ,@xMaxMsgTransmitID,@xGetDate;

		                    IF (@@ROWCOUNT <> 0) begin 
			                    UPDATE dbo.fxtb_Messages_Transacts WITH (ROWLOCK) 
			                    SET xTransactStatus = 26 
				                    ,xMsgCompleteDate = @xGetDate 
			                    WHERE xMsgTransactID = @xMsgTransactID; 

			                    SELECT @xIsMsgDone = dbo.fxfn_IsMsg_Done_get(@xMsgTransactID);

			                    IF (@xIsMsgDone = 1) begin 
				                    UPDATE dbo.fxtb_Messages WITH (ROWLOCK) 
				                    SET xFolderID = 1003 
					                    ,xCompleteDate = @xGetDate 
				                    WHERE xMessageID = @xMessageID; 

				                    UPDATE dbo.fxtb_Messages_Owners WITH (ROWLOCK) 
				                    SET xFolderID = 1003 
				                    WHERE xMessageID = @xMessageID;
			                    end
		                    end
	                    end

	                    RETURN;
                    END";
        }

        /// <summary>
        /// Returns the CREATE PROCEDURE text for fxsp_Route_IB_cr, which adds one inbound routing
        /// rule.
        /// </summary>
        public static string Route_IB_cr()
        {
            // A NULL valid day or time is stored as an empty string, and a NULL loopback flag is
            // stored as 0, so those columns never hold NULL from this path. @xResultID is 710 on
            // success and 711 when the insert raises an error. xCrDate is always set in UTC.
            return @"CREATE PROCEDURE [dbo].[fxsp_Route_IB_cr]  
                    ( 
	                    @xIsActive bit 
	                    ,@xPriority int 
	                    ,@xDestTypeID tinyint 
	                    ,@xDestExpr nvarchar(255)	
	                    ,@xRouteByString nvarchar(4000) 
	                    ,@xIsRestrict bit 
	                    ,@xSyncObjectID nvarchar(255)
	                    ,@xValidDay nvarchar(15)  
	                    ,@xValidBeginTime nvarchar(5) 
	                    ,@xValidEndTime nvarchar(5) 
	                    ,@xAllowLoopBack bit  
	                    ,@xResultID int OUTPUT 
                    ) 
                    WITH ENCRYPTION AS 
                    BEGIN 
	                    SET NOCOUNT ON; 
	                    SET @xResultID = 710; 	

	                    INSERT INTO dbo.fxtb_Route_IB_Rules 
	                    ( 
		                    xCrDate 
		                    ,xIsActive
		                    ,xPriority 
		                    ,xDestTypeID 
		                    ,xDestExpr 
		                    ,xRouteByString 
		                    ,xIsRestrict 
		                    ,xSyncObjectID 
		                    ,xValidDay  
		                    ,xValidBeginTime 
		                    ,xValidEndTime 
		                    ,xAllowLoopBack 
	                    ) 
	                    VALUES 
	                    ( 
		                    GETUTCDATE() 
		                    ,@xIsActive 
		                    ,@xPriority 
		                    ,@xDestTypeID 
		                    ,@xDestExpr 
		                    ,@xRouteByString  
		                    ,@xIsRestrict 
		                    ,@xSyncObjectID 
		                    ,ISNULL(@xValidDay,'') 
		                    ,ISNULL(@xValidBeginTime,'') 
		                    ,ISNULL(@xValidEndTime,'') 
		                    ,ISNULL(@xAllowLoopBack,0) 
	                    );

	                    IF (@@ERROR <> 0) 
		                    SET @xResultID = 711;

	                    RETURN;
                    END";
        }

        /// <summary>
        /// Returns the CREATE PROCEDURE text for fxsp_Domain_AutoSync_Profile_get. It selects the
        /// directory profiles due for automatic user sync and moves each one's next sync date
        /// forward.
        /// </summary>
        public static string Domain_AutoSync_Profile_get()
        {
            // Only the exact sign value in the IF does any work. Any other @xSyncSign returns no
            // result set and changes no rows. A profile is picked when its xAutoSyncNextDate is
            // earlier than now plus one day, so a run also takes profiles due later the same day.
            // The next date comes from fxsp_Manipulate_Date applied once to the stored date. If
            // that result is still on an earlier day than now, it moves to the day after today.
            // For example, a result 3 days back moves 3 + 1 = 4 days, to tomorrow. The time of day
            // is then set to xIntervalValue, the sync time kept in UTC (for example "22:30:00").
            // The stored next date changes before the profiles are selected, so a second
            // call right after finds only profiles still due. The final SELECT returns the
            // password through dbo.fxfn_Decrypt as ExtAuthPwdX, and the caller reads it by that
            // column name.
            return @"CREATE PROCEDURE [dbo].[fxsp_Domain_AutoSync_Profile_get] 
                    (  
	                    @xSyncSign nvarchar(255) 
                    ) 
                    WITH ENCRYPTION AS 
                    BEGIN 
	                    SET NOCOUNT ON;
	                    DECLARE @xCurrDate datetime;
	                    SET @xCurrDate = GETUTCDATE();
	                    DECLARE @xDomainCursor cursor;
	                    DECLARE @xSyncDomainID bigint;
	                    DECLARE @xIsAutoSyncOn bit;	
	                    DECLARE @xIntervalType nvarchar(10);
	                    DECLARE @xIntervalValue nvarchar(10);
	                    DECLARE @xAutoSyncNextDate datetime;
	                    DECLARE @xNewDate datetime;
	                    DECLARE @xNewDateString nvarchar(100);
	                    DECLARE @tb_SyncDomainList TABLE (xNextSyncDomainID bigint);

	                    IF (@xSyncSign = N'SYNC_SIGN_PLACEHOLDER') begin 
		                    SET @xDomainCursor = CURSOR LOCAL FOR 
			                    SELECT xDomainID 
			                    FROM dbo.fxtb_Domains_ExtAuth_Profiles WITH (NOLOCK) 
			                    WHERE xIsAutoSyncActive = 1 
					                    AND xAutoSyncNextDate < DATEADD(DAY,1,@xCurrDate)  
			                    ORDER BY xDomainID; 

		                    OPEN @xDomainCursor 
		                    FETCH NEXT FROM @xDomainCursor 
		                    INTO @xSyncDomainID 
		
		                    WHILE @@FETCH_STATUS = 0 begin 
			                    SELECT @xIsAutoSyncOn = xIsAutoSyncActive 
				                    ,@xIntervalType = xIntervalType 
				                    ,@xIntervalValue = xIntervalValue 
				                    ,@xAutoSyncNextDate = xAutoSyncNextDate 
			                    FROM dbo.fxtb_Domains_ExtAuth_Profiles WITH (NOLOCK) 
			                    WHERE xDomainID = @xSyncDomainID;

			                    EXECUTE dbo.fxsp_Manipulate_Date @xIntervalType,1,@xAutoSyncNextDate,@xNewDate OUTPUT; 
			
			                    IF (DATEDIFF(DAY,@xAutoSyncNextDate,@xCurrDate) > 1) begin 
				                    SET @xAutoSyncNextDate = DATEADD(DAY,DATEDIFF(DAY,@xAutoSyncNextDate,@xCurrDate),@xAutoSyncNextDate);
			                    end

			                    IF (DATEDIFF(DAY,@xNewDate,@xCurrDate) > 0) begin 
				                    SET @xNewDate = DATEADD(DAY,DATEDIFF(DAY,@xNewDate,@xCurrDate) + 1,@xNewDate);
			                    end

			                    SET @xNewDateString = CONVERT(VARCHAR(20),@xNewDate,102) + ' ' + @xIntervalValue;

			                    SET @xNewDate = CONVERT(DATETIME, @xNewDateString, 102);

			                    UPDATE dbo.fxtb_Domains_ExtAuth_Profiles WITH (ROWLOCK) 
			                    SET xAutoSyncNextDate = @xNewDate 
				                    ,xAutoSyncLastDate = @xCurrDate  
			                    WHERE xDomainID = @xSyncDomainID; 

			                    INSERT INTO @tb_SyncDomainList VALUES (@xSyncDomainID)

			                    FETCH NEXT FROM @xDomainCursor 
			                    INTO @xSyncDomainID  
		                    end
		                    CLOSE @xDomainCursor
		                    DEALLOCATE @xDomainCursor 

		                    SELECT xDomainID 
			                    ,CONVERT(int,xIsExtAuthOn) xIsExtAuthOn 
			                    ,xExtAuthServer 
			                    ,xExtAuthDomain
			                    ,xExtAuthUserName 
			                    ,dbo.fxfn_Decrypt(xExtAuthPwd) ExtAuthPwdX
			                    ,xExtAuthType 
			                    ,xExtAuthProvider 
			                    ,xExtAuthOrgUnit
			                    ,xExtAuthSecGroup
			                    ,xExtAuthFilter
			                    ,xSyncMode
			                    ,xSyncType
			                    ,xDefaultUserPwd
			                    ,xDefaultPreferAddrTypeID
			                    ,xCustomAttr
			                    ,xPriority
			                    ,xPrefixAppend
			                    ,xMaxLength
			                    ,xDelUserHandle
			                    ,xExistUserIBRHandle
			                    ,xNewUserIBRHandle
			                    ,xUserNameFormat 
		                    FROM dbo.fxtb_Domains_ExtAuth_Profiles WITH (NOLOCK) 
		                    WHERE xDomainID IN (SELECT xNextSyncDomainID FROM @tb_SyncDomainList) 
		                    ORDER BY xDomainID; 
	                    end

	                    RETURN;
                    END";
        }
    }
}
