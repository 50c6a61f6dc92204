/*
 * Supplies the T-SQL text of four stored procedures. Each is returned as a verbatim string literal
 * by a parameterless static method that keeps no state, so the methods can be called in any order.
 * The procedures work together only through shared tables. The pick-and-drop procedure claims
 * render jobs waiting in status 5 and later closes them. The re-render procedure puts a source's
 * jobs back into status 5 so they can be claimed again, and the render-update procedure records a
 * finished rendering and adjusts the transactions of the owning message. The last procedure
 * inserts one template component row per call.
 */
namespace FENNOLIN.MigrationTool.Scripts
{
    public partial class UpdatedProcedures
    {
        public static string WF_Render_Job_PickAndDrop()
        {
            // In mode 1 with a type 2 source, the per-user daily limit is compared with two counts
            // added together. The first is today's non-notify transactions of address type 2 or 9
            // whose document has a status-0 render, where today runs from UTC midnight to the next
            // midnight; the second is this message's count. With limit 10, 8 done and 3 new, the
            // total is 11 > 10. The message's transactions go to 29, the job to 15, the message to
            // folder 1003, and every output resets. With 10 already done, all of the user's
            // status-22 transactions and status-5 jobs from today are stopped too. A limit of 0
            // turns the check off. Otherwise, a render row that already names the job marks a
            // re-render, and transactions move to status 9.
            return @"CREATE PROCEDURE [dbo].[fxsp_WF_Render_Job_PickAndDrop] 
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
				                    ,@xTotalXsactLimit = dbo.fxfn_User_Cfg_get(xUserID, N'SEND.CTRL.USER.XSACT_LIMIT') /* 5/23/2014 by JK added checking total page rendered a day has exceeded config value */
			                    FROM dbo.fxtb_Messages WITH (NOLOCK) 
			                    WHERE xMessageID = @xSourceID;
			
		                    end

		                    /* 5/23/2014 by JK added checking total page rendered a day has exceeded config value */
		                    /* DECLARE @xTotalPageRendered int;
		                    SELECT @xTotalPageRendered = ISNULL(SUM(xPageCount),0) FROM dbo.fxtb_WF_Render  w WITH (NOLOCK)
				                    INNER JOIN dbo.fxtb_Messages_Transacts  t WITH (NOLOCK)
				                    ON t.xDocumentID = w.xSourceID AND w.xSourceTypeID = 2 AND t.xIsNotifyTransaction = 0
				                    AND t.xMessageID IN 
				                    (SELECT xMessageID FROM dbo.fxtb_Messages WITH (NOLOCK) WHERE xUserID = @xUserID 
				                    AND xCrDate >= DATEADD(Day, 0, DATEDIFF(Day, 0, @xDate)) 
				                    AND xCrDate < DATEADD(Day, 0, DATEDIFF(Day, 0, @xDate)+1))
				                    AND w.xRenderStatus = 0; */
						
		                    /* 7/30/2014 by JK change to total transactions a day*/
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
		
		                    /* 5/23/2014 by JK added checking total page rendered a day has exceeded config value */			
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
                    END";
        }

