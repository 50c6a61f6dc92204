/*
 * Builds the SQL Server scripts that install seven stored procedures, which create inbound
 * messages, set message flags and priority, queue inbound notifications, pick outbound route
 * attempts and purge old log rows. Each static method returns a new two-item list: a conditional
 * DROP PROCEDURE batch, then the CREATE PROCEDURE batch. The methods share no state and can be
 * called in any order. The caller must run each list's strings in order, as separate batches,
 * because CREATE PROCEDURE must be the first statement of its batch and fails while a procedure of
 * that name still exists. The tables, functions and procedures that the generated bodies reference
 * must exist by the time the procedures execute.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace FENNOLIN.Migration.Helper
{
    public partial class SqlHelper_SP
    {
        #region sqlsp_ -- SP for SQL -- 
        #region MsgIBcr_Alter
        public static List<string> MsgIBcr_Alter()
        {
            // Any exception raised while building the strings is rethrown with throw;, which keeps
            // its original stack trace, so this try/catch does not change what the caller sees.
            try
            {
                // GenSql1 collects the batches in the order they must run.
                List<string> GenSql1=new List<string>();
                // In the generated body, fxsp_Sys_Seq_get is called twice: with arguments 1,1 it
                // fills xMsgNo and with 4,1 it fills xMsgRefNo. The sender name copies
                // @xRemoteCSID, and an empty or NULL value becomes N'via fax'. SQL Server ignores
                // trailing spaces in = comparisons, so a CSID made only of spaces also becomes
                // N'via fax'. xCrDate, xScheduleDate and xCompleteDate all receive @xCrDate, and
                // the other columns take the fixed literals in the VALUES clause, such as the
                // subject N'Inbound Message'.
                string GenSql2="CREATE PROCEDURE [dbo].[fxsp_Msg_IB_cr] " + Environment.NewLine +
@"                    (" + Environment.NewLine +
@"	                    @xRemoteCSID nvarchar(100)" + Environment.NewLine +
@"	                    ,@xCallingNumber nvarchar(100) " + Environment.NewLine +
@"	                    ,@xCrDate datetime " + Environment.NewLine +
@"	                    ,@xExchRefCode nvarchar(2000) = NULL " + Environment.NewLine +
@"	                    ,@xIBStoragePath nvarchar(500) OUTPUT " + Environment.NewLine +
@"	                    ,@xStorageID int OUTPUT " + Environment.NewLine +
@"	                    ,@xMaskPath nvarchar(500) OUTPUT" + Environment.NewLine +
@"	                    ,@xNewMessageID bigint OUTPUT " + Environment.NewLine +
@"	                    ,@xResultID int OUTPUT" + Environment.NewLine +
@"                        ,@xMID nvarchar(36)" + Environment.NewLine +
@"                    )" + Environment.NewLine +
@"                    WITH ENCRYPTION AS " + Environment.NewLine +
@"                    BEGIN" + Environment.NewLine +
@"	                    SET NOCOUNT ON; " + Environment.NewLine +
@"" + Environment.NewLine +
@"	                    DECLARE @xMsgNo int; " + Environment.NewLine +
@"	                    DECLARE @xRefNo int; " + Environment.NewLine +
@"	                    DECLARE @xUserID bigint;" + Environment.NewLine +
@"	                    DECLARE @xSenderName nvarchar(255);" + Environment.NewLine +
@"" + Environment.NewLine +
@"	                    SET @xResultID = 80;" + Environment.NewLine +
@"	                    SET @xSenderName = @xRemoteCSID;" + Environment.NewLine +
@"" + Environment.NewLine +
@"	                    EXEC dbo.fxsp_Sys_Seq_get 1,1,@xMsgNo OUTPUT;" + Environment.NewLine +
@"	                    EXEC dbo.fxsp_Sys_Seq_get 4,1,@xRefNo OUTPUT;" + Environment.NewLine +
@"" + Environment.NewLine +
@"	                    IF (@xSenderName = '' OR @xSenderName IS NULL) " + Environment.NewLine +
@"		                    SET @xSenderName = N'via fax';" + Environment.NewLine +
@"" + Environment.NewLine +
@"	                    SELECT @xUserID = xUserID " + Environment.NewLine +
@"	                    FROM dbo.fxtb_Users WITH (NOLOCK) " + Environment.NewLine +
@"	                    WHERE xUserName = N'SYS-RECEIVE';" + Environment.NewLine +
@"" + Environment.NewLine +
@"	                    INSERT INTO dbo.fxtb_Messages " + Environment.NewLine +
@"	                    (" + Environment.NewLine +
@"		                    xMsgNo " + Environment.NewLine +
@"		                    ,xMsgRefNo" + Environment.NewLine +
@"		                    ,xCrDate " + Environment.NewLine +
@"		                    ,xScheduleDate" + Environment.NewLine +
@"		                    ,xMsgTypeID 	" + Environment.NewLine +
@"		                    ,xDomainID" + Environment.NewLine +
@"		                    ,xUserID " + Environment.NewLine +
@"	 	                    ,xFolderID " + Environment.NewLine +
@"		                    ,xIsViewable " + Environment.NewLine +
@"		                    ,xSenderCompName " + Environment.NewLine +
@"		                    ,xSenderName " + Environment.NewLine +
@"		                    ,xSubject " + Environment.NewLine +
@"		                    ,xNote " + Environment.NewLine +
@"		                    ,xOverflowNote" + Environment.NewLine +
@"		                    ,xBillingCode " + Environment.NewLine +
@"		                    ,xWithMergeDoc " + Environment.NewLine +
@"		                    ,xPriority" + Environment.NewLine +
@"		                    ,xAttachStoragePath" + Environment.NewLine +
@"		                    ,xCompleteDate " + Environment.NewLine +
@"		                    ,xExchRefCode" + Environment.NewLine +
@"                            ,xMID" + Environment.NewLine +
@"	                    ) " + Environment.NewLine +
@"	                    VALUES " + Environment.NewLine +
@"	                    ( " + Environment.NewLine +
@"		                    @xMsgNo " + Environment.NewLine +
@"		                    ,@xRefNo" + Environment.NewLine +
@"		                    ,@xCrDate" + Environment.NewLine +
@"		                    ,@xCrDate" + Environment.NewLine +
@"		                    ,2 " + Environment.NewLine +
@"		                    ,dbo.fxfn_DomainID_get(@xUserID) " + Environment.NewLine +
@"		                    ,@xUserID" + Environment.NewLine +
@"		                    ,1001" + Environment.NewLine +
@"		                    ,1 " + Environment.NewLine +
@"		                    ,N'' " + Environment.NewLine +
@"		                    ,@xSenderName  " + Environment.NewLine +
@"		                    ,N'Inbound Message' " + Environment.NewLine +
@"		                    ,N'' " + Environment.NewLine +
@"		                    ,N''" + Environment.NewLine +
@"		                    ,N'' " + Environment.NewLine +
@"		                    ,0" + Environment.NewLine +
@"		                    ,60" + Environment.NewLine +
@"		                    ,N''" + Environment.NewLine +
@"		                    ,@xCrDate " + Environment.NewLine +
@"		                    ,@xExchRefCode " + Environment.NewLine +
@"                            ,@xMID" + Environment.NewLine +
@"	                    ); " + Environment.NewLine +
@"	                    IF (@@ERROR <> 0) " + Environment.NewLine +
@"		                    SET @xResultID = 81;" + Environment.NewLine +
@"	" + Environment.NewLine +
@"	                    SET @xNewMessageID = @@IDENTITY;" + Environment.NewLine +
@"" + Environment.NewLine +
@"	                    SELECT @xStorageID = xStorageID" + Environment.NewLine +
@"			                    ,@xIBStoragePath = xFullPath " + Environment.NewLine +
@"			                    ,@xMaskPath = xMaskPath " + Environment.NewLine +
@"	                    FROM dbo.fxfn_Storage_get(@xUserID,N'103.MESSAGE.INBOUND',-1);" + Environment.NewLine +
@"	" + Environment.NewLine +
@"	                    RETURN;" + Environment.NewLine +
@"                    END";
                // OBJECT_ID with type 'P' matches only a stored procedure of this name, so on a
                // fresh database the test is false and the batch does nothing. Dropping and
                // re-creating, rather than using ALTER PROCEDURE, also discards any permissions
                // granted directly on the old procedure.
                GenSql1.Add("IF OBJECT_ID ( 'fxsp_Msg_IB_cr', 'P' ) IS NOT NULL \r\n" +
                                    "                                    DROP PROCEDURE [dbo].[fxsp_Msg_IB_cr] ");
                // If no user is named SYS-RECEIVE, the SELECT leaves @xUserID NULL. That NULL is
                // then passed to fxfn_DomainID_get, stored in xUserID and given to
                // fxfn_Storage_get. If the storage function returns no row, the procedure does not
                // assign the three storage outputs. The CREATE batch goes second so it runs only
                // after the drop has removed any earlier definition.
                GenSql1.Add(GenSql2);
		        // The list always holds exactly two entries. Running only the second one on a
		        // database where the procedure already exists fails with an object-already-exists
		        // error.
		        return GenSql1;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion
        #region MsgOwnerupd_Create
        public static List<string> MsgOwnerupd_Create()
        {
            try
            {
                List<string> GenSql1=new List<string>();
                // Example: type 3 for user 5, message 10 and user message 20 sets xIsPrinted = 1
                // on every owners row with exactly those three values and leaves xIsSave and
                // xIsForwarded as they were. The three IF blocks are independent, but since
                // @xUpdateType holds a single value, at most one of them runs per call.
                string GenSql2="CREATE PROCEDURE [dbo].[fxsp_Msg_Owner_upd] " + Environment.NewLine +
@"                                    (" + Environment.NewLine +
@"                                        @xUserID bigint" + Environment.NewLine +
@"                                        ,@xMessageID bigint" + Environment.NewLine +
@"                                        ,@xUserMsgID bigint" + Environment.NewLine +
@"                                        ,@xUpdateType int" + Environment.NewLine +
@"                                    )" + Environment.NewLine +
@"                                    WITH ENCRYPTION AS " + Environment.NewLine +
@"                                    BEGIN" + Environment.NewLine +
@"	                                SET NOCOUNT ON; " + Environment.NewLine +
@"" + Environment.NewLine +
@"	                                IF (@xUpdateType = 1) begin " + Environment.NewLine +
@"		                                UPDATE [dbo].[fxtb_Messages_Owners] WITH (ROWLOCK)" + Environment.NewLine +
@"		                                    SET xIsSave = 1" + Environment.NewLine +
@"		                                WHERE xUserID = @xUserID AND xMessageID = @xMessageID AND xUserMsgID = @xUserMsgID;" + Environment.NewLine +
@"	                                END" + Environment.NewLine +
@"" + Environment.NewLine +
@"                                    IF (@xUpdateType = 2) begin " + Environment.NewLine +
@"		                                UPDATE [dbo].[fxtb_Messages_Owners] WITH (ROWLOCK)" + Environment.NewLine +
@"		                                    SET xIsForwarded = 1" + Environment.NewLine +
@"		                                WHERE xUserID = @xUserID AND xMessageID = @xMessageID AND xUserMsgID = @xUserMsgID;" + Environment.NewLine +
@"	                                END" + Environment.NewLine +
@"" + Environment.NewLine +
@"                                    IF (@xUpdateType = 3) begin " + Environment.NewLine +
@"		                                UPDATE [dbo].[fxtb_Messages_Owners] WITH (ROWLOCK)" + Environment.NewLine +
@"		                                    SET xIsPrinted = 1" + Environment.NewLine +
@"		                                WHERE xUserID = @xUserID AND xMessageID = @xMessageID AND xUserMsgID = @xUserMsgID;" + Environment.NewLine +
@"	                                END" + Environment.NewLine +
@"                                    END";
                // The drop is its own batch ahead of the CREATE, as in the other methods.
                GenSql1.Add("IF OBJECT_ID ( 'fxsp_Msg_Owner_upd', 'P' ) IS NOT NULL \r\n" +
                                    "                                    DROP PROCEDURE [dbo].[fxsp_Msg_Owner_upd] ");
                GenSql1.Add(GenSql2);
		        return GenSql1;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion
        #region MsgPriorityreset_Create
        public static List<string> MsgPriorityreset_Create()
        {
            try
            {
                List<string> GenSql1=new List<string>();
                // How the test in the generated body decides: ISNULL(@xPriority,'') returns an
                // int, so '' converts to 0 and a NULL priority becomes 0, and comparing with '' is
                // then comparing with 0. Traces: NULL gives 0 <> 0, which is false, and NULL > 0,
                // which is unknown, so the result is 962. A priority of 0 fails both tests, so
                // 962. A priority of 60 passes. A priority of -5 passes the first test, so the
                // negative value is written. In effect, any non-NULL, nonzero priority is stored.
                string GenSql2="CREATE PROCEDURE [dbo].[fxsp_Msg_Priority_reset] " + Environment.NewLine +
@"                                        ( " + Environment.NewLine +
@"	                                        @xMessageID bigint " + Environment.NewLine +
@"	                                        ,@xPriority int " + Environment.NewLine +
@"	                                        ,@xResultID int OUTPUT " + Environment.NewLine +
@"                                        ) " + Environment.NewLine +
@"                                        WITH ENCRYPTION AS " + Environment.NewLine +
@"                                        BEGIN" + Environment.NewLine +
@"	                                        SET NOCOUNT ON;  " + Environment.NewLine +
@"	                                        SET @xResultID = 961;" + Environment.NewLine +
@"                	" + Environment.NewLine +
@"	                                        IF (ISNULL(@xPriority,'') <> '' OR @xPriority > 0) begin " + Environment.NewLine +
@"		                                        UPDATE dbo.fxtb_Messages WITH (ROWLOCK) " + Environment.NewLine +
@"		                                        SET xPriority = @xPriority " + Environment.NewLine +
@"		                                        WHERE xMessageID = @xMessageID;" + Environment.NewLine +
@"	                                        end	" + Environment.NewLine +
@"	                                        ELSE " + Environment.NewLine +
@"		                                        SET @xResultID = 962;" + Environment.NewLine +
@"                	" + Environment.NewLine +
@"	                                        RETURN;" + Environment.NewLine +
@"                                        END";
                GenSql1.Add("IF OBJECT_ID ( 'fxsp_Msg_Priority_reset', 'P' ) IS NOT NULL \r\n" +
                                    "                                    DROP PROCEDURE [dbo].[fxsp_Msg_Priority_reset] ");
                GenSql1.Add(GenSql2);
		        return GenSql1;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion
        #region NotifyShadowRec_Alter
        public static List<string> NotifyShadowRec_Alter()
        {
            try
            {
                List<string> GenSql1=new List<string>();
                // The notify type chooses the codes and template config keys. By default the first
                // row uses N'MRS' with TEMPLATE.NOTIFY.MRS and the second uses N'MRF' with
                // TEMPLATE.NOTIFY.MRF, and the caller's @xMsgTransactID is kept. Type 'A' switches
                // both rows to MAR and replaces @xMsgTransactID with 9001. Type 'F' switches both
                // to MFR and replaces it with 9002. The second insert is skipped for 'A' and 'F',
                // so those types write at most one row per contact. A NULL type makes both <>
                // tests unknown, so it also gets no second row.
                string GenSql2="CREATE PROCEDURE [dbo].[fxsp_Notify_IB_Shadow_Rec_cr] " + Environment.NewLine +
@"                            ( " + Environment.NewLine +
@"	                            @xUserID bigint" + Environment.NewLine +
@"	                            ,@xMessageID bigint " + Environment.NewLine +
@"	                            ,@xMsgTransactID bigint " + Environment.NewLine +
@"	                            ,@xNotifyType varchar(2) " + Environment.NewLine +
@"                            )" + Environment.NewLine +
@"                            WITH ENCRYPTION AS " + Environment.NewLine +
@"                            BEGIN " + Environment.NewLine +
@"	                            DECLARE @xDisplayName nvarchar(100);" + Environment.NewLine +
@"	                            DECLARE @xCompName nvarchar(200);" + Environment.NewLine +
@"	                            DECLARE @xAddressTypeID tinyint;" + Environment.NewLine +
@"	                            DECLARE @xDisplayAddress nvarchar(255); " + Environment.NewLine +
@"	                            DECLARE @xCanonicalAddress nvarchar(255);" + Environment.NewLine +
@"	                            DECLARE @xNotifyCursor Cursor; " + Environment.NewLine +
@"	                            DECLARE @xMRF int; " + Environment.NewLine +
@"	                            DECLARE @xMRS int;" + Environment.NewLine +
@"	                            DECLARE @xNotifyDefCode1 nvarchar(5);" + Environment.NewLine +
@"	                            DECLARE @xNotifyDefCode2 nvarchar(5);" + Environment.NewLine +
@"	                            DECLARE @xConfigID1 nvarchar(255);" + Environment.NewLine +
@"	                            DECLARE @xConfigID2 nvarchar(255);" + Environment.NewLine +
@"" + Environment.NewLine +
@"	                            SET @xNotifyDefCode1 = N'MRS';" + Environment.NewLine +
@"	                            SET @xNotifyDefCode2 = N'MRF'; " + Environment.NewLine +
@"	                            SET @xConfigID1 = N'TEMPLATE.NOTIFY.MRS';" + Environment.NewLine +
@"	                            SET @xConfigID2 = N'TEMPLATE.NOTIFY.MRF';" + Environment.NewLine +
@"" + Environment.NewLine +
@"	                            IF (@xNotifyType = 'A') begin " + Environment.NewLine +
@"		                            SET @xNotifyDefCode1 = N'MAR';" + Environment.NewLine +
@"		                            SET @xNotifyDefCode2 = N'MAR'; " + Environment.NewLine +
@"		                            SET @xConfigID1 = N'TEMPLATE.NOTIFY.MAR';" + Environment.NewLine +
@"		                            SET @xConfigID2 = N'TEMPLATE.NOTIFY.MAR'; " + Environment.NewLine +
@"		                            SET @xMsgTransactID = 9001;" + Environment.NewLine +
@"	                            end " + Environment.NewLine +
@"" + Environment.NewLine +
@"	                            IF (@xNotifyType = 'F') begin " + Environment.NewLine +
@"		                            SET @xNotifyDefCode1 = N'MFR';" + Environment.NewLine +
@"		                            SET @xNotifyDefCode2 = N'MFR'; " + Environment.NewLine +
@"		                            SET @xConfigID1 = N'TEMPLATE.NOTIFY.MFR';" + Environment.NewLine +
@"		                            SET @xConfigID2 = N'TEMPLATE.NOTIFY.MFR'; " + Environment.NewLine +
@"		                            SET @xMsgTransactID = 9002;" + Environment.NewLine +
@"	                            end" + Environment.NewLine +
@"	" + Environment.NewLine +
@"	                            SELECT @xMRF = dbo.fxfn_User_Cfg_get(@xUserID,N'USER.MSG.RECEIVE.FAIL');" + Environment.NewLine +
@"	                            SELECT @xMRS = dbo.fxfn_User_Cfg_get(@xUserID,N'USER.MSG.RECEIVE.SUCCESS');" + Environment.NewLine +
@"" + Environment.NewLine +
@"	                            SET @xNotifyCursor = CURSOR LOCAL FOR " + Environment.NewLine +
@"		                            SELECT a.xDisplayName " + Environment.NewLine +
@"				                            ,c.xValue AS xCompName" + Environment.NewLine +
@"				                            ,a.xAddressTypeID " + Environment.NewLine +
@"				                            ,a.xDisplayAddress " + Environment.NewLine +
@"				                            ,a.xCanonicalAddress " + Environment.NewLine +
@"		                            FROM fxvw_contacts_private a WITH (NOLOCK)" + Environment.NewLine +
@"                                    LEFT JOIN fxtb_Users_Cfg c ON c.xUserID = @xUserID AND xConfigID = 'COMPANY.NAME'" + Environment.NewLine +
@"		                            WHERE a.xuserid = @xUserID " + Environment.NewLine +
@"                            --				AND a.xIsPrimary = 1" + Environment.NewLine +
@"				                            AND a.xIsSelfContact = 1 " + Environment.NewLine +
@"				                            AND a.xUseInInboundNotify = 1 " + Environment.NewLine +
@"				                            AND a.xAddressTypeID <> 10" + Environment.NewLine +
@"		                            ORDER BY a.xAddressID" + Environment.NewLine +
@"" + Environment.NewLine +
@"	                            OPEN @xNotifyCursor " + Environment.NewLine +
@"		                            FETCH NEXT FROM @xNotifyCursor " + Environment.NewLine +
@"		                            INTO @xDisplayName " + Environment.NewLine +
@"				                            ,@xCompName " + Environment.NewLine +
@"				                            ,@xAddressTypeID " + Environment.NewLine +
@"				                            ,@xDisplayAddress " + Environment.NewLine +
@"				                            ,@xCanonicalAddress " + Environment.NewLine +
@"		                            WHILE @@FETCH_STATUS = 0 " + Environment.NewLine +
@"		                            begin" + Environment.NewLine +
@"			                            IF (@xMRS = 1) " + Environment.NewLine +
@"			                            begin " + Environment.NewLine +
@"				                            INSERT INTO dbo.fxtb_Notify_Shadow_Rec " + Environment.NewLine +
@"				                            ( " + Environment.NewLine +
@"					                            xCrDate " + Environment.NewLine +
@"					                            ,xDomainID " + Environment.NewLine +
@"					                            ,xUserID " + Environment.NewLine +
@"					                            ,xNotifyDefCode " + Environment.NewLine +
@"					                            ,xMessageID " + Environment.NewLine +
@"					                            ,xMsgTransactID " + Environment.NewLine +
@"					                            ,xTemplateID " + Environment.NewLine +
@"					                            ,xRecpCompName" + Environment.NewLine +
@"					                            ,xRecpName " + Environment.NewLine +
@"					                            ,xDisplayAddress " + Environment.NewLine +
@"					                            ,xCanonicalAddress " + Environment.NewLine +
@"					                            ,xAddressTypeID " + Environment.NewLine +
@"				                            ) " + Environment.NewLine +
@"				                            VALUES " + Environment.NewLine +
@"				                            ( " + Environment.NewLine +
@"					                            GETUTCDATE() " + Environment.NewLine +
@"					                            ,dbo.fxfn_DomainID_get(@xUserID) " + Environment.NewLine +
@"					                            ,@xUserID " + Environment.NewLine +
@"					                            ,@xNotifyDefCode1 " + Environment.NewLine +
@"					                            ,@xMessageID " + Environment.NewLine +
@"					                            ,@xMsgTransactID " + Environment.NewLine +
@"					                            ,CONVERT(bigint,dbo.fxfn_User_Cfg_get(@xUserID,@xConfigID1)) " + Environment.NewLine +
@"					                            ,@xCompName " + Environment.NewLine +
@"					                            ,@xDisplayName " + Environment.NewLine +
@"					                            ,@xDisplayAddress " + Environment.NewLine +
@"					                            ,@xCanonicalAddress " + Environment.NewLine +
@"					                            ,@xAddressTypeID " + Environment.NewLine +
@"				                            );" + Environment.NewLine +
@"			                            end " + Environment.NewLine +
@"" + Environment.NewLine +
@"			                            IF (@xMRF = 1) begin " + Environment.NewLine +
@"				                            IF (@xNotifyType <> 'A' AND @xNotifyType <> 'F') begin " + Environment.NewLine +
@"					                            INSERT INTO dbo.fxtb_Notify_Shadow_Rec " + Environment.NewLine +
@"					                            ( " + Environment.NewLine +
@"						                            xCrDate " + Environment.NewLine +
@"						                            ,xDomainID " + Environment.NewLine +
@"						                            ,xUserID " + Environment.NewLine +
@"						                            ,xNotifyDefCode " + Environment.NewLine +
@"						                            ,xMessageID " + Environment.NewLine +
@"						                            ,xMsgTransactID " + Environment.NewLine +
@"						                            ,xTemplateID " + Environment.NewLine +
@"						                            ,xRecpCompName" + Environment.NewLine +
@"						                            ,xRecpName " + Environment.NewLine +
@"						                            ,xDisplayAddress " + Environment.NewLine +
@"						                            ,xCanonicalAddress " + Environment.NewLine +
@"						                            ,xAddressTypeID " + Environment.NewLine +
@"					                            ) " + Environment.NewLine +
@"					                            VALUES " + Environment.NewLine +
@"					                            ( " + Environment.NewLine +
@"						                            GETUTCDATE() " + Environment.NewLine +
@"						                            ,dbo.fxfn_DomainID_get(@xUserID) " + Environment.NewLine +
@"						                            ,@xUserID " + Environment.NewLine +
@"						                            ,@xNotifyDefCode2 " + Environment.NewLine +
@"						                            ,@xMessageID " + Environment.NewLine +
@"						                            ,@xMsgTransactID " + Environment.NewLine +
@"						                            ,CONVERT(bigint,dbo.fxfn_User_Cfg_get(@xUserID,@xConfigID2)) " + Environment.NewLine +
@"						                            ,@xCompName " + Environment.NewLine +
@"						                            ,@xDisplayName " + Environment.NewLine +
@"						                            ,@xDisplayAddress " + Environment.NewLine +
@"						                            ,@xCanonicalAddress " + Environment.NewLine +
@"						                            ,@xAddressTypeID " + Environment.NewLine +
@"					                            );" + Environment.NewLine +
@"				                            end" + Environment.NewLine +
@"			                            end	" + Environment.NewLine +
@"" + Environment.NewLine +
@"			                            FETCH NEXT FROM @xNotifyCursor " + Environment.NewLine +
@"			                            INTO @xDisplayName " + Environment.NewLine +
@"					                            ,@xCompName " + Environment.NewLine +
@"					                            ,@xAddressTypeID " + Environment.NewLine +
@"					                            ,@xDisplayAddress " + Environment.NewLine +
@"					                            ,@xCanonicalAddress " + Environment.NewLine +
@"		                            end" + Environment.NewLine +
@"	                            CLOSE @xNotifyCursor" + Environment.NewLine +
@"	                            DEALLOCATE @xNotifyCursor" + Environment.NewLine +
@"" + Environment.NewLine +
@"	                            RETURN;" + Environment.NewLine +
@"                            END";
                // Contacts come from fxvw_contacts_private: rows that belong to the user, are
                // marked as self contact and as used in inbound notify, and have an address type
                // other than 10, read in xAddressID order. The LEFT JOIN to fxtb_Users_Cfg keeps
                // contacts when the user has no COMPANY.NAME setting and leaves the company name
                // NULL. xTemplateID is the template setting converted to bigint, so a non-numeric
                // setting makes CONVERT raise a conversion error. Example: a plain type with both
                // settings at 1 and two contacts writes four rows.
                GenSql1.Add("IF OBJECT_ID ( 'fxsp_Notify_IB_Shadow_Rec_cr', 'P' ) IS NOT NULL \r\n" +
                                    "                                    DROP PROCEDURE [dbo].[fxsp_Notify_IB_Shadow_Rec_cr] ");
                // The cursor is declared LOCAL and is closed and deallocated before RETURN. Rows
                // are fetched one at a time until @@FETCH_STATUS is nonzero, so when no contact
                // matches, the loop body never runs and nothing is inserted.
                GenSql1.Add(GenSql2);
		        return GenSql1;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion
        #region OBRRAttemptget_Alter
        public static List<string> OBRRAttemptget_Alter()
        {
            try
            {
                // The transmit count filters only on @xMsgTransactID, so transmits of that
                // transaction over any route count toward the attempt number. With no active
                // attempts the count is 0 and the ELSE path runs; 0 < 0 is false, the descending
                // lookup finds nothing, and @xAttemptID stays 0. The middle path looks for
                // xAttemptNo equal to the count plus one. So with active attempts numbered 1 and 3
                // and one earlier transmit, it looks for number 2, finds none, and also leaves 0.
                List<string> GenSql1=new List<string>();
                // When the route has exactly one active attempt, that attempt is always used.
                // Otherwise the number of existing transmits for the transaction, plus one, picks
                // the attempt number. Once the count reaches the number of active attempts, the
                // highest-numbered active attempt is used. Example with three active attempts: 0
                // transmits picks attempt 1, 1 transmit picks attempt 2, and 5 transmits pick the
                // last attempt. @xAttemptID starts at 0; when no attempt matches, the UPDATE and
                // the final SELECT touch no rows, and the caller gets an empty result set. Both
                // counts are tinyint, so they hold only values from 0 to 255. xLastUsedDate is
                // stamped with the UTC time before the row is read back.
                string GenSql2="CREATE PROCEDURE [dbo].[fxsp_OBRR_Attempt_get] " + Environment.NewLine +
@"                            (  " + Environment.NewLine +
@"	                            @xMsgTransactID bigint" + Environment.NewLine +
@"	                            ,@xOBRouteID int 	" + Environment.NewLine +
@"                            ) " + Environment.NewLine +
@"                            WITH ENCRYPTION AS " + Environment.NewLine +
@"                            BEGIN " + Environment.NewLine +
@"	                            SET NOCOUNT ON;" + Environment.NewLine +
@"	                            DECLARE @xAttemptID int;" + Environment.NewLine +
@"	                            DECLARE @xCurrDate datetime;" + Environment.NewLine +
@"	                            DECLARE @xOBRRAttemptCount tinyint;" + Environment.NewLine +
@"	                            DECLARE @xCurrXmitCount tinyint;" + Environment.NewLine +
@"	" + Environment.NewLine +
@"	                            SET @xAttemptID = 0;" + Environment.NewLine +
@"	                            SET @xCurrDate = GETUTCDATE();" + Environment.NewLine +
@"	                            SET @xOBRRAttemptCount = 0;" + Environment.NewLine +
@"	                            SET @xCurrXmitCount = 0;" + Environment.NewLine +
@"	" + Environment.NewLine +
@"	                            SELECT @xOBRRAttemptCount = COUNT(*) " + Environment.NewLine +
@"	                            FROM dbo.fxtb_Route_OB_Rules_Attempts WITH (NOLOCK) " + Environment.NewLine +
@"	                            WHERE xOBRouteID = @xOBRouteID AND xIsActive = 1;" + Environment.NewLine +
@"	" + Environment.NewLine +
@"	                            IF (@xOBRRAttemptCount = 1) begin " + Environment.NewLine +
@"		                            SELECT TOP (1) @xAttemptID = xAttemptID " + Environment.NewLine +
@"		                            FROM dbo.fxtb_Route_OB_Rules_Attempts WITH (NOLOCK) " + Environment.NewLine +
@"		                            WHERE xOBRouteID = @xOBRouteID AND xIsActive = 1 " + Environment.NewLine +
@"		                            ORDER BY xAttemptNo ASC;" + Environment.NewLine +
@"	                            end" + Environment.NewLine +
@"" + Environment.NewLine +
@"	                            ELSE begin " + Environment.NewLine +
@"		                            SELECT @xCurrXmitCount = COUNT(*)  " + Environment.NewLine +
@"		                            FROM dbo.fxtb_Messages_Transmits_2 WITH (NOLOCK) " + Environment.NewLine +
@"		                            WHERE xMsgTransactID = @xMsgTransactID;" + Environment.NewLine +
@"" + Environment.NewLine +
@"		                            IF (@xCurrXmitCount < @xOBRRAttemptCount) begin " + Environment.NewLine +
@"			                            SELECT @xAttemptID = xAttemptID " + Environment.NewLine +
@"			                            FROM dbo.fxtb_Route_OB_Rules_Attempts WITH (NOLOCK) " + Environment.NewLine +
@"			                            WHERE xOBRouteID = @xOBRouteID AND xAttemptNo = (@xCurrXmitCount + 1) AND xIsActive = 1;" + Environment.NewLine +
@"		                            end" + Environment.NewLine +
@"" + Environment.NewLine +
@"		                            ELSE begin " + Environment.NewLine +
@"			                            SELECT TOP (1) @xAttemptID = xAttemptID " + Environment.NewLine +
@"			                            FROM dbo.fxtb_Route_OB_Rules_Attempts WITH (NOLOCK) " + Environment.NewLine +
@"			                            WHERE xOBRouteID = @xOBRouteID AND xIsActive = 1 " + Environment.NewLine +
@"			                            ORDER BY xAttemptNo DESC;" + Environment.NewLine +
@"		                            end" + Environment.NewLine +
@"	                            end" + Environment.NewLine +
@"" + Environment.NewLine +
@"	                            UPDATE dbo.fxtb_Route_OB_Rules_Attempts WITH (ROWLOCK) " + Environment.NewLine +
@"	                            SET xLastUsedDate = @xCurrDate " + Environment.NewLine +
@"	                            WHERE xAttemptID = @xAttemptID;" + Environment.NewLine +
@"" + Environment.NewLine +
@"	                            SELECT xAttemptID" + Environment.NewLine +
@"		                            ,xServerType" + Environment.NewLine +
@"		                            ,xAgentID" + Environment.NewLine +
@"		                            ,xServerIP" + Environment.NewLine +
@"		                            ,xPortAssignMethod" + Environment.NewLine +
@"		                            ,xBoardID" + Environment.NewLine +
@"		                            ,xPortID" + Environment.NewLine +
@"		                            ,xRmtUsn1" + Environment.NewLine +
@"		                            ,dbo.fxfn_Decrypt(xRmtPwd1) RmtPwd1" + Environment.NewLine +
@"		                            ,xRmtUsn2" + Environment.NewLine +
@"		                            ,dbo.fxfn_Decrypt(xRmtPwd2) RmtPwd2 " + Environment.NewLine +
@"	                            FROM dbo.fxtb_Route_OB_Rules_Attempts WITH (NOLOCK) " + Environment.NewLine +
@"	                            WHERE xAttemptID = @xAttemptID;" + Environment.NewLine +
@"" + Environment.NewLine +
@"	                            RETURN;" + Environment.NewLine +
@"                            END";
                // A COUNT above 255 does not fit the tinyint variables, so SQL Server raises an
                // arithmetic overflow error at that assignment and no attempt is returned.
                GenSql1.Add("IF OBJECT_ID ( 'fxsp_OBRR_Attempt_get', 'P' ) IS NOT NULL \r\n" +
                                    "                                    DROP PROCEDURE [dbo].[fxsp_OBRR_Attempt_get] ");
                GenSql1.Add(GenSql2);
		        return GenSql1;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion
        #region PurgeActionTrails_Create
        public static List<string> PurgeActionTrails_Create()
        {
            try
            {
                List<string> GenSql1=new List<string>();
                // Retention comes from xPurgeDay of the fxtb_Purge_Profiles row with xDomainID 0.
                // If that row is missing or its value is NULL, nothing is deleted, @xResultID is
                // 888888 and @xContinue stays 0. Otherwise the cutoff is GETUTCDATE() minus
                // xPurgeDay days, converted to date so the time of day is dropped. Example: with
                // xPurgeDay 30, rows before midnight at the start of the UTC day 30 days back are
                // removed, and rows from that day onward are kept. PRINT sends the untruncated
                // time as an informational message.
                string GenSql2="CREATE PROCEDURE [dbo].[fxsp_Purge_ActionTrails] " + Environment.NewLine +
@"                                    (" + Environment.NewLine +
@"	                                    @xResultID int OUTPUT," + Environment.NewLine +
@"	                                    @xContinue int OUTPUT" + Environment.NewLine +
@"                                    )" + Environment.NewLine +
@"                                    AS" + Environment.NewLine +
@"                                    BEGIN" + Environment.NewLine +
@"                                    SET NOCOUNT ON;" + Environment.NewLine +
@"                                    DECLARE @xDate datetime;" + Environment.NewLine +
@"                                    DECLARE @xPurgeDay int; " + Environment.NewLine +
@"                                    SELECT @xPurgeDay = xPurgeDay FROM dbo.fxtb_Purge_Profiles WITH(NOLOCK) WHERE xDomainID = 0;" + Environment.NewLine +
@"                                    SET @xContinue = 0;" + Environment.NewLine +
@"" + Environment.NewLine +
@"                                    IF (@xPurgeDay IS NOT NULL)	" + Environment.NewLine +
@"	                                    BEGIN" + Environment.NewLine +
@"	                                    BEGIN TRANSACTION" + Environment.NewLine +
@"	" + Environment.NewLine +
@"	                                    SET @xDate = DATEADD(day,-@xPurgeDay,GETUTCDATE());" + Environment.NewLine +
@"" + Environment.NewLine +
@"	                                    PRINT @xDate;" + Environment.NewLine +
@"	                                    DECLARE @xPurgeDate date;" + Environment.NewLine +
@"	                                    SET @xPurgeDate = CONVERT(date, @xDate);" + Environment.NewLine +
@"" + Environment.NewLine +
@"	                                    DELETE TOP (100000) " + Environment.NewLine +
@"	                                    FROM dbo.fxtb_ActionTrail_Logs " + Environment.NewLine +
@"	                                    WHERE xActionDate < @xPurgeDate;" + Environment.NewLine +
@"	" + Environment.NewLine +
@"	                                    COMMIT TRANSACTION;" + Environment.NewLine +
@"	                                    SET @xResultID = 1014;" + Environment.NewLine +
@"" + Environment.NewLine +
@"	                                    IF(EXISTS(SELECT xLogID FROM dbo.fxtb_ActionTrail_Logs WITH (NOLOCK) WHERE xActionDate < @xPurgeDate))" + Environment.NewLine +
@"	                                    BEGIN" + Environment.NewLine +
@"		                                    SET @xContinue = 1;" + Environment.NewLine +
@"	                                    END;" + Environment.NewLine +
@"" + Environment.NewLine +
@"	                                    END;" + Environment.NewLine +
@"                                    ELSE" + Environment.NewLine +
@"	                                    SET @xResultID = 888888;" + Environment.NewLine +
@"" + Environment.NewLine +
@"                                    END;";
                // The remaining-rows check runs after the commit, under NOLOCK. @xResultID is 1014
                // whenever the delete branch ran, even when no row qualified.
                GenSql1.Add("IF OBJECT_ID ( 'fxsp_Purge_ActionTrails', 'P' ) IS NOT NULL \r\n" +
                                    "                                    DROP PROCEDURE [dbo].[fxsp_Purge_ActionTrails] ");
                GenSql1.Add(GenSql2);
		        return GenSql1;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion
        #region PurgeErrorLogs_Create
        public static List<string> PurgeErrorLogs_Create()
        {
            try
            {
                List<string> GenSql1=new List<string>();
                // It reads the same domain 0 profile row as fxsp_Purge_ActionTrails, so both
                // procedures share one retention period and compute the same cutoff date when run
                // on the same UTC day. The remaining-rows test uses EXISTS on xRecUID, which stops
                // at the first qualifying row. A negative xPurgeDay moves the cutoff into the
                // future, making every row older than that future date eligible.
                string GenSql2="CREATE PROCEDURE [dbo].[fxsp_Purge_ErrorLogs] " + Environment.NewLine +
@"                                    (" + Environment.NewLine +
@"	                                    @xResultID int OUTPUT," + Environment.NewLine +
@"	                                    @xContinue int OUTPUT" + Environment.NewLine +
@"                                    )" + Environment.NewLine +
@"                                    AS" + Environment.NewLine +
@"                                    BEGIN" + Environment.NewLine +
@"                                    SET NOCOUNT ON;" + Environment.NewLine +
@"                                    DECLARE @xDate datetime;" + Environment.NewLine +
@"                                    DECLARE @xPurgeDay int; " + Environment.NewLine +
@"                                    SELECT @xPurgeDay = xPurgeDay FROM dbo.fxtb_Purge_Profiles WITH(NOLOCK) WHERE xDomainID = 0;" + Environment.NewLine +
@"                                    SET @xContinue = 0;" + Environment.NewLine +
@"" + Environment.NewLine +
@"                                    IF (@xPurgeDay IS NOT NULL)" + Environment.NewLine +
@"	                                    BEGIN" + Environment.NewLine +
@"	                                    BEGIN TRANSACTION" + Environment.NewLine +
@"	" + Environment.NewLine +
@"	                                    SET @xDate = DATEADD(day,-@xPurgeDay,GETUTCDATE());" + Environment.NewLine +
@"	                                    PRINT @xDate;" + Environment.NewLine +
@"	                                    DECLARE @xPurgeDate date;" + Environment.NewLine +
@"	                                    SET @xPurgeDate = CONVERT(date, @xDate);" + Environment.NewLine +
@"" + Environment.NewLine +
@"	                                    DELETE TOP (100000) " + Environment.NewLine +
@"	                                    FROM dbo.fxtb_ErrLog " + Environment.NewLine +
@"	                                    WHERE xCrDate < @xPurgeDate;" + Environment.NewLine +
@"" + Environment.NewLine +
@"	                                    COMMIT TRANSACTION;" + Environment.NewLine +
@"	                                    SET @xResultID = 1013;" + Environment.NewLine +
@"" + Environment.NewLine +
@"	                                    IF(EXISTS(SELECT xRecUID FROM dbo.fxtb_ErrLog WITH (NOLOCK) WHERE xCrDate < @xPurgeDate))" + Environment.NewLine +
@"	                                    BEGIN" + Environment.NewLine +
@"		                                    SET @xContinue = 1;" + Environment.NewLine +
@"	                                    END;" + Environment.NewLine +
@"" + Environment.NewLine +
@"	                                    END;" + Environment.NewLine +
@"                                    ELSE" + Environment.NewLine +
@"	                                    SET @xResultID = 888888;" + Environment.NewLine +
@"                                    END;";
                // The drop batch comes first here as well, and each call builds a new list.
                GenSql1.Add("IF OBJECT_ID ( 'fxsp_Purge_ErrorLogs', 'P' ) IS NOT NULL \r\n" +
                                    "                                    DROP PROCEDURE [dbo].[fxsp_Purge_ErrorLogs] ");
                GenSql1.Add(GenSql2);
		        return GenSql1;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion
        #endregion
    }
}
