/*
 * Supplies T-SQL scripts that replace two SQL Server stored procedures: one claims and completes
 * render jobs, and the other updates an address book's settings. Each method returns a new
 * two-element list holding a conditional DROP of the procedure followed by its CREATE. The two
 * strings must run in that order and as separate batches, because SQL Server requires CREATE
 * PROCEDURE to start its own batch and fails if the procedure already exists. The methods share no
 * state and only build strings, leaving execution to the caller. Both procedures are created WITH
 * ENCRYPTION, which hides their definitions in the server catalog.
 */
using System;
using System.Collections.Generic;

namespace FENNOLIN.Migration.Helper
{
    public partial class SqlHelper_SP
    {
        public static List<string> WFRenderJobPickAndDrop_Alter()
        {
            // The catch adds no handling; any exception reaches the caller with its original stack
            // trace, as if the try block were absent.
            try
            {
                // Pick branch: UPDATE TOP (1) claims one job in status 5, sets it to 3 and tags it
                // with the stamp from fxsp_RandomID_cr. The SELECT then reads the job's ID back by
                // that stamp, because the UPDATE captures none. Source type 2 jobs face a per-user
                // cap over today's UTC day. With limit 10, 8 counted today and 3 here, 11 > 10, so
                // the job becomes 15, its transactions 29, the message goes to folder 1003 and
                // outputs reset to job ID -1. Had 10 already been counted, the user's other
                // waiting jobs from today also become 15. A limit of 0 disables the cap.
                return new List<string>() { @"IF OBJECT_ID ( 'fxsp_WF_Render_Job_PickAndDrop', 'P' ) IS NOT NULL 
                                    DROP PROCEDURE [dbo].[fxsp_WF_Render_Job_PickAndDrop] ",

                                    @"CREATE PROCEDURE [dbo].[fxsp_WF_Render_Job_PickAndDrop] 
                                    ( 
	                                    @xRenderJobID bigint
	                                    ,@xRenderJobType int 
	                                    ,@xRenderStatus int
	                                    ,@xErrorInfo nvarchar(255) 
	                                    ,@xPickedRenderJobID bigint OUTPUT
	                                    ,@xXmlJobFilePath nvarchar(255) OUTPUT 
	                                    ,@xIsReRender bit OUTPUT 
	                                    ,@xMessageID bigint OUTPUT 
	                                    ,@xUserID bigint OUTPUT 
	                                    ,@xSourceTypeID int OUTPUT 
	                                    ,@xFaxReso nvarchar(20) OUTPUT 
	                                    ,@xRenderType nvarchar(20) OUTPUT 
	                                    ,@xRenderPageType nvarchar(20) OUTPUT 
	                                    ,@xStorageID int OUTPUT 
	                                    ,@xSkipBlank bit OUTPUT
                                    ) 
                                    WITH ENCRYPTION AS 
                                    BEGIN 
	                                    SET NOCOUNT ON; 
	                                    DECLARE @xDate datetime; 
	                                    DECLARE @xSourceID bigint;
	                                    DECLARE @xUniqueStamp nvarchar(50); 
	                                    --DECLARE @xUserID bigint;
	                                    DECLARE @xIsApprovalRequired bit; 
	                                    DECLARE @xNoWFRenderRec bit;

	                                    SET @xDate = GETUTCDATE() 
	                                    SET @xIsReRender = 0;
	                                    SET @xUserID = -1;
	                                    SET @xMessageID = -1;
	                                    SET @xIsApprovalRequired = 0;
	                                    SET @xFaxReso = N'';
	                                    SET @xRenderType = N'';
	                                    SET @xStorageID = -1;
	                                    SET @xNoWFRenderRec = 1;
	                                    SET @xSkipBlank = 0;
	
	                                    -- Start pick and update  
	                                    EXECUTE [dbo].[fxsp_RandomID_cr] 32,@xUniqueStamp OUTPUT;
	                                    IF (@xRenderJobType = 1) begin 
		                                    UPDATE TOP (1) [dbo].[fxtb_WF_Render_Jobs] WITH (ROWLOCK) 
			                                    SET xStartDate = @xDate 
				                                    ,xRenderStatus = 3 
				                                    ,xUniqueStamp = @xUniqueStamp 
				                                    ,@xXmlJobFilePath = dbo.fxfn_Store_AddrPath_get(xStorageID,xXmlJobFilePath) 
				                                    ,@xStorageID = xStorageID 
				                                    ,@xMessageID = xSourceID
		                                    WHERE xRenderStatus = 5; 	

		                                    SELECT TOP 1 @xPickedRenderJobID = ISNULL(xRenderJobID,-1) 
				                                    ,@xSourceID = xSourceID 
				                                    ,@xSourceTypeID = xSourceTypeID 
		                                    FROM [dbo].[fxtb_WF_Render_Jobs] WITH (NOLOCK) 
		                                    WHERE xUniqueStamp = @xUniqueStamp ORDER BY xRenderJobID DESC; 
				
		                                    DECLARE @xTotalXsactLimit int; --
		                                    SET @xTotalXsactLimit = 0; --
		                                    IF (@xSourceTypeID = 3) begin 
			                                    SELECT @xFaxReso = dbo.fxfn_User_Cfg_get(t.xNotifyUserID,N'FAX.SEND.XMIT.RESO')
				                                    ,@xRenderType = dbo.fxfn_Domain_Cfg_get(t.xNotifyDomainID,N'RENDER.OUTPUT.FILE.TYPE') 
				                                    ,@xRenderPageType = dbo.fxfn_Domain_Cfg_get(t.xNotifyDomainID,N'RENDER.PAGE.TYPE') 
				                                    ,@xSkipBlank = dbo.fxfn_Domain_Cfg_get(t.xNotifyDomainID, N'RENDER.SKIP.BLANK')
			                                    FROM dbo.fxtb_Messages_Transacts t WITH (NOLOCK) 
			                                    WHERE t.xMsgTransactID = @xSourceID;
		                                    end
		                                    ELSE begin 
			                                    SELECT @xFaxReso = dbo.fxfn_User_Cfg_get(xUserID,N'FAX.SEND.XMIT.RESO')
				                                    ,@xRenderType = dbo.fxfn_Domain_Cfg_get(xDomainID,N'RENDER.OUTPUT.FILE.TYPE') 
				                                    ,@xRenderPageType = dbo.fxfn_Domain_Cfg_get(xDomainID,N'RENDER.PAGE.TYPE') 
				                                    ,@xSkipBlank = dbo.fxfn_Domain_Cfg_get(xDomainID, N'RENDER.SKIP.BLANK')
				                                    ,@xUserID = xUserID
				                                    ,@xTotalXsactLimit = dbo.fxfn_User_Cfg_get(xUserID, N'SEND.CTRL.USER.XSACT_LIMIT') /* 5/23/2014 by QK added checking total page rendered a day has exceeded config value */
			                                    FROM dbo.fxtb_Messages WITH (NOLOCK) 
			                                    WHERE xMessageID = @xSourceID;
			
		                                    end

		                                    /* 5/23/2014 by QK added checking total page rendered a day has exceeded config value */
		                                    /* DECLARE @xTotalPageRendered int;
		                                    SELECT @xTotalPageRendered = ISNULL(SUM(xPageCount),0) FROM dbo.fxtb_WF_Render  w WITH (NOLOCK)
				                                    INNER JOIN dbo.fxtb_Messages_Transacts  t WITH (NOLOCK)
				                                    ON t.xDocumentID = w.xSourceID AND w.xSourceTypeID = 2 AND t.xIsNotifyTransaction = 0
				                                    AND t.xMessageID IN 
				                                    (SELECT xMessageID FROM dbo.fxtb_Messages WITH (NOLOCK) WHERE xUserID = @xUserID 
				                                    AND xCrDate >= DATEADD(Day, 0, DATEDIFF(Day, 0, @xDate)) 
				                                    AND xCrDate < DATEADD(Day, 0, DATEDIFF(Day, 0, @xDate)+1))
				                                    AND w.xRenderStatus = 0; */
						
		                                    /* 7/30/2014 by QK change to total transactions a day*/
		                                    DECLARE @xTotalRenderedXsact INT;
		                                    SELECT @xTotalRenderedXsact = ISNULL(COUNT(*),0) 
		                                    FROM dbo.fxtb_Messages_Transacts WHERE xIsNotifyTransaction = 0 AND xAddressTypeID IN (2,9) AND xMessageID IN
		                                    (SELECT xMessageID FROM dbo.fxtb_Messages WITH (NOLOCK) WHERE xUserID = @xUserID 
						                                    AND xCrDate >= DATEADD(Day, 0, DATEDIFF(Day, 0, @xDate)) 
						                                    AND xCrDate < DATEADD(Day, 0, DATEDIFF(Day, 0, @xDate)+1)) 
		                                    AND xDocumentID IN (SELECT xSourceID FROM dbo.fxtb_WF_Render WHERE xSourceTypeID = 2 AND xRenderStatus = 0);
		
		                                    DECLARE @xTotalXsact INT;
		                                    SELECT @xTotalXsact = ISNULL(COUNT(*),0) 
		                                    FROM dbo.fxtb_Messages_Transacts WHERE xIsNotifyTransaction = 0 AND xAddressTypeID IN (2,9) AND xMessageID = @xSourceID;
		
		                                    /* 5/23/2014 by QK added checking total page rendered a day has exceeded config value */			
		                                    --IF(@xTotalPageRendered >= @xTotalPageLimit AND @xTotalPageLimit <> 0 AND @xSourceTypeID = 2) begin		
		                                    IF( (@xTotalRenderedXsact + @xTotalXsact) > @xTotalXsactLimit AND @xTotalXsactLimit <> 0 AND @xSourceTypeID = 2 AND @xTotalXsact > 0) begin
			                                    IF(@xIsReRender = 0) begin
				                                    UPDATE [dbo].[fxtb_Messages_Transacts] WITH (ROWLOCK)
					                                    SET xTransactStatus = 29
				                                    WHERE xMessageID = @xSourceID AND xTransactStatus NOT IN (0,2,8,10,15,19,20,23,24,28);						
			                                    END
			                                    ELSE begin
				                                    UPDATE [dbo].[fxtb_Messages_Transacts] WITH (ROWLOCK)
					                                    SET xTransactStatus = 29
				                                    WHERE xMessageID = @xSourceID AND xTransactStatus IN (16,22) AND xIsNotifyTransaction = 0;	
			                                    end				
			
			                                    UPDATE [dbo].[fxtb_WF_Render_Jobs] WITH (ROWLOCK) 
			                                      SET xEndDate = GETUTCDATE() 
				                                    ,xRenderStatus = 15 
				                                    ,xErrorInfo = ISNULL(@xErrorInfo,'') 
				                                    ,xUniqueStamp = '' 
			                                    WHERE xRenderJobID = @xPickedRenderJobID; 

			                                    IF(@xTotalRenderedXsact >= @xTotalXsactLimit)
			                                    begin
				                                    UPDATE dbo.fxtb_Messages_Transacts WITH (ROWLOCK)
					                                    SET xTransactStatus = 29, xMsgCompleteDate = @xDate 
				                                    WHERE xTransactStatus = 22 AND xMessageID IN 
				                                    (SELECT xMessageID FROM dbo.fxtb_Messages WITH (NOLOCK) WHERE xUserID = @xUserID 
					                                    AND xCrDate >= DATEADD(Day, 0, DATEDIFF(Day, 0, @xDate)) 
					                                    AND xCrDate < DATEADD(Day, 0, DATEDIFF(Day, 0, @xDate)+1));
				
				                                    UPDATE dbo.fxtb_WF_Render_Jobs WITH (ROWLOCK)
					                                    SET xRenderStatus = 15
				                                    WHERE xRenderStatus = 5 AND xSourceID IN
					                                    (SELECT xMessageID FROM dbo.fxtb_Messages WITH (NOLOCK) 
						                                    WHERE xUserID = @xUserID  AND xCrDate >= DATEADD(Day, 0, DATEDIFF(Day, 0, @xDate)) 
						                                    AND xCrDate < DATEADD(Day, 0, DATEDIFF(Day, 0, @xDate)+1));
					 
				                                    UPDATE dbo.fxtb_WF_Render_Jobs WITH (ROWLOCK)
					                                    SET xRenderStatus = 15
				                                    WHERE xRenderStatus = 5 AND  xSourceID IN
					                                     (SELECT xMsgTransactID FROM dbo.fxtb_Messages_Transacts WITH (NOLOCK)
						                                    WHERE xMessageID IN (SELECT xMessageID FROM dbo.fxtb_Messages WITH (NOLOCK) 
						                                    WHERE xUserID = @xUserID  AND xCrDate >= DATEADD(Day, 0, DATEDIFF(Day, 0, @xDate)) 
						                                    AND xCrDate < DATEADD(Day, 0, DATEDIFF(Day, 0, @xDate)+1)));

				
				                                    IF( @xSourceTypeID = 2)begin
					                                    UPDATE dbo.fxtb_Messages_Owners WITH(ROWLOCK)
					                                    SET xFolderID = 1003
					                                    WHERE xMessageID IN (SELECT m.xMessageID FROM dbo.fxtb_Messages m LEFT JOIN dbo.fxtb_WF_Render_Jobs w
											                                    ON m.xMessageID = w.xSourceID 
											                                    WHERE m.xUserID = @xUserID AND w.xRenderStatus = 15 AND m.xMsgTypeID = 1
											                                    AND m.xCrDate >= DATEADD(Day, 0, DATEDIFF(Day, 0, @xDate)) 
											                                    AND m.xCrDate < DATEADD(Day, 0, DATEDIFF(Day, 0, @xDate)+1));
					
					                                    UPDATE dbo.fxtb_Messages WITH(ROWLOCK)
					                                    SET xFolderID = 1003, xCompleteDate = @xDate
					                                    WHERE xUserID = @xUserID AND xCrDate >= DATEADD(Day, 0, DATEDIFF(Day, 0, @xDate)) 
						                                    AND xCrDate < DATEADD(Day, 0, DATEDIFF(Day, 0, @xDate)+1) AND xMsgTypeID = 1 
						                                    AND xMessageID IN (SELECT xSourceID FROM dbo.fxtb_WF_Render_Jobs WHERE xRenderStatus = 15);
				                                    end
			                                    end 
			                                    ELSE begin
				                                    IF( @xSourceTypeID = 2)begin
					                                    UPDATE dbo.fxtb_Messages_Owners WITH(ROWLOCK)
					                                    SET xFolderID = 1003
					                                    WHERE xMessageID = @xSourceID;
					
					                                    UPDATE dbo.fxtb_Messages WITH(ROWLOCK)
					                                    SET xFolderID = 1003, xCompleteDate = @xDate
					                                    WHERE xUserID = @xUserID AND  xMessageID = @xSourceID;
				                                    end
			                                    end
			
			                                    SET @xPickedRenderJobID = -1;
			                                    SET @xMessageID = -1;
			                                    SET @xSourceTypeID = 0;
			                                    SET @xXmlJobFilePath = N'';
			                                    SET @xUserID = -1;
			                                    SET @xFaxReso = N'';
			                                    SET @xRenderType = N'';
			                                    SET @xRenderPageType = N'';
			                                    SET @xSkipBlank = N'';
			                                    SET @xStorageID = -1;
		                                    end
		                                    ELSE begin

			                                    IF EXISTS (SELECT 1 FROM dbo.fxtb_WF_Render WITH (NOLOCK) WHERE xRenderJobID = @xPickedRenderJobID)
				                                    SET @xIsReRender = 1;

			                                    IF (@xSourceTypeID = 2) begin 
				                                    IF (@xIsReRender = 0) begin 
					                                    UPDATE [dbo].[fxtb_Messages_Transacts] WITH (ROWLOCK)
						                                    SET xTransactStatus = 9	
					                                    WHERE xMessageID = @xSourceID AND xTransactStatus NOT IN (0,2,8,10,15,19,20,23,24,28);
				                                    end 
				                                    ELSE begin 
					                                    UPDATE [dbo].[fxtb_Messages_Transacts] WITH (ROWLOCK)
						                                    SET xTransactStatus = 9	
					                                    WHERE xMessageID = @xSourceID AND xTransactStatus IN (16,22) AND xIsNotifyTransaction = 0;
				                                    end 
			                                    end

			                                    IF (@xSourceTypeID = 3) begin 
				                                    IF (@xIsReRender = 0) begin 
					                                    UPDATE [dbo].[fxtb_Messages_Transacts] WITH (ROWLOCK)
						                                    SET xTransactStatus = 9	
					                                    WHERE xMsgTransactID = @xSourceID AND xTransactStatus NOT IN (0,2,8,10,15,19,20,23,24,28);
				                                    end 
				                                    ELSE begin 
					                                    UPDATE [dbo].[fxtb_Messages_Transacts] WITH (ROWLOCK)
						                                    SET xTransactStatus = 9	
					                                    WHERE xMsgTransactID = @xSourceID AND xTransactStatus IN (16,22);
				                                    end 
			                                    end
		                                    end
	                                    end 

	                                    -- End pick and delete
	                                    ELSE IF (@xRenderJobType = 2) begin
		                                    UPDATE [dbo].[fxtb_WF_Render_Jobs] WITH (ROWLOCK) 
			                                    SET xEndDate = @xDate
				                                    ,xRenderStatus = @xRenderStatus 
				                                    ,xErrorInfo = ISNULL(@xErrorInfo,'') 
				                                    ,@xSourceID = xSourceID 
				                                    ,@xSourceTypeID = xSourceTypeID 
				                                    ,xUniqueStamp = '' 
		                                    WHERE xRenderJobID = @xRenderJobID; 

		                                    SET @xMessageID = @xSourceID;

		                                    IF (@xSourceTypeID = 2) begin 
			                                    IF EXISTS (SELECT 1 FROM dbo.fxtb_ApprovalReqList WITH (NOLOCK) WHERE xMessageID = @xSourceID AND xReqStatus = 3) 
				                                    SET @xIsApprovalRequired = 1;
			
			                                    IF EXISTS (SELECT * FROM dbo.fxtb_WF_Render WITH (NOLOCK) WHERE xRenderJobID = @xRenderJobID) 
				                                    SET @xNoWFRenderRec = 0;

			                                    IF (@xIsApprovalRequired = 1) begin 
				                                    SELECT @xUserID = xUserID FROM dbo.fxtb_Messages WITH (NOLOCK) WHERE xMessageID = @xSourceID; 

				                                    IF (@xRenderStatus = 1) begin 
					                                    UPDATE dbo.fxtb_Messages_Transacts 
					                                    SET xTransactStatus = 16 
					                                    WHERE xMessageID = @xSourceID; 
				                                    end
			                                    end 

			                                    -- XML file not found or error
			                                    IF (@xNoWFRenderRec = 1 or @xRenderStatus = 1) begin 
				                                    EXECUTE dbo.fxsp_Msg_Status_Transact_upd_byRenderJobID @xRenderJobID, 1, -99;
			                                    end
		                                    end

		                                    IF (@xSourceTypeID = 3) begin 
			                                    SET @xIsApprovalRequired = 0;
			
			                                    IF EXISTS (SELECT * FROM dbo.fxtb_WF_Render WITH (NOLOCK) WHERE xRenderJobID = @xRenderJobID) 
				                                    SET @xNoWFRenderRec = 0;

			                                    -- XML file not found or error
			                                    IF (@xNoWFRenderRec = 1) begin 
				                                    IF (@xRenderStatus = 1) begin 
					                                    UPDATE dbo.fxtb_Messages_Transacts 
					                                    SET xTransactStatus = 16 
						                                    ,xMsgCompleteDate = @xDate 
					                                    WHERE xMsgTransactID = @xSourceID;
				                                    end
			                                    end
		                                    end
	                                    end
	
	                                    RETURN;
                                    END"};
            }
            catch (Exception)
            {
                // The exception is rethrown unchanged, so callers see the same exception and stack
                // trace they would without this try/catch.
                throw;
            }
        }

        public static List<string> ContactAddrBookDmUpd_Alter()
        {
            // Each call builds a new list, so a caller can alter or consume it without affecting
            // the scripts returned by later calls.
            try
            {
                // Name rule, traced: renaming book 7 to Sales in domain 3, where book 9 in that
                // domain is already named Sales, sets exists to 1 and origin to 0, which gives
                // 203. If only book 7 has that name, origin is 1, since the origin lookup matches
                // ID and name but not domain. With @xIsMove = 1, the update also requires fewer
                // than 2 books named Sales across all domains: a count of 1 passes, and 2 returns
                // 203. A name absent from the domain leaves exists at 0. The connection string is
                // stored through dbo.fxfn_encrypt rather than as passed.
                return new List<string>() { @"IF OBJECT_ID ( 'fxsp_Contact_AddrBook_Dm_upd', 'P' ) IS NOT NULL 
                                    DROP PROCEDURE [dbo].[fxsp_Contact_AddrBook_Dm_upd] ",
                    
                                    @"CREATE PROCEDURE [dbo].[fxsp_Contact_AddrBook_Dm_upd] (
	            @xAddrBookID INT
	            ,@xDomainID BIGINT
	            ,@xAddrBookName NVARCHAR(100)
	            ,@xAddrBookDesc NVARCHAR(100)
	            ,@xVisibilityID INT
	            ,@xIsAddrBookExt BIT
	            ,@xAddrBookConnTypeID INT
	            ,@xAddrBookConnStr NVARCHAR(1000)
	            ,@xQueryExpr NVARCHAR(3000)
	            ,@xIsMove BIT
	            ,@xResultID INT OUTPUT
	            )
	            WITH ENCRYPTION
            AS
            BEGIN
	            SET NOCOUNT ON;

	            DECLARE @xIsAddrBookNameExist BIT;
	            DECLARE @xIsOrigin BIT;
	            DECLARE @xAllowMove BIT;
                DECLARE @xCount INT;

	            SET @xResultID = 202;
	            SET @xIsAddrBookNameExist = 0;
	            SET @xIsOrigin = 0;
	            SET @xAllowMove = 0;
                SET @xCount = 0;

	            IF EXISTS (
			            SELECT *
			            FROM fxtb_Contact_AddrBooks a WITH (NOLOCK)
			            WHERE a.xAddrBookName = @xAddrBookName
				            AND a.xDomainID = @xDomainID
			            )
		            SET @xIsAddrBookNameExist = 1;

	            IF (@xIsAddrBookNameExist = 1)
	            BEGIN
		            SELECT @xIsOrigin = 1
		            FROM dbo.fxtb_Contact_AddrBooks WITH (NOLOCK)
		            WHERE xAddrBookID = @xAddrBookID
			            AND xAddrBookName = @xAddrBookName;
	            END

	            IF (@xIsMove = 1)
	            BEGIN
		             SELECT @xCount = COUNT(*)
				     FROM fxtb_Contact_AddrBooks a WITH (NOLOCK)
				     WHERE a.xAddrBookName = @xAddrBookName
				            
							IF(@xCount < 2)
								SET @xAllowMove = 1;
	            END

	            IF (@xIsAddrBookNameExist = 1
			            AND @xIsOrigin = 0)
	                    BEGIN
		                    SET @xResultID = 203;
	                    END
	            ELSE 
                    IF (@xIsMove = 1)
                        begin
	                        IF (@xAllowMove = 1)
	                        BEGIN
		                        UPDATE dbo.fxtb_Contact_AddrBooks
		                        WITH (ROWLOCK)

		                        SET xDomainID = @xDomainID
			                        ,xAddrBookName = @xAddrBookName
			                        ,xAddrBookDesc = @xAddrBookDesc
			                        ,xVisibilityID = @xVisibilityID
			                        ,xIsAddrBookExt = @xIsAddrBookExt
			                        ,xAddrBookConnTypeID = @xAddrBookConnTypeID
			                        ,xAddrBookConnString = dbo.fxfn_encrypt(@xAddrBookConnStr)
			                        ,xQueryExpr = @xQueryExpr
		                        WHERE xAddrBookID = @xAddrBookID;
	                        END
	                        ELSE
	                        BEGIN
		                        SET @xResultID = 203;
	                        END
                        end
                    ELSE
	                    BEGIN
		                    UPDATE dbo.fxtb_Contact_AddrBooks
		                    WITH (ROWLOCK)

		                    SET xDomainID = @xDomainID
			                    ,xAddrBookName = @xAddrBookName
			                    ,xAddrBookDesc = @xAddrBookDesc
			                    ,xVisibilityID = @xVisibilityID
			                    ,xIsAddrBookExt = @xIsAddrBookExt
			                    ,xAddrBookConnTypeID = @xAddrBookConnTypeID
			                    ,xAddrBookConnString = dbo.fxfn_encrypt(@xAddrBookConnStr)
			                    ,xQueryExpr = @xQueryExpr
		                    WHERE xAddrBookID = @xAddrBookID;
	                    END

	            RETURN;
            END"};
            }
            catch (Exception)
            {
                // Rethrows the caught exception unchanged with its original stack trace, the same
                // as the first method's handler.
                throw;
            }
        }
    }
}
