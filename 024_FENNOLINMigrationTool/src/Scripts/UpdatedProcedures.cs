/*
 * Holds T-SQL text for stored procedures that create or update rows for agents, action-trail logs,
 * agent channels, black-list publications, entries and subscriptions, contact addresses,
 * delegation profiles and assignments, and domain custom rules. Each static method returns one
 * CREATE PROCEDURE script as a verbatim string and runs nothing itself. The methods share no state
 * and can be called in any order. Most of the procedures report their outcome through an OUTPUT
 * result code. That code starts at one value and is switched on success, on a duplicate or on
 * @@ERROR, and several procedures also hand back a new identity through an OUTPUT id.
 */
namespace FENNOLIN.MigrationTool.Scripts
{
    public partial class UpdatedProcedures
    {
        public static string Agent_cr()
        {
            // Result trace: it starts at 800. If a row with the same xServerIP is found, @xAgentID
            // takes its id, the result becomes 802 and nothing is inserted. Otherwise the row is
            // inserted with xCrDate and xLastUpdateDate both set to one captured UTC time and
            // xIsActive set to 1. @@IDENTITY and @@ERROR are read in one SELECT because each
            // following statement would reset @@ERROR. On error the result becomes 801 and the id
            // becomes -1. With @xEFDR = 1 the lookup is skipped, so another row for the same IP
            // can be inserted.
            return @"CREATE PROCEDURE [dbo].[fxsp_Agent_cr] 
                    ( 
	                    @xServerIP nvarchar(50)
	                    ,@xServerName nvarchar(256) 
	                    ,@xServerLabel nvarchar(256) 
	                    ,@xCountryCode nvarchar(5) 
	                    ,@xAreaCode nvarchar(5) 
	                    ,@xFaxDriverType nvarchar(255) 
	                    ,@xPLK nvarchar(500) 
	                    ,@xEFDR bit 
	                    ,@xServerPort varchar(5)
 	                    ,@xAgentID int OUTPUT 
	                    ,@xResultID int OUTPUT
                    ) 
                    WITH ENCRYPTION AS 
                    BEGIN 
	                    SET NOCOUNT ON; 
	                    DECLARE @xDate datetime; 

	                    SET @xResultID = 800;
	                    SET @xDate = GETUTCDATE();
	                    SET @xEFDR = ISNULL(@xEFDR,0);
	                    SET @xAgentID = NULL;
	
	                    IF (@xEFDR = 0) 
		                    SELECT @xAgentID = xAgentID FROM dbo.fxtb_Agents WITH (NOLOCK) WHERE xServerIP = @xServerIP;

	                    IF (@xAgentID IS NOT NULL) begin 
		                    SET @xResultID = 802;
	                    end
	                    ELSE begin
		                    INSERT INTO dbo.fxtb_Agents 
		                    ( 
			                    xCrDate 
			                    ,xLastUpdateDate 
			                    ,xIsActive 
			                    ,xPLK 
			                    ,xServerIP 
			                    ,xServerName 
			                    ,xServerLabel 
			                    ,xCountryCode
			                    ,xAreaCode 
			                    ,xFaxDriverType
			                    ,xEFDR
			                    ,xServerPort
		                    ) 
		                    VALUES 
		                    ( 
			                    @xDate 
			                    ,@xDate 
			                    ,1
			                    ,@xPLK  
			                    ,@xServerIP
			                    ,@xServerName
			                    ,@xServerLabel
			                    ,@xCountryCode
			                    ,@xAreaCode 
			                    ,@xFaxDriverType
			                    ,@xEFDR
			                    ,@xServerPort
		                    );

		                    DECLARE @xErr int;
		                    SELECT @xAgentID = @@IDENTITY, @xErr = @@ERROR;

		                    IF (@xErr <> 0) begin 
			                    SET @xResultID = 801; 
			                    SET @xAgentID = -1; 
		                    end 
	                    end

	                    RETURN;
                        END";
        }

