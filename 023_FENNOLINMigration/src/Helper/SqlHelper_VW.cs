/*
 * Builds the ordered list of T-SQL batches that drop and recreate seventeen SQL Server views and
 * returns it without touching any database. The views cover the message, transmit, contact,
 * domain-configuration, routing, action-trail and user tables. Each view contributes two
 * consecutive strings: an IF EXISTS guard that drops the old view, then its CREATE VIEW. They are
 * separate strings because SQL Server requires CREATE VIEW to open its own batch, so every string
 * must be sent as its own command, in list order. No view reads another view in the list, so order
 * only matters within each drop-then-create pair.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;

namespace FENNOLIN.Migration.Helper
{
    public partial class SqlHelper_VW
    {
        #region View list
        /// <summary>
        /// Takes no input and returns a new list on every call, so a caller may append to or
        /// reorder its copy without affecting later calls. The CREATE strings call many dbo.fxfn_
        /// scalar functions and read dbo.fxtb_ tables. SQL Server resolves those references when a
        /// view is created, so they must already exist in the target database before the batches
        /// run. Otherwise the CREATE for that view fails after its preceding DROP has already
        /// removed the old definition.
        /// </summary>
        public static List<string> Create()
        {

            // The body only builds strings and adds them to a list; no SQL runs here, so database
            // errors surface later, wherever the strings are executed, not inside this block.
            try
            {
                // Holds the batches in execution order. For the k-th view listed, counting from 0,
                // its DROP batch sits at index 2k and its CREATE batch at 2k+1. For example,
                // fxvw_Contacts_List is view 3, so its batches are at indexes 6 and 7.
                List<string> obj1 = new List<string>();
                // Looks the name up in sys.objects restricted to type 'V', so the DROP runs only
                // when a view of that name exists. On a first install the test is false and the
                // batch does nothing, which lets the whole list run again and again. If some other
                // kind of object already holds the name, the test is also false, nothing is
                // dropped, and the following CREATE VIEW fails because the name is taken.
                obj1.Add(@"IF EXISTS (SELECT * FROM sys.objects 
                                    WHERE object_id = OBJECT_ID(N'[dbo].[fxvw_Msg_Xmit_Summary]') AND type in (N'V'))
                                    DROP VIEW [dbo].[fxvw_Msg_Xmit_Summary]");
                // Stacks the transmit tables numbered 1 to 7 and 11 with UNION ALL, stamping each
                // branch with its table number as xAddrTypeID so rows stay apart even when IDs
                // repeat across tables. UNION ALL matches columns by position, so every branch
                // must list the same columns in the same order; the outer select names them from
                // the first branch. A transmit row with no matching transaction survives the LEFT
                // JOIN with a NULL xMessageID. The outer select turns NULL counts, speed and
                // durations into 0, so a table-11 row lacking xPageCountSent shows xAddrTypeID 11
                // and xPageCountSent 0.
                obj1.Add(@"CREATE VIEW [dbo].[fxvw_Msg_Xmit_Summary] 
                                    WITH ENCRYPTION AS 
	                                SELECT a.xMessageID,a.xMsgTransactID,a.xMsgTransmitID,a.xAddrTypeID,a.xCrDate,a.xScheduleDate,a.xPriority,a.xAttemptMaxNo,a.xAttemptNo,ISNULL(a.xPageCountInit,0) xPageCountInit,ISNULL(a.xStartPageNo,0) xStartPageNo,ISNULL(a.xPageCountSent,0) xPageCountSent,a.xTransmitStatus,dbo.fxfn_Msg_StatusDef_get(a.xTransmitStatus) xTransmitStatusDef,a.xCompleteDate,a.xServerIP,a.xAgentID,a.xBoardID,a.xPortNo,a.xFaxProtocol,ISNULL(a.xTransmitSpeed,0) xTransmitSpeed,ISNULL(a.xCallDuration,0) xCallDuration,ISNULL(a.xTransmitDuration,0) xTransmitDuration,a.xFaxResolution,a.xCalledNumber,a.xCallingNumber,a.xRemoteCSID,a.xRoutingInfo,a.xCompressionMode,a.xErrorID,a.xErrorInfo,a.xErrorExtended,a.xFaxDialString FROM 
	                                ( 
		                                SELECT b.xMessageID,1 xAddrTypeID,a.xMsgTransmitID,a.xMsgTransactID,a.xCrDate,a.xScheduleDate,a.xPriority,a.xAttemptMaxNo,a.xAttemptNo,a.xPageCountInit,a.xStartPageNo,a.xPageCountSent,a.xTransmitStatus,a.xCompleteDate,a.xPortNo,a.xBoardID,a.xServerIP,a.xAgentID,a.xFaxProtocol,a.xTransmitSpeed,a.xCallDuration,a.xTransmitDuration,a.xFaxResolution,a.xFaxDialString,a.xCalledNumber,a.xCallingNumber,a.xRemoteCSID,a.xRoutingInfo,a.xCompressionMode,a.xErrorID,a.xErrorInfo,a.xErrorExtended FROM dbo.fxtb_Messages_Transmits_1 a WITH (NOLOCK) LEFT JOIN dbo.fxtb_Messages_Transacts b WITH (NOLOCK) ON (a.xMsgTransactID = b.xMsgTransactID)
		                                UNION ALL 
		                                SELECT b.xMessageID,2 xAddrTypeID,a.xMsgTransmitID,a.xMsgTransactID,a.xCrDate,a.xScheduleDate,a.xPriority,a.xAttemptMaxNo,a.xAttemptNo,a.xPageCountInit,a.xStartPageNo,a.xPageCountSent,a.xTransmitStatus,a.xCompleteDate,a.xPortNo,a.xBoardID,a.xServerIP,a.xAgentID,a.xFaxProtocol,a.xTransmitSpeed,a.xCallDuration,a.xTransmitDuration,a.xFaxResolution,a.xFaxDialString,a.xCalledNumber,a.xCallingNumber,a.xRemoteCSID,a.xRoutingInfo,a.xCompressionMode,a.xErrorID,a.xErrorInfo,a.xErrorExtended FROM dbo.fxtb_Messages_Transmits_2 a WITH (NOLOCK) LEFT JOIN dbo.fxtb_Messages_Transacts b WITH (NOLOCK) ON (a.xMsgTransactID = b.xMsgTransactID) 
		                                UNION ALL 
		                                SELECT b.xMessageID,3 xAddrTypeID,a.xMsgTransmitID,a.xMsgTransactID,a.xCrDate,a.xScheduleDate,a.xPriority,a.xAttemptMaxNo,a.xAttemptNo,a.xPageCountInit,a.xStartPageNo,a.xPageCountSent,a.xTransmitStatus,a.xCompleteDate,a.xPortNo,a.xBoardID,a.xServerIP,a.xAgentID,a.xFaxProtocol,a.xTransmitSpeed,a.xCallDuration,a.xTransmitDuration,a.xFaxResolution,a.xFaxDialString,a.xCalledNumber,a.xCallingNumber,a.xRemoteCSID,a.xRoutingInfo,a.xCompressionMode,a.xErrorID,a.xErrorInfo,a.xErrorExtended FROM dbo.fxtb_Messages_Transmits_3 a WITH (NOLOCK) LEFT JOIN dbo.fxtb_Messages_Transacts b WITH (NOLOCK) ON (a.xMsgTransactID = b.xMsgTransactID) 
		                                UNION ALL 
		                                SELECT b.xMessageID,4 xAddrTypeID,a.xMsgTransmitID,a.xMsgTransactID,a.xCrDate,a.xScheduleDate,a.xPriority,a.xAttemptMaxNo,a.xAttemptNo,a.xPageCountInit,a.xStartPageNo,a.xPageCountSent,a.xTransmitStatus,a.xCompleteDate,a.xPortNo,a.xBoardID,a.xServerIP,a.xAgentID,a.xFaxProtocol,a.xTransmitSpeed,a.xCallDuration,a.xTransmitDuration,a.xFaxResolution,a.xFaxDialString,a.xCalledNumber,a.xCallingNumber,a.xRemoteCSID,a.xRoutingInfo,a.xCompressionMode,a.xErrorID,a.xErrorInfo,a.xErrorExtended FROM dbo.fxtb_Messages_Transmits_4 a WITH (NOLOCK) LEFT JOIN dbo.fxtb_Messages_Transacts b WITH (NOLOCK) ON (a.xMsgTransactID = b.xMsgTransactID) 
		                                UNION ALL 
		                                SELECT b.xMessageID,5 xAddrTypeID,a.xMsgTransmitID,a.xMsgTransactID,a.xCrDate,a.xScheduleDate,a.xPriority,a.xAttemptMaxNo,a.xAttemptNo,a.xPageCountInit,a.xStartPageNo,a.xPageCountSent,a.xTransmitStatus,a.xCompleteDate,a.xPortNo,a.xBoardID,a.xServerIP,a.xAgentID,a.xFaxProtocol,a.xTransmitSpeed,a.xCallDuration,a.xTransmitDuration,a.xFaxResolution,a.xFaxDialString,a.xCalledNumber,a.xCallingNumber,a.xRemoteCSID,a.xRoutingInfo,a.xCompressionMode,a.xErrorID,a.xErrorInfo,a.xErrorExtended FROM dbo.fxtb_Messages_Transmits_5 a WITH (NOLOCK) LEFT JOIN dbo.fxtb_Messages_Transacts b WITH (NOLOCK) ON (a.xMsgTransactID = b.xMsgTransactID) 
		                                UNION ALL 
		                                SELECT b.xMessageID,6 xAddrTypeID,a.xMsgTransmitID,a.xMsgTransactID,a.xCrDate,a.xScheduleDate,a.xPriority,a.xAttemptMaxNo,a.xAttemptNo,a.xPageCountInit,a.xStartPageNo,a.xPageCountSent,a.xTransmitStatus,a.xCompleteDate,a.xPortNo,a.xBoardID,a.xServerIP,a.xAgentID,a.xFaxProtocol,a.xTransmitSpeed,a.xCallDuration,a.xTransmitDuration,a.xFaxResolution,a.xFaxDialString,a.xCalledNumber,a.xCallingNumber,a.xRemoteCSID,a.xRoutingInfo,a.xCompressionMode,a.xErrorID,a.xErrorInfo,a.xErrorExtended FROM dbo.fxtb_Messages_Transmits_6 a WITH (NOLOCK) LEFT JOIN dbo.fxtb_Messages_Transacts b WITH (NOLOCK) ON (a.xMsgTransactID = b.xMsgTransactID) 
		                                UNION ALL 
		                                SELECT b.xMessageID,7 xAddrTypeID,a.xMsgTransmitID,a.xMsgTransactID,a.xCrDate,a.xScheduleDate,a.xPriority,a.xAttemptMaxNo,a.xAttemptNo,a.xPageCountInit,a.xStartPageNo,a.xPageCountSent,a.xTransmitStatus,a.xCompleteDate,a.xPortNo,a.xBoardID,a.xServerIP,a.xAgentID,a.xFaxProtocol,a.xTransmitSpeed,a.xCallDuration,a.xTransmitDuration,a.xFaxResolution,a.xFaxDialString,a.xCalledNumber,a.xCallingNumber,a.xRemoteCSID,a.xRoutingInfo,a.xCompressionMode,a.xErrorID,a.xErrorInfo,a.xErrorExtended FROM dbo.fxtb_Messages_Transmits_7 a WITH (NOLOCK) LEFT JOIN dbo.fxtb_Messages_Transacts b WITH (NOLOCK) ON (a.xMsgTransactID = b.xMsgTransactID) 
		                                UNION ALL 
		                                SELECT b.xMessageID,11 xAddrTypeID,a.xMsgTransmitID,a.xMsgTransactID,a.xCrDate,a.xScheduleDate,a.xPriority,a.xAttemptMaxNo,a.xAttemptNo,a.xPageCountInit,a.xStartPageNo,a.xPageCountSent,a.xTransmitStatus,a.xCompleteDate,a.xPortNo,a.xBoardID,a.xServerIP,a.xAgentID,a.xFaxProtocol,a.xTransmitSpeed,a.xCallDuration,a.xTransmitDuration,a.xFaxResolution,a.xFaxDialString,a.xCalledNumber,a.xCallingNumber,a.xRemoteCSID,a.xRoutingInfo,a.xCompressionMode,a.xErrorID,a.xErrorInfo,a.xErrorExtended FROM dbo.fxtb_Messages_Transmits_11 a WITH (NOLOCK) LEFT JOIN dbo.fxtb_Messages_Transacts b WITH (NOLOCK) ON (a.xMsgTransactID = b.xMsgTransactID) 
	                                ) a");
                // Every CREATE in the list carries WITH ENCRYPTION, so SQL Server keeps no
                // readable definition of these views in its catalog, and the definitions cannot be
                // scripted back out of the database. Changes belong in these strings, and take
                // effect only after the matching drop-and-create pair runs again.
                obj1.Add(@"IF EXISTS (SELECT * FROM sys.objects 
                                    WHERE object_id = OBJECT_ID(N'[dbo].[fxvw_Contacts_AddressBooks]') AND type in (N'V'))
                                    DROP VIEW [dbo].[fxvw_Contacts_AddressBooks]");
                // Passes five address-book columns through unchanged. WITH (NOLOCK), used on every
                // table these views read, reads rows without taking shared locks, so results may
                // include uncommitted or half-finished changes. The trailing semicolon just ends
                // the CREATE statement inside its own batch.
                obj1.Add(@"CREATE VIEW [dbo].[fxvw_Contacts_AddressBooks] 
                                    WITH ENCRYPTION AS 
	                                    SELECT a.xUserID 
		                                    ,a.xAddrBookID 
		                                    ,a.xCrDate 
		                                    ,a.xAddrBookName 
		                                    ,a.xAddrBookDesc 
	                                    FROM dbo.fxtb_Contact_AddrBooks a WITH (NOLOCK);");
                // The guard names [dbo].[fxvw_Contacts_Group_Entrys] in both OBJECT_ID and DROP
                // VIEW. Renaming the view means changing both places here and the name in the
                // CREATE string that follows, or the view under the old name is left behind.
                obj1.Add(@"IF EXISTS (SELECT * FROM sys.objects 
                                    WHERE object_id = OBJECT_ID(N'[dbo].[fxvw_Contacts_Group_Entrys]') AND type in (N'V'))
                                    DROP VIEW [dbo].[fxvw_Contacts_Group_Entrys]");
                // Starts from group-list rows: g is the group's own contact, gl one membership
                // entry, c the member contact and a the member's chosen address. The WHERE test on
                // g.xContactTypeID = 2 discards any gl row whose group contact is missing, because
                // g's columns are then NULL. So despite the RIGHT JOIN, only entries of type-2
                // group contacts come out. Aliases written as N'...' string literals act as column
                // names. fxfn_Recp_NotifyAddr_get runs once per output row with the member's
                // contact ID.
                obj1.Add(@"CREATE VIEW [dbo].[fxvw_Contacts_Group_Entrys] 
                                    WITH ENCRYPTION AS 
	                                    SELECT g.xContactID N'xGroupContactID'
		                                    ,gl.xGroupListID  
		                                    ,g.xUserID N'xGroupOwnerUserID'
		                                    ,gl.xContactID N'xContactID' 
		                                    ,c.xUserID N'xContactOwnerUserID'
		                                    ,gl.xAddressID N'xAddressID' 
		                                    ,c.xDisplayName N'xDisplayName' 
		                                    ,c.xFirstName N'xFirstName' 
		                                    ,c.xMiddleName N'xMiddleName' 
		                                    ,c.xLastName N'xLastName' 
		                                    ,c.xCompName N'xCompanyName' 
		                                    ,a.xDisplayAddress N'xDisplayAddress' 
		                                    ,a.xCanonicalAddress N'xCanonicalAddress' 
		                                    ,a.xAddressTypeID N'xAddressTypeID'
		                                    ,c.xIsRRFOn N'xIsRRFOn' 
		                                    ,c.xIsRRSOn N'xIsRRSOn'
		                                    ,dbo.fxfn_Recp_NotifyAddr_get(gl.xContactID) N'xNotifyAddr'
	                                    FROM dbo.fxtb_Contacts g WITH (NOLOCK) 
		                                    RIGHT JOIN dbo.fxtb_Contact_GroupList gl WITH (NOLOCK) ON (g.xContactID = gl.xGroupContactID) 
		                                    LEFT JOIN dbo.fxtb_Contacts c WITH (NOLOCK) ON (gl.xContactID = c.xContactID) 
		                                    LEFT JOIN dbo.fxtb_Contact_Addresses a WITH (NOLOCK) ON (gl.xAddressID = a.xAddressID)
	                                    WHERE g.xContactTypeID = 2");
                // Each guard reads sys.objects, which lists objects of the current database only,
                // so these batches act on whichever database the executing connection has
                // selected.
                obj1.Add(@"IF EXISTS (SELECT * FROM sys.objects 
                                    WHERE object_id = OBJECT_ID(N'[dbo].[fxvw_Contacts_List]') AND type in (N'V'))
                                    DROP VIEW [dbo].[fxvw_Contacts_List]");
                // Yields one row per contact address, or one row with NULL address columns for a
                // contact with none; xAddressTypeID then falls back to 99. Contacts outside any
                // address book get book ID 0 and 'Self Contact' as name and description. Self
                // contacts show the user's COMPANY.NAME setting as company. For type 1,
                // xSelectableContact joins display name, the bracketed company when non-empty,
                // canonical address and address-type name T, so 'Sales Desk', 'North' and
                // '5551234' give 'Sales Desk (North) - 5551234 [ T ]'. Type 2 puts the
                // contact-type name after the dash; other types, or a NULL address, give NULL.
                obj1.Add(@"CREATE VIEW [dbo].[fxvw_Contacts_List] 
                                    WITH ENCRYPTION AS 
	                                    SELECT ISNULL(c.xAddrBookID,0) 'xAddrBookID'
		                                    ,b.xUserID 
		                                    ,b.xDomainID
		                                    ,c.xCrDate AS 'xAddrBookCrDate' 
		                                    ,ISNULL(c.xAddrBookName,N'Self Contact') 'xAddrBookName'
		                                    ,ISNULL(c.xAddrBookDesc,N'Self Contact') 'xAddrBookDesc'
		                                    ,b.xContactID 
		                                    ,b.xCrDate AS 'xContactCrDate' 
		                                    ,b.xIsSelfContact 
		                                    ,b.xDisplayName 
		                                    ,b.xFirstName 
		                                    ,b.xMiddleName
		                                    ,b.xLastName 
		                                    ,CASE WHEN xIsSelfContact = 1 THEN dbo.fxfn_CfgValue_get(b.xUserID,N'COMPANY.NAME') ELSE b.xCompName END xCompName 
		                                    ,b.xContactTypeID 
		                                    ,dbo.fxfn_Contact_TypeName_get(b.xContactTypeID) AS N'ContactType'
		                                    ,b.xIsContactGrpViewOnly 
		                                    ,b.xVisibilityID
		                                    ,b.xPreferAddressTypeID
		                                    ,b.xSyncObjectID 
		                                    ,b.xIsRRFOn 
		                                    ,b.xIsRRSOn	
		                                    ,a.xAddressID 
		                                    ,a.xCrDate AS 'xAddressCrDate'
		                                    ,ISNULL(a.xAddressTypeID,99) AS xAddressTypeID
		                                    ,dbo.fxfn_Address_TypeName_get(a.xAddressTypeID) AS 'xAddressType'
		                                    ,a.xIsPrimary 
		                                    ,a.xUseInInboundNotify 
		                                    ,a.xUseInOutboundNotify 
		                                    ,a.xDisplayAddress 
		                                    ,a.xCanonicalAddress 
		                                    ,a.xIsSync 
		                                    ,CASE 
			                                    WHEN b.xContactTypeID = 1 THEN b.xDisplayName + ' ' + CASE WHEN ISNULL(CASE WHEN xIsSelfContact = 1 THEN dbo.fxfn_CfgValue_get(b.xUserID,N'COMPANY.NAME') ELSE b.xCompName END,'') <> '' THEN '(' + CASE WHEN xIsSelfContact = 1 THEN dbo.fxfn_CfgValue_get(b.xUserID,N'COMPANY.NAME') ELSE b.xCompName END + ') ' ELSE '' END + '- ' + a.xCanonicalAddress 
		                                    WHEN b.xContactTypeID = 2 THEN b.xDisplayName + ' ' +CASE WHEN ISNULL(b.xCompName,'') <> '' THEN '(' + b.xCompName + ') ' ELSE '' END + '- ' + dbo.fxfn_Contact_TypeName_get(b.xContactTypeID) 
		                                     END + ' [ ' +  dbo.fxfn_Address_TypeName_get(a.xAddressTypeID) + ' ]' AS N'xSelectableContact'
		                                    ,b.xDesc
	                                    FROM dbo.fxtb_Contacts b WITH (NOLOCK) 
		                                    LEFT JOIN dbo.fxtb_Contact_Addresses a WITH (NOLOCK) ON (a.xContactID = b.xContactID) 
		                                    LEFT JOIN dbo.fxtb_Contact_AddrBooks c WITH (NOLOCK) ON (b.xAddrBookID = c.xAddrBookID)");
                // Dropping a view also removes the permissions granted on it; the CREATE that
                // follows starts with none, so any grants on these views have to be applied again
                // after the list runs.
                obj1.Add(@"IF EXISTS (SELECT * FROM sys.objects 
                                    WHERE object_id = OBJECT_ID(N'[dbo].[fxvw_Contacts_Private]') AND type in (N'V'))
                                    DROP VIEW [dbo].[fxvw_Contacts_Private]");
                // Uses the same joins and address-book defaults as fxvw_Contacts_List, with some
                // differences. It omits the domain, visibility and preferred-address-type columns,
                // returns xCompName unchanged even for self contacts, and leaves xAddressTypeID
                // NULL when a contact has no address. Its xSelectableContact is shorter: type 1
                // gives display name, ' - ' and canonical address, so 'Sales Desk' with '5551234'
                // becomes 'Sales Desk - 5551234'. Type 2 puts the contact-type name after the
                // dash. Other types give NULL, as does a type-1 contact with no address.
                obj1.Add(@"CREATE VIEW [dbo].[fxvw_Contacts_Private] 
                                    WITH ENCRYPTION AS 
	                                    SELECT ISNULL(c.xAddrBookID,0) AS 'xAddrBookID' 
		                                    ,b.xUserID 
		                                    ,c.xCrDate AS 'xAddrBookCrDate' 
		                                    ,ISNULL(c.xAddrBookName,N'Self Contact') AS 'xAddrBookName'
		                                    ,ISNULL(c.xAddrBookDesc,N'Self Contact') AS 'xAddrBookDesc'
		                                    ,b.xContactID 
		                                    ,b.xCrDate AS 'xContactCrDate' 
		                                    ,b.xIsSelfContact 
		                                    ,b.xDisplayName 
		                                    ,b.xFirstName 
		                                    ,b.xMiddleName
		                                    ,b.xLastName 
		                                    ,b.xCompName 
		                                    ,b.xContactTypeID 
		                                    ,dbo.fxfn_Contact_TypeName_get(b.xContactTypeID) AS N'ContactType'
		                                    ,b.xIsContactGrpViewOnly 
		                                    ,b.xSyncObjectID 
		                                    ,b.xIsRRFOn 
		                                    ,b.xIsRRSOn	
		                                    ,a.xAddressID 
		                                    ,a.xCrDate AS 'xAddressCrDate'
		                                    ,a.xAddressTypeID 
		                                    ,dbo.fxfn_Address_TypeName_get(a.xAddressTypeID) AS 'xAddressType'
		                                    ,a.xIsPrimary 
		                                    ,a.xUseInInboundNotify 
		                                    ,a.xUseInOutboundNotify 
		                                    ,a.xDisplayAddress 
		                                    ,a.xCanonicalAddress 
		                                    ,a.xIsSync 
		                                    ,CASE 
			                                    WHEN b.xContactTypeID = 1 THEN b.xDisplayName + ' - ' + a.xCanonicalAddress 
			                                    WHEN b.xContactTypeID = 2 THEN b.xDisplayName + ' - ' + dbo.fxfn_Contact_TypeName_get(b.xContactTypeID) 
		                                     END AS N'xSelectableContact'
		                                    ,b.xDesc
	                                    FROM dbo.fxtb_Contacts b WITH (NOLOCK) 
		                                    LEFT JOIN dbo.fxtb_Contact_Addresses a WITH (NOLOCK) ON (a.xContactID = b.xContactID) 
		                                    LEFT JOIN dbo.fxtb_Contact_AddrBooks c WITH (NOLOCK) ON (b.xAddrBookID = c.xAddrBookID)");
                // DROP VIEW fails if an object created WITH SCHEMABINDING depends on the view;
                // dependents without schema binding do not block it and refer to the new view once
                // the CREATE below runs.
                obj1.Add(@"IF EXISTS (SELECT * FROM sys.objects 
                                    WHERE object_id = OBJECT_ID(N'[dbo].[fxvw_Domains_ProfAndSett]') AND type in (N'V'))
                                    DROP VIEW [dbo].[fxvw_Domains_ProfAndSett]");
                // Returns one row per domain and turns each configuration key into two columns.
                // The value comes from fxfn_Domain_Cfg_get and the set flag from
                // fxfn_Domain_Cfg_IsSet_get, both called with the domain ID. Most names are the
                // key with dots turned into underscores, plus _IsSet for the flag: EMAIL.SEND.PORT
                // gives EMAIL_SEND_PORT and EMAIL_SEND_PORT_IsSet. The numbered storage keys such
                // as 101.UPLOAD.DOCUMENT are named by hand instead. Each added key costs two calls
                // per domain row. The -- remarks are SQL line comments that end at the verbatim
                // string's line breaks; joining lines would comment out later columns.
                obj1.Add(@"CREATE VIEW [dbo].[fxvw_Domains_ProfAndSett] 
                                    WITH ENCRYPTION AS 
	                                    SELECT 
		                                    a.xDomainID AS N'xDomainID' 
		                                    ,a.xDomainName AS N'xDomainName' 
		                                    ,a.xParentDomainID AS N'xParentDomainID' 
		                                    ,a.xDomainDesc AS N'xDomainDesc' 
		                                    ,a.xDomainCrDate AS N'xCrDate' 
		                                    ,a.xDomainChgDate AS N'xLastEditDate' 
		                                    ,a.xIsActive AS N'xIsDomainActive' 
		                                    ,a.xSyncObjectID AS N'xSyncObjectID' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'101.UPLOAD.DOCUMENT') AS N'UPLOAD_DOCUMENT_STORAGE'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'101.UPLOAD.DOCUMENT') AS N'UPLOAD_DOCUMENT_STORAGE_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'102.MESSAGE.OUTBOUND') AS N'MESSAGE_OUTBOUND_STORAGE' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'102.MESSAGE.OUTBOUND') AS N'MESSAGE_OUTBOUND_STORAGE_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'103.MESSAGE.INBOUND') AS N'MESSAGE_INBOUND_STORAGE' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'103.MESSAGE.INBOUND') AS N'MESSAGE_INBOUND_STORAGE_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'104.RENDER.XML.FILE.STORAGE') AS N'RENDER_XML_FILE_STORAGE' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'104.RENDER.XML.FILE.STORAGE') AS N'RENDER_XML_FILE_STORAGE_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'105.MESSAGE.ATTACHMENT') AS N'MESSAGE_ATTACHMENT_STORAGE' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'105.MESSAGE.ATTACHMENT') AS N'MESSAGE_ATTACHMENT_STORAGE_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'106.RENDER.TEMP.STORAGE') AS N'RENDER_TEMP_STORAGE' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'106.RENDER.TEMP.STORAGE') AS N'RENDER_TEMP_STORAGE_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'AUTH.APPROVAL.USER.ID') AS N'AUTH_APPROVAL_USER_ID' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'AUTH.APPROVAL.USER.ID') AS N'AUTH_APPROVAL_USER_ID_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'AUTH.EXT.ON') AS N'AUTH_EXT_ON' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'AUTH.EXT.ON') AS N'AUTH_EXT_ON_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'COMPANY.ADDR.CITY') AS N'COMPANY_ADDR_CITY' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'COMPANY.ADDR.CITY') AS N'COMPANY_ADDR_CITY_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'COMPANY.ADDR.COUNTRY') AS N'COMPANY_ADDR_COUNTRY' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'COMPANY.ADDR.COUNTRY') AS N'COMPANY_ADDR_COUNTRY_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'COMPANY.ADDR.POSTAL') AS N'COMPANY_ADDR_POSTAL' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'COMPANY.ADDR.POSTAL') AS N'COMPANY_ADDR_POSTAL_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'COMPANY.ADDR.STATE') AS N'COMPANY_ADDR_STATE' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'COMPANY.ADDR.STATE') AS N'COMPANY_ADDR_STATE_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'COMPANY.ADDR.STREET1') AS N'COMPANY_ADDR_STREET1' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'COMPANY.ADDR.STREET1') AS N'COMPANY_ADDR_STREET1_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'COMPANY.ADDR.STREET2') AS N'COMPANY_ADDR_STREET2' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'COMPANY.ADDR.STREET2') AS N'COMPANY_ADDR_STREET2_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'COMPANY.ADDR.STREET3') AS N'COMPANY_ADDR_STREET3' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'COMPANY.ADDR.STREET3') AS N'COMPANY_ADDR_STREET3_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'COMPANY.NAME') AS N'COMPANY_NAME' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'COMPANY.NAME') AS N'COMPANY_NAME_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'CULTURE.DATE.FORMAT') AS N'CULTURE_DATE_FORMAT' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'CULTURE.DATE.FORMAT') AS N'CULTURE_DATE_FORMAT_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'CULTURE.LANGUAGE') AS N'CULTURE_LANGUAGE' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'CULTURE.LANGUAGE') AS N'CULTURE_LANGUAGE_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'CULTURE.TIME.FORMAT') AS N'CULTURE_TIME_FORMAT' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'CULTURE.TIME.FORMAT') AS N'CULTURE_TIME_FORMAT_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'CULTURE.TIME.ZONE') AS N'CULTURE_TIME_ZONE' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'CULTURE.TIME.ZONE') AS N'CULTURE_TIME_ZONE_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'DOC.CTRL.DOMAIN.UPLOAD.ALLOW') AS N'DOC_CTRL_DOMAIN_UPLOAD_ALLOW' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'DOC.CTRL.DOMAIN.UPLOAD.ALLOW') AS N'DOC_CTRL_DOMAIN_UPLOAD_ALLOW_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'DOC.CTRL.DOMAIN.UPLOAD.QUOTA') AS N'DOC_CTRL_DOMAIN_UPLOAD_QUOTA' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'DOC.CTRL.DOMAIN.UPLOAD.QUOTA') AS N'DOC_CTRL_DOMAIN_UPLOAD_QUOTA_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'DOC.CTRL.USER.UPLOAD.ALLOW') AS N'DOC_CTRL_USER_UPLOAD_ALLOW' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'DOC.CTRL.USER.UPLOAD.ALLOW') AS N'DOC_CTRL_USER_UPLOAD_ALLOW_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'DOC.CTRL.USER.UPLOAD.QUOTA') AS N'DOC_CTRL_USER_UPLOAD_QUOTA' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'DOC.CTRL.USER.UPLOAD.QUOTA') AS N'DOC_CTRL_USER_UPLOAD_QUOTA_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'EMAIL.SEND.AUTH.USERNAME') AS N'EMAIL_SEND_AUTH_USERNAME' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'EMAIL.SEND.AUTH.USERNAME') AS N'EMAIL_SEND_AUTH_USERNAME_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'EMAIL.SEND.DEFAULT.CREDENTIAL.ON') AS N'EMAIL_SEND_DEFAULT_CREDENTIAL_ON' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'EMAIL.SEND.DEFAULT.CREDENTIAL.ON') AS N'EMAIL_SEND_DEFAULT_CREDENTIAL_ON_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'EMAIL.SEND.DELIVERY.METHOD') AS N'EMAIL_SEND_DELIVERY_METHOD' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'EMAIL.SEND.DELIVERY.METHOD') AS N'EMAIL_SEND_DELIVERY_METHOD_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'EMAIL.SEND.PICKUP.LOCATION') AS N'EMAIL_SEND_PICKUP_LOCATION' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'EMAIL.SEND.PICKUP.LOCATION') AS N'EMAIL_SEND_PICKUP_LOCATION_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'EMAIL.SEND.PORT') AS N'EMAIL_SEND_PORT' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'EMAIL.SEND.PORT') AS N'EMAIL_SEND_PORT_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'EMAIL.SEND.SERVER') AS N'EMAIL_SEND_SERVER' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'EMAIL.SEND.SERVER') AS N'EMAIL_SEND_SERVER_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'EMAIL.SEND.SSL.ON') AS N'EMAIL_SEND_SSL_ON' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'EMAIL.SEND.SSL.ON') AS N'EMAIL_SEND_SSL_ON_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'EMAIL.SEND.TIMEOUT') AS N'EMAIL_SEND_TIMEOUT'  -- added 2012/09/06
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'EMAIL.SEND.TIMEOUT') AS N'EMAIL_SEND_TIMEOUT_IsSet' -- added 2012/09/06
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.RECV.ALLOW.PARTIAL') AS N'FAX_RECV_ALLOW_PARTIAL' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.RECV.ALLOW.PARTIAL') AS N'FAX_RECV_ALLOW_PARTIAL_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.RECV.FORWARD.ATTACH_1') AS N'FAX_RECV_FORWARD_ATTACH_1' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.RECV.FORWARD.ATTACH_1') AS N'FAX_RECV_FORWARD_ATTACH_1_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.RECV.FORWARD.ATTACH.MAXBYTES_1') AS N'FAX_RECV_FORWARD_ATTACH_MAXBYTES_1' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.RECV.FORWARD.ATTACH.MAXBYTES_1') AS N'FAX_RECV_FORWARD_ATTACH_MAXBYTES_1_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.RECV.UNASSIGNED.USER') AS N'FAX_RECV_UNASSIGNED_USER' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.RECV.UNASSIGNED.USER') AS N'FAX_RECV_UNASSIGNED_USER_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.RECV.UNASSIGNED.USER.PAGE.VIEW') AS N'FAX_RECV_UNASSIGNED_USER_PAGE_VIEW' -- added 2011/12/05
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.RECV.UNASSIGNED.USER.PAGE.VIEW') AS N'FAX_RECV_UNASSIGNED_USER_PAGE_VIEW_IsSet' -- added 2011/12/05
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.DEFAULT.ADDR.TYPE') AS N'FAX_SEND_DEFAULT_ADDR_TYPE' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.DEFAULT.ADDR.TYPE') AS N'FAX_SEND_DEFAULT_ADDR_TYPE_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.DIAL.PREFIX') AS N'FAX_SEND_DIAL_PREFIX' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.DIAL.PREFIX') AS N'FAX_SEND_DIAL_PREFIX_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.DIAL.PREFIX.RULE') AS N'FAX_SEND_DIAL_PREFIX_RULE' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.DIAL.PREFIX.RULE') AS N'FAX_SEND_DIAL_PREFIX_RULE_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.DIAL.SUFFIX') AS N'FAX_SEND_DIAL_SUFFIX'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.DIAL.SUFFIX') AS N'FAX_SEND_DIAL_SUFFIX_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.DIAL.SUFFIX.RULE') AS N'FAX_SEND_DIAL_SUFFIX_RULE' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.DIAL.SUFFIX.RULE') AS N'FAX_SEND_DIAL_SUFFIX_RULE_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.LOCAL.CALLER.ID') AS N'FAX_SEND_LOCAL_CALLER_ID' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.LOCAL.CALLER.ID') AS N'FAX_SEND_LOCAL_CALLER_ID_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.LOCAL.CSID') AS N'FAX_SEND_LOCAL_CSID' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.LOCAL.CSID') AS N'FAX_SEND_LOCAL_CSID_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.LOCAL.NUMBER') AS N'FAX_SEND_LOCAL_NUMBER' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.LOCAL.NUMBER') AS N'FAX_SEND_LOCAL_NUMBER_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.NOTIFY.ATTACH.MAXBYTES_1') AS N'FAX_SEND_NOTIFY_ATTACH_MAXBYTES_1' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.NOTIFY.ATTACH.MAXBYTES_1') AS N'FAX_SEND_NOTIFY_ATTACH_MAXBYTES_1_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.NOTIFY.ATTACH_1') AS N'FAX_SEND_NOTIFY_ATTACH_1'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.NOTIFY.ATTACH_1') AS N'FAX_SEND_NOTIFY_ATTACH_1_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.PAGE.COUNT.LIMIT') AS N'FAX_SEND_PAGE_COUNT_LIMIT'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.PAGE.COUNT.LIMIT') AS N'FAX_SEND_PAGE_COUNT_LIMIT_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.TRANSACT.COUNT.LIMIT') AS N'FAX_SEND_TRANSACT_COUNT_LIMIT' -- added : 2012-06-04
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.TRANSACT.COUNT.LIMIT') AS N'FAX_SEND_TRANSACT_COUNT_LIMIT_IsSet' -- added : 2012-06-04
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.XMIT.COLOR') AS N'FAX_SEND_XMIT_COLOR' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.XMIT.COLOR') AS N'FAX_SEND_XMIT_COLOR_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.XMIT.HEADER') AS N'FAX_SEND_XMIT_HEADER' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.XMIT.HEADER') AS N'FAX_SEND_XMIT_HEADER_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.XMIT.FOOTER') AS N'FAX_SEND_XMIT_FOOTER' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.XMIT.FOOTER') AS N'FAX_SEND_XMIT_FOOTER_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.XMIT.PROTOCOL') AS N'FAX_SEND_XMIT_PROTOCOL' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.XMIT.PROTOCOL') AS N'FAX_SEND_XMIT_PROTOCOL_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.XMIT.RESO') AS N'FAX_SEND_XMIT_RESO' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.XMIT.RESO') AS N'FAX_SEND_XMIT_RESO_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.XMIT.SPEED') AS N'FAX_SEND_XMIT_SPEED'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.XMIT.SPEED') AS N'FAX_SEND_XMIT_SPEED_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FORWARD.CTRL.DOMAIN.ON') AS N'FORWARD_CTRL_DOMAIN_ON' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FORWARD.CTRL.DOMAIN.ON') AS N'FORWARD_CTRL_DOMAIN_ON_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FORWARD.CTRL.USER.ON') AS N'FORWARD_CTRL_USER_ON' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FORWARD.CTRL.USER.ON') AS N'FORWARD_CTRL_USER_ON_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'GARTEVIO.HTTP.MODE') AS N'GARTEVIO_HTTP_MODE' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'GARTEVIO.HTTP.MODE') AS N'GARTEVIO_HTTP_MODE_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'GARTEVIO.PORT') AS N'GARTEVIO_PORT' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'GARTEVIO.PORT') AS N'GARTEVIO_PORT_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'GARTEVIO.SERVER') AS N'GARTEVIO_SERVER' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'GARTEVIO.SERVER') AS N'GARTEVIO_SERVER_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'GENERAL.DELIVERY.FROM') AS N'GENERAL_DELIVERY_FROM'		
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'GENERAL.DELIVERY.FROM') AS N'GENERAL_DELIVERY_FROM_IsSet'		
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'GENERAL.NOTIFICATION.FROM') AS N'GENERAL_NOTIFICATION_FROM' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'GENERAL.NOTIFICATION.FROM') AS N'GENERAL_NOTIFICATION_FROM_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'GENERAL.PWD.SENDER.FROM') AS N'GENERAL_PWD_SENDER_FROM' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'GENERAL.PWD.SENDER.FROM') AS N'GENERAL_PWD_SENDER_FROM_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'QUEUE.PRIORITY') AS N'QUEUE_PRIORITY' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'QUEUE.PRIORITY') AS N'QUEUE_PRIORITY_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'QUEUE.PRIORITY.DECREMENT') AS N'QUEUE_PRIORITY_DECREMENT' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'QUEUE.PRIORITY.DECREMENT') AS N'QUEUE_PRIORITY_DECREMENT_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'QUEUE.PRIORITY.DECREMENT.LOW') AS N'QUEUE_PRIORITY_DECREMENT_LOW'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'QUEUE.PRIORITY.DECREMENT.LOW') AS N'QUEUE_PRIORITY_DECREMENT_LOW_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD.ON') AS N'RECV_CTRL_DOMAIN_FORWARD_ON' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD.ON') AS N'RECV_CTRL_DOMAIN_FORWARD_ON_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_1') AS N'RECV_CTRL_DOMAIN_FORWARD_1' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_1') AS N'RECV_CTRL_DOMAIN_FORWARD_1_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD.ATTACH_1') AS N'RECV_CTRL_DOMAIN_FORWARD_ATTACH_1' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD.ATTACH_1') AS N'RECV_CTRL_DOMAIN_FORWARD_ATTACH_1_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD.ATTACH.MAXBYTES_1') AS N'RECV_CTRL_DOMAIN_FORWARD_ATTACH_MAXBYTES_1'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD.ATTACH.MAXBYTES_1') AS N'RECV_CTRL_DOMAIN_FORWARD_ATTACH_MAXBYTES_1_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_2') AS N'RECV_CTRL_DOMAIN_FORWARD_2' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_2') AS N'RECV_CTRL_DOMAIN_FORWARD_2_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_3') AS N'RECV_CTRL_DOMAIN_FORWARD_3' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_3') AS N'RECV_CTRL_DOMAIN_FORWARD_3_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_4') AS N'RECV_CTRL_DOMAIN_FORWARD_4' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_4') AS N'RECV_CTRL_DOMAIN_FORWARD_4_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_5') AS N'RECV_CTRL_DOMAIN_FORWARD_5' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_5') AS N'RECV_CTRL_DOMAIN_FORWARD_5_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_6') AS N'RECV_CTRL_DOMAIN_FORWARD_6' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_6') AS N'RECV_CTRL_DOMAIN_FORWARD_6_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_7') AS N'RECV_CTRL_DOMAIN_FORWARD_7' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_7') AS N'RECV_CTRL_DOMAIN_FORWARD_7_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_9') AS N'RECV_CTRL_DOMAIN_FORWARD_9' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_9') AS N'RECV_CTRL_DOMAIN_FORWARD_9_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_11') AS N'RECV_CTRL_DOMAIN_FORWARD_11' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_11') AS N'RECV_CTRL_DOMAIN_FORWARD_11_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD.ON') AS N'RECV_CTRL_USER_FORWARD_ON' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD.ON') AS N'RECV_CTRL_USER_FORWARD_ON_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_1') AS N'RECV_CTRL_USER_FORWARD_1' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_1') AS N'RECV_CTRL_USER_FORWARD_1_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD.ATTACH_1') AS N'RECV_CTRL_USER_FORWARD_ATTACH_1' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD.ATTACH_1') AS N'RECV_CTRL_USER_FORWARD_ATTACH_1_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD.ATTACH.MAXBYTES_1') AS N'RECV_CTRL_USER_FORWARD_ATTACH_MAXBYTES_1'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD.ATTACH.MAXBYTES_1') AS N'RECV_CTRL_USER_FORWARD_ATTACH_MAXBYTES_1_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_2') AS N'RECV_CTRL_USER_FORWARD_2' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_2') AS N'RECV_CTRL_USER_FORWARD_2_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_3') AS N'RECV_CTRL_USER_FORWARD_3' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_3') AS N'RECV_CTRL_USER_FORWARD_3_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_4') AS N'RECV_CTRL_USER_FORWARD_4' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_4') AS N'RECV_CTRL_USER_FORWARD_4_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_5') AS N'RECV_CTRL_USER_FORWARD_5' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_5') AS N'RECV_CTRL_USER_FORWARD_5_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_6') AS N'RECV_CTRL_USER_FORWARD_6' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_6') AS N'RECV_CTRL_USER_FORWARD_6_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_7') AS N'RECV_CTRL_USER_FORWARD_7' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_7') AS N'RECV_CTRL_USER_FORWARD_7_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_9') AS N'RECV_CTRL_USER_FORWARD_9' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_9') AS N'RECV_CTRL_USER_FORWARD_9_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_11') AS N'RECV_CTRL_USER_FORWARD_11' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_11') AS N'RECV_CTRL_USER_FORWARD_11_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RENDER.EMAIL.ATTACHMENT.FORMAT') AS N'RENDER_EMAIL_ATTACHMENT_FORMAT' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RENDER.EMAIL.ATTACHMENT.FORMAT') AS N'RENDER_EMAIL_ATTACHMENT_FORMAT_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RENDER.INTERNAL') AS N'RENDER_INTERNAL' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RENDER.INTERNAL') AS N'RENDER_INTERNAL_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RENDER.DITHER.MODE') AS N'RENDER_DITHER_MODE'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RENDER.DITHER.MODE') AS N'RENDER_DITHER_MODE_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RENDER.OUTPUT.FILE.TYPE') AS N'RENDER_OUTPUT_FILE_TYPE'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RENDER.OUTPUT.FILE.TYPE') AS N'RENDER_OUTPUT_FILE_TYPE_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RENDER.OUTPUT.RESO') AS N'RENDER_OUTPUT_RESO'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RENDER.OUTPUT.RESO') AS N'RENDER_OUTPUT_RESO_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RENDER.PAGE.TYPE') AS N'RENDER_PAGE_TYPE'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RENDER.PAGE.TYPE') AS N'RENDER_PAGE_TYPE_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.DOMAIN.ON') AS N'SEND_CTRL_DOMAIN_ON' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.DOMAIN.ON') AS N'SEND_CTRL_DOMAIN_ON_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.DOMAIN_1') AS N'SEND_CTRL_DOMAIN_1' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.DOMAIN_1') AS N'SEND_CTRL_DOMAIN_1_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.DOMAIN_2') AS N'SEND_CTRL_DOMAIN_2' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.DOMAIN_2') AS N'SEND_CTRL_DOMAIN_2_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.DOMAIN_2.COLOR') AS N'SEND_CTRL_DOMAIN_2_COLOR' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.DOMAIN_2.COLOR') AS N'SEND_CTRL_DOMAIN_2_COLOR_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.DOMAIN_2.INTL') AS N'SEND_CTRL_DOMAIN_2_INTL' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.DOMAIN_2.INTL') AS N'SEND_CTRL_DOMAIN_2_INTL_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.DOMAIN_3') AS N'SEND_CTRL_DOMAIN_3' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.DOMAIN_3') AS N'SEND_CTRL_DOMAIN_3_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.DOMAIN_4') AS N'SEND_CTRL_DOMAIN_4' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.DOMAIN_4') AS N'SEND_CTRL_DOMAIN_4_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.DOMAIN_5') AS N'SEND_CTRL_DOMAIN_5'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.DOMAIN_5')AS N'SEND_CTRL_DOMAIN_5_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.DOMAIN_6') AS N'SEND_CTRL_DOMAIN_6'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.DOMAIN_6') AS N'SEND_CTRL_DOMAIN_6_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.DOMAIN_7') AS N'SEND_CTRL_DOMAIN_7'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.DOMAIN_7') AS N'SEND_CTRL_DOMAIN_7_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.DOMAIN_9') AS N'SEND_CTRL_DOMAIN_9'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.DOMAIN_9') AS N'SEND_CTRL_DOMAIN_9_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.DOMAIN_11') AS N'SEND_CTRL_DOMAIN_11'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.DOMAIN_11') AS N'SEND_CTRL_DOMAIN_11_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.DOMAIN.ATTACH.MAXBYTES_1') AS N'SEND_CTRL_DOMAIN_ATTACH_MAXBYTES_1' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.DOMAIN.ATTACH.MAXBYTES_1') AS N'SEND_CTRL_DOMAIN_ATTACH_MAXBYTES_1_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.DOMAIN.ATTACH_1') AS N'SEND_CTRL_DOMAIN_ATTACH_1' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.DOMAIN.ATTACH_1') AS N'SEND_CTRL_DOMAIN_ATTACH_1_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.TRACK.MAX') AS N'SEND_CTRL_TRACK_MAX' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.TRACK.MAX')AS N'SEND_CTRL_TRACK_MAX_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.USER.ON') AS N'SEND_CTRL_USER_ON'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.USER.ON') AS N'SEND_CTRL_USER_ON_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.USER_1') AS N'SEND_CTRL_USER_1'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.USER_1') AS N'SEND_CTRL_USER_1_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.USER_2') AS N'SEND_CTRL_USER_2'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.USER_2') AS N'SEND_CTRL_USER_2_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.USER_2.COLOR') AS N'SEND_CTRL_USER_2_COLOR'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.USER_2.COLOR') AS N'SEND_CTRL_USER_2_COLOR_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.USER_2.INTL') AS N'SEND_CTRL_USER_2_INTL'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.USER_2.INTL') AS N'SEND_CTRL_USER_2_INTL_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.USER_3') AS N'SEND_CTRL_USER_3'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.USER_3') AS N'SEND_CTRL_USER_3_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.USER_4') AS N'SEND_CTRL_USER_4'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.USER_4') AS N'SEND_CTRL_USER_4_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.USER_5') AS N'SEND_CTRL_USER_5'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.USER_5') AS N'SEND_CTRL_USER_5_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.USER_6') AS N'SEND_CTRL_USER_6'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.USER_6') AS N'SEND_CTRL_USER_6_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.USER_7') AS N'SEND_CTRL_USER_7'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.USER_7') AS N'SEND_CTRL_USER_7_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.USER_9') AS N'SEND_CTRL_USER_9'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.USER_9') AS N'SEND_CTRL_USER_9_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.USER_11') AS N'SEND_CTRL_USER_11'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.USER_11') AS N'SEND_CTRL_USER_11_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.USER.ATTACH.MAXBYTES_1') AS N'SEND_CTRL_USER_ATTACH_MAXBYTES_1' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.USER.ATTACH.MAXBYTES_1') AS N'SEND_CTRL_USER_ATTACH_MAXBYTES_1_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.USER.ATTACH_1') AS N'SEND_CTRL_USER_ATTACH_1'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.USER.ATTACH_1') AS N'SEND_CTRL_USER_ATTACH_1_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_1') AS N'SEND_XMIT_MX_ATTEMPT_1'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_1') AS N'SEND_XMIT_MX_ATTEMPT_1_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_2') AS N'SEND_XMIT_MX_ATTEMPT_2'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_2') AS N'SEND_XMIT_MX_ATTEMPT_2_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_3') AS N'SEND_XMIT_MX_ATTEMPT_3'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_3') AS N'SEND_XMIT_MX_ATTEMPT_3_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_4') AS N'SEND_XMIT_MX_ATTEMPT_4'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_4') AS N'SEND_XMIT_MX_ATTEMPT_4_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_5') AS N'SEND_XMIT_MX_ATTEMPT_5'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_5') AS N'SEND_XMIT_MX_ATTEMPT_5_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_6') AS N'SEND_XMIT_MX_ATTEMPT_6'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_6') AS N'SEND_XMIT_MX_ATTEMPT_6_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_7') AS N'SEND_XMIT_MX_ATTEMPT_7'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_7') AS N'SEND_XMIT_MX_ATTEMPT_7_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_9') AS N'SEND_XMIT_MX_ATTEMPT_9'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_9') AS N'SEND_XMIT_MX_ATTEMPT_9_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_11') AS N'SEND_XMIT_MX_ATTEMPT_11'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_11') AS N'SEND_XMIT_MX_ATTEMPT_11_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.RES_1') AS N'SEND_XMIT_RES_1' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.RES_1') AS N'SEND_XMIT_RES_1_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.RES_3') AS N'SEND_XMIT_RES_3'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.RES_3') AS N'SEND_XMIT_RES_3_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_1') AS N'SEND_XMIT_RETRY_DELAY_1'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_1') AS N'SEND_XMIT_RETRY_DELAY_1_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_2') AS N'SEND_XMIT_RETRY_DELAY_2'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_2') AS N'SEND_XMIT_RETRY_DELAY_2_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_3') AS N'SEND_XMIT_RETRY_DELAY_3'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_3') AS N'SEND_XMIT_RETRY_DELAY_3_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_4') AS N'SEND_XMIT_RETRY_DELAY_4'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_4') AS N'SEND_XMIT_RETRY_DELAY_4_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_5') AS N'SEND_XMIT_RETRY_DELAY_5'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_5') AS N'SEND_XMIT_RETRY_DELAY_5_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_6') AS N'SEND_XMIT_RETRY_DELAY_6'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_6') AS N'SEND_XMIT_RETRY_DELAY_6_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_7') AS N'SEND_XMIT_RETRY_DELAY_7'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_7') AS N'SEND_XMIT_RETRY_DELAY_7_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_9') AS N'SEND_XMIT_RETRY_DELAY_9'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_9') AS N'SEND_XMIT_RETRY_DELAY_9_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_11') AS N'SEND_XMIT_RETRY_DELAY_11'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_11') AS N'SEND_XMIT_RETRY_DELAY_11_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SUPPORT.ADDRESS') AS N'SUPPORT_ADDRESS'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SUPPORT.ADDRESS') AS N'SUPPORT_ADDRESS_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SUPPORT.COMPANY') AS N'SUPPORT_COMPANY'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SUPPORT.COMPANY') AS N'SUPPORT_COMPANY_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SUPPORT.EMAIL.FROM') AS N'SUPPORT_EMAIL_FROM'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SUPPORT.EMAIL.FROM') AS N'SUPPORT_EMAIL_FROM_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SUPPORT.PHONE') AS N'SUPPORT_PHONE'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SUPPORT.PHONE') AS N'SUPPORT_PHONE_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SUPPORT.REQUEST.EMAIL') AS N'SUPPORT_REQUEST_EMAIL'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SUPPORT.REQUEST.EMAIL') AS N'SUPPORT_REQUEST_EMAIL_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SUPPORT.REQUEST.URL') AS N'SUPPORT_REQUEST_URL'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SUPPORT.REQUEST.URL')AS N'SUPPORT_REQUEST_URL_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SUPPORT.WEBSITE') AS N'SUPPORT_WEBSITE'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SUPPORT.WEBSITE') AS N'SUPPORT_WEBSITE_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TELCO.DIAL.RULES.AREA.CODE') AS N'TELCO_DIAL_RULES_AREA_CODE'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TELCO.DIAL.RULES.AREA.CODE') AS N'TELCO_DIAL_RULES_AREA_CODE_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TELCO.DIAL.RULES.COUNTRY.CODE') AS N'TELCO_DIAL_RULES_COUNTRY_CODE'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TELCO.DIAL.RULES.COUNTRY.CODE') AS N'TELCO_DIAL_RULES_COUNTRY_CODE_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TEMPLATE.DELIVERY') AS N'TEMPLATE_DELIVERY'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TEMPLATE.DELIVERY') AS N'TEMPLATE_DELIVERY_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TEMPLATE.NOTIFY.AR') AS N'TEMPLATE_NOTIFY_AR'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TEMPLATE.NOTIFY.AR') AS N'TEMPLATE_NOTIFY_AR_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TEMPLATE.NOTIFY.ARF') AS N'TEMPLATE_NOTIFY_ARF'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TEMPLATE.NOTIFY.ARF') AS N'TEMPLATE_NOTIFY_ARF_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TEMPLATE.NOTIFY.ARS') AS N'TEMPLATE_NOTIFY_ARS'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TEMPLATE.NOTIFY.ARS') AS N'TEMPLATE_NOTIFY_ARS_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TEMPLATE.NOTIFY.MAR') AS N'TEMPLATE_NOTIFY_MAR'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TEMPLATE.NOTIFY.MAR') AS N'TEMPLATE_NOTIFY_MAR_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TEMPLATE.NOTIFY.MFR') AS N'TEMPLATE_NOTIFY_MFR'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TEMPLATE.NOTIFY.MFR') AS N'TEMPLATE_NOTIFY_MFR_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TEMPLATE.NOTIFY.MRF') AS N'TEMPLATE_NOTIFY_MRF'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TEMPLATE.NOTIFY.MRF') AS N'TEMPLATE_NOTIFY_MRF_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TEMPLATE.NOTIFY.MRS') AS N'TEMPLATE_NOTIFY_MRS'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TEMPLATE.NOTIFY.MRS') AS N'TEMPLATE_NOTIFY_MRS_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TEMPLATE.NOTIFY.MSF') AS N'TEMPLATE_NOTIFY_MSF'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TEMPLATE.NOTIFY.MSF') AS N'TEMPLATE_NOTIFY_MSF_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TEMPLATE.NOTIFY.MSS') AS N'TEMPLATE_NOTIFY_MSS'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TEMPLATE.NOTIFY.MSS') AS N'TEMPLATE_NOTIFY_MSS_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TEMPLATE.NOTIFY.RE') AS N'TEMPLATE_NOTIFY_RE'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TEMPLATE.NOTIFY.RE') AS N'TEMPLATE_NOTIFY_RE_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TEMPLATE.NOTIFY.RRF') AS N'TEMPLATE_NOTIFY_RRF'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TEMPLATE.NOTIFY.RRF') AS N'TEMPLATE_NOTIFY_RRF_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TEMPLATE.NOTIFY.RRS') AS N'TEMPLATE_NOTIFY_RRS'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TEMPLATE.NOTIFY.RRS') AS N'TEMPLATE_NOTIFY_RRS_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TEMPLATE.NOTIFY.SP') AS N'TEMPLATE_NOTIFY_SP'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TEMPLATE.NOTIFY.SP') AS N'TEMPLATE_NOTIFY_SP_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TEMPLATE.PRINT.MSG') AS N'TEMPLATE_PRINT_MSG'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TEMPLATE.PRINT.MSG') AS N'TEMPLATE_PRINT_MSG_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TEMPLATE.NOTIFY.MSB') AS N'TEMPLATE_NOTIFY_MSB' -- added 2012-02-29
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TEMPLATE.NOTIFY.MSB') AS N'TEMPLATE_NOTIFY_MSB_IsSet' -- added 2012-02-29
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.ADDRBOOK.EDIT') AS N'USER_ADDRBOOK_EDIT'		
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.ADDRBOOK.EDIT') AS N'USER_ADDRBOOK_EDIT_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.ADDRBOOK.EDIT.PRIV') AS N'USER_ADDRBOOK_EDIT_PRIV'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.ADDRBOOK.EDIT.PRIV') AS N'USER_ADDRBOOK_EDIT_PRIV_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.ADVANCED.EVENTS') AS N'USER_ADVANCED_EVENTS' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.ADVANCED.EVENTS') AS N'USER_ADVANCED_EVENTS_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.ADVANCED.SEND') AS N'USER_ADVANCED_SEND'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.ADVANCED.SEND') AS N'USER_ADVANCED_SEND_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.AUTO.LOGON') AS N'USER_AUTO_LOGON'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.AUTO.LOGON') AS N'USER_AUTO_LOGON_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.DEFAULT.COVER.PAGE') AS N'USER_DEFAULT_COVER_PAGE'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.DEFAULT.COVER.PAGE') AS N'USER_DEFAULT_COVER_PAGE_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.MSG.ASSIGN') AS N'USER_MSG_ASSIGN' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.MSG.ASSIGN') AS N'USER_MSG_ASSIGN_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.MSG.DELETE.PERMANENT.ALLOW') AS N'USER_MSG_DELETE_PERMANENT_ALLOW'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.MSG.DELETE.PERMANENT.ALLOW') AS N'USER_MSG_DELETE_PERMANENT_ALLOW_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.MSG.RECEIVE.FAIL') AS N'USER_MSG_RECEIVE_FAIL' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.MSG.RECEIVE.FAIL') AS N'USER_MSG_RECEIVE_FAIL_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.MSG.RECEIVE.SUCCESS') AS N'USER_MSG_RECEIVE_SUCCESS' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.MSG.RECEIVE.SUCCESS') AS N'USER_MSG_RECEIVE_SUCCESS_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.MSG.SEND.FAIL') AS N'USER_MSG_SEND_FAIL' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.MSG.SEND.FAIL') AS N'USER_MSG_SEND_FAIL_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.MSG.SEND.SUCCESS') AS N'USER_MSG_SEND_SUCCESS' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.MSG.SEND.SUCCESS') AS N'USER_MSG_SEND_SUCCESS_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.OPTION.SET') AS N'USER_OPTION_SET'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.OPTION.SET') AS N'USER_OPTION_SET_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.P.FOLDER.LEVEL.ALLOW') AS N'USER_P_FOLDER_LEVEL_ALLOW'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.P.FOLDER.LEVEL.ALLOW') AS N'USER_P_FOLDER_LEVEL_ALLOW_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.PREFER.PRINT.SAVE.FORMAT') AS N'USER_PREFER_PRINT_SAVE_FORMAT' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.PREFER.PRINT.SAVE.FORMAT') AS N'USER_PREFER_PRINT_SAVE_FORMAT_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.DEFAULT.GRID.PAGE.SIZE') AS N'USER_DEFAULT_GRID_PAGE_SIZE'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.DEFAULT.GRID.PAGE.SIZE') AS N'USER_DEFAULT_GRID_PAGE_SIZE_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.DEFAULT.GRID.REFRESH.INTERVAL') AS N'USER_DEFAULT_GRID_REFRESH_INTERVAL'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.DEFAULT.GRID.REFRESH.INTERVAL') AS N'USER_DEFAULT_GRID_REFRESH_INTERVAL_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.EXCHANGE.INTEGRATION.ENABLE') AS N'USER_EXCHANGE_INTEGRATION_ENABLE'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.EXCHANGE.INTEGRATION.ENABLE') AS N'USER_EXCHANGE_INTEGRATION_ENABLE_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.EXCHANGE.DOMAIN') AS N'USER_EXCHANGE_DOMAIN' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.EXCHANGE.DOMAIN') AS N'USER_EXCHANGE_DOMAIN_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.EXCHANGE.USERNAME') AS N'USER_EXCHANGE_USERNAME'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.EXCHANGE.USERNAME') AS N'USER_EXCHANGE_USERNAME_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.EXCHANGE.PASSWORD') AS N'USER_EXCHANGE_PASSWORD' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.EXCHANGE.PASSWORD') AS N'USER_EXCHANGE_PASSWORD_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.BROADCAST.ALLOW') AS N'USER_BROADCAST_ALLOW'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.BROADCAST.ALLOW') AS N'USER_BROADCAST_ALLOW_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.MSG.IB.SENDER.NAME.MATCH') AS N'USER_MSG_IB_SENDER_NAME_MATCH' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.MSG.IB.SENDER.NAME.MATCH') AS N'USER_MSG_IB_SENDER_NAME_MATCH_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.RAW.DIAL.RULE.ON') AS N'FAX_SEND_RAW_DIAL_RULE_ON'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.RAW.DIAL.RULE.ON') AS N'FAX_SEND_RAW_DIAL_RULE_ON_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.RAW.DIAL.RULE.INHERIT') AS N'FAX_SEND_RAW_DIAL_RULE_INHERIT' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.RAW.DIAL.RULE.INHERIT') AS N'FAX_SEND_RAW_DIAL_RULE_INHERIT_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.DELEGATION.ALLOW') AS N'USER_DELEGATION_ALLOW'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.DELEGATION.ALLOW') AS N'USER_DELEGATION_ALLOW_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.MSG.HISTORY.VIEW.ALLOW') AS N'USER_MSG_HISTORY_VIEW_ALLOW'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.MSG.HISTORY.VIEW.ALLOW') AS N'USER_MSG_HISTORY_VIEW_ALLOW_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.MSG.AUTO.RESUME.ON') AS N'USER_MSG_AUTO_RESUME_ON' -- added 2011-10-19
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.MSG.AUTO.RESUME.ON') AS N'USER_MSG_AUTO_RESUME_ON_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'DOMAIN.EXCHANGE.INTEGRATION.ENABLE') AS N'DOMAIN_EXCHANGE_INTEGRATION_ENABLE' -- added 2012-02-28
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'DOMAIN.EXCHANGE.INTEGRATION.ENABLE') AS N'DOMAIN_EXCHANGE_INTEGRATION_ENABLE_IsSet' -- added 2012-02-28
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'DOMAIN.DELEGATION.ALLOW') AS N'DOMAIN_DELEGATION_ALLOW' -- added 2012-02-28
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'DOMAIN.DELEGATION.ALLOW') AS N'DOMAIN_DELEGATION_ALLOW_IsSet' -- added 2012-02-28
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'DOMAIN.OCR.ALLOW') AS N'DOMAIN_OCR_ALLOW' -- added 2012-09-11
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'DOMAIN.OCR.ALLOW') AS N'DOMAIN_OCR_ALLOW_IsSet' -- added 2012-09-11
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'DOMAIN.OCR.LANGUAGE') AS N'DOMAIN_OCR_LANGUAGE' -- added 2012-10-25
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'DOMAIN.OCR.LANGUAGE') AS N'DOMAIN_OCR_LANGUAGE_IsSet' -- added 2012-10-25
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.MSG.SEND.BATCH') AS N'USER_MSG_SEND_BATCH' -- added 2012-02-29
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.MSG.SEND.BATCH') AS N'USER_MSG_SEND_BATCH_IsSet' -- added 2012-02-29
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RENDER.SKIP.BLANK') AS N'RENDER_SKIP_BLANK' -- added 2013-04-30
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RENDER.SKIP.BLANK') AS N'RENDER_SKIP_BLANK_IsSet' -- added 2013-04-30
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TEMPLATE.NOTIFY.RP') AS N'TEMPLATE_NOTIFY_RP' -- added 2014-01-24 by QX
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TEMPLATE.NOTIFY.RP') AS N'TEMPLATE_NOTIFY_RP_IsSet' -- added 2014-01-24 by QX
	                                    FROM dbo.fxtb_Domains a WITH (NOLOCK)");
                // The DROP and the CREATE after it run as separate batches, so between them
                // queries against fxvw_Msg_Summary_Pr fail unless the executing code wraps both in
                // one transaction.
                obj1.Add(@"IF EXISTS (SELECT * FROM sys.objects 
                                    WHERE object_id = OBJECT_ID(N'[dbo].[fxvw_Msg_Summary_Pr]') AND type in (N'V'))
                                    DROP VIEW [dbo].[fxvw_Msg_Summary_Pr]");
                // Gives one row per message and transaction, or one row with NULL transaction
                // columns for a message that has none. xCrDateQuery drops the time: style 120 into
                // char(10) keeps 'yyyy-mm-dd', and converting back gives midnight, so 14:35:20
                // becomes 00:00:00 of the same day. xMsgTransactNo trims the padding CONVERT(char)
                // adds and joins the numbers: message 1042 with sequence 3 gives '1042.3', and
                // NULL when there is no transaction. The per-transaction totals fall back to 0
                // through ISNULL, each costing one function call per row.
                obj1.Add(@"CREATE VIEW [dbo].[fxvw_Msg_Summary_Pr] 
                                    WITH ENCRYPTION AS 
	                                    SELECT	
		                                    a.xMessageID AS N'xMessageID' 
		                                    ,a.xMsgNo AS N'xMsgNo' 
		                                    ,a.xMsgRefNo AS N'xMsgRefNo' 
		                                    ,CONVERT(datetime,a.xCrDate) AS N'xCrDate' 
		                                    ,CONVERT(datetime,CONVERT(char(10),a.xCrDate,120)) AS N'xCrDateQuery'
		                                    ,DATEPART(DAY,a.xCrDate) AS xCrDateDay 
		                                    ,DATEPART(MONTH,a.xCrDate) AS xCrDateMonth 
		                                    ,DATEPART(YEAR,a.xCrDate) AS xCrDateYear 
		                                    ,DATEPART(SECOND,a.xCrDate) AS xCrDateSecond
		                                    ,DATEPART(MINUTE,a.xCrDate) AS xCrDateMinute 
		                                    ,DATEPART(HOUR,a.xCrDate) AS xCrDateHour
		                                    ,a.xMsgTypeID AS N'xMsgTypeID' 
		                                    ,mt.xMsgTypeName AS N'xMsgTypeName' 
		                                    ,a.xDomainID AS N'xDomainID' 
		                                    ,dbo.fxfn_Domain_DomainName_get(a.xDomainID) AS N'xDomainName'
		                                    ,a.xUserID AS N'xUserID' 
		                                    ,dbo.fxfn_User_UserName_get(a.xUserID) AS N'xUserName'
		                                    ,a.xIsViewable AS N'xIsViewable' 
		                                    ,a.xSenderCompName AS N'xSenderCompName'
		                                    ,a.xSenderName AS N'xSenderName' 
		                                    ,a.xSubject AS N'xSubject' 
		                                    ,a.xNote AS N'xNote' 
		                                    ,a.xOverflowNote AS N'xOverflowNote' 
		                                    ,a.xBillingCode AS N'xBillingCode' 
		                                    ,a.xWithMergeDoc AS N'xWithMergeDoc' 
		                                    ,a.xStorageID AS N'xStorageID' 
		                                    ,a.xAttachStoragePath AS N'PartialAttachStoragePath'
		                                    ,dbo.fxfn_Store_AddrPath_get(a.xStorageID,a.xAttachStoragePath) AS N'xAttachStoragePath' 
		                                    ,dbo.fxfn_Msg_Tracking_Concat(a.xMessageID) AS N'xMsgTrackingValue'

		                                    ,RTRIM(CONVERT(char,a.xMsgNo)) + '.' + RTRIM(CONVERT(char,b.xMsgTransactSeq)) AS N'xMsgTransactNo'
		
		                                    ,b.xMsgTransactSeq AS N'xMsgTransactSeq'
		                                    ,b.xMsgTransactID AS N'xMsgTransactID' 
		                                    ,b.xCrDate AS N'xTransactCrDate' 
		                                    ,p.xProcessSignName AS N'xProcessTypeName'
		                                    ,b.xTransactStatus AS N'xTransactStatus' 
		                                    ,dbo.fxfn_Msg_StatusDef_get(b.xTransactStatus) AS N'xTransactStatusName'
		                                    ,b.xTemplateID AS N'xTemplateID' 
		                                    ,b.xMsgCompleteDate AS N'xTransactMsgCompleteDate' 
		                                    ,b.xTransactAsTypeID AS N'xTransactAsTypeID'
		                                    ,b.xRecpCompName AS N'xRecpCompName' 
		                                    ,b.xRecpName AS N'xRecpName' 
		                                    ,b.xMsgDisplayAddr AS N'xMsgDisplayAddr' 
		                                    ,b.xMsgCanonicalAddr AS N'xMsgCanonicalAddr' 
		                                    ,b.xAddressTypeID AS N'xAddressTypeID' 
		                                    ,b.xBaseAddrTypeID AS N'xBaseAddrtypeID' 
		                                    ,aa.xAddressTypeName AS N'xAddressTypeName' 
		                                    ,b.xIncludeRawDoc AS N'xIncludeRawDoc' 
		                                    ,b.xIsNotifyTransaction AS N'xIsNotifyTransaction' 
		                                    ,b.xParentMsgTransactID AS N'xParentMsgTransactID'
		                                    ,b.xLocalCSID AS N'xLocalCSID' 
		                                    ,b.xFaxCleansedAddr AS N'xFaxCleansedAddr'
		                                    ,b.xFaxDialString AS N'xFaxDialString' 
		                                    ,b.xDocumentID AS N'xDocumentID' 
		                                    ,b.xProcessSignID AS N'xXsactProcessSignID' 		
		                                    ,ISNULL(dbo.fxfn_XmitAttemptCount_get_byXsact(b.xMsgTransactID),0) AS N'xAttemptCount'
		                                    ,ISNULL(dbo.fxfn_XmitPageSent_get_byXsact(b.xMsgTransactID),0) AS N'xTotalPageSent'
		                                    ,ISNULL(dbo.fxfn_XmitCallTime_get_byXsact(b.xMsgTransactID),0) AS N'xTotalCallDuration'
		                                    ,ISNULL(dbo.fxfn_XmitTime_get_byXsact(b.xMsgTransactID),0) AS N'xTotalTransmissionDuration'
		                                    ,ISNULL(dbo.fxfn_XmitCallTime_Raw_get_byXsact(b.xMsgTransactID),0) AS N'xTotalCallDurationRaw'
	                                    FROM dbo.fxtb_Messages a WITH (NOLOCK)
		                                    LEFT JOIN dbo.fxtb_Messages_Transacts b WITH (NOLOCK) ON (b.xMessageID = a.xMessageID) 
		                                    LEFT JOIN dbo.fxtb_Process_Signs p WITH (NOLOCK) ON (b.xProcessSignID = p.xProcessSignID)
		                                    LEFT JOIN dbo.fxtb_Address_Types aa WITH (NOLOCK) ON (b.xBaseAddrTypeID = aa.xAddressTypeID) 
		                                    LEFT JOIN dbo.fxtb_Messages_Types mt WITH (NOLOCK) ON (a.xMsgTypeID = mt.xMsgTypeID)");
                // The IN list form of the type test matches views only here, since 'V' is its one
                // entry; a CREATE of a different object type under this name would not be caught
                // by this guard.
                obj1.Add(@"IF EXISTS (SELECT * FROM sys.objects 
                                    WHERE object_id = OBJECT_ID(N'[dbo].[fxvw_Msg_SummViewer_Msg]') AND type in (N'V'))
                                    DROP VIEW [dbo].[fxvw_Msg_SummViewer_Msg]");
                // Returns one row per message: transactions are counted in the grouped subquery c
                // and joined back, which keeps a message from repeating once per transaction. Each
                // count column shows the fxfn_Msg_XsactCount_get result for status argument 0, 3
                // or 1, over the total. A message with 5 transactions and a result of 2 for
                // argument 0 shows xCountCompl '2/5'. Without transactions the total falls back to
                // 0, giving '0/0' when the function also returns 0 or NULL.
                // fxfn_Msg_LastStanding_Status_get runs twice per row, once for the ID and once
                // inside the status text.
                obj1.Add(@"CREATE VIEW [dbo].[fxvw_Msg_SummViewer_Msg] 
                                    WITH ENCRYPTION AS 
	                                    SELECT	
		                                    a.xMessageID AS N'xMessageID' 
		                                    ,a.xMsgNo AS N'xMsgNo' 
		                                    ,a.xMsgRefNo AS N'xMsgRefNo' 
		                                    ,CONVERT(datetime,a.xCrDate) AS N'xCrDate' 
		                                    ,CONVERT(datetime,CONVERT(char(10),a.xCrDate,120)) AS N'xCrDateQuery'
		                                    ,DATEPART(DAY,a.xCrDate) AS xCrDateDay 
		                                    ,DATEPART(MONTH,a.xCrDate) AS xCrDateMonth 
		                                    ,DATEPART(YEAR,a.xCrDate) AS xCrDateYear 
		                                    ,DATEPART(SECOND,a.xCrDate) AS xCrDateSecond
		                                    ,DATEPART(MINUTE,a.xCrDate) AS xCrDateMinute 
		                                    ,DATEPART(HOUR,a.xCrDate) AS xCrDateHour
		                                    ,a.xMsgTypeID AS N'xMsgTypeID' 
		                                    ,mt.xMsgTypeName AS N'xMsgTypeName' 
		                                    ,a.xDomainID AS N'xDomainID' 
		                                    ,dbo.fxfn_Domain_DomainName_get(a.xDomainID) AS N'xDomainName'
		                                    ,a.xUserID AS N'xUserID' 
		                                    ,dbo.fxfn_User_UserName_get(a.xUserID) AS N'xUserName'
		                                    ,a.xFolderID AS N'xSysAssignFolderID'
		                                    ,a.xIsViewable AS N'xIsViewable' 
		                                    ,a.xSenderCompName AS N'xSenderCompName'
		                                    ,a.xSenderName AS N'xSenderName' 
		                                    ,a.xSubject AS N'xSubject' 
		                                    ,a.xNote AS N'xNote' 
		                                    ,a.xOverflowNote AS N'xOverflowNote' 
		                                    ,a.xBillingCode AS N'xBillingCode' 
		                                    ,a.xWithMergeDoc AS N'xWithMergeDoc' 
		                                    ,a.xStorageID AS N'xStorageID' 
		                                    ,a.xAttachStoragePath AS N'PartialAttachStoragePath'
		                                    ,dbo.fxfn_Store_AddrPath_get(a.xStorageID,a.xAttachStoragePath) AS N'xAttachStoragePath'  
		                                    ,dbo.fxfn_Msg_Tracking_Concat(a.xMessageID) AS N'xMsgTrackingValue'
		                                    ,ISNULL(c.xTransactCountTotal,0) AS N'xTransactCountTotal'
		                                    ,RTRIM(CONVERT(CHAR,ISNULL(dbo.fxfn_Msg_XsactCount_get(a.xMessageID,0),0))) + '/' + RTRIM(CONVERT(CHAR,ISNULL(c.xTransactCountTotal,0))) AS N'xCountCompl'
		                                    ,RTRIM(CONVERT(CHAR,ISNULL(dbo.fxfn_Msg_XsactCount_get(a.xMessageID,3),0))) + '/' + RTRIM(CONVERT(CHAR,ISNULL(c.xTransactCountTotal,0))) AS N'xCountProcs' 
		                                    ,RTRIM(CONVERT(CHAR,ISNULL(dbo.fxfn_Msg_XsactCount_get(a.xMessageID,1),0))) + '/' + RTRIM(CONVERT(CHAR,ISNULL(c.xTransactCountTotal,0))) AS N'xCountFail' 
		                                    ,ISNULL(dbo.fxfn_Msg_TopXsactFullPath_get(a.xMessageID),'') AS N'TopXsactFullPath'	
		                                    ,dbo.fxfn_Msg_LastStanding_Status_get(a.xMessageID) AS N'xMsgStatusID' 
		                                    ,dbo.fxfn_Msg_StatusDef_get(dbo.fxfn_Msg_LastStanding_Status_get(a.xMessageID)) AS N'xMsgStatusDef'
	                                    FROM dbo.fxtb_Messages a WITH (NOLOCK) 
		                                    LEFT JOIN (select xMessageID 
			                                    ,count(xMessageID) as xTransactCountTotal 
			                                    from dbo.fxtb_Messages_Transacts with (nolock)  
			                                    group by xMessageID) c ON (a.xMessageID = c.xMessageID) 
		                                    LEFT JOIN dbo.fxtb_Messages_Types mt WITH (NOLOCK) ON (a.xMsgTypeID = mt.xMsgTypeID)");
                // The view recreated next has two self-contact joins. c belongs to the owner in
                // own.xUserID and feeds xUserDisplayName and the sender columns. ca belongs to the
                // initiating user and feeds xInitUserDisplayName. Its xSenderCSID takes the
                // transaction's local CSID for message type 1 and the last transmit's remote CSID,
                // or '', otherwise.
                obj1.Add(@"IF EXISTS (SELECT * FROM sys.objects 
                                    WHERE object_id = OBJECT_ID(N'[dbo].[fxvw_Msg_UserOwn_Summary_Pr]') AND type in (N'V'))
                                    DROP VIEW [dbo].[fxvw_Msg_UserOwn_Summary_Pr]");
                // Starts from ownership rows, so a message appears once per owner and transaction.
                // xGrantOwnerType 1, 2 and 3 become 'Owned', 'Assigned' and 'Forwarded'; any other
                // value gives NULL. xIsDeletedDef is 'YES' only for 1, so NULL reads 'NO'.
                // DATEADD(dd,0,DATEDIFF(dd,0,x)) counts whole days from day 0 and adds them back,
                // dropping the time. Sender phone, fax, mobile and email come from c only for
                // message type 1; other types get ''. xIsMsgOverallComplete is 0 for a NULL or ''
                // completion date. A row repeats once per render job matching its xDocumentID.
                obj1.Add(@"CREATE VIEW [dbo].[fxvw_Msg_UserOwn_Summary_Pr] 
                                    WITH ENCRYPTION AS 
	                                    SELECT own.xUserMsgID 
		                                    ,own.xMessageID AS N'xMessageID'
		                                    ,own.xUserID AS N'xUserID' 
		                                    ,dbo.fxfn_User_UserName_get(own.xUserID) AS N'xUserName'
		                                    ,c.xDisplayName AS N'xUserDisplayName' 
		                                    ,own.xDomainID AS N'xDomainID'
		                                    ,dbo.fxfn_Domain_DomainName_get(own.xDomainID) AS N'xDomainName' 
		                                    ,own.xGrantOwnerType AS N'xGrantOwnerType' 
		                                    ,CASE 
			                                    WHEN own.xGrantOwnerType = 1 THEN N'Owned' 
			                                    WHEN own.xGrantOwnerType = 2 THEN N'Assigned'
			                                    WHEN own.xGrantOwnerType = 3 THEN N'Forwarded' 
		                                     END AS N'xOwnershipType'
		                                    ,own.xProcessSignID AS N'xMsgProcessSignID' 
		                                    ,pp.xProcessSignName AS N'xMsgProcessSignName' 
		                                    ,own.xIsDeleted AS N'xIsDeleted' 
		                                    ,CASE 
			                                    WHEN own.xIsDeleted = 1 THEN N'YES' 
			                                    ELSE N'NO'  
		                                     END AS N'xIsDeletedDef'
		                                    ,own.xIsPrinted AS N'xIsPrinted' 
		                                    ,own.xFolderID  AS N'xOwnFolderID'
		                                    ,a.xMsgNo AS N'xMsgNo' 
		                                    ,a.xMsgRefNo AS N'xMsgRefNo' 
		                                    ,CONVERT(datetime,a.xCrDate) AS N'xCrDate' 
		                                    ,DATEADD(dd,0, DATEDIFF(dd,0,a.xCrDate)) AS N'xCrDateQuery'
		                                    ,DATEPART(DAY,a.xCrDate) AS xCrDateDay 
		                                    ,DATEPART(MONTH,a.xCrDate) AS xCrDateMonth 
		                                    ,DATEPART(YEAR,a.xCrDate) AS xCrDateYear 
		                                    ,DATEPART(SECOND,a.xCrDate) AS xCrDateSecond
		                                    ,DATEPART(MINUTE,a.xCrDate) AS xCrDateMinute 
		                                    ,DATEPART(HOUR,a.xCrDate) AS xCrDateHour 
		                                    ,CONVERT(datetime,a.xScheduleDate) AS N'xScheduleDate' 
		                                    ,DATEADD(dd,0, DATEDIFF(dd,0,a.xScheduleDate)) AS N'xScheduleDateQuery'  
		                                    ,a.xMsgTypeID AS N'xMsgTypeID' 
		                                    ,CASE 
			                                    WHEN b.xIsNotifyTransaction = 1 THEN N'Notification' 
			                                    ELSE mt.xMsgTypeName  
		                                     END AS N'xMsgTypeName'
		                                    ,a.xDomainID AS N'xInitDomainID' 
		                                    ,dbo.fxfn_Domain_DomainName_get(a.xDomainID) AS N'xInitDomainName'
		                                    ,a.xUserID AS N'xInitUserID' 
		                                    ,dbo.fxfn_User_UserName_get(a.xUserID) AS N'xInitUserName'
		                                    ,ca.xDisplayName AS N'xInitUserDisplayName'
		                                    ,a.xFolderID AS N'xSysAssignFolderID'
		                                    ,a.xIsViewable AS N'xIsViewable' 
		                                    ,a.xSenderCompName AS N'xSenderCompName'
		                                    ,a.xSenderName AS N'xSenderName' 
		                                    ,CASE WHEN a.xMsgTypeID = 1 THEN dbo.fxfn_Contact_Addr_get(c.xContactID,10) ELSE N'' END AS N'xSenderPhone'
		                                    ,CASE WHEN a.xMsgTypeID = 1 THEN dbo.fxfn_Contact_Addr_get(c.xContactID,2) ELSE N'' END AS N'xSenderFax'
		                                    ,CASE WHEN a.xMsgTypeID = 1 THEN dbo.fxfn_Contact_Addr_get(c.xContactID,7) ELSE N'' END AS N'xSenderMobile'
		                                    ,CASE WHEN a.xMsgTypeID = 1 THEN dbo.fxfn_Contact_Addr_get(c.xContactID,1) ELSE N'' END AS N'xSenderEmail'
		                                    ,CASE WHEN a.xMsgTypeID = 1 THEN b.xLocalCSID ELSE ISNULL(dbo.fxfn_XmitRemoteCSID_get_byXsact(b.xMsgTransactID),'') END AS N'xSenderCSID'
		                                    ,a.xSubject AS N'xSubject' 
		                                    ,a.xNote AS N'xNote' 
		                                    ,a.xOverflowNote AS N'xOverflowNote' 
		                                    ,a.xBillingCode AS N'xBillingCode' 
		                                    ,a.xWithMergeDoc AS N'xWithMergeDoc' 
		                                    ,a.xStorageID AS N'xStorageID' 
		                                    ,a.xAttachStoragePath AS N'xPartialAttachStoragePath'
		                                    ,dbo.fxfn_Store_AddrPath_get(a.xStorageID,a.xAttachStoragePath) AS N'xAttachStoragePath'   
		                                    ,dbo.fxfn_Msg_Tracking_Concat(a.xMessageID) AS N'xMsgTrackingValue' 
		                                    ,a.xPriority AS N'xMsgPriority' 
		                                    ,a.xCompleteDate AS N'xMsgOverallCompleteDate'
		                                    ,CASE 
			                                    WHEN a.xCompleteDate IS NULL THEN 0
			                                    WHEN a.xCompleteDate = '' THEN 0 
			                                    ELSE 1 
		                                     END AS xIsMsgOverallComplete 
		                                    ,dbo.fxfn_Msg_IsSuccess(a.xMessageID) AS N'xIsOverallSuccess'
		                                    ,a.xIsPause AS N'xIsPause' 
		                                    ,a.xIsPurge AS N'xIsPurge' 
		                                    ,dbo.fxfn_Msg_Barcode_Concat(a.xMessageID) AS N'xBarCodes'
		                                    ,RTRIM(CONVERT(char,a.xMsgNo)) + '.' + RTRIM(CONVERT(char,b.xMsgTransactSeq)) AS N'xMsgTransactNo'
		
		                                    ,b.xMsgTransactSeq AS N'xMsgTransactSeq'
		                                    ,b.xMsgTransactID AS N'xMsgTransactID' 
		                                    ,b.xCrDate AS N'xTransactCrDate' 
		                                    ,b.xTransactStatus AS N'xTransactStatus' 
		                                    ,dbo.fxfn_Msg_StatusDef_get(b.xTransactStatus) AS N'xTransactStatusName'
		                                    ,b.xTemplateID AS N'xTemplateID' 
		                                    ,b.xMsgCompleteDate AS N'xTransactCompleteDate' 
		                                    ,DATEPART(DAY,b.xMsgCompleteDate) AS xXsactCompleteDateDay 
		                                    ,DATEPART(MONTH,b.xMsgCompleteDate) AS xXsactCompleteDateMonth 
		                                    ,DATEPART(YEAR,b.xMsgCompleteDate) AS xXsactCompleteDateYear 
		                                    ,DATEPART(SECOND,b.xMsgCompleteDate) AS xXsactCompleteDateSecond
		                                    ,DATEPART(MINUTE,b.xMsgCompleteDate) AS xXsactCompleteDateMinute 
		                                    ,DATEPART(HOUR,b.xMsgCompleteDate) AS xXsactCompleteDateHour 
		                                    ,b.xTransactAsTypeID AS N'xTransactAsTypeID'
		                                    ,b.xRecpCompName AS N'xRecpCompName' 
		                                    ,b.xRecpName AS N'xRecpName' 
		                                    ,b.xMsgDisplayAddr AS N'xMsgDisplayAddr' 
		                                    ,b.xMsgCanonicalAddr AS N'xMsgCanonicalAddr' 
		                                    ,b.xAddrFormatType AS N'xAddrFormatType' 
		                                    ,b.xAddressTypeID AS N'xAddressTypeID' 
		                                    ,b.xBaseAddrTypeID AS N'xBaseAddrTypeID' 
		                                    ,aa.xAddressTypeName AS N'xAddressTypeName' 
		                                    ,b.xIncludeRawDoc AS N'xIncludeRawDoc' 
		                                    ,b.xIsNotifyTransaction AS N'xIsNotifyTransaction' 
		                                    ,b.xParentMsgTransactID AS N'xParentMsgTransactID'
		                                    ,b.xLocalCSID AS N'xLocalCSID' 
		                                    ,b.xFaxDialString AS N'xFaxDialString' 
		                                    ,b.xFaxCleansedAddr AS N'xFaxCleansedAddr' 
		                                    ,b.xDocumentID AS N'xDocumentID' 
		                                    ,b.xProcessSignID AS N'xXsactProcessSignID'
 		                                    ,p.xProcessSignName AS N'xXsactProcessSignName'	
		                                    ,b.xNotifyID AS N'xNotifyID' 
		                                    ,b.xNotifyUserID AS N'xNotifyUserID' 
		                                    ,dbo.fxfn_User_UserName_get(b.xNotifyUserID) AS N'xNotifyUserName'
		                                    ,b.xNotifyDomainID AS N'xNoifyDomainID'
		                                    ,dbo.fxfn_Domain_DomainName_get(b.xNotifyDomainID) AS N'xNotifyDomainName'
		                                    ,rj.xErrorInfo AS N'xRenderErrorInfo' 
		                                    ,dbo.fxfn_XsactDocFilePath_get_byXsactID(b.xMsgTransactID) AS N'xDocImagePath'	
		                                    ,ISNULL(dbo.fxfn_XmitCrDate_get_byXsact(b.xMsgTransactID),'') AS N'xLastXmitCrDate'
		                                    ,ISNULL(dbo.fxfn_XmitScheduleDate_get_byXsact(b.xMsgTransactID),'') AS N'xLastXmitScheduleDate'
		                                    ,ISNULL(dbo.fxfn_XmitCompleteDate_get_byXsact(b.xMsgTransactID),'') AS N'xLastXmitCompleteDate'
		                                    ,dbo.fxfn_XmitStatus_get_byXsact(b.xMsgTransactID) AS N'xLastXmitStatusID'
		                                    ,dbo.fxfn_Msg_StatusDef_get(dbo.fxfn_XmitStatus_get_byXsact(b.xMsgTransactID)) AS N'xLastXmitStatusDef'
		                                    ,ISNULL(dbo.fxfn_XmitAttemptCount_get_byXsact(b.xMsgTransactID),0) AS N'xAttemptCount'
		                                    ,ISNULL(dbo.fxfn_XmitPageCount_get_byXsact(b.xMsgTransactID),0) AS N'xTotalPageCount'
		                                    ,ISNULL(dbo.fxfn_XmitPageSent_get_byXsact(b.xMsgTransactID),0) AS N'xTotalPageSent'
		                                    ,ISNULL(dbo.fxfn_XmitCallTime_get_byXsact(b.xMsgTransactID),0) AS N'xTotalCallDuration'
		                                    ,ISNULL(dbo.fxfn_XmitCallTime_Raw_get_byXsact(b.xMsgTransactID),0) AS N'xTotalCallDurationRaw'
		                                    ,ISNULL(dbo.fxfn_XmitTime_get_byXsact(b.xMsgTransactID),0) AS N'xTotalTransmissionDuration'
		                                    ,ISNULL(dbo.fxfn_XmitTime_Raw_get_byXsact(b.xMsgTransactID),0) AS N'xTotalTransmissionDurationRaw'
		                                    ,ISNULL(dbo.fxfn_XmitAgentID_get_byXsact(b.xMsgTransactID),0) AS N'xLastXmitAgentID' 
		                                    ,ISNULL(dbo.fxfn_XmitBoardID_get_byXsact(b.xMsgTransactID),0) AS N'xLastXmitBoardID' 
		                                    ,ISNULL(dbo.fxfn_XmitPortNo_get_byXsact(b.xMsgTransactID),0) AS N'xLastXmitPortNo'
		                                    ,ISNULL(dbo.fxfn_XmitServName_get_byXsact(b.xMsgTransactID),0) AS N'xLastXmitAgentServName'
		                                    ,ISNULL(dbo.fxfn_XmitFaxProtocol_get_byXsact(b.xMsgTransactID),'') AS N'xLastXmitFaxProtocol'
		                                    ,ISNULL(dbo.fxfn_XmitSpeed_get_byXsact(b.xMsgTransactID),0) AS N'xLastXmitSpeed'
		                                    ,ISNULL(dbo.fxfn_XmitFaxReso_get_byXsact(b.xMsgTransactID),'') AS N'xLastXmitFaxReso'
		                                    ,ISNULL(dbo.fxfn_XmitCalledNum_get_byXsact(b.xMsgTransactID),'') AS N'xLastXmitCalledNumber'
		                                    ,ISNULL(dbo.fxfn_XmitCallerID_get_byXsact(b.xMsgTransactID),'') AS N'xLastXmitCallerID'
		                                    ,ISNULL(dbo.fxfn_XmitRemoteCSID_get_byXsact(b.xMsgTransactID),'') AS N'xLastXmitRemoteCSID'
		                                    ,ISNULL(dbo.fxfn_XmitRouteInfo_get_byXsact(b.xMsgTransactID),'') AS N'xLastXmitRouteInfo'
		                                    ,ISNULL(dbo.fxfn_XmitCompressMode_get_byXsact(b.xMsgTransactID),'') AS N'xLastXmitCompressMode'
		                                    ,ISNULL(dbo.fxfn_XmitErrID_get_byXsact(b.xMsgTransactID),0) AS N'xLastXmitErrID'
		                                    ,ISNULL(dbo.fxfn_XmitErrInfo_get_byXsact(b.xMsgTransactID),'') AS N'xLastXmitErrInfo' 

	                                    FROM dbo.fxtb_Messages_Owners own WITH (NOLOCK) 
		                                    LEFT JOIN dbo.fxtb_Messages a WITH (NOLOCK) ON (own.xMessageID = a.xMessageID)
		                                    LEFT JOIN dbo.fxtb_Messages_Transacts b WITH (NOLOCK) ON (b.xMessageID = a.xMessageID) 
		                                    LEFT JOIN dbo.fxtb_Process_Signs p WITH (NOLOCK) ON (b.xProcessSignID = p.xProcessSignID) 
		                                    LEFT JOIN dbo.fxtb_Process_Signs pp WITH (NOLOCK) ON (own.xProcessSignID = pp.xProcessSignID)  
		                                    LEFT JOIN dbo.fxtb_Address_Types aa WITH (NOLOCK) ON (b.xBaseAddrTypeID = aa.xAddressTypeID) 
		                                    LEFT JOIN dbo.fxtb_Messages_Types mt WITH (NOLOCK) ON (a.xMsgTypeID = mt.xMsgTypeID)  
		                                    LEFT JOIN dbo.fxtb_Contacts c WITH (NOLOCK) ON (own.xUserID = c.xUserID AND c.xIsSelfContact = 1) 
		                                    LEFT JOIN dbo.fxtb_Contacts ca WITH (NOLOCK) ON (a.xUserID = ca.xUserID AND ca.xIsSelfContact = 1) 
		                                    LEFT JOIN dbo.fxtb_WF_Render_Jobs rj WITH (NOLOCK) ON (b.xDocumentID = rj.xSourceID)");
                // Like every guard in the list, this batch returns no result set; it either drops
                // the view or does nothing, so the executing code need not read any output.
                obj1.Add(@"IF EXISTS (SELECT * FROM sys.objects 
                                    WHERE object_id = OBJECT_ID(N'[dbo].[fxvw_Route_IB]') AND type in (N'V'))
                                    DROP VIEW [dbo].[fxvw_Route_IB]");
                // Gives one row per inbound rule with display labels added, and the labels treat
                // NULL differently. xIsActiveLabel is 'Yes' only for 1, so NULL reads 'No'.
                // xIsRestrictLabel and xAllowLoopBackLabel are 'No' only for 0, so NULL reads
                // 'Yes'. xDestTypeSelect comes from a correlated subquery that gives NULL when no
                // destination type matches. The query fails at run time if two rows in
                // fxtb_Route_Dest_Types share an xDestTypeID. xDestExprValue and
                // xRouteByStringExpr are computed per rule by their fxfn_ functions from the
                // stored expressions.
                obj1.Add(@"CREATE VIEW [dbo].[fxvw_Route_IB] 
                                    WITH ENCRYPTION AS 
	                                    SELECT a.xIBRouteID
                                            ,a.xCrDate 
                                            ,a.xIsActive 
                                            ,CASE WHEN a.xIsActive = 1 THEN N'Yes' ELSE N'No' END AS xIsActiveLabel
                                            ,a.xPriority 
                                            ,dbo.fxfn_Priority_Level_get(a.xPriority) AS xPrioLabel
                                            ,a.xDestTypeID 
                                            ,(select b.xDestTypeSelect from dbo.fxtb_Route_Dest_Types b with (NOLOCK) where b.xDestTypeID = a.xDestTypeID) AS N'xDestTypeSelect' 
                                            ,a.xDestExpr 
                                            ,dbo.fxfn_Route_DestExpr_Value_get(a.xDestTypeID,a.xDestExpr) AS N'xDestExprValue'
                                            ,a.xRouteByString 
                                            ,dbo.fxfn_RouteByString_Expr_get(a.xRouteByString) xRouteByStringExpr 
                                            ,a.xIsRestrict 
                                            ,CASE WHEN a.xIsRestrict = 0 THEN N'No' ELSE N'Yes' END xIsRestrictLabel 
                                            ,a.xValidDay 
                                            ,a.xValidBeginTime 
                                            ,a.xValidEndTime 
                                            ,a.xAllowLoopBack  
                                            ,CASE WHEN a.xAllowLoopBack = 0 THEN 'No' ELSE 'Yes' END xAllowLoopBackLabel 
	                                    FROM dbo.fxtb_Route_IB_Rules a WITH (NOLOCK)");
                // DROP VIEW needs a schema-modification lock, which NOLOCK readers still block
                // through their schema-stability locks, so this batch can wait while long queries
                // on fxvw_Route_OB are running.
                obj1.Add(@"IF EXISTS (SELECT * FROM sys.objects 
                                    WHERE object_id = OBJECT_ID(N'[dbo].[fxvw_Route_OB]') AND type in (N'V'))
                                    DROP VIEW [dbo].[fxvw_Route_OB]");
                // Gives one row per outbound rule, with server-type label and agent server from
                // LEFT JOINs; a rule with no matching agent keeps NULL agent columns and a NULL
                // xAgentUniqueName. When xRouteTypeID1 is 'DOMAINID', xRouteExpr1 gets the domain
                // name appended, so '12' for a domain named Sales becomes '12 (Sales)'. The stored
                // value stays in xInitRouteExpr1. xAgentUniqueName joins server name and agent ID,
                // as in 'FAX1 (7)'. Both remote passwords pass through fxfn_Decrypt under their
                // stored column names. A NULL xOverridePriority reads ''. The route-type subquery
                // fails if an xRouteTypeID repeats.
                obj1.Add(@"CREATE VIEW [dbo].[fxvw_Route_OB] 
                                    WITH ENCRYPTION AS 
	                                    SELECT a.xOBRouteID
		                                    ,a.xCrDate 
		                                    ,a.xIsActive
		                                    ,CASE WHEN a.xIsActive = 1 THEN N'Yes' ELSE N'No' END AS xIsActiveLabel
		                                    ,a.xPriority 
		                                    ,dbo.fxfn_Priority_Level_get(a.xPriority) AS xPrioLabel 
		                                    ,a.xRouteTypeID1 
		                                    ,(select c.xRouteTypeSelect from dbo.fxtb_Route_Types c WITH (NOLOCK) where c.xRouteTypeID = a.xRouteTypeID1) AS N'xRouteTypeSelect1'
		                                    ,a.xRouteExpr1 AS xInitRouteExpr1
		                                    ,CASE 
			                                    WHEN a.xRouteTypeID1 = N'DOMAINID' THEN a.xRouteExpr1 + ' (' + dbo.fxfn_Domain_DomainName_get(a.xRouteExpr1) + ')' 
			                                    ELSE a.xRouteExpr1 
		                                        END xRouteExpr1 
		                                    ,a.xRouteExprSrch1
		                                    ,a.xRouteByString 
		                                    ,dbo.fxfn_RouteByString_Expr_get(a.xRouteByString) xRouteByStringExpr 
		                                    ,a.xServerType 
		                                    ,b.xServerLabel AS xServerTypeLabel
		                                    ,a.xAgentID 
		                                    ,c.xServerName AS xAgentServerName
		                                    ,c.xServerLabel AS xAgentServerLabel 
		                                    ,c.xServerName + N' (' + CONVERT(nvarchar(10),a.xAgentID) + N')' AS xAgentUniqueName 
		                                    ,a.xServerIP 
		                                    ,a.xPortAssignMethod
		                                    ,a.xBoardID 
		                                    ,a.xPortID
		                                    ,a.xIsRestrict 
		                                    ,CASE WHEN a.xIsRestrict = 0 THEN N'No' ELSE N'Yes' END xIsRestrictLabel 
		                                    ,a.xValidDay 
		                                    ,a.xValidBeginTime 
		                                    ,a.xValidEndTime 
		                                    ,a.xRmtUsn1 
		                                    ,dbo.fxfn_Decrypt(a.xRmtPwd1) AS N'xRmtPwd1' 
		                                    ,a.xRmtUsn2 
		                                    ,dbo.fxfn_Decrypt(a.xRmtPwd2) AS N'xRmtPwd2' 
		                                    ,a.xOverridePriorityEnable 
		                                    ,ISNULL(a.xOverridePriority,'') xOverridePriority  
	                                    FROM dbo.fxtb_Route_OB_Rules a WITH (NOLOCK) 
		                                    LEFT JOIN dbo.fxtb_Route_Server_Types b WITH (NOLOCK) ON (a.xServerType = b.xServerType) 
		                                    LEFT JOIN dbo.fxtb_Agents c WITH (NOLOCK) ON (a.xAgentID = c.xAgentID)");
                // fxvw_System_Cfg reads no table, yet it still depends on fxfn_System_Cfg_get
                // existing when its CREATE runs, so it is dropped and recreated like the others.
                obj1.Add(@"IF EXISTS (SELECT * FROM sys.objects 
                                    WHERE object_id = OBJECT_ID(N'[dbo].[fxvw_System_Cfg]') AND type in (N'V'))
                                    DROP VIEW [dbo].[fxvw_System_Cfg]");
                // Has no FROM clause, so it returns exactly one row, with four settings from
                // fxfn_System_Cfg_get, each called with 0 as its first argument. The column names
                // keep their dots, for example LOGIN.ATTEMPT.MAX, so a query must bracket them, as
                // SELECT [LOGIN.ATTEMPT.MAX] FROM dbo.fxvw_System_Cfg. An unbracketed name would
                // be read as a multi-part name.
                obj1.Add(@"CREATE VIEW [dbo].[fxvw_System_Cfg] 
                                    WITH ENCRYPTION AS 
	                                    SELECT 
		                                    dbo.fxfn_System_Cfg_get(0,N'CREATE.USER.COUNT') AS N'CREATE.USER.COUNT' 
		                                    ,dbo.fxfn_System_Cfg_get(0,N'LOGIN.ATTEMPT.MAX') AS N'LOGIN.ATTEMPT.MAX' 
		                                    ,dbo.fxfn_System_Cfg_get(0,N'LOGIN.IDLE.LIFE.SPAN') AS N'LOGIN.IDLE.LIFE.SPAN' 
		                                    ,dbo.fxfn_System_Cfg_get(0,N'LOGIN.IP.ATTEMPT.MAX') AS N'LOGIN.IP.ATTEMPT.MAX'");
                // OBJECT_ID gets a schema-qualified name, so a view of the same name in another
                // schema is neither found nor dropped by this guard.
                obj1.Add(@"IF EXISTS (SELECT * FROM sys.objects 
                                    WHERE object_id = OBJECT_ID(N'[dbo].[fxvw_Domains_Users_Search]') AND type in (N'V'))
                                    DROP VIEW [dbo].[fxvw_Domains_Users_Search]");
                // Starts from domain joints and attaches the type-1 users of each joint's child
                // domain. WHERE u.xUserID IS NOT NULL then removes joints that matched no such
                // user, so only rows with a user come out. A user reached through several joints
                // appears once per joint, with that joint's parent and child IDs. xPreferAddress
                // is the contact's primary address of its preferred type, or NULL when none
                // matches. xIsSync holds the sync object ID, or '' when there is none. The company
                // name comes from the user's COMPANY.NAME setting through fxfn_CfgValue_get.
                obj1.Add(@"CREATE VIEW [dbo].[fxvw_Domains_Users_Search] 
                                    WITH ENCRYPTION AS 
                                    SELECT u.xUserID AS xUserID 
		                                    ,u.xUserName AS xUserName 
		                                    ,r.xRoleName AS xRoleName 
		                                    ,u.xIsExternalAuth AS xIsExternalAuth
		                                    ,u.xIsUserActive AS xIsUserActive 
		                                    ,ISNULL(u.xSyncObjectID,'') AS xIsSync 
		                                    ,d.xDomainID AS xDomainID 
		                                    ,d.xDomainName AS xDomainName 
		                                    ,c.xContactID AS xContactID 
		                                    ,c.xPreferAddressTypeID AS xPreferAddressTypeID 
		                                    ,a.xCanonicalAddress AS xPreferAddress 
		                                    ,c.xDisplayName AS xDisplayName 
		                                    ,c.xFirstName AS xFirstName 
		                                    ,c.xMiddleName AS xMiddleName 
		                                    ,c.xLastName AS xLastName 
		                                    ,dbo.fxfn_CfgValue_get(u.xUserID,N'COMPANY.NAME') AS xCompanyName 
		                                    ,j.xJntParentDomainID AS xJntParentDomainID
		                                    ,j.xJntChildDomainID AS xJntChildDomainID  
                                    FROM dbo.fxtb_Domains_Joints j WITH (NOLOCK) 
		                                    LEFT JOIN dbo.fxtb_Users u WITH (NOLOCK) ON (j.xJntChildDomainID = u.xDomainID AND u.xUserTypeID = 1) 
		                                    LEFT JOIN dbo.fxtb_Domains d WITH (NOLOCK) ON (u.xDomainID = d.xDomainID) 
		                                    LEFT JOIN dbo.fxtb_Users_Roles r WITH (NOLOCK) ON (u.xRoleID = r.xRoleID)
		                                    LEFT JOIN dbo.fxtb_Contacts c WITH (NOLOCK) ON (u.xUserID = c.xUserID AND c.xIsSelfContact = 1) 
		                                    LEFT JOIN dbo.fxtb_Contact_Addresses a WITH (NOLOCK) ON (c.xContactID = a.xContactID AND a.xIsPrimary = 1 AND c.xPreferAddressTypeID = a.xAddressTypeID)
                                    WHERE u.xUserID IS NOT NULL");
                // fxvw_Sys_Msg_Summary_Pr, recreated next, strips times with DATEADD and DATEDIFF
                // rather than the char(10) round trip of fxvw_Msg_Summary_Pr; both give midnight
                // of the same day.
                obj1.Add(@"IF EXISTS (SELECT * FROM sys.objects 
                                    WHERE object_id = OBJECT_ID(N'[dbo].[fxvw_Sys_Msg_Summary_Pr]') AND type in (N'V'))
                                    DROP VIEW [dbo].[fxvw_Sys_Msg_Summary_Pr]");
                // Carries most of the per-transaction columns of fxvw_Msg_UserOwn_Summary_Pr, but
                // starts from every message rather than from ownership rows. Its sender details
                // come from the initiating user's self contact. xRowID numbers rows by message ID
                // inside the view, so a filter applied on the view keeps the surviving rows'
                // numbers and leaves gaps. Rows of one message, one per transaction, get
                // consecutive numbers in no fixed order among themselves. Render error text comes
                // from fxtb_WF_Render matched on xSourceID, repeating a row once per match.
                obj1.Add(@"CREATE VIEW [dbo].[fxvw_Sys_Msg_Summary_Pr] 
                                    WITH ENCRYPTION AS 
	                                    SELECT ROW_NUMBER() OVER (ORDER BY a.xMessageID ASC) AS xRowID 
		                                    ,a.xMessageID AS N'xMessageID'
		                                    ,a.xMsgNo AS N'xMsgNo' 
		                                    ,a.xMsgRefNo AS N'xMsgRefNo' 
		                                    ,CONVERT(datetime,a.xCrDate) AS N'xCrDate' 
		                                    ,DATEADD(dd,0, DATEDIFF(dd,0,a.xCrDate)) AS N'xCrDateQuery'
		                                    ,DATEPART(DAY,a.xCrDate) AS xCrDateDay 
		                                    ,DATEPART(MONTH,a.xCrDate) AS xCrDateMonth 
		                                    ,DATEPART(YEAR,a.xCrDate) AS xCrDateYear 
		                                    ,DATEPART(SECOND,a.xCrDate) AS xCrDateSecond
		                                    ,DATEPART(MINUTE,a.xCrDate) AS xCrDateMinute 
		                                    ,DATEPART(HOUR,a.xCrDate) AS xCrDateHour 
		                                    ,CONVERT(datetime,a.xScheduleDate) AS N'xScheduleDate' 
		                                    ,DATEADD(dd,0, DATEDIFF(dd,0,a.xScheduleDate)) AS N'xScheduleDateQuery' 
		                                    ,a.xMsgTypeID AS N'xMsgTypeID' 
		                                    ,CASE 
			                                    WHEN b.xIsNotifyTransaction = 1 THEN N'Notification' 
			                                    ELSE mt.xMsgTypeName  
		                                     END AS N'xMsgTypeName'
		                                    ,a.xDomainID AS N'xInitDomainID' 
		                                    ,dbo.fxfn_Domain_DomainName_get(a.xDomainID) AS N'xInitDomainName'
		                                    ,a.xUserID AS N'xInitUserID' 
		                                    ,dbo.fxfn_User_UserName_get(a.xUserID) AS N'xInitUserName' 
		                                    ,c.xDisplayName AS N'xInitUserDisplayName'
		                                    ,a.xFolderID AS N'xSysAssignFolderID'
		                                    ,a.xIsViewable AS N'xIsViewable' 
		                                    ,a.xSenderCompName AS N'xSenderCompName'
		                                    ,a.xSenderName AS N'xSenderName' 
		                                    ,CASE WHEN a.xMsgTypeID = 1 THEN dbo.fxfn_Contact_Addr_get(c.xContactID,10) ELSE N'' END AS N'xSenderPhone'
		                                    ,CASE WHEN a.xMsgTypeID = 1 THEN dbo.fxfn_Contact_Addr_get(c.xContactID,2) ELSE N'' END AS N'xSenderFax'
		                                    ,CASE WHEN a.xMsgTypeID = 1 THEN dbo.fxfn_Contact_Addr_get(c.xContactID,7) ELSE N'' END AS N'xSenderMobile'
		                                    ,CASE WHEN a.xMsgTypeID = 1 THEN dbo.fxfn_Contact_Addr_get(c.xContactID,1) ELSE N'' END AS N'xSenderEmail'
		                                    ,CASE WHEN a.xMsgTypeID = 1 THEN b.xLocalCSID ELSE ISNULL(dbo.fxfn_XmitRemoteCSID_get_byXsact(b.xMsgTransactID),'') END AS N'xSenderCSID'
		                                    ,a.xSubject AS N'xSubject' 
		                                    ,a.xNote AS N'xNote' 
		                                    ,a.xOverflowNote AS N'xOverflowNote' 
		                                    ,a.xBillingCode AS N'xBillingCode' 
		                                    ,a.xWithMergeDoc AS N'xWithMergeDoc' 
		                                    ,a.xStorageID AS N'xStorageID' 
		                                    ,a.xAttachStoragePath AS N'xPartialAttachStoragePath'
		                                    ,dbo.fxfn_Store_AddrPath_get(a.xStorageID,a.xAttachStoragePath) AS N'xAttachStoragePath'  
		                                    ,dbo.fxfn_Msg_Tracking_Concat(a.xMessageID) AS N'xMsgTrackingValue' 
		                                    ,a.xPriority AS N'xMsgPriority' 
		                                    ,a.xCompleteDate AS N'xMsgOverallCompleteDate'
		                                    ,CASE 
			                                    WHEN a.xCompleteDate IS NULL THEN 0
			                                    WHEN a.xCompleteDate = '' THEN 0 
			                                    ELSE 1 
		                                     END AS xIsMsgOverallComplete 
		                                    ,dbo.fxfn_Msg_IsSuccess(a.xMessageID) AS N'xIsOverallSuccess'
		                                    ,a.xIsPause AS N'xIsPause' 
		                                    ,a.xIsPurge AS N'xIsPurge'
		                                    ,dbo.fxfn_Msg_Barcode_Concat(a.xMessageID) AS N'xBarCodes'

		                                    ,RTRIM(CONVERT(char,a.xMsgNo)) + '.' + RTRIM(CONVERT(char,b.xMsgTransactSeq)) AS N'xMsgTransactNo'
		
		                                    ,b.xMsgTransactSeq AS N'xMsgTransactSeq'
		                                    ,b.xMsgTransactID AS N'xMsgTransactID' 
		                                    ,b.xCrDate AS N'xTransactCrDate' 
		                                    ,b.xTransactStatus AS N'xTransactStatus' 
		                                    ,dbo.fxfn_Msg_StatusDef_get(b.xTransactStatus) AS N'xTransactStatusName'
		                                    ,b.xTemplateID AS N'xTemplateID' 
		                                    ,b.xMsgCompleteDate AS N'xTransactCompleteDate' 
		                                    ,b.xTransactAsTypeID AS N'xTransactAsTypeID'
		                                    ,b.xRecpCompName AS N'xRecpCompName' 
		                                    ,b.xRecpName AS N'xRecpName' 
		                                    ,b.xMsgDisplayAddr AS N'xMsgDisplayAddr' 
		                                    ,b.xMsgCanonicalAddr AS N'xMsgCanonicalAddr' 
		                                    ,b.xAddrFormatType AS N'xAddrFormatType' 
		                                    ,b.xAddressTypeID AS N'xAddressTypeID' 
		                                    ,b.xBaseAddrTypeID AS N'xBaseAddrTypeID' 
		                                    ,aa.xAddressTypeName AS N'xAddressTypeName' 
		                                    ,b.xIncludeRawDoc AS N'xIncludeRawDoc' 
		                                    ,b.xIsNotifyTransaction AS N'xIsNotifyTransaction' 
		                                    ,b.xParentMsgTransactID AS N'xParentMsgTransactID'
		                                    ,b.xLocalCSID AS N'xLocalCSID' 
		                                    ,b.xFaxDialString AS N'xFaxDialString' 
		                                    ,b.xFaxCleansedAddr AS N'xFaxCleansedAddr' 
		                                    ,b.xDocumentID AS N'xDocumentID' 
		                                    ,b.xProcessSignID AS N'xXsactProcessSignID'
 		                                    ,p.xProcessSignName AS N'xXsactProcessSignName'	
		                                    ,b.xNotifyID AS N'xNotifyID' 
		                                    ,b.xNotifyUserID AS N'xNotifyUserID' 
		                                    ,dbo.fxfn_User_UserName_get(b.xNotifyUserID) AS N'xNotifyUserName'
		                                    ,b.xNotifyDomainID AS N'xNoifyDomainID'
		                                    ,dbo.fxfn_Domain_DomainName_get(b.xNotifyDomainID) AS N'xNotifyDomainName' 	
		                                    ,rj.xErrorInfo AS N'xRenderErrorInfo' 
		                                    ,dbo.fxfn_XsactDocFilePath_get_byXsactID(b.xMsgTransactID) AS N'xDocImagePath'
		                                    ,ISNULL(dbo.fxfn_XmitCrDate_get_byXsact(b.xMsgTransactID),'') AS N'xLastXmitCrDate'
		                                    ,ISNULL(dbo.fxfn_XmitScheduleDate_get_byXsact(b.xMsgTransactID),'') AS N'xLastXmitScheduleDate'
		                                    ,ISNULL(dbo.fxfn_XmitCompleteDate_get_byXsact(b.xMsgTransactID),'') AS N'xLastXmitCompleteDate'
		                                    ,dbo.fxfn_XmitStatus_get_byXsact(b.xMsgTransactID) AS N'xLastXmitStatusID'
		                                    ,dbo.fxfn_Msg_StatusDef_get(dbo.fxfn_XmitStatus_get_byXsact(b.xMsgTransactID)) AS N'xLastXmitStatusDef'
		                                    ,ISNULL(dbo.fxfn_XmitAttemptCount_get_byXsact(b.xMsgTransactID),0) AS N'xAttemptCount'
		                                    ,ISNULL(dbo.fxfn_XmitPageCount_get_byXsact(b.xMsgTransactID),0) AS N'xTotalPageCount'
		                                    ,ISNULL(dbo.fxfn_XmitPageSent_get_byXsact(b.xMsgTransactID),0) AS N'xTotalPageSent'
		                                    ,ISNULL(dbo.fxfn_XmitCallTime_get_byXsact(b.xMsgTransactID),0) AS N'xTotalCallDuration'
		                                    ,ISNULL(dbo.fxfn_XmitCallTime_Raw_get_byXsact(b.xMsgTransactID),0) AS N'xTotalCallDurationRaw'
		                                    ,ISNULL(dbo.fxfn_XmitTime_get_byXsact(b.xMsgTransactID),0) AS N'xTotalTransmissionDuration'
		                                    ,ISNULL(dbo.fxfn_XmitTime_Raw_get_byXsact(b.xMsgTransactID),0) AS N'xTotalTransmissionDurationRaw'
		                                    ,ISNULL(dbo.fxfn_XmitAgentID_get_byXsact(b.xMsgTransactID),0) AS N'xLastXmitAgentID' 
		                                    ,ISNULL(dbo.fxfn_XmitBoardID_get_byXsact(b.xMsgTransactID),0) AS N'xLastXmitBoardID' 
		                                    ,ISNULL(dbo.fxfn_XmitPortNo_get_byXsact(b.xMsgTransactID),0) AS N'xLastXmitPortNo'
		                                    ,ISNULL(dbo.fxfn_XmitServName_get_byXsact(b.xMsgTransactID),0) AS N'xLastXmitAgentServName'
		                                    ,ISNULL(dbo.fxfn_XmitFaxProtocol_get_byXsact(b.xMsgTransactID),'') AS N'xLastXmitFaxProtocol'
		                                    ,ISNULL(dbo.fxfn_XmitSpeed_get_byXsact(b.xMsgTransactID),0) AS N'xLastXmitSpeed'
		                                    ,ISNULL(dbo.fxfn_XmitFaxReso_get_byXsact(b.xMsgTransactID),'') AS N'xLastXmitFaxReso'
		                                    ,ISNULL(dbo.fxfn_XmitCalledNum_get_byXsact(b.xMsgTransactID),'') AS N'xLastXmitCalledNumber'
		                                    ,ISNULL(dbo.fxfn_XmitCallerID_get_byXsact(b.xMsgTransactID),'') AS N'xLastXmitCallerID'
		                                    ,ISNULL(dbo.fxfn_XmitRemoteCSID_get_byXsact(b.xMsgTransactID),'') AS N'xLastXmitRemoteCSID'
		                                    ,ISNULL(dbo.fxfn_XmitRouteInfo_get_byXsact(b.xMsgTransactID),'') AS N'xLastXmitRouteInfo'
		                                    ,ISNULL(dbo.fxfn_XmitCompressMode_get_byXsact(b.xMsgTransactID),'') AS N'xLastXmitCompressMode'
		                                    ,ISNULL(dbo.fxfn_XmitErrID_get_byXsact(b.xMsgTransactID),0) AS N'xLastXmitErrID'
		                                    ,ISNULL(dbo.fxfn_XmitErrInfo_get_byXsact(b.xMsgTransactID),'') AS N'xLastXmitErrInfo' 

	                                    FROM dbo.fxtb_Messages a WITH (NOLOCK) 
		                                    LEFT JOIN dbo.fxtb_Messages_Transacts b WITH (NOLOCK) ON (b.xMessageID = a.xMessageID)
		                                    LEFT JOIN dbo.fxtb_Process_Signs p WITH (NOLOCK) ON (b.xProcessSignID = p.xProcessSignID) 
		                                    LEFT JOIN dbo.fxtb_Address_Types aa WITH (NOLOCK) ON (b.xBaseAddrTypeID = aa.xAddressTypeID) 
		                                    LEFT JOIN dbo.fxtb_Messages_Types mt WITH (NOLOCK) ON (a.xMsgTypeID = mt.xMsgTypeID) 
		                                    LEFT JOIN dbo.fxtb_Contacts c WITH (NOLOCK) ON (a.xUserID = c.xUserID AND c.xIsSelfContact = 1) 
		                                    LEFT JOIN dbo.fxtb_WF_Render rj WITH (NOLOCK) ON (b.xDocumentID = rj.xSourceID)");
                // Each guard and CREATE is an independent batch; whether a failure stops the rest
                // of the list depends only on how the executing code handles the error, not on
                // these strings.
                obj1.Add(@"IF EXISTS (SELECT * FROM sys.objects 
                                    WHERE object_id = OBJECT_ID(N'[dbo].[fxvw_ActionTrail_Summary]') AND type in (N'V'))
                                    DROP VIEW [dbo].[fxvw_ActionTrail_Summary]");
                // Gives one row per log entry, with its reference text from fxtb_ActionTrail_Refs.
                // Each user ID is looked up first as a user name and, when that gives NULL, as a
                // domain name, so an ID that matches only a domain shows the domain's name.
                // xAnyErrorDef is 'No' only for 0. NULL reads 'Yes', and that includes the case
                // where no reference row matches the action ID. fxfn_ActionSource_get is called
                // with the logged source ID and the reference row's source type.
                obj1.Add(@"CREATE VIEW [dbo].[fxvw_ActionTrail_Summary] 
                                    WITH ENCRYPTION AS 
	                                    SELECT a.xLogID 
		                                    ,a.xPriUserID 
		                                    ,ISNULL(dbo.fxfn_User_UserName_get(a.xPriUserID),dbo.fxfn_Domain_DomainName_get(a.xPriUserID)) AS xPriUserName 
		                                    ,a.xSecUserID 
		                                    ,ISNULL(dbo.fxfn_User_UserName_get(a.xSecUserID),dbo.fxfn_Domain_DomainName_get(a.xSecUserID)) AS xSecUserName 
		                                    ,a.xActionID
		                                    ,a.xActionSourceID
		                                    ,a.xActionDate
		                                    ,a.xActionIPAddr
		                                    ,a.xExtraComment
		                                    ,b.xAnyError 
		                                    ,CASE WHEN b.xAnyError = 0 THEN 'No' ELSE 'Yes' END AS xAnyErrorDef 
		                                    ,b.xActionTitle
		                                    ,b.xActionMessage
		                                    ,b.xActionDesc
		                                    ,b.xNoteTempl 
		                                    ,b.xActionGrp 
		                                    ,b.xActionSourceType 
		                                    ,dbo.fxfn_ActionSource_get(a.xActionSourceID,b.xActionSourceType) xActionSourceContent 
	                                    FROM dbo.fxtb_ActionTrail_Logs a WITH (NOLOCK) 
		                                    LEFT JOIN dbo.fxtb_ActionTrail_Refs b WITH (NOLOCK) ON (a.xActionID = b.xActionID)");
                // fxvw_Msg_UserOwn_Srch_Pr reads the same ownership, message and transaction
                // tables as fxvw_Msg_UserOwn_Summary_Pr but is a separate view; dropping one
                // leaves the other in place.
                obj1.Add(@"IF EXISTS (SELECT * FROM sys.objects 
                                    WHERE object_id = OBJECT_ID(N'[dbo].[fxvw_Msg_UserOwn_Srch_Pr]') AND type in (N'V'))
                                    DROP VIEW [dbo].[fxvw_Msg_UserOwn_Srch_Pr]");
                // A narrower search view over ownership rows, one per owner and transaction,
                // numbered by xUserMsgID. Type names are fixed: notification transactions read
                // 'Notification', type 1 'Outbound', type 2 'Inbound', and other types NULL.
                // xIsOverallSuccess comes from each transaction's own status rather than a
                // per-message function. Status 0 gives 1; 1, 16 or 21 give 0; anything else gives
                // 2, so status 5 gives 2. A NULL status, as for a message without transactions,
                // also gives 2 because both tests are unknown.
                obj1.Add(@"CREATE VIEW [dbo].[fxvw_Msg_UserOwn_Srch_Pr] 
                                    WITH ENCRYPTION AS 
	                                    SELECT ROW_NUMBER() OVER (ORDER BY own.xUserMsgID ASC) AS xRowID 
		                                    ,own.xUserMsgID 
		                                    ,own.xMessageID AS N'xMessageID'
		                                    ,own.xUserID AS N'xUserID' 
		                                    ,own.xDomainID AS N'xDomainID'
		                                    ,own.xIsDeleted AS N'xIsDeleted' 
		                                    ,a.xMsgNo AS N'xMsgNo' 
		                                    ,CONVERT(datetime,a.xCrDate) AS N'xCrDate' 
		                                    ,CONVERT(datetime,a.xScheduleDate) AS N'xScheduleDate' 
		                                    ,a.xMsgTypeID AS N'xMsgTypeID' 
		                                    ,CASE 
			                                    WHEN b.xIsNotifyTransaction = 1 THEN N'Notification' 
			                                    ELSE CASE WHEN a.xMsgTypeID = 1 THEN N'Outbound'  
			                                          WHEN a.xMsgTypeID = 2 THEN N'Inbound' END  
		                                     END AS N'xMsgTypeName'
		                                    ,a.xSenderCompName AS N'xSenderCompName'
		                                    ,a.xSenderName AS N'xSenderName' 
		                                    ,a.xSubject AS N'xSubject' 
		                                    ,a.xBillingCode AS N'xBillingCode'  
		                                    ,a.xCompleteDate AS N'xMsgOverallCompleteDate'
		                                    ,CASE 
			                                    WHEN ISNULL(a.xCompleteDate,'') = '' THEN 0
			                                    ELSE 1 
		                                     END AS xIsMsgOverallComplete 
		                                    ,b.xMsgTransactID AS N'xMsgTransactID' 
		                                    ,b.xTransactStatus AS N'xTransactStatus' 
		                                    ,CASE WHEN b.xTransactStatus = 0 THEN 1 ELSE CASE WHEN b.xTransactStatus IN (1,16,21) THEN 0 ELSE 2 END END AS N'xIsOverallSuccess'
		                                    ,b.xRecpName AS N'xRecpName' 
		                                    ,b.xMsgDisplayAddr AS N'xMsgDisplayAddr' 
		                                    ,b.xBaseAddrTypeID AS N'xBaseAddrTypeID' 
		                                    ,b.xIsNotifyTransaction AS N'xIsNotifyTransaction' 
		                                    ,b.xLocalCSID AS N'xLocalCSID' 
	                                    FROM dbo.fxtb_Messages_Owners own WITH (NOLOCK) 
		                                    LEFT JOIN dbo.fxtb_Messages a WITH (NOLOCK) ON (own.xMessageID = a.xMessageID)
		                                    LEFT JOIN dbo.fxtb_Messages_Transacts b WITH (NOLOCK) ON (b.xMessageID = a.xMessageID)");
                // This is the last pair in the list; a new view is added by appending its guard
                // and then its CREATE string before the return, keeping the guard first.
                obj1.Add(@"IF EXISTS (SELECT * FROM sys.objects 
                                    WHERE object_id = OBJECT_ID(N'[dbo].[fxvw_Users_Permissions]') AND type in (N'V'))
                                    DROP VIEW [dbo].[fxvw_Users_Permissions]");
                // Gives one row per user, turning each permission key into one column from
                // fxfn_User_Permission_get with the user ID. Each column is named as the key with
                // dots turned into underscores, and unlike the domain view there are no set-flag
                // columns. xIsMultipleLogin and xIsExternalAuth reuse the raw column names for
                // 'Yes'/'No' labels, 'Yes' only for 1, so the raw values are not returned. NULL
                // sync fields read ''. Adding a permission takes one line with its key and alias,
                // costing one more function call per user.
                obj1.Add(@"CREATE VIEW [dbo].[fxvw_Users_Permissions] 
                                    WITH ENCRYPTION AS 
	                                    SELECT 
		                                    a.xUserID AS N'xUserID' 
		                                    ,a.xDomainID AS N'xDomainID' 
		                                    ,a.xRoleID AS N'xRoleID' 
		                                    ,dbo.fxfn_User_RoleName_get(a.xRoleID) AS N'xUserRoleType'
		                                    ,CASE 
			                                    WHEN a.xIsMultipleLogin = 1 THEN N'Yes' 
			                                    ELSE N'No' 
		                                     END AS N'xIsMultipleLogin' 
		                                    ,CASE 
			                                    WHEN a.xIsExternalAuth = 1 THEN N'Yes' 
			                                    ELSE N'No' 
		                                     END AS N'xIsExternalAuth' 
		                                    ,a.xUserTypeID AS N'xUserTypeID'
		                                    ,a.xIsUserActive AS N'xIsUserActive' 
		                                    ,ISNULL(a.xSyncObjectID,'') AS N'xSyncObjectID' 
		                                    ,ISNULL(a.xSyncUserName,'') AS N'xSyncUserName' 			
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'SEND.CTRL.USER.ON') AS N'SEND_CTRL_USER_ON'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'SEND.CTRL.USER_1') AS N'SEND_CTRL_USER_1'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'SEND.CTRL.USER_2') AS N'SEND_CTRL_USER_2'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'SEND.CTRL.USER_2.COLOR') AS N'SEND_CTRL_USER_2_COLOR'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'SEND.CTRL.USER_2.INTL') AS N'SEND_CTRL_USER_2_INTL'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'SEND.CTRL.USER_3') AS N'SEND_CTRL_USER_3'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'SEND.CTRL.USER_4') AS N'SEND_CTRL_USER_4'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'SEND.CTRL.USER_5') AS N'SEND_CTRL_USER_5'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'SEND.CTRL.USER_6') AS N'SEND_CTRL_USER_6'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'SEND.CTRL.USER_7') AS N'SEND_CTRL_USER_7'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'SEND.CTRL.USER_9') AS N'SEND_CTRL_USER_9'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'SEND.CTRL.USER_11') AS N'SEND_CTRL_USER_11'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'SEND.CTRL.USER.ATTACH_1') AS N'SEND_CTRL_USER_ATTACH_1'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'SEND.CTRL.USER.ATTACH.MAXBYTES_1') AS N'SEND_CTRL_USER_ATTACH_MAXBYTES_1' 
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'RECV.CTRL.USER.FORWARD.ON') AS N'RECV_CTRL_USER_FORWARD_ON'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_1') AS N'RECV_CTRL_USER_FORWARD_1'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_2') AS N'RECV_CTRL_USER_FORWARD_2'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_3') AS N'RECV_CTRL_USER_FORWARD_3'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_4') AS N'RECV_CTRL_USER_FORWARD_4'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_5') AS N'RECV_CTRL_USER_FORWARD_5'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_6') AS N'RECV_CTRL_USER_FORWARD_6'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_7') AS N'RECV_CTRL_USER_FORWARD_7'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_9') AS N'RECV_CTRL_USER_FORWARD_9'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_11') AS N'RECV_CTRL_USER_FORWARD_11'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'RECV.CTRL.USER.FORWARD.ATTACH_1') AS N'RECV_CTRL_USER_FORWARD_ATTACH_1'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'RECV.CTRL.USER.FORWARD.ATTACH.MAXBYTES_1') AS N'RECV_CTRL_USER_FORWARD_ATTACH_MAXBYTES_1'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'FORWARD.CTRL.USER.ON') AS N'FORWARD_CTRL_USER_ON'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'DOC.CTRL.USER.UPLOAD.ALLOW') AS N'DOC_CTRL_USER_UPLOAD_ALLOW'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'DOC.CTRL.USER.UPLOAD.QUOTA') AS N'DOC_CTRL_USER_UPLOAD_QUOTA'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'USER.EXCHANGE.INTEGRATION.ENABLE') AS N'USER_EXCHANGE_INTEGRATION_ENABLE'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'USER.DELEGATION.ALLOW') AS N'USER_DELEGATION_ALLOW'
	                                    FROM dbo.fxtb_Users a WITH (NOLOCK)");
                
                // Hands back the 34 strings, 17 drop-and-create pairs. Code that runs only part of
                // the list must keep each CREATE after its own DROP, since a CREATE for a view
                // that already exists fails.
                return obj1;

            }
            catch
            {
                // Rethrows the caught exception unchanged, keeping its original stack trace, so
                // callers see the same exception they would without the try block.
                throw;
            }

        }
        #endregion End View list
    }
}
