/*
 * Supplies lists of T-SQL statements that redefine scalar functions in the target database,
 * through three static methods that each build and return a new list of strings. The first list
 * alters nine functions that join one value from each of a message's non-notify transactions into
 * a delimited string. The second alters the function that reduces a transaction's notification
 * statuses to one code. The third drops and recreates the function that turns a route string into
 * a readable expression. SQL Server requires CREATE or ALTER FUNCTION to stand alone in its batch,
 * so each entry must be sent as its own batch, in list order.
 */
using System.Collections.Generic;

namespace FENNOLIN.Migration.Helper
{
    public partial class SqlHelper_FN
    {
        #region [ Function - 27-Dec-2019 ]

        /// <summary>
        /// Every statement here is an ALTER, so all nine functions must already exist in the
        /// database or the batch fails. All nine share one shape. A fixed marker string seeds the
        /// accumulator. A SELECT then assigns the variable once per row of
        /// dbo.fxtb_Messages_Transacts, taking only rows for the given message whose
        /// xIsNotifyTransaction is 0, in ascending xMsgTransactID order. The functions differ only
        /// in the value appended: recipient name, company name, display address, the transaction
        /// ID, a creation or completion date, or, through other scalar functions, a status text,
        /// error info or an address type name.
        /// </summary>
        public static List<string> Xsact_Concat_get_Alter01()
        {
            // On the first row the CASE sees the marker and replaces it with the value alone; on
            // each later row it appends the delimiter and then the value. For rows holding A and B
            // with delimiter ';' the result is 'A;B', and for transaction IDs 5 and 9 with ',' it
            // is '5,9'. Except in the ID function, NULL values become empty strings through
            // ISNULL, so each transaction still fills one slot between delimiters. When no row
            // matches, the assignment never runs and the function returns the marker text itself.
            // That differs from the empty string that a single blank row would give.
            return new List<string>{
"ALTER FUNCTION [dbo].[fxfn_Xsact_RecpName_Concat_get] " +
"\r\n\t                ( " +
"\r\n\t                 @xMessageID bigint" +
"\r\n\t                 ,@xDelimiter nvarchar(5) " +
"\r\n\t                ) " +
"\r\n\t                RETURNS nvarchar(max) " +
"\r\n\t                AS " +
"\r\n\t                BEGIN " +
"\r\n\t                 DECLARE @xConcatValue nvarchar(max);" +
"\r\n" +
"\r\n\t                 SET @xConcatValue = '-@#_INIT_#@-';" +
"\r\n" +
"\r\n\t                 SELECT @xConcatValue = CASE @xConcatValue " +
"\r\n\t                   WHEN '-@#_INIT_#@-' THEN ISNULL(xRecpName,'') " +
"\r\n\t                   ELSE @xConcatValue + @xDelimiter + ISNULL(xRecpName,'') " +
"\r\n\t                   END" +
"\r\n\t                 FROM dbo.fxtb_Messages_Transacts WITH (NOLOCK) " +
"\r\n\t                 WHERE xMessageID = @xMessageID AND xIsNotifyTransaction = 0 " +
"\r\n\t                 ORDER BY xMsgTransactID ASC;" +
"\r\n" +
"\r\n\t                 RETURN (@xConcatValue);" +
"\r\n\t                END",

"ALTER FUNCTION [dbo].[fxfn_Xsact_RecpCompName_Concat_get] " +
"\r\n\t                ( " +
"\r\n\t                 @xMessageID bigint" +
"\r\n\t                 ,@xDelimiter nvarchar(5) " +
"\r\n\t                ) " +
"\r\n\t                RETURNS nvarchar(max) " +
"\r\n\t                AS" +
"\r\n\t                BEGIN " +
"\r\n\t                 DECLARE @xConcatValue nvarchar(max);" +
"\r\n" +
"\r\n\t                 SET @xConcatValue = '-@#_INIT_#@-';" +
"\r\n" +
"\r\n\t                 SELECT @xConcatValue = CASE @xConcatValue " +
"\r\n\t                   WHEN '-@#_INIT_#@-' THEN ISNULL(xRecpCompName,'') " +
"\r\n\t                   ELSE @xConcatValue + @xDelimiter + ISNULL(xRecpCompName,'') " +
"\r\n\t                   END" +
"\r\n\t                 FROM dbo.fxtb_Messages_Transacts WITH (NOLOCK) " +
"\r\n\t                 WHERE xMessageID = @xMessageID AND xIsNotifyTransaction = 0 " +
"\r\n\t                 ORDER BY xMsgTransactID ASC;" +
"\r\n" +
"\r\n\t                 RETURN (@xConcatValue);" +
"\r\n\t                END",

"ALTER FUNCTION [dbo].[fxfn_Xsact_RecpDispAddr_Concat_get] " +
"\r\n\t                ( " +
"\r\n\t                 @xMessageID bigint" +
"\r\n\t                 ,@xDelimiter nvarchar(5) " +
"\r\n\t                ) " +
"\r\n\t                RETURNS nvarchar(max) " +
"\r\n\t                AS" +
"\r\n\t                BEGIN " +
"\r\n\t                 DECLARE @xConcatValue nvarchar(max);" +
"\r\n" +
"\r\n\t                 SET @xConcatValue = '-@#_INIT_#@-';" +
"\r\n" +
"\r\n\t                 SELECT @xConcatValue = CASE @xConcatValue " +
"\r\n\t                   WHEN '-@#_INIT_#@-' THEN ISNULL(xMsgDisplayAddr,'') " +
"\r\n\t                   ELSE @xConcatValue + @xDelimiter + ISNULL(xMsgDisplayAddr,'') " +
"\r\n\t                   END" +
"\r\n\t                 FROM dbo.fxtb_Messages_Transacts WITH (NOLOCK) " +
"\r\n\t                 WHERE xMessageID = @xMessageID AND xIsNotifyTransaction = 0 " +
"\r\n\t                 ORDER BY xMsgTransactID ASC;" +
"\r\n" +
"\r\n\t                 RETURN (@xConcatValue);" +
"\r\n\t                END",

"ALTER FUNCTION [dbo].[fxfn_Xsact_ID_Concat_get] " +
"\r\n\t\t            ( " +
"\r\n\t\t             @xMessageID bigint" +
"\r\n\t\t             ,@xDelimiter nvarchar(5) " +
"\r\n\t\t            ) " +
"\r\n\t\t            RETURNS nvarchar(max) " +
"\r\n\t\t            AS" +
"\r\n\t\t            BEGIN " +
"\r\n\t\t             DECLARE @xConcatValue nvarchar(max);" +
"\r\n" +
"\r\n\t\t             SET @xConcatValue = '-@#_INIT_#@-';" +
"\r\n" +
"\r\n\t\t             SELECT @xConcatValue = CASE @xConcatValue " +
"\r\n\t\t               WHEN '-@#_INIT_#@-' THEN CONVERT(varchar(20),xMsgTransactID) " +
"\r\n\t\t               ELSE @xConcatValue + @xDelimiter + CONVERT(varchar(20),xMsgTransactID) " +
"\r\n\t\t               END" +
"\r\n\t\t             FROM dbo.fxtb_Messages_Transacts WITH (NOLOCK) " +
"\r\n\t\t             WHERE xMessageID = @xMessageID AND xIsNotifyTransaction = 0 " +
"\r\n\t\t             ORDER BY xMsgTransactID ASC;" +
"\r\n" +
"\r\n\t\t             RETURN (@xConcatValue);" +
"\r\n\t\t            END",

"ALTER FUNCTION" +
"[dbo].[fxfn_Xsact_CrDate_Concat_get] " +
"\r\n\t\t\t            ( " +
"\r\n\t\t\t             @xMessageID bigint" +
"\r\n\t\t\t             ,@xDelimiter nvarchar(5)" +
"\r\n\t\t\t            ) " +
"\r\n\t\t\t            RETURNS nvarchar(max)" +
"\r\n\t\t\t            AS" +
"\r\n\t\t\t            BEGIN" +
"\r\n\t\t\t             DECLARE @xConcatValue nvarchar(max);" +
"\r\n\r\n\t                SET @xConcatValue = '-@#_INIT_#@-';" +
"\r\n\r\n\t                SELECT @xConcatValue = CASE @xConcatValue" +
"\r\n\t                  WHEN '-@#_INIT_#@-' THEN CONVERT(varchar(30),ISNULL(xCrDate,'')) " +
"\r\n\t\t\t                   ELSE @xConcatValue + @xDelimiter + CONVERT(varchar(30),ISNULL(xCrDate,'')) " +
"\r\n\t\t\t                   END" +
"\r\n\t\t\t                 FROM dbo.fxtb_Messages_Transacts WITH(NOLOCK)" +
"\r\n\t\t\t                 WHERE xMessageID = @xMessageID AND xIsNotifyTransaction = 0" +
"\r\n\t\t\t                 ORDER BY xMsgTransactID ASC;" +
"\r\n\r\n\t\t\t                 RETURN(@xConcatValue);" +
"\r\n\t                END",

"ALTER FUNCTION [dbo].[fxfn_Xsact_CompleteDate_Concat_get] " +
"\r\n\t\t            ( " +
"\r\n\t\t             @xMessageID bigint" +
"\r\n\t\t             ,@xDelimiter nvarchar(5) " +
"\r\n\t\t            ) " +
"\r\n\t\t            RETURNS nvarchar(max) " +
"\r\n\t\t            AS" +
"\r\n\t\t            BEGIN " +
"\r\n\t\t             DECLARE @xConcatValue nvarchar(max);" +
"\r\n" +
"\r\n\t\t             SET @xConcatValue = '-@#_INIT_#@-';" +
"\r\n" +
"\r\n\t\t             SELECT @xConcatValue = CASE @xConcatValue " +
"\r\n\t\t               WHEN '-@#_INIT_#@-' THEN ISNULL(CONVERT(varchar(30),xMsgCompleteDate),'') " +
"\r\n\t\t               ELSE @xConcatValue + @xDelimiter + ISNULL(CONVERT(varchar(30),xMsgCompleteDate),'') " +
"\r\n\t\t               END" +
"\r\n\t\t             FROM dbo.fxtb_Messages_Transacts WITH (NOLOCK) " +
"\r\n\t\t             WHERE xMessageID = @xMessageID AND xIsNotifyTransaction = 0 " +
"\r\n\t\t             ORDER BY xMsgTransactID ASC;" +
"\r\n" +
"\r\n\t\t             RETURN (@xConcatValue);" +
"\r\n\t\t            END",

"ALTER FUNCTION [dbo].[fxfn_Xsact_Status_Concat_get] " +
"\r\n\t                ( " +
"\r\n\t                 @xMessageID bigint" +
"\r\n\t                 ,@xDelimiter nvarchar(5) " +
"\r\n\t                ) " +
"\r\n\t                RETURNS nvarchar(max) " +
"\r\n\t                AS" +
"\r\n\t                BEGIN " +
"\r\n\t                 DECLARE @xConcatValue nvarchar(max);" +
"\r\n" +
"\r\n\t                 SET @xConcatValue = '-@#_INIT_#@-';" +
"\r\n" +
"\r\n\t                 SELECT @xConcatValue = CASE @xConcatValue " +
"\r\n\t                   WHEN '-@#_INIT_#@-' THEN ISNULL(dbo.fxfn_Msg_StatusDef_get(xTransactStatus),'') " +
"\r\n\t                   ELSE @xConcatValue + @xDelimiter + ISNULL(dbo.fxfn_Msg_StatusDef_get(xTransactStatus),'')  " +
"\r\n\t                   END" +
"\r\n\t                 FROM dbo.fxtb_Messages_Transacts WITH (NOLOCK) " +
"\r\n\t                 WHERE xMessageID = @xMessageID AND xIsNotifyTransaction = 0 " +
"\r\n\t                 ORDER BY xMsgTransactID ASC;" +
"\r\n" +
"\r\n\t                 RETURN (@xConcatValue);" +
"\r\n\t                END",

"ALTER FUNCTION [dbo].[fxfn_Xsact_ErrorInfo_Concat_get] " +
"\r\n\t\t            ( " +
"\r\n\t\t             @xMessageID bigint" +
"\r\n\t\t             ,@xDelimiter nvarchar(5) " +
"\r\n\t\t            ) " +
"\r\n\t\t            RETURNS nvarchar(max) " +
"\r\n\t\t            AS" +
"\r\n\t\t            BEGIN " +
"\r\n\t\t             DECLARE @xConcatValue nvarchar(max);" +
"\r\n" +
"\r\n\t\t             SET @xConcatValue = '-@#_INIT_#@-';" +
"\r\n" +
"\r\n\t\t             SELECT @xConcatValue = CASE @xConcatValue " +
"\r\n\t\t               WHEN '-@#_INIT_#@-' THEN ISNULL(dbo.fxfn_XmitErrInfo_get_byXsact(xMsgTransactID),'') " +
"\r\n\t\t               ELSE @xConcatValue + @xDelimiter + ISNULL(dbo.fxfn_XmitErrInfo_get_byXsact(xMsgTransactID),'')  " +
"\r\n\t\t               END" +
"\r\n\t\t             FROM dbo.fxtb_Messages_Transacts WITH (NOLOCK) " +
"\r\n\t\t             WHERE xMessageID = @xMessageID AND xIsNotifyTransaction = 0 " +
"\r\n\t\t             ORDER BY xMsgTransactID ASC;" +
"\r\n" +
"\r\n\t\t             RETURN (@xConcatValue);" +
"\r\n\t\t            END",

"ALTER FUNCTION [dbo].[fxfn_Xsact_AddrType_Concat_get] " +
"\r\n\t                ( " +
"\r\n\t                 @xMessageID bigint" +
"\r\n\t                 ,@xDelimiter nvarchar(5) " +
"\r\n\t                ) " +
"\r\n\t                RETURNS nvarchar(max) " +
"\r\n\t                AS" +
"\r\n\t                BEGIN " +
"\r\n\t                 DECLARE @xConcatValue nvarchar(max);" +
"\r\n" +
"\r\n\t                 SET @xConcatValue = '-@#_INIT_#@-';" +
"\r\n" +
"\r\n\t                 SELECT @xConcatValue = CASE @xConcatValue " +
"\r\n\t                   WHEN '-@#_INIT_#@-' THEN ISNULL(dbo.fxfn_Address_TypeName_get(xAddressTypeID),'') " +
"\r\n\t                   ELSE @xConcatValue + @xDelimiter + ISNULL(dbo.fxfn_Address_TypeName_get(xAddressTypeID),'')  " +
"\r\n\t                   END" +
"\r\n\t                 FROM dbo.fxtb_Messages_Transacts WITH (NOLOCK) " +
"\r\n\t                 WHERE xMessageID = @xMessageID AND xIsNotifyTransaction = 0 " +
"\r\n\t                 ORDER BY xMsgTransactID ASC;" +
"\r\n" +
"\r\n\t                 RETURN (@xConcatValue);" +
"\r\n\t                END"
}

;
        }
        #endregion