        /// <summary>
        /// Returns the script for fxsp_ActionTrailLog_cr, which appends one row to
        /// fxtb_ActionTrail_Logs stamped with the current UTC time and reports no result code.
        /// </summary>
        public static string ActionTrailLog_cr()
        {
            // The action's source type is looked up in fxtb_ActionTrail_Refs. It stays -1 when no
            // ref row matches, because the SELECT then assigns nothing, or when the stored type is
            // NULL. In that case no extra comment is fetched. Otherwise dbo.fxfn_ActionSource_get
            // builds the comment from the source id and type. A NULL secondary user falls back to
            // the primary user, a NULL comment is stored as an empty string, and trailing spaces
            // are trimmed from the IP address.
            return @"CREATE PROCEDURE [dbo].[fxsp_ActionTrailLog_cr] 
                    (
	                    @xPriUserID bigint 
	                    ,@xSecUserID bigint 
	                    ,@xActionSourceID bigint 
	                    ,@xActionID int
	                    ,@xActionIPAddr nvarchar(50)
                    )
                    WITH ENCRYPTION AS
                    SET NOCOUNT ON
                    BEGIN 
	                    DECLARE @xActionSourceType int;
	                    DECLARE @xExtraComment nvarchar(255);
	                    SET @xActionSourceType = -1;
	                    SET @xExtraComment = N'';
                	
	                    SELECT @xActionSourceType = ISNULL(xActionSourceType,-1) FROM dbo.fxtb_ActionTrail_Refs WHERE xActionID = @xActionID;

	                    IF (@xActionSourceType <> -1) begin 
		                    SET @xExtraComment = dbo.fxfn_ActionSource_get(@xActionSourceID,@xActionSourceType);
	                    end

	                    INSERT INTO dbo.fxtb_ActionTrail_Logs  
	                    (
		                    xPriUserID
		                    ,xSecUserID 
		                    ,xActionSourceID
		                    ,xActionID
		                    ,xActionDate
		                    ,xActionIPAddr
		                    ,xExtraComment
	                    ) 
	                    VALUES 
	                    (
		                    @xPriUserID 
		                    ,ISNULL(@xSecUserID,@xPriUserID)
		                    ,@xActionSourceID 
		                    ,@xActionID
		                    ,GETUTCDATE()
		                    ,RTRIM(@xActionIPAddr) 
		                    ,ISNULL(@xExtraComment,N'')   
	                    );
                    END";
        }

        /// <summary>
        /// Returns the script for fxsp_AgtCh_LastUsedDate_upd, which stamps the current UTC time
        /// onto one of an agent channel's last-used columns.
        /// </summary>
        public static string AgtCh_LastUsedDate_upd()
        {
            // @xType picks the column: 1 sets xObLastUsedDate, 2 sets xIbLastUsedDate, and any
            // other value updates nothing. Rows are matched on the agent id and on xModuleNo
            // compared with @xBoardID, so every row matching that agent and module gets the same
            // time.
            return @"CREATE PROCEDURE [dbo].[fxsp_AgtCh_LastUsedDate_upd] 
                    (  
	                    @xAgentID int 
	                    ,@xBoardID nvarchar(125) 
	                    ,@xPortNo int 
	                    ,@xType int 
                    ) 
                    WITH ENCRYPTION AS 
                    BEGIN 

	                    SET NOCOUNT ON;

	                    DECLARE @xCurrDate datetime;

	                    SET @xCurrDate = GETUTCDATE();

	                    IF (@xType = 1) begin 
		                    UPDATE dbo.fxtb_Agents_Channels 
		                    SET xObLastUsedDate = @xCurrDate 
		                    WHERE xAgentID = @xAgentID AND xModuleNo = @xBoardID;
	                    end 

	                    IF (@xType = 2) begin 
		                    UPDATE dbo.fxtb_Agents_Channels 
		                    SET xIbLastUsedDate = @xCurrDate 
		                    WHERE xAgentID = @xAgentID AND xModuleNo = @xBoardID;
	                    end

	                    RETURN;
                    END";
        }

