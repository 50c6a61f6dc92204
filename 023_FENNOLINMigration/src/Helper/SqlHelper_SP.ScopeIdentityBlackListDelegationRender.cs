/*
 * Builds the text of ALTER PROCEDURE statements, one per static method, each redefining a stored
 * procedure. None of the methods opens a connection or runs the text. Every string is a C#
 * verbatim literal, so the SQL's single quotes and backslash need no escaping and line breaks are
 * kept as written. Most of the generated procedures share one shape: set a result code in an
 * OUTPUT parameter, probe for a duplicate with a NOLOCK read, insert only when none is found, then
 * copy SCOPE_IDENTITY() into an ID OUTPUT parameter. SCOPE_IDENTITY() returns the last identity
 * value from the same scope, so identities created by triggers do not leak into the output.
 */
using System.Data.SqlClient;

namespace FENNOLIN.Migration.Helper
{
    public partial class SqlHelper_SP
    {
        /// <summary>
        /// Returns the ALTER text for fxsp_Msg_Track_Dict_Value_cr, which inserts an entry into
        /// fxtb_Msg_Track_Dict_Values unless the name is already taken in that dictionary.
        /// </summary>
        public static string Msg_Track_Dict_Value_cr_Alter01_SCOPEIDENTITY() 
        {
            // The outputs start at 922 and -1, and a row with the same xDictID and xEntryName
            // turns the result into 923. Because the insert is guarded by @xResultID = 922, a
            // duplicate leaves @xDictValueID at -1. Example: adding name A to dictionary 5 twice
            // yields 922 and a new key the first time, then 923 and -1 the second time.
            return @"ALTER PROCEDURE [dbo].[fxsp_Msg_Track_Dict_Value_cr] 
            (	
	            @xDictID int 
	            ,@xEntryName nvarchar(50) 
	            ,@xEntryTypeID int 
	            ,@xEntryValue nvarchar(100) 
	            ,@xEntryAutoNumber int 
	            ,@xIncrementBy int 
	            ,@xResultID int OUTPUT 
	            ,@xDictValueID int OUTPUT
            ) 
            WITH ENCRYPTION AS 
            BEGIN 
	            SET NOCOUNT ON; 
	            SET @xResultID = 922;
	            SET @xDictValueID = -1;

	            IF EXISTS (SELECT * FROM dbo.fxtb_Msg_Track_Dict_Values WITH (NOLOCK) WHERE xDictID = @xDictID AND xEntryName = @xEntryName) 
		            SET @xResultID = 923;

	            IF (@xResultID = 922) begin 
		            INSERT INTO dbo.fxtb_Msg_Track_Dict_Values 
		            ( 
			            xDictID 
			            ,xEntryName 
			            ,xEntryTypeID 
			            ,xEntryValue 
			            ,xEntryAutoNumber 
			            ,xIncrementBy 
		            ) 
		            VALUES 
		            ( 
			            @xDictID 
			            ,@xEntryName 
			            ,@xEntryTypeID 
			            ,@xEntryValue 
			            ,@xEntryAutoNumber 
			            ,@xIncrementBy
		            ); 

		            SET @xDictValueID = SCOPE_IDENTITY();
	            end	
            END";
        }

