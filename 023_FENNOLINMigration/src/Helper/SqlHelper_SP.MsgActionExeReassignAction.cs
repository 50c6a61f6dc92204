/*
 * Builds the T-SQL that replaces the stored procedure fxsp_Msg_Action_Exe and returns it as a
 * list, one batch per entry, because CREATE PROCEDURE has to be the first statement in its batch.
 * The procedure branches on @xMsgActionID 1 to 6. Each branch sets @xResultID to its own starting
 * code and raises it by one when @@ERROR is nonzero. Actions 4, 5 and 6 walk address types 11 down
 * to 1 and append the number to a table name. They run the result with sp_executesql, so one
 * branch serves every per-type table. History is written only for actions 1 and 2, and only when
 * the result is not 1100.
 */
using System.Collections.Generic;

namespace FENNOLIN.Migration.Helper
{
    public partial class SqlHelper_SP
    {

        public static List<string> Msg_Action_Exe_Alter_ReassignAction()
        {
            // Building the list only allocates strings, so this block does not fail for SQL
            // reasons. Errors from running the script come from wherever the batches are executed.
            try
            {
                // The drop must come before the create, because creating a procedure whose name
                // already exists fails. OBJECT_ID with type 'P' limits the check to procedures, so
                // an object of another type with the same name is left alone. The create batch
                // starts the body with SET NOCOUNT ON to keep row-count messages out of the
                // stream. Action 4 depends on that, because its only intended output is the
                // @tb_Action4 result set. Inside the verbatim strings, a single quote is written
                // as two quotes for T-SQL, while double quotes would end the C# literal.
                return new List<string>()
                {
                    @"IF OBJECT_ID ( 'fxsp_Msg_Action_Exe', 'P' ) IS NOT NULL 
                                        DROP PROCEDURE [dbo].[fxsp_Msg_Action_Exe]",
                    @"CREATE PROCEDURE [dbo].[fxsp_Msg_Action_exe]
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

					IF (@xMsgActionID = 1) begin  
						SET @xResultID = 940;
		
						SELECT @xIsMsgComplete = 1 
						FROM dbo.fxtb_Messages WITH (NOLOCK) 
						WHERE xCompleteDate IS NOT NULL OR xCompleteDate <> ''; 

						IF (@xIsMsgComplete = 1) begin 
							IF (@xExecuteByUserID <> @xExecuteToUserID) begin 
								EXECUTE dbo.fxsp_Msg_Owner_cr @xExecuteToUserID,@xMessageID,3,1001,@xExecuteByUserID; --[] 	

								IF (@xUserMsgID <> -1) begin 
									UPDATE dbo.fxtb_Messages_Owners WITH (ROWLOCK) 
									set xProcessSignID = (CASE WHEN xProcessSignID IN (1,3,5) THEN 3 WHEN xProcessSignID IN (2,4,6) THEN 4 ELSE 3 END)
									WHERE xUserMsgID = @xUserMsgID AND xUserID = @xExecuteByUserID;
								end 
								ELSE begin 
									IF (@xExecuteByUserID <> @xExecuteToUserID) begin 
										UPDATE dbo.fxtb_Messages_Owners WITH (ROWLOCK) 
										set xProcessSignID = (CASE WHEN xProcessSignID IN (1,3,5) THEN 3 WHEN xProcessSignID IN (2,4,6) THEN 4 ELSE 3 END)
										WHERE xUserID = @xExecuteByUserID AND xMessageID = @xMessageID;
									end
								end
							end
							ELSE begin 
								IF (@xUserMsgID <> -1) begin 
									UPDATE dbo.fxtb_Messages_Owners WITH (ROWLOCK) 
									SET xProcessSignID = 1 
									WHERE xUserMsgID = @xUserMsgID AND xUserID = @xExecuteByUserID;
								end 
								ELSE begin 
									IF (@xExecuteByUserID <> @xExecuteToUserID) begin 
										UPDATE dbo.fxtb_Messages_Owners WITH (ROWLOCK) 
										SET xProcessSignID = 1 
										WHERE xUserID = @xExecuteByUserID AND xMessageID = @xMessageID;
									end
								end
							end
						end	

						if (@@ERROR <> 0) 
							SET @xResultID = 941;
					end

					IF (@xMsgActionID = 2) begin 
						SET @xResultID = 942;
						--SELECT @xSysUnroutedUserID = xUserID 
						--FROM dbo.fxtb_Users WITH (NOLOCK) 
						--WHERE xUserName = N'SYS-UNROUTED';

						SELECT @xSysUnroutedUserID = CONVERT(bigint,dbo.fxfn_CfgValue_get(@xExecuteByUserID,N'FAX.RECV.UNASSIGNED.USER'));

						IF (@xUserMsgID <> -1) begin 

							Select @xFolderID = xFolderID  FROM dbo.fxtb_Messages_Owners
							WHERE xUserMsgID = @xUserMsgID;

							-- Common folder
							IF (@xFolderID NOT like '10%')
								SET @xResultID = 1100;
							ELSE BEGIN
								EXECUTE dbo.fxsp_Msg_Owner_cr @xExecuteToUserID,@xMessageID,2,@xFolderID,@xExecuteByUserID;

								UPDATE dbo.fxtb_Messages_Owners WITH (ROWLOCK) 
								SET xIsDeleted = 1 
								WHERE xUserMsgID = @xUserMsgID;
							END
						end 
						ELSE begin 	
							EXECUTE dbo.fxsp_Msg_Owner_cr @xExecuteToUserID,@xMessageID,2,1001,@xExecuteByUserID;

							UPDATE dbo.fxtb_Messages_Owners WITH (ROWLOCK) 
							SET xIsDeleted = 1 
							WHERE xUserID = @xSysUnroutedUserID		
									AND xMessageID = @xMessageID;
						end		
	
						if (@@ERROR <> 0) 
							SET @xResultID = 943;
					end 
	
					IF (@xMsgActionID = 3) begin 
						SET @xResultID = 944;

						IF (@xUserMsgID <> -1) begin 
							UPDATE dbo.fxtb_Messages_Owners WITH (ROWLOCK) 
							SET xIsDeleted = 1 
							WHERE xUserMsgID = @xUserMsgID;
						end 
						ELSE begin 
							UPDATE dbo.fxtb_Messages_Owners WITH (ROWLOCK) 
							SET xIsDeleted = 1 
							WHERE xUserID = @xExecuteByUserID 
									AND xMessageID = @xMessageID;
						end		

						if (@@ERROR <> 0) 
							SET @xResultID = 945;
					end 

					IF (@xMsgActionID = 4) begin 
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

						WHILE (@xAddrTypeCount > 0) begin 
							IF (@xAddrTypeCount IN (11,7,6,5,4,3,2,1)) begin 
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
							end
			
							SET @xAddrTypeCount = @xAddrTypeCount - 1;		
						end	
			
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
						WHILE (@xAddrTypeCount > 0) begin 
							IF (@xAddrTypeCount IN (11,7,6,5,4,3,2,1)) begin 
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
							end
			
							SET @xAddrTypeCount = @xAddrTypeCount - 1;		
						end
	
						if (@@ERROR <> 0) 
							SET @xResultID = 947;

						SET @xSQL1 = N'';
						SET @xAddrTypeCount = 11;
						WHILE (@xAddrTypeCount > 0) begin 
							IF (@xAddrTypeCount IN (11,7,6,5,4,3,2,1)) begin 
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
							end
			
							SET @xAddrTypeCount = @xAddrTypeCount - 1;		
						end				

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
					end

					IF (@xMsgActionID = 5) begin 
						SET @xResultID = 948;
		
						SELECT @xApprovalCount = COUNT(xMsgTransactID) 
						FROM dbo.fxtb_Messages_Transacts WITH (NOLOCK) 
						WHERE xMessageID = @xMessageID 
								AND xTransactStatus = 10;

						IF (@xApprovalCount = 0) begin 
							UPDATE dbo.fxtb_Messages WITH (ROWLOCK) 
								SET xIsPause = 1 WHERE xMessageID = @xMessageID;

							UPDATE dbo.fxtb_Messages_Transacts WITH (ROWLOCK) 
								SET xTransactStatus = 23 WHERE xMessageID = @xMessageID AND xTransactStatus NOT IN (0,1,2,7,10,15,16,18,19,20,21,28) AND xIsNotifyTransaction = 0;

							-- [Pausing All Queue Transmission] --
							SET @xSQL1 = N'';
							SET @xAddrTypeCount = 11;
							WHILE (@xAddrTypeCount > 0) begin 
								IF (@xAddrTypeCount IN (11,7,6,5,4,3,2,1)) begin 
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
								end
			
								SET @xAddrTypeCount = @xAddrTypeCount - 1;		
							end			

							-- [Pausing All Schedule Transmission] --
							SET @xSQL1 = N'';
							SET @xAddrTypeCount = 11;
							WHILE (@xAddrTypeCount > 0) begin 
								IF (@xAddrTypeCount IN (11,7,6,5,4,3,2,1)) begin 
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
								end
			
								SET @xAddrTypeCount = @xAddrTypeCount - 1;		
							end					
			
							IF (@@ERROR <> 0) 
								SET @xResultID = 949;
						end
					end

					IF (@xMsgActionID = 6) begin 
						SET @xResultID = 980;
		
						SELECT @xIsPauseMsg = xIsPause 
						FROM dbo.fxtb_Messages WITH (NOLOCK) 
						WHERE xMessageID = @xMessageID;
		
						IF (@xIsPauseMsg = 1) begin 
							UPDATE dbo.fxtb_Messages WITH (ROWLOCK) 
								SET xIsPause = 0 WHERE xMessageID = @xMessageID;

							UPDATE dbo.fxtb_Messages_Transacts WITH (ROWLOCK) 
								SET xTransactStatus = 24 WHERE xMessageID = @xMessageID AND xTransactStatus = 23 AND xIsNotifyTransaction = 0;

							-- [Resume All Queue Transmission] --
							SET @xSQL1 = N'';
							SET @xAddrTypeCount = 11;
							WHILE (@xAddrTypeCount > 0) begin 
								IF (@xAddrTypeCount IN (11,7,6,5,4,3,2,1)) begin 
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
								end
			
								SET @xAddrTypeCount = @xAddrTypeCount - 1;		
							end			

							-- [Resume All Schedule Transmission] --
							SET @xSQL1 = N'';
							SET @xAddrTypeCount = 11;
							WHILE (@xAddrTypeCount > 0) begin 
								IF (@xAddrTypeCount IN (11,7,6,5,4,3,2,1)) begin 				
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
								end
			
								SET @xAddrTypeCount = @xAddrTypeCount - 1;		
							end					
			
							IF (@@ERROR <> 0) 
								SET @xResultID = 981;
						end 

						ELSE begin 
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

							IF (@xTotalRenderedCount = @xTotalDocCount) begin 
								SELECT @xReqStatus = xReqStatus 
								FROM dbo.fxtb_ApprovalReqList WITH (NOLOCK) 
								WHERE xMessageID = @xMessageID;

								IF (@xReqStatus = 3) begin 
									UPDATE dbo.fxtb_Messages_Transacts 
									SET xTransactStatus = 10 
									WHERE xMessageID = @xMessageID AND xIsNotifyTransaction = 0;
					
									UPDATE dbo.fxtb_ApprovalReqList WITH (ROWLOCK) 
									SET xReqStatus = 10 
										,@xApproverUserID = xAssignToUserID = xAssignToUserID 
									WHERE xMessageID = @xMessageID;
								end 
								ELSE begin 
									UPDATE dbo.fxtb_Messages_Transacts WITH (ROWLOCK) 
									SET xTransactStatus = 24 
									WHERE xMessageID = @xMessageID AND xIsNotifyTransaction = 0; 
								end

								IF (@@ERROR <> 0) 
								SET @xResultID = 984; 
							end 
							ELSE 
								SET @xResultID = 983;
						end
					end

					IF (@xMsgActionID IN (1,2) AND @xResultID <> 1100) begin 
						-- create message action history
						EXECUTE dbo.fxsp_Msg_History_cr @xMessageID,@xExecuteByUserID,@xExecuteToUserID,@xResultID,'';
					end

					RETURN;
				END"
                };
            }
            catch
            {
                // A bare throw rethrows the caught exception and keeps its original stack trace,
                // which throw ex would reset.
                throw;
            }
        }
    }
}