        /// <summary>
        /// Returns the script for fxsp_BLE_cr, which adds a dial string to a black-list publication
        /// unless that publication already holds the same string.
        /// </summary>
        public static string BLE_cr()
        {
            // Result trace: it starts at 1061 and stays there when a row with the same xBLpID and
            // xDialString exists, which leaves @xBLeID at -1. Otherwise the result becomes 1060
            // and the row is inserted with the current UTC creation date. The result turns into
            // 1062 if @@ERROR is nonzero, and @xBLeID then takes @@IDENTITY.
            return @"CREATE PROCEDURE [dbo].[fxsp_BLE_cr] 
                    ( 
	                    @xBLpID bigint 
	                    ,@xDialString varchar(25) 
	                    ,@xIsActive bit 
	                    ,@xBLeID bigint OUTPUT 
	                    ,@xResultID int OUTPUT 
                    ) 
                    WITH ENCRYPTION AS 
                    BEGIN 
	                    DECLARE @xAlreadyExist bit;

	                    SET NOCOUNT ON; 	
	                    SET @xResultID = 1061;
	                    SET @xBLeID = -1;
	                    SET @xAlreadyExist = 0;

	                    IF EXISTS (SELECT * FROM dbo.fxtb_BlackList_Entries WITH (NOLOCK) WHERE xBLpID = @xBLpID AND xDialString = @xDialString)
		                    SET @xAlreadyExist = 1;

	                    IF (@xAlreadyExist = 0) begin 
		                    SET @xResultID = 1060;
		                    INSERT INTO dbo.fxtb_BlackList_Entries (xBLpID,xDialString,xIsActive,xCrDate) VALUES (@xBLpID,@xDialString,@xIsActive,GETUTCDATE());

		                    IF (@@ERROR <> 0) 
			                    SET @xResultID = 1062;	

		                    SET @xBLeID = @@IDENTITY; 
	                    end	
                    END";
        }

        /// <summary>
        /// Returns the script for fxsp_BLE_upd, which changes the dial string and active flag of
        /// one black-list entry and stamps xLastChgDate.
        /// </summary>
        public static string BLE_upd()
        {
            // The entry's publication id is read first because uniqueness is checked within that
            // publication, leaving out the entry itself. @xBLpID starts at -1, so an unknown
            // @xBLeID leaves it at -1, fails the > 0 test and keeps result 1064 with no update. A
            // clash with another entry's dial string also keeps 1064: for example, giving entry 7
            // of publication 3 a string already held by entry 9 of publication 3. The update path
            // gives 1063, or 1065 if the UPDATE raises an error.
            return @"CREATE PROCEDURE [dbo].[fxsp_BLE_upd] 
                    ( 
	                    @xBLeID bigint 
	                    ,@xDialString varchar(25) 
	                    ,@xIsActive bit 
	                    ,@xResultID int OUTPUT 
                    ) 
                    WITH ENCRYPTION AS 
                    BEGIN 
	                    DECLARE @xAlreadyExist bit;
	                    DECLARE @xBLpID bigint;

	                    SET NOCOUNT ON; 	
	                    SET @xResultID = 1064;
	                    SET @xAlreadyExist = 0;
	                    SET @xBLpID = -1;

	                    SELECT @xBLpID = xBLpID FROM dbo.fxtb_BlackList_Entries WITH (NOLOCK) WHERE xBLeID = @xBLeID;

	                    IF EXISTS (SELECT * FROM dbo.fxtb_BlackList_Entries WITH (NOLOCK) WHERE xBLpID = @xBLpID AND xDialString = @xDialString AND xBLeID <> @xBLeID)
		                    SET @xAlreadyExist = 1;

	                    IF (@xAlreadyExist = 0 AND @xBLpID > 0) begin 
		                    SET @xResultID = 1063;

		                    UPDATE dbo.fxtb_BlackList_Entries WITH (ROWLOCK) 
		                    SET xDialString = @xDialString 
			                    ,xIsActive = @xIsActive 
			                    ,xLastChgDate = GETUTCDATE() 
		                    WHERE xBLeID = @xBLeID;
 
		                    IF (@@ERROR <> 0) 
			                    SET @xResultID = 1065;	
	                    end	
                    END";
        }

