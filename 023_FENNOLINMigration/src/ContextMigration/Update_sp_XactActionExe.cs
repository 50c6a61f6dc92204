namespace FENNOLIN.Migration.ContextMigration
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class Update_sp_XactActionExe : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Update_sp_XactActionExe));

        public System.Collections.Generic.IEnumerable<string> Scripts
        {
            get
            {
                return new[]
                {
                    @"ALTER PROCEDURE [dbo].[fxsp_Xsact_Action_exe]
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
	                            DECLARE @tb_Action4 TABLE (xServerIP varchar(50), xPortNo int, xEFDR bit, xConfigurationPath nvarchar(255), xServerPort nvarchar(6));
	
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
		
		                            INSERT INTO @tb_Action4 SELECT q2.xServerIP,q2.xPortNo,a.xEFDR,a.xConfigurationPath,a.xServerPort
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
                            END"
                };
            }
        }
        
        public override void Up()
        {
            this.Sql(System.Linq.Enumerable.FirstOrDefault(this.Scripts));
        }
        
        public override void Down()
        {
            this.Sql(
                @"ALTER PROCEDURE [dbo].[fxsp_Xsact_Action_exe]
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
                            END");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201907311039492_Update_sp_XactActionExe"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
