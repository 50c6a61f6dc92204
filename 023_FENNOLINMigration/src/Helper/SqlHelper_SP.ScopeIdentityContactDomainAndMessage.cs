/*
 * Holds static methods that each return a fixed T-SQL ALTER PROCEDURE script as a verbatim string;
 * nothing here touches a database, so the caller must run each script against a database where the
 * named procedure and the tables, functions and procedures it calls already exist, because ALTER
 * fails on a missing procedure. Every script keeps the procedure's parameter list, defines it WITH
 * ENCRYPTION, and reads the key of the row it inserts through SCOPE_IDENTITY(), which returns the
 * identity made in the same scope and ignores identities made by triggers. The script hands that
 * key back in an OUTPUT parameter next to a numeric @xResultID. The methods share no state and
 * take no arguments, so they can be called in any order and more than once.
 */
using System.Linq;

namespace FENNOLIN.Migration.Helper
{
    public partial class SqlHelper_SP
    {
        /// <summary>
        /// Generate the script of SCOPE IDENTITY to replace @@IDENTITY after upgrading database from 2005 to 2008
        /// </summary>
        public static string Contact_Address_Cr_Alter01_SCOPEIDENTITY()
        {
            // The script starts @xExistedAddressID at -1 and calls fxfn_EmailAvail_Check on the
            // display address only when @xIsPrimary is 1 and @xAddressTypeID is 1. For example,
            // primary 1 with type 2 skips the check, so the INSERT always runs. If the check runs
            // and the function returns NULL, the test NULL = -1 is not true, so the ELSE branch
            // sets 281 and no row is inserted. When no row is inserted, @xAddressID is not
            // assigned by the procedure. The three flag parameters are forced to 0 when NULL, but
            // @xIsSync goes in as given. After the insert there is no @@ERROR test, so @xResultID
            // stays 280.
            return
            @"ALTER PROCEDURE [dbo].[fxsp_Contact_Address_cr] 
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

		            SET @xAddressID = SCOPE_IDENTITY();
	            end
	            ELSE 
		            SET @xResultID = 281;

	            RETURN;	
            END";
        }


        /// <summary>
        /// Generate the script of SCOPE IDENTITY to replace @@IDENTITY after upgrading database from 2005 to 2008
        /// </summary>
        public static string Contact_Cr_Alter01_SCOPEIDENTITY()
        {
            // The script sets @xResultID to 210 before the INSERT. xDomainID falls back to the
            // user ID when fxfn_DomainID_get returns NULL. A NULL display name is built from the
            // first and last names: FirstName 'X' and LastName 'Y' give 'X, Y'. If either name is
            // also NULL, the concatenation is NULL under the default CONCAT_NULL_YIELDS_NULL
            // setting. Contact type is fixed at 1. @@ERROR is read directly after the INSERT
            // because every later statement resets it. SCOPE_IDENTITY() runs even when 211 was
            // set, so @xNewContactID is then whatever identity the scope last produced, possibly
            // NULL.
            return
            @"ALTER PROCEDURE [dbo].[fxsp_Contact_cr] 
            (
	            @xUserID bigint 
	            ,@xAddrBookID int 
	            ,@xIsSelfContact bit 
	            ,@xDisplayName nvarchar(50)
	            ,@xFirstName nvarchar(50) 
	            ,@xMiddleName nvarchar(50)
	            ,@xLastName nvarchar(50)
	            ,@xCompName nvarchar(200)
	            ,@xIsContactGrpViewOnly bit 
	            ,@xVisibilityID int 
	            ,@xPreferAddressTypeID int
	            ,@xSyncObjectID nvarchar(255) 
	            ,@xIsRRFOn bit 
	            ,@xIsRRSOn bit 
	            ,@xDesc nvarchar(100) 
	            ,@xNewContactID bigint OUTPUT
	            ,@xResultID int OUTPUT
            )
            WITH ENCRYPTION AS
            BEGIN

	            SET NOCOUNT ON;
	            SET @xResultID = 210;
	            INSERT INTO dbo.fxtb_Contacts 
	            (
		            xUserID	
		            ,xDomainID
		            ,xAddrBookID 
		            ,xCrDate 
		            ,xIsSelfContact 
		            ,xDisplayName
		            ,xFirstName 
		            ,xMiddleName 
		            ,xLastName
		            ,xCompName 
		            ,xContactTypeID 
		            ,xIsContactGrpViewOnly 
		            ,xVisibilityID 
		            ,xPreferAddressTypeID
		            ,xSyncObjectID 
		            ,xIsRRFOn 
		            ,xIsRRSOn 
		            ,xDesc 
	            ) 
	            VALUES 
	            (
		            @xUserID 
		            ,ISNULL(dbo.fxfn_DomainID_get(@xUserID),@xUserID)
		            ,@xAddrBookID 
		            ,GETUTCDATE() 
		            ,@xIsSelfContact 
		            ,ISNULL(@xDisplayName,@xFirstName + ', ' + @xLastName) 
		            ,@xFirstName 
		            ,ISNULL(@xMiddleName,'')
		            ,@xLastName
		            ,ISNULL(@xCompName,'') 
		            ,1
		            ,@xIsContactGrpViewOnly 
		            ,@xVisibilityID
		            ,@xPreferAddressTypeID
		            ,ISNULL(@xSyncObjectID,'') 
		            ,ISNULL(@xIsRRFOn,0) 
		            ,ISNULL(@xIsRRSOn,0)
		            ,ISNULL(@xDesc,'')
	            );

	            IF (@@ERROR <> 0)
		            SET @xResultID = 211;

	            SET @xNewContactID = SCOPE_IDENTITY();
	
	            RETURN;
            END";
        }