        /// <summary>
        /// Returns the script for fxsp_BLP_cr, which creates a black-list publication whose name
        /// must be unique across fxtb_BlackList_Publications.
        /// </summary>
        public static string BLP_cr()
        {
            // The result starts at 1051 with @xBLpID at -1, and both are kept when the name
            // already exists. A new name switches the result to 1050 and inserts the row with the
            // creator, message type and UTC creation date. The result becomes 1052 if @@error is
            // nonzero, and @@IDENTITY is then copied into @xBLpID.
            return @"CREATE  PROCEDURE [dbo].[fxsp_BLP_cr]
                    (
	                    @xCreatorID bigint 
	                    ,@xName nvarchar(100) 
	                    ,@xDesc nvarchar(100) 
	                    ,@xIsActive bit 
				        ,@xMsgTypeID int
	                    ,@xBLpID bigint OUTPUT 
	                    ,@xResultID int OUTPUT 
                    ) 
                    WITH ENCRYPTION AS 
                    BEGIN 
	                    SET NOCOUNT ON; 
	                    DECLARE @xAlreadyExist bit; 		
	                    SET @xResultID = 1051;
	                    SET @xAlreadyExist = 0;
	                    SET @xBLpID = -1;

	                    IF EXISTS (SELECT * FROM dbo.fxtb_BlackList_Publications WITH (NOLOCK) WHERE xName = @xName) 
		                    SET @xAlreadyExist = 1; 

	                    IF (@xAlreadyExist = 0) begin 
		                    SET @xResultID = 1050; 

		                    INSERT INTO dbo.fxtb_BlackList_Publications (xCreatorID,xName,xDesc,xIsActive,xCrDate,xMsgTypeID) VALUES (@xCreatorID,@xName,@xDesc,@xIsActive,GETUTCDATE(),@xMsgTypeID); 
                	
		                    IF (@@error <> 0) begin 
			                    SET @xResultID = 1052;
		                    end

		                    SET @xBLpID = @@IDENTITY;
	                    end
                    END";
        }

        /// <summary>
        /// Returns the script for fxsp_BLP_upd, which edits the name, description, active flag and
        /// message type of a black-list publication by id.
        /// </summary>
        public static string BLP_upd()
        {
            // Name uniqueness leaves out the row being updated, so saving a publication under its
            // own unchanged name passes. Result 1054 means another publication has the name and
            // nothing is changed; otherwise the result is 1053, or 1055 when the UPDATE sets
            // @@error. An id that matches no row still yields 1053, since an UPDATE touching zero
            // rows raises no error.
            return @"CREATE PROCEDURE [dbo].[fxsp_BLP_upd] 
                ( 
                    @xBLpID bigint 
                    ,@xName nvarchar(100) 
                    ,@xDesc nvarchar(100) 
                    ,@xIsActive bit 
                                    ,@xMsgTypeID int
                    ,@xResultID int OUTPUT 
                ) 
                WITH ENCRYPTION AS 
                BEGIN 
                    SET NOCOUNT ON; 
                    DECLARE @xAlreadyExist bit;         
                    SET @xResultID = 1054;
                    SET @xAlreadyExist = 0;
                    IF EXISTS (SELECT * FROM dbo.fxtb_BlackList_Publications WITH (NOLOCK) WHERE xName = @xName AND xBLpID <> @xBLpID) 
                        SET @xAlreadyExist = 1; 
                    IF (@xAlreadyExist = 0) begin 
                        SET @xResultID = 1053; 
                        UPDATE dbo.fxtb_BlackList_Publications WITH (ROWLOCK) 
                        SET xName = @xName 
                            ,xDesc = @xDesc 
                            ,xIsActive = @xIsActive 
                            ,xLastChgDate = GETUTCDATE() 
                                            ,xMsgTypeID = @xMsgTypeID
                        WHERE xBLpID = @xBLpID;
                        IF (@@error <> 0) begin 
                            SET @xResultID = 1055;
                        end
                    end
                END";
        }

