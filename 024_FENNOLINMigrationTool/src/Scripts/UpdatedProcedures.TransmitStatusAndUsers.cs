/*
 * Each method returns the text of one T-SQL CREATE PROCEDURE script as a verbatim string, and no
 * SQL runs in this code. The first script records the outcome of one outbound transmit. It reads
 * the transmit's base address type, reads and updates the row in the table for that type, settles
 * the transaction status and a result code, then deletes the matching queue row. The second script
 * creates a user after checking the name and the email. It then adds a default address book and
 * document folder and copies the domain's settings to the user.
 */
namespace FENNOLIN.MigrationTool.Scripts
{
    public partial class UpdatedProcedures
    {
        public static string Msg_OB_Transmit_upd()
        {
            // The procedure ends in one of three ways. If the previous status is 15 or 26, it
            // leaves the row's status at that value and returns result 133. If the new status is
            // 0, it marks the transaction status 0 and returns 133. Any other status is a failure:
            // it returns 132 once attempts are used up, 134 when a base address type '2' error
            // does not allow continuing, and 130 for a retry. @xResultID is assigned only on these
            // paths.
            return @"CREATE PROCEDURE [dbo].[fxsp_Msg_OB_Transmit_upd]  
                    ( 
                        @xMsgTransmitID bigint 
                        ,@xPageCountSent int 
                        ,@xTransmitStatus int 
                        ,@xTransmitSpeed int 
                        ,@xCallDuration int 
                        ,@xTransmitDuration int 
                        ,@xCalledNumber nvarchar(225) 
                        ,@xCallingNumber nvarchar(225) 
                        ,@xRemoteCSID nvarchar(100)		
                        ,@xCompressionMode nvarchar(256) 
                        ,@xErrorID int 
                        ,@xErrorInfo nvarchar(150) 
	                    ,@xCompleteDate datetime  
                        ,@xResultID int OUTPUT 
                        ,@xContNotifyProc int OUTPUT  
                        ,@xMsgTransactID bigint OUTPUT
                        ,@xContTransmitCr bit OUTPUT
                        ,@xPost_StartPageNo int OUTPUT
                        ,@xPre_PortNo int OUTPUT
                        ,@xPre_BoardID nvarchar(125) OUTPUT
                        ,@xPre_ServerIP nvarchar(50) OUTPUT
                        ,@xPre_AgentID int OUTPUT 
                        ,@xXmitServerType int OUTPUT
                    )  
                    WITH ENCRYPTION AS 
                    BEGIN  
                        SET NOCOUNT ON; 
                        DECLARE @xUserID bigint; 
                        DECLARE @xCurrentAttemptNo int; 
                        DECLARE @xPriority int; 
                        DECLARE @xNewMsgTransmitID bigint; 
                        DECLARE @xAttemptMaxNo int;
                        DECLARE @xPageCount int; 
                        DECLARE @xCrDate datetime;
                        DECLARE @xPre_StartPageNo int; 
                        DECLARE @xNewPriority int;
                        DECLARE @xBaseAddrTypeID nvarchar(2); 
                        DECLARE @xSQL1 nvarchar(2000); 
                        DECLARE @xSQL2 nvarchar(2000); 
                        DECLARE @xSQL3 nvarchar(2000); 
                        DECLARE @xSQL4 nvarchar(2000); 
                        DECLARE @xSQL5 nvarchar(2000); 
                        DECLARE @xSQL6 nvarchar(2000);
                        DECLARE @xScheduleDate datetime;
                        DECLARE @xIsNotifyTransaction bit; 
                        DECLARE @xFaxResolution nvarchar(25);  
                        DECLARE @xFaxProtocol nvarchar(20);
                        DECLARE @xMaskErrorID int;
                        DECLARE @xPre_Status int; 

                        SET @xContNotifyProc = 0;
                        SET @xContTransmitCr = 1;
                        SET @xXmitServerType = 2;
                        SET @xFaxProtocol = dbo.fxfn_FaxProtocol_get(@xTransmitSpeed);
                        SET @xPre_Status = -1;
                        SET @xPost_StartPageNo = 0;
    
                        SELECT @xMsgTransactID = a.xMsgTransactID 
                                ,@xBaseAddrTypeID = a.xBaseAddrTypeID
                                ,@xUserID = dbo.fxfn_UserID_frm_TransactID_get(a.xMsgTransactID) 
                                ,@xIsNotifyTransaction = t.xIsNotifyTransaction 
                        FROM dbo.fxtb_Messages_Transmits_All a WITH (NOLOCK) 
                                LEFT JOIN dbo.fxtb_Messages_Transacts t WITH (NOLOCK) ON (t.xMsgTransactID = a.xMsgTransactID)
                        WHERE a.xMsgTransmitID = @xMsgTransmitID;
	
                        SET @xSQL1 = N'SELECT @xCurrentAttemptNo = c.xAttemptNo ' + 
	                                        N',@xAttemptMaxNo = c.xAttemptMaxNo ' + 
	                                        N',@xPriority = c.xPriority ' +
	                                        N',@xPageCount = c.xPageCountInit ' + 
	                                        N',@xPre_PortNo = c.xPortNo ' + 
	                                        N',@xPre_BoardID = c.xBoardID ' + 
	                                        N',@xPre_ServerIP = c.xServerIP ' + 
	                                        N',@xPre_AgentID = c.xAgentID ' + 
	                                        N',@xPre_StartPageNo = c.xStartPageNo ' + 
	                                        N',@xFaxResolution = c.xFaxResolution ' +
	                                        N',@xPre_Status = c.xTransmitStatus ' +
                                        N'FROM dbo.fxtb_Messages_Transmits_' + @xBaseAddrTypeID + ' c WITH (NOLOCK) ' + 
                                        N'WHERE c.xMsgTransmitID = @xMsgTransmitID';

                        EXECUTE sp_executesql @xSQL1 
			                                    ,N'@xMsgTransmitID bigint 
				                                    ,@xCurrentAttemptNo int OUTPUT 
				                                    ,@xAttemptMaxNo int OUTPUT 
				                                    ,@xPriority int OUTPUT 
				                                    ,@xPageCount int OUTPUT 
				                                    ,@xPre_PortNo int OUTPUT 
				                                    ,@xPre_BoardID nvarchar(125) OUTPUT 
				                                    ,@xPre_ServerIP nvarchar(50) OUTPUT 
				                                    ,@xPre_AgentID int OUTPUT
				                                    ,@xPre_StartPageNo int OUTPUT 
				                                    ,@xFaxResolution nvarchar(25) OUTPUT 
				                                    ,@xPre_Status int OUTPUT'
			                                    ,@xMsgTransmitID
				                                    ,@xCurrentAttemptNo OUTPUT 
				                                    ,@xAttemptMaxNo OUTPUT 
				                                    ,@xPriority OUTPUT 
				                                    ,@xPageCount OUTPUT 
				                                    ,@xPre_PortNo OUTPUT 
				                                    ,@xPre_BoardID OUTPUT 
				                                    ,@xPre_ServerIP OUTPUT 
				                                    ,@xPre_AgentID OUTPUT 
				                                    ,@xPre_StartPageNo OUTPUT 
				                                    ,@xFaxResolution OUTPUT
				                                    ,@xPre_Status OUTPUT; 

                        IF ( @xPre_AgentID IS NOT NULL AND @xPre_AgentID <> 0 AND @xPre_AgentID <> 1 AND @xPre_AgentID <> -1) 
                            SET @xXmitServerType = 1;
	
                        IF (@xBaseAddrTypeID <> 2) 
		                    SET @xPageCountSent = @xPageCount;

	                    IF (@xPre_Status IN (15,26)) begin 
		                    SET @xTransmitStatus = @xPre_Status; 
		                    SET @xContNotifyProc = 0;
		                    SET @xContTransmitCr = 0;
		                    SET @xResultID = 133;
	                    end

	                    IF (@xErrorID = 0 AND (@xErrorInfo <> 'OK' OR @xErrorInfo <> '')) begin
				                    DECLARE @xAgentResultID int;
				                    SET @xAgentResultID = 0;

				                    SELECT @xAgentResultID = xAgentResultID FROM dbo.fxtb_Agents_Results 
				                    WHERE xResultName = @xErrorInfo;

				                    IF(@xAgentResultID <> 0) begin
					                    SET @xErrorID = @xAgentResultID;
				                    end
			                    end

                        SET @xSQL2 = N'UPDATE dbo.fxtb_Messages_Transmits_' + @xBaseAddrTypeID + N' WITH (ROWLOCK) 
	                                    SET xPageCountSent = @xPageCountSent 
		                                    ,xTransmitStatus = @xTransmitStatus 
		                                    ,xCompleteDate = @xCompleteDate  
		                                    ,xFaxProtocol = dbo.fxfn_FaxProtocol_get(@xTransmitSpeed)
		                                    ,xTransmitSpeed = @xTransmitSpeed 
		                                    ,xCallDuration = @xCallDuration 
		                                    ,xTransmitDuration = @xTransmitDuration 
		                                    ,xCalledNumber = @xCalledNumber 
		                                    ,xRemoteCSID = @xRemoteCSID 
		                                    ,xCompressionMode = @xCompressionMode
		                                    ,xErrorID = @xErrorID 
		                                    ,xErrorInfo = @xErrorInfo
		                                    ,xErrorExtended = @xErrorID 
	                                    WHERE xMsgTransmitID = @xMsgTransmitID'; 
                        EXECUTE sp_executesql @xSQL2 
			                                    ,N'@xMsgTransmitID bigint 
				                                    ,@xPageCountSent int  
				                                    ,@xTransmitStatus int 
								                    ,@xCompleteDate datetime 
				                                    ,@xTransmitSpeed int 
				                                    ,@xCallDuration int 
				                                    ,@xTransmitDuration int 
				                                    ,@xCalledNumber nvarchar(225) 
				                                    ,@xRemoteCSID nvarchar(100) 
				                                    ,@xCompressionMode nvarchar(256) 
				                                    ,@xErrorID int 
				                                    ,@xErrorInfo nvarchar(150)' 
			                                    ,@xMsgTransmitID 
				                                    ,@xPageCountSent  
				                                    ,@xTransmitStatus 
								                    ,@xCompleteDate 
				                                    ,@xTransmitSpeed 
				                                    ,@xCallDuration 
				                                    ,@xTransmitDuration 
				                                    ,@xCalledNumber 
				                                    ,@xRemoteCSID 
				                                    ,@xCompressionMode 
				                                    ,@xErrorID 
				                                    ,@xErrorInfo; 

                        SET @xMaskErrorID = @xErrorID;

	                    IF (@xTransmitStatus NOT IN (15,26)) begin 
		                    IF ( @xTransmitStatus <> 0 ) begin 	

			                    IF (@xErrorID = 0) begin 
				                    SET @xMaskErrorID = 4001;
			                    end

			                    IF( @xCurrentAttemptNo >= @xAttemptMaxNo ) begin 
				                    EXECUTE dbo.fxsp_Msg_Status_Transact_upd @xMsgTransactID,1,@xCompleteDate;

				                    DELETE FROM dbo.fxtb_Messages_Template_Compts WHERE xMsgTransactID = @xMsgTransactID;

				                    SET @xResultID = 132; 
				                    SET @xContTransmitCr = 0;
				                    SET @xPost_StartPageNo = @xPageCountSent;
				                    IF (@xIsNotifyTransaction = 0) 
					                    SET @xContNotifyProc = 1; 
			                    end 
			                    ELSE begin 
				                    EXECUTE dbo.fxsp_Msg_Status_Transact_upd @xMsgTransactID,4,N'';	
				                    SET @xResultID = 130;
				
				                    IF (@xBaseAddrTypeID = '2' AND dbo.fxfn_XmitIsCont_byResultName(@xErrorID,@xErrorInfo) = 0) begin 
					                    SET @xResultID = 134;
					                    SET @xContTransmitCr = 0;	
					                    SET @xMaskErrorID = 4000;		
					                    IF (@xIsNotifyTransaction = 0) 
						                    SET @xContNotifyProc = 1;
					
					                    EXECUTE dbo.fxsp_Msg_Status_Transact_upd @xMsgTransactID,21,@xCompleteDate;
				                    end 

				                    SET @xCrDate = GETUTCDATE();
				                    SET @xNewPriority = @xPriority;
				                    SET @xPost_StartPageNo = @xPre_StartPageNo + @xPageCountSent;							
			                    end 

			                    SET @xSQL3 =  N'UPDATE dbo.fxtb_Messages_Transmits_'+ @xBaseAddrTypeID + N' WITH (ROWLOCK) SET xErrorID = @xMaskErrorID WHERE xMsgTransmitID = @xMsgTransmitID';
			                    EXECUTE sp_executesql @xSQL3,N'@xMaskErrorID int,@xMsgTransmitID bigint', @xMaskErrorID,@xMsgTransmitID;

		                    end 
		                    ELSE begin 
			                    EXECUTE dbo.fxsp_Msg_Status_Transact_upd @xMsgTransactID,0,@xCompleteDate; 
			
			                    DELETE FROM dbo.fxtb_Messages_Template_Compts WHERE xMsgTransactID = @xMsgTransactID;
				
			                    SET @xResultID = 133;
			                    SET @xContTransmitCr = 0;
			                    SET @xPost_StartPageNo = @xPageCountSent;

			                    IF (@xIsNotifyTransaction = 0) 
				                    SET @xContNotifyProc = 1;
		                    end 
	                    end

                        SET @xSQL6 = N'DELETE FROM dbo.fxtb_Queue_' + @xBaseAddrTypeID + N' WHERE xMsgTransmitID = @xMsgTransmitID'; 
                        EXECUTE sp_executesql @xSQL6 ,N'@xMsgTransmitID bigint' ,@xMsgTransmitID;

                        RETURN;
                    END";
        }