        /// <summary>
        /// Generate the script of SCOPE IDENTITY to replace @@IDENTITY after upgrading database from 2005 to 2008
        /// </summary>
        public static string Contact_Group_Cr_Alter01_SCOPEIDENTITY()
        {
            // The duplicate test looks at any fxtb_Contacts row for the same user and address book
            // whose display name equals the group name, with no filter on contact type, so an
            // ordinary contact with that display name also blocks the group. The test reads WITH
            // (NOLOCK). A match sets 221 and skips the insert, leaving @xGroupContactID
            // unassigned. Otherwise the row is stored as contact type 2 with xIsSelfContact 0 and
            // empty name and company fields, and the result becomes 220. The INSERT has no @@ERROR
            // test.
            return
                @"ALTER PROCEDURE [dbo].[fxsp_Contact_Group_cr] 
            (
	            @xAddrBookID int
	            ,@xUserID bigint	
	            ,@xContactGrpName nvarchar(200) 
	            ,@xVisibilityID int
	            ,@xSyncObjectID nvarchar(255)  
	            ,@xDesc nvarchar(100) 
	            ,@xGroupContactID bigint OUTPUT
	            ,@xResultID int OUTPUT
            )
            WITH ENCRYPTION AS
            BEGIN
	            SET NOCOUNT ON;
	            DECLARE @xAlreadyExist bit;
	            SET @xAlreadyExist = 0;

	            IF EXISTS (SELECT * FROM dbo.fxtb_Contacts WITH (NOLOCK) WHERE xUserID = @xUserID AND xAddrBookID = @xAddrBookID AND xDisplayName = @xContactGrpName)
		            SET @xAlreadyExist = 1;

	            IF (@xAlreadyExist = 1) begin
		            SET @xResultID = 221;
	            end

	            ELSE begin
		            INSERT INTO dbo.fxtb_Contacts 
		            (
			            xUserID	
			            ,xDomainID 
			            ,xAddrBookID 
			            ,xCrDate 
			            ,xIsSelfContact 
			            ,xDisplayName
			            ,xFirstName 
			            ,xMiddleName
			            ,xLastName
			            ,xCompName 
			            ,xContactTypeID 
			            ,xVisibilityID
			            ,xSyncObjectID 
			            ,xDesc 
		            ) VALUES (
			            @xUserID 
			            ,ISNULL(dbo.fxfn_DomainID_get(@xUserID), @xUserID)  
			            ,@xAddrBookID 
			            ,GETUTCDATE() 
			            ,0
			            ,@xContactGrpName 
			            ,N''
			            ,N''
			            ,N''
			            ,N'' 
			            ,2
			            ,@xVisibilityID
			            ,ISNULL(@xSyncObjectID,'') 
			            ,ISNULL(@xDesc,'')
		            );

		            SET @xGroupContactID = SCOPE_IDENTITY();
		            SET @xResultID = 220;	
	            end
	            RETURN;
            END";
        }


