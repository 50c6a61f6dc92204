/*
 * Builds T-SQL scripts as lists of strings. Each public static method returns the statements that
 * define one database function, in the order they must be run. One script redefines an existing
 * table-valued function. It looks up one transmit record by ID in one of several numbered transmit
 * tables, chosen by a type parameter, and replaces NULL columns with fixed defaults. The other
 * script drops and recreates a scalar function that joins a message's cleansed fax addresses into
 * one comma-separated string. The methods keep no state and never touch a database; the caller
 * must execute the returned strings one at a time, in list order.
 */
using System.Collections.Generic;

namespace FENNOLIN.Migration.Helper
{
    public partial class SqlHelper_FN
    {
        #region fxfn_XmitPr_get

        public static List<string> XmitPr_get_Alter01() 
        {
            // Each INSERT has no column list, so values fill @xResultTB by position. The SELECT
            // order must match the declared column order exactly, or values land in the wrong
            // columns or fail type conversion. The LEFT JOIN keeps a transmit row even when no
            // fxtb_Agents row matches its agent ID; xAgentName then becomes ''. NULLs become -1
            // for the port, 'OK' for the error text, 0 for other numbers and '' for other strings.
            // Dates and xTransmitStatus pass through unchanged. Unqualified column names must
            // exist in only one of the two joined tables, or SQL Server rejects them as ambiguous.
            return new List<string>()
            {
                @"ALTER FUNCTION [dbo].[fxfn_XmitPr_get] 
                ( 
                    @xMsgTransmitID bigint 
                    ,@xBaseAddrTypeID int   
                ) 
                RETURNS
                @xResultTB TABLE 
                ( 
                    xMsgTransmitID bigint 
                    ,xMsgTransactID bigint
                    ,xCrDate datetime
                    ,xScheduleDate datetime
                    ,xAttemptMaxNo int
                    ,xAttemptNo int
                    ,xPageCountInit int
                    ,xStartPageNo int
                    ,xPageCountSent int
                    ,xTransmitStatus int
                    ,xTransmitStatusDef nvarchar(50)
                    ,xCompleteDate datetime
                    ,xPortNo int
                    ,xBoardID nvarchar(125)
                    ,xServerIP nvarchar(25)
                    ,xAgentID int
	                ,xAgentName nvarchar(256)
                    ,xFaxProtocol nvarchar(20)
                    ,xTransmitSpeed int
                    ,xCallDuration int
                    ,xTransmitDuration int
                    ,xFaxResolution nvarchar(25)
                    ,xCalledNumber nvarchar(225)
                    ,xCallingNumber nvarchar(225)
                    ,xRemoteCSID nvarchar(100)
                    ,xRoutingInfo nvarchar(100)
                    ,xCompressionMode nvarchar(256)
                    ,xErrorID int
                    ,xErrorInfo nvarchar(150)
                ) 
                WITH ENCRYPTION AS 
                BEGIN 

                    IF (@xBaseAddrTypeID = 1) begin 
                    INSERT INTO @xResultTB 
                    SELECT xMsgTransmitID 
                    ,xMsgTransactID 
                    ,tm.xCrDate 
                    ,xScheduleDate 
                    ,ISNULL(xAttemptMaxNo,0) xAttemptMaxNo
                    ,ISNULL(xAttemptNo,0) xAttemptNo
                    ,ISNULL(xPageCountInit,0) xPageCountInit
                    ,ISNULL(xStartPageNo,0) xStartPageNo
                    ,ISNULL(xPageCountSent,0) AS xPageCountSent
                    ,xTransmitStatus 
                    ,dbo.fxfn_Msg_StatusDef_get(xTransmitStatus) AS xTransmitStatusDef
                    ,xCompleteDate 
                    ,ISNULL(tm.xPortNo,-1) xPortNo
                    ,ISNULL(tm.xBoardID,'') xBoardID
                    ,ISNULL(tm.xServerIP,'') xServerIP
                    ,ISNULL(tm.xAgentID, 0) xAgentID
	                ,ISNULL(A.xServerName,'') xAgentName
                    ,ISNULL(tm.xFaxProtocol,'') xFaxProtocol
                    ,ISNULL(tm.xTransmitSpeed,0) xTransmitSpeed  
                    ,ISNULL(tm.xCallDuration,0) xCallDuration
                    ,ISNULL(tm.xTransmitDuration,0) xTransmitDuration
                    ,ISNULL(tm.xFaxResolution,'') xFaxResolution
                    ,ISNULL(tm.xCalledNumber,'') xCalledNumber
                    ,ISNULL(tm.xCallingNumber,'') xCallingNumber
                    ,ISNULL(tm.xRemoteCSID,'') xRemoteCSID
                    ,ISNULL(tm.xRoutingInfo,'') xRoutingInfo
                    ,ISNULL(tm.xCompressionMode,'') xCompressionMode
                    ,ISNULL(tm.xErrorID,0) xErrorID 
                    ,ISNULL(tm.xErrorInfo,'OK') xErrorInfo
                    FROM dbo.fxtb_Messages_Transmits_1 tm WITH (NOLOCK) 
	                LEFT JOIN dbo.fxtb_Agents A On A.xAgentID = tm.xAgentID 
                    WHERE tm.xMsgTransmitID = @xMsgTransmitID;
                    end

                    ELSE IF (@xBaseAddrTypeID = 2) begin 
                    INSERT INTO @xResultTB 
                    SELECT xMsgTransmitID 
                    ,xMsgTransactID 
                    ,tm.xCrDate 
                    ,xScheduleDate 
                    ,ISNULL(xAttemptMaxNo,0) xAttemptMaxNo
                    ,ISNULL(xAttemptNo,0) xAttemptNo
                    ,ISNULL(xPageCountInit,0) xPageCountInit
                    ,ISNULL(xStartPageNo,0) xStartPageNo
                    ,ISNULL(xPageCountSent,0) AS xPageCountSent
                    ,xTransmitStatus 
                    ,dbo.fxfn_Msg_StatusDef_get(xTransmitStatus) AS xTransmitStatusDef
                    ,xCompleteDate 
                    ,ISNULL(tm.xPortNo,-1) xPortNo
                    ,ISNULL(tm.xBoardID,'') xBoardID
                    ,ISNULL(tm.xServerIP,'') xServerIP
                    ,ISNULL(tm.xAgentID,0) xAgentID
	                ,ISNULL(A.xServerName,'') xAgentName
                    ,ISNULL(tm.xFaxProtocol,'') xFaxProtocol
                    ,ISNULL(tm.xTransmitSpeed,0) xTransmitSpeed  
                    ,ISNULL(tm.xCallDuration,0) xCallDuration
                    ,ISNULL(tm.xTransmitDuration,0) xTransmitDuration
                    ,ISNULL(tm.xFaxResolution,'') xFaxResolution
                    ,ISNULL(tm.xCalledNumber,'') xCalledNumber
                    ,ISNULL(tm.xCallingNumber,'') xCallingNumber
                    ,ISNULL(tm.xRemoteCSID,'') xRemoteCSID
                    ,ISNULL(tm.xRoutingInfo,'') xRoutingInfo
                    ,ISNULL(tm.xCompressionMode,'') xCompressionMode
                    ,ISNULL(tm.xErrorID,0) xErrorID 
                    ,ISNULL(tm.xErrorInfo,'OK') xErrorInfo
                    FROM dbo.fxtb_Messages_Transmits_2 tm WITH (NOLOCK) 
	                LEFT JOIN dbo.fxtb_Agents A On A.xAgentID = tm.xAgentID 
                    WHERE tm.xMsgTransmitID = @xMsgTransmitID;
                    end

                    ELSE IF (@xBaseAddrTypeID = 3) begin 
                    INSERT INTO @xResultTB 
                    SELECT xMsgTransmitID 
                    ,xMsgTransactID 
                    ,tm.xCrDate 
                    ,xScheduleDate 
                    ,ISNULL(xAttemptMaxNo,0) xAttemptMaxNo
                    ,ISNULL(xAttemptNo,0) xAttemptNo
                    ,ISNULL(xPageCountInit,0) xPageCountInit
                    ,ISNULL(xStartPageNo,0) xStartPageNo
                    ,ISNULL(xPageCountSent,0) AS xPageCountSent
                    ,xTransmitStatus 
                    ,dbo.fxfn_Msg_StatusDef_get(xTransmitStatus) AS xTransmitStatusDef
                    ,xCompleteDate 
                    ,ISNULL(tm.xPortNo,-1) xPortNo
                    ,ISNULL(tm.xBoardID,'') xBoardID
                    ,ISNULL(tm.xServerIP,'') xServerIP
                    ,ISNULL(tm.xAgentID,0) xAgentID
	                ,ISNULL(A.xServerName,'') xAgentName
                    ,ISNULL(tm.xFaxProtocol,'') xFaxProtocol
                    ,ISNULL(tm.xTransmitSpeed,0) xTransmitSpeed  
                    ,ISNULL(tm.xCallDuration,0) xCallDuration
                    ,ISNULL(tm.xTransmitDuration,0) xTransmitDuration
                    ,ISNULL(tm.xFaxResolution,'') xFaxResolution
                    ,ISNULL(tm.xCalledNumber,'') xCalledNumber
                    ,ISNULL(tm.xCallingNumber,'') xCallingNumber
                    ,ISNULL(tm.xRemoteCSID,'') xRemoteCSID
                    ,ISNULL(tm.xRoutingInfo,'') xRoutingInfo
                    ,ISNULL(tm.xCompressionMode,'') xCompressionMode
                    ,ISNULL(tm.xErrorID,0) xErrorID 
                    ,ISNULL(tm.xErrorInfo,'OK') xErrorInfo
                    FROM dbo.fxtb_Messages_Transmits_3 tm WITH (NOLOCK) 
	                LEFT JOIN dbo.fxtb_Agents A On A.xAgentID = tm.xAgentID 
                    WHERE tm.xMsgTransmitID = @xMsgTransmitID;
                    end

                    ELSE IF (@xBaseAddrTypeID = 4) begin 
                    INSERT INTO @xResultTB 
                    SELECT xMsgTransmitID 
                    ,xMsgTransactID 
                    ,tm.xCrDate 
                    ,xScheduleDate 
                    ,ISNULL(xAttemptMaxNo,0) xAttemptMaxNo
                    ,ISNULL(xAttemptNo,0) xAttemptNo
                    ,ISNULL(xPageCountInit,0) xPageCountInit
                    ,ISNULL(xStartPageNo,0) xStartPageNo
                    ,ISNULL(xPageCountSent,0) AS xPageCountSent
                    ,xTransmitStatus 
                    ,dbo.fxfn_Msg_StatusDef_get(xTransmitStatus) AS xTransmitStatusDef
                    ,xCompleteDate 
                    ,ISNULL(tm.xPortNo,-1) xPortNo
                    ,ISNULL(tm.xBoardID,'') xBoardID
                    ,ISNULL(tm.xServerIP,'') xServerIP
                    ,ISNULL(tm.xAgentID,0) xAgentID
	                ,ISNULL(A.xServerName,'') xAgentName
                    ,ISNULL(tm.xFaxProtocol,'') xFaxProtocol
                    ,ISNULL(tm.xTransmitSpeed,0) xTransmitSpeed  
                    ,ISNULL(tm.xCallDuration,0) xCallDuration
                    ,ISNULL(tm.xTransmitDuration,0) xTransmitDuration
                    ,ISNULL(tm.xFaxResolution,'') xFaxResolution
                    ,ISNULL(tm.xCalledNumber,'') xCalledNumber
                    ,ISNULL(tm.xCallingNumber,'') xCallingNumber
                    ,ISNULL(tm.xRemoteCSID,'') xRemoteCSID
                    ,ISNULL(tm.xRoutingInfo,'') xRoutingInfo
                    ,ISNULL(tm.xCompressionMode,'') xCompressionMode
                    ,ISNULL(tm.xErrorID,0) xErrorID 
                    ,ISNULL(tm.xErrorInfo,'OK') xErrorInfo
                    FROM dbo.fxtb_Messages_Transmits_4 tm WITH (NOLOCK) 
	                LEFT JOIN dbo.fxtb_Agents A On A.xAgentID = tm.xAgentID 
                    WHERE tm.xMsgTransmitID = @xMsgTransmitID;
                    end

                    ELSE IF (@xBaseAddrTypeID = 5) begin 
                    INSERT INTO @xResultTB 
                    SELECT xMsgTransmitID 
                    ,xMsgTransactID 
                    ,tm.xCrDate 
                    ,xScheduleDate 
                    ,ISNULL(xAttemptMaxNo,0) xAttemptMaxNo
                    ,ISNULL(xAttemptNo,0) xAttemptNo
                    ,ISNULL(xPageCountInit,0) xPageCountInit
                    ,ISNULL(xStartPageNo,0) xStartPageNo
                    ,ISNULL(xPageCountSent,0) AS xPageCountSent
                    ,xTransmitStatus 
                    ,dbo.fxfn_Msg_StatusDef_get(xTransmitStatus) AS xTransmitStatusDef
                    ,xCompleteDate 
                    ,ISNULL(tm.xPortNo,-1) xPortNo
                    ,ISNULL(tm.xBoardID,'') xBoardID
                    ,ISNULL(tm.xServerIP,'') xServerIP
                    ,ISNULL(tm.xAgentID,0) xAgentID
	                ,ISNULL(A.xServerName,'') xAgentName
                    ,ISNULL(tm.xFaxProtocol,'') xFaxProtocol
                    ,ISNULL(tm.xTransmitSpeed,0) xTransmitSpeed  
                    ,ISNULL(tm.xCallDuration,0) xCallDuration
                    ,ISNULL(tm.xTransmitDuration,0) xTransmitDuration
                    ,ISNULL(tm.xFaxResolution,'') xFaxResolution
                    ,ISNULL(tm.xCalledNumber,'') xCalledNumber
                    ,ISNULL(tm.xCallingNumber,'') xCallingNumber
                    ,ISNULL(tm.xRemoteCSID,'') xRemoteCSID
                    ,ISNULL(tm.xRoutingInfo,'') xRoutingInfo
                    ,ISNULL(tm.xCompressionMode,'') xCompressionMode
                    ,ISNULL(tm.xErrorID,0) xErrorID 
                    ,ISNULL(tm.xErrorInfo,'OK') xErrorInfo
                    FROM dbo.fxtb_Messages_Transmits_5 tm WITH (NOLOCK) 
	                LEFT JOIN dbo.fxtb_Agents A On A.xAgentID = tm.xAgentID 
                    WHERE tm.xMsgTransmitID = @xMsgTransmitID;
                    end

                    ELSE IF (@xBaseAddrTypeID = 6) begin 
                    INSERT INTO @xResultTB 
                    SELECT xMsgTransmitID 
                    ,xMsgTransactID 
                    ,tm.xCrDate 
                    ,xScheduleDate 
                    ,ISNULL(xAttemptMaxNo,0) xAttemptMaxNo
                    ,ISNULL(xAttemptNo,0) xAttemptNo
                    ,ISNULL(xPageCountInit,0) xPageCountInit
                    ,ISNULL(xStartPageNo,0) xStartPageNo
                    ,ISNULL(xPageCountSent,0) AS xPageCountSent
                    ,xTransmitStatus 
                    ,dbo.fxfn_Msg_StatusDef_get(xTransmitStatus) AS xTransmitStatusDef
                    ,xCompleteDate 
                    ,ISNULL(tm.xPortNo,-1) xPortNo
                    ,ISNULL(tm.xBoardID,'') xBoardID
                    ,ISNULL(tm.xServerIP,'') xServerIP
                    ,ISNULL(tm.xAgentID,0) xAgentID
	                ,ISNULL(A.xServerName,'') xAgentName
                    ,ISNULL(tm.xFaxProtocol,'') xFaxProtocol
                    ,ISNULL(tm.xTransmitSpeed,0) xTransmitSpeed  
                    ,ISNULL(tm.xCallDuration,0) xCallDuration
                    ,ISNULL(tm.xTransmitDuration,0) xTransmitDuration
                    ,ISNULL(tm.xFaxResolution,'') xFaxResolution
                    ,ISNULL(tm.xCalledNumber,'') xCalledNumber
                    ,ISNULL(tm.xCallingNumber,'') xCallingNumber
                    ,ISNULL(tm.xRemoteCSID,'') xRemoteCSID
                    ,ISNULL(tm.xRoutingInfo,'') xRoutingInfo
                    ,ISNULL(tm.xCompressionMode,'') xCompressionMode
                    ,ISNULL(tm.xErrorID,0) xErrorID 
                    ,ISNULL(tm.xErrorInfo,'OK') xErrorInfo
                    FROM dbo.fxtb_Messages_Transmits_6 tm WITH (NOLOCK) 
	                LEFT JOIN dbo.fxtb_Agents A On A.xAgentID = tm.xAgentID 
                    WHERE tm.xMsgTransmitID = @xMsgTransmitID;
                    end

                    ELSE IF (@xBaseAddrTypeID = 7) begin 
                    INSERT INTO @xResultTB 
                    SELECT xMsgTransmitID 
                    ,xMsgTransactID 
                    ,tm.xCrDate 
                    ,xScheduleDate 
                    ,ISNULL(xAttemptMaxNo,0) xAttemptMaxNo
                    ,ISNULL(xAttemptNo,0) xAttemptNo
                    ,ISNULL(xPageCountInit,0) xPageCountInit
                    ,ISNULL(xStartPageNo,0) xStartPageNo
                    ,ISNULL(xPageCountSent,0) AS xPageCountSent
                    ,xTransmitStatus 
                    ,dbo.fxfn_Msg_StatusDef_get(xTransmitStatus) AS xTransmitStatusDef
                    ,xCompleteDate 
                    ,ISNULL(tm.xPortNo,-1) xPortNo
                    ,ISNULL(tm.xBoardID,'') xBoardID
                    ,ISNULL(tm.xServerIP,'') xServerIP
                    ,ISNULL(tm.xAgentID,0) xAgentID
	                ,ISNULL(A.xServerName,'') xAgentName
                    ,ISNULL(tm.xFaxProtocol,'') xFaxProtocol
                    ,ISNULL(tm.xTransmitSpeed,0) xTransmitSpeed  
                    ,ISNULL(tm.xCallDuration,0) xCallDuration
                    ,ISNULL(tm.xTransmitDuration,0) xTransmitDuration
                    ,ISNULL(tm.xFaxResolution,'') xFaxResolution
                    ,ISNULL(tm.xCalledNumber,'') xCalledNumber
                    ,ISNULL(tm.xCallingNumber,'') xCallingNumber
                    ,ISNULL(tm.xRemoteCSID,'') xRemoteCSID
                    ,ISNULL(tm.xRoutingInfo,'') xRoutingInfo
                    ,ISNULL(tm.xCompressionMode,'') xCompressionMode
                    ,ISNULL(tm.xErrorID,0) xErrorID 
                    ,ISNULL(tm.xErrorInfo,'OK') xErrorInfo
                    FROM dbo.fxtb_Messages_Transmits_7 tm WITH (NOLOCK) 
	                LEFT JOIN dbo.fxtb_Agents A On A.xAgentID = tm.xAgentID 
                    WHERE tm.xMsgTransmitID = @xMsgTransmitID;
                    end

                    ELSE IF (@xBaseAddrTypeID = 11) begin 
                    INSERT INTO @xResultTB 
                    SELECT xMsgTransmitID 
                    ,xMsgTransactID 
                    ,tm.xCrDate 
                    ,xScheduleDate 
                    ,ISNULL(xAttemptMaxNo,0) xAttemptMaxNo
                    ,ISNULL(xAttemptNo,0) xAttemptNo
                    ,ISNULL(xPageCountInit,0) xPageCountInit
                    ,ISNULL(xStartPageNo,0) xStartPageNo
                    ,ISNULL(xPageCountSent,0) AS xPageCountSent
                    ,xTransmitStatus 
                    ,dbo.fxfn_Msg_StatusDef_get(xTransmitStatus) AS xTransmitStatusDef
                    ,xCompleteDate 
                    ,ISNULL(tm.xPortNo,-1) xPortNo
                    ,ISNULL(tm.xBoardID,'') xBoardID
                    ,ISNULL(tm.xServerIP,'') xServerIP
                    ,ISNULL(tm.xAgentID,0) xAgentID
	                ,ISNULL(A.xServerName,'') xAgentName
                    ,ISNULL(tm.xFaxProtocol,'') xFaxProtocol
                    ,ISNULL(tm.xTransmitSpeed,0) xTransmitSpeed  
                    ,ISNULL(tm.xCallDuration,0) xCallDuration
                    ,ISNULL(tm.xTransmitDuration,0) xTransmitDuration
                    ,ISNULL(tm.xFaxResolution,'') xFaxResolution
                    ,ISNULL(tm.xCalledNumber,'') xCalledNumber
                    ,ISNULL(tm.xCallingNumber,'') xCallingNumber
                    ,ISNULL(tm.xRemoteCSID,'') xRemoteCSID
                    ,ISNULL(tm.xRoutingInfo,'') xRoutingInfo
                    ,ISNULL(tm.xCompressionMode,'') xCompressionMode
                    ,ISNULL(tm.xErrorID,0) xErrorID 
                    ,ISNULL(tm.xErrorInfo,'OK') xErrorInfo
                    FROM dbo.fxtb_Messages_Transmits_11 tm WITH (NOLOCK) 
	                LEFT JOIN dbo.fxtb_Agents A On A.xAgentID = tm.xAgentID 
                    WHERE tm.xMsgTransmitID = @xMsgTransmitID;
                    end

                    RETURN;
                END"
            };
        }

