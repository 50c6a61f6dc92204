/*
 * Builds T-SQL text that creates or redefines SQL Server functions for the migration; no method
 * here opens a connection, so a caller must run the returned strings against the target database.
 * Most _Create methods return a two-item list: a drop guarded by an existence check, then the
 * CREATE FUNCTION. The items must run in that order as separate batches, because CREATE FUNCTION
 * has to be the first statement of its batch. The user-name function comes as separate drop and
 * create strings, and the transmit-time function is changed in place with ALTER. Several generated
 * functions call other database functions, such as fxfn_User_Display_get calling
 * fxfn_Domain_DomainName_get, so those must exist before the calling function executes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FENNOLIN.Migration.Helper
{
    public partial class SqlHelper_FN
    {
        /// <summary>
        /// Returns the batches for fxfn_ApprovalReqList_get, which joins every xAssignToUserID in
        /// fxtb_approvalReqlist for one message into a single semicolon-separated string.
        /// </summary>
        public static List<string> ApprovalReqListget_Create()
        {
            try
            {

                // Each call builds a fresh list, so a caller may append to or reorder it without
                // affecting later calls.
                List<string> sqlList = new List<string>();

                // OBJECT_ID with type 'FN' matches only a scalar function of that name, so the
                // drop runs only when one exists and a first run on a database without it does not
                // fail.
                sqlList.Add(@"IF OBJECT_ID ( 'fxfn_ApprovalReqList_get', 'FN' ) IS NOT NULL 
                                        DROP FUNCTION [dbo].[fxfn_ApprovalReqList_get]");
                // coalesce adds the ';' only once the variable is no longer NULL, so user IDs 5
                // and 9 give "5;9" with no leading separator. With no matching rows the function
                // returns NULL, and the result is declared varchar(1000).
                string strSql = @"CREATE FUNCTION [dbo].[fxfn_ApprovalReqList_get] 
                                        ( 
	                                        @xMessageID bigint 
                                        ) 
                                        RETURNS varchar(1000) 
                                        WITH ENCRYPTION AS 
                                        BEGIN 
                                            DECLARE @xAssignToUsers varchar(1000); 

                                            SELECT @xAssignToUsers = coalesce(@xAssignToUsers + ';','') + cast(xAssignToUserID as vARchar(50)) from fxtb_approvalReqlist 
                                            WHERE xmessageID = @xMessageID

                                            RETURN (@xAssignToUsers);
                                        END";

                // The CREATE is added second so it runs after the drop has removed any earlier
                // definition of the same name.
                sqlList.Add(strSql);


                return sqlList;
            }
            catch
            {
                // The catch only rethrows with the original stack, so any exception reaches the
                // caller as if there were no try block; the same holds in each method here that
                // has one.
                throw;
            }
        }

        /// <summary>
        /// Returns the batches for fxfn_Domain_DomainName_get, a scalar lookup of xDomainName by
        /// xDomainID that yields NULL when no domain row matches.
        /// </summary>
        public static List<string> DomainDomainNameget_Create()
        {
            try
            {

                List<string> sqlList = new List<string>();

                sqlList.Add(@"IF OBJECT_ID ( 'fxfn_Domain_DomainName_get', 'FN' ) IS NOT NULL 
                                        DROP FUNCTION [dbo].[fxfn_Domain_DomainName_get]");
                // SCHEMABINDING requires the two-part name dbo.fxtb_Domains and blocks changes to
                // that table's referenced columns while the function exists. fxfn_User_Display_get
                // calls this function, so this one should be created first.
                string strSql = @"CREATE FUNCTION [dbo].[fxfn_Domain_DomainName_get] 
                                        ( 
	                                        @xDomainID bigint 
                                        ) 
                                        RETURNS nvarchar(255) 
                                        WITH SCHEMABINDING,ENCRYPTION AS 
                                        BEGIN 

	                                        DECLARE @xDomainName nvarchar(255); 

	                                        SELECT @xDomainName = a.xDomainName 
	                                        FROM dbo.fxtb_Domains a WITH (NOLOCK) 
	                                        WHERE a.xDomainID = @xDomainID; 
	
	                                        RETURN (@xDomainName);
                                        END";

                sqlList.Add(strSql);


                return sqlList;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the batches for fxfn_IB_Route_Concat, which lists, comma-separated, the
        /// expression that fxfn_RouteByString_Expr_get produces for each inbound rule whose
        /// xDestExpr equals the given user ID.
        /// </summary>
        public static List<string> IBRouteConcat_Create()
        {
            try
            {

                List<string> sqlList = new List<string>();

                sqlList.Add(@"IF OBJECT_ID ( 'fxfn_IB_Route_Concat', 'FN' ) IS NOT NULL 
                                        DROP FUNCTION [dbo].[fxfn_IB_Route_Concat]");
                // @xValue starts as '', and the CASE uses that empty value to tell the first row
                // from later ones, so expressions A and B give "A,B". With no matching rules the
                // result is '' rather than NULL. The user ID is converted to nvarchar(20) before
                // it is compared with xDestExpr.
                string strSql = @"CREATE FUNCTION [dbo].[fxfn_IB_Route_Concat]
(
	@xUserID bigint
)				
RETURNS nvarchar(4000)
WITH ENCRYPTION AS
BEGIN									
	DECLARE @xValue nvarchar (4000);
	SET @xValue = '';
	
	SELECT @xValue = CASE @xValue WHEN '' THEN dbo.fxfn_RouteByString_Expr_get(xRouteByString) 
										ELSE @xValue + ',' + dbo.fxfn_RouteByString_Expr_get(xRouteByString) END 
	FROM dbo.fxtb_Route_IB_Rules WITH (NOLOCK)
	WHERE xDestExpr = CONVERT(nvarchar(20), @xUserID);
	
	RETURN (@xValue);
	
END";

                sqlList.Add(strSql);


                return sqlList;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the batches for fxfn_IB_Route_Duplicate, which reports 1 when an inbound route
        /// in fxvw_Route_IB already uses the same xRouteByString and 0 otherwise.
        /// </summary>
        public static List<string> IBRouteDuplicate_Create()
        {
            try
            {

                List<string> sqlList = new List<string>();

                sqlList.Add(@"IF OBJECT_ID ( 'fxfn_IB_Route_Duplicate', 'FN' ) IS NOT NULL 
                                        DROP FUNCTION [dbo].[fxfn_IB_Route_Duplicate]");
                // A positive @xRouteID excludes that route's own row from the search, so route 7
                // matching only itself returns 0. An ID of 0 or less checks every row, so any
                // match returns 1. @xIsDup stays 0 when no row matches, because the SELECT then
                // assigns nothing.
                string strSql = @"CREATE FUNCTION [dbo].[fxfn_IB_Route_Duplicate]
				        (
					        @xRouteID int,
					        @xRouteByString nvarchar(4000)
				        )				
				        RETURNS bit
				        WITH ENCRYPTION AS
				        BEGIN									
				        DECLARE @xIsDup bit;

				        SET @xIsDup = 0;

				        IF(@xRouteID > 0)
					        BEGIN
						        SELECT @xIsDup = 1 FROM dbo.fxvw_Route_IB i WITH(NOLOCK) 			
						        WHERE i.xRouteByString = @xRouteByString AND i.xIBRouteID <> @xRouteID
						        ORDER BY xPriority DESC;
					        END
				        ELSE
					        BEGIN
						        SELECT @xIsDup = 1 FROM dbo.fxvw_Route_IB i WITH(NOLOCK) 
						        WHERE i.xRouteByString = @xRouteByString
						        ORDER BY xPriority DESC;
					        END

				        RETURN (@xIsDup);
				        END";

                sqlList.Add(strSql);


                return sqlList;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the batches for fxfn_Notify_IsSuccess, which turns the statuses of the notify
        /// child transactions of one message transaction into a code from 0 to 3.
        /// </summary>
        public static List<string> NotifyIsSuccess_Create()
        {
            try
            {

                List<string> sqlList = new List<string>();

                sqlList.Add(@"IF OBJECT_ID ( 'fxfn_Notify_IsSuccess', 'FN' ) IS NOT NULL 
                                        DROP FUNCTION [dbo].[fxfn_Notify_IsSuccess]");
                // Grouping by xTransactStatus and ordering descending makes TOP 1 pick the highest
                // status among child rows with xIsNotifyTransaction = 1. That status maps to 0 if
                // it is in the first list, to 1 if it is in the second, and to 2 otherwise. With
                // no child rows the variable stays NULL and becomes 3. For example, statuses 11
                // and 20 pick 20 and return 0, while 11 and 5 pick 11 and return 1.
                string strSql = @"CREATE FUNCTION [dbo].[fxfn_Notify_IsSuccess]
                                        (
	                                        @xMsgTransactID bigint
                                        )
                                        RETURNS int 
                                        WITH ENCRYPTION AS 
                                        BEGIN 
	                                        DECLARE @xIsSuccess int; 
	                                        DECLARE @xTopTransactStatus int;

	                                        SELECT TOP 1 @xIsSuccess = CASE WHEN xTransactStatus IN(1,16,18,21,28,29,2,20) THEN 0 /*ELSE 1 END*/
						                                        ELSE CASE WHEN xTransactStatus IN (0,11,12,27,26) THEN 1 ELSE 2 END END
	                                        FROM dbo.fxtb_Messages_Transacts WITH (NOLOCK) 
	                                        WHERE xParentMsgTransactID = @xMsgTransactID 
		                                        AND xIsNotifyTransaction = 1  
	                                        GROUP BY xTransactStatus 
	                                        ORDER BY xTransactStatus DESC ;
                	
						                        IF(@xIsSuccess IS NULL)
						                        SET @xIsSuccess = 3
					
	                                        RETURN (@xIsSuccess);
                                        END";

                sqlList.Add(strSql);


                return sqlList;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the batches that replace fxfn_ROB_Rules_get, a table-valued function listing the
        /// active outbound route rules that apply to one user.
        /// </summary>
        public static List<string> ROBRulesget_Alter()
        {
            try {
                
                List<string> sqlList = new List<string>();

                // A table-valued function is not of type 'FN', so the existence test reads
                // sys.objects across several function types and drops whichever function holds the
                // name before the CREATE.
                sqlList.Add(@"IF EXISTS (
                                        SELECT * 
                                        FROM sys.objects 
                                        WHERE  object_id = OBJECT_ID(N'[dbo].[fxfn_ROB_Rules_get]') AND type IN(N'FN', N'IF', N'TF', N'FS', N'FT')) 
                                        DROP FUNCTION [dbo].[fxfn_ROB_Rules_get]");
                // A rule applies when it is keyed to the user's own ID, is keyed to the domain ID
                // that fxfn_DomainID_get returns for that user, or is GLOBAL. Only rules with
                // xIsActive = 1 are returned. Both password columns pass through dbo.fxfn_Decrypt
                // before they are stored, so callers receive whatever that function returns rather
                // than the stored column values.
                string strSql = @"CREATE FUNCTION [dbo].[fxfn_ROB_Rules_get] 
                            ( 
	                            @xUserID bigint 
                            ) 
                            RETURNS
                            @xResultTB TABLE 
                            (
	                            xOBRouteID int 
	                            ,xRouteByString nvarchar(1000) 
	                            ,xServerType int 
	                            ,xAgentID int
	                            ,xServerIP nvarchar(50) 
	                            ,xPortAssignMethod nvarchar(15) 
	                            ,xBoardID varchar(125) 
	                            ,xPortID int 
	                            ,xRmtUsn1 nvarchar(100) 
	                            ,xRmtPwd1 nvarchar(100) 
	                            ,xRmtUsn2 nvarchar(100) 
	                            ,xRmtPwd2 nvarchar(100)
                            ) 
                            WITH ENCRYPTION AS 
                            BEGIN 
	                            DECLARE @xOBRouteID int; 

	                            INSERT INTO @xResultTB 
	                            ( 
		                            xOBRouteID 
		                            ,xRouteByString
		                            ,xServerType
		                            ,xAgentID
		                            ,xServerIP 
		                            ,xPortAssignMethod
		                            ,xBoardID 
		                            ,xPortID 
		                            ,xRmtUsn1 
		                            ,xRmtPwd1 
		                            ,xRmtUsn2 
		                            ,xRmtPwd2 
	                            ) 
	                            SELECT xOBRouteID 
		                            ,xRouteByString
		                            ,xServerType 
		                            ,xAgentID
		                            ,xServerIP 
		                            ,xPortAssignMethod
		                            ,xBoardID 
		                            ,xPortID 
		                            ,xRmtUsn1 
		                            ,dbo.fxfn_Decrypt(xRmtPwd1) 
		                            ,xRmtUsn2 
		                            ,dbo.fxfn_Decrypt(xRmtPwd2) 
	                            FROM dbo.fxtb_Route_OB_Rules WITH (NOLOCK) 
	                            WHERE ((xRouteTypeID1 = N'USERID' AND xRouteExpr1 = CONVERT(nvarchar(50),@xUserID)) 
		                            OR (xRouteTypeID1 = N'DOMAINID' AND xRouteExpr1 = CONVERT(nvarchar(50),dbo.fxfn_DomainID_get(@xUserID))) 
		                            OR xRouteTypeID1 = N'GLOBAL') 
		                            AND xIsActive = 1  
	                            ORDER BY xRouteTypeID1 DESC, xPriority DESC

	                            RETURN;
                            END";


                sqlList.Add(strSql);
                return sqlList;
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Returns the batches for fxfn_User_Display_get, which formats one user as a display
        /// label.
        /// </summary>
        public static List<string> UserDisplayget_Create()
        {
            try
            {

                List<string> sqlList = new List<string>();

                sqlList.Add(@"IF OBJECT_ID ( 'fxfn_User_Display_get', 'FN' ) IS NOT NULL 
                                        DROP FUNCTION [dbo].[fxfn_User_Display_get]");
                string strSql = @"CREATE FUNCTION [dbo].[fxfn_User_Display_get] 
                                        ( 
	                                        @xUserID bigint
                                        ) 
                                        RETURNS nvarchar(255)
                                        AS
                                        BEGIN 
	                                        DECLARE @xReturnVal nvarchar(255); 

                                            SELECT @xReturnVal = CASE WHEN xUserTypeID = 1 THEN ISNULL(CASE WHEN ISNULL(c.xDisplayName, '') <> '' 
                                            THEN c.xDisplayName + ' ' ELSE '' END, '') 
                                            + '( ' + dbo.fxfn_Domain_DomainName_get(u.xDomainID) 
                                            + '\' + u.xUserName + ' )' WHEN xUserTypeID = 2 THEN 
                                            xUserName + ' ( ' + dbo.fxfn_Domain_DomainName_get(u.xDomainID) + '\' + N'User Group )' END 
                                            FROM fxtb_Users AS u WITH (NOLOCK) LEFT OUTER JOIN 
                                            fxtb_Contacts AS c WITH (NOLOCK) ON u.xUserID = c.xUserID AND c.xIsSelfContact = 1 

                                            WHERE u.xUserID = @xUserID;
	                                        RETURN (@xReturnVal);
                                        END";

                sqlList.Add(strSql);


                return sqlList;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns a bare DROP with no existence check, so the batch fails on the server if
        /// fxfn_User_UserName_get is absent. Run it before UserUserNameget_Create, whose CREATE
        /// fails if the function still exists.
        /// </summary>
        public static string UserUserNameget_Drop()
        {
            try
            {

                return @"DROP FUNCTION [dbo].[fxfn_User_UserName_get]";
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns a single CREATE batch, not a list, for a lookup of xUserName by xUserID that
        /// yields NULL for an unknown ID.
        /// </summary>
        public static string UserUserNameget_Create()
        {
            try
            {

                // SCHEMABINDING requires the two-part name dbo.fxtb_Users and prevents changes to
                // the referenced columns while the function exists.
                return @"CREATE FUNCTION [dbo].[fxfn_User_UserName_get] 
                                        ( 
                                         @xUserID bigint 
                                        ) 
                                        RETURNS nvarchar(100) 
                                        WITH SCHEMABINDING,ENCRYPTION AS 
                                        BEGIN 

                                         DECLARE @xUserName nvarchar(100); 

                                         SELECT @xUserName = a.xUserName 
                                         FROM dbo.fxtb_Users a WITH (NOLOCK) 
                                         WHERE a.xUserID = @xUserID; 

                                         RETURN (@xUserName);
                                        END";
            }
            catch
            {
                throw;
            }
        }

        public static string XmitTimeDisperse_Get_Alter01()
        {
            // For each row the buckets reset to 0. The loop then fills the start hour with up to
            // 3600 seconds and moves to the next hour with what remains, stopping when the balance
            // reaches 0 or the hour passes 18. Each bucket takes a full hour counted from the
            // start, whatever the minute. For example, start hour 17 and 5000 seconds give x17pm
            // 3600 and x18pm 1400. Start hour 18 and 5000 seconds give x18pm 3600, and the
            // remaining 1400 seconds appear in no column.
            return @"ALTER FUNCTION [dbo].[fxfn_XmitTimeDisperse_get] 
                    ( 
                     @xMsgTypeID int 
                     ,@xStartDate datetime 
                     ,@xEndDate datetime 
                     ,@xOffsetInMin int
                    ) 
                    RETURNS  
                    @xResultTable TABLE 
                    (
                     xMsgTransmitID bigint
                     ,x6am int
                     ,x7am int
                     ,x8am int
                     ,x9am int
                     ,x10am int
                     ,x11am int 
                     ,x12pm int
                     ,x13pm int
                     ,x14pm int 
                     ,x15pm int
                     ,x16pm int 
                     ,x17pm int
                     ,x18pm int
                    )
                    WITH ENCRYPTION AS 
                    BEGIN 
                     DECLARE @xStartHrInt int;
                     DECLARE @xBalanceSec int,@x6am int,@x7am int,@x8am int,@x9am int,@x10am int,@x11am int ,@x12pm int,@x13pm int,@x14pm int ,@x15pm int,@x16pm int ,@x17pm int,@x18pm int;
                     DECLARE @xXmit2Cursor cursor,@xMsgTransmitID bigint,@xStartHr varchar(2),@xTimeDurationSec int;

                     IF (@xMsgTypeID = 1) begin 
                     SET @xXmit2Cursor = CURSOR LOCAL FOR SELECT t2.xMsgTransmitID, CONVERT(int,SUBSTRING(CONVERT(varchar,DATEADD(SECOND,-ISNULL(t2.xTransmitDuration,0) + (60 * @xOffsetInMin),t2.xCompleteDate),120),12,2)) xStartHr, ISNULL(t2.xTransmitDuration,0) xDurationInSec 
                      FROM dbo.fxtb_Messages_Transmits_2 t2 WITH (NOLOCK) 
                      WHERE t2.xCompleteDate >= @xStartDate AND t2.xCompleteDate < DATEADD(SECOND,1,@xEndDate) 
                       AND ISNULL(t2.xFaxDialString,'') <> ''  
                       AND ISNULL(t2.xTransmitDuration,0) <> 0 
                       AND CONVERT(int,SUBSTRING(CONVERT(varchar,DATEADD(SECOND,-ISNULL(t2.xTransmitDuration,0) + (60 * @xOffsetInMin),t2.xCompleteDate),120),12,2)) BETWEEN 6 AND 18; 
                     end 
                     ELSE begin 
                     SET @xXmit2Cursor = CURSOR LOCAL FOR SELECT t2.xMsgTransmitID, CONVERT(int,SUBSTRING(CONVERT(varchar,DATEADD(SECOND,-ISNULL(t2.xTransmitDuration,0) + (60 * @xOffsetInMin),t2.xCompleteDate),120),12,2)) xStartHr, ISNULL(t2.xTransmitDuration,0) xDurationInSec 
                      FROM dbo.fxtb_Messages_Transmits_2 t2 WITH (NOLOCK) 
                      WHERE t2.xCompleteDate >= @xStartDate AND t2.xCompleteDate < DATEADD(SECOND,1,@xEndDate) 
                       AND ISNULL(t2.xFaxDialString,'') = ''  
                       AND ISNULL(t2.xTransmitDuration,0) <> 0 
                       AND CONVERT(int,SUBSTRING(CONVERT(varchar,DATEADD(SECOND,-ISNULL(t2.xTransmitDuration,0) + (60 * @xOffsetInMin),t2.xCompleteDate),120),12,2)) BETWEEN 6 AND 18; 	
                     end

                     OPEN @xXmit2Cursor
                      FETCH NEXT FROM @xXmit2Cursor
                      INTO @xMsgTransmitID,@xStartHrInt,@xTimeDurationSec 
                      WHILE (@@FETCH_STATUS = 0) begin 
                       SET @x6am = 0;
                       SET @x7am = 0;
                       SET @x8am = 0;
                       SET @x9am = 0;
                       SET @x10am = 0;
                       SET @x11am = 0; 
                       SET @x12pm = 0;
                       SET @x13pm = 0;
                       SET @x14pm = 0;
                       SET @x15pm = 0;
                       SET @x16pm = 0; 
                       SET @x17pm = 0;
                       SET @x18pm = 0;	
                       SET @xBalanceSec = 0;
                       SET @xBalanceSec = @xTimeDurationSec; 
                       WHILE (@xBalanceSec > 0 AND @xStartHrInt > 5 AND @xStartHrInt < 19) begin 
	                    IF (@xStartHrInt = 6) begin 
	                     SET @x6am = @xBalanceSec;
	                     IF (@xBalanceSec >= 3600) begin 
	                      SET @x6am = 3600;
	                     end
	                     SET @xBalanceSec = @xBalanceSec - 3600; 
	                     IF (@xBalanceSec < 0) 
	                      SET @xBalanceSec = 0;
	                    end 
	                    IF (@xStartHrInt = 7) begin 
	                     SET @x7am = @xBalanceSec;
	                     IF (@xBalanceSec >= 3600) begin 
	                      SET @x7am = 3600;
	                     end
	                     SET @xBalanceSec = @xBalanceSec - 3600; 
	                     IF (@xBalanceSec < 0) 
	                      SET @xBalanceSec = 0;
	                    end
	                    IF (@xStartHrInt = 8) begin 
	                     SET @x8am = @xBalanceSec;
	                     IF (@xBalanceSec >= 3600) begin 
	                      SET @x8am = 3600;
	                     end
	                     SET @xBalanceSec = @xBalanceSec - 3600; 
	                     IF (@xBalanceSec < 0) 
	                      SET @xBalanceSec = 0;
	                    end 
	                    IF (@xStartHrInt = 9) begin 
	                     SET @x9am = @xBalanceSec;
	                     IF (@xBalanceSec >= 3600) begin 
	                      SET @x9am = 3600;
	                     end
	                     SET @xBalanceSec = @xBalanceSec - 3600; 
	                     IF (@xBalanceSec < 0) 
	                      SET @xBalanceSec = 0;
	                    end 
	                    IF (@xStartHrInt = 10) begin 
	                     SET @x10am = @xBalanceSec;
	                     IF (@xBalanceSec >= 3600) begin 
	                      SET @x10am = 3600;
	                     end
	                     SET @xBalanceSec = @xBalanceSec - 3600; 
	                     IF (@xBalanceSec < 0) 
	                      SET @xBalanceSec = 0;
	                    end 
	                    IF (@xStartHrInt = 11) begin 
	                     SET @x11am = @xBalanceSec;
	                     IF (@xBalanceSec >= 3600) begin 
	                      SET @x11am = 3600;
	                     end
	                     SET @xBalanceSec = @xBalanceSec - 3600; 
	                     IF (@xBalanceSec < 0) 
	                      SET @xBalanceSec = 0;
	                    end
	                    IF (@xStartHrInt = 12) begin 
	                     SET @x12pm = @xBalanceSec;
	                     IF (@xBalanceSec >= 3600) begin 
	                      SET @x12pm = 3600;
	                     end
	                     SET @xBalanceSec = @xBalanceSec - 3600; 
	                     IF (@xBalanceSec < 0) 
	                      SET @xBalanceSec = 0;
	                    end 
	                    IF (@xStartHrInt = 13) begin 
	                     SET @x13pm = @xBalanceSec;
	                     IF (@xBalanceSec >= 3600) begin 
	                      SET @x13pm = 3600;
	                     end
	                     SET @xBalanceSec = @xBalanceSec - 3600; 
	                     IF (@xBalanceSec < 0) 
	                      SET @xBalanceSec = 0;
	                    end
	                    IF (@xStartHrInt = 14) begin 
	                     SET @x14pm = @xBalanceSec;
	                     IF (@xBalanceSec >= 3600) begin 
	                      SET @x14pm = 3600;
	                     end
	                     SET @xBalanceSec = @xBalanceSec - 3600; 
	                     IF (@xBalanceSec < 0) 
	                      SET @xBalanceSec = 0;
	                    end 
	                    IF (@xStartHrInt = 15) begin 
	                     SET @x15pm = @xBalanceSec;
	                     IF (@xBalanceSec >= 3600) begin 
	                      SET @x15pm = 3600;
	                     end
	                     SET @xBalanceSec = @xBalanceSec - 3600; 
	                     IF (@xBalanceSec < 0) 
	                      SET @xBalanceSec = 0;
	                    end
	                    IF (@xStartHrInt = 16) begin 
	                     SET @x16pm = @xBalanceSec;
	                     IF (@xBalanceSec >= 3600) begin 
	                      SET @x16pm = 3600;
	                     end
	                     SET @xBalanceSec = @xBalanceSec - 3600; 
	                     IF (@xBalanceSec < 0) 
	                      SET @xBalanceSec = 0;
	                    end 
	                    IF (@xStartHrInt = 17) begin 
	                     SET @x17pm = @xBalanceSec;
	                     IF (@xBalanceSec >= 3600) begin 
	                      SET @x17pm = 3600;
	                     end
	                     SET @xBalanceSec = @xBalanceSec - 3600; 
	                     IF (@xBalanceSec < 0) 
	                      SET @xBalanceSec = 0;
	                    end
	                    IF (@xStartHrInt = 18) begin 
	                     SET @x18pm = @xBalanceSec;
	                     IF (@xBalanceSec >= 3600) begin 
	                      SET @x18pm = 3600;
	                     end
	                     SET @xBalanceSec = @xBalanceSec - 3600; 
	                     IF (@xBalanceSec < 0) 
	                      SET @xBalanceSec = 0;
	                    end

	                    SET @xStartHrInt = @xStartHrInt + 1;
                       end

                       INSERT INTO @xResultTable SELECT @xMsgTransmitID,@x6am,@x7am,@x8am,@x9am,@x10am,@x11am,@x12pm,@x13pm,@x14pm,@x15pm,@x16pm,@x17pm,@x18pm;

                       FETCH NEXT FROM @xXmit2Cursor
                       INTO @xMsgTransmitID,@xStartHrInt,@xTimeDurationSec 
                      end
                     CLOSE @xXmit2Cursor;
                     DEALLOCATE @xXmit2Cursor;

                     RETURN;
                    END";
        }
    }
}