        /// <summary>
        /// Generate the script of SCOPE IDENTITY to replace @@IDENTITY after upgrading database from 2005 to 2008
        /// </summary>
        public static string Doc_Folder_Cr_Alter01_SCOPEIDENTITY()
        {
            // The folder name is trimmed on both sides before it is compared and stored, so '
            // Reports ' is treated the same as an existing 'Reports' for the same user and yields
            // 702 without inserting. The comparison trims only the parameter; the column is
            // matched as stored, which fits because this procedure stores only trimmed names.
            // @xIsDomainFolder is 0 when the caller omits it, and xIsEditable is always written as
            // 1. @xResultID is set to 700 before the INSERT and becomes 701 if @@ERROR is non-zero
            // right after it. @xDocFolderID is assigned only on the insert path.
            return
                @"ALTER PROCEDURE [dbo].[fxsp_Doc_Folder_cr] 
            ( 
	            @xUserID bigint 
	            ,@xDocFolderName nvarchar(150) 
	            ,@xIsDomainFolder bit = 0 
	            ,@xVisibilityID int 
	            ,@xDocFolderID int OUTPUT
	            ,@xResultID int OUTPUT 
            ) 
            WITH ENCRYPTION AS 
            BEGIN 
	            SET NOCOUNT ON; 
	
	            IF EXISTS (SELECT 1 FROM dbo.fxtb_Documents_Folders WITH (NOLOCK) WHERE xUserID = @xUserID AND xDocFolderName = LTRIM(RTRIM(@xDocFolderName))) begin 
		            SET @xResultID = 702; 
	            end
	            ELSE begin 
		            SET @xResultID = 700;
		            INSERT INTO dbo.fxtb_Documents_Folders 
		            ( 
			            xCrDate 
			            ,xUserID 
			            ,xDocFolderName 
			            ,xIsEditable 
			            ,xIsDomainFolder
			            ,xVisibilityID 
		            ) 
		            VALUES 
		            ( 
			            GETUTCDATE() 
			            ,@xUserID 
			            ,LTRIM(RTRIM(@xDocFolderName)) 
			            ,1
			            ,@xIsDomainFolder
			            ,@xVisibilityID  
		            ); 
		
		            IF (@@ERROR <> 0) 
			            SET @xResultID = 701;

		            SET @xDocFolderID = SCOPE_IDENTITY();
	            end

	            RETURN;
            END";
        }

