/*
 * Builds the SQL text for three stored procedures: one that moves due schedule rows into queue
 * tables, one that resets or reschedules a single transmit, and one that creates a storage record.
 * The methods are static, take no arguments, share no fields and return constant text, so they can
 * be called in any order and any number of times. The first two procedures work on the same
 * schedule tables through two columns, xPickable and xBatchNo. fxsp_SP claims rows by stamping a
 * batch number and clearing xPickable, while fxsp_SR claims only rows that are pickable and have
 * no batch number. The storage procedure touches only dbo.fxtb_Storage and the sequence procedure.
 */
namespace FENNOLIN.MigrationTool.Scripts {
    /// <summary>
    /// Each method only returns the CREATE PROCEDURE text. Nothing here runs the SQL, and the text
    /// is presumably run against the target database elsewhere. Every procedure is created WITH
    /// ENCRYPTION, so its body cannot be read back from the server.
    /// </summary>
    public partial class UpdatedProcedures {
        /// <summary>
        /// Schedule tables 1 to 7 and 11 are handled. A new address type needs its own claim,
        /// insert, status and delete blocks, using the same batch number.
        /// </summary>
        public static string SP() {
            // The procedure takes one snapshot of the UTC time, so every schedule table uses the
            // same cutoff and every queue row gets the same xCrDate. RAND() * 199999 gives a batch
            // number from 0 to 198998. Each table's due, unpaused, pickable rows are first claimed
            // by stamping that number and setting xPickable = 0. All the later inserts, status
            // updates and deletes select by batch number only, so they work on exactly the claimed
            // set, even if new rows become due in the meantime. Claimed rows are copied into the
            // queue table of the same suffix with xPickable = 1, so the queue can pick them up.
            // Both the transaction status and the per-type transmit status are then set to 5. The
            // distinct agent/server/board/port combinations of type 2 are copied into @tb before
            // the deletes, because the deletes remove the rows they come from. @tb is returned as
            // the only result set, and it is empty when nothing of type 2 was due. The deletes
            // must come last, since every earlier step reads the claimed schedule rows.
            return @"CREATE PROCEDURE [dbo].[fxsp_SP] 
                    WITH ENCRYPTION AS 
                    BEGIN 
	                    SET NOCOUNT ON; 

	                    DECLARE @xCount int; 
	                    DECLARE @xNewCrDate datetime; 
	                    DECLARE @xBatchNo int; 
	                    DECLARE @xCurrentDate datetime;

	                    SET @xCount = 0;
	                    SET @xNewCrDate = GETUTCDATE(); 
	                    SET @xCurrentDate = @xNewCrDate;
                	
	                    SET @xBatchNo = CONVERT(bigint, RAND() * 199999);

	                    UPDATE dbo.fxtb_Schedule_1 WITH (ROWLOCK) 
	                    SET xBatchNo = @xBatchNo 
		                    ,xPickable = 0  
	                    WHERE xScheduleDate <= @xCurrentDate AND xPickable = 1 AND xIsPause = 0;

	                    UPDATE dbo.fxtb_Schedule_2 WITH (ROWLOCK) 
	                    SET xBatchNo = @xBatchNo  
		                    ,xPickable = 0 
	                    WHERE xScheduleDate <= @xCurrentDate AND xPickable = 1 AND xIsPause = 0;

	                    UPDATE dbo.fxtb_Schedule_3 WITH (ROWLOCK) 
	                    SET xBatchNo = @xBatchNo  
		                    ,xPickable = 0 
	                    WHERE xScheduleDate <= @xCurrentDate AND xPickable = 1 AND xIsPause = 0;

	                    UPDATE dbo.fxtb_Schedule_4 WITH (ROWLOCK) 
	                    SET xBatchNo = @xBatchNo  
		                    ,xPickable = 0 
	                    WHERE xScheduleDate <= @xCurrentDate AND xPickable = 1 AND xIsPause = 0;

	                    UPDATE dbo.fxtb_Schedule_5 WITH (ROWLOCK) 
	                    SET xBatchNo = @xBatchNo  
		                    ,xPickable = 0 
	                    WHERE xScheduleDate <= @xCurrentDate AND xPickable = 1 AND xIsPause = 0;

	                    UPDATE dbo.fxtb_Schedule_6 WITH (ROWLOCK) 
	                    SET xBatchNo = @xBatchNo  
		                    ,xPickable = 0 
	                    WHERE xScheduleDate <= @xCurrentDate AND xPickable = 1 AND xIsPause = 0;

	                    UPDATE dbo.fxtb_Schedule_7 WITH (ROWLOCK) 
	                    SET xBatchNo = @xBatchNo  
		                    ,xPickable = 0 
	                    WHERE xScheduleDate <= @xCurrentDate AND xPickable = 1 AND xIsPause = 0;

	                    UPDATE dbo.fxtb_Schedule_11 WITH (ROWLOCK) 
	                    SET xBatchNo = @xBatchNo  
		                    ,xPickable = 0 
	                    WHERE xScheduleDate <= @xCurrentDate AND xPickable = 1 AND xIsPause = 0;


	                    INSERT INTO [dbo].[fxtb_Queue_1] 
	                    (
		                    xMsgTransmitID
		                    ,xCrDate
		                    ,xScheduleDate
		                    ,xPriority 
		                    ,xPickable 
		                    ,xAgentID
		                    ,xServerIP 
		                    ,xBoardID 
		                    ,xPortNo
	                    ) 
	                    SELECT a.xMsgTransmitID 
			                    ,@xNewCrDate 
			                    ,a.xScheduleDate 
			                    ,a.xPriority 
			                    ,1 
			                    ,a.xAgentID
			                    ,a.xServerIP 
			                    ,a.xBoardID 
			                    ,a.xPortNo	  
	                    FROM [dbo].[fxtb_Schedule_1] a WITH (NOLOCK) 
	                    WHERE a.xBatchNo = @xBatchNo;


	                    UPDATE dbo.fxtb_Messages_Transacts 
	                    SET xTransactStatus = 5 
	                    FROM 
	                    (	SELECT a.xMsgTransactID AS xXsactID
		                    FROM [dbo].[fxtb_Schedule_1] s WITH (NOLOCK) 
			                    LEFT JOIN dbo.fxtb_Messages_Transmits_All a WITH (NOLOCK) ON (s.xMsgTransmitID = a.xMsgTransmitID)
		                    WHERE s.xBatchNo = @xBatchNo
	                    ) ab 
	                    WHERE xMsgTransactID = ab.xXsactID;
                	
	                    UPDATE dbo.fxtb_Messages_Transmits_1
	                    SET xTransmitStatus = 5 
	                    FROM dbo.fxtb_Schedule_1 s 
			                    LEFT JOIN dbo.fxtb_Messages_Transmits_1 t1 ON (s.xMsgTransmitID = t1.xMsgTransmitID)
	                    WHERE s.xBatchNo = @xBatchNo;
                		

	                    INSERT INTO [dbo].[fxtb_Queue_2] 
	                    (
		                    xMsgTransmitID
		                    ,xCrDate
		                    ,xScheduleDate
		                    ,xPriority 
		                    ,xPickable
		                    ,xAgentID 
		                    ,xServerIP 
		                    ,xBoardID 
		                    ,xPortNo
	                    ) 
	                    SELECT a.xMsgTransmitID 
			                    ,@xNewCrDate 
			                    ,a.xScheduleDate 
			                    ,a.xPriority 
			                    ,1 
			                    ,a.xAgentID
			                    ,a.xServerIP 
			                    ,a.xBoardID 
			                    ,a.xPortNo	  
	                    FROM [dbo].[fxtb_Schedule_2] a WITH (NOLOCK) 
	                    WHERE a.xBatchNo = @xBatchNo;

	                    UPDATE dbo.fxtb_Messages_Transacts 
	                    SET xTransactStatus = 5 
	                    FROM 
	                    (	SELECT a.xMsgTransactID AS xXsactID
		                    FROM [dbo].[fxtb_Schedule_2] s WITH (NOLOCK) 
			                    LEFT JOIN dbo.fxtb_Messages_Transmits_All a WITH (NOLOCK) ON (s.xMsgTransmitID = a.xMsgTransmitID)
		                    WHERE s.xBatchNo = @xBatchNo
	                    ) ab 
	                    WHERE xMsgTransactID = ab.xXsactID;

	                    UPDATE dbo.fxtb_Messages_Transmits_2
	                    SET xTransmitStatus = 5 
	                    FROM dbo.fxtb_Schedule_2 s 
			                    LEFT JOIN dbo.fxtb_Messages_Transmits_2 t2 ON (s.xMsgTransmitID = t2.xMsgTransmitID)
	                    WHERE s.xBatchNo = @xBatchNo;


	                    INSERT INTO [dbo].[fxtb_Queue_3] 
	                    (
		                    xMsgTransmitID
		                    ,xCrDate
		                    ,xScheduleDate
		                    ,xPriority 
		                    ,xPickable
		                    ,xAgentID 
		                    ,xServerIP 
		                    ,xBoardID 
		                    ,xPortNo
	                    ) 
	                    SELECT a.xMsgTransmitID 
			                    ,@xNewCrDate 
			                    ,a.xScheduleDate 
			                    ,a.xPriority 
			                    ,1
			                    ,a.xAgentID 
			                    ,a.xServerIP 
			                    ,a.xBoardID 
			                    ,a.xPortNo	  
	                    FROM [dbo].[fxtb_Schedule_3] a WITH (NOLOCK) 
	                    WHERE a.xBatchNo = @xBatchNo;


	                    UPDATE dbo.fxtb_Messages_Transacts 
	                    SET xTransactStatus = 5 
	                    FROM 
	                    (	SELECT a.xMsgTransactID AS xXsactID
		                    FROM [dbo].[fxtb_Schedule_3] s WITH (NOLOCK) 
			                    LEFT JOIN dbo.fxtb_Messages_Transmits_All a WITH (NOLOCK) ON (s.xMsgTransmitID = a.xMsgTransmitID)
		                    WHERE s.xBatchNo = @xBatchNo
	                    ) ab 
	                    WHERE xMsgTransactID = ab.xXsactID;

	                    UPDATE dbo.fxtb_Messages_Transmits_3
	                    SET xTransmitStatus = 5 
	                    FROM dbo.fxtb_Schedule_3 s 
			                    LEFT JOIN dbo.fxtb_Messages_Transmits_3 t3 ON (s.xMsgTransmitID = t3.xMsgTransmitID)
	                    WHERE s.xBatchNo = @xBatchNo;

	                    INSERT INTO [dbo].[fxtb_Queue_4] 
	                    (
		                    xMsgTransmitID
		                    ,xCrDate
		                    ,xScheduleDate
		                    ,xPriority 
		                    ,xPickable
		                    ,xAgentID 
		                    ,xServerIP 
		                    ,xBoardID 
		                    ,xPortNo
	                    ) 
	                    SELECT a.xMsgTransmitID 
			                    ,@xNewCrDate 
			                    ,a.xScheduleDate 
			                    ,a.xPriority 
			                    ,1
			                    ,a.xAgentID 
			                    ,a.xServerIP 
			                    ,a.xBoardID 
			                    ,a.xPortNo	  
	                    FROM [dbo].[fxtb_Schedule_4] a WITH (NOLOCK) 
	                    WHERE a.xBatchNo = @xBatchNo;


	                    UPDATE dbo.fxtb_Messages_Transacts 
	                    SET xTransactStatus = 5 
	                    FROM 
	                    (	SELECT a.xMsgTransactID AS xXsactID
		                    FROM [dbo].[fxtb_Schedule_4] s WITH (NOLOCK) 
			                    LEFT JOIN dbo.fxtb_Messages_Transmits_All a WITH (NOLOCK) ON (s.xMsgTransmitID = a.xMsgTransmitID)
		                    WHERE s.xBatchNo = @xBatchNo
	                    ) ab 
	                    WHERE xMsgTransactID = ab.xXsactID;

	                    UPDATE dbo.fxtb_Messages_Transmits_4
	                    SET xTransmitStatus = 5 
	                    FROM dbo.fxtb_Schedule_4 s 
			                    LEFT JOIN dbo.fxtb_Messages_Transmits_4 t4 ON (s.xMsgTransmitID = t4.xMsgTransmitID)
	                    WHERE s.xBatchNo = @xBatchNo;


	                    INSERT INTO [dbo].[fxtb_Queue_5] 
	                    (
		                    xMsgTransmitID
		                    ,xCrDate
		                    ,xScheduleDate
		                    ,xPriority 
		                    ,xPickable
		                    ,xAgentID 
		                    ,xServerIP 
		                    ,xBoardID 
		                    ,xPortNo
	                    ) 
	                    SELECT a.xMsgTransmitID 
			                    ,@xNewCrDate 
			                    ,a.xScheduleDate 
			                    ,a.xPriority 
			                    ,1
			                    ,a.xAgentID 
			                    ,a.xServerIP 
			                    ,a.xBoardID 
			                    ,a.xPortNo	  
	                    FROM [dbo].[fxtb_Schedule_5] a WITH (NOLOCK) 
	                    WHERE a.xBatchNo = @xBatchNo;


	                    UPDATE dbo.fxtb_Messages_Transacts 
	                    SET xTransactStatus = 5 
	                    FROM 
	                    (	SELECT a.xMsgTransactID AS xXsactID
		                    FROM [dbo].[fxtb_Schedule_5] s WITH (NOLOCK) 
			                    LEFT JOIN dbo.fxtb_Messages_Transmits_All a WITH (NOLOCK) ON (s.xMsgTransmitID = a.xMsgTransmitID)
		                    WHERE s.xBatchNo = @xBatchNo
	                    ) ab 
	                    WHERE xMsgTransactID = ab.xXsactID;

	                    UPDATE dbo.fxtb_Messages_Transmits_5
	                    SET xTransmitStatus = 5 
	                    FROM dbo.fxtb_Schedule_5 s 
			                    LEFT JOIN dbo.fxtb_Messages_Transmits_5 t5 ON (s.xMsgTransmitID = t5.xMsgTransmitID)
	                    WHERE s.xBatchNo = @xBatchNo;


	                    INSERT INTO [dbo].[fxtb_Queue_6] 
	                    (
		                    xMsgTransmitID
		                    ,xCrDate
		                    ,xScheduleDate
		                    ,xPriority 
		                    ,xPickable
		                    ,xAgentID 
		                    ,xServerIP 
		                    ,xBoardID 
		                    ,xPortNo
	                    ) 
	                    SELECT a.xMsgTransmitID 
			                    ,@xNewCrDate 
			                    ,a.xScheduleDate 
			                    ,a.xPriority 
			                    ,1
			                    ,a.xAgentID 
			                    ,a.xServerIP 
			                    ,a.xBoardID 
			                    ,a.xPortNo	  
	                    FROM [dbo].[fxtb_Schedule_6] a WITH (NOLOCK) 
	                    WHERE a.xBatchNo = @xBatchNo;


	                    UPDATE dbo.fxtb_Messages_Transacts 
	                    SET xTransactStatus = 5 
	                    FROM 
	                    (	SELECT a.xMsgTransactID AS xXsactID
		                    FROM [dbo].[fxtb_Schedule_6] s WITH (NOLOCK) 
			                    LEFT JOIN dbo.fxtb_Messages_Transmits_All a WITH (NOLOCK) ON (s.xMsgTransmitID = a.xMsgTransmitID)
		                    WHERE s.xBatchNo = @xBatchNo
	                    ) ab 
	                    WHERE xMsgTransactID = ab.xXsactID;

	                    UPDATE dbo.fxtb_Messages_Transmits_6
	                    SET xTransmitStatus = 5 
	                    FROM dbo.fxtb_Schedule_6 s 
			                    LEFT JOIN dbo.fxtb_Messages_Transmits_6 t6 ON (s.xMsgTransmitID = t6.xMsgTransmitID)
	                    WHERE s.xBatchNo = @xBatchNo;


	                    INSERT INTO [dbo].[fxtb_Queue_7] 
	                    (
		                    xMsgTransmitID
		                    ,xCrDate
		                    ,xScheduleDate
		                    ,xPriority 
		                    ,xPickable
		                    ,xAgentID 
		                    ,xServerIP 
		                    ,xBoardID 
		                    ,xPortNo
	                    ) 
	                    SELECT a.xMsgTransmitID 
			                    ,@xNewCrDate 
			                    ,a.xScheduleDate 
			                    ,a.xPriority 
			                    ,1
			                    ,a.xAgentID 
			                    ,a.xServerIP 
			                    ,a.xBoardID 
			                    ,a.xPortNo	  
	                    FROM [dbo].[fxtb_Schedule_7] a WITH (NOLOCK) 
	                    WHERE a.xBatchNo = @xBatchNo;


	                    UPDATE dbo.fxtb_Messages_Transacts 
	                    SET xTransactStatus = 5 
	                    FROM 
	                    (	SELECT a.xMsgTransactID AS xXsactID
		                    FROM [dbo].[fxtb_Schedule_7] s WITH (NOLOCK) 
			                    LEFT JOIN dbo.fxtb_Messages_Transmits_All a WITH (NOLOCK) ON (s.xMsgTransmitID = a.xMsgTransmitID)
		                    WHERE s.xBatchNo = @xBatchNo
	                    ) ab 
	                    WHERE xMsgTransactID = ab.xXsactID;

	                    UPDATE dbo.fxtb_Messages_Transmits_7
	                    SET xTransmitStatus = 5 
	                    FROM dbo.fxtb_Schedule_7 s 
			                    LEFT JOIN dbo.fxtb_Messages_Transmits_7 t7 ON (s.xMsgTransmitID = t7.xMsgTransmitID)
	                    WHERE s.xBatchNo = @xBatchNo;


	                    INSERT INTO [dbo].[fxtb_Queue_11] 
	                    (
		                    xMsgTransmitID
		                    ,xCrDate
		                    ,xScheduleDate
		                    ,xPriority 
		                    ,xPickable
		                    ,xAgentID 
		                    ,xServerIP 
		                    ,xBoardID 
		                    ,xPortNo
	                    ) 
	                    SELECT a.xMsgTransmitID 
			                    ,@xNewCrDate 
			                    ,a.xScheduleDate 
			                    ,a.xPriority 
			                    ,1
			                    ,a.xAgentID 
			                    ,a.xServerIP 
			                    ,a.xBoardID 
			                    ,a.xPortNo	  
	                    FROM [dbo].[fxtb_Schedule_11] a WITH (NOLOCK) 
	                    WHERE a.xBatchNo = @xBatchNo;

	                    UPDATE dbo.fxtb_Messages_Transacts 
	                    SET xTransactStatus = 5 
	                    FROM 
	                    (	SELECT a.xMsgTransactID AS xXsactID
		                    FROM [dbo].[fxtb_Schedule_11] s WITH (NOLOCK) 
			                    LEFT JOIN dbo.fxtb_Messages_Transmits_All a WITH (NOLOCK) ON (s.xMsgTransmitID = a.xMsgTransmitID)
		                    WHERE s.xBatchNo = @xBatchNo
	                    ) ab 
	                    WHERE xMsgTransactID = ab.xXsactID;

	                    UPDATE dbo.fxtb_Messages_Transmits_11
	                    SET xTransmitStatus = 5 
	                    FROM dbo.fxtb_Schedule_11 s 
			                    LEFT JOIN dbo.fxtb_Messages_Transmits_11 t11 ON (s.xMsgTransmitID = t11.xMsgTransmitID)
	                    WHERE s.xBatchNo = @xBatchNo;
					
					    DECLARE @tb TABLE (xAgentID int, xServerIP nvarchar(25), xBoardID nvarchar(125), xPortNo int);
					
					    INSERT INTO @tb(xAgentID, xServerIP, xBoardID, xPortNo)
					    SELECT xAgentID, xServerIP, xBoardID, xPortNo
						    FROM dbo.fxtb_Schedule_2 WHERE xBatchNo = @xBatchNo
						    GROUP BY xAgentID, xServerIP, xBoardID, xPortNo;

	                    DELETE FROM dbo.fxtb_Schedule_1  
	                    WHERE xBatchNo = @xBatchNo; 
	                    DELETE FROM dbo.fxtb_Schedule_2  
	                    WHERE xBatchNo = @xBatchNo; 
	                    DELETE FROM dbo.fxtb_Schedule_3  
	                    WHERE xBatchNo = @xBatchNo; 
	                    DELETE FROM dbo.fxtb_Schedule_4  
	                    WHERE xBatchNo = @xBatchNo; 
	                    DELETE FROM dbo.fxtb_Schedule_5  
	                    WHERE xBatchNo = @xBatchNo; 
	                    DELETE FROM dbo.fxtb_Schedule_6  
	                    WHERE xBatchNo = @xBatchNo; 
	                    DELETE FROM dbo.fxtb_Schedule_7  
	                    WHERE xBatchNo = @xBatchNo; 
	                    DELETE FROM dbo.fxtb_Schedule_11  
	                    WHERE xBatchNo = @xBatchNo; 
                	
                	    SELECT * FROM @tb;
                	
	                    RETURN;
                    END";
        }