        public static string User_cr()
        {
            // Returns 308 for an empty or NULL user name, 302 for a user name already taken, 306
            // for an email already taken, 301 if inserting the user fails, and 300 on success.
            // Checks run in that order, so an empty name is reported before a taken name. The
            // procedure does not set @xNewUserID before the early returns.
            return @"CREATE PROCEDURE [dbo].[fxsp_User_cr] 
                    (
	                    @xNewDomainID bigint
	                    ,@xNewUserName nvarchar(100)
	                    ,@xNewUserPwd nvarchar(50)
	                    ,@xNewRoleID tinyint
	                    ,@xIsExternalAuth tinyint
	                    ,@xIsUserActive tinyint
	                    ,@xSyncObjectID nvarchar(255) 
	                    ,@xEmailExistChk nvarchar(255) 
	                    ,@xSyncUserName nvarchar(255) 
	                    ,@xDesc nvarchar(255) 
	                    ,@xNewUserID bigint OUTPUT
	                    ,@xNewAddrBookID int OUTPUT
	                    ,@xResultID int OUTPUT
                        ,@xUID nvarchar(36)
                    )
                    WITH ENCRYPTION AS
                    BEGIN
	                    SET NOCOUNT ON;
	                    DECLARE @SQLString NVARCHAR(1000);
	                    DECLARE @xPostParamList NVARCHAR(1000);
	                    DECLARE @xUserNameExist bit;
	                    DECLARE @xOptionalOutput int; 
	                    DECLARE @xOptionalOutput2 int;
	                    DECLARE @xUserCrDate datetime; 
	                    DECLARE @xDocFolderID int; 
	                    DECLARE @xNewContactID bigint;
	                    DECLARE @xEmailExist bigint;

	                    SELECT @xUserNameExist = dbo.fxfn_UserNameAvail_check (@xNewUserName);
	                    SELECT @xEmailExist = dbo.fxfn_EmailAvail_Check (@xEmailExistChk);

	                    IF (@xUserNameExist = 1 OR @xEmailExist = 1 OR (@xNewUserName IS NULL OR @xNewUserName = '')) begin
		                    IF (ISNULL(@xNewUserName,'') = '') begin 
			                    SET @xResultID = 308;
			                    return;
		                    end 

		                    IF (@xUserNameExist = 1) begin 
			                    SET @xResultID = 302;
			                    return; 
		                    end  
		
		                    IF (@xEmailExist = 1) begin 
			                    SET @xResultID = 306; 
			                    return;
		                    end 
	                    end

	                    ELSE begin 
		                    SELECT @xUserCrDate = GETUTCDATE();
		                    EXECUTE dbo.fxsp_Sys_seq_get 13,1,@xNewUserID OUTPUT;

		                    INSERT INTO fxtb_Users ( 
			                    xUserID
			                    ,xDomainID
			                    ,xUserName
			                    ,xUserPwd 
			                    ,xRoleID 
			                    ,xUserTypeID
			                    ,xIsExternalAuth
			                    ,xIsUserActive
			                    ,xUserCrDate 
			                    ,xSyncObjectID 
			                    ,xDesc 
			                    ,xSyncUserName
                            ,xUID
		                    ) VALUES ( 
			                    @xNewUserID 
			                    ,ISNULL(@xNewDomainID,99)
			                    ,UPPER(@xNewUserName)
			                    ,dbo.fxfn_Encrypt(@xNewUserPwd)
			                    ,@xNewRoleID 
			                    ,1
			                    ,@xIsExternalAuth
			                    ,@xIsUserActive
			                    ,@xUserCrDate
			                    ,ISNULL(@xSyncObjectID,'')  
			                    ,ISNULL(@xDesc,'') 
			                    ,@xSyncUserName 
                            ,@xUID
		                    );

		                    IF (@@ERROR <> 0) begin
			                    set @xResultID = 301;
			                    return
		                    end	

		                    EXECUTE dbo.fxsp_Contact_AddrBook_cr 
			                    @xNewUserID
			                    ,N'Default'
			                    ,N'Default'
			                    ,@xNewAddrBookID OUTPUT
			                    ,@xOptionalOutput OUTPUT;
	
		                    EXECUTE dbo.fxsp_Doc_Folder_cr 
			                    @xNewUserID 
			                    ,N'Default'
			                    ,0
			                    ,1
			                    ,@xDocFolderID OUTPUT
			                    ,@xOptionalOutput2 OUTPUT;

		                    INSERT INTO dbo.fxtb_Users_Cfg 
		                    ( 
			                    xUserID 
			                    ,xConfigID 
			                    ,xIsSet	
			                    ,xValue 
		                    ) SELECT @xNewUserID,a.xConfigID,a.xIsSet,a.xValue 
			                    FROM dbo.fxtb_Domains_Cfg a WITH (NOLOCK) 
			                    WHERE a.xConfigCatgID = 1 
					                    AND a.xDomainID = ISNULL(@xNewDomainID,99);
		
		                    SET @xResultID = 300; 
		                    SET @xNewAddrBookID = ISNULL(@xNewAddrBookID,0);

		                    RETURN;
	                    end
                    END";
        }
    }
}
