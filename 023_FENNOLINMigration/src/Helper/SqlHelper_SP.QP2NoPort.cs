/*
 * Builds the two T-SQL statements that install the stored procedure fxsp_QP_2: a conditional drop,
 * then a create. The installed procedure claims the next queued transmission for one agent. It
 * marks that queue row as no longer pickable, sets the transmit row's status to 7 and calls the
 * status procedure. It then copies file, dial and sender details into OUTPUT parameters and
 * returns one result row with the header text, user and domain IDs, start page, auto-resume flag
 * and time zone. Nothing here touches a database, and each call builds a new list.
 */
using System.Collections.Generic;
using System.Data.SqlClient;

namespace FENNOLIN.Migration.Helper
{
    /// <summary>
    /// Holds the raw T-SQL that the database upgrade runs to install stored procedures. Nothing
    /// here connects to the database; the caller executes the returned text.
    /// </summary>
    public partial class SqlHelper_SP
    {
        public static List<string> Update_fxsp_qp2_Noport()
        {
            // Element order is the execution order. The DROP statement sits ahead of the CREATE
            // batch.
            List<string> sqlStatement = new List<string>();
            
            // The DROP runs only when OBJECT_ID finds a procedure ('P') of that name, so the pair
            // can be applied again to a database that already has it. The CREATE must go in its
            // own batch, because CREATE PROCEDURE has to be the first statement of a batch.
            try {
                // fxsp_QP_2
                sqlStatement.Add("IF OBJECT_ID ( 'fxsp_QP_2', 'P' ) IS NOT NULL DROP PROCEDURE[dbo].[fxsp_QP_2]");

            // fxsp_QP_2
            sqlStatement.Add(
                    @"CREATE PROCEDURE [dbo].[fxsp_QP_2]  
							(
								@xAgentID int
								, @xModuleNo varchar(125)
								, @xMsgTransmitID bigint OUTPUT
								, @xMsgTransactID bigint OUTPUT
								 , @xPortNo int OUTPUT
								, @xFaxDialString nvarchar(100) OUTPUT
								, @xLocalCSID nvarchar(100) OUTPUT
								, @xFaxResolution nvarchar(25) OUTPUT
								, @xCurrAttemptNo int OUTPUT
								, @xFinalFileName nvarchar(255) OUTPUT
								, @xFinalFilePath nvarchar(255) OUTPUT
								, @xStorageID int OUTPUT
								, @xLocalCallerID nvarchar(100) OUTPUT
								, @xMsgCreateDate datetime OUTPUT
							)
							  AS
							BEGIN
								SET NOCOUNT ON;
			DECLARE @xCurrDate datetime;
			DECLARE @xDocumentID bigint;
			DECLARE @xFaxCleansedAddr nvarchar(255);
			DECLARE @xHeaderCustomStr nvarchar(255);
			DECLARE @xSenderName nvarchar(100);
			DECLARE @xRecpName nvarchar(100);
			DECLARE @xMessageID bigint;
			DECLARE @xUserID bigint;
			DECLARE @xDomainID bigint;
			DECLARE @xParentMsgTransactID bigint;
			DECLARE @xStartPageNo int;
			SET @xCurrDate = GETUTCDATE();

			/* 7/20/2017 by JD add timezone to FaxJob object to pass timezone to etherfax */
			DECLARE @xTimeZone nvarchar(256);
			SET @xTimeZone = '';

			SET @xMsgTransmitID = NULL;
			SET @xHeaderCustomStr = '';
			SET @xSenderName = '';
			SET @xRecpName = '';
			SET @xMessageID = -1;
			SET @xUserID = -1;
			SET @xDomainID = -1;
			SET @xParentMsgTransactID = -1;
			SET @xStartPageNo = 1;

			UPDATE dbo.fxtb_Queue_2 WITH(ROWLOCK)
								SET xPickable = 0
									, @xMsgTransmitID = xMsgTransmitID-- = xMsgTransmitID
									, @xPortNo = xPortNo-- = xPortNo
									, xPickedDate = @xCurrDate
								WHERE xMsgTransmitID =
										(
											SELECT TOP 1 q.xMsgTransmitID
											FROM dbo.fxtb_Queue_2 q WITH(NOLOCK)
											WHERE q.xAgentID = @xAgentID
													--AND q.xBoardID = @xModuleNo
													AND q.xPickable = 1
													AND q.xIsPause = 0
													AND q.xPriority =
														(
															SELECT MAX(b.xPriority)
															FROM fxtb_Queue_2 b WITH(NOLOCK)
															WHERE b.xAgentID = @xAgentID
																		--AND b.xBoardID = @xModuleNo
																		AND b.xPickable = 1
																		AND b.xIsPause = 0
								                            )
				                            ORDER BY q.xMsgTransmitID ASC
			                            );

			UPDATE dbo.fxtb_Messages_Transmits_2 WITH(ROWLOCK)
								SET xTransmitStatus = 7
									, @xFaxResolution = xFaxResolution-- = xFaxResolution
									, @xCurrAttemptNo = xAttemptNo-- = xAttemptNo
								WHERE xMsgTransmitID = @xMsgTransmitID;

			EXECUTE dbo.fxsp_Msg_Status_Transact_upd_byTransmit @xMsgTransmitID, 7;

			SELECT @xFinalFileName = r.xOpFileName
					, @xFinalFilePath = dbo.fxfn_Store_AddrPath_get(r.xStorageID, r.xFullPath)
					, @xFaxDialString = t.xFaxDialString
					, @xLocalCSID = t.xLocalCSID
					, @xMsgTransactID = ta.xMsgTransactID
					, @xLocalCallerID = ta.xCallingNumber
					, @xStorageID = r.xStorageID
					, @xFaxCleansedAddr = t.xFaxCleansedAddr
					, @xMsgCreateDate = m.xCrDate
					, @xSenderName = m.xSenderName
					, @xRecpName = t.xRecpName
					, @xMessageID = m.xMessageID
					, @xUserID = m.xUserID
					, @xDomainID = m.xDomainID
					, @xParentMsgTransactID = ISNULL(t.xParentMsgTransactID, '')
					, @xStartPageNo = ta.xStartPageNo
								FROM dbo.fxtb_Messages_Transmits_2 ta WITH(NOLOCK)
										LEFT JOIN dbo.fxtb_Messages_Transacts t WITH(NOLOCK) ON(ta.xMsgTransactID = t.xMsgTransactID)
										LEFT JOIN dbo.fxtb_Messages m WITH(NOLOCK) ON(t.xMessageID = m.xMessageID)
										LEFT JOIN dbo.fxtb_WF_Render r WITH(NOLOCK) ON(t.xDocumentID = r.xSourceID)
								WHERE ta.xMsgTransmitID = @xMsgTransmitID;

			SELECT @xHeaderCustomStr = ISNULL(dbo.fxfn_User_Cfg_get(@xUserID, N'FAX.SEND.XMIT.HEADER'), ''),
			@xTimeZone = ISNULL(dbo.fxfn_User_Cfg_get(@xUserID, N'CULTURE.TIME.ZONE'), ''); /* 7/20/2017 by JD add timezone to FaxJob object to pass timezone to etherfax */

			SELECT @xFaxCleansedAddr AS xFaxCleansedAddr
				, @xSenderName AS xSenderName
				 , @xRecpName AS xRecpName
				  , @xHeaderCustomStr AS xHeaderCustomStr
				   , @xUserID AS xUserID
					, @xDomainID AS xDomainID
					 , @xParentMsgTransactID AS xParentMsgTransactID
					  , @xMessageID AS xMessageID
					   , @xStartPageNo AS xStartPageNo
						, CONVERT(bit, ISNULL(dbo.fxfn_User_Cfg_get(@xUserID, N'USER.MSG.AUTO_RESUME.ON'), 0)) AS xIsAutoResumeOn
							, @xTimeZone AS xTimeZone; /* 7/20/2017 by JD add timezone to FaxJob object to pass timezone to etherfax */

			RETURN;
			END");
            } catch
            {

                // A bare throw rethrows the original exception with its stack trace intact.
                throw;
            }

            // The caller must run these statements in list order.
            return sqlStatement;
        }
    }
}