        #region [ Function - 01-Apr-2020 ]

        public static List<string> NotifyIsSuccess_Alter01()
        {
            // Rows are grouped by status and sorted in descending order, so TOP 1 reads only the
            // highest status value among the matched rows, and that value alone sets the result. A
            // status in the first list gives 0, a status in the second list gives 1, and any other
            // status gives 2. For matched statuses 2 and 27, the highest is 27, which gives 1; had
            // only 2 matched, the result would be 0. If no row matches, @xIsSuccess stays NULL and
            // is then set to 3. The function therefore returns one of 0, 1, 2 or 3 in every case.
            return new List<string>{
"ALTER FUNCTION [dbo].[fxfn_Notify_IsSuccess]" +
"\r\n                (" +
"\r\n\t                @xMsgTransactID bigint," +
"\r\n\t                @xMsgID bigint = 0" +
"\r\n                )" +
"\r\n                RETURNS int " +
"\r\n                WITH ENCRYPTION AS " +
"\r\n                BEGIN " +
"\r\n\t                DECLARE @xIsSuccess int; " +
"\r\n\t                DECLARE @xTopTransactStatus int;" +
"\r\n" +
"\r\n\t                SELECT TOP 1 @xIsSuccess = CASE WHEN xTransactStatus IN(1,16,18,21,28,29,2,20) THEN 0 /*ELSE 1 END*/" +
"\r\n\t\t\t\t\t\t\t                ELSE CASE WHEN xTransactStatus IN (0,11,12,27,26) THEN 1 ELSE 2 END END" +
"\r\n\t                FROM dbo.fxtb_Messages_Transacts WITH (NOLOCK) " +
"\r\n\t                WHERE xParentMsgTransactID = @xMsgTransactID OR xMessageID = @xMsgID" +
"\r\n\t\t\t                AND xIsNotifyTransaction = 1  " +
"\r\n\t                GROUP BY xTransactStatus " +
"\r\n\t                ORDER BY xTransactStatus DESC ;" +
"\r\n                \t" +
"\r\n\t\t\t\t\tIF(@xIsSuccess IS NULL)" +
"\r\n\t\t\t\t\t\tSET @xIsSuccess = 3" +
"\r\n\t\t\t\t\t" +
"\r\n\t                RETURN (@xIsSuccess);" +
"\r\n                END"
}
;
        }
        #endregion