        /// <summary>
        /// Generate the script of SCOPE IDENTITY to replace @@IDENTITY after upgrading database from 2005 to 2008
        /// </summary>
        public static string  Domain_EmlMap_cr_Alter01_SCOPEIDENTITY()
        {
            // The script stores the external domain twice: once as given, and once as a search
            // form where every '*' becomes '%', the SQL LIKE wildcard. For example, '*.abc'
            // becomes '%.abc', while a value without '*' is copied unchanged. No duplicate check
            // is made, so repeated calls add repeated maps. @xResultID is declared smallint here,
            // unlike the int used by the other scripts. It starts at 820, becomes 821 when @@ERROR
            // is non-zero right after the INSERT, and @xMapID is read through SCOPE_IDENTITY() in
            // either case.
            return
                @"ALTER PROCEDURE [dbo].[fxsp_Domain_EmlMap_cr] 
            ( 
	            @xIsActive bit 
	            ,@xDomainID bigint 
	            ,@xExtDomain nvarchar(256) 
	            ,@xIsAllowSubDomainSrch bit 
	            ,@xIsAllowAnonymousUser bit 
	            ,@xAnonymousUserID bigint 
	            ,@xMapID int OUTPUT 
	            ,@xResultID smallint OUTPUT 
            ) 
            WITH ENCRYPTION AS 
            BEGIN 
	            SET NOCOUNT ON; 
	            DECLARE @xExtDomainSrch nvarchar(256); 

	            SET @xResultID = 820;
	            SET @xExtDomainSrch = @xExtDomain; 
	            SET @xExtDomainSrch = REPLACE(@xExtDomainSrch, N'*',N'%'); 

	            INSERT INTO dbo.fxtb_Domains_Email_Maps 
	            ( 
		            xCrDate 
		            ,xIsActive 
		            ,xDomainID 
		            ,xExtDomain 
		            ,xExtDomainSrch 
		            ,xIsAllowSubDomainSrch 
		            ,xIsAllowAnonymousUser 
		            ,xAnonymousUserID 
	            ) 
	            VALUES 
	            ( 
		            GETUTCDATE() 
		            ,@xIsActive 
		            ,@xDomainID 
		            ,@xExtDomain 
		            ,@xExtDomainSrch 
		            ,@xIsAllowSubDomainSrch 
		            ,@xIsAllowAnonymousUser 
		            ,@xAnonymousUserID 
	            ); 

	            IF (@@ERROR <> 0) 
		            SET @xResultID = 821; 

	            SET @xMapID = SCOPE_IDENTITY();

	            RETURN;
            END";
        }


