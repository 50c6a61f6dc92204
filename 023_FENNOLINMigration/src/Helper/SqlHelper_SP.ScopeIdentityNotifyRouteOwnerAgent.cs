/*
 * Builds ALTER PROCEDURE texts for seven procedures, each by joining string fragments: notify
 * transactions, outbound routes, message owners, tracking fields, agent channels, agents and
 * address books. Each method creates new strings and shares no state with the others. Only the
 * notify script comes back as a list, and the rest return a plain string. The agent-channel script
 * calls fxsp_Route_OB_cr positionally, so its argument list is tied to the route script's
 * parameter list. The procedures hand back new identity values in two ways: some through OUTPUT
 * parameters, others as a one-row result set from SELECT.
 */
using System;
using System.Collections.Generic;

namespace FENNOLIN.Migration.Helper
{
    /// <summary>
    /// Each method returns the text of one ALTER PROCEDURE statement. The statements redefine
    /// existing stored procedures so that new identity values are read with SCOPE_IDENTITY, which
    /// ignores identities made by triggers or other scopes. Every script uses WITH ENCRYPTION, so
    /// after it runs the procedure text cannot be read back from the catalog views. Each string
    /// must run as a separate batch, against a database where the procedure already exists.
    /// </summary>
    public partial class SqlHelper_SP
    {
        public static List<String> Msg_Notify_Transact_Cr_Alter01_ScopeIdentity()
        {
            // The catch only rethrows, so any exception leaves this method unchanged, with its
            // original stack trace.
            try
            {
                // The parts are concatenated with no separator, so every part except the last must
                // end in "\r\n". Otherwise the last token of one part runs into the first token of
                // the next.
                var list = new List<string>();

                //-----------Part 1------
                String str1 = "ALTER PROCEDURE [dbo].[fxsp_Msg_Notify_Transact_cr]  " + "\r\n" +
                    "                    (" + "\r\n" +
                    "	                    @xUserID bigint " + "\r\n" +
                    "	                    ,@xMessageID bigint " + "\r\n" +
                    "	                    ,@xParentMsgTransactID bigint " + "\r\n" +
                    "	                    ,@xTemplateID bigint " + "\r\n" +
                    "	                    ,@xRecpCompName nvarchar(200) " + "\r\n" +
                    "	                    ,@xRecpName nvarchar(100) " + "\r\n" +
                    "	                    ,@xMsgDisplayAddr nvarchar(255) " + "\r\n" +
                    "	                    ,@xMsgCanonicalAddr nvarchar(255) " + "\r\n" +
                    "	                    ,@xAddressTypeID int " + "\r\n" +
                    "	                    ,@xDocumentID bigint" + "\r\n" +
                    "	                    ,@xNotifyID bigint " + "\r\n" +
                    "	                    ,@xDomainID bigint" + "\r\n" +
                    "	                    ,@xNotifyByUserID bigint " + "\r\n" +
                    "	                    ,@xMsgTransactID bigint OUTPUT " + "\r\n" +
                    "	                    ,@xIsNotifyTransaction bit OUTPUT " + "\r\n" +
                    "                    )" + "\r\n" +
                    "                    WITH ENCRYPTION AS " + "\r\n" +
                    "                    BEGIN" + "\r\n" +
                    "	                    SET NOCOUNT ON;" + "\r\n" +
                    "	                    DECLARE @xFaxCleansedAddr nvarchar(50); " + "\r\n" +
                    "	                    DECLARE @xAddrFormatType nvarchar(50);" + "\r\n" +
                    "	                    SET @xIsNotifyTransaction = 1;" + "\r\n" +
                    "	                    SET @xFaxCleansedAddr = '';" + "\r\n" +
                    "" + "\r\n";
                //-----------Part 2------
                String str2 = "	                    IF (@xAddressTypeID = 2 OR @xAddressTypeID = 9) begin " + "\r\n" +
                    "		                    SET @xAddrFormatType = N'TIF';" + "\r\n" +
                    "		                    SET @xFaxCleansedAddr = dbo.fxfn_Cleaner_Str(@xMsgCanonicalAddr); " + "\r\n" +
                    "	                    end" + "\r\n" +
                    "	                    ELSE " + "\r\n" +
                    "		                    SET @xAddrFormatType = dbo.fxfn_Split_CanonicalAddr_FMT(@xMsgCanonicalAddr);" + "\r\n" +
                    "	" + "\r\n" +
                    "	                    INSERT INTO dbo.fxtb_Messages_Transacts " + "\r\n" +
                    "	                    ( " + "\r\n" +
                    "		                    xMessageID " + "\r\n" +
                    "		                    ,xCrDate " + "\r\n" +
                    "		                    ,xTemplateID" + "\r\n" +
                    "		                    ,xTransactAsTypeID" + "\r\n" +
                    "		                    ,xTransactStatus " + "\r\n" +
                    "		                    ,xRecpCompName " + "\r\n" +
                    "		                    ,xRecpName " + "\r\n" +
                    "		                    ,xMsgDisplayAddr " + "\r\n" +
                    "		                    ,xMsgCanonicalAddr" + "\r\n" +
                    "		                    ,xAddrFormatType 	" + "\r\n" +
                    "		                    ,xAddressTypeID " + "\r\n" +
                    "		                    ,xBaseAddrTypeID" + "\r\n" +
                    "		                    ,xIsNotifyTransaction" + "\r\n" +
                    "		                    ,xParentMsgTransactID" + "\r\n" +
                    "		                    ,xLocalCSID " + "\r\n" +
                    "		                    ,xFaxCleansedAddr" + "\r\n" +
                    "		                    ,xDocumentID" + "\r\n" +
                    "		                    ,xNotifyID " + "\r\n" +
                    "		                    ,xNotifyUserID " + "\r\n" +
                    "		                    ,xNotifyDomainID " + "\r\n" +
                    "		                    ,xNotifyByUserID  " + "\r\n" +
                    "	                    ) " + "\r\n" +
                    "	                    VALUES " + "\r\n" +
                    "	                    (" + "\r\n" +
                    "		                    @xMessageID " + "\r\n" +
                    "		                    ,GETUTCDATE()  " + "\r\n" +
                    "		                    ,@xTemplateID" + "\r\n" +
                    "		                    ,301" + "\r\n" +
                    "		                    ,3" + "\r\n" +
                    "		                    ,@xRecpCompName " + "\r\n" +
                    "		                    ,@xRecpName " + "\r\n" +
                    "		                    ,@xMsgDisplayAddr " + "\r\n" +
                    "		                    ,@xMsgCanonicalAddr " + "\r\n" +
                    "		                    ,@xAddrFormatType " + "\r\n" +
                    "		                    ,@xAddressTypeID " + "\r\n" +
                    "		                    ,dbo.fxfn_BaseAddrTypeID_get(@xAddressTypeID)" + "\r\n" +
                    "		                    ,@xIsNotifyTransaction" + "\r\n" +
                    "		                    ,@xParentMsgTransactID" + "\r\n" +
                    "		                    ,dbo.fxfn_CfgValue_get(@xUserID,N'FAX.SEND.LOCAL.CSID')" + "\r\n" +
                    "		                    ,@xFaxCleansedAddr " + "\r\n" +
                    "		                    ,@xDocumentID" + "\r\n" +
                    "		                    ,@xNotifyID " + "\r\n" +
                    "		                    ,@xUserID " + "\r\n" +
                    "		                    ,@xDomainID " + "\r\n" +
                    "		                    ,@xNotifyByUserID " + "\r\n" +
                    "	                    );" + "\r\n" +
                    "" + "\r\n";

                //-----------Part 3------
                String str3 = "	                    SET @xMsgTransactID = SCOPE_IDENTITY();" + "\r\n" +
                    "" + "\r\n" +
                    "	                    DELETE FROM dbo.fxtb_Notify_Shadow_Rec WHERE xNotifyID = @xNotifyID AND xMsgTransactID IN (9001,9002);" + "\r\n" +
                    "" + "\r\n" +
                    "	                    RETURN;" + "\r\n" +
                    "                    END";

                // Each script must run as its own batch: ALTER PROCEDURE has to be the first
                // statement of a batch, so the three parts are joined into one string with no
                // batch separator and added as a single list element.
                list.Add(str1 + str2 + str3);
                // Callers iterate the list. Adding a second element adds a second batch, which
                // runs after the first.
                return list;
            }
            catch { throw; }

        }
        public static string Route_OB_Cr_Alter01_ScopeIdentity()
        {
            // Each fragment ends with "\r\n", so str0 + str1 joins on a line break. The script is
            // one ALTER batch with no separator, so it must run on its own.
            String str0 = "ALTER PROCEDURE [dbo].[fxsp_Route_OB_cr] " + "\r\n" +
                "            ( " + "\r\n" +
                "	            @xIsActive bit " + "\r\n" +
                "	            ,@xPriority int " + "\r\n" +
                "	            ,@xRouteByString nvarchar(1000) " + "\r\n" +
                "	            ,@xServerType int " + "\r\n" +
                "	            ,@xFaxServerIP nvarchar(50)\r\n" +
                "	            ,@xAgentID int " + "\r\n" +
                "	            ,@xPortAssignMethod nvarchar(15)\r\n" +
                "	            ,@xPortID int " + "\r\n" +
                "	            ,@xIsRestrict bit " + "\r\n" +
                "	            ,@xValidDay nvarchar(15) " + "\r\n" +
                "	            ,@xValidBeginTime nvarchar(5) " + "\r\n" +
                "	            ,@xValidEndTime nvarchar(5) " + "\r\n" +
                "	            ,@xRmtUsn1 nvarchar(100) " + "\r\n" +
                "	            ,@xRmtPwd1 nvarchar(50)" + "\r\n" +
                "	            ,@xRmtUsn2 nvarchar(100) " + "\r\n" +
                "	            ,@xRmtPwd2 nvarchar(50) " + "\r\n" +
                "	            ,@xOverridePriorityEnable bit " + "\r\n" +
                "	            ,@xOverridePriority int" + "\r\n" +
                "	            ,@xResultID int OUTPUT" + "\r\n" +
                "            ) " + "\r\n" +
                "            WITH ENCRYPTION AS " + "\r\n" +
                "            BEGIN " + "\r\n" +
                "	            SET NOCOUNT ON; " + "\r\n" +
                "	            SET @xResultID = 730;" + "\r\n" +
                "	            DECLARE @xRouteExprSrch1 nvarchar(255); " + "\r\n" +
                "	            DECLARE @xServerIP nvarchar(50); " + "\r\n" +
                "	            DECLARE @xBoardID varchar(125);" + "\r\n" +
                "	            DECLARE @xOBRouteID int;" + "\r\n" +
                "" + "\r\n";

            // Optional route fields are stored as '' when NULL, and the override fields default to
            // 0 and 50. Passing NULL for them is accepted without error.
            String str1 = "	            SET @xOBRouteID = -1;" + "\r\n" +
                "	" + "\r\n" +
                "	            IF (@xServerType = 2) begin " + "\r\n" +
                "		            SET @xServerIP = @xFaxServerIP; " + "\r\n" +
                "	            end " + "\r\n" +
                "	            ELSE begin " + "\r\n" +
                "		            SELECT @xServerIP = a.xServerIP " + "\r\n" +
                "				            ,@xBoardID = c.xModuleNo " + "\r\n" +
                "		            FROM dbo.fxtb_Agents a WITH (NOLOCK) " + "\r\n" +
                "				            LEFT JOIN dbo.fxtb_Agents_Channels c WITH (NOLOCK) ON (a.xAgentID = c.xAgentID) " + "\r\n" +
                "		            WHERE a.xAgentID = @xAgentID " + "\r\n" +
                "				            AND c.xPortNo =" + " @xPortID; " + "\r\n" +
                "	" + "\r\n" +
                "		            IF (@xPortID >= 9999) begin " + "\r\n" +
                "			            SELECT @xServerIP = a.xServerIP " + "\r\n" +
                "			            FROM dbo.fxtb_Agents a WITH (NOLOCK) " + "\r\n" +
                "			            WHERE a.xAgentID = @xAgentID;" + "\r\n" +
                "" + "\r\n" +
                "			            SET @xBoardID = N'';" + "\r\n" +
                "		            end" + "\r\n" +
                "	            end" + "\r\n" +
                "" + "\r\n" +
                "	            INSERT INTO dbo.fxtb_Route_OB_Rules " + "\r\n" +
                "	            ( " + "\r\n" +
                "		            xCrDate" + "\r\n" +
                "		            ,xIsActive" + "\r\n" +
                "		            ,xPriority " + "\r\n" +
                "		            ,xRouteTypeID1 " + "\r\n" +
                "		            ,xRouteExpr1 " + "\r\n" +
                "		            ,xRouteExprSrch1" + "\r\n" +
                "		            ,xRouteByString  " + "\r\n" +
                "		            ,xServerType " + "\r\n" +
                "		            ,xAgentID " + "\r\n" +
                "		            ,xServerIP " + "\r\n" +
                "		            ,xPortAssignMethod" + "\r\n" +
                "		            ,xBoardID" + "\r\n" +
                "		            ,xPortID" + "\r\n" +
                "		            ,xIsRestrict " + "\r\n" +
                "		            ,xValidDay " + "\r\n" +
                "		            ,xValidBeginTime " + "\r\n" +
                "		            ,xValidEndTime " + "\r\n" +
                "		            ,xRmtUsn1 " + "\r\n" +
                "		            ,xRmtPwd1" + "\r\n" +
                "		            ,xRmtUsn2" + "\r\n" +
                "		            ,xRmtPwd2 " + "\r\n" +
                "		            ,xOverridePriorityEnable " + "\r\n" +
                "		            ,xOverridePriority" + "\r\n" +
                "	            ) " + "\r\n" +
                "	            VALUES " + "\r\n" +
                "	            (	" + "\r\n" +
                "		            GETUTCDATE() " + "\r\n" +
                "		            ,@xIsActive" + "\r\n" +
                "		            ,@xPriority " + "\r\n" +
                "		            ,'' " + "\r\n" +
                "		            ,'' " + "\r\n" +
                "		            ,''" + "\r\n" +
                "		            ,@xRouteByString   " + "\r\n" +
                "		            ,@xServerType " + "\r\n" +
                "		            ,@xAgentID " + "\r\n" +
                "		            ,@xServerIP " + "\r\n" +
                "		            ,ISNULL(@xPortAssignMethod,'')" + "\r\n" +
                "		            ,ISNULL(@xBoardID,'') " + "\r\n" +
                "		            ,ISNULL(@xPortID,'')  " + "\r\n" +
                "		            ,@xIsRestrict " + "\r\n" +
                "		            ,ISNULL(@xValidDay,'') " + "\r\n" +
                "		            ,ISNULL(@xValidBeginTime,'') " + "\r\n" +
                "		            ,ISNULL(@xValidEndTime,'') " + "\r\n" +
                "		            ,ISNULL(@xRmtUsn1,'')" + "\r\n" +
                "		            ,ISNULL(dbo.fxfn_Encrypt(@xRmtPwd1),NULL) " + "\r\n" +
                "		            ,ISNULL(@xRmtUsn2,'') " + "\r\n" +
                "		            ,ISNULL(dbo.fxfn_Encrypt(@xRmtPwd2),NULL) " + "\r\n" +
                "		            ,ISNULL(@xOverridePriorityEnable,0) " + "\r\n" +
                "		            ,ISNULL(@xOverridePriority,50)" + "\r\n" +
                "	            );" + "\r\n" +
                "" + "\r\n" +
                "	            IF (@@ERROR <> 0) " + "\r\n" +
                "		            SET @xResultID = 731;" + "\r\n" +
                "	" + "\r\n" +
                "	            SET @xOBRouteID = SCOPE_IDENTITY();" + "\r\n" +
                "	            SELECT @xOBRouteID;" + "\r\n" +
                "	" + "\r\n" +
                "	            RETURN;" + "\r\n" +
                "            END";
            // Returns one string for one batch. Unlike the notify script, this one is not wrapped
            // in a list.
            return str0 + str1;
        }
        /// <summary>
        /// The procedure inserts one owner row for the user and message. The domain comes from
        /// fxfn_DomainID_get and becomes 0 when that returns NULL. xGrantByUserID becomes -1 when
        /// no granting user is passed, and xProcessSignID is always 1. The new row's identity is
        /// sent back as a one-row result set rather than an OUTPUT parameter. Callers must read it
        /// from the result, and there is no result code to check. Without SET NOCOUNT ON placed
        /// ahead of the declarations it would make no difference, because the insert follows it.
        /// </summary>
        public static string Msg_Owner_Cr_Alter01_SCOPEIDENTITY()
        {
            // @xGrantByUserID has a default of NULL, so callers may leave it out. The other
            // parameters have no default and must be passed.
            return "ALTER PROCEDURE [dbo].[fxsp_Msg_Owner_cr] " + "\r\n" +
                "                    ( " + "\r\n" +
                "	                    @xUserID bigint " + "\r\n" +
                "	                    ,@xMessageID bigint " + "\r\n" +
                "	                    ,@xGrantOwnerType int" + "\r\n" +
                "	                    ,@xFolderID int " + "\r\n" +
                "	                    ,@xGrantByUserID bigint = NULL " + "\r\n" +
                "                    ) " + "\r\n" +
                "                    WITH ENCRYPTION AS " + "\r\n" +
                "                    BEGIN " + "\r\n" +
                "	                    DECLARE @xProcessSignID int;" + "\r\n" +
                "	                    DECLARE @xMsgTypeID int;" + "\r\n" +
                "	                    DECLARE @xInitOwner bigint;" + "\r\n" +
                "	                    DECLARE @xIsNew bit;" + "\r\n" +
                "	                    DECLARE @xOwnProcessSignID int;" + "\r\n" +
                "	                    DECLARE @xUserMsgID bigint; " + "\r\n" +
                "" + "\r\n" +
                "	                    SET NOCOUNT ON;" + "\r\n" +
                "	                    SET @xProcessSignID = 1;" + "\r\n" +
                "	                    SET @xUserMsgID = -1;" + "\r\n" +
                "" + "\r\n" +
                "	                    INSERT INTO [dbo].[fxtb_Messages_Owners] " + "\r\n" +
                "	                    ( " + "\r\n" +
                "		                    xUserID " + "\r\n" +
                "		                    ,xDomainID " + "\r\n" +
                "		                    ,xMessageID " + "\r\n" +
                "		                    ,xGrantOwnerType" + "\r\n" +
                "		                    ,xProcessSignID " + "\r\n" +
                "		                    ,xFolderID " + "\r\n" +
                "		                    ,xGrantByUserID " + "\r\n" +
                "		                    ,xCrDate" + "\r\n" +
                "	                    ) " + "\r\n" +
                "	                    VALUES " + "\r\n" +
                "	                    ( " + "\r\n" +
                "		                    @xUserID " + "\r\n" +
                "		                    ,ISNULL(dbo.fxfn_DomainID_get(@xUserID),0)" + "\r\n" +
                "		                    ,@xMessageID " + "\r\n" +
                "		                    ,@xGrantOwnerType  " + "\r\n" +
                "		                    ,@xProcessSignID 	" + "\r\n" +
                "		                    ,@xFolderID " + "\r\n" +
                "		                    ,ISNULL(@xGrantByUserID,-1) " + "\r\n" +
                "		                    ,GETUTCDATE() " + "\r\n" +
                "	                    ); " + "\r\n" +
                "	" + "\r\n" +
                "	                    SET @xUserMsgID = SCOPE_IDENTITY();" + "\r\n" +
                "	                    SELECT @xUserMsgID;" + "\r\n" +
                "" + "\r\n" +
                "	                    RETURN;" + "\r\n" +
                "                    END";
        }
        public static string Msg_Track_Cfg_Cr_Alter01_SCOPEIDENTITY()
        {
            // Every parameter except @xDomainID defaults to NULL. Inside the script each NULL is
            // replaced by a fixed default, for example label 'Tracking No.', maximum value length
            // 50 and maximum length setting 255.
            String str0 = "ALTER PROCEDURE [dbo].[fxsp_Msg_Track_Cfg_cr] " + "\r\n" +
                "            ( " + "\r\n" +
                "	            @xDomainID bigint " + "\r\n" +
                " 	            ,@xDisplayLabel nvarchar(255) = NULL " + "\r\n" +
                "	            ,@xDataFormat int = NULL" + "\r\n" +
                "	            ,@xValueMinLen int = NULL" + "\r\n" +
                "	            ,@xValueMaxLen int = NULL  " + "\r\n" +
                "	            ,@xMinLenSet int = NULL" + "\r\n" +
                "	            ,@xMaxLenSet int = NULL" + "\r\n" +
                "	            ,@xIsRequired bit = NULL" + "\r\n" +
                "	            ,@xIsActive bit = NULL" + "\r\n" +
                "	            ,@xSetDictID int = NULL " + "\r\n" +
                "	            ,@xCustomFormat nvarchar(255) = NULL " + "\r\n" +
                "	            ,@xResultID int = NULL OUTPUT " + "\r\n" +
                "	            ,@xTrackCfgID bigint = NULL OUTPUT " + "\r\n" +
                "            ) " + "\r\n" +
                "            WITH ENCRYPTION AS " + "\r\n" +
                "            BEGIN " + "\r\n";
            // MAX and COUNT are read before the insert and nothing locks the range between them.
            // Two calls for the same domain at the same time can read the same maximum.
            String str1 = "	            SET NOCOUNT ON; " + "\r\n" +
                "	" + "\r\n" +
                "	            DECLARE @xDate datetime; " + "\r\n" +
                "	            DECLARE @xTrackSeq int; " + "\r\n" +
                "	            DECLARE @xCount int;" + "\r\n" +
                "" + "\r\n" +
                "	            SET @xDate = GETUTCDATE();" + "\r\n" +
                "" + "\r\n" +
                "	            SELECT @xTrackSeq = ISNULL(MAX(a.xTrackSeq),0) " + "\r\n" +
                "	            FROM dbo.fxtb_Msg_Track_Cfg a WITH (NOLOCK) " + "\r\n" +
                "	            WHERE a.xDomainID = @xDomainID; " + "\r\n" +
                "" + "\r\n" +
                "	            SELECT @xCount = COUNT(xTrackSeq) FROM dbo.fxtb_Msg_Track_Cfg WHERE xDomainID = @xDomainID; " + "\r\n" +
                "" + "\r\n" +
                "	            IF (@xCount < dbo.fxfn_CfgValue_get(@xDomainID,N'SEND.CTRL.TRACK.MAX'))" + "\r\n" +
                "	            begin " + "\r\n" +
                "		            SET @xTrackSeq = @xTrackSeq + 1;" + "\r\n" +
                "" + "\r\n" +
                "		            INSERT INTO dbo.fxtb_Msg_Track_Cfg " + "\r\n" +
                "		            ( " + "\r\n" +
                "			            xDomainID" + "\r\n" +
                "		 	            ,xTrackSeq " + "\r\n" +
                "			            ,xCrDate " + "\r\n" +
                "			            ,xEditDate" + "\r\n" +
                "			            ,xDisplayLabel " + "\r\n" +
                "			            ,xDataFormat" + "\r\n" +
                "			            ,xValueMinLen " + "\r\n" +
                "			            ,xValueMaxLen " + "\r\n" +
                "			            ,xMinLenSet " + "\r\n" +
                "			            ,xMaxLenSet " + "\r\n" +
                "			            ,xIsRequired" + "\r\n" +
                "			            ,xIsActive" + "\r\n" +
                "			            ,xSetDictID " + "\r\n" +
                "			            ,xCustomFormat " + "\r\n" +
                "		            ) " + "\r\n" +
                "		            VALUES " + "\r\n" +
                "		            ( " + "\r\n" +
                "			            @xDomainID 	" + "\r\n" +
                "			            ,@xTrackSeq " + "\r\n" +
                "			            ,@xDate " + "\r\n" +
                "			            ,@xDate" + "\r\n" +
                "			            ,ISNULL(@xDisplayLabel,N'Tracking No.') " + "\r\n" +
                "			            ,ISNULL(@xDataFormat,1)  " + "\r\n" +
                "			            ,ISNULL(@xValueMinLen,0) " + "\r\n" +
                "			            ,ISNULL(@xValueMaxLen,50)  " + "\r\n" +
                "			            ,ISNULL(@xMinLenSet,0)  " + "\r\n" +
                "			            ,ISNULL(@xMaxLenSet,255)  " + "\r\n" +
                "			            ,ISNULL(@xIsRequired,0) " + "\r\n" +
                "			            ,ISNULL(@xIsActive,1)" + "\r\n" +
                "			            ,ISNULL(@xSetDictID,0) " + "\r\n" +
                "			            ,ISNULL(@xCustomFormat,N'') " + "\r\n" +
                "		            ); " + "\r\n" +
                "	" + "\r\n" +
                "		            SET @xTrackCfgID = SCOPE_IDENTITY();" + "\r\n" +
                "" + "\r\n" +
                "		            IF (@@ERROR <> 0) " + "\r\n" +
                "		            begin " + "\r\n" +
                "			            SET @xResultID = 681; " + "\r\n" +
                "			            RETURN; " + "\r\n" +
                "		            end" + "\r\n" +
                "		" + "\r\n" +
                "		            SET @xResultID = 680; " + "\r\n" +
                "		            RETURN;" + "\r\n" +
                "	            end " + "\r\n" +
                "	" + "\r\n" +
                "	            ELSE " + "\r\n" +
                "	            begin " + "\r\n" +
                "		            SET @xResultID = 682; " + "\r\n" +
                "		            RETURN; " + "\r\n" +
                "	            end" + "\r\n" +
                "            END";
            // str0 ends at BEGIN and a line break, and str1 holds the body and the closing END.
            // Neither half parses on its own, so they are always sent together.
            return str0 + str1;
        }