        /// <summary>
        /// Returns the script for fxsp_BLS_cr, which subscribes a subscriber to a black-list
        /// publication once.
        /// </summary>
        public static string BLS_cr()
        {
            // Each outcome has a second code used when @xSubscriberTermID is 'EX': duplicate 1071
            // or 1081, success 1070 or 1080, insert error 1072 or 1082. Trace with 'EX' and no
            // existing row: 1071, then 1081, then 1070 after the existence check, then 1080. If
            // @@ERROR is nonzero the result becomes 1072, and the final check turns it into 1082.
            // Duplicates are matched on subscriber and publication only, and @xBLsID is assigned
            // only on the insert path.
            return @"CREATE PROCEDURE [dbo].[fxsp_BLS_cr] 
                    ( 
	                    @xBLpID bigint 
	                    ,@xSubscriberID bigint 
	                    ,@xSubscriberTypeID varchar(2) 
	                    ,@xSubscriberTermID varchar(2)
	                    ,@xIsActive bit 
	                    ,@xBLsID bigint OUTPUT 
	                    ,@xResultID int OUTPUT 
                    ) 
                    WITH ENCRYPTION AS 
                    BEGIN 
	                    DECLARE @xAlreadySubscribe bit;
	                    SET NOCOUNT ON; 	
	                    SET @xAlreadySubscribe = 0;
	                    SET @xResultID = 1071;	

	                    IF (@xSubscriberTermID = 'EX') 
		                    SET @xResultID = 1081;

	                    IF EXISTS (SELECT * FROM dbo.fxtb_BlackList_Subscriptions WITH (NOLOCK) WHERE xSubscriberID = @xSubscriberID AND xBLpID = @xBLpID)
		                    SET @xAlreadySubscribe = 1;	

	                    IF (@xAlreadySubscribe = 0) begin 
		                    SET @xResultID = 1070;
	
		                    IF (@xSubscriberTermID = 'EX') 
			                    SET @xResultID = 1080;

		                    INSERT INTO dbo.fxtb_BlackList_Subscriptions (xSubscriberID,xSubscriberTypeID,xSubscriberTermID,xBLpID,xIsActive,xCrDate) VALUES (@xSubscriberID,@xSubscriberTypeID,@xSubscriberTermID,@xBLpID,@xIsActive,GETUTCDATE());
		
		                    IF (@@ERROR <> 0) 
			                    SET @xResultID = 1072; 

		                    SET @xBLsID = @@IDENTITY;		

		                    IF (@xResultID = 1072 AND @xSubscriberTermID = 'EX') 
			                    SET @xResultID = 1082;
	                    end
                    END";
        }

        /// <summary>
        /// Returns the script for fxsp_BLS_upd, which sets a subscription's active flag and stamps
        /// xLastChgDate.
        /// </summary>
        public static string BLS_upd()
        {
            // The stored term is read first only to choose the result family: 1073 normally and
            // 1083 when the term is 'EX'. A NULL term or an unknown @xBLsID leaves it empty and
            // gives 1073. An @@ERROR from the UPDATE gives 1074, which the last check converts to
            // 1084 for 'EX' rows.
            return @"CREATE PROCEDURE [dbo].[fxsp_BLS_upd] 
                    ( 
	                    @xBLsID bigint 
	                    ,@xIsActive bit 
	                    ,@xResultID int OUTPUT 
                    ) 
                    WITH ENCRYPTION AS 
                    BEGIN 
	                    DECLARE @xSubscriberTermID varchar(2);
	                    SET NOCOUNT ON; 	
	                    SET @xResultID = 1073;	
	                    SET @xSubscriberTermID = '';	

	                    SELECT @xSubscriberTermID = ISNULL(xSubscriberTermID,'') FROM dbo.fxtb_BlackList_Subscriptions WITH (NOLOCK) WHERE xBLsID = @xBLsID;

	                    IF (@xSubscriberTermID = 'EX') 
		                    SET @xResultID = 1083;

	                    UPDATE dbo.fxtb_BlackList_Subscriptions WITH (ROWLOCK) 
	                    SET xIsActive = @xIsActive 
		                    ,xLastChgDate = GETUTCDATE() 
	                    WHERE xBLsID = @xBLsID;

	                    IF (@@ERROR <> 0) 
		                    SET @xResultID = 1074; 

	                    IF (@xResultID = 1074 AND @xSubscriberTermID = 'EX') 
		                    SET @xResultID = 1084;
                    END";
        }