        /// <summary>
        /// Generate the script of SCOPE IDENTITY to replace @@IDENTITY after upgrading database from 2005 to 2008
        /// </summary>
        public static string Domain_Sync_Record_Cr_Alter01_SCOPEIDENTITY()
        {
            // The starting result depends on the initiator compared case-insensitively through
            // UPPER: 'user' or 'User' gives 600, and any other value, including NULL, gives 620.
            // The initiator is also stored uppercased. The profile row for @xSyncDomainID supplies
            // the interval type and value copied into the new record. If no profile row exists,
            // the SELECT assigns nothing, so those columns get NULL and the UPDATE touches no row.
            // The UPDATE stamps xAutoSyncLastDate with @xCurrDate, while xSyncStartDate uses a
            // separate GETUTCDATE() call, so the two times can differ slightly. xSyncStatus is
            // fixed at 3. Only the INSERT is checked by @@error, which switches the code to 601 or
            // 621 by the same initiator rule.
            return
                @"ALTER PROCEDURE [dbo].[fxsp_Domain_Sync_Record_cr] 
            (
	            @xUserID bigint 
	            ,@xSyncDomainID bigint 
	            ,@xSyncInitiateBy nvarchar(15) 
	            ,@xSyncServer nvarchar(100)
	            ,@xSyncDomain nvarchar(255)
	            ,@xSyncOrgUnit nvarchar(2000)
	            ,@xSyncSecGroup nvarchar(2000)
	            ,@xSyncFilter nvarchar(2000)
	            ,@xSyncDefaultPwd nvarchar(50)
	            ,@xSyncUserName nvarchar(100)
	            ,@xSyncAuthType nvarchar(50)
	            ,@xSyncProvider nvarchar(25) 
	            ,@xSyncMode int 
	            ,@xSyncType int
	            ,@xIsIncludeSubDomain bit 
	            ,@xDefaultPreferAddrTypeID int 
	            ,@xCustomAttr nvarchar(255) 
	            ,@xPriority int 
	            ,@xPrefixAppend nvarchar(155) 
	            ,@xMaxLength int 
	            ,@xNewUserIBRHandle int 
	            ,@xExistUserIBRHandle int 
	            ,@xDelUserHandle int 
	            ,@xDelDomainHandle int 
	            ,@xUserNameFormat int 
	            ,@xSyncRecordID bigint OUTPUT
	            ,@xResultID int OUTPUT
            )
            WITH ENCRYPTION AS
            BEGIN
	            SET NOCOUNT ON;
	            DECLARE @xIsAutoSyncOn bit;	
	            DECLARE @xIntervalType nvarchar(10);
	            DECLARE @xIntervalValue nvarchar(10);
	            DECLARE @xAutoSyncNextDate datetime;
	            DECLARE @xNewDate datetime;
	            DECLARE @xCurrDate datetime;

	            SET @xCurrDate = GETUTCDATE();

	            SELECT @xResultID = 
		            CASE
			            WHEN UPPER(@xSyncInitiateBy) = N'USER' THEN 600
			            ELSE 620
		            END
	
	            SELECT @xIsAutoSyncOn = xIsAutoSyncActive 
			            ,@xIntervalType = xIntervalType 
			            ,@xIntervalValue = xIntervalValue 
			            ,@xAutoSyncNextDate = xAutoSyncNextDate 
	            FROM dbo.fxtb_Domains_ExtAuth_Profiles WITH (NOLOCK) 
	            WHERE xDomainID = @xSyncDomainID;
	
	            UPDATE dbo.fxtb_Domains_ExtAuth_Profiles WITH (ROWLOCK) 
	            SET xAutoSyncLastDate = @xCurrDate 
	            WHERE xDomainID = @xSyncDomainID;

	            INSERT INTO dbo.fxtb_Domains_Sync_Records 
	            (
		            xUserID
		            ,xSyncDomainID
		            ,xSyncInitiateBy
		            ,xSyncStartDate
		            ,xSyncServer
		            ,xSyncDomain
		            ,xSyncOrgUnit
		            ,xSyncSecGroup
		            ,xSyncFilter
		            ,xSyncDefaultPwd
		            ,xSyncUserName
		            ,xSyncAuthType
		            ,xSyncProvider
		            ,xSyncStatus 
		            ,xSyncMode 
		            ,xSyncType
		            ,xIsIncludeSubDomain 
		            ,xDefaultPreferAddrTypeID 
		            ,xIntervalType 
		            ,xIntervalValue 
		            ,xCustomAttr 
		            ,xPriority 
		            ,xPrefixAppend 
		            ,xMaxLength 
		            ,xNewUserIBRHandle 
		            ,xExistUserIBRHandle 
		            ,xDelUserHandle  
		            ,xDelDomainHandle  
		            ,xUserNameFormat 
	            )
	            VALUES
	            (
		            @xUserID
		            ,@xSyncDomainID 
		            ,UPPER(@xSyncInitiateBy)
		            ,GETUTCDATE()
		            ,@xSyncServer
		            ,@xSyncDomain
		            ,@xSyncOrgUnit
		            ,ISNULL(@xSyncSecGroup,N'')
		            ,ISNULL(@xSyncFilter,N'')
		            ,@xSyncDefaultPwd  
		            ,@xSyncUserName
		            ,ISNULL(@xSyncAuthType,N'')
		            ,@xSyncProvider
		            ,3 
		            ,@xSyncMode 
		            ,@xSyncType
		            ,@xIsIncludeSubDomain 
		            ,@xDefaultPreferAddrTypeID 
		            ,@xIntervalType 
		            ,@xIntervalValue 
		            ,@xCustomAttr 
		            ,@xPriority 
		            ,@xPrefixAppend 
		            ,@xMaxLength 
		            ,@xNewUserIBRHandle 
		            ,@xExistUserIBRHandle 
		            ,@xDelUserHandle 
		            ,@xDelDomainHandle 
		            ,@xUserNameFormat 
	            );
	
	            IF (@@error <> 0)
	            begin
		            select @xResultID = 
			            case
				            when upper(@xSyncInitiateBy) = N'USER' then 601 
				            else 621
			            end
	            end

	            SET @xSyncRecordID = SCOPE_IDENTITY();

	            RETURN
            END";
        }