        /// <summary>
        /// Returns the ALTER text for fxsp_PFolder_cr, which creates a personal folder for one user
        /// under a parent folder.
        /// </summary>
        public static string PFolder_Cr_Alter01_SCOPEIDENTITY()
        {
            // The procedure refuses the folder with 31 and returns early when the user already has
            // that name under the same parent, or when the name is one of the seven listed names
            // such as INBOX or TRASH. @xFolderNameExist starts at 0 because SELECT @var = 1 leaves
            // the variable untouched when no row matches. @@ERROR is read right after the INSERT,
            // since the next statement resets it; the result is 32 on error and 30 otherwise.
            // @xNewFolderID is taken from SCOPE_IDENTITY() in both of those cases.
            return @"ALTER PROCEDURE [dbo].[fxsp_PFolder_cr]
	                @xUserID bigint
	                ,@xNewFolderName nvarchar(100)
	                ,@xNewParentFolderID int 
	                ,@xNewFolderID int OUTPUT
	                ,@xResultID int OUTPUT
                WITH ENCRYPTION AS
                BEGIN	
	                SET NOCOUNT ON;

	                DECLARE @SQLString nvarchar(1000);
	                DECLARE @xPOSTParamList nvarchar(1000);
	                DECLARE @xFolderNameExist tinyint;
	                DECLARE @xPFolderMaxLevel tinyint;
	                SET @xFolderNameExist = 0;

	                SELECT @xFolderNameExist = 1  
	                FROM fxtb_PersonalFolder a WITH (NOLOCK) 
	                WHERE a.xUserID = @xUserID 
		                and a.xParentFolderID = @xNewParentFolderID 
		                and a.xFolderName = @xNewFolderName

	                IF(@xFolderNameExist <> 0 OR @xNewFolderName = N'INBOX' OR @xNewFolderName = N'OUTBOX' OR @xNewFolderName = N'SENT' OR @xNewFolderName = N'FAILED' OR @xNewFolderName = N'CANCELLED' OR @xNewFolderName = N'HOLD' OR @xNewFolderName = N'TRASH') begin
		                SET @xResultID = 31;
		                return;
	                end

	                ELSE begin 
		                INSERT INTO dbo.fxtb_PersonalFolder	
		                ( 
			                xUserID 
			                ,xFolderName 
			                ,xFolderCrDate 
			                ,xParentFolderID 
			                ,xIsEditable 
		                ) 
		                VALUES 
		                ( 
			                @xUserID 
			                ,@xNewFolderName 
			                ,GETUTCDATE() 
			                ,@xNewParentFolderID 
			                ,1 
		                ); 
		                IF (@@ERROR <> 0) 
			                SET @xResultID = 32;
		                ELSE
			                SET @xResultID = 30;

		                SET @xNewFolderID = SCOPE_IDENTITY();
	                end

	                RETURN;
                END";
        }

        /// <summary>
        /// Returns the ALTER text for fxsp_Agent_ChannelGrp_cr, which adds a named channel group
        /// for an agent.
        /// </summary>
        public static string Agent_ChannelGrp_Cr_Alter01_SCOPEIDENTITY() 
        {
            // @xResultID starts at 803 and stays there when the insert succeeds. It becomes 804
            // when the agent already has a group of that name, and 805 when @@ERROR is nonzero
            // right after the insert. Names are unique per xAgentID only, so two agents may each
            // hold a group with the same name. @xChannelGrpID is assigned only in the insert
            // branch, so on 804 it keeps the value the caller passed in.
            return @"ALTER PROCEDURE [dbo].[fxsp_Agent_ChannelGrp_cr]
            (
	            @xAgentID int
	            ,@xChannelGrpName nvarchar(100)
	            ,@xChannelGrpDesc nvarchar(100)
	            ,@xResultID int OUTPUT
	            ,@xChannelGrpID int OUTPUT
            ) 
            WITH ENCRYPTION AS 
            BEGIN 
	            SET NOCOUNT ON;
	            SET @xResultID = 803;

	            IF EXISTS (SELECT 1 FROM dbo.fxtb_Agents_Channels_Groups WITH (NOLOCK) 
				            WHERE xAgentID = @xAgentID AND xChannelGrpName = @xChannelGrpName) begin 
		            SET @xResultID = 804;
	            end 
	            ELSE begin
		            INSERT INTO dbo.fxtb_Agents_Channels_Groups 
		            (
			            xAgentID 
			            ,xChannelGrpName 
			            ,xChannelGrpDesc 
		            ) 
		            VALUES 
		            (
			            @xAgentID 
			            ,@xChannelGrpName 
			            ,@xChannelGrpDesc
		            );
	
		            IF (@@ERROR <> 0) 
			            SET @xResultID = 805;
	
		            SET @xChannelGrpID = SCOPE_IDENTITY();
	            end

	            RETURN;
            END";
        }

