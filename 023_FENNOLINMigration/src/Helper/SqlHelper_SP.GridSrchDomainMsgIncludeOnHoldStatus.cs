/*
 * Supplies, as an in-memory list, the two SQL batches that replace the
 * fxsp_Grid_Srch_DomainMsg_get stored procedure: a conditional drop, then a create. The create
 * batch defines a paged message search. It builds JOIN and WHERE text from its filter parameters
 * and runs a row query and a count query through sp_executesql. It then returns one page of rows
 * and puts the total count in @xItemCount. The batches must run in list order and as separate
 * batches, because CREATE PROCEDURE has to begin its own batch and fails if the procedure still
 * exists.
 */
using System;
using System.Collections.Generic;

namespace FENNOLIN.Migration.Helper
{
    /// <summary>
    /// Holds the SQL text for migrating stored procedures as static members; each method returns
    /// the batches for one procedure change.
    /// </summary>
    public partial class SqlHelper_SP
    {
        public static List<string> GridSrchDomainMsgget_Alter03_IncludeOnHoldStatus()
        {
            // The try covers only the building of the list literal. Because the catch passes any
            // exception straight on, callers see the same behaviour as if there were no handler.
            try
            {
                // The procedure computes its page bounds from page number and page size. For
                // example, @xPageNum 3 and @xPageSize 20 give @xLowNum 41 and @maxRow 60. The row
                // query then inserts the first 60 ordered rows into #xResultTB, whose identity
                // column numbers them 1 to 60, and the final select returns rows 41 to 60. An
                // empty or null sort field falls back to m.xMessageID, and any sort direction
                // other than ASC or DESC becomes DESC. When @xLocalCSID is set, the count query is
                // built inside that branch; otherwise it is built after it. Either way it uses the
                // same joins and WHERE text, grouped by xUserMsgID.
                return new List<string>()
                {
                                        "IF OBJECT_ID ( 'fxsp_Grid_Srch_DomainMsg_get', 'P' ) IS NOT NULL \r\n" +
                                        "                                        DROP PROCEDURE [dbo].[fxsp_Grid_Srch_DomainMsg_get]"
,
                                        "CREATE PROCEDURE [dbo].[fxsp_Grid_Srch_DomainMsg_get] \r\n" +
                                        "                                        ( \r\n\t" +
                                        "                                        @xDomainID bigint \r\n" +
                                        "                                            ,@xIncludeSubDomain bit\r\n" +
                                        "                                            ,@xUserName nvarchar(100)\r\n" +
                                        "                                            ,@xFromDate datetime\r\n" +
                                        "                                            ,@xToDate datetime\r\n" +
                                        "                                            ,@xMsgNo nvarchar(100)\r\n" +
                                        "                                            ,@xTrackValue nvarchar(255)\r\n" +
                                        "                                            ,@xRecpName nvarchar(255)\r\n" +
                                        "                                            ,@xFaxAddr nvarchar(255)\r\n" +
                                        "                                            ,@xEmail nvarchar(255)\r\n" +
                                        "                                            ,@xLocalCSID nvarchar(255)\r\n" +
                                        "                                            ,@xSubject nvarchar(255)\r\n" +
                                        "                                            ,@xStatusState int\r\n" +
                                        "                                            ,@xMsgTypeID int\r\n" +
                                        "                                            ,@xIsFailed int\r\n" +
                                        "                                            ,@xIsHeld int\r\n" +
                                        "                                            ,@xRoutingInfo nvarchar(255)\r\n" +
                                        "                                            ,@xKeywords nvarchar(255)\r\n" +
                                        "                                            ,@xPageNum int\r\n" +
                                        "                                            ,@xPageSize int\r\n" +
                                        "                                            ,@xOrderByField nvarchar(100)\r\n" +
                                        "                                            ,@xOrderByType nvarchar(5)\r\n" +
                                        "                                            ,@xFixUserName bit\r\n" +
                                        "                                            ,@xFixMsgNo bit\r\n" +
                                        "                                            ,@xFixSubject bit\r\n" +
                                        "                                            ,@xFixTrackValue bit\r\n" +
                                        "                                            ,@xFixRecpName bit\r\n" +
                                        "                                            ,@xFixFaxAddr bit\r\n" +
                                        "                                            ,@xFixEmail bit\r\n" +
                                        "                                            ,@xFixLocalCSID bit\r\n" +
                                        "                                            ,@xFixRoutingInfo bit\r\n" +
                                        "                                            ,@xIsPrinted int\r\n" +
                                        "                                            ,@xIsSave int\r\n\t" +
                                        "                                        ,@xItemCount bigint OUTPUT \r\n" +
                                        "                                        ) \r\n" +
                                        "                                        WITH ENCRYPTION AS \r\n" +
                                        "\r\n" +
                                        "                                        BEGIN\r\n" +
                                        "\t                                        SET NOCOUNT ON; \r\n" +
                                        "\t                                        DECLARE \r\n" +
                                        "\t\t                                        @xLowNum bigint,\r\n" +
                                        "\t\t                                        @xHighNum bigint,\t\r\n" +
                                        "\t\t                                        @maxRow bigint,\r\n" +
                                        "\t\t                                        @xFixUserID nvarchar(25),\r\n" +
                                        "\t\t                                        @xSqlFrom nvarchar(1000),\r\n" +
                                        "\t\t                                        @xSqlSubFrom nvarchar(1000),\r\n" +
                                        "\t\t                                        @xSqlWhere nvarchar(MAX),\r\n" +
                                        "\t\t                                        @xSqlOrderBy varchar(120),\r\n" +
                                        "\t\t                                        @xSqlQuery nvarchar(MAX),\r\n" +
                                        "\t\t                                        @xSqlIncludeSubDomain nvarchar(200),\r\n" +
                                        "\t\t                                        @xSqlCount nvarchar(MAX),\r\n" +
                                        "\t\t                                        @xSqlParams nvarchar(500),\r\n" +
                                        "\t\t                                        @ParmDefinition nvarchar(500)\r\n\t\t" +
                                        "\r\n\r\n\t                                        SET @xLowNum = (@xPageSize * (@xPageNum - 1)) + 1;\r\n" +
                                        "\t                                        SET @xHighNum = @xPageSize * @xPageNum;\r\n" +
                                        "\t                                        SET @maxRow = (@xLowNum + @xPageSize) - 1\r\n" +
                                        "\t                                        SET @xSqlIncludeSubDomain = N'';\r\n" +
                                        "\t                                        SET @xFixUserID = '-1';\r\n" +
                                        "\t                                        SET @xSqlFrom = N'';\r\n" +
                                        "\t                                        SET @xSqlSubFrom = N'';\r\n" +
                                        "\t                                        SET @xSqlWhere = N'WHERE 1 = 1 ';\r\n" +
                                        "\t                                        SET @xSqlOrderBy = N'';\r\n" +
                                        "\t                                        SET @xSqlQuery = N'';\r\n" +
                                        "\t                                        SET @xSqlCount = N'';\r\n" +
                                        "\r\n" +
                                        "\t                                        --Include SubDomain in Search\r\n" +
                                        "\t                                        IF @xIncludeSubDomain = 1\r\n" +
                                        "\t\t                                        BEGIN\t\t\t\r\n" +
                                        "\t\t\t                                        SET @xSqlIncludeSubDomain = N'INNER JOIN fxtb_Domains_Joints dj WITH (NOLOCK) ON dj.xJntParentDomainID = ' + CAST(@xDomainID AS varchar(20)) + N' AND o.xDomainID = dj.xJntChildDomainID ' + CHAR(13);\r\n" +
                                        "\t\t                                        END\r\n                                            ELSE \r\n" +
                                        "\t\t                                        BEGIN\r\n" +
                                        "\t\t\t                                        SET @xSqlWhere = @xSqlWhere + N'AND o.xDomainID = ' + CONVERT(nvarchar(100),@xDomainID) + N' ' + CHAR(13);\r\n" +
                                        "\t\t                                        END\r\n" +
                                        "\r\n" +
                                        "\t                                        --Configure/Set Sort Properties\r\n" +
                                        "\t                                        IF (@xOrderByField = N'' OR @xOrderByField IS NULL) \r\n" +
                                        "\t\t                                        BEGIN\r\n" +
                                        "                                                     SET @xSqlOrderBy = N'm.xMessageID ';\r\n" +
                                        "\t\t                                        END\r\n       " +
                                        "\r\n                                           IF (@xOrderByField = N'xRecipientList') \r\n" +
                                        "\t\t                                        BEGIN\r\n" +
                                        "                                                      SET @xSqlOrderBy = N'xRecipientList';--N'dbo.fxfn_TopRecpName_get_byMsg(o.xMessageID,0)'; \r\n" +
                                        "\t\t                                        END\r\n" +
                                        "\r\n" +
                                        "                                            IF (@xOrderByField = N'xMsgCurrStatus') \r\n" +
                                        "\t\t                                        BEGIN\r\n" +
                                        "                                                      SET @xSqlOrderBy = N'xMsgCurrStatus'; --N'dbo.fxfn_Msg_LSS_Info_get(o.xMessageID,o.xUserMsgID)';\r\n" +
                                        "\t\t                                        END\r\n" +
                                        "\r\n" +
                                        "                                            IF (@xOrderByField = N'xMsgPageCount') \r\n" +
                                        "\t\t                                        BEGIN\r\n" +
                                        "                                                      SET @xSqlOrderBy = N'xMsgPageCount'; --N'dbo.fxfn_Msg_TopXsactPageCount_get(o.xMessageID)';\r\n" +
                                        "\t\t                                        END\r\n" +
                                        "\r\n\t                                        IF (@xOrderByField = N'xAddress') \r\n" +
                                        "\t\t                                        BEGIN\r\n" +
                                        "                                                      SET @xSqlOrderBy = N'xAddress'; --N'dbo.fxfn_Msg_TopXsactDisplayAddr_get(o.xMessageID)';\r\n" +
                                        "\t\t                                        END\r\n" +
                                        "\r\n\t                                        IF (@xOrderByField = N'xUserName') \r\n" +
                                        "\t\t                                        BEGIN \r\n" +
                                        "                                                      SET @xSqlOrderBy = N'xUserName'; -- N'dbo.fxfn_User_UserName_get(o.xUserID)'; \r\n" +
                                        "\t\t                                        END\r\n" +
                                        "\r\n\t                                        IF (@xOrderByField = N'xDomainName') \r\n" +
                                        "\t\t                                        BEGIN\r\n" +
                                        "                                                      SET @xSqlOrderBy = N'dm.xDomainName'; -- N'dbo.fxfn_Domain_DomainName_get(o.xDomainID)';\r\n" +
                                        "\t\t                                        END\r\n" +
                                        "\r\n\t                                        IF (@xOrderByField = N'xMsgTrackingValue') \r\n" +
                                        "\t\t                                        BEGIN\r\n" +
                                        "                                                      SET @xSqlOrderBy = N'xMsgTrackingValue'; -- N'dbo.fxfn_Msg_Tracking_Concat(o.xMessageID)';\r\n" +
                                        "\t\t                                        END\r\n" +
                                        "\r\n                                            IF (@xOrderByField = N'xMsgTypeID') \r\n" +
                                        "\t                                           BEGIN\r\n" +
                                        "                                                      SET @xSqlOrderBy = N'm.xMsgTypeID';\r\n" +
                                        "                                               END\r\n" +
                                        "\r\n\t                                        IF (@xOrderByField = N'xCrDate') \r\n" +
                                        "\t                                           BEGIN\r\n" +
                                        "                                                      SET @xSqlOrderBy = N'm.xCrDate';\r\n" +
                                        "                                               END\r\n" +
                                        "\r\n                                            IF (@xOrderByField = N'xMsgNo') \r\n" +
                                        "\t\t                                        BEGIN\r\n" +
                                        "                                                      SET @xSqlOrderBy = N'm.xMsgNo';\r\n" +
                                        "\t\t                                        END\r\n       " +
                                        "\r\n\t                                        IF (@xOrderByField = N'xSubject') \r\n" +
                                        "\t                                           BEGIN\r\n" +
                                        "                                                      SET @xSqlOrderBy = N'm.xSubject';\r\n" +
                                        "                                               END\r\n" +
                                        "\r\n                                            IF (@xOrderByField = N'xSenderName') \r\n" +
                                        "\t\t                                        BEGIN\r\n" +
                                        "                                                      SET @xSqlOrderBy = N'm.xSenderName';\r\n" +
                                        "\t\t                                        END\r\n" +
                                        "\r\n                                            IF (@xOrderByType IS NULL OR LTRIM(RTRIM(@xOrderByType)) NOT IN (N'ASC', N'DESC')) \r\n" +
                                        "                                                SET @xOrderByType = N' DESC';\r\n" +
                                        "\r\n\t                                        --Configure WildCard Filters for search variables\r\n" +
                                        "                                            SET @xUserName = dbo.fxfn_WildCard_Filter(@xUserName);\r\n" +
                                        "                                            SET @xMsgNo = dbo.fxfn_WildCard_Filter(@xMsgNo);\r\n" +
                                        "                                            SET @xTrackValue = dbo.fxfn_WildCard_Filter(@xTrackValue);\r\n" +
                                        "                                            SET @xRecpName = dbo.fxfn_WildCard_Filter(@xRecpName);\r\n" +
                                        "                                            SET @xFaxAddr = dbo.fxfn_WildCard_Filter(@xFaxAddr);\r\n" +
                                        "                                            SET @xEmail = dbo.fxfn_WildCard_Filter(@xEmail);\r\n" +
                                        "                                            SET @xLocalCSID = dbo.fxfn_WildCard_Filter(@xLocalCSID);\r\n" +
                                        "                                            SET @xSubject = dbo.fxfn_WildCard_Filter(@xSubject);      \r\n" +
                                        "                                            SET @xRoutingInfo = dbo.fxfn_WildCard_Filter(@xRoutingInfo);\r\n" +
                                        "\r\n\t                                        --Configure Search Variables\r\n" +
                                        "\t                                        --UserName Search\r\n" +
                                        "\t                                        IF (ISNULL(@xUserName,N'') <> N'') \r\n" +
                                        "\t\t                                        BEGIN \r\n\t\t" +
                                        "                                        IF (@xFixUserName = 0) \r\n" +
                                        "\t\t\t                                        BEGIN \r\n" +
                                        "\t\t\t\t                                        SET @xSqlWhere = @xSqlWhere + N'AND o.xUserID IN (SELECT xUserID FROM dbo.fxtb_Users WITH (NOLOCK) WHERE xUserName LIKE N''%'' + @xUserName + N''%'') ' + CHAR(13); \r\n" +
                                        "                                                    END\r\n" +
                                        "                                                      ELSE begin \r\n" +
                                        "                                                             IF EXISTS (SELECT xUserID FROM dbo.fxtb_Users WITH (NOLOCK) WHERE xUserName = @xUserName) \r\n" +
                                        "                                                                   SELECT @xFixUserID = xUserID FROM dbo.fxtb_Users WITH (NOLOCK) WHERE xUserName = @xUserName;\r\n" +
                                        "                                                             SET @xSqlWhere = @xSqlWhere + N'AND o.xUserID = ' + @xFixUserID + ' ' + CHAR(13); \r\n" +
                                        "                                                      END\r\n\t\t" +
                                        "                                        END\r\n" +
                                        "\r\n" +
                                        "\t                                        --Is Printed? or Is Save?\r\n" +
                                        "\t                                        IF (@xIsPrinted IS NOT NULL OR @xIsSave IS NOT NULL) \r\n" +
                                        "\t\t                                        BEGIN\r\n" +
                                        "                                                      IF (@xIsPrinted IS NOT NULL) \r\n" +
                                        "\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                             SET @xSqlWhere = @xSqlWhere + N'AND o.xIsPrinted = ' + CAST(@xIsPrinted AS varchar(3)) + N' ';\r\n" +
                                        "\t\t\t\t                                        END\r\n              " +
                                        "\r\n                                                      IF (@xIsSave IS NOT NULL) \r\n" +
                                        "\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                             SET @xSqlWhere = @xSqlWhere + N'AND o.xIsSave = ' + CAST(@xIsSave AS varchar(3)) + N' ';\r\n" +
                                        "\t\t\t\t                                        END\r\n                                               END\r\n" +
                                        "\r\n" +
                                        "\t                                        --Date Range/MsgNo/MsgType/Subject\r\n" +
                                        "\t                                        IF (ISNULL(@xFromDate,N'') <> N'' OR ISNULL(@xToDate,N'') <> N'' OR ISNULL(@xMsgNo,N'') <> N'' OR @xMsgTypeID > -1 OR ISNULL(@xSubject,N'') <> N'') \r\n" +
                                        "\t\t                                        BEGIN\r\n" +
                                        "                                                      IF (ISNULL(@xFromDate,N'') <> N'') \r\n" +
                                        "\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                             SET @xSqlWhere = @xSqlWhere + N'AND m.xCrDate >= ''' + CAST(@xFromDate AS varchar(20)) + N''' ';\r\n" +
                                        "\t\t\t\t                                        END\r\n" +
                                        "\r\n" +
                                        "                                                      IF (ISNULL(@xToDate,N'') <> N'') \r\n" +
                                        "\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                             SET @xSqlWhere = @xSqlWhere + N'AND m.xCrDate < ''' + CAST(@xToDate AS varchar(20)) + N''' ';\r\n" +
                                        "\t\t\t\t                                        END\r\n" +
                                        "\r\n" +
                                        "                                                      IF (ISNULL(@xMsgNo,N'') <> N'') \r\n" +
                                        "\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                             IF (@xFixMsgNo = 0) \r\n" +
                                        "\t\t\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                                   SET @xSqlWhere = @xSqlWhere + N'AND m.xMsgNo LIKE N''%'' + @xMsgNo + N''%'' ';\r\n" +
                                        "\t\t\t\t\t\t                                        END\r\n" +
                                        "                                                             ELSE \r\n" +
                                        "\t\t\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                                   SET @xSqlWhere = @xSqlWhere + N'AND m.xMsgNo = @xMsgNo ';\r\n" +
                                        "\t\t\t\t\t\t                                        END\r\n" +
                                        "                                                      END\r\n" +
                                        "\r\n" +
                                        "                                                      IF (@xMsgTypeID > -1) \r\n" +
                                        "\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                             SET @xSqlWhere = @xSqlWhere + N'AND m.xMsgTypeID = ' + CONVERT(nvarchar(2),@xMsgTypeID) + N' ';\r\n" +
                                        "\t\t\t\t                                        END\r\n" +
                                        "\r\n" +
                                        "                                                      IF (ISNULL(@xSubject,N'') <> N'') \r\n" +
                                        "\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                             IF (@xFixSubject = 0) \r\n" +
                                        "\t\t\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                                   SET @xSqlWhere = @xSqlWhere + N'AND m.xSubject LIKE N''%'' + @xSubject + N''%'' ';\r\n" +
                                        "\t\t\t\t\t\t                                        END\r\n" +
                                        "                                                             ELSE \r\n" +
                                        "\t\t\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                                   SET @xSqlWhere = @xSqlWhere + N'AND m.xSubject = @xSubject ';\r\n" +
                                        "\t\t\t\t\t\t                                        END\r\n" +
                                        "\t\t\t\t                                        END\r\n" +
                                        "                                               END\r\n" +
                                        "\r\n\t                                        --Full Text/Content Search\r\n" +
                                        "\t                                        IF (ISNULL(@xKeywords, '') <> '') \r\n" +
                                        "\t\t                                        BEGIN\r\n" +
                                        "                                                      SET @xSqlFrom = @xSqlFrom + N' JOIN dbo.fxtb_Messages_Contents ct WITH (NOLOCK) ON (o.xMessageID = ct.xMessageID) ';\r\n" +
                                        "                                                      SET @xSqlWhere = @xSqlWhere + N' AND FREETEXT(ct.xContent, @xKeywords)';\r\n" +
                                        "\t\t                                        END\r\n" +
                                        "\r\n" +
                                        "\t                                        --Tracking Key Search\r\n" +
                                        "\t                                        IF (ISNULL(@xTrackValue,N'') <> N'') \r\n" +
                                        "\t\t                                        BEGIN\r\n" +
                                        "                                                      SET @xSqlFrom = @xSqlFrom + N' JOIN dbo.fxtb_Messages_Track_rec r WITH (NOLOCK) ON (o.xMessageID = r.xMessageID) ' + CHAR(13);              " +
                                        "\r\n                                                      IF (@xFixTrackValue = 0) \r\n" +
                                        "\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                             SET @xTrackValue = REPLACE(@xTrackValue,'*','%');\r\n" +
                                        "                                                             SET @xSqlFrom = @xSqlFrom + N' JOIN (SELECT r.xMessageID, COUNT(r.xMessageID) xMatchCount FROM dbo.fxtb_Messages_Track_Rec r JOIN dbo.fxfn_Split(@xTrackValue, '','') s ON (r.xtrackvalue LIKE ''%'' + s.xsplitarray + ''%'') GROUP BY r.xMessageID) AS ts ON (r.xMessageID = ts.xMessageID) ' + CHAR(13);                      \r\n" +
                                        "\t\t\t\t                                        END\r\n" +
                                        "                                                      ELSE \r\n" +
                                        "\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                             SET @xSqlFrom = @xSqlFrom + N' JOIN (SELECT r.xMessageID, COUNT(r.xMessageID) xMatchCount FROM dbo.fxtb_Messages_Track_Rec r JOIN dbo.fxfn_Split(@xTrackValue, '','') s ON (r.xtrackvalue = s.xsplitarray) GROUP BY r.xMessageID HAVING COUNT(r.xMessageID) = (SELECT COUNT(*) from dbo.fxfn_Split(@xTrackValue, '',''))) AS ts ON (r.xMessageID = ts.xMessageID) ' + CHAR(13); \r\n" +
                                        "\t\t\t\t                                        END\r\n" +
                                        "                                            END\r\n" +
                                        "\r\n" +
                                        "\t                                        --Recipient Name/StatusState/Fax Address/Email/CSID\r\n" +
                                        "\t                                        IF (ISNULL(@xRecpName,N'') <> N'' OR @xStatusState > 0 OR ISNULL(@xFaxAddr,N'') <> N'' OR ISNULL(@xEmail,N'') <> N'' OR ISNULL(@xLocalCSID,N'') <> N'' OR ISNULL(@xRoutingInfo,N'') <> N'' OR @xIsFailed > -1 OR @xIsHeld > -1) \r\n" +
                                        "\t\t                                        BEGIN\r\n" +
                                        "\t\t\t                                        SET @xSqlFrom = @xSqlFrom + N' JOIN dbo.fxtb_Messages_Transacts t WITH (NOLOCK) ON (o.xMessageID = t.xMessageID) ' + CHAR(13);\r\n" +
                                        "                                                    SET @xSqlWhere = @xSqlWhere + N' AND t.xIsNotifyTransaction = 0 ' + CHAR(13);        \r\n" +
                                        "\r\n                                                    IF (ISNULL(@xRecpName,N'') <> N'') \r\n" +
                                        "\t\t\t\t                                        BEGIN\r\n" +
                                        "\t\t\t\t\t                                        IF (@xFixRecpName = 0) \r\n" +
                                        "\t\t\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                                   SET @xSqlWhere = @xSqlWhere + N'AND t.xRecpName LIKE N''%'' + @xRecpName + N''%'' ' + CHAR(13); \r\n" +
                                        "\t\t\t\t\t\t                                        END\r\n" +
                                        "                                                             ELSE \r\n" +
                                        "\t\t\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                                   SET @xSqlWhere = @xSqlWhere + N'AND t.xRecpName = @xRecpName ' + CHAR(13); \r\n" +
                                        "\t\t\t\t\t\t                                        END\r\n\t\t\t\t                                        END\r\n    " +
                                        "\r\n                                                      IF (@xStatusState > 0) \r\n" +
                                        "\t\t\t\t                                        BEGIN--                   " +
                                        "\r\n                                                             -- In progress --\r\n" +
                                        "                                                             IF (@xStatusState = 1) \r\n" +
                                        "\t\t\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                                   SET @xSqlWhere = @xSqlWhere + N'AND t.xTransactStatus = 3 '; \r\n" +
                                        "\t\t\t\t\t\t                                        END\r\n" +
                                        "                                                             -- In render queue --\r\n" +
                                        "                                                             IF (@xStatusState = 2) \r\n" +
                                        "\t\t\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                                   SET @xSqlWhere = @xSqlWhere + N'AND t.xTransactStatus = 22 '; \r\n" +
                                        "\t\t\t\t\t\t                                        END\r\n" +
                                        "                                                             -- Rendering --\r\n" +
                                        "                                                             IF (@xStatusState = 3) \r\n" +
                                        "\t\t\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                                   SET @xSqlWhere = @xSqlWhere + N'AND t.xTransactStatus = 9 '; \r\n" +
                                        "\t\t\t\t\t\t                                        END\r\n" +
                                        "                                                             -- Sending --\r\n" +
                                        "                                                             IF (@xStatusState = 4) \r\n" +
                                        "\t\t\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                                    SET @xSqlWhere = @xSqlWhere + N'AND t.xTransactStatus = 7 '; \r\n" +
                                        "\t\t\t\t\t\t                                        END\r\n" +
                                        "                                                             -- Awaiting approval --\r\n" +
                                        "                                                             IF (@xStatusState = 5) \r\n" +
                                        "\t\t\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                                   SET @xSqlWhere = @xSqlWhere + N'AND t.xTransactStatus = 10 '; \r\n" +
                                        "\t\t\t\t\t\t                                        END\r\n" +
                                        "                                                             -- Completed --\r\n" +
                                        "                                                             IF (@xStatusState = 6) \r\n" +
                                        "\t\t\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                                   SET @xSqlWhere = @xSqlWhere + N'AND t.xTransactStatus = 0 '; \r\n" +
                                        "\t\t\t\t\t\t                                        END\r\n" +
                                        "                                                             -- Not in progress --\r\n" +
                                        "                                                             IF (@xStatusState = 7) \r\n" +
                                        "\t\t\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                                   SET @xSqlWhere = @xSqlWhere + N'AND t.xTransactStatus IN (0,1,2,12,15,16,18,20,21,25,26,27,28,29) '; \r\n" +
                                        "\t\t\t\t\t\t                                        END\r\n" +
                                        "                                                             -- Still in progress --\r\n" +
                                        "                                                             IF (@xStatusState = 8) \r\n" +
                                        "\t\t\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                                   SET @xSqlWhere = @xSqlWhere + N'AND t.xTransactStatus IN (3,4,5,6,7,8,9,10,13,14,19,22,23,24) '; \r\n" +
                                        "\t\t\t\t\t\t                                        END\r\n" +
                                        "                                                      END\r\n              " +
                                        "\r\n                                                      IF (@xIsFailed > -1) \r\n" +
                                        "\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                             IF (@xIsFailed = 1) \r\n" +
                                        "\t\t\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                                   SET @xSqlWhere = @xSqlWhere + N'AND t.xTransactStatus IN (1,16,21,28,29) ';\r\n" +
                                        "\t\t\t\t\t\t                                        END\r\n" +
                                        "                                                             ELSE \r\n" +
                                        "\t\t\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                                   SET @xSqlWhere = @xSqlWhere + N'AND t.xTransactStatus NOT IN (1,16,21,28,29) ';\r\n" +
                                        "\t\t\t\t\t\t                                        END\r\n\t\t\t\t" +
                                        "                                        END\r\n" +
                                        "\r\n" +
                                        "                                                      IF (@xIsHeld > -1) \r\n" +
                                        "\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                             IF (@xIsHeld = 1) \r\n" +
                                        "\t\t\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                                   SET @xSqlWhere = @xSqlWhere + N'AND t.xTransactStatus IN (10,19) ';\r\n" +
                                        "\t\t\t\t\t\t                                        END\r\n" +
                                        "                                                             ELSE \r\n" +
                                        "\t\t\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                                   SET @xSqlWhere = @xSqlWhere + N'AND t.xTransactStatus NOT IN (10,19) ' + CHAR(13);\r\n" +
                                        "\t\t\t\t\t\t                                        END\r\n                                                      end " +
                                        "\r\n\r\n" +
                                        "                                                      IF (ISNULL(@xFaxAddr,N'') <> N'' OR ISNULL(@xEmail,N'') <> N'') \r\n" +
                                        "\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                             IF (ISNULL(@xFaxAddr,N'') <> N'' AND ISNULL(@xEmail,N'') <> N'') \r\n" +
                                        "\t\t\t\t\t\t                                        BEGIN\r\n" +
                                        "\t\t\t\t\t\t\t                                        SET @xSqlSubFrom = @xSqlSubFrom + N'LEFT JOIN dbo.fxvw_Msg_Xmit_Summary s WITH (NOLOCK) ON (s.xMsgTransactID = t.xMsgTransactID) ' +CHAR(13);\r\n" +
                                        "\t\t\t\t\t\t\t                                        SET @xSqlFrom = @xSqlFrom + @xSqlSubFrom;\r\n" +
                                        "\t\t\t\t\t\t\t                                        SET @xSqlWhere = @xSqlWhere + N'AND t.xBaseAddrTypeID IN (1,2,11) ' + CHAR(13); \r\n                           " +
                                        "\r\n\t\t\t\t\t\t\t                                        IF (@xFixFaxAddr = 0) \r\n" +
                                        "\t\t\t\t\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                                          SET @xSqlWhere = @xSqlWhere + N'AND (t.xMsgDisplayAddr LIKE N''%'' + @xFaxAddr + N''%'' OR s.xCallingNumber LIKE N''%'' + @xFaxAddr + N''%'' OR s.xCalledNumber LIKE N''%'' + @xFaxAddr + N''%'' ' + CHAR(13); \r\n" +
                                        "\t\t\t\t\t\t\t\t                                        END\r\n" +
                                        "\t\t\t\t\t\t\t                                        ELSE \r\n" +
                                        "\t\t\t\t\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                                          SET @xSqlWhere = @xSqlWhere + N'AND (t.xMsgDisplayAddr = @xFaxAddr OR s.xCallingNumber = @xFaxAddr OR s.xCalledNumber = @xFaxAddr ' + CHAR(13); \r\n" +
                                        "\t\t\t\t\t\t\t\t                                        END\r\n                           " +
                                        "\r\n\t\t\t\t\t\t\t                                        IF (@xFixEmail = 0) \r\n" +
                                        "\t\t\t\t\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                                          SET @xSqlWhere = @xSqlWhere + N'OR t.xMsgDisplayAddr LIKE N''%'' + @xEmail + N''%'') ' + CHAR(13); \r\n" +
                                        "\t\t\t\t\t\t\t\t                                        END\r\n                                                                    ELSE \r\n" +
                                        "\t\t\t\t\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                                          SET @xSqlWhere = @xSqlWhere + N'OR t.xMsgDisplayAddr = @xEmail) ' + CHAR(13); \r\n" +
                                        "\t\t\t\t\t\t\t\t                                        END\r\n\t\t\t\t\t\t                                        END\r\n                     " +
                                        "\r\n                                                             ELSE IF (ISNULL(@xFaxAddr,N'') <> N'' AND ISNULL(@xEmail,N'') = N'') \r\n" +
                                        "\t\t\t\t\t\t                                        BEGIN\r\n" +
                                        "\t\t\t\t\t\t\t                                        SET @xSqlSubFrom = @xSqlSubFrom + N'LEFT JOIN dbo.fxvw_Msg_Xmit_Summary s WITH (NOLOCK) ON (s.xMsgTransactID = t.xMsgTransactID) ' + CHAR(13);                \r\n" +
                                        "\t\t\t\t\t\t\t                                        SET @xSqlFrom = @xSqlFrom + @xSqlSubFrom; \r\n" +
                                        "\t\t\t\t\t\t\t                                        SET @xSqlWhere = @xSqlWhere + N'AND t.xBaseAddrTypeID IN (2,11) ' + CHAR(13); \r\n                           " +
                                        "\r\n\t\t\t\t\t\t\t                                        IF (@xFixFaxAddr = 0) \r\n" +
                                        "\t\t\t\t\t\t\t\t                                        BEGIN\r\n" +
                                        "\t\t\t\t\t\t\t\t\t                                        SET @xSqlWhere = @xSqlWhere + N'AND (t.xMsgDisplayAddr LIKE N''%'' + @xFaxAddr + N''%'' OR s.xCallingNumber LIKE N''%'' + @xFaxAddr + N''%'' OR s.xCalledNumber LIKE N''%'' + @xFaxAddr + N''%'') ' + CHAR(13);\r\n" +
                                        "\t\t\t\t\t\t\t\t                                        END\r\n                                                                   ELSE \r\n" +
                                        "\t\t\t\t\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                                          SET @xSqlWhere = @xSqlWhere + N'AND (t.xMsgDisplayAddr = @xFaxAddr OR s.xCallingNumber = @xFaxAddr OR s.xCalledNumber = @xFaxAddr) ' + CHAR(13);\r\n" +
                                        "\t\t\t\t\t\t\t\t                                        END                           \r\n\t\t\t\t\t\t                                        END                     \r\n" +
                                        "                                                             ELSE IF (ISNULL(@xFaxAddr,N'') = N'' AND ISNULL(@xEmail,N'') <> N'') \r\n" +
                                        "\t\t\t\t\t\t                                        BEGIN\r\n" +
                                        "\t\t\t\t\t\t\t                                        IF (@xFixEmail = 0) \r\n" +
                                        "\t\t\t\t\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                                          SET @xSqlWhere = @xSqlWhere + N'AND (t.xMsgDisplayAddr LIKE N''%'' + @xEmail + N''%'' AND t.xBaseAddrTypeID = 1) ' + CHAR(13);\r\n" +
                                        "\t\t\t\t\t\t\t\t                                        END\r\n" +
                                        "\t\t\t\t\t\t\t                                        ELSE \r\n" +
                                        "\t\t\t\t\t\t\t\t                                        BEGIN\r\n" +
                                        "                                                                          SET @xSqlWhere = @xSqlWhere + N'AND (t.xMsgDisplayAddr = @xEmail AND t.xBaseAddrTypeID = 1) ' + CHAR(13);\r\n" +
                                        "\t\t\t\t\t\t\t\t                                        END\r\n" +
                                        "\t\t\t\t\t\t                                        END\r\n" +
                                        "\t\t\t\t                                        END\t\t\t\t\r\n" +
                                        "\r\n" +
                                        "\t\t\t\t                                        IF (ISNULL(@xRoutingInfo,N'') <> N'') \r\n" +
                                        "\t\t\t\t\t                                        BEGIN\r\n" +
                                        "\t\t\t\t\t\t                                        IF (@xSqlSubFrom = N'') \r\n" +
                                        "\t\t\t\t\t\t\t                                        BEGIN\r\n" +
                                        "\t\t\t\t\t\t\t\t                                        SET @xSqlSubFrom = @xSqlSubFrom + N'JOIN fxtb_Messages_Transmits_2 s WITH (NOLOCK) ON (s.xMsgTransactID = t.xMsgTransactID) ' + CHAR(13);\r\n" +
                                        "\t\t\t\t\t\t\t\t                                        SET @xSqlFrom = @xSqlFrom + @xSqlSubFrom; \t\t\t\t\t\t\t\t\r\n" +
                                        "\t\t\t\t\t\t\t                                        END\r\n" +
                                        "\t\t\t\t\t\t                                        SET @xSqlFrom = @xSqlFrom + N'LEFT JOIN dbo.fxtb_Messages_BarCodes bc WITH (NOLOCK) ON (o.xMessageID = bc.xMessageID) ' + CHAR(13);\r\n" +
                                        "                     \r\n" +
                                        "\t\t\t\t\t\t                                        IF (@xFixRoutingInfo = 0) \r\n" +
                                        "\t\t\t\t\t\t\t                                        BEGIN\r\n" +
                                        "\t\t\t\t\t\t\t\t                                        SET @xSqlWhere = @xSqlWhere + N'AND (s.xRoutingInfo LIKE N''%'' + @xRoutingInfo + N''%'' OR bc.xBarCodeValue LIKE N''%'' + @xRoutingInfo + N''%'') ' + CHAR(13);\r\n" +
                                        "\t\t\t\t\t\t\t                                        END\r\n" +
                                        "\t\t\t\t\t\t                                        ELSE \r\n" +
                                        "\t\t\t\t\t\t\t                                        BEGIN\r\n" +
                                        "\t\t\t\t\t\t\t\t                                        SET @xSqlWhere = @xSqlWhere + N'AND (s.xRoutingInfo = @xRoutingInfo OR bc.xBarCodeValue = @xRoutingInfo) ' + CHAR(13);\r\n" +
                                        "\t\t\t\t\t\t\t                                        END\t\t\t\t\t\t\r\n" +
                                        "\t\t\t\t\t                                        END\r\n" +
                                        "\r\n" +
                                        "\t\t\t\t                                        IF (ISNULL(@xLocalCSID,N'') <> N'') \r\n" +
                                        "\t\t\t\t\t                                        BEGIN\r\n" +
                                        "\t\t\t\t\t\t                                        IF (@xSqlSubFrom = N'') \r\n" +
                                        "\t\t\t\t\t\t\t                                        BEGIN\r\n" +
                                        "\t\t\t\t\t\t\t\t                                        SET @xSqlSubFrom = @xSqlSubFrom + N'JOIN dbo.fxtb_Messages_Transmits_2 s WITH (NOLOCK) ON (s.xMsgTransactID = t.xMsgTransactID) ' + CHAR(13);\r\n" +
                                        "\t\t\t\t\t\t\t\t                                        SET @xSqlFrom = @xSqlFrom + @xSqlSubFrom; \r\n" +
                                        "\t\t\t\t\t\t\t\t                                        SET @xSqlWhere = @xSqlWhere + N'AND t.xBaseAddrTypeID IN (2,11) ' + CHAR(13);\r\n" +
                                        "\t\t\t\t\t\t\t                                        END\r\n                     " +
                                        "\r\n\t\t\t\t\t\t                                        IF (@xFixLocalCSID = 0) \r\n" +
                                        "\t\t\t\t\t\t\t                                        BEGIN\r\n" +
                                        "\t\t\t\t\t\t\t\t                                        SET @xSqlWhere = @xSqlWhere + N'AND (s.xRemoteCSID LIKE N''%'' + @xLocalCSID + N''%'' OR t.xLocalCSID LIKE N''%'' + @xLocalCSID + N''%'') ' + CHAR(13);\r\n" +
                                        "\t\t\t\t\t\t\t                                        END\r\n" +
                                        "\t\t\t\t\t\t                                        ELSE \r\n" +
                                        "\t\t\t\t\t\t\t                                        BEGIN\t\r\n" +
                                        "\t\t\t\t\t\t\t\t                                        SET @xSqlWhere = @xSqlWhere + N'AND (s.xRemoteCSID = @xLocalCSID OR t.xLocalCSID = @xLocalCSID) ' + CHAR(13);\r\n" +
                                        "\t\t\t\t\t\t\t                                        END\t\t\r\n" +
                                        "\t\t\t\t\t\t                                        SET @xSqlCount = N'\r\n" +
                                        "\t\t\t\t\t\t\t                                        SELECT @CountOUT = COUNT(*)\t\t\r\n" +
                                        "\t\t\t\t\t\t\t                                        FROM\r\n" +
                                        "\t\t\t\t\t\t\t                                          ( SELECT o.xUserMsgID \r\n" +
                                        "\t\t\t\t\t\t\t\t                                        FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK)\r\n" +
                                        "\t\t\t\t\t\t\t\t                                        INNER JOIN fxtb_Messages m WITH (NOLOCK) ON (m.xMessageID = o.xMessageID)'\t\t\t" +
                                        "\r\n\t\t\t\t\t\t\t\t                                        + CHAR(13)\r\n" +
                                        "\t\t\t\t\t\t\t\t                                        + @xSqlIncludeSubDomain\r\n" +
                                        "\t\t\t\t\t\t\t\t                                        + @xSqlFrom\r\n" +
                                        "\t\t\t\t\t\t\t\t                                        + @xSqlWhere \r\n" +
                                        "\t\t\t\t\t\t\t\t                                        + N'GROUP BY o.xUserMsgID) a';\t\t\t\r\n\t\t\t\t\t                                        END\r\n" +
                                        "\t\t                                        END\r\n" +
                                        "\r\n\t\t" +
                                        "\r\n\r\n" +
                                        "\r\n" +
                                        "\t                                        IF NULLIF(@xLocalCSID, '') IS NULL\r\n" +
                                        "\t\t                                        BEGIN\r\n" +
                                        "\t\t\t                                        SET @xSqlCount = N'\r\n                                                        SELECT @CountOUT = count(*) FROM (\r\n" +
                                        "\t\t\t\t                                        SELECT o.xUserMsgID\t\t\t\t\t\t\t\t\t\t\t\t\t\t\t\r\n" +
                                        "\t\t\t\t                                        FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK)\r\n" +
                                        "\t\t\t\t                                        INNER JOIN fxtb_Messages m WITH (NOLOCK) ON (m.xMessageID = o.xMessageID)' + CHAR(13)\r\n" +
                                        "\t\t\t\t                                        + @xSqlIncludeSubDomain\r\n" +
                                        "\t\t\t\t                                        + @xSqlFrom\r\n" +
                                        "\t\t\t\t                                        + @xSqlWhere + CHAR(13)\r\n" +
                                        "                                                        + N'GROUP BY o.xUserMsgID\r\n                                                        )as table1';\t\r\n\t\t                                        END\r\n" +
                                        "\r\n" +
                                        "\r\n" +
                                        "\t                                        CREATE TABLE #xResultTB\r\n" +
                                        "\t                                        (\r\n\t" +
                                        "                                           xRowNum bigint IDENTITY (1,1),\r\n" +
                                        "\t                                           xUserMsgID bigint,   \r\n" +
                                        "\t                                           xMessageID bigint,\r\n                                             " +
                                        "xMID nvarchar(36),\r\n" +
                                        "\t                                           xRecipientList nvarchar(200), \r\n" +
                                        "\t                                           xMsgCurrStatus nvarchar(200), \r\n" +
                                        "\t                                           xMsgPageCount int,\r\n" +
                                        "\t                                           xUserName nvarchar(100), \r\n" +
                                        "\t                                           xAddress nvarchar(100),\r\n" +
                                        "\t                                           xDomainName nvarchar(100),\r\n" +
                                        "\t                                           xMsgTrackingValue nvarchar(1000),   \r\n" +
                                        "\t                                           xMsgTypeID int,\r\n" +
                                        "\t                                           xCrDate DateTime,   \r\n" +
                                        "\t                                           xMsgNo bigint,\r\n" +
                                        "\t                                           xSenderName nvarchar(200),   \r\n" +
                                        "\t                                           xSubject nvarchar(255),\r\n" +
                                        "\t                                           xIsSave bit,\r\n" +
                                        "\t                                           xIsPrinted bit   \r\n\t                                        " +
                                        ")\r\n\t\r\n\t                                        SET @xSqlQuery = N'\r\n" +
                                        "\t                                        INSERT INTO #xResultTB\r\n" +
                                        "\t                                        (\r\n" +
                                        "\t\t                                        xMessageID, \r\n                                            xMID,\r\n\t\t" +
                                        "                                        xUserMsgID, \r\n" +
                                        "\t\t                                        xMsgNo,\r\n" +
                                        "\t\t                                        xCrDate,\t\r\n" +
                                        "\t\t                                        xRecipientList,\r\n" +
                                        "\t\t                                        xMsgCurrStatus,\r\n" +
                                        "\t\t                                        xMsgPageCount,\r\n" +
                                        "\t\t                                        xAddress,\r\n" +
                                        "\t\t                                        xUserName,\r\n" +
                                        "\t\t                                        xDomainName,\r\n" +
                                        "\t\t                                        xMsgTrackingValue,\r\n" +
                                        "\t\t                                        xMsgTypeID,\t\t\t\r\n" +
                                        "\t\t                                        xSubject,\r\n" +
                                        "\t\t                                        xSenderName,\r\n" +
                                        "\t\t                                        xIsSave,\r\n" +
                                        "\t\t                                        xIsPrinted\r\n" +
                                        "\t                                        )\r\n" +
                                        "\t                                        SELECT TOP (' + CAST(@maxRow AS varchar(50)) + N')\r\n" +
                                        "\t\t                                        m.xMessageID,\r\n                                            m.xMID,\r\n" +
                                        "\t\t                                        o.xUserMsgID,\r\n" +
                                        "\t\t                                        m.xMsgNo,\r\n" +
                                        "\t\t                                        m.xCrDate,\r\n" +
                                        "\t\t                                        SUBSTRING(dbo.fxfn_TopRecpName_get_byMsg(m.xMessageID,0),0,30) + CASE WHEN LEN(dbo.fxfn_TopRecpName_get_byMsg(m.xMessageID,0)) > 30 THEN N'' ...'' ELSE N'''' END xRecipientList,\r\n" +
                                        "\t\t                                        dbo.fxfn_Msg_LSS_Info_get(m.xMessageID, o.xUserMsgID) xMsgCurrStatus,\r\n" +
                                        "\t\t                                        dbo.fxfn_Msg_TopXsactPageCount_get(m.xMessageID) xMsgPageCount,\r\n" +
                                        "\t\t                                        dbo.fxfn_Msg_TopXsactDisplayAddr_get(m.xMessageID) xAddress,\r\n" +
                                        "\t\t                                        dbo.fxfn_User_UserName_get(o.xUserID) xUserName,\r\n" +
                                        "\t\t                                        dm.xDomainName,\r\n" +
                                        "\t\t                                        dbo.fxfn_Msg_Tracking_Concat(m.xMessageID) AS xMsgTrackingValue,\r\n" +
                                        "\t\t                                        m.xMsgTypeID,\t\t\t\t\r\n" +
                                        "\t\t                                        m.xSubject,\r\n" +
                                        "\t\t                                        m.xSenderName,\r\n" +
                                        "\t\t                                        o.xIsSave,\r\n" +
                                        "\t\t                                        o.xIsPrinted\r\n" +
                                        "\t                                        FROM fxtb_Messages_Owners o WITH (NOLOCK)\r\n" +
                                        "\t                                        INNER JOIN fxtb_Messages m WITH (NOLOCK)\r\n" +
                                        "\t                                        ON m.xMessageID = o.xMessageID " +
                                        "\t\r\n\t                                        INNER JOIN fxtb_Domains dm WITH (NOLOCK)\r\n" +
                                        "\t                                        ON o.xDomainID = dm.xDomainID ' + CHAR(13)\r\n\t" +
                                        "                                        + @xSqlIncludeSubDomain\r\n" +
                                        "\t                                        + @xSqlFrom\r\n" +
                                        "\t                                        + @xSqlWhere \r\n" +
                                        "\t                                        + CHAR(13) +\r\n" +
                                        "                                            N' GROUP BY m.xMessageID,m.xMID,o.xUserMsgID,m.xMsgNo,m.xCrDate,o.xUserID,dm.xDomainName,m.xMsgTypeID,m.xSubject,m.xSenderName,o.xIsSave,o.xIsPrinted' +\r\n\t" +
                                        "                                        N' ORDER BY ' + @xSqlOrderBy + N' ' + @xOrderByType \r\n" +
                                        "\r\n\t                                        SET @xSqlParams = N'@xUserName nvarchar(100), @xMsgNo nvarchar(100), @xTrackValue nvarchar(255), @xRecpName nvarchar(255), @xFaxAddr nvarchar(255), @xEmail nvarchar(255), @xLocalCSID nvarchar(255), @xSubject nvarchar(255), @xRoutingInfo nvarchar(255), @xKeywords nvarchar(255)';\r\n" +
                                        "\t                                        SET @ParmDefinition = N'@CountOUT bigint OUTPUT, ' + @xSqlParams;\t\r\n" +
                                        "\t                                        ALTER TABLE #xResultTB ADD PRIMARY KEY NONCLUSTERED (xRowNum)\r\n" +
                                        "\r\n\t                                        SET ANSI_WARNINGS OFF\r\n" +
                                        "\t                                        EXECUTE sp_executesql @xSqlQuery, @xSqlParams, @xUserName=@xUserName, @xMsgNo=@xMsgNo, @xTrackValue=@xTrackValue, @xRecpName=@xRecpName, @xFaxAddr=@xFaxAddr, @xEmail=@xEmail, @xLocalCSID=@xLocalCSID, @xSubject=@xSubject, @xRoutingInfo=@xRoutingInfo, @xKeywords=@xKeywords\r\n" +
                                        "\t                                        EXECUTE sp_executesql @xSqlCount, @ParmDefinition, @CountOUT=@xItemCount OUTPUT, @xUserName=@xUserName, @xMsgNo=@xMsgNo, @xTrackValue=@xTrackValue, @xRecpName=@xRecpName, @xFaxAddr=@xFaxAddr, @xEmail=@xEmail, @xLocalCSID=@xLocalCSID, @xSubject=@xSubject, @xRoutingInfo=@xRoutingInfo, @xKeywords=@xKeywords;\r\n\t" +
                                        "\r\n\t                                        PRINT @xSqlCount\r\n" +
                                        "\t                                        PRINT @xSqlQuery\r\n" +
                                        "\t                                        SET ANSI_WARNINGS ON\t\r\n\t  " +
                                        "\r\n\t                                        SELECT TOP (@xPageSize)\t\r\n" +
                                        "\t\t                                        xRowNum,\r\n" +
                                        "\t\t                                        t.xUserMsgID, \r\n" +
                                        "\t\t                                        t.xMessageID, \r\n                                            t.xMID,\r\n" +
                                        "\t\t                                        t.xMsgNo,\r\n" +
                                        "\t\t                                        t.xSubject,\r\n" +
                                        "\t\t                                        t.xRecipientList,\r\n" +
                                        "\t\t                                        t.xSenderName,\r\n" +
                                        "\t\t                                        t.xUserName,\r\n" +
                                        "\t\t                                        t.xDomainName,\r\n" +
                                        "\t\t                                        t.xCrDate,\r\n" +
                                        "\t\t                                        t.xMsgCurrStatus,\r\n" +
                                        "\t\t                                        t.xMsgPageCount,\r\n" +
                                        "\t\t                                        t.xMsgTrackingValue,\r\n" +
                                        "\t\t                                        t.xAddress,\r\n" +
                                        "\t\t                                        t.xMsgTypeID,\r\n" +
                                        "\t\t                                        dbo.fxfn_Msg_LSS_ID_get(t.xMessageID, t.xUserMsgID) xMsgStatusID,\r\n" +
                                        "\t\t                                        dbo.fxfn_Msg_LSS_ErrInfo_get(t.xMessageID, t.xUserMsgID) xMsgStatusErrInfo,\r\n" +
                                        "\t\t                                        t.xIsPrinted,\r\n\t\t                                        t.xIsSave\r\n\t\t" +
                                        "\r\n\t                                        FROM #xResultTB t\t\t\r\n" +
                                        "\t                                        WHERE xRowNum >= @xLowNum\r\n" +
                                        "\r\n\t                                        DROP TABLE #xResultTB\r\n" +
                                        "\r\n\t                                        RETURN;\r\n                                        END"
};
            }
            catch (Exception)
            {
                // Rethrows the same exception with its stack trace intact, so callers see any
                // failure exactly as raised.
                throw;
            }
        }
    }
}