        /// <summary>
        /// Returns the script for fxsp_Contact_Address_cr, which adds an address to a contact and
        /// checks availability only for primary addresses of type 1.
        /// </summary>
        public static string Contact_Address_cr()
        {
            // @xExistedAddressID stays -1 unless the address is primary with type 1, in which case
            // dbo.fxfn_EmailAvail_Check(@xDisplayAddress) supplies it. Any value other than -1
            // skips the insert and gives result 281, and the procedure does not set @xAddressID.
            // On insert the result stays 280, NULL primary and notify flags are stored as 0, and
            // @xAddressID takes @@IDENTITY.
            return @"CREATE PROCEDURE [dbo].[fxsp_Contact_Address_cr] 
                    (
	                    @xContactID bigint
	                    ,@xAddressTypeID tinyint
	                    ,@xIsPrimary bit 
	                    ,@xUseInInboundNotify bit
	                    ,@xUseInOutboundNotify bit 
	                    ,@xDisplayAddress nvarchar(255) 
	                    ,@xCanonicalAddress nvarchar(255) 
	                    ,@xIsSync bit 
	                    ,@xAddressID bigint OUTPUT 
	                    ,@xResultID int OUTPUT
                    )
                    WITH ENCRYPTION AS
                    BEGIN
	                    SET NOCOUNT ON;
	                    DECLARE @xExistedAddressID bigint;
	                    SET @xExistedAddressID = -1;
	                    SET @xResultID = 280;
	
	                    IF (@xIsPrimary = 1 AND @xAddressTypeID = 1) 
		                    SELECT @xExistedAddressID = dbo.fxfn_EmailAvail_Check (@xDisplayAddress); 
	
	                    IF (@xExistedAddressID = -1) begin 
		                    INSERT INTO dbo.fxtb_Contact_Addresses 
		                    (
			                    xContactID
			                    ,xCrDate
			                    ,xAddressTypeID
			                    ,xIsPrimary
			                    ,xUseInInboundNotify
			                    ,xUseInOutboundNotify 
			                    ,xDisplayAddress 
			                    ,xCanonicalAddress 
			                    ,xIsSync 
		                    ) 
		                    VALUES
		                    (
			                    @xContactID
			                    ,GETUTCDATE()
			                    ,@xAddressTypeID
			                    ,ISNULL(@xIsPrimary,0) 
			                    ,ISNULL(@xUseInInboundNotify,0)
			                    ,ISNULL(@xUseInOutboundNotify,0) 
			                    ,@xDisplayAddress
			                    ,@xCanonicalAddress 
			                    ,@xIsSync 
		                    );

		                    SET @xAddressID = @@IDENTITY;
	                    end
	                    ELSE 
		                    SET @xResultID = 281;

	                    RETURN;	
                    END";
        }

        /// <summary>
        /// Returns the script for fxsp_Delg_Assign_cr, which links a delegator to a delegatee under
        /// a profile, once per pair.
        /// </summary>
        public static string Delg_Assign_cr()
        {
            // The pair check does not look at @xProfileID. An existing delegator and delegatee
            // pair under any profile therefore keeps result 166 and inserts nothing, while a new
            // pair is inserted and gives 165. The result is written to the OUTPUT parameter and is
            // also the RETURN value, so callers can read either one.
            return @"CREATE PROCEDURE [dbo].[fxsp_Delg_Assign_cr] 
                    ( 
	                    @xProfileID int 
	                    ,@xDelegator bigint 
	                    ,@xDelegatee bigint 
	                    ,@xResultID int OUTPUT 
                    ) 
                    WITH ENCRYPTION AS 
                    BEGIN 
	                    SET NOCOUNT ON;  
	                    SET @xResultID = 166;
	
	                    IF NOT EXISTS (SELECT 1 FROM dbo.fxtb_Delg_Assign WITH (NOLOCK) WHERE xDelegator = @xDelegator AND xDelegatee = @xDelegatee) begin 
		                    INSERT INTO dbo.fxtb_Delg_Assign (xProfileID,xCrDate,xDelegator,xDelegatee) VALUES (@xProfileID,GETUTCDATE(),@xDelegator,@xDelegatee); 
		
		                    SET @xResultID = 165;
	                    end		

	                    RETURN @xResultID;
                    END";
        }