        /// <summary>
        /// Returns the ALTER text for fxsp_Contact_AddrBook_Dm_cr, which creates an address book
        /// row with xIsDomainAddrBook fixed at 1.
        /// </summary>
        public static string Contact_AddrBook_Dm_Cr_Alter01_SCOPEIDENTITY() 
        {
            // The duplicate probe matches xAddrBookName within the same xDomainID and ignores
            // @xUserID; a match yields 201 and no insert. On insert, a NULL description becomes an
            // empty string and the connection string passes through dbo.fxfn_Encrypt before it is
            // stored. Result 200 is set together with the new key. The literal begins on the
            // following line, so ALTER starts at column zero.
            return 
@"ALTER PROCEDURE [dbo].[fxsp_Contact_AddrBook_Dm_cr] 
            (  
	            @xDomainID bigint
	            ,@xUserID bigint 
	            ,@xAddrBookName nvarchar(100) 
	            ,@xAddrBookDesc nvarchar(100) 
	            ,@xVisibilityID int 
	            ,@xIsAddrBookExt bit
	            ,@xAddrBookConnTypeID int 
	            ,@xAddrBookConnStr nvarchar(1000) 
	            ,@xQueryExpr nvarchar(3000) 
	            ,@xNewAddrBookID int OUTPUT 
	            ,@xResultID int OUTPUT 
            ) 
            WITH ENCRYPTION AS 
            BEGIN 
	            SET NOCOUNT ON;

	            DECLARE @xIsAddrBookNameExist bit;
	
	            SET @xIsAddrBookNameExist = 0;

	            IF EXISTS (SELECT * FROM fxtb_Contact_AddrBooks a WITH (NOLOCK) 
		            WHERE a.xAddrBookName = @xAddrBookName and a.xDomainID = @xDomainID)
		            SET @xIsAddrBookNameExist = 1;	
	
	            IF (@xIsAddrBookNameExist = 1) begin
		            SET @xResultID = 201;
	            end 

	            ELSE begin
		            INSERT INTO dbo.fxtb_Contact_AddrBooks ( 
			            xDomainID
			            ,xUserID 
			            ,xCrDate 
			            ,xAddrBookName
			            ,xAddrBookDesc 
			            ,xVisibilityID 
			            ,xIsAddrBookExt 
			            ,xIsDomainAddrBook
			            ,xAddrBookConnTypeID 
			            ,xAddrBookConnString 
			            ,xQueryExpr
		            ) VALUES (
			            @xDomainID 
			            ,@xUserID 
			            ,GETUTCDATE() 
			            ,@xAddrBookName
			            ,ISNULL(@xAddrBookDesc,'') 
			            ,@xVisibilityID 
			            ,@xIsAddrBookExt 
			            ,1
			            ,@xAddrBookConnTypeID 
			            ,dbo.fxfn_Encrypt(@xAddrBookConnStr)  
			            ,@xQueryExpr
		            )

		            SET @xNewAddrBookID = SCOPE_IDENTITY();
		            SET @xResultID = 200;
	            end

	            RETURN;
            END";
        }

        /// <summary>
        /// Returns the ALTER text for fxsp_BLP_cr, which creates a row in
        /// fxtb_BlackList_Publications.
        /// </summary>
        public static string BLP_Cr_Alter02_SCOPEIDENTITY() 
        {
            // The name check covers the whole table, not one creator's rows, so any existing
            // @xName blocks the insert and leaves 1051 with @xBLpID at -1. Otherwise the result
            // becomes 1050 before the insert, or 1052 if @@ERROR is nonzero. @xMsgTypeID is stored
            // but plays no part in the check. Example: two creators asking for the name X get 1050
            // and a new ID, then 1051 and -1.
            return @"ALTER PROCEDURE [dbo].[fxsp_BLP_cr]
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

		            SET @xBLpID = SCOPE_IDENTITY();
	            end
            END";
        }

