/*
 * Builds the SQL Server script that installs a stored procedure carrying out one of six actions on
 * a message and on its owner, transaction, approval, render, queue and schedule rows. The only
 * method returns two statements in order: a guarded drop of any existing procedure, then the
 * procedure's create statement. The procedure branches on @xMsgActionID and reports a numeric
 * outcome through @xResultID; one path also reports an approver id through @xApproverUserID.
 * Several branches build per-address-type table names at run time and run them through
 * sp_executesql, so a numbered queue, schedule and transmit table must exist for each type the
 * loops visit.
 */
using System;
using System.Collections.Generic;

namespace FENNOLIN.Migration.Helper
{
    public partial class SqlHelper_SP
    {
        #region MsgActionExe
        public static List<String> MsgActionExe_Create()
        {
            // OBJECT_ID with type 'P' is non-null only when a stored procedure of that name
            // exists, so on a reinstall the old procedure is dropped, and on a first install the
            // drop is skipped instead of raising an error.
            String sql = @" IF OBJECT_ID ( 'fxsp_Msg_Action_Exe', 'P' ) IS NOT NULL 
                                        DROP PROCEDURE [dbo].[fxsp_Msg_Action_Exe]";
            // Holds the statements in execution order, one batch per entry.
            var sqlLines = new List<String>();

            // The drop goes first so that the create which follows finds no procedure of that
            // name.
            sqlLines.Add(sql);

            // Each branch first sets its own @xResultID and switches to a failure code when a
            // later @@ERROR check is non-zero; an action id outside 1 to 6 leaves @xResultID
            // unassigned. Forward (1) changes rows only for completed messages: a different target
            // gets an owner row and the sender's xProcessSignID maps 1,3,5 to 3 and 2,4,6 to 4,
            // otherwise 3; the same target sets it to 1. Assign (2) and Delete (3) set xIsDeleted
            // on the given owner row, or, when @xUserMsgID is -1, on the configured unassigned
            // user's or caller's row. Only actions 1 and 2 write history.
            sql = @"CREATE PROCEDURE [dbo].[fxsp_Msg_Action_exe]
                                        ( 
	                                        @xMsgActionID int 
	                                        ,@xMessageID bigint
	                                        ,@xExecuteByUserID bigint 
	                                        ,@xExecuteToUserID bigint 
	                                        ,@xUserMsgID bigint 
	                                        ,@xApproverUserID bigint OUTPUT 
	                                        ,@xResultID int OUTPUT
                                        )
                                        WITH ENCRYPTION AS 
                                        BEGIN 
	                                        -- @xMsgActionID = 1 : Forward To User 
	                                        -- @xMsgActionID = 2 : Assign To User 
	                                        -- @xMsgActionID = 3 : Delete (Flag off the xIsDelete field) 
	                                        -- @xMsgActionID = 4 : Cancel outbound Message
	                                        -- @xMsgActionID = 5 : Pause 
	                                        -- @xMsgActionID = 6 : Resume Pause/Hold Message
	                                        DECLARE @xFolderID int;		
	                                        DECLARE @xAddrTypeCount int; 
	                                        DECLARE @xSQL1 nvarchar(1000); 
	                                        DECLARE @xBaseAddrTypeID nvarchar(2);
	                                        DECLARE @xDoneDate datetime; 
	                                        DECLARE @xIsPauseMsg bit; 
	                                        DECLARE @xTotalRenderedCount int; 
	                                        DECLARE @xApprovalCount int;
	                                        DECLARE @xIsMsgComplete bit;
	                                        DECLARE @xTotalDocCount int;
	                                        DECLARE @xSysUnroutedUserID bigint; 
	                                        DECLARE @xReqStatus int; 
	                                        DECLARE @xOutputUserMsgID bigint;
	                                        DECLARE @tb_Action4 TABLE (xServerIP varchar(50),xPortNo int,xEFDR bit);
	                                        DECLARE @xRenderJobID bigint;

	                                        SET @xIsMsgComplete = 0;
	                                        SET @xDoneDate = GETUTCDATE();
	                                        SET @xApproverUserID = 0;
	                                        SET NOCOUNT ON;

	                                        IF (@xMsgActionID = 1) BEGIN  
		                                        SET @xResultID = 940;
		
		                                        SELECT @xIsMsgComplete = 1 
		                                        FROM dbo.fxtb_Messages WITH (NOLOCK) 
		                                        WHERE xMessageID = @xMessageID AND (xCompleteDate IS NOT NULL OR xCompleteDate <> ''); 

		                                        IF (@xIsMsgComplete = 1) BEGIN 
			                                        IF (@xExecuteByUserID <> @xExecuteToUserID) BEGIN 
				                                        EXECUTE dbo.fxsp_Msg_Owner_cr @xExecuteToUserID,@xMessageID,3,1001,@xExecuteByUserID; --[] 	

				                                        IF (@xUserMsgID <> -1) BEGIN 
					                                        UPDATE dbo.fxtb_Messages_Owners WITH (ROWLOCK) 
					                                        set xProcessSignID = (CASE WHEN xProcessSignID IN (1,3,5) THEN 3 WHEN xProcessSignID IN (2,4,6) THEN 4 ELSE 3 END)
					                                        WHERE xUserMsgID = @xUserMsgID AND xUserID = @xExecuteByUserID;
				                                        END 
				                                        ELSE BEGIN 
					                                        IF (@xExecuteByUserID <> @xExecuteToUserID) BEGIN 
						                                        UPDATE dbo.fxtb_Messages_Owners WITH (ROWLOCK) 
						                                        set xProcessSignID = (CASE WHEN xProcessSignID IN (1,3,5) THEN 3 WHEN xProcessSignID IN (2,4,6) THEN 4 ELSE 3 END)
						                                        WHERE xUserID = @xExecuteByUserID AND xMessageID = @xMessageID;
					                                        END
				                                        END
			                                        END
			                                        ELSE BEGIN 
				                                        IF (@xUserMsgID <> -1) BEGIN 
					                                        UPDATE dbo.fxtb_Messages_Owners WITH (ROWLOCK) 
					                                        SET xProcessSignID = 1 
					                                        WHERE xUserMsgID = @xUserMsgID AND xUserID = @xExecuteByUserID;
				                                        END 
				                                        ELSE BEGIN 
					                                        IF (@xExecuteByUserID <> @xExecuteToUserID) BEGIN 
						                                        UPDATE dbo.fxtb_Messages_Owners WITH (ROWLOCK) 
						                                        SET xProcessSignID = 1 
						                                        WHERE xUserID = @xExecuteByUserID AND xMessageID = @xMessageID;
					                                        END
				                                        END
			                                        END
		                                        END	

		                                        if (@@ERROR <> 0) 
			                                        SET @xResultID = 941;
	                                        END

	                                        IF (@xMsgActionID = 2) BEGIN 
		                                        SET @xResultID = 942;
		
		                                        EXECUTE dbo.fxsp_Msg_Owner_cr @xExecuteToUserID,@xMessageID,2,1001,@xExecuteByUserID;
		
		                                        --SELECT @xSysUnroutedUserID = xUserID 
		                                        --FROM dbo.fxtb_Users WITH (NOLOCK) 
		                                        --WHERE xUserName = N'SYS-UNROUTED';

		                                        SELECT @xSysUnroutedUserID = CONVERT(bigint,dbo.fxfn_CfgValue_get(@xExecuteByUserID,N'FAX.RECV.UNASSIGNED.USER'));

		                                        IF (@xUserMsgID <> -1) BEGIN 
			                                        UPDATE dbo.fxtb_Messages_Owners WITH (ROWLOCK) 
			                                        SET xIsDeleted = 1 
			                                        WHERE xUserMsgID = @xUserMsgID;
		                                        END 
		                                        ELSE BEGIN 	
			                                        UPDATE dbo.fxtb_Messages_Owners WITH (ROWLOCK) 
			                                        SET xIsDeleted = 1 
			                                        WHERE xUserID = @xSysUnroutedUserID		
					                                        AND xMessageID = @xMessageID;
		                                        END		
	
		                                        if (@@ERROR <> 0) 
			                                        SET @xResultID = 943;
	                                        END 
	
	                                        IF (@xMsgActionID = 3) BEGIN 
		                                        SET @xResultID = 944;

		                                        IF (@xUserMsgID <> -1) BEGIN 
			                                        UPDATE dbo.fxtb_Messages_Owners WITH (ROWLOCK) 
			                                        SET xIsDeleted = 1 
			                                        WHERE xUserMsgID = @xUserMsgID;
		                                        END 
		                                        ELSE BEGIN 
			                                        UPDATE dbo.fxtb_Messages_Owners WITH (ROWLOCK) 
			                                        SET xIsDeleted = 1 
			                                        WHERE xUserID = @xExecuteByUserID 
					                                        AND xMessageID = @xMessageID;
		                                        END		

		                                        if (@@ERROR <> 0) 
			                                        SET @xResultID = 945;
	                                        END 

	                                        IF (@xMsgActionID = 4) BEGIN 
		                                        SET @xResultID = 946;
		                                        SET @xAddrTypeCount = 11;

		                                        --DELETE FROM dbo.fxth_ApprovalReqList WHERE xMessageID = @xMessageID;

		                                        UPDATE dbo.fxtb_ApprovalReqList WITH (ROWLOCK) 
		                                        SET xReqStatus = 15 
		                                        WHERE xMessageID = @xMessageID;
	
		                                        UPDATE dbo.fxtb_WF_Render_Jobs 
		                                        SET xRenderStatus = 15
			                                        ,@xRenderJobID = xRenderJobID 
		                                        WHERE xSourceID = @xMessageID AND xSourceTypeID = 2;

		                                        UPDATE dbo.fxtb_WF_Render 
		                                        SET xRenderStatus = 15 
		                                        WHERE xRenderJobID = @xRenderJobID AND xRenderStatus IN (5);

		                                        WHILE (@xAddrTypeCount > 0) BEGIN 
			                                        IF (@xAddrTypeCount IN (11,7,6,5,4,3,2,1)) BEGIN 
				                                        SET @xBaseAddrTypeID = @xAddrTypeCount;
				                                        SET @xSQL1 = N'
				                                        DELETE FROM dbo.fxtb_Schedule_' + @xBaseAddrTypeID + N'  
				                                        WHERE xMsgTransmitID IN 
				                                        (
					                                        SELECT b.xMsgTransmitID
					                                        FROM dbo.fxtb_Messages_Transacts a WITH (NOLOCK) 
								                                        RIGHT JOIN dbo.fxtb_Messages_Transmits_ALL b WITH (NOLOCK) ON (a.xMsgTransactID = b.xMsgTransactID AND b.xBaseAddrTypeID = @xAddrTypeCount) 
					                                        WHERE a.xMessageID = @xMessageID  
				                                        )';

				                                        EXECUTE sp_executesql @xSQL1 
										                                        ,N'@xAddrTypeCount int 
											                                        ,@xMessageID bigint' 
										                                        ,@xAddrTypeCount
										                                        ,@xMessageID;
			                                        END
			
			                                        SET @xAddrTypeCount = @xAddrTypeCount - 1;		
		                                        END	
			
		                                        if (@@ERROR <> 0) 
			                                        SET @xResultID = 947;

		                                        --# obtain queue that already in sending mode
		                                        INSERT INTO @tb_Action4 
		                                        SELECT q2.xServerIP,q2.xPortNo,ag.xEFDR  
		                                        FROM dbo.fxtb_Messages_Transmits_All a WITH (NOLOCK) 
			                                        JOIN dbo.fxtb_Queue_2 q2 WITH (NOLOCK) ON (a.xMsgTransmitID = q2.xMsgTransmitID AND q2.xPickable = 0) 
			                                        JOIN dbo.fxtb_Agents ag WITH (NOLOCK) ON (q2.xAgentID = ag.xAgentID)
		                                        WHERE a.xMessageID = @xMessageID;
		
		                                        SET @xSQL1 = N'';	
		                                        SET @xAddrTypeCount = 11;
		                                        WHILE (@xAddrTypeCount > 0) BEGIN 
			                                        IF (@xAddrTypeCount IN (11,7,6,5,4,3,2,1)) BEGIN 
				                                        SET @xBaseAddrTypeID = @xAddrTypeCount; 						
				                                        SET @xSQL1 = N'
				                                        DELETE FROM dbo.fxtb_Queue_' + @xBaseAddrTypeID + N'  
				                                        WHERE xMsgTransmitID IN 
				                                        (
					                                        SELECT b.xMsgTransmitID
					                                        FROM dbo.fxtb_Messages_Transacts a WITH (NOLOCK) 
								                                        RIGHT JOIN dbo.fxtb_Messages_Transmits_ALL b WITH (NOLOCK) ON (a.xMsgTransactID = b.xMsgTransactID AND b.xBaseAddrTypeID = @xAddrTypeCount) 
					                                        WHERE a.xMessageID = @xMessageID  
				                                        ) 
				                                        AND xPickable = 1';

				                                        EXECUTE sp_executesql @xSQL1 
										                                        ,N'@xAddrTypeCount int 
											                                        ,@xMessageID bigint' 
										                                        ,@xAddrTypeCount
										                                        ,@xMessageID;		
			                                        END
			
			                                        SET @xAddrTypeCount = @xAddrTypeCount - 1;		
		                                        END
	
		                                        if (@@ERROR <> 0) 
			                                        SET @xResultID = 947;

		                                        SET @xSQL1 = N'';
		                                        SET @xAddrTypeCount = 11;
		                                        WHILE (@xAddrTypeCount > 0) BEGIN 
			                                        IF (@xAddrTypeCount IN (11,7,6,5,4,3,2,1)) BEGIN 
				                                        SET @xBaseAddrTypeID = @xAddrTypeCount;
				                                        SET @xSQL1 = N'
				                                        UPDATE t WITH (ROWLOCK) 
				                                        SET xTransmitStatus = 15 
					                                        ,xCompleteDate = @xDoneDate 
				                                        FROM dbo.fxtb_Messages_Transmits_' + @xBaseAddrTypeID + N' t 
				                                        WHERE t.xMsgTransmitID IN 
					                                        (
						                                        SELECT b.xMsgTransmitID 
						                                        FROM dbo.fxtb_Messages_Transacts a WITH (NOLOCK) 
								                                        RIGHT JOIN dbo.fxtb_Messages_Transmits_ALL b WITH (NOLOCK) ON (a.xMsgTransactID = b.xMsgTransactID AND b.xBaseAddrTypeID = @xAddrTypeCount) 
						                                        WHERE a.xMessageID = @xMessageID  
					                                        ) 
					                                        AND xTransmitStatus IN (3,4,5,6,7)';

				                                        EXECUTE sp_executesql @xSQL1 
										                                        ,N'@xAddrTypeCount int 
											                                        ,@xMessageID bigint
											                                        ,@xDoneDate datetime' 
										                                        ,@xAddrTypeCount
										                                        ,@xMessageID
										                                        ,@xDoneDate;
			                                        END
			
			                                        SET @xAddrTypeCount = @xAddrTypeCount - 1;		
		                                        END				

		                                        if (@@ERROR <> 0) 
			                                        SET @xResultID = 947;

		                                        UPDATE dbo.fxtb_Messages_Transacts WITH (ROWLOCK) 
		                                        SET xTransactStatus = 15 
			                                        ,xMsgCompleteDate = @xDoneDate 
		                                        WHERE xMessageID = @xMessageID; 

		                                        if (@@ERROR <> 0) 
			                                        SET @xResultID = 947;

		                                        UPDATE dbo.fxtb_Messages WITH (ROWLOCK) 
		                                        SET xFolderID = 1003 
			                                        ,xCompleteDate = @xDoneDate 
		                                        WHERE xMessageID = @xMessageID; 

		                                        if (@@ERROR <> 0) 
			                                        SET @xResultID = 947;

		                                        UPDATE dbo.fxtb_Messages_Owners WITH (ROWLOCK) 
		                                        SET xFolderID = 1003 
		                                        WHERE xMessageID = @xMessageID;
		
		                                        SELECT * FROM @tb_Action4;
	                                        END

	                                        IF (@xMsgActionID = 5) BEGIN 
		                                        SET @xResultID = 948;
		
		                                        SELECT @xApprovalCount = COUNT(xMsgTransactID) 
		                                        FROM dbo.fxtb_Messages_Transacts WITH (NOLOCK) 
		                                        WHERE xMessageID = @xMessageID 
			                                        AND xTransactStatus = 10;

		                                        IF (@xApprovalCount = 0) BEGIN 
			                                        UPDATE dbo.fxtb_Messages WITH (ROWLOCK) 
				                                        SET xIsPause = 1 WHERE xMessageID = @xMessageID;

			                                        UPDATE dbo.fxtb_Messages_Transacts WITH (ROWLOCK) 
				                                        SET xTransactStatus = 23 WHERE xMessageID = @xMessageID AND xTransactStatus NOT IN (0,1,2,7,10,15,16,18,19,20,21,28) AND xIsNotifyTransaction = 0;

			                                        -- [Pausing All Queue Transmission] --
			                                        SET @xSQL1 = N'';
			                                        SET @xAddrTypeCount = 11;
			                                        WHILE (@xAddrTypeCount > 0) BEGIN 
				                                        IF (@xAddrTypeCount IN (11,7,6,5,4,3,2,1)) BEGIN 
					                                        SET @xBaseAddrTypeID = @xAddrTypeCount;
					                                        SET @xSQL1 = N'
					                                        UPDATE qt WITH (ROWLOCK) 
					                                        SET xIsPause = 1  
					                                        FROM dbo.fxtb_Queue_' + @xBaseAddrTypeID + N' qt 
					                                        WHERE qt.xMsgTransmitID IN 
						                                        (
							                                        SELECT b.xMsgTransmitID
							                                        FROM dbo.fxtb_Messages_Transacts a WITH (NOLOCK) 
									                                        RIGHT JOIN dbo.fxtb_Messages_Transmits_ALL b WITH (NOLOCK) ON (a.xMsgTransactID = b.xMsgTransactID AND b.xBaseAddrTypeID = @xAddrTypeCount AND a.xIsNotifyTransaction = 0) 
							                                        WHERE a.xMessageID = @xMessageID  
						                                        )
						                                        AND xPickable = 1';

					                                        EXECUTE sp_executesql @xSQL1 
											                                        ,N'@xAddrTypeCount int 
												                                        ,@xMessageID bigint' 
											                                        ,@xAddrTypeCount
											                                        ,@xMessageID;				
				                                        END
				
				                                        SET @xAddrTypeCount = @xAddrTypeCount - 1;		
			                                        END			

			                                        -- [Pausing All Schedule Transmission] --
			                                        SET @xSQL1 = N'';
			                                        SET @xAddrTypeCount = 11;
			                                        WHILE (@xAddrTypeCount > 0) BEGIN 
				                                        IF (@xAddrTypeCount IN (11,7,6,5,4,3,2,1)) BEGIN 
					                                        SET @xBaseAddrTypeID = @xAddrTypeCount;
					                                        SET @xSQL1 = N'
					                                        UPDATE st WITH (ROWLOCK) 
					                                        SET xIsPause = 1  
					                                        FROM dbo.fxtb_Schedule_' + @xBaseAddrTypeID + N' st 
					                                        WHERE st.xMsgTransmitID IN 
						                                        (
							                                        SELECT b.xMsgTransmitID
							                                        FROM dbo.fxtb_Messages_Transacts a WITH (NOLOCK) 
									                                        RIGHT JOIN dbo.fxtb_Messages_Transmits_ALL b WITH (NOLOCK) ON (a.xMsgTransactID = b.xMsgTransactID AND b.xBaseAddrTypeID = @xAddrTypeCount AND a.xIsNotifyTransaction = 0) 
							                                        WHERE a.xMessageID = @xMessageID  
						                                        )';

					                                        EXECUTE sp_executesql @xSQL1 
											                                        ,N'@xAddrTypeCount int 
												                                        ,@xMessageID bigint' 
											                                        ,@xAddrTypeCount
											                                        ,@xMessageID;
				                                        END
				
				                                        SET @xAddrTypeCount = @xAddrTypeCount - 1;		
			                                        END					
			
			                                        IF (@@ERROR <> 0) 
				                                        SET @xResultID = 949;
		                                        END
	                                        END

	                                        IF (@xMsgActionID = 6) BEGIN 
		                                        SET @xResultID = 980;
		
		                                        SELECT @xIsPauseMsg = xIsPause 
		                                        FROM dbo.fxtb_Messages WITH (NOLOCK) 
		                                        WHERE xMessageID = @xMessageID;
		
		                                        IF (@xIsPauseMsg = 1) BEGIN 
			                                        UPDATE dbo.fxtb_Messages WITH (ROWLOCK) 
				                                        SET xIsPause = 0 WHERE xMessageID = @xMessageID;

			                                        UPDATE dbo.fxtb_Messages_Transacts WITH (ROWLOCK) 
				                                        SET xTransactStatus = 24 WHERE xMessageID = @xMessageID AND xTransactStatus = 23 AND xIsNotifyTransaction = 0;

			                                        -- [Resume All Queue Transmission] --
			                                        SET @xSQL1 = N'';
			                                        SET @xAddrTypeCount = 11;
			                                        WHILE (@xAddrTypeCount > 0) BEGIN 
				                                        IF (@xAddrTypeCount IN (11,7,6,5,4,3,2,1)) BEGIN 
					                                        SET @xBaseAddrTypeID = @xAddrTypeCount;
					                                        SET @xSQL1 = N'
					                                        UPDATE qt WITH (ROWLOCK) 
					                                        SET xIsPause = 0  
					                                        FROM dbo.fxtb_Queue_' + @xBaseAddrTypeID + N' qt 
					                                        WHERE qt.xMsgTransmitID IN 
						                                        (
							                                        SELECT b.xMsgTransmitID
							                                        FROM dbo.fxtb_Messages_Transacts a WITH (NOLOCK) 
									                                        RIGHT JOIN dbo.fxtb_Messages_Transmits_ALL b WITH (NOLOCK) ON (a.xMsgTransactID = b.xMsgTransactID AND b.xBaseAddrTypeID = @xAddrTypeCount) 
							                                        WHERE a.xMessageID = @xMessageID  
						                                        )';

					                                        EXECUTE sp_executesql @xSQL1 
											                                        ,N'@xAddrTypeCount int 
												                                        ,@xMessageID bigint' 
											                                        ,@xAddrTypeCount
											                                        ,@xMessageID;				
				                                        END
				
				                                        SET @xAddrTypeCount = @xAddrTypeCount - 1;		
			                                        END			

			                                        -- [Resume All Schedule Transmission] --
			                                        SET @xSQL1 = N'';
			                                        SET @xAddrTypeCount = 11;
			                                        WHILE (@xAddrTypeCount > 0) BEGIN 
				                                        IF (@xAddrTypeCount IN (11,7,6,5,4,3,2,1)) BEGIN 				
					                                        SET @xBaseAddrTypeID = @xAddrTypeCount;
					                                        SET @xSQL1 = N'
					                                        UPDATE st WITH (ROWLOCK) 
					                                        SET xIsPause = 0  
					                                        FROM dbo.fxtb_Schedule_' + @xBaseAddrTypeID + N' st 
					                                        WHERE st.xMsgTransmitID IN 
						                                        (
							                                        SELECT b.xMsgTransmitID
							                                        FROM dbo.fxtb_Messages_Transacts a WITH (NOLOCK) 
									                                        RIGHT JOIN dbo.fxtb_Messages_Transmits_ALL b WITH (NOLOCK) ON (a.xMsgTransactID = b.xMsgTransactID AND b.xBaseAddrTypeID = @xAddrTypeCount) 
							                                        WHERE a.xMessageID = @xMessageID  
						                                        )';

					                                        EXECUTE sp_executesql @xSQL1 
											                                        ,N'@xAddrTypeCount int 
												                                        ,@xMessageID bigint' 
											                                        ,@xAddrTypeCount
											                                        ,@xMessageID;
				                                        END
				
				                                        SET @xAddrTypeCount = @xAddrTypeCount - 1;		
			                                        END					
			
			                                        IF (@@ERROR <> 0) 
				                                        SET @xResultID = 981;
		                                        END 

		                                        ELSE BEGIN 
			                                        SELECT @xTotalRenderedCount = COUNT(a.xSourceID) FROM (
			                                        SELECT r.xSourceID   
			                                        FROM dbo.fxtb_Messages_Transacts t WITH (NOLOCK)   
				                                        ,dbo.fxtb_WF_Render r WITH (NOLOCK) 
			                                        WHERE t.xDocumentID = r.xSourceID 
					                                        AND t.xTransactStatus = 19  
					                                        AND t.xMessageid = @xMessageID 
			                                        GROUP BY r.xSourceID) a;   

			                                        SELECT @xTotalDocCount = COUNT(DISTINCT xDocumentID)  
			                                        FROM dbo.fxtb_Messages_Transacts WITH (NOLOCK) 
			                                        WHERE xMessageID = @xMessageID;

			                                        SET @xResultID = 982;

			                                        IF (@xTotalRenderedCount = @xTotalDocCount) BEGIN 
				                                        SELECT @xReqStatus = xReqStatus 
				                                        FROM dbo.fxtb_ApprovalReqList WITH (NOLOCK) 
				                                        WHERE xMessageID = @xMessageID;

				                                        IF (@xReqStatus = 3) BEGIN 
					                                        UPDATE dbo.fxtb_Messages_Transacts 
					                                        SET xTransactStatus = 10 
					                                        WHERE xMessageID = @xMessageID AND xIsNotifyTransaction = 0;
					
					                                        UPDATE dbo.fxtb_ApprovalReqList WITH (ROWLOCK) 
					                                        SET xReqStatus = 10 
						                                        ,@xApproverUserID = xAssignToUserID = xAssignToUserID 
					                                        WHERE xMessageID = @xMessageID;
				                                        END 
				                                        ELSE BEGIN 
					                                        UPDATE dbo.fxtb_Messages_Transacts WITH (ROWLOCK) 
					                                        SET xTransactStatus = 24 
					                                        WHERE xMessageID = @xMessageID AND xIsNotifyTransaction = 0; 
				                                        END

				                                        IF (@@ERROR <> 0) 
				                                        SET @xResultID = 984; 
			                                        END 
			                                        ELSE 
				                                        SET @xResultID = 983;
		                                        END
	                                        END

	                                        IF (@xMsgActionID IN (1,2)) BEGIN 
		                                        -- create message action history
		                                        EXECUTE dbo.fxsp_Msg_History_cr @xMessageID,@xExecuteByUserID,@xExecuteToUserID,@xResultID,'';
	                                        END

	                                        RETURN;
                                        END";

            // In the create statement, the loops count 11 down to 1 and skip 8 to 10. Each number
            // is turned into text through @xBaseAddrTypeID, so pass 11 targets fxtb_Queue_11 and
            // pass 7 targets fxtb_Queue_7. Cancel (4) records queue rows already taken (xPickable
            // = 0) together with their agent's server, port and xEFDR. It then deletes schedules
            // and pickable queue rows and sets status 15 on approvals, renders, transactions and
            // transmits at status 3 to 7. It files the message and its owners under folder 1003
            // and returns the record as a result set. Pause (5) does nothing while any transaction
            // is at status 10; otherwise it flags the message, queues and schedules and moves
            // eligible transactions to 23.
            sqlLines.Add(sql);

            // In the list returned here, the Resume (6) branch of the second entry undoes a pause
            // when xIsPause is 1: it moves transactions from 23 to 24 and clears the queue and
            // schedule flags. Otherwise it compares the number of documents that have transactions
            // at status 19 and render rows against all distinct documents of the message. Unequal
            // counts give 983. Equal counts give 982, and then either transactions go back to 10
            // with approval status 10 when that request is at 3, passing xAssignToUserID out
            // through @xApproverUserID, or they are set to 24. @xApproverUserID stays 0 on every
            // other path.
            return sqlLines;
        }
        #endregion
    }
}