        public static String Agent_Channel_Cr_Alter01_SCOPEIDENTITY()
        {
            // This script calls dbo.fxsp_Route_OB_cr with positional arguments. Its parameter
            // list, as defined by Route_OB_Cr_Alter01_ScopeIdentity, must keep the same order and
            // count. Adding, removing or reordering a parameter there shifts these values into the
            // wrong parameters. Port 9999 in that call creates the agent-wide outbound route. It
            // is only created when no route exists yet for the agent's server IP.
            String str0 = "ALTER PROCEDURE [dbo].[fxsp_Agent_Channel_cr] " + "\r\n" +
              "            ( " + "\r\n" +
              "	            @xAgentID int " + "\r\n" +
              "	            ,@xModuleNo varchar(125) " + "\r\n" +
              "	            ,@xPortCount int " + "\r\n" +
              "            ) " + "\r\n" +
              "            WITH ENCRYPTION AS " + "\r\n" +
              "            BEGIN " + "\r\n";
            // Order matters here. The registration row is inserted first and its identity is read
            // at once. Later steps count only the registrations for this agent with a smaller
            // xUniqueID, and that count decides where the new port numbers start.
            String str1 = "	            SET NOCOUNT ON; " + "\r\n" +
                "	            DECLARE @xCurrentPortNo int; " + "\r\n" +
                "	            DECLARE @xModuleCount int; " + "\r\n" +
                "	            DECLARE @xCurrentPortCount int;" + "\r\n" +
                "	            DECLARE @xIsFaxAgentExist bit; " + "\r\n" +
                "	            DECLARE @xServerIP nvarchar(50); " + "\r\n" +
                "	            DECLARE @xResultID int; " + "\r\n" +
                "	            DECLARE @xNeedUpdOBRules bit; " + "\r\n" +
                "	            DECLARE @xROBAgentID int; " + "\r\n" +
                "	            DECLARE @xIsAgentIDNew bit; " + "\r\n" +
                "	            DECLARE @xRegCtrlUID int;	" + "\r\n" +
                "	            DECLARE @xIsCont bit; " + "\r\n" +
                "	            DECLARE @xIsExist bit; " + "\r\n" +
                "	            DECLARE @xTopRegCtrlUID int;" + "\r\n" +
                "	            DECLARE @xPortMaxCount int; " + "\r\n" +
                "	" + "\r\n" +
                "	            DECLARE @xSumTopPortCount int;" + "\r\n" +
                "" + "\r\n" +
                "	            SET @xIsAgentIDNew = 0; " + "\r\n" +
                "	            SET @xROBAgentID =" + " -1; " + "\r\n" +
                "	            SET @xNeedUpdOBRules = 0;" + "\r\n" +
                "	            SET @xModuleCount = 0;" + "\r\n" +
                "	            SET @xIsFaxAgentExist =" + " 0;" + "\r\n" +
                "	            SET @xRegCtrlUID =" + " 0;" + "\r\n" +
                "	            SET @xIsCont =" + " 1;" + "\r\n" +
                "	            SET @xIsExist =" + " 0;" + "\r\n" +
                "	            SET @xTopRegCtrlUID =" + " -1;" + "\r\n" +
                "	            SET @xPortMaxCount =" + " -1;" + "\r\n" +
                "	            SET @xSumTopPortCount = 0;" + "\r\n" +
                "" + "\r\n" +
                "	            INSERT INTO dbo.fxtb_Agents_RegCtrl (xAgentID,xModuleNo,xPortCount,xLogDate,xIsCreated) VALUES (@xAgentID,@xModuleNo,@xPortCount,GETUTCDATE(),0);" + "\r\n" +
                "	" + "\r\n" +
                "	            SET @xRegCtrlUID = SCOPE_IDENTITY(); " + "\r\n" +
                "" + "\r\n" +
                "	            WHILE (@xIsCont = 1) begin " + "\r\n" +
                "		            SELECT @xSumTopPortCount = ISNULL(SUM(xPortCount),-1)  " + "\r\n" +
                "		            FROM dbo.fxtb_Agents_RegCtrl WITH (NOLOCK) " + "\r\n" +
                "		            WHERE xAgentID = @xAgentID AND xUniqueID < @xRegCtrlUID;" + "\r\n" +
                "" + "\r\n" +
                "		            IF EXISTS (SELECT * FROM dbo.fxtb_Agents_RegCtrl WITH (NOLOCK) WHERE xUniqueID = @xRegCtrlUID) " + "\r\n" +
                "			            SET @xIsExist =" + " 1;	" + "\r\n" +
                "" + "\r\n" +
                "		            IF (@xIsExist = 1) begin 			" + "\r\n" +
                "			            IF EXISTS (SELECT * FROM dbo.fxtb_Agents WITH (NOLOCK) WHERE xAgentID = @xAgentID) " + "\r\n" +
                "				            SET @xIsFaxAgentExist =" + " 1;" + "\r\n" +
                "			" + "\r\n" +
                "			            IF (@xIsFaxAgentExist = 1) begin " + "\r\n" +
                "				            SELECT @xServerIP = xServerIP FROM dbo.fxtb_Agents WITH (NOLOCK) WHERE xAgentID = @xAgentID;" + "\r\n" +
                "				            SELECT TOP 1 @xROBAgentID = xAgentID FROM dbo.fxtb_Route_OB_Rules WHERE xServerIP = @xServerIP GROUP BY xAgentID; " + "\r\n" +
                "" + "\r\n" +
                "				            IF NOT EXISTS (SELECT * FROM dbo.fxtb_Route_OB_Rules WHERE xServerIP = @xServerIP) " + "\r\n" +
                "					            EXECUTE dbo.fxsp_Route_OB_cr 1,10,N'$$MESSAGE.XSACT.XMIT.ROUTE_DIGITS$$ = *',1,@xServerIP,@xAgentID,N'Port',9999,0,N'',N'',N'',N'',N'0',N'',N'0',0,50,@xResultID OUTPUT; " + "\r\n" +
                "" + "\r\n" +
                "				            IF NOT EXISTS (SELECT * FROM dbo.fxtb_Agents WITH (NOLOCK) WHERE xAgentID = @xROBAgentID)  " + "\r\n" +
                "					            UPDATE dbo.fxtb_Route_OB_Rules WITH (ROWLOCK) " + "\r\n" +
                "					            SET xAgentID =" + " @xAgentID " + "\r\n" +
                "						            ,xBoardID = CASE WHEN xBoardID IS NULL OR xBoardID = '' THEN '' ELSE @xModuleNo + SUBSTRING(xBoardID,CHARINDEX(N',',xBoardID),10) END" + "\r\n" +
                "					            WHERE xServerIP = @xServerIP; " + "\r\n" +
                "					" + "\r\n" +
                "				            SET @xCurrentPortNo = @xSumTopPortCount; " + "\r\n" +
                "" + "\r\n" +
                "				            IF (@xSumTopPortCount = -1) " + "\r\n" +
                "					            SET @xCurrentPortNo =" + " 0;" + "\r\n" +
                "" + "\r\n" +
                "				            SET @xCurrentPortCount =" + " 0;" + "\r\n" +
                "				" + "\r\n" +
                "				            WHILE (@xCurrentPortCount < @xPortCount) begin " + "\r\n" +
                "" + "\r\n" +
                "					            INSERT INTO [dbo].[fxtb_Agents_Channels]  " + "\r\n" +
                "					            ( " + "\r\n" +
                "						            xAgentID" + "\r\n" +
                "						            ,xIsActive " + "\r\n" +
                "						            ,xModuleNo" + "\r\n" +
                "						            ,xPortNo " + "\r\n" +
                "						            ,xHeaderCustomStr" + "\r\n" +
                "						            ,xChannelLic" + "\r\n" +
                "					            ) " + "\r\n" +
                "					            VALUES " + "\r\n" +
                "					            ( " + "\r\n" +
                "						            @xAgentID " + "\r\n" +
                "						            ,1" + "\r\n" +
                "						            ,@xModuleNo + ',' + CONVERT(varchar(5),@xModuleCount)" + "\r\n" +
                "						            ,@xCurrentPortNo " + "\r\n" +
                "						            ,''" + "\r\n" +
                "						            ,dbo.fxfn_Encrypt(0)" + "\r\n" +
                "					            ); " + "\r\n" +
                "" + "\r\n" +
                "					            SET @xCurrentPortCount = @xCurrentPortCount + 1;" + "\r\n" +
                "					            SET @xModuleCount = @xModuleCount + 1;" + "\r\n" +
                "					            SET @xCurrentPortNo = @xCurrentPortNo + 1; " + "\r\n" +
                "					            SET @xPortMaxCount = @xCurrentPortNo;" + "\r\n" +
                "				            end " + "\r\n" +
                "" + "\r\n" +
                "				            UPDATE dbo.fxtb_Route_OB_Rules WITH (ROWLOCK) " + "\r\n" +
                "				            SET xIsActive = 1 " + "\r\n" +
                "				            WHERE xAgentID = @xAgentID " + "\r\n" +
                "					            AND ((xPortID BETWEEN @xSumTopPortCount AND @xCurrentPortNo - 1) OR xPortID =" + " 9999); " + "\r\n" +
                "" + "\r\n" +
                "				            SET @xIsCont =" + " 0; " + "\r\n" +
                "				            UPDATE dbo.fxtb_Agents_RegCtrl WITH (ROWLOCK) " + "\r\n" +
                "				            SET xIsCreated = 1 " + "\r\n" +
                "					            ,xReleaseDate = GETUTCDATE() " + "\r\n" +
                "				            WHERE xUniqueID = @xRegCtrlUID; " + "\r\n" +
                "			            end " + "\r\n" +
                "			            ELSE begin " + "\r\n" +
                "				            SET @xIsCont =" + " 0; " + "\r\n" +
                "			            end " + "\r\n" +
                "		            end " + "\r\n" +
                "		            ELSE begin " + "\r\n" +
                "			            SET @xIsCont =" + " 0; " + "\r\n" +
                "		            end " + "\r\n" +
                "	            end " + "\r\n" +
                "" + "\r\n" +
                "	            UPDATE dbo.fxtb_Agents WITH (ROWLOCK) " + "\r\n" +
                "	            SET xNumPorts = @xPortMaxCount " + "\r\n" +
                "	            WHERE xAgentID = @xAgentID; " + "\r\n" +
                "	" + "\r\n" +
                "	            RETURN;" + "\r\n" +
                "            END";
            // Some cases skip the insert loop. When the agent row does not exist, no channels or
            // routes are touched, the registration row keeps xIsCreated = 0, and the final update
            // finds no agent row. When @xPortCount is 0 or less, no channel is inserted and
            // xNumPorts is set to -1. Route rules for the agent's IP whose owning agent no longer
            // exists are moved to this agent. In that move, the part of xBoardID from the comma
            // onward is kept after the new module number, so "OLD,3" becomes "<module>,3".
            return str0 + str1;
        }