        /// <summary>
        /// Returns the ALTER text for fxsp_BLE_cr, which adds a dial string entry under a
        /// publication.
        /// </summary>
        public static string BLE_Cr_Alter01_SCOPEIDENTITY()
        {
            // Uniqueness is per pair of xBLpID and xDialString, so the same number may appear
            // under different publications. The outputs begin at 1061 and -1, and only the insert
            // branch changes them: to 1060, or to 1062 when @@ERROR is nonzero, with the key from
            // SCOPE_IDENTITY().
            return @"ALTER PROCEDURE [dbo].[fxsp_BLE_cr] 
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

		            SET @xBLeID = SCOPE_IDENTITY(); 
	            end	
            END";
        }

        /// <summary>
        /// Returns the ALTER text for fxsp_BLS_cr, which records a subscription of a subscriber to
        /// a publication.
        /// </summary>
        public static string BLS_Cr_Alter01_SCOPEIDENTITY()
        {
            // Result codes come in two parallel sets chosen by @xSubscriberTermID: 1070/1071/1072,
            // or 1080/1081/1082 when it equals 'EX'. Tracing an 'EX' subscriber: 1071 becomes 1081
            // before the existence probe, so an existing subscription returns 1081. A new one
            // resets to 1070 and then switches to 1080. A nonzero @@ERROR gives 1072, which the
            // last test turns into 1082. @xBLsID is assigned only when no row exists for the pair.
            return @"ALTER PROCEDURE [dbo].[fxsp_BLS_cr] 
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

		            SET @xBLsID = SCOPE_IDENTITY();		

		            IF (@xResultID = 1072 AND @xSubscriberTermID = 'EX') 
			            SET @xResultID = 1082;
	            end
            END";
        }

        /// <summary>
        /// Returns the ALTER text for fxsp_Domain_CustR_cr, which appends a row to a domain's
        /// ordered list in fxtb_Domains_Cust_Rules.
        /// </summary>
        public static string Domain_CustR_Cr_Alter01_SCOPEIDENTITY()
        {
            // There is no duplicate check: each call inserts with xSeq one past the domain's
            // MAX(xSeq), and ISNULL turns the NULL maximum of an empty domain into 0. Example: a
            // domain holding sequences 1, 2 and 5 gets 6, and an empty domain gets 1.
            // @xReplaceWith and @xAppendWith default to empty strings, and the result moves from
            // 860 to 861 only when @@ERROR is nonzero.
            return @"ALTER PROCEDURE [dbo].[fxsp_Domain_CustR_cr] 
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
	
	            SET @xCustomID = SCOPE_IDENTITY();

	            RETURN; 
            END";
        }

        /// <summary>
        /// Returns the ALTER text for fxsp_Delg_Profile_Cfg_cr, which stores a named profile of bit
        /// and integer settings for a user.
        /// </summary>
        public static string Delg_Profile_Cfg_Cr_Alter02_SCOPEIDENTITY()
        {
            // Names are unique per user. When a row with the same xUserID and xName exists,
            // nothing is written, the result stays 161 and @xProfileID keeps the caller's value.
            // Otherwise each parameter maps onto the column of the same name and the result
            // becomes 160. This procedure also hands @xResultID back as its RETURN value, so
            // callers can read the code either way.
            return @"ALTER PROCEDURE [dbo].[fxsp_Delg_Profile_Cfg_cr] 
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
                		
		            SET @xProfileID = SCOPE_IDENTITY();
		            SET @xResultID = 160;
	            end
                	
	            RETURN @xResultID;
            END";
        }