        #region [ Function - Agg Splitter - 25-Oct-2020 ]

        /// <summary>
        /// The first entry drops fxfn_RouteByString_Expr_get, but only when OBJECT_ID finds it as a
        /// scalar function ('FN'). The second entry creates the function anew, so the pair works
        /// whether or not it already exists. The two entries must run in this order and as separate
        /// batches. If the CREATE runs while the function is still present, it fails because the
        /// name is already taken.
        /// </summary>
        public static List<string> RouteByString_Expr_Get_Alter01()
        {
            // The input is split on '$$' by dbo.fxfn_split, and a local cursor walks the pieces,
            // then is closed and deallocated. Pieces 1 and 3 are field tokens, copied unchanged;
            // pieces 2 and 4 are values. A value ending in ' AND' or ' OR' loses that suffix,
            // which is held in @xCondition, and only its text before '=' is kept. Domain and user
            // IDs are replaced by the looked-up name. Each value is then quoted and prefixed with
            // ' = '. @xCondition is cleared after each append, so a connective follows only its
            // own value.
            return new List<string>{
"IF OBJECT_ID ( 'fxfn_RouteByString_Expr_get', 'FN' ) IS NOT NULL " +
"\r\n                                        DROP FUNCTION [dbo].[fxfn_RouteByString_Expr_get]", 

"CREATE FUNCTION [dbo].[fxfn_RouteByString_Expr_get]" +
"\r\n                            ( " +
"\r\n\t                            @xRouteByString nvarchar(4000) " +
"\r\n                            ) " +
"\r\n                            RETURNS nvarchar(4000) " +
"\r\n                            WITH ENCRYPTION AS " +
"\r\n                            BEGIN " +
"\r\n\t                            DECLARE @xRouteByStringExpr nvarchar(4000);" +
"\r\n\t                            DECLARE @xRouteCursor cursor;" +
"\r\n\t                            DECLARE @xSplitNo int;" +
"\r\n\t                            DECLARE @xSplitArray nvarchar(4000);" +
"\r\n\t                            DECLARE @xRouteByType nvarchar(100);" +
"\r\n\t                            DECLARE @xTempSplitArray nvarchar(4000);" +
"\r\n\t                            DECLARE @xCondition varchar(5);" +
"\r\n" +
"\r\n\t                            SET @xCondition = '';" +
"\r\n\t                            SET @xRouteByStringExpr = '';" +
"\r\n\t                            SET @xRouteCursor = CURSOR LOCAL FOR " +
"\r\n\t                            SELECT * FROM dbo.fxfn_split(@xRouteByString,N'$$');" +
"\r\n\t                            OPEN @xRouteCursor" +
"\r\n\t\t                            FETCH NEXT FROM @xRouteCursor" +
"\r\n\t\t                            INTO @xSplitNo,@xSplitArray " +
"\r\n\t\t                            WHILE (@@FETCH_STATUS = 0) begin" +
"\r\n  \t\t\t                            -- if (Route Type)" +
"\r\n\t\t\t                            IF (@xSplitNo IN (1,3)) begin " +
"\r\n\t\t\t\t                            SET @xRouteByType = @xSplitArray; " +
"\r\n\t\t\t                            end " +
"\r\n\t\t\t                            -- if even (value)" +
"\r\n\t\t\t                            IF (@xSplitNo IN (2,4)) begin " +
"\r\n\t\t\t\t                            IF (REVERSE(SUBSTRING(REVERSE(@xSplitArray),1,4)) = ' AND')  begin" +
"\r\n\t\t\t\t\t                            SET @xTempSplitArray = REVERSE(SUBSTRING(REVERSE(@xSplitArray),5, LEN(@xSplitArray) - 4));" +
"\r\n\t\t\t\t\t                            SELECT @xSplitArray = xSplitArray FROM dbo.fxfn_Split(@xTempSplitArray,'=') WHERE xSplitNo = 1;" +
"\r\n\t\t\t\t\t                            SET @xCondition = ' AND ';" +
"\r\n\t\t\t\t                            end" +
"\r\n\t\t\t\t                            Else IF (REVERSE(SUBSTRING(REVERSE(@xSplitArray),1,3)) = ' OR') begin " +
"\r\n\t\t\t\t\t                            SET @xTempSplitArray = REVERSE(SUBSTRING(REVERSE(@xSplitArray),4, LEN(@xSplitArray) - 3));" +
"\r\n\t\t\t\t\t                            SELECT @xSplitArray = xSplitArray FROM dbo.fxfn_Split(@xTempSplitArray,'=') WHERE xSplitNo = 1;" +
"\r\n\t\t\t\t\t                            SET @xCondition = ' OR ';" +
"\r\n\t\t\t\t                            end" +
"\r\n\t\t\t\t                            Else begin" +
"\r\n\t\t\t\t\t                            SELECT @xSplitArray = xSplitArray FROM dbo.fxfn_Split(@xSplitArray,'=') WHERE xSplitNo = 1;" +
"\r\n\t\t\t\t                            end" +
"\r\n\t\t\t\t" +
"\r\n\t\t\t\t                            IF (@xRouteByType = N'USER.DOMAIN_ID') begin " +
"\r\n\t\t\t\t\t                            SET @xSplitArray = N'''' + dbo.fxfn_Domain_DomainName_get(@xSplitArray) + N'''';" +
"\r\n\t\t\t\t                            end " +
"\r\n\t\t\t\t                            ELSE IF (@xRouteByType = N'USER.USERID') begin " +
"\r\n\t\t\t\t\t                            SET @xSplitArray = N'''' + dbo.fxfn_User_UserName_get(@xSplitArray) + N'''';" +
"\r\n\t\t\t\t                            end" +
"\r\n\t\t\t\t                            ELSE begin " +
"\r\n\t\t\t\t\t                            SET @xSplitArray = N'''' + @xSplitArray + N'''';" +
"\r\n\t\t\t\t                            end" +
"\r\n\r\n\t\t\t\t                            SET @xSplitArray = ' = ' + @xSplitArray;" +
"\r\n" +
"\r\n\t\t\t                            end" +
"\r\n" +
"\r\n\t\t\t                            SET @xRouteByStringExpr = @xRouteByStringExpr + @xSplitArray + @xCondition ;" +
"\r\n\t\t\t                            SET @xCondition = '';" +
"\r\n" +
"\r\n\t\t\t                            FETCH NEXT FROM @xRouteCursor" +
"\r\n\t\t\t                            INTO @xSplitNo,@xSplitArray " +
"\r\n\t\t                            end" +
"\r\n\t                            CLOSE @xRouteCursor;" +
"\r\n\t                            DEALLOCATE @xRouteCursor;" +
"\r\n\t" +
"\r\n\t                            SET @xRouteByStringExpr = REPLACE(@xRouteByStringExpr,N'USER.DOMAIN_ID',N'[Domain]');" +
"\r\n\t                            SET @xRouteByStringExpr = REPLACE(@xRouteByStringExpr,N'USER.USERID',N'[User]');" +
"\r\n\t                            SET @xRouteByStringExpr = REPLACE(@xRouteByStringExpr,N'MESSAGE.XSACT.XMIT.ROUTE_DIGITS',N'[Routing Digits]');" +
"\r\n\t                            SET @xRouteByStringExpr = REPLACE(@xRouteByStringExpr,N'MESSAGE.XSACT.BARCODE',N'[Barcode]');" +
"\r\n\t                            SET @xRouteByStringExpr = REPLACE(@xRouteByStringExpr,N'MESSAGE.XSACT.XMIT.PORT_NO',N'[Port #]');" +
"\r\n\t                            SET @xRouteByStringExpr = REPLACE(@xRouteByStringExpr,N'MESSAGE.XSACT.XMIT.CALLER_ID',N'[Caller ID]');" +
"\r\n\t                            SET @xRouteByStringExpr = REPLACE(@xRouteByStringExpr,N'MESSAGE.XSACT.XMIT.REMOTE_CSID',N'[Remote CSID]');" +
"\r\n\t                            SET @xRouteByStringExpr = REPLACE(@xRouteByStringExpr,N'MESSAGE.XSACT.XMIT.SERVER_NAME',N'[Server Name]');" +
"\r\n\t                            SET @xRouteByStringExpr = REPLACE(@xRouteByStringExpr,N'MESSAGE.XSACT.XMIT.AGENT_ID',N'[Agent ID]');" +
"\r\n\t                            SET @xRouteByStringExpr = REPLACE(@xRouteByStringExpr,N'MESSAGE.XSACT_PAGE_COUNT',N'[Page Count]');" +
"\r\n\t                            SET @xRouteByStringExpr = REPLACE(@xRouteByStringExpr,N'MESSAGE.EXCH_UM_RECIPIENT',N'[Exchange UM Recipient]');" +
"\r\n\t                            SET @xRouteByStringExpr = REPLACE(@xRouteByStringExpr,N'MESSAGE.XSACT.OCR_CONTENT',N'[Image Content]');" +
"\r\n\t                            SET @xRouteByStringExpr = REPLACE(@xRouteByStringExpr,N'if ',N'');" +
"\r\n" +
"\r\n\t                            RETURN (RTRIM(@xRouteByStringExpr));" +
"\r\n                            END"
}
// For example, the input 'if MESSAGE.XSACT.BARCODE$$ABC=1 OR$$MESSAGE.XSACT.XMIT.PORT_NO$$3=1'
// leaves the loop as 'if MESSAGE.XSACT.BARCODE = 'ABC' OR MESSAGE.XSACT.XMIT.PORT_NO = '3''. The
// REPLACE calls then swap each known token for its bracketed label and remove every 'if ' anywhere
// in the text, values included. RTRIM then drops trailing spaces, giving '[Barcode] = 'ABC' OR
// [Port #] = '3''. Pieces numbered above 4 skip both IF blocks and are appended exactly as split.
;
        }
        #endregion
    }
}