        public static String Agent_cr_Alter01_SCOPEIDENTITY()
        {
            // @xServerPort is a varchar(5). A longer value passed to the procedure is cut to five
            // characters.
            String str0 = "ALTER PROCEDURE [dbo].[fxsp_Agent_cr] " + "\r\n" +
                "            ( " + "\r\n" +
                "	            @xServerIP nvarchar(50)" + "\r\n" +
                "	            ,@xServerName nvarchar(256) " + "\r\n" +
                "	            ,@xServerLabel nvarchar(256) " + "\r\n" +
                "	            ,@xCountryCode nvarchar(5) " + "\r\n" +
                "	            ,@xAreaCode nvarchar(5) " + "\r\n" +
                "	            ,@xFaxDriverType nvarchar(255) " + "\r\n" +
                "	            ,@xPLK nvarchar(500) " + "\r\n" +
                "	            ,@xEFDR bit " + "\r\n" +
                "	            ,@xServerPort varchar(5)\r\n" +
                " 	            ,@xAgentID int OUTPUT " + "\r\n" +
                "	            ,@xResultID int OUTPUT" + "\r\n" +
                "            ) " + "\r\n" +
                "            WITH ENCRYPTION AS " + "\r\n" +
                "            BEGIN " + "\r\n";
            // @xAgentID is cleared first so that a value passed in by the caller cannot look like
            // an existing agent found by IP.
            String str1 = "	            SET NOCOUNT ON; " + "\r\n" +
                "	            DECLARE @xDate datetime; " + "\r\n" +
                "" + "\r\n" +
                "	            SET @xResultID =" + " 800;" + "\r\n" +
                "	            SET @xDate =" + " GETUTCDATE();" + "\r\n" +
                "	            SET @xEFDR =" + " ISNULL(@xEFDR,0);" + "\r\n" +
                "	            SET @xAgentID =" + " NULL;" + "\r\n" +
                "	" + "\r\n" +
                "	            IF (@xEFDR =" + " 0) " + "\r\n" +
                "		            SELECT @xAgentID = xAgentID FROM dbo.fxtb_Agents WITH (NOLOCK) WHERE xServerIP = @xServerIP;" + "\r\n" +
                "" + "\r\n" +
                "	            IF (@xAgentID IS NOT NULL) begin " + "\r\n" +
                "		            SET @xResultID =" + " 802;" + "\r\n" +
                "	            end" + "\r\n" +
                "	            ELSE begin" + "\r\n" +
                "		            INSERT INTO dbo.fxtb_Agents " + "\r\n" +
                "		            ( " + "\r\n" +
                "			            xCrDate " + "\r\n" +
                "			            ,xLastUpdateDate " + "\r\n" +
                "			            ,xIsActive " + "\r\n" +
                "			            ,xPLK " + "\r\n" +
                "			            ,xServerIP " + "\r\n" +
                "			            ,xServerName " + "\r\n" +
                "			            ,xServerLabel " + "\r\n" +
                "			            ,xCountryCode" + "\r\n" +
                "			            ,xAreaCode " + "\r\n" +
                "			            ,xFaxDriverType" + "\r\n" +
                "			            ,xEFDR" + "\r\n" +
                "			            ,xServerPort" + "\r\n" +
                "		            ) " + "\r\n" +
                "		            VALUES " + "\r\n" +
                "		            ( " + "\r\n" +
                "			            @xDate " + "\r\n" +
                "			            ,@xDate " + "\r\n" +
                "			            ,1" + "\r\n" +
                "			            ,@xPLK  " + "\r\n" +
                "			            ,@xServerIP" + "\r\n" +
                "			            ,@xServerName" + "\r\n" +
                "			            ,@xServerLabel" + "\r\n" +
                "			            ,@xCountryCode" + "\r\n" +
                "			            ,@xAreaCode " + "\r\n" +
                "			            ,@xFaxDriverType" + "\r\n" +
                "			            ,@xEFDR" + "\r\n" +
                "			            ,@xServerPort" + "\r\n" +
                "		            );" + "\r\n" +
                "" + "\r\n" +
                "		            SET @xAgentID = SCOPE_IDENTITY();" + "\r\n" +
                "" + "\r\n" +
                "		            IF (@@ERROR <> 0) begin " + "\r\n" +
                "			            SET @xResultID =" + " 801; " + "\r\n" +
                "			            SET @xAgentID =" + " -1; " + "\r\n" +
                "		            end " + "\r\n" +
                "	            end" + "\r\n" +
                "" + "\r\n" +
                "	            RETURN;" + "\r\n" +
                "            END";
            // The parameter list in str0 ends with BEGIN, and str1 supplies the body through END.
            // The whole result must be sent as one batch.
            return str0 + str1;
        }