        /// <summary>
        /// Generate the script of SCOPE IDENTITY to replace @@IDENTITY after upgrading database from 2005 to 2008
        /// </summary>
        public static string Msg_IB_Cr_Alter02_SCOPEIDENTITY()
        {
            // The result starts at 80. Two numbers are drawn from fxsp_Sys_Seq_get before the
            // INSERT and become the message and reference numbers. A NULL or empty @xRemoteCSID is
            // stored as the sender name 'via fax'. The owning user is found by the fixed user name
            // 'SYS-RECEIVE'; if no such user exists, @xUserID stays NULL and the domain lookup
            // gets NULL. The caller's @xCrDate fills the creation, schedule and completion dates.
            // @xMID is last in the list, has no OUTPUT and no default, so every caller must pass
            // it. The storage outputs come from fxfn_Storage_get only after the insert; if it
            // returns no row, they are not assigned.
            return
                @"ALTER PROCEDURE [dbo].[fxsp_Msg_IB_cr] 
            (
	            @xRemoteCSID nvarchar(100)
	            ,@xCallingNumber nvarchar(100) 
	            ,@xCrDate datetime 
	            ,@xExchRefCode nvarchar(2000) = NULL 
	            ,@xIBStoragePath nvarchar(500) OUTPUT 
	            ,@xStorageID int OUTPUT 
	            ,@xMaskPath nvarchar(500) OUTPUT
	            ,@xNewMessageID bigint OUTPUT 
	            ,@xResultID int OUTPUT
                ,@xMID nvarchar(36)
            )
            WITH ENCRYPTION AS 
            BEGIN
	            SET NOCOUNT ON; 

	            DECLARE @xMsgNo int; 
	            DECLARE @xRefNo int; 
	            DECLARE @xUserID bigint;
	            DECLARE @xSenderName nvarchar(255);

	            SET @xResultID = 80;
	            SET @xSenderName = @xRemoteCSID;

	            EXEC dbo.fxsp_Sys_Seq_get 1,1,@xMsgNo OUTPUT;
	            EXEC dbo.fxsp_Sys_Seq_get 4,1,@xRefNo OUTPUT;

	            IF (@xSenderName = '' OR @xSenderName IS NULL) 
		            SET @xSenderName = N'via fax';

	            SELECT @xUserID = xUserID 
	            FROM dbo.fxtb_Users WITH (NOLOCK) 
	            WHERE xUserName = N'SYS-RECEIVE';

	            INSERT INTO dbo.fxtb_Messages 
	            (
		            xMsgNo 
		            ,xMsgRefNo
		            ,xCrDate 
		            ,xScheduleDate
		            ,xMsgTypeID 	
		            ,xDomainID
		            ,xUserID 
	 	            ,xFolderID 
		            ,xIsViewable 
		            ,xSenderCompName 
		            ,xSenderName 
		            ,xSubject 
		            ,xNote 
		            ,xOverflowNote
		            ,xBillingCode 
		            ,xWithMergeDoc 
		            ,xPriority
		            ,xAttachStoragePath
		            ,xCompleteDate 
		            ,xExchRefCode
                    ,xMID
	            ) 
	            VALUES 
	            ( 
		            @xMsgNo 
		            ,@xRefNo
		            ,@xCrDate
		            ,@xCrDate
		            ,2 
		            ,dbo.fxfn_DomainID_get(@xUserID) 
		            ,@xUserID
		            ,1001
		            ,1 
		            ,N'' 
		            ,@xSenderName  
		            ,N'Inbound Message' 
		            ,N'' 
		            ,N''
		            ,N'' 
		            ,0
		            ,60
		            ,N''
		            ,@xCrDate 
		            ,@xExchRefCode 
                    ,@xMID
	            ); 
	            IF (@@ERROR <> 0) 
		            SET @xResultID = 81;
	
	            SET @xNewMessageID = SCOPE_IDENTITY();

	            SELECT @xStorageID = xStorageID
			            ,@xIBStoragePath = xFullPath 
			            ,@xMaskPath = xMaskPath 
	            FROM dbo.fxfn_Storage_get(@xUserID,N'103.MESSAGE.INBOUND',-1);
	
	            RETURN;
            END";
        }