        #endregion

        #region fxfn_Msg_FaxCleansedAddr_Concat

        /// <summary>
        /// Returns the statements that create fxfn_Msg_FaxCleansedAddr_Concat. This scalar function
        /// builds one nvarchar(4000) string from the xFaxCleansedAddr values of the
        /// fxtb_Messages_Transacts rows that have the given xMessageID and xProcessSignID = 1. A
        /// value loses one leading '|' when CHARINDEX finds '|' at position 1, and the values are
        /// joined with ', '. For example, rows '|5551234' and '5559876' give '5551234, 5559876'.
        /// With no matching rows, the result stays N''. The query has no ORDER BY, so the addresses
        /// appear in whatever order the rows are read.
        /// </summary>
        public static List<string> Msg_FaxCleansedAddr_Concat_Create() 
        {
            // The try only covers building the list in memory. The SQL is not run here, so any
            // error in the script text shows up only when the caller executes it.
            try
            {
                // The drop and the create are separate strings because CREATE FUNCTION must be the
                // first statement in its batch, and they must run in this order. OBJECT_ID with
                // type 'FN' matches only a scalar function, so the drop runs only when such a
                // function exists, which lets the pair be run again. In the body, the CASE adds ',
                // ' only once the accumulator is non-empty, so the string never starts with a
                // separator. An address that is '' or just '|' while the accumulator is still
                // empty leaves it empty, so the next address follows with no separator. Under the
                // default setting where concatenating NULL yields NULL, a NULL address turns the
                // whole result NULL. Text beyond 4000 characters is cut off.
                return new List<string>()
                {
                    @"IF OBJECT_ID ( 'fxfn_Msg_FaxCleansedAddr_Concat', 'FN' ) IS NOT NULL 
                                        DROP FUNCTION [dbo].[fxfn_Msg_FaxCleansedAddr_Concat]",
                    @"CREATE FUNCTION [dbo].[fxfn_Msg_FaxCleansedAddr_Concat] 
                ( 
                    @xMessageID bigint 
                ) 
                RETURNS nvarchar(4000) 
                WITH ENCRYPTION AS 
                BEGIN 
                    DECLARE @xConcatFaxCleansedAddr nvarchar(4000);

	                SET @xConcatFaxCleansedAddr = N'';

	                SELECT @xConcatFaxCleansedAddr = 
			                (CASE @xConcatFaxCleansedAddr 
				                WHEN '' THEN '' 
				                ELSE @xConcatFaxCleansedAddr + ', '
			                END) +
			                (case when charindex('|',xFaxCleansedAddr,0) = 1 THEN  RIGHT(xFaxCleansedAddr,LEN(xFaxCleansedAddr)-1) ELSE xFaxCleansedAddr END)
	                FROM [dbo].[fxtb_Messages_Transacts] WITH (NOLOCK) 
	                WHERE xProcessSignID = 1 AND xMessageID = @xMessageID;

                    RETURN (@xConcatFaxCleansedAddr);
                END"
                };

            }
            catch (System.Exception ex)
            {
                // throw; rethrows the caught exception with its original stack trace, so callers
                // see the same failure as they would with no handler.
                throw;
            }
        }

        #endregion
    }
}