        public static String Contact_AddrBook_Cr_Alter01_SCOPEIDENTITY()
        {
            // An identical name under a different user, or one that differs only in a way the
            // collation ignores, decides whether 201 is returned.
            String str0 = "ALTER PROCEDURE [dbo].[fxsp_Contact_AddrBook_cr] " + "\r\n" +
                "            (" + "\r\n" +
                "	            @xUserID bigint" + "\r\n" +
                "	            ,@xAddrBookName nvarchar(100)" + "\r\n" +
                "	            ,@xAddrBookDesc nvarchar(100)" + "\r\n" +
                "	            ,@xNewAddrBookID int OUTPUT" + "\r\n" +
                "	            ,@xResultID int OUTPUT" + "\r\n" +
                "            )" + "\r\n" +
                "            WITH ENCRYPTION AS" + "\r\n" +
                "            BEGIN" + "\r\n";
            // No SET NOCOUNT ON here, unlike the other scripts, so the insert still sends its row
            // count message to the client.
            String str1 = "	            DECLARE @spAddrBookNameExist bit;" + "\r\n" +
                "	" + "\r\n" +
                "	            SET @spAddrBookNameExist = 0;" + "\r\n" +
                "" + "\r\n" +
                "	            SELECT @spAddrBookNameExist = 1 " + "\r\n" +
                "	            FROM fxtb_Contact_AddrBooks a WITH (NOLOCK) " + "\r\n" +
                "	            WHERE a.xAddrBookName = @xAddrBookName and a.xUserID = @xUserID;" + "\r\n" +
                "		" + "\r\n" +
                "	            IF (@spAddrBookNameExist = 1) begin" + "\r\n" +
                "		            SET @xResultID = 201;" + "\r\n" +
                "	            end " + "\r\n" +
                "" + "\r\n" +
                "	            ELSE begin" + "\r\n" +
                "		            INSERT INTO dbo.fxtb_Contact_AddrBooks ( " + "\r\n" +
                "			            xDomainID" + "\r\n" +
                "			            ,xUserID" + "\r\n" +
                "			            ,xCrDate " + "\r\n" +
                "			            ,xAddrBookName" + "\r\n" +
                "			            ,xAddrBookDesc" + "\r\n" +
                "			            ,xVisibilityID" + "\r\n" +
                "			            ,xIsAddrBookExt" + "\r\n" +
                "			            ,xIsDomainAddrBook " + "\r\n" +
                "		            ) VALUES (" + "\r\n" +
                "			            dbo.fxfn_DomainID_get(@xUserID) " + "\r\n" +
                "			            ,@xUserID" + "\r\n" +
                "			            ,GETUTCDATE() " + "\r\n" +
                "			            ,@xAddrBookName" + "\r\n" +
                "			            ,ISNULL(@xAddrBookDesc,'')" + "\r\n" +
                "			            ,1" + "\r\n" +
                "			            ,0" + "\r\n" +
                "			            ,0" + "\r\n" +
                "		            )" + "\r\n" +
                "" + "\r\n" +
                "		            SET @xNewAddrBookID = SCOPE_IDENTITY();" + "\r\n" +
                "		            SET @xResultID = 200;" + "\r\n" +
                "	            end" + "\r\n" +
                "" + "\r\n" +
                "	            RETURN;" + "\r\n" +
                "            END";
            // The two parts join at the line break after BEGIN, which gives one complete ALTER
            // statement for a single batch.
            return str0 + str1;
        }
    }
}