        /// <summary>
        /// Generate the script of SCOPE IDENTITY to replace @@IDENTITY after upgrading database from 2005 to 2008
        /// </summary>
        public static string Msg_OB_Cr_Alter01_SCOPEIDENTITY()
        {
            // The order of steps matters here: the row is inserted with an empty
            // xAttachStoragePath because the storage lookup needs the new @xMessageID from
            // SCOPE_IDENTITY(). The UPDATE then writes the mask path and a fresh @xMID into that
            // row. @xMID is NEWID() with its four dashes removed and lowercased, so 36 characters
            // become 32, matching nvarchar(32). @xMsgNo is an OUTPUT, so the caller receives the
            // drawn sequence number. The schedule date defaults to the creation time, and a NULL
            // domain becomes 0. ISNULL(xStorageID,'') turns '' into the int 0. A 72 result does
            // not stop the remaining steps, and fxsp_Msg_Owner_cr always runs last with @xFolderID
            // 1002.
            return
                @"ALTER PROCEDURE [dbo].[fxsp_Msg_OB_cr]
            (
	            @xUserID bigint 
	            ,@xScheduleDate datetime 
	            ,@xSenderCompName nvarchar(200) 
	            ,@xSenderName nvarchar(100) 
	            ,@xSubject nvarchar(255) 
	            ,@xNote nvarchar(1000) 
	            ,@xOverflowNote nvarchar(4000) 
	            ,@xBillingCode nvarchar(256)  
	            ,@xWithMergeDoc bit 
	            ,@xPriority int
	            ,@xMsgOverallStatus int 
	            ,@xSourceMessageID bigint 
	            ,@xMessageID bigint OUTPUT 
	            ,@xAttachStoragePath nvarchar(1000) OUTPUT 
	            ,@xStorageID int OUTPUT 
	            ,@xMaskPath nvarchar(500) OUTPUT 
	            ,@xMsgNo bigint OUTPUT
                ,@xMID nvarchar(32) output
	            ,@xResultID int OUTPUT
            )
            WITH ENCRYPTION AS 
            BEGIN
	            SET NOCOUNT ON; 
	            DECLARE @xRefNo bigint; 
	            DECLARE @xCrDate datetime; 
	            DECLARE @xFolderID int;

	            SET @xFolderID = 1002;
	            SET @xResultID = 70;
	            SET @xCrDate = GETUTCDATE();

	            EXEC dbo.fxsp_Sys_Seq_get 2,1,@xMsgNo OUTPUT;
	            EXEC dbo.fxsp_Sys_Seq_get 5,1,@xRefNo OUTPUT;

	            INSERT INTO dbo.fxtb_Messages 
	            (
		            xMsgNo 
		            ,xMsgRefNo
		            ,xCrDate 
		            ,xScheduleDate
		            ,xMsgTypeID
		            ,xDomainID
		            ,xUserID 
		            ,xFolderID 
		            ,xIsViewable
		            ,xSenderCompName 
		            ,xSenderName 
		            ,xSubject 
		            ,xNote 
		            ,xOverflowNote 
		            ,xBillingCode 
		            ,xWithMergeDoc 
		            ,xAttachStoragePath 
		            ,xPriority 
		            ,xStorageID
		            ,xSourceMessageID  
	            ) 
	            VALUES 
	            (	
		            @xMsgNo 
		            ,@xRefNo
		            ,@xCrDate 
		            ,ISNULL(@xScheduleDate,@xCrDate) 
		            ,1
		            ,ISNULL(dbo.fxfn_DomainID_get(@xUserID),0) 
		            ,@xUserID
		            ,1002
		            ,1 
		            ,ISNULL(@xSenderCompName,N'')  
		            ,ISNULL(@xSenderName,N'')  
		            ,ISNULL(@xSubject,N'') 
		            ,ISNULL(@xNote,N'') 
		            ,ISNULL(@xOverflowNote,N'')
		            ,ISNULL(@xBillingCode,N'') 
		            ,@xWithMergeDoc 
		            ,N''
		            ,@xPriority
		            ,105
		            ,ISNULL(@xSourceMessageID, -1)
	            );
	
	            IF (@@ERROR <> 0) 
		            SET @xResultID = 72;

	            SET @xMessageID = SCOPE_IDENTITY();
                SET @xMID = LOWER(REPLACE(NEWID(),'-',''));
	
	            SELECT @xStorageID = ISNULL(xStorageID,''),@xAttachStoragePath = ISNULL(xFullPath,''),@xMaskPath = ISNULL(xMaskPath,'') 
	            FROM dbo.fxfn_Storage_Get(@xUserID,N'105.MESSAGE.ATTACHMENT',@xMessageID)

	            UPDATE dbo.fxtb_Messages 
	            SET xAttachStoragePath = @xMaskPath 
                ,xMID = @xMID
	            WHERE xMessageID = @xMessageID;

	            EXECUTE [dbo].[fxsp_Msg_Owner_cr] @xUserID,@xMessageID,1,@xFolderID,-1;

	            RETURN;
            END";
        }