        /// <summary>
        /// Returns the script for fxsp_Delg_Profile_Cfg_cr, which creates a delegation profile with
        /// its permission flags under a name unique per user.
        /// </summary>
        public static string Delg_Profile_Cfg_cr()
        {
            // Uniqueness covers the user id and name together, so two users may each own a profile
            // with the same name. A clash keeps result 161 and leaves @xProfileID unset. Otherwise
            // all flags and @xPersonalFolder are stored with the UTC creation date, @xProfileID
            // takes @@IDENTITY and the result becomes 160, which is returned both as OUTPUT and as
            // the RETURN value.
            return @"CREATE PROCEDURE [dbo].[fxsp_Delg_Profile_Cfg_cr] 
                    ( 
	                    @xUserID bigint 
	                    ,@xName nvarchar(100) 
	                    ,@xDesc nvarchar(250) 
	                    ,@xMoveToTrash bit 
	                    ,@xForwardToUser bit 
	                    ,@xForwardToFax bit 
	                    ,@xPrint bit 
	                    ,@xSend int 
	                    ,@xResendMsg bit 
	                    ,@xRetryFailed bit 
	                    ,@xAssign bit 
	                    ,@xDelete bit
	                    ,@xApproval bit 
	                    ,@xTracking bit 
					    ,@xPersonalFolder int 
	                    ,@xProfileID int OUTPUT 
	                    ,@xResultID int OUTPUT 
                    ) 
                    WITH ENCRYPTION AS 
                    BEGIN
	                    SET NOCOUNT ON;  
	                    SET @xResultID = 161;
                	
	                    IF NOT EXISTS (SELECT 1 FROM dbo.fxtb_Delg_Profile_Cfg WITH (NOLOCK) WHERE xUserID = @xUserID AND xName = @xName) begin
		                    INSERT INTO dbo.fxtb_Delg_Profile_Cfg (xUserID
			                    ,xCrDate
			                    ,xName
			                    ,xDesc
			                    ,xMoveToTrash 
			                    ,xForwardToUser 
			                    ,xForwardToFax
			                    ,xPrint
			                    ,xSend
			                    ,xResendMsg
			                    ,xRetryFailed
			                    ,xAssign
			                    ,xDelete
			                    ,xApproval
			                    ,xTracking
							    ,xPersonalFolder) 
		                    VALUES (@xUserID
			                    ,GETUTCDATE()
			                    ,@xName
			                    ,@xDesc
			                    ,@xMoveToTrash 
			                    ,@xForwardToUser
			                    ,@xForwardToFax
			                    ,@xPrint
			                    ,@xSend
			                    ,@xResendMsg
			                    ,@xRetryFailed
			                    ,@xAssign
			                    ,@xDelete
			                    ,@xApproval
			                    ,@xTracking
							    ,@xPersonalFolder);
                		
		                    SET @xProfileID = @@IDENTITY;
		                    SET @xResultID = 160;
	                    end
                	
	                    RETURN @xResultID;
                    END";
        }

        /// <summary>
        /// Returns the script for fxsp_Delg_Profile_Cfg_upd, which rewrites every setting of an
        /// existing delegation profile and stamps xLastUpdateDate.
        /// </summary>
        public static string Delg_Profile_Cfg_upd()
        {
            // The name check is scoped to @xUserID and leaves out the profile being updated, but
            // the UPDATE matches on @xProfileID alone and does not change xUserID. A name held by
            // another profile of the same user keeps result 163. Otherwise the result is 162, even
            // when no row has that id, and it is returned as both OUTPUT and RETURN value.
            return @"CREATE PROCEDURE [dbo].[fxsp_Delg_Profile_Cfg_upd] 
                    ( 
	                    @xProfileID int 
	                    ,@xUserID bigint 
	                    ,@xName nvarchar(100) 
	                    ,@xDesc nvarchar(250) 
	                    ,@xMoveToTrash bit 
	                    ,@xForwardToUser bit 
	                    ,@xForwardToFax bit 
	                    ,@xPrint bit 
	                    ,@xSend int 
	                    ,@xResendMsg bit 
	                    ,@xRetryFailed bit 
	                    ,@xAssign bit 
	                    ,@xDelete bit
	                    ,@xApproval bit
	                    ,@xTracking bit
                        ,@xPersonalFolder int	
	                    ,@xResultID int OUTPUT 
                    ) 
                    WITH ENCRYPTION AS 
                    BEGIN 
	                    SET NOCOUNT ON;  
	                    SET @xResultID = 163;
	
	
	                    IF NOT EXISTS (SELECT 1 FROM dbo.fxtb_Delg_Profile_Cfg WITH (NOLOCK) WHERE xUserID = @xUserID AND xName = @xName AND xProfileID <> @xProfileID) begin
		                    UPDATE dbo.fxtb_Delg_Profile_Cfg WITH (ROWLOCK) 
		                    SET xLastUpdateDate = GETUTCDATE()
			                    ,xName = @xName
			                    ,xDesc = @xDesc
			                    ,xMoveToTrash = @xMoveToTrash
			                    ,xForwardToUser = @xForwardToUser
			                    ,xForwardToFax = @xForwardToFax
			                    ,xPrint = @xPrint
			                    ,xSend = @xSend
			                    ,xResendMsg = @xResendMsg
			                    ,xRetryFailed = @xRetryFailed 
			                    ,xAssign = @xAssign
			                    ,xDelete = @xDelete 
			                    ,xApproval = @xApproval 
			                    ,xTracking = @xTracking 
                                ,xPersonalFolder = @xPersonalFolder
		                    WHERE xProfileID = @xProfileID; 

		                    SET @xResultID = 162;
	                    end
	
	                    RETURN @xResultID;
                    END";
        }