        public static string WF_Render_Job_byPass_Alter01_SCOPEIDENTITY()
        {
            // @xSourceTypeID 1 reads the domain from fxtb_Documents. @xSourceTypeID 2 reads it
            // from fxtb_Messages and moves transacts outside the listed statuses to 22. Any other
            // value leaves @xDomainID NULL for the three dbo.fxfn_Domain_Cfg_get lookups.
            // @xOutputFileType is overwritten with an empty string, so the caller's value is never
            // stored. With a storage ID, that storage's root is removed from the path and one
            // leading backslash is stripped. Example: root D:\store and path D:\store\jobs\a.xml
            // leave jobs\a.xml.
            return @"ALTER PROCEDURE [dbo].[fxsp_WF_Render_Job_byPass] 
            ( 
	            @xSourceID bigint
	            ,@xSourceTypeID int
	            ,@xXmlJobFilePath nvarchar(255) 
	            ,@xOutputFileType nvarchar(50) 
	            ,@xXmlStorageID int
	            ,@xOpSizeBytes int 
	            ,@xPageCount int 
	            ,@xFinalTifPath nvarchar(255) 
	            ,@xTifStorageID int 
	            ,@xRenderStatus int 
	            ,@xErrorInfo nvarchar(255) 
	            ,@xXsactDocID bigint 
            ) 
            WITH ENCRYPTION AS 
            BEGIN 
	            SET NOCOUNT ON; 
	            DECLARE @xDomainID bigint;	
	            DECLARE @xRenderJobID bigint;
	            DECLARE @xCurrDate datetime;
	            DECLARE @xIsApprovalRequired bit; 
	            DECLARE @xNoWFRenderRec bit;
	            DECLARE @xIsReRender bit;
	
	            SET @xRenderJobID = -1;
	            SET @xCurrDate = GETUTCDATE();
	            SET @xIsApprovalRequired = 0;
	            SET @xNoWFRenderRec = 1;
	            SET @xIsReRender = 0;	

	            IF (@xSourceTypeID = 1) begin 
		            SELECT @xDomainID = xDomainID 
		            FROM dbo.fxtb_Documents WITH (NOLOCK) 
		            WHERE xDocumentID = @xSourceID 
	            end 

	            ELSE IF (@xSourceTypeID = 2) begin 
		            SELECT @xDomainID = m.xDomainID 
		            FROM dbo.fxtb_Messages m WITH (NOLOCK) 
		            WHERE m.xMessageID = @xSourceID; 

		            UPDATE dbo.fxtb_Messages_Transacts WITH (ROWLOCK) 
		            SET xTransactStatus = 22 
		            WHERE xMessageID = @xSourceID AND xTransactStatus NOT IN (0,2,10,19,20,28);
	            end	

	            SET @xOutputFileType = N'';

	            IF (@xXmlStorageID IS NOT NULL) begin 
		            SET @xXmlJobFilePath = REPLACE(@xXmlJobFilePath,ISNULL(dbo.fxfn_Storage_Root_get(@xXmlStorageID),''),N''); 
		            IF (SUBSTRING(@xXmlJobFilePath,1,1) = '\') 
			            SET @xXmlJobFilePath = SUBSTRING(@xXmlJobFilePath,2,500);
	            end

	            INSERT INTO [dbo].[fxtb_WF_Render_Jobs] 
	            ( 
		            xCrDate 
		            ,xDitherMode 
		            ,xPageType 
		            ,xOutputFileType 
		            ,xOutputReso
		            ,xSourceID 
		            ,xSourceTypeID
		            ,xRenderStatus
		            ,xXmlJobFilePath 
		            ,xErrorInfo 
		            ,xStorageID
		            ,xStartDate
		            ,xEndDate

	            ) 
	            VALUES 
	            ( 
		            @xCurrDate 
		            ,dbo.fxfn_Domain_Cfg_get(@xDomainID,N'RENDER.DITHER.MODE') 
		            ,dbo.fxfn_Domain_Cfg_get(@xDomainID,N'RENDER.PAGE.TYPE')  
		            ,@xOutputFileType
		            ,dbo.fxfn_Domain_Cfg_get(@xDomainID,N'RENDER.OUTPUT.RESO') 
		            ,@xSourceID 
		            ,@xSourceTypeID 
		            ,@xRenderStatus 
		            ,@xXmlJobFilePath
		            ,ISNULL(@xErrorInfo,'') 
		            ,@xXmlStorageID
		            ,@xCurrDate 
		            ,@xCurrDate
	            );

	            SET @xRenderJobID = SCOPE_IDENTITY();

	            EXECUTE dbo.fxsp_WF_Render_cr @xRenderJobID, @xOpSizeBytes, @xPageCount, @xFinalTifPath, @xTifStorageID, @xRenderStatus, @xErrorInfo, @xXsactDocID; 	

	            IF (@xSourceTypeID = 2) begin 
	
		            IF EXISTS (SELECT 1 FROM dbo.fxtb_ApprovalReqList WITH (NOLOCK) WHERE xMessageID = @xSourceID AND xReqStatus = 3) 
			            SET @xIsApprovalRequired = 1;
		
		            IF EXISTS (SELECT * FROM dbo.fxtb_WF_Render WITH (NOLOCK) WHERE xRenderJobID = @xRenderJobID) 
			            SET @xNoWFRenderRec = 0;

		            IF (@xIsApprovalRequired = 1) begin 

			            IF (@xRenderStatus = 1) begin 
				            UPDATE dbo.fxtb_Messages_Transacts 
				            SET xTransactStatus = 16 
				            WHERE xMessageID = @xSourceID; 
			            end
		            end 

		            IF (@xNoWFRenderRec = 1) begin 
			            IF (@xRenderStatus = 1) begin 
				            EXECUTE dbo.fxsp_Msg_Status_Transact_upd_byRenderJobID @xRenderJobID, 1, -99;
			            end
		            end
	            end
	
	            RETURN;
            END";
        }

        /// <summary>
        /// Returns the ALTER text for fxsp_Contact_AddrBook_rmv, which deletes an address book
        /// along with its contacts and their dependent rows.
        /// </summary>
        public static string Contact_AddrBook_Rmv_Alter01()
        {
            // Deletion runs child-first. A LOCAL cursor walks the book's contacts and removes each
            // one's rows in fxtb_Contact_Addresses and fxtb_Contact_GroupList; then the contacts
            // go, and the book row goes last. An @xAddrBookID of 0 skips all of this and yields
            // 207. @@ERROR reflects only the final DELETE, so 206 reports a failure of the book
            // delete alone. Otherwise 205 stands, even when no book has that ID.
            return @"ALTER PROCEDURE [dbo].[fxsp_Contact_AddrBook_rmv]
                    (
	                    @xAddrBookID int 
	                    ,@xResultID int OUTPUT
                    )
                    WITH ENCRYPTION AS 
                    BEGIN 
	                    SET NOCOUNT ON;
	                    SET @xResultID = 205;
	                    DECLARE @xContactCursor cursor;
	                    DECLARE @xContactID bigint;

	                    IF(@xAddrBookID<>0)
						BEGIN
							SET @xContactCursor = CURSOR LOCAL FOR SELECT xContactID  
							FROM dbo.fxtb_Contacts WITH (NOLOCK)
							WHERE xAddrBookID = @xAddrBookID;  

							OPEN @xContactCursor
							FETCH NEXT FROM @xContactCursor
							INTO @xContactID
							WHILE (@@FETCH_STATUS = 0) 
							BEGIN
				
								DELETE FROM dbo.fxtb_Contact_Addresses 
								WHERE xContactID = @xContactID; 
		
								DELETE FROM dbo.fxtb_Contact_GroupList 
								WHERE xContactID = @xContactID;
				
								FETCH NEXT FROM @xContactCursor
								INTO @xContactID
							END
							CLOSE @xContactCursor;
							DEALLOCATE @xContactCursor;	

							DELETE FROM dbo.fxtb_Contacts 
							WHERE xAddrBookID = @xAddrBookID;
		
							DELETE FROM dbo.fxtb_Contact_AddrBooks 
							WHERE xAddrBookID = @xAddrBookID;
							
							IF (@@ERROR <> 0) 
								SET @xResultID = 206; 
						END
						ELSE
							SET @xResultID = 207;
	                    RETURN;
                    END";
        }
    }
}