        public static string SR() {
            // Reset type 1 does nothing except set the result to 1000. Reset type 2 reschedules
            // one transmit. Any other type leaves the default 1001. The address type id is turned
            // into text and appended to a table name, so dbo.fxtb_Schedule_N and
            // dbo.fxtb_Messages_Transmits_N must exist for every id passed in. The row is claimed
            // only if xPickable = 1 and xBatchNo IS NULL. A row that fxsp_SP has already stamped
            // with a batch number is left alone, and the result stays 1001. @@ROWCOUNT is read
            // straight after the claiming sp_executesql, so it counts the rows that dynamic UPDATE
            // changed; putting another statement in between would change what it reports. The new
            // date is now (UTC) plus a delay in seconds from the user's config key
            // SEND.XMIT.RETRY.DELAY_<type>. For example, a value of 300 moves the message five
            // minutes ahead. The transmit row gets its new date before the schedule row is made
            // pickable again. The result 992 means the message was rescheduled.
            return "CREATE PROCEDURE [dbo].[fxsp_SR] \r\n                    (  \r\n\t                    @xMsgTransmitID bigint \r\n\t                    ,@xResetType int \r\n\t                    ,@xAddrTypeID int \r\n\t                    ,@xResultID int OUTPUT \r\n                    ) \r\n                    WITH ENCRYPTION AS \r\n                    BEGIN \r\n\t\r\n\t                    DECLARE @xMsgTransactID bigint;\r\n\t                    DECLARE @xDate datetime;\r\n\t                    DECLARE @xScheduleDate datetime; \r\n\t                    DECLARE @xIsMsgPause bit; \r\n\t                    DECLARE @xAddrTypeID_char nvarchar(2);\r\n\t                    DECLARE @xQueryStr nvarchar(2000);\r\n\r\n\t                    SET NOCOUNT ON;\r\n\t                    SET @xResultID = 1001;\r\n\t                    SET @xDate = GETUTCDATE();\r\n\t                    SET @xAddrTypeID_char = @xAddrTypeID;\r\n\t                    SET @xQueryStr = N'';\r\n\r\n\t                    SELECT @xMsgTransactID = a.xMsgTransactID, @xIsMsgPause = m.xIsPause \r\n\t                    FROM dbo.fxtb_Messages_Transmits_All a WITH (NOLOCK) \r\n\t\t                    ,dbo.fxtb_Messages m WITH (NOLOCK) \r\n\t                    WHERE a.xMsgTransmitID = @xMsgTransmitID  \r\n\t\t\t                    AND a.xMessageID = m.xMessageID;\r\n\r\n\t                    IF (@xResetType = 1) begin\r\n\t\t                    SET @xResultID = 1000;\r\n\t                    end \r\n\t\r\n\t                    IF (@xResetType = 2) begin \r\n\t\t                    SET @xQueryStr = N'UPDATE dbo.fxtb_Schedule_' + @xAddrTypeID_char + N' WITH (ROWLOCK) \r\n\t\t                    SET xPickable = 0\r\n\t\t                    WHERE xMsgTransmitID = @xMsgTransmitID AND xPickable = 1 AND xBatchNo IS NULL';\r\n\r\n\t\t                    EXECUTE sp_executesql @xQueryStr,N'@xMsgTransmitID bigint',@xMsgTransmitID;\r\n\r\n\t\t                    IF (@@ROWCOUNT <> 0) begin \r\n\t\t\t                    SET @xQueryStr = N'';\r\n\t\t\t                    SET @xScheduleDate = DATEADD(second,CONVERT(int,dbo.fxfn_CfgValue_get(dbo.fxfn_UserID_frm_TransactID_get(@xMsgTransactID), N'SEND.XMIT.RETRY.DELAY_' + @xAddrTypeID_char)),@xDate);\r\n\r\n\t\t\t                    SET @xQueryStr = N'UPDATE dbo.fxtb_Messages_Transmits_' + @xAddrTypeID_char + N' WITH (ROWLOCK) \r\n\t\t\t                    SET xScheduleDate = @xScheduleDate \r\n\t\t\t                    WHERE xMsgTransmitID = @xMsgTransmitID';\r\n\r\n\t\t\t                    EXECUTE sp_executesql @xQueryStr,N'@xScheduleDate datetime,@xMsgTransmitID bigint',@xScheduleDate,@xMsgTransmitID;\r\n\r\n\t\t\t                    SET @xQueryStr = N'UPDATE dbo.fxtb_Schedule_' + @xAddrTypeID_char + N' WITH (ROWLOCK) \r\n\t\t\t                    SET xScheduleDate = @xScheduleDate \r\n\t\t\t\t                    ,xPickable = 1 \r\n\t\t\t                    WHERE xMsgTransmitID = @xMsgTransmitID';\r\n\r\n\t\t\t                    EXECUTE sp_executesql @xQueryStr,N'@xScheduleDate datetime,@xMsgTransmitID bigint',@xScheduleDate,@xMsgTransmitID;\r\n\r\n\t\t\t                    SET @xResultID = 992; \r\n\t\t                    end\r\n\t                    end\r\n\r\n\t                    RETURN;\r\n                    END";
        }

