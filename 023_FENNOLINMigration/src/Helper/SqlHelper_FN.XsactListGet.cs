/*
 * Builds the T-SQL script that redefines a table-valued database function listing
 * message-transaction rows for one source ID. The script uses ALTER, so it runs only where the
 * function already exists. Inside it, the integer second parameter picks one of nine filters. Each
 * filter fills the same fifteen-column result table and replaces NULL values with fixed defaults.
 * User and domain come from the notify columns when a row's notify flag is 1, and otherwise from
 * helper functions keyed on the transaction ID.
 */
using System;
using System.Collections.Generic;

namespace FENNOLIN.Migration.Helper
{
    public partial class SqlHelper_FN
    {
        #region xfn_XsactList_get

        /// <summary>
        /// Returns a new list holding exactly one string, the whole ALTER FUNCTION statement. The
        /// generated function reads dbo.fxtb_Messages_Transacts WITH (NOLOCK), so it can see
        /// uncommitted rows. A type ID outside 1 to 9 matches no IF block, and the function then
        /// returns an empty table. NULL columns become -1 for IDs, status, address type and notify
        /// flag; 0 for template and parent transaction; an empty string for addresses; and
        /// GETUTCDATE() for a missing creation date. Only type 9 fills xRecpName and xRecpCompName,
        /// so those columns stay NULL for every other type.
        /// </summary>
        public static List<String> XsactList_get_Alter01()
        {
            // Filters by source ID: 1 is a render job ID, joined to its transactions through
            // xDocumentID; 2 is a message ID, non-notify rows; 3 and 7 are a message ID with
            // status 1, 16, 21, 28 or 29, for non-notify and notify rows respectively; 4 is one
            // transaction ID; 5 is a message ID with status 0, 1, 15, 16, 20, 21, 28 or 29, either
            // kind; 6 is a document ID with status 16, non-notify; 8 is a parent transaction ID
            // with the status list of 3, notify rows; 9 is all notify rows of a message. Type 6
            // keeps only the date and transaction ID and writes constants elsewhere. Type 1 uses
            // LEFT JOINs, so a render job with no matching transaction still yields one row of -1
            // values. Its CASE ELSE also sets user and domain to -1. Types 2 and 5 have no ELSE,
            // so a NULL notify flag leaves user and domain NULL.
            return new List<String>() 
            {
                 @"ALTER FUNCTION [dbo].[fxfn_XsactList_get] 
                ( 
                    @xEvokeSourceID bigint 
                    ,@xEvokeTypeID int   
                ) 
                RETURNS
                @xResultTB TABLE 
                ( 
                    xUserID bigint 
                    ,xDomainID bigint 
                    ,xCrDate datetime
                    ,xMessageID bigint
                    ,xMsgTransactID bigint 
                    ,xTransactStatus int 
                    ,xAddressTypeID int 
                    ,xMsgDisplayAddr nvarchar(255) 
                    ,xMsgCanonicalAddr nvarchar(255) 
                    ,xFaxCleansedAddr nvarchar(50) 
                    ,xTemplateID bigint
                    ,xIsNotifyTransaction bit 
                    ,xParentMsgTransactID bigint
	                ,xRecpName nvarchar(255) 
                    ,xRecpCompName nvarchar(255) 
                ) 
                WITH ENCRYPTION AS 
                BEGIN 
                    DECLARE @xUserID bigint; 
                    DECLARE @xOpFileExt nvarchar(10); 

                    IF (@xEvokeTypeID = 1) begin 
                    INSERT INTO @xResultTB 
                    ( 
                    xUserID 
                    ,xDomainID 
                    ,xCrDate
                    ,xMessageID
                    ,xMsgTransactID 
                    ,xTransactStatus 
                    ,xAddressTypeID 
                    ,xMsgDisplayAddr 
                    ,xMsgCanonicalAddr 
                    ,xFaxCleansedAddr 
                    ,xTemplateID
                    ,xIsNotifyTransaction
                    ,xParentMsgTransactID 
                    ) 
                    SELECT CASE WHEN a.xIsNotifyTransaction = 1 THEN a.xNotifyUserID 
                    WHEN a.xIsNotifyTransaction = 0 THEN ISNULL(dbo.fxfn_UserID_frm_TransactID_get(a.xMsgTransactID),-1)   
                    ELSE -1
                    END
                    ,CASE WHEN a.xIsNotifyTransaction = 1 THEN a.xNotifyDomainID 
                        WHEN a.xIsNotifyTransaction = 0 THEN ISNULL(dbo.fxfn_DomainID_get(dbo.fxfn_UserID_frm_TransactID_get(a.xMsgTransactID)),-1) 
                        ELSE -1 
                    END
                    ,ISNULL(a.xCrDate, GETUTCDATE())
                    ,ISNULL(a.xMessageID,-1)
                    ,ISNULL(a.xMsgTransactID,-1)  
                    ,ISNULL(a.xTransactStatus,-1)  
                    ,ISNULL(a.xAddressTypeID,-1) 
                    ,ISNULL(a.xMsgDisplayAddr,N'') 
                    ,ISNULL(a.xMsgCanonicalAddr,N'')  
                    ,ISNULL(a.xFaxCleansedAddr,N'')
                    ,ISNULL(a.xTemplateID,0)
                    ,ISNULL(a.xIsNotifyTransaction,-1) 
                    ,ISNULL(a.xParentMsgTransactID,0)
                    FROM dbo.fxtb_WF_Render_Jobs rj WITH (NOLOCK) 
                    LEFT JOIN dbo.fxtb_Messages_Transacts a WITH (NOLOCK) ON (rj.xSourceID = a.xDocumentID) 
                    LEFT JOIN dbo.fxtb_WF_Render r WITH (NOLOCK) ON (a.xDocumentID = r.xSourceID)
                    WHERE rj.xRenderJobID = @xEvokeSourceID   
                    ORDER BY a.xMsgTransactID; 
                    end 

                    IF (@xEvokeTypeID = 2) begin 
                    INSERT INTO @xResultTB 
                    ( 
                    xUserID 
                    ,xDomainID 
                    ,xCrDate
                    ,xMessageID
                    ,xMsgTransactID 
                    ,xTransactStatus 
                    ,xAddressTypeID 
                    ,xMsgDisplayAddr 
                    ,xMsgCanonicalAddr 
                    ,xFaxCleansedAddr 
                    ,xTemplateID
                    ,xIsNotifyTransaction
                    ,xParentMsgTransactID
                    ) 
                    SELECT CASE WHEN a.xIsNotifyTransaction = 1 THEN a.xNotifyUserID 
                        WHEN a.xIsNotifyTransaction = 0 THEN dbo.fxfn_UserID_frm_TransactID_get(a.xMsgTransactID) 
                    END
                    ,CASE WHEN a.xIsNotifyTransaction = 1 THEN a.xNotifyDomainID 
                        WHEN a.xIsNotifyTransaction = 0 THEN dbo.fxfn_DomainID_get(dbo.fxfn_UserID_frm_TransactID_get(a.xMsgTransactID)) 
                        END
                    ,ISNULL(a.xCrDate, GETUTCDATE())
                    ,ISNULL(a.xMessageID,-1)
                    ,ISNULL(a.xMsgTransactID,-1) 
                    ,ISNULL(a.xTransactStatus,-1) 
                    ,ISNULL(a.xAddressTypeID,-1) 
                    ,ISNULL(a.xMsgDisplayAddr,N'') 
                    ,ISNULL(a.xMsgCanonicalAddr,N'') 
                    ,ISNULL(a.xFaxCleansedAddr,N'') 
                    ,ISNULL(a.xTemplateID,0)
                    ,ISNULL(a.xIsNotifyTransaction,-1)
                    ,ISNULL(a.xParentMsgTransactID,0) 
                    FROM dbo.fxtb_Messages_Transacts a WITH (NOLOCK) 
                    WHERE a.xMessageID = @xEvokeSourceID AND a.xIsNotifyTransaction = 0 
                    ORDER BY a.xMsgTransactID;
                    end 

                    IF (@xEvokeTypeID = 3) begin 
                    INSERT INTO @xResultTB 
                    ( 
                    xUserID 
                    ,xDomainID 
                    ,xCrDate
                    ,xMessageID
                    ,xMsgTransactID 
                    ,xTransactStatus 
                    ,xAddressTypeID 
                    ,xMsgDisplayAddr 
                    ,xMsgCanonicalAddr 
                    ,xFaxCleansedAddr 
                    ,xTemplateID
                    ,xIsNotifyTransaction
                    ,xParentMsgTransactID
                    ) 
                    SELECT dbo.fxfn_UserID_frm_TransactID_get(a.xMsgTransactID) 
                    ,dbo.fxfn_DomainID_get(dbo.fxfn_UserID_frm_TransactID_get(a.xMsgTransactID)) 
                    ,ISNULL(a.xCrDate, GETUTCDATE())
                    ,ISNULL(a.xMessageID,-1)
                    ,ISNULL(a.xMsgTransactID,-1) 
                    ,ISNULL(a.xTransactStatus,-1) 
                    ,ISNULL(a.xAddressTypeID,-1) 
                    ,ISNULL(a.xMsgDisplayAddr,N'') 
                    ,ISNULL(a.xMsgCanonicalAddr,N'') 
                    ,ISNULL(a.xFaxCleansedAddr,N'') 
                    ,ISNULL(a.xTemplateID,0)
                    ,ISNULL(a.xIsNotifyTransaction,-1)
                    ,ISNULL(a.xParentMsgTransactID,0) 
                    FROM dbo.fxtb_Messages_Transacts a WITH (NOLOCK) 
                    WHERE a.xMessageID = @xEvokeSourceID 
                    AND xTransactStatus IN (1,16,21,28,29)  
                    AND xIsNotifyTransaction = 0 
                    ORDER BY a.xMsgTransactID;
                    end 

                    IF (@xEvokeTypeID = 4) begin 
                    INSERT INTO @xResultTB 
                    ( 
                    xUserID 
                    ,xDomainID 
                    ,xCrDate
                    ,xMessageID
                    ,xMsgTransactID 
                    ,xTransactStatus 
                    ,xAddressTypeID 
                    ,xMsgDisplayAddr 
                    ,xMsgCanonicalAddr 
                    ,xFaxCleansedAddr 
                    ,xTemplateID
                    ,xIsNotifyTransaction
                    ,xParentMsgTransactID
                    ) 
                    SELECT dbo.fxfn_UserID_frm_TransactID_get(a.xMsgTransactID) 
                    ,dbo.fxfn_DomainID_get(dbo.fxfn_UserID_frm_TransactID_get(a.xMsgTransactID)) 
                    ,ISNULL(a.xCrDate, GETUTCDATE())
                    ,ISNULL(a.xMessageID,-1)
                    ,ISNULL(a.xMsgTransactID,-1) 
                    ,ISNULL(a.xTransactStatus,-1) 
                    ,ISNULL(a.xAddressTypeID,-1) 
                    ,ISNULL(a.xMsgDisplayAddr,N'') 
                    ,ISNULL(a.xMsgCanonicalAddr,N'') 
                    ,ISNULL(a.xFaxCleansedAddr,N'') 
                    ,ISNULL(a.xTemplateID,0)
                    ,ISNULL(a.xIsNotifyTransaction,-1)
                    ,ISNULL(a.xParentMsgTransactID,0) 
                    FROM dbo.fxtb_Messages_Transacts a WITH (NOLOCK) 
                    WHERE a.xMsgTransactID = @xEvokeSourceID; 
                    end 

                    IF (@xEvokeTypeID = 5) begin 
                    INSERT INTO @xResultTB 
                    ( 
                    xUserID 
                    ,xDomainID 
                    ,xCrDate
                    ,xMessageID
                    ,xMsgTransactID 
                    ,xTransactStatus 
                    ,xAddressTypeID 
                    ,xMsgDisplayAddr 
                    ,xMsgCanonicalAddr 
                    ,xFaxCleansedAddr 
                    ,xTemplateID
                    ,xIsNotifyTransaction
                    ,xParentMsgTransactID
                    ) 
                    SELECT CASE WHEN a.xIsNotifyTransaction = 1 THEN a.xNotifyUserID 
                        WHEN a.xIsNotifyTransaction = 0 THEN dbo.fxfn_UserID_frm_TransactID_get(a.xMsgTransactID) 
                    END
                    ,CASE WHEN a.xIsNotifyTransaction = 1 THEN a.xNotifyDomainID 
                        WHEN a.xIsNotifyTransaction = 0 THEN dbo.fxfn_DomainID_get(dbo.fxfn_UserID_frm_TransactID_get(a.xMsgTransactID)) 
                        END
                    ,ISNULL(a.xCrDate, GETUTCDATE())
                    ,ISNULL(a.xMessageID,-1)
                    ,ISNULL(a.xMsgTransactID,-1) 
                    ,ISNULL(a.xTransactStatus,-1) 
                    ,ISNULL(a.xAddressTypeID,-1) 
                    ,ISNULL(a.xMsgDisplayAddr,N'') 
                    ,ISNULL(a.xMsgCanonicalAddr,N'') 
                    ,ISNULL(a.xFaxCleansedAddr,N'') 
                    ,ISNULL(a.xTemplateID,0)
                    ,ISNULL(a.xIsNotifyTransaction,-1)
                    ,ISNULL(a.xParentMsgTransactID,0) 
                    FROM dbo.fxtb_Messages_Transacts a WITH (NOLOCK) 
                    WHERE a.xMessageID = @xEvokeSourceID AND a.xTransactStatus IN (0,1,15,16,20,21,28,29) 
                    ORDER BY a.xMsgTransactID;
                    end 

                    IF (@xEvokeTypeID = 6) begin 
                    INSERT INTO @xResultTB 
                    ( 
                    xUserID 
                    ,xDomainID 
                    ,xCrDate
                    ,xMessageID
                    ,xMsgTransactID 
                    ,xTransactStatus 
                    ,xAddressTypeID 
                    ,xMsgDisplayAddr 
                    ,xMsgCanonicalAddr 
                    ,xFaxCleansedAddr 
                    ,xTemplateID
                    ,xIsNotifyTransaction
                    ,xParentMsgTransactID
                    ) 
                    SELECT -1
                    ,-1
                    ,ISNULL(a.xCrDate, GETUTCDATE())
                    ,-1
                    ,ISNULL(a.xMsgTransactID,-1) 
                    ,-1 
                    ,-1 
                    ,N'' 
                    ,N'' 
                    ,N'' 
                    ,0
                    ,-1
                    ,0 
                    FROM dbo.fxtb_Messages_Transacts a WITH (NOLOCK) 
                    WHERE a.xDocumentID = @xEvokeSourceID AND a.xTransactStatus IN (16) AND a.xIsNotifyTransaction = 0 
                    ORDER BY a.xMsgTransactID;
                    end 

                    IF (@xEvokeTypeID = 7) begin 
                    INSERT INTO @xResultTB 
                    ( 
                    xUserID 
                    ,xDomainID 
                    ,xCrDate
                    ,xMessageID
                    ,xMsgTransactID 
                    ,xTransactStatus 
                    ,xAddressTypeID 
                    ,xMsgDisplayAddr 
                    ,xMsgCanonicalAddr 
                    ,xFaxCleansedAddr 
                    ,xTemplateID
                    ,xIsNotifyTransaction
                    ,xParentMsgTransactID
                    ) 
                    SELECT dbo.fxfn_UserID_frm_TransactID_get(a.xMsgTransactID) 
                    ,dbo.fxfn_DomainID_get(dbo.fxfn_UserID_frm_TransactID_get(a.xMsgTransactID))
                    ,ISNULL(a.xCrDate, GETUTCDATE())
                    ,ISNULL(a.xMessageID,-1)
                    ,ISNULL(a.xMsgTransactID,-1) 
                    ,ISNULL(a.xTransactStatus,-1) 
                    ,ISNULL(a.xAddressTypeID,-1) 
                    ,ISNULL(a.xMsgDisplayAddr,N'') 
                    ,ISNULL(a.xMsgCanonicalAddr,N'') 
                    ,ISNULL(a.xFaxCleansedAddr,N'') 
                    ,ISNULL(a.xTemplateID,0)
                    ,ISNULL(a.xIsNotifyTransaction,-1)
                    ,ISNULL(a.xParentMsgTransactID,0) 
                    FROM dbo.fxtb_Messages_Transacts a WITH (NOLOCK) 
                    WHERE a.xMessageID = @xEvokeSourceID 
                    AND xTransactStatus IN (1,16,21,28,29)  
                    AND xIsNotifyTransaction = 1 
                    ORDER BY a.xMsgTransactID;
                    end 

                    IF (@xEvokeTypeID = 8) begin 
                    INSERT INTO @xResultTB 
                    ( 
                    xUserID 
                    ,xDomainID 
                    ,xCrDate
                    ,xMessageID
                    ,xMsgTransactID 
                    ,xTransactStatus 
                    ,xAddressTypeID 
                    ,xMsgDisplayAddr 
                    ,xMsgCanonicalAddr 
                    ,xFaxCleansedAddr 
                    ,xTemplateID
                    ,xIsNotifyTransaction
                    ,xParentMsgTransactID
                    ) 
                    SELECT dbo.fxfn_UserID_frm_TransactID_get(a.xMsgTransactID) 
                    ,dbo.fxfn_DomainID_get(dbo.fxfn_UserID_frm_TransactID_get(a.xMsgTransactID)) 
                    ,ISNULL(a.xCrDate, GETUTCDATE())
                    ,ISNULL(a.xMessageID,-1)
                    ,ISNULL(a.xMsgTransactID,-1) 
                    ,ISNULL(a.xTransactStatus,-1) 
                    ,ISNULL(a.xAddressTypeID,-1) 
                    ,ISNULL(a.xMsgDisplayAddr,N'') 
                    ,ISNULL(a.xMsgCanonicalAddr,N'') 
                    ,ISNULL(a.xFaxCleansedAddr,N'') 
                    ,ISNULL(a.xTemplateID,0)
                    ,ISNULL(a.xIsNotifyTransaction,-1)
                    ,ISNULL(a.xParentMsgTransactID,0) 
                    FROM dbo.fxtb_Messages_Transacts a WITH (NOLOCK) 
                    WHERE a.xParentMsgTransactID = @xEvokeSourceID 
                    AND xTransactStatus IN (1,16,21,28,29)  
                    AND xIsNotifyTransaction = 1 
                    ORDER BY a.xMsgTransactID;
                    end 

	                --Get All Notifications
	                IF (@xEvokeTypeID = 9) begin 
                    INSERT INTO @xResultTB 
                    ( 
                    xUserID 
                    ,xDomainID 
                    ,xCrDate
                    ,xMessageID
                    ,xMsgTransactID 
                    ,xTransactStatus 
                    ,xAddressTypeID 
                    ,xMsgDisplayAddr 
                    ,xMsgCanonicalAddr 
                    ,xFaxCleansedAddr 
                    ,xTemplateID
                    ,xIsNotifyTransaction
                    ,xParentMsgTransactID
	                ,xRecpName
	                ,xRecpCompName
                    ) 
                    SELECT dbo.fxfn_UserID_frm_TransactID_get(a.xMsgTransactID) 
                    ,dbo.fxfn_DomainID_get(dbo.fxfn_UserID_frm_TransactID_get(a.xMsgTransactID))
                    ,ISNULL(a.xCrDate, GETUTCDATE())
                    ,ISNULL(a.xMessageID,-1)
                    ,ISNULL(a.xMsgTransactID,-1) 
                    ,ISNULL(a.xTransactStatus,-1) 
                    ,ISNULL(a.xAddressTypeID,-1) 
                    ,ISNULL(a.xMsgDisplayAddr,N'') 
                    ,ISNULL(a.xMsgCanonicalAddr,N'') 
                    ,ISNULL(a.xFaxCleansedAddr,N'') 
                    ,ISNULL(a.xTemplateID,0)
                    ,ISNULL(a.xIsNotifyTransaction,-1)
                    ,ISNULL(a.xParentMsgTransactID,0) 
	                ,ISNULL(a.xRecpName,N'')
	                ,ISNULL(a.xRecpCompName,N'')
                    FROM dbo.fxtb_Messages_Transacts a WITH (NOLOCK) 
                    WHERE a.xMessageID = @xEvokeSourceID 
                    AND xIsNotifyTransaction = 1 
                    ORDER BY a.xMsgTransactID;
                    END
	 
                    RETURN;
                END"
            };
        }

        #endregion
    }
}