        public static string WF_Render_Job_ReRender()
        {
            // For a type 2 source, the message's non-notify transactions in status 16 return to
            // status 22 with no completion date. The owner rows and the message go back to folder
            // 1002, and the message's completion date is cleared. Status 22 is one of the two
            // statuses the pick step's re-render path moves on to 9. For a type 3 source only that
            // single transaction changes from 16 to 22, and here its completion date is set to the
            // current UTC time instead of cleared. The SQL text uses single quotes only, so the
            // verbatim literal needs no doubled quotes; any double quote added to it must be
            // written twice.
            return @"CREATE PROCEDURE [dbo].[fxsp_WF_Render_Job_ReRender] 
                    (
	                    @xSourceID bigint 
                    )
                    WITH ENCRYPTION AS 
                    BEGIN
	                    SET NOCOUNT ON; 
	                    DECLARE @xSourceTypeID int; 

	                    UPDATE dbo.fxtb_WF_Render_Jobs 
	                    SET xRenderStatus = 5 
		                    ,xErrorInfo = N'' 
		                    ,xStartDate = NULL 
		                    ,xEndDate = NULL 
		                    ,xUniqueStamp = '' 
		                    ,@xSourceTypeID = xSourceTypeID 
	                    WHERE xSourceID = @xSourceID;

	                    IF (@xSourceTypeID = 2) begin 
		                    UPDATE dbo.fxtb_Messages_Transacts SET xTransactStatus = 22, xMsgCompleteDate = NULL   
		                    WHERE xMessageID = @xSourceID AND xIsNotifyTransaction = 0 AND xTransactStatus = 16; 

		                    UPDATE dbo.fxtb_Messages_Owners WITH (ROWLOCK) 
		                    SET xFolderID = 1002 
		                    WHERE xMessageID = @xSourceID; 

		                    UPDATE dbo.fxtb_Messages WITH (ROWLOCK) 
		                    SET xFolderID = 1002 
			                    ,xCompleteDate = NULL 
		                    WHERE xMessageID = @xSourceID;
	                    end

	                    If (@xSourceTypeID = 3) begin 
		                    UPDATE dbo.fxtb_Messages_Transacts SET xTransactStatus = 22, xMsgCompleteDate = GETUTCDATE()   
		                    WHERE xMsgTransactID = @xSourceID AND xTransactStatus = 16; 
	                    end

	                    RETURN;
                    END";
        }
        public static string WF_Render_upd()
        {
            // When a storage ID is given, the output path is made relative before it is stored.
            // The root from fxfn_Storage_Root_get is removed and one leading backslash dropped, so
            // D:\Store\a\b.tif with root D:\Store becomes a\b.tif, and the file name and extension
            // are taken from that. For type 2 sources, result 1 calls
            // fxsp_Msg_Status_Transact_upd_byRenderJobID. Result 0 sets the message's transactions
            // to 29 when the user's FAX.SEND.PAGE.COUNT.LIMIT is positive and below the page
            // count: limit 20 with 25 pages trips it, while limit 0 never does. Any other result
            // sets the document's transactions to 10 if a status-3 approval request exists.
            return @"CREATE PROCEDURE [dbo].[fxsp_WF_Render_upd]
                    ( 
	                    @xRenderingID bigint 
	                    ,@xPageCount int 
	                    ,@xOpSizeBytes int 
	                    ,@xFinalTifPath nvarchar(255) 
	                    ,@xStorageID int 
	                    ,@xRenderStatus int 
	                    ,@xErrorInfo nvarchar(225)
                    ) 
                    WITH ENCRYPTION AS 
                    BEGIN 
	                    SET NOCOUNT ON; 
	
	                    DECLARE @xSourceTypeID int;
	                    DECLARE @xSourceID bigint;
	                    DECLARE @xRenderJobID bigint;
	                    DECLARE @xMessageID bigint;
	                    DECLARE @xIsApprovalRequired bit;

	                    IF (@xStorageID IS NOT NULL) begin 
		                    SET @xFinalTifPath = REPLACE(@xFinalTifPath,dbo.fxfn_Storage_Root_get(@xStorageID),N'');
		                    IF (SUBSTRING(@xFinalTifPath,1,1) = '\') 
			                    SET @xFinalTifPath = SUBSTRING(@xFinalTifPath,2,500);
	                    end

	                    UPDATE dbo.fxtb_WF_Render WITH (ROWLOCK) 
	                    SET xCrDate = GETUTCDATE() 
		                    ,@xRenderJobID = xRenderJobId 
		                    ,@xSourceID = xSourceID 
		                    ,@xSourceTypeID = xSourceTypeID 
		                    ,xOpFileName = dbo.fxfn_File_Name_get(@xFinalTifPath) 
		                    ,xOpFileExt = dbo.fxfn_File_Ext_get(dbo.fxfn_File_Name_get(@xFinalTifPath)) 
		                    ,xOpSizeBytes = @xOpSizeBytes
		                    ,xPageCount = @xPageCount 
		                    ,xFullPath = @xFinalTifPath 
		                    ,xStorageID = @xStorageID 
		                    ,xRenderStatus = @xRenderStatus 
		                    ,xErrorInfo = @xErrorInfo
	                    WHERE xRenderingID = @xRenderingID 

	                    SELECT @xMessageID = xSourceID FROM dbo.fxtb_WF_Render_Jobs WITH (NOLOCK) WHERE xRenderJobID =  @xRenderJobID;

	                    IF (@xSourceTypeID = 2) begin 
		                    IF (@xRenderStatus = 1) begin 
			                    EXECUTE [dbo].[fxsp_Msg_Status_Transact_upd_byRenderJobID] @xRenderJobID,@xRenderStatus,@xSourceID;
		                    end 
		                    ELSE IF (@xRenderStatus = 0) begin 
			                    IF EXISTS (SELECT 1 FROM dbo.fxtb_Messages WITH (NOLOCK) WHERE xMessageID = @xMessageID AND dbo.fxfn_User_Cfg_get(xUserID,'FAX.SEND.PAGE.COUNT.LIMIT') < @xPageCount AND dbo.fxfn_User_Cfg_get(xUserID,'FAX.SEND.PAGE.COUNT.LIMIT') > 0)
				                    UPDATE dbo.fxtb_Messages_Transacts WITH (ROWLOCK) SET xTransactStatus = 29 WHERE xMessageID = @xMessageID;
		                    end
		                    ELSE begin 
			                    IF EXISTS (SELECT 1 FROM dbo.fxtb_ApprovalReqList WITH (NOLOCK) WHERE xMessageID = @xMessageID AND xReqStatus = 3) 
				                    SET @xIsApprovalRequired = 1;

			                    IF (@xIsApprovalRequired = 1) begin 
				                    UPDATE dbo.fxtb_Messages_Transacts SET xTransactStatus = 10 WHERE xDocumentID = @xSourceID;
			                    end
		                    end
	                    end

	                    RETURN;
                    END";
        }

        /// <summary>
        /// Returns the script of a procedure that inserts one row into
        /// fxtb_Messages_Template_Compts, copying its seven parameters column for column and
        /// returning nothing. The procedure makes no existence check of its own, so each call
        /// attempts a new row even when the same transaction, template and sequence were stored
        /// before.
        /// </summary>
        public static string Msg_OB_Templ_Compt_cr()
        {
            // @xAddressTypeID and @xComptSeq are tinyint, so only 0 to 255 fit, and larger values
            // fail on the call. Longer @xUsageRef or @xFileExtension strings are cut to 50 and 10
            // characters when bound. @xData is nvarchar(max), so a component body may exceed the
            // 4000-character limit of a sized nvarchar.
            return @"CREATE PROCEDURE [dbo].[fxsp_Msg_OB_Templ_Compt_cr] 
                    ( 
	                    @xMsgTransactID bigint  
	                    ,@xTemplateID bigint 
	                    ,@xAddressTypeID tinyint 
	                    ,@xComptSeq tinyint  
	                    ,@xUsageRef nvarchar(50) 
	                    ,@xFileExtension nvarchar(10)  
	                    ,@xData nvarchar(max) 
                    ) 
                    WITH ENCRYPTION AS 
                    BEGIN 
	                    SET NOCOUNT ON; 

	                    INSERT INTO dbo.fxtb_Messages_Template_Compts 
	                    ( 
		                    xMsgTransactID
		                    ,xTemplateID
		                    ,xAddressTypeID 
		                    ,xComptSeq
		                    ,xUsageRef 
		                    ,xFileExtension 
		                    ,xData 
	                    ) 
	                    VALUES 
	                    ( 
		                    @xMsgTransactID 
		                    ,@xTemplateID 
		                    ,@xAddressTypeID 
		                    ,@xComptSeq
		                    ,@xUsageRef 
		                    ,@xFileExtension 
		                    ,@xData 
	                    );

	                    RETURN;
                    END";
        }
    }
}
