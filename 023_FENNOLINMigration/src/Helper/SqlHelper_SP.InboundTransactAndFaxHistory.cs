/*
 * Builds T-SQL text for three stored procedures and hands it back to a caller that runs it;
 * nothing here touches the database. The list-returning methods give a drop batch followed by a
 * create batch, which must be run separately and in that order, because SQL Server requires CREATE
 * PROCEDURE to start its own batch. The single ALTER string assumes fxsp_Msg_IB_Transact_cr
 * already exists. fxsp_UpdateFaxHistory fills fxtbc_FaxHistory from transmit, transact and owner
 * rows, and fxsp_Report_FaxTransactions reads that same table. Rows the history procedure leaves
 * with a NULL xUserID therefore never show up in the report.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FENNOLIN.Migration.Helper
{
    /// <summary>
    /// Holds the SQL text of stored procedures for the migrations. Every method is static and only
    /// returns script strings; none of them runs anything against the database.
    /// </summary>
    public partial class SqlHelper_SP
    {
        /// <summary>
        /// Returns the ALTER script for the inbound transaction procedure as a single batch.
        /// </summary>
        public static string Msg_IB_Transact_cr_Alter04()
        {
            // The procedure takes the recipient company name from the message owner's
            // self-contact; with no such contact, the LEFT JOIN leaves it NULL. The cleansed
            // address is filled only when @xAddressTypeID is 2 and stays an empty string
            // otherwise. The row's sequence comes from fxfn_Msg_XSACT_NextSeq_get, and
            // SCOPE_IDENTITY returns the new row's ID through the OUTPUT parameter. When
            // @xPrevMsgID is above 0, each tracking record of the previous message is copied to
            // this message under the SYS-RECEIVE user. Each copy also gets a history row whose
            // extra info reads label :: value. If there are no tracking rows, nothing is copied.
            return @"ALTER PROCEDURE [dbo].[fxsp_Msg_IB_Transact_cr] 
                    (
	                    @xMessageID bigint   
	                    ,@xMsgDisplayAddr nvarchar(255)
	                    ,@xAddressTypeID int 
	                    ,@xDocumentID bigint 
	                    ,@xCrDate datetime 
	                    ,@xPrevMsgID bigint 
	                    ,@xMsgTransactID bigint OUTPUT 
                    )
                    WITH ENCRYPTION AS 
                    BEGIN
	                    SET NOCOUNT ON;
	                    DECLARE @xRecpCompName nvarchar(200); 
	                    DECLARE @xUserID bigint;
	                    DECLARE @xFaxCleansedAddr nvarchar(50);
	                    DECLARE @xResultID int;

	                    SET @xFaxCleansedAddr = N'';

	                    SELECT @xRecpCompName = c.xCompName
	                    FROM dbo.fxtb_Messages m WITH (NOLOCK) 
			                    LEFT JOIN dbo.fxtb_Contacts c WITH (NOLOCK) ON (m.xUserID = c.xUserID AND c.xIsSelfContact = 1)
	                    WHERE m.xMessageID = @xMessageID;  

	                    IF (@xAddressTypeID = 2) begin 
		                    SET @xFaxCleansedAddr = dbo.fxfn_Cleaner_Str(@xMsgDisplayAddr);
	                    end

	                    INSERT INTO [dbo].[fxtb_Messages_Transacts] 
	                    ( 
		                    xMessageID 
		                    ,xMsgTransactSeq
		                    ,xCrDate 
		                    ,xTransactStatus 
		                    ,xMsgCompleteDate 
		                    ,xTransactAsTypeID 
		                    ,xRecpCompName 
		                    ,xRecpName 
		                    ,xMsgDisplayAddr 
		                    ,xMsgCanonicalAddr
		                    ,xAddrFormatType	
		                    ,xFaxCleansedAddr
		                    ,xAddressTypeID 
		                    ,xBaseAddrTypeID  
		                    ,xIsNotifyTransaction
		                    ,xLocalCSID 
		                    ,xDocumentID
		                    ,xProcessSignID
	                    ) 
	                    VALUES 
	                    (
		                    @xMessageID 
		                    ,dbo.fxfn_Msg_XSACT_NextSeq_get(@xMessageID)
		                    ,@xCrDate 
		                    ,8  
		                    ,@xCrDate
		                    ,301
		                    ,@xRecpCompName 
		                    ,N'SYS-RECEIVE'
		                    ,@xMsgDisplayAddr 
		                    ,@xMsgDisplayAddr 
		                    ,N'TIF'
		                    ,@xFaxCleansedAddr
		                    ,@xAddressTypeID 
		                    ,dbo.fxfn_BaseAddrTypeID_get(@xAddressTypeID)
		                    ,0
		                    ,N''
		                    ,@xDocumentID
		                    ,1
	                    );

                        SET @xMsgTransactID = SCOPE_IDENTITY();
	                    
                        IF (@xPrevMsgID > 0) begin 
		                    SELECT @xUserID = ISNULL(xUserID,-1) FROM dbo.fxtb_Users WITH (NOLOCK) WHERE xUserName = N'SYS-RECEIVE'; 	
			
		                    SELECT @xMessageID xMessageID,@xUserID xUserID, dbo.fxfn_DomainID_get(@xUserID) xDomainID, xTrackCfgID, xDisplayLabel, xTrackValue, xIsRequired, xDictValueID 		
		                    INTO #TrackRecords
		                    FROM dbo.fxtb_Messages_Track_Rec WITH (NOLOCK) 
		                    WHERE xMessageID = @xPrevMsgID

		                    INSERT INTO dbo.fxtb_Messages_Track_Rec (xMessageID, xUserID, xDomainID, xTrackCfgID, xDisplayLabel, xTrackValue, xIsRequired, xDictValueID)
			                    SELECT xMessageID, xUserID, xDomainID, xTrackCfgID, xDisplayLabel, xTrackValue, xIsRequired, xDictValueID
			                    FROM #TrackRecords;

		                     SET @xResultID = 720;

		                    INSERT INTO dbo.fxtb_Messages_Historys (xMessageID, xDate, xPriUserID, xSecUserID, xActionID, xExtraInfo)
			                    SELECT xMessageID, GETUTCDATE(), xUserID, NULL, @xResultID, xDisplayLabel + ' :: ' + xTrackValue
			                    FROM #TrackRecords;

		                     DROP TABLE #TrackRecords
	                    end
	                    ELSE begin 
		                    IF (@xAddressTypeID = 11) begin 
			                    UPDATE dbo.fxtb_Messages WITH (ROWLOCK) SET xSenderName = N'via Loopback Routing' WHERE xMessageID = @xMessageID AND (xSenderName IS NULL OR xSenderName = N'');
		                    end
	                    end

	                    RETURN;
                    END";
        }

        /// <summary>
        /// Returns the batches that install fxsp_UpdateFaxHistory, which copies one transmit into
        /// fxtbc_FaxHistory and archives it.
        /// </summary>
        public static List<string> UpdateFaxHistory_Create()
        {
            // The update branch and the insert branch build the same row from transmit, transact
            // and owner data, chosen by whether a history row for @xMsgTransmitID already exists.
            // Example: a transmit with a NULL dial string, called number A and calling number B
            // gets Direction 1, LocalId A and CallerId B. A non-NULL dial string gives Direction 2
            // and the numbers unswapped. The transmit is marked archived only when a history row
            // exists, and Country is written only when it is nonzero. The last two UPDATEs fill
            // xUserID for every Direction 1 history row that still has none, not just this
            // transmit's row. They try the message owner first, then a user whose name equals
            // LocalId.
            return new List<string>()
            {
                @"IF OBJECT_ID ( 'fxsp_UpdateFaxHistory', 'P' ) IS NOT NULL
	                        DROP PROCEDURE [dbo].[fxsp_UpdateFaxHistory] ",

                @"CREATE PROCEDURE [dbo].[fxsp_UpdateFaxHistory]
                        (
                            @xMsgTransmitID bigint,
                            @Country int
                        )
                        AS
                        BEGIN
                            -- SET NOCOUNT ON added to prevent extra result sets from
                            -- interfering with SELECT statements.
				  
                            SET NOCOUNT ON;		  
                            -- Insert statements for procedure here     
                            IF EXISTS(SELECT * FROM dbo.fxtbc_FaxHistory WITH (NOLOCK) WHERE xMsgTransmitID = @xMsgTransmitID)
                                BEGIN
                                    UPDATE fxtbc_FaxHistory SET                     
                                        xMsgTransactID = tp.xMsgTransactID
                                        ,xMessageId = tp.xMessageID
                                        ,xUserID = tp.xUserID
                                        ,CompletedOn = tp.xCompleteDate
                                        ,DialNumber = tp.xFaxDialString
                                        ,PagesDelivered = tp.xPageCountSent                 
                                        ,LocalId = tp.xCallingNumber
                                        ,CallerId = tp.xCalledNumber
                                        ,RemoteId = tp.xRemoteCSID
                                        ,FaxResult = tp.xTransmitStatus
                                        ,Direction = tp.Direction
                                    FROM 
                                    (
                                        SELECT
                                            tm.xMsgTransmitID
                                            ,tm.xMsgTransactID
                                            ,tr.xMessageID
                                            ,tr.xFaxDialString
                                            ,tm.xCompleteDate
                                            ,o.xUserID
                                            ,tm.xPageCountSent
                                            ,CASE WHEN tm.xFaxDialString IS NULL THEN tm.xCalledNumber ELSE tm.xCallingNumber END xCallingNumber
                                            ,CASE WHEN tm.xFaxDialString IS NULL THEN tm.xCallingNumber ELSE tm.xCalledNumber END xCalledNumber
                                            ,tm.xRemoteCSID
                                            ,tm.xTransmitStatus
                                            ,CASE WHEN tm.xFaxDialString IS NULL THEN 1 ELSE 2 END Direction
                                        FROM fxtb_Messages_Transmits_2 tm 
                                        LEFT JOIN fxtb_Messages_Transacts tr ON tm.xMsgTransactID = tr.xMsgTransactID
                                        LEFT JOIN fxtb_Messages_Owners o ON tr.xMessageID = o.xMessageID
									   
                                        WHERE tm.xMsgTransmitID = @xMsgTransmitID
                                        GROUP BY 
                                            tm.xMsgTransmitID
                                            ,tm.xMsgTransactID
                                            ,tr.xMessageID
                                            ,tr.xFaxDialString
                                            ,tm.xCompleteDate
                                            ,o.xUserID
                                            ,tm.xPageCountSent
                                            ,CASE WHEN tm.xFaxDialString IS NULL THEN tm.xCalledNumber ELSE tm.xCallingNumber END
                                            ,CASE WHEN tm.xFaxDialString IS NULL THEN tm.xCallingNumber ELSE tm.xCalledNumber END
                                            ,tm.xRemoteCSID
                                            ,tm.xTransmitStatus
                                            ,CASE WHEN tm.xFaxDialString IS NULL THEN 1 ELSE 2 END 
                                    ) tp                                
                                    WHERE fxtbc_FaxHistory.xMsgTransmitID = @xMsgTransmitID
                                END
                            ELSE
                                BEGIN
                                    INSERT INTO dbo.fxtbc_FaxHistory
                                        (
                                            xMsgTransmitID, xMsgTransactID, xMessageId, DialNumber, CompletedOn,
                                            xUserID, PagesDelivered,
                                            LocalId, CallerId, RemoteId, 
                                            FaxResult, Direction
                                        )
                                        SELECT TOP 1
                                            tm.xMsgTransmitID
                                            ,tm.xMsgTransactID
                                            ,tr.xMessageID
                                            ,tr.xFaxDialString
                                            ,tm.xCompleteDate
                                            ,o.xUserID
                                            ,tm.xPageCountSent
                                            ,CASE WHEN tm.xFaxDialString IS NULL THEN tm.xCalledNumber ELSE tm.xCallingNumber END xCallingNumber
                                            ,CASE WHEN tm.xFaxDialString IS NULL THEN tm.xCallingNumber ELSE tm.xCalledNumber END xCalledNumber
                                            ,tm.xRemoteCSID
                                            ,tm.xTransmitStatus
                                            ,CASE WHEN tm.xFaxDialString IS NULL THEN 1 ELSE 2 END Direction                    
                                        FROM fxtb_Messages_Transmits_2 tm 
                                        LEFT JOIN fxtb_Messages_Transacts tr ON tm.xMsgTransactID = tr.xMsgTransactID
                                        LEFT JOIN fxtb_Messages_Owners o ON tr.xMessageID = o.xMessageID
									   
                                        WHERE tm.xMsgTransmitID = @xMsgTransmitID
                                        GROUP BY 
                                            tm.xMsgTransmitID
                                            ,tm.xMsgTransactID
                                            ,tr.xMessageID
                                            ,tr.xFaxDialString
                                            ,tm.xCompleteDate
                                            ,o.xUserID
                                            ,tm.xPageCountSent
                                            ,CASE WHEN tm.xFaxDialString IS NULL THEN tm.xCalledNumber ELSE tm.xCallingNumber END
                                            ,CASE WHEN tm.xFaxDialString IS NULL THEN tm.xCallingNumber ELSE tm.xCalledNumber END
                                            ,tm.xRemoteCSID
                                            ,tm.xTransmitStatus
                                            ,CASE WHEN tm.xFaxDialString IS NULL THEN 1 ELSE 2 END 
                                END

                            IF EXISTS
                            (
                                SELECT * FROM fxtbc_FaxHistory WHERE xMsgTransmitID = @xMsgTransmitID
                            )
                            BEGIN
                                UPDATE fxtb_Messages_Transmits_2 SET xIsArchived = 1 WHERE xMsgTransmitID = @xMsgTransmitID
                            END
    
                            IF (@Country != 0)
                            BEGIN
                                UPDATE fxtbc_FaxHistory SET Country = @Country WHERE xMsgTransmitID = @xMsgTransmitID
                            END

                            UPDATE fxtbc_FaxHistory SET xUserID =
                                fxtb_Messages_Owners.xUserID
                            FROM fxtb_Messages_Owners
                            WHERE fxtbc_FaxHistory.xMessageID = fxtb_Messages_Owners.xMessageID
                            AND fxtbc_FaxHistory.xUserID IS NULL AND fxtbc_FaxHistory.Direction = 1
    
                            UPDATE fxtbc_FaxHistory SET xUserID =
                            fxtb_Users.xUserID
                            FROM fxtb_Users
                            WHERE fxtbc_FaxHistory.LocalId = fxtb_Users.xUserName
                            AND fxtbc_FaxHistory.xUserID IS NULL AND fxtbc_FaxHistory.Direction = 1
                            AND fxtb_Users.xUserID IS NOT NULL
                        END"
            };
        }

        /// <summary>
        /// Returns the batches that install fxsp_Report_FaxTransactions, the history report
        /// filtered by date, user, direction or domain tree.
        /// </summary>
        public static List<string> Report_FaxTransactions_Create()
        {
            // Like the history script, this returns a drop batch followed by a create batch, and
            // they must run in that order. With @xUserID nonzero, the report returns that user's
            // history rows. With @xUserID 0, it returns rows for every user whose domain lies in
            // the tree under @xDomainID. The recursive CTE collects that domain and all of its
            // descendants; for example, a root 5 with children 7 and 9, where 9 has child 12,
            // gives {5, 7, 9, 12}. With the default @xDomainID of 0, only a domain with ID 0 can
            // seed the tree. A @xDirection of 0 includes both directions; 1 or 2 filters to one.
            // BETWEEN includes both ends of the range, so a row completed exactly at @xEndDate is
            // counted. The inner joins drop history rows that have no matching user or message,
            // including those whose xUserID is still NULL. The four SELECTs must keep the same
            // column list and order so callers always see one result shape.
            return new List<string>()
            {
                @"IF OBJECT_ID ( 'fxsp_Report_FaxTransactions', 'P' ) IS NOT NULL
	                        DROP PROCEDURE [dbo].[fxsp_Report_FaxTransactions] ",
                @"CREATE PROCEDURE [dbo].[fxsp_Report_FaxTransactions]
                        (
	                        @xStartDate DateTime,
	                        @xEndDate DateTime,
	                        @xUserID bigint = 0,
	                        @xDirection int = 0,
	                        @xDomainID bigint = 0
                        )
                        AS
                        BEGIN
	                        -- SET NOCOUNT ON added to prevent extra result sets from
	                        -- interfering with SELECT statements.
	                        SET NOCOUNT ON;

                            --Specific User
                            IF @xUserID <> 0
	                            BEGIN
		                            IF @xDirection <> 0
		                            BEGIN
			                            SELECT 
				                            xUserName
				                            ,xMsgNo AS MsgNo
				                            ,CompletedOn
				                            ,CallerId
				                            ,LocalId
				                            ,RemoteId
				                            ,DialNumber
				                            ,Direction
				                            ,PagesDelivered 				  
				                            ,dbo.fxfn_Msg_Tracking_Concat(m.xMessageID) Tracking
				                            ,m.xBillingCode BillingCode
			                            FROM fxtbc_FaxHistory h
			                            INNER JOIN fxtb_Users u			  
			                            ON h.xUserID = u.xUserID
			                            INNER JOIN fxtb_Messages m
			                            ON h.xMessageID = m.xMessageID
			                            WHERE h.xUserID = @xUserID AND 
			                            Direction = @xDirection AND
			                            CompletedOn BETWEEN @xStartDate AND @xEndDate
			                            ORDER BY CompletedOn DESC
		                            END
		                            ELSE
		                            BEGIN
			                            SELECT 
				                            xUserName
				                            ,xMsgNo AS MsgNo
				                            ,CompletedOn
				                            ,CallerId
				                            ,LocalId
				                            ,RemoteId
				                            ,DialNumber					
				                            ,Direction
				                            ,PagesDelivered 
				                            ,dbo.fxfn_Msg_Tracking_Concat(m.xMessageID) Tracking
				                            ,m.xBillingCode BillingCode
			                            FROM fxtbc_FaxHistory h
			                            INNER JOIN fxtb_Users u
			                            ON h.xUserID = u.xUserID
			                            INNER JOIN fxtb_Messages m
			                            ON h.xMessageID = m.xMessageID
			                            WHERE h.xUserID = @xUserID AND 	
			                            CompletedOn BETWEEN @xStartDate AND @xEndDate
		                            ORDER BY CompletedOn DESC	
		                            END
	                            END
                            --All Users
	                        ELSE	   
	                            BEGIN
		                            DECLARE @DomainList TABLE (xDomainID bigint)

		                            ;WITH DomainTable(xDomainID, xParentDomainID, xDomainName)
					                            AS
					                            (
						                            SELECT e.xDomainID, e.xParentDomainID, e.xDomainName
						                            FROM fxtb_Domains e
						                            WHERE xDomainID = @xDomainID
						                            UNION ALL
						                            SELECT e.xDomainID, e.xParentDomainID, e.xDomainName
						                            FROM fxtb_Domains e
						                            INNER JOIN DomainTable AS d
						                            ON e.xParentDomainID = d.xDomainID		
					                            )
		                            INSERT INTO @DomainList
					                            SELECT xDomainID
						                            FROM DomainTable
		                            IF @xDirection <> 0
		                            BEGIN
			                            SELECT 
				                            xUserName
				                            ,xMsgNo AS MsgNo
				                            ,CompletedOn
				                            ,CallerId
				                            ,LocalId
				                            ,RemoteId
				                            ,DialNumber
				                            ,Direction
				                            ,PagesDelivered 
				                            ,dbo.fxfn_Msg_Tracking_Concat(m.xMessageID) Tracking
				                            ,m.xBillingCode BillingCode
			                            FROM fxtbc_FaxHistory h
			                            INNER JOIN fxtb_Users u
			                            ON h.xUserID = u.xUserID
			                            INNER JOIN @DomainList d
			                            ON u.xDomainID = d.xDomainID
			                            INNER JOIN fxtb_Messages m
			                            ON h.xMessageID = m.xMessageID
			                            WHERE Direction = @xDirection AND
			                            CompletedOn BETWEEN @xStartDate AND @xEndDate			  
			                            ORDER BY CompletedOn DESC
		                            END
		                            ELSE
		                            BEGIN
			                            SELECT 
				                            xUserName
				                            ,xMsgNo AS MsgNo
				                            ,CompletedOn
				                            ,CallerId
				                            ,LocalId
				                            ,RemoteId
				                            ,DialNumber
				                            ,Direction
				                            ,PagesDelivered 
				                            ,dbo.fxfn_Msg_Tracking_Concat(m.xMessageID) Tracking
				                            ,m.xBillingCode BillingCode
			                            FROM fxtbc_FaxHistory h
			                            INNER JOIN fxtb_Users u
			                            ON h.xUserID = u.xUserID
			                            INNER JOIN @DomainList d
			                            ON u.xDomainID = d.xDomainID
			                            INNER JOIN fxtb_Messages m
			                            ON h.xMessageID = m.xMessageID
			                            WHERE 
			                            CompletedOn BETWEEN @xStartDate AND @xEndDate
		                            ORDER BY CompletedOn DESC	
		                            END
	                            END
                        END"
            };
        }
    }
}