        public static string Storage_cr() {
            // The result 970 means created, 971 means a storage with the same label already exists
            // (no row is written), and 972 means the insert raised an error. Only xLabel is
            // checked for uniqueness. The new id comes from fxsp_Sys_Seq_get with arguments 15 and
            // 1 and is drawn only when the label is free. A NULL mask path or login name is stored
            // as an empty string. The password is passed through dbo.fxfn_Encrypt before it is
            // stored. @@ERROR is read immediately after the INSERT, because any statement in
            // between would reset it. New rows are always editable (1) and non-system (0).
            return "CREATE PROCEDURE [dbo].[fxsp_Storage_cr] \r\n                    (  \r\n\t                    @xName nvarchar(50) \r\n\t                    ,@xLabel nvarchar(100) \r\n\t                    ,@xAddrRootPath nvarchar(255) \r\n\t                    ,@xAddrMaskPath nvarchar(255) \r\n\t                    ,@xDesc nvarchar(100) \r\n\t                    ,@xLoginName nvarchar(100) = NULL \r\n\t                    ,@xLoginPwd nvarchar(50) = NULL \r\n\t                    ,@xIsEncrypted bit \r\n\t                    ,@xResultID int OUTPUT\r\n                    ) \r\n                    WITH ENCRYPTION AS \r\n                    BEGIN \r\n\t                    DECLARE @xStorageID bigint; \r\n\t                    SET NOCOUNT ON;\r\n\t                    SET @xResultID = 970;\r\n\r\n\t                    IF NOT EXISTS (SELECT * FROM dbo.fxtb_Storage WITH (NOLOCK) WHERE xLabel = @xLabel) begin \r\n\t\t                    EXECUTE [dbo].[fxsp_Sys_Seq_get] 15,1,@xStorageID OUTPUT;\r\n\t\t                    INSERT INTO dbo.fxtb_Storage \r\n\t\t                    (\t\r\n\t\t\t                    xStorageID\r\n\t\t\t                    ,xCrDate \r\n\t\t\t                    ,xName \r\n\t\t\t                    ,xLabel \r\n\t\t\t                    ,xAddrRootPath \r\n\t\t\t                    ,xAddrMaskPath \r\n\t\t\t                    ,xDesc \r\n\t\t\t                    ,xIsEditable \r\n\t\t\t                    ,xIsSystem \r\n\t\t\t                    ,xLoginName\t\r\n\t\t\t                    ,xLoginPwd \r\n\t\t\t                    ,xIsEncrypted \r\n\t\t                    ) \r\n\t\t                    VALUES \r\n\t\t                    ( \r\n\t\t\t                    @xStorageID\r\n\t\t\t                    ,GETUTCDATE() \r\n\t\t\t                    ,@xName \r\n\t\t\t                    ,@xLabel \r\n\t\t\t                    ,@xAddrRootPath\r\n\t\t\t                    ,ISNULL(@xAddrMaskPath,N'') \r\n\t\t\t                    ,@xDesc \r\n\t\t\t                    ,1\r\n\t\t\t                    ,0\r\n\t\t\t                    ,ISNULL(@xLoginName,N'')  \r\n\t\t\t                    ,dbo.fxfn_Encrypt(@xLoginPwd) \r\n\t\t\t                    ,@xIsEncrypted \r\n\t\t                    );\r\n\r\n\t\t                    IF (@@ERROR <> 0) \r\n\t\t\t                    SET @xResultID = 972;\r\n\t                    end\r\n\t                    ELSE \r\n\t\t                    SET @xResultID = 971;\t\r\n\r\n\t                    RETURN;\r\n                    END";
        }
    }
}