        /// <summary>
        /// Generate the script of SCOPE IDENTITY to replace @@IDENTITY after upgrading database from 2005 to 2008
        /// </summary>
        public static string Msg_Track_Dict_Cr_Alter01_SCOPEIDENTITY()
        {
            // Name uniqueness is checked per domain, not per user: SELECT @xDictNameExist = 1
            // assigns 1 if any row with the same domain and dictionary name exists, and it leaves
            // the 0 set above when none does. A match sets 911 and skips the insert, leaving
            // @xDictID unassigned. Otherwise the result stays 910, or becomes 912 when @@ERROR is
            // non-zero directly after the INSERT, and @xDictID is read through SCOPE_IDENTITY().
            // The existence check reads WITH (NOLOCK).
            return
                @"ALTER PROCEDURE [dbo].[fxsp_Msg_Track_Dict_cr] 
            ( 
	            @xDictName nvarchar(100) 
	            ,@xDomainID bigint 
	            ,@xUserID bigint 
	            ,@xVisibilityID int 
	            ,@xIsActive bit 
	            ,@xDictID int OUTPUT
	            ,@xResultID int OUTPUT
            ) 
            WITH ENCRYPTION AS 
            BEGIN 
	            SET NOCOUNT ON; 
	            DECLARE @xDictNameExist int;
	            SET @xDictNameExist = 0;
	            SET @xResultID = 910;

	            SELECT @xDictNameExist = 1 
	            FROM dbo.fxtb_Msg_Track_Dictionaries WITH (NOLOCK) 
	            WHERE xDomainID = @xDomainID AND xDictName = @xDictName; 

	            IF (@xDictNameExist = 1)  
		            SET @xResultID = 911;

	            ELSE begin
		            INSERT INTO dbo.fxtb_Msg_Track_Dictionaries 
		            ( 
			            xDictName 
			            ,xCrDate
			            ,xDomainID 
			            ,xUserID 
			            ,xVisibilityID 
			            ,xIsActive 
		            ) 
		            VALUES 
		            ( 
			            @xDictName 
			            ,GETUTCDATE() 
			            ,@xDomainID  
			            ,@xUserID 
			            ,@xVisibilityID 
			            ,@xIsActive
		            ); 

		            IF (@@ERROR <> 0) 
			            SET @xResultID = 912;

		            SET @xDictID = SCOPE_IDENTITY();
	            end

	            RETURN;
            END";
        }
    }
}
