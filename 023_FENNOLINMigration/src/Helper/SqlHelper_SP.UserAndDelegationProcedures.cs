/*
 * Builds T-SQL scripts, as lists of strings, that reinstall three stored procedures: one creates a
 * user, one inserts or updates a single user setting, and one updates a delegation profile. Each
 * method returns a fresh two-entry list: a conditional DROP PROCEDURE, then the matching CREATE
 * PROCEDURE. The caller must run the entries in list order as separate batches, because CREATE
 * PROCEDURE has to be the first statement in its batch. Nothing here opens a connection or keeps
 * state, so the methods can be called in any order.
 */
using System;
using System.Collections.Generic;

namespace FENNOLIN.Migration.Helper
{
    public partial class SqlHelper_SP
    {
        /// <summary>
        /// The generated fxsp_User_cr checks for problems in a fixed order and stops at the first
        /// one. A null or empty name gives 308, a taken name gives 302 and a taken email gives 306.
        /// The empty-name test runs first, so an empty name with a taken email still gives 308. If
        /// all checks pass, it draws a new user ID from fxsp_Sys_seq_get and inserts the user with
        /// the name uppercased and the password passed through fxfn_Encrypt. A null domain becomes
        /// 99. It then creates a default address book and a default document folder, copies the
        /// domain's category-1 settings into fxtb_Users_Cfg, and returns 300.
        /// </summary>
        public static List<string> Usercr_Alter()
        {
            // The catch only rethrows, so any exception reaches the caller unchanged.
            try
            {
                // These are verbatim interpolated strings ($@) with no holes, so the text goes to
                // the server as written. Any brace added to the SQL must be doubled to compile.
                // @xUID is declared after the OUTPUT parameters, so callers that pass arguments by
                // position must keep that order.
                return new List<string>
                {
                    $@"IF OBJECT_ID ( 'fxsp_User_cr', 'P' ) IS NOT NULL 
                                    DROP PROCEDURE [dbo].[fxsp_User_cr] ",

                    $@"CREATE PROCEDURE [dbo].[fxsp_User_cr] 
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
		                            SET @xNewAddrBookID = ISNULL(@xNewAddrBookID, 0);

		                            RETURN;
	                            end
                            END",
                };
            }
            catch (Exception)
            {
                // Only list construction happens inside the try, so errors raised when the
                // procedure itself runs never pass through here. They surface where the caller
                // executes the batches.
                throw;
            }
        }
        /// <summary>
        /// The generated fxsp_User_Cfg_upd is an upsert keyed on user ID and config ID. It first
        /// tries an UPDATE and inserts only when no row changed. For example, the first call for
        /// user 5 with a given key inserts a row, and every later call with the same pair
        /// overwrites its value and IsSet flag. Values for the two password-type config IDs are
        /// passed through fxfn_Encrypt before either path runs, so both the update and the insert
        /// store the encrypted form.
        /// </summary>
        public static List<string> UserCfgupd_Alter()
        {
            // Same rethrow-only wrapper as above.
            try
            {
                // @@ROWCOUNT is read right after the UPDATE. A statement placed between them would
                // reset the count and break the choice between update and insert.
                return new List<string>
                {
                    $@"IF OBJECT_ID ( 'fxsp_User_Cfg_upd', 'P' ) IS NOT NULL 
                                    DROP PROCEDURE [dbo].[fxsp_User_Cfg_upd] ",

                    $@"CREATE PROCEDURE [dbo].[fxsp_User_Cfg_upd] 
                            (
	                            @xUserID bigint 
	                            ,@xConfigID nvarchar(100) 
	                            ,@xValue nvarchar(2000) 
	                            ,@xIsSet bit 
                            )
                            WITH ENCRYPTION AS
                            BEGIN
	                            SET NOCOUNT ON;

	                            IF (@xConfigID = N'USER.EXCHANGE.PASSWORD' OR @xConfigID = N'EMAIL.SEND.AUTH.PWD') begin 
		                            SET @xValue = dbo.fxfn_Encrypt(@xValue);
	                            end

	                            UPDATE dbo.fxtb_Users_Cfg WITH (ROWLOCK) 
	                            SET xValue = @xValue 
		                            ,xIsSet = @xIsSet
	                            WHERE xUserID = @xUserID and xConfigID = @xConfigID;

	                            IF (@@ROWCOUNT < 1) 
	                            begin
		                            INSERT INTO dbo.fxtb_Users_Cfg (
			                            xUserID
			                            ,xConfigID
			                            ,xIsSet
			                            ,xValue
		                            ) VALUES (
			                            @xUserID
			                            ,@xConfigID
			                            ,@xIsSet
			                            ,@xValue 
		                            );
	                            end
                            END",
                };
            }
            catch (Exception)
            {
                // Only list construction happens inside the try, so errors raised when the
                // procedure itself runs never pass through here.
                throw;
            }
        }
        public static List<string> DelgProfileCfgupd_Alter()
        {
            // Same rethrow-only wrapper as above.
            try
            {
                // @xUserID appears only in the duplicate-name check. The UPDATE matches on
                // xProfileID alone, so 162 reflects only that check and does not depend on whether
                // a row with that profile ID exists.
                return new List<string>
                {
                    $@"IF OBJECT_ID ( 'fxsp_Delg_Profile_Cfg_upd', 'P' ) IS NOT NULL 
                                    DROP PROCEDURE [dbo].[fxsp_Delg_Profile_Cfg_upd] ",

                    $@"CREATE PROCEDURE [dbo].[fxsp_Delg_Profile_Cfg_upd] 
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
                    END",
                };
            }
            catch (Exception)
            {
                // Only list construction happens inside the try, so errors raised when the
                // procedure runs surface where the caller executes the batches.
                throw;
            }
        }
    }
}