        /// <summary>
        /// Returns the script for fxsp_Domain_CustR_cr, which appends a custom dialing rule at the
        /// end of a domain's sequence.
        /// </summary>
        public static string Domain_CustR_cr()
        {
            // The new rule's xSeq is one past the domain's current highest value: with rules at 1,
            // 2 and 5 the next one is 6. For a domain with no rules MAX returns NULL, so ISNULL
            // makes it 0 + 1 = 1. @xReplaceWith and @xAppendWith default to empty strings when
            // omitted. The result is 860, or 861 when the insert sets @@ERROR, and @xCustomID then
            // takes @@IDENTITY.
            return @"CREATE PROCEDURE [dbo].[fxsp_Domain_CustR_cr] 
                    ( 
	                    @xDomainID bigint
	                    ,@xDialString nvarchar(50) 
	                    ,@xReplaceWith nvarchar(50) = '' 
	                    ,@xAppendWith nvarchar(50) = ''
	                    ,@xIsActive bit 
	                    ,@xCustomID int OUTPUT 
	                    ,@xResultID int OUTPUT 
                    ) 
                    WITH ENCRYPTION AS 
                    BEGIN 
	                    SET NOCOUNT ON; 
	                    DECLARE @xCurrSeq int;

	                    SET @xResultID = 860; 

	                    SELECT @xCurrSeq = MAX(xSeq) 
	                    FROM dbo.fxtb_Domains_Cust_Rules WITH (NOLOCK) 
	                    WHERE xDomainID = @xDomainID;

	                    INSERT INTO [dbo].[fxtb_Domains_Cust_Rules] 
	                    ( 
		                    xDomainID 
		                    ,xSeq 
		                    ,xDialString 
		                    ,xReplaceWith 
		                    ,xAppendWith 
		                    ,xIsActive 
		                    ,xCrDate
	                    ) 
	                    VALUES 
	                    ( 
		                    @xDomainID 
		                    ,ISNULL(@xCurrSeq,0) + 1 
		                    ,@xDialString 
		                    ,@xReplaceWith 
		                    ,@xAppendWith 
		                    ,@xIsActive 
		                    ,GETUTCDATE()
	                    ); 
	
	                    IF (@@ERROR <> 0) 
		                    SET @xResultID = 861;
	
	                    SET @xCustomID = @@IDENTITY;

	                    RETURN; 
                    END";
        }

        /// <summary>
        /// Returns the script for fxsp_Domain_CustR_upd, which sets one custom rule's active flag
        /// and stamps xLastChgDate.
        /// </summary>
        public static string Domain_CustR_upd()
        {
            // There is no result code and no existence check, so an unknown @xCustomID updates
            // zero rows without notice. xSeq is left unchanged, so turning a rule off keeps its
            // place in the domain's sequence.
            return @"CREATE PROCEDURE [dbo].[fxsp_Domain_CustR_upd] 
                    ( 
	                    @xCustomID int 
	                    ,@xIsActive bit 
                    ) 
                    WITH ENCRYPTION AS 
                    BEGIN 
	                    SET NOCOUNT ON; 

	                    UPDATE dbo.fxtb_Domains_Cust_Rules WITH (ROWLOCK) 
	                    SET xIsActive = @xIsActive 
		                    ,xLastChgDate = GETUTCDATE() 
	                    WHERE xCustomID = @xCustomID; 

	                    RETURN;
                    END";
        }


    }
}
