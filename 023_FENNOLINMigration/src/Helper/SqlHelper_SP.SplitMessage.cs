/*
 * Builds lists of T-SQL scripts that let the migration runner install a message-split feature.
 * SplitMessage_Create adds an action-trail reference row, then drops and recreates three
 * procedures. Together those procedures copy one message and its related rows (transacts,
 * transmits, owners, tracking, notify, docs and render jobs) onto newly issued IDs.
 * SplitMessage_Alter01 redefines the first procedure so it no longer copies history rows, so it
 * must run after the Create list.
 */
using System.Collections.Generic;
using System.Data.SqlClient;

namespace FENNOLIN.Migration.Helper
{
    /// <summary>
    /// Holds raw T-SQL as strings for the migration runner; nothing here opens a connection. Each
    /// list element is meant to be sent as its own batch.
    /// </summary>
    public partial class SqlHelper_SP
    {
        #region "Create"

        /// <summary>
        /// Returns the scripts that add the split-message audit action and create the three split
        /// procedures. They are meant to run before SplitMessage_Alter01, whose ALTER needs
        /// fxsp_split_message to exist.
        /// </summary>
        public static List<string> SplitMessage_Create()
        {
            // Each DROP is its own element ahead of its CREATE because CREATE PROCEDURE must start
            // its batch. In the chain, fxsp_split_message copies the message under the new @xMID
            // and returns its @@IDENTITY plus one transact and document of the source. The second
            // procedure copies that transact, with transmit-all, owner, tracking and notify rows,
            // onto the new message. The third copies transmit rows from fxtb_Messages_Transmits_
            // plus @BaseAddrType, so 3 gives fxtb_Messages_Transmits_3 by way of a temp table,
            // while 2 is copied directly. It then copies the source doc rows at MAX(xSeq)+1, or 1
            // when none exist, and copies the render rows.
            return new List<string>()
            {
                @"INSERT INTO [dbo].[fxtb_ActionTrail_Refs]
					   ([xActionID]
					   ,[xAnyError]
					   ,[xActionGrp]
					   ,[xActionTitle]
					   ,[xActionMessage]
					   ,[xActionDesc]
					   ,[xNoteTempl]
					   ,[xActionSourceType])
				 VALUES
					   (7020
					   ,0
					   ,N'Message'
					   ,N'Split Message'
					   ,N'Successful.'
					   ,N''
					   ,N''
					   ,501)",

                @"IF OBJECT_ID ('fxsp_split_message', 'P' ) IS NOT NULL 
					DROP PROCEDURE [dbo].[fxsp_split_message]",

 $@"CREATE PROCEDURE [dbo].[fxsp_split_message]
				(
					@xMessageID				bigint
					,@xMID					nvarchar(32)
	
					,@xNewAttachStoragePath nvarchar(1000) OUTPUT 
					,@xNewStorageID			int OUTPUT 
					,@xNewMaskPath			nvarchar(500) OUTPUT 
					,@xNewMessageID			bigint OUTPUT 
					,@xTransactID			bigint OUTPUT 
					,@xDocumentID			bigint OUTPUT 
				)
				WITH ENCRYPTION AS 
				BEGIN
					DECLARE @xMsgTypeID AS INT
					DECLARE @xUserID AS BIGINT

					INSERT INTO [dbo].[fxtb_Messages] ([xMsgNo],[xMsgRefNo],[xCrDate],[xScheduleDate],[xMsgTypeID],[xDomainID],[xUserID],[xFolderID],[xIsViewable],[xSenderCompName],[xSenderName],[xSubject],[xNote],[xOverflowNote],[xBillingCode],[xWithMergeDoc],[xPriority],[xAttachStoragePath],[xCompleteDate],[xIsPause],[xIsPurge],[xStorageID],[xExchRefCode],[xPreSetAgentID],[xPreSetType],[xPreSetValue],[xExtDownloadCount],[xSourceMessageID],[xMID])
						SELECT [xMsgNo],[xMsgRefNo],[xCrDate],[xScheduleDate],[xMsgTypeID],[xDomainID],[xUserID],[xFolderID],[xIsViewable],[xSenderCompName],[xSenderName],[xSubject],[xNote],[xOverflowNote],[xBillingCode],[xWithMergeDoc],[xPriority],[xAttachStoragePath],[xCompleteDate],[xIsPause],[xIsPurge],[xStorageID],[xExchRefCode],[xPreSetAgentID],[xPreSetType],[xPreSetValue],[xExtDownloadCount],[xSourceMessageID],@xMID FROM [dbo].[fxtb_Messages] where xMessageID = @xMessageID

					SET @xNewMessageID = @@IDENTITY;
					SELECT 
						@xMsgTypeID = xMsgTypeID,
						@xUserID = xUserID
					FROM [dbo].[fxtb_Messages] WHERE [xMessageID] = @xNewMessageID

					IF( @xMsgTypeID = 1 ) BEGIN
					-- OUTBOUND
						SELECT	@xNewStorageID = ISNULL(xStorageID,'')
								,@xNewAttachStoragePath = ISNULL(xFullPath,'')
								,@xNewMaskPath = ISNULL(xMaskPath,'') 
						FROM [dbo].fxfn_Storage_Get(@xUserID,N'105.MESSAGE.ATTACHMENT', @xNewMessageID)
		
						UPDATE [dbo].[fxtb_Messages] SET [xAttachStoragePath] = @xNewMaskPath 
						WHERE [xMessageID] = @xNewMessageID;
					END
					ELSE BEGIN
					-- INBOUND
						SELECT	@xNewStorageID = xStorageID
								,@xNewAttachStoragePath = xFullPath 
								,@xNewMaskPath = xMaskPath 
						FROM [dbo].fxfn_Storage_get(2003,N'103.MESSAGE.INBOUND',-1);
					END

	
					-- history
					INSERT INTO [dbo].[fxtb_Messages_Historys]([xMessageID],[xDate],[xPriUserID],[xSecUserID],[xActionID],[xExtraInfo],[xToBeDeleted])
						SELECT @xNewMessageID,[xDate],[xPriUserID],[xSecUserID],[xActionID],[xExtraInfo],[xToBeDeleted] FROM [dbo].[fxtb_Messages_Historys] WHERE [xMessageID] = @xMessageID


					SELECT TOP(1) @xTransactID = xMsgTransactID, @xDocumentID = xDocumentID FROM [dbo].[fxtb_Messages_Transacts] WHERE [xMessageID] = @xMessageID
					RETURN;
				END",

 $@"IF OBJECT_ID ('fxsp_split_message_xsacts_xmitall_owners', 'P' ) IS NOT NULL 
					DROP PROCEDURE [dbo].[fxsp_split_message_xsacts_xmitall_owners]",

 $@"CREATE PROCEDURE [dbo].[fxsp_split_message_xsacts_xmitall_owners]
				(
					@xMessageID				bigint
					,@xMsgTransactID		bigint
					,@xNewMessageID			bigint
					,@xUserMsgID			bigint

					,@xNewMsgTransactID		bigint OUTPUT
					,@xNewDocumentID		bigint OUTPUT
					,@xAddrType				int OUTPUT
					,@xNewMsgTransmitID		bigint OUTPUT
				)
				WITH ENCRYPTION AS 
				BEGIN
					DECLARE @xBaseAddrTypeID AS INT

					-- transacts
					EXECUTE dbo.fxsp_Sys_Seq_get 8,1,@xNewDocumentID OUTPUT;
					INSERT INTO [dbo].[fxtb_Messages_Transacts]([xMessageID],[xMsgTransactSeq],[xCrDate],[xTemplateID],[xTransactStatus],[xMsgCompleteDate],[xTransactAsTypeID],[xRecpCompName],[xRecpName],[xMsgDisplayAddr],[xMsgCanonicalAddr],[xAddrFormatType],[xAddressTypeID],[xIncludeRawDoc],[xIsNotifyTransaction],[xParentMsgTransactID],[xLocalCSID],[xFaxCleansedAddr],[xFaxDialString],[xDocumentID],[xProcessSignID],[xNotifyID],[xNotifyUserID],[xNotifyDomainID],[xNotifyByUserID],[xIsPrinted],[xIsSave],[xBaseAddrTypeID])
						SELECT @xNewMessageID,[xMsgTransactSeq],[xCrDate],[xTemplateID],[xTransactStatus],[xMsgCompleteDate],[xTransactAsTypeID],[xRecpCompName],[xRecpName],[xMsgDisplayAddr],[xMsgCanonicalAddr],[xAddrFormatType],[xAddressTypeID],[xIncludeRawDoc],[xIsNotifyTransaction],[xParentMsgTransactID],[xLocalCSID],[xFaxCleansedAddr],[xFaxDialString],@xNewDocumentID,[xProcessSignID],[xNotifyID],[xNotifyUserID],[xNotifyDomainID],[xNotifyByUserID],[xIsPrinted],[xIsSave],[xBaseAddrTypeID] FROM [dbo].[fxtb_Messages_Transacts] WHERE [xMsgTransactID] = @xMsgTransactID

					SET @xNewMsgTransactID = @@IDENTITY;
					SELECT @xBaseAddrTypeID = xBaseAddrTypeID, @xAddrType = xBaseAddrTypeID FROM [dbo].[fxtb_Messages_Transacts] WHERE [xMsgTransactID] = @xNewMsgTransactID
	
					-- transmit_all
					EXECUTE [dbo].[fxsp_Sys_Seq_get] 12,1,@xNewMsgTransmitID OUTPUT;
					INSERT INTO [dbo].[fxtb_Messages_Transmits_All] ([xMsgTransmitID],[xMsgTransactID],[xBaseAddrTypeID],[xMsgTransmitSeq],[xMessageID])
						VALUES (@xNewMsgTransmitID,@xNewMsgTransactID,@xBaseAddrTypeID, 1, @xNewMessageID)

					-- owners
					INSERT INTO [dbo].[fxtb_Messages_Owners]([xUserID],[xDomainID],[xMessageID],[xGrantOwnerType],[xProcessSignID],[xFolderID],[xIsDeleted],[xIsPrinted],[xGrantByUserID],[xCrDate],[xIsSave],[xIsForwarded])
						SELECT [xUserID],[xDomainID],@xNewMessageID,[xGrantOwnerType],[xProcessSignID],[xFolderID],[xIsDeleted],[xIsPrinted],[xGrantByUserID],[xCrDate],[xIsSave],[xIsForwarded] FROM [dbo].[fxtb_Messages_Owners] WHERE [xUserMsgID] = @xUserMsgID

					-- trackings
					INSERT INTO [dbo].[fxtb_Messages_Track_Rec]([xMessageID],[xUserID],[xDomainID],[xTrackCfgID],[xDisplayLabel],[xTrackValue],[xIsRequired],[xDictValueID])
						SELECT @xNewMessageID,[xUserID],[xDomainID],[xTrackCfgID],[xDisplayLabel],[xTrackValue],[xIsRequired],[xDictValueID] FROM [dbo].[fxtb_Messages_Track_Rec] WHERE [xMessageID] = @xMessageID

					-- notify
					INSERT INTO [dbo].[fxtb_Notify_Shadow_Rec] ([xCrDate],[xDomainID],[xUserID],[xNotifyDefCode],[xMessageID],[xMsgTransactID],[xTemplateID],[xRecpCompName],[xRecpName],[xDisplayAddress],[xCanonicalAddress],[xFaxCleansedAddr],[xAddressTypeID])
						SELECT [xCrDate],[xDomainID],[xUserID],[xNotifyDefCode],@xNewMessageID,@xNewMsgTransactID,[xTemplateID],[xRecpCompName],[xRecpName],[xDisplayAddress],[xCanonicalAddress],[xFaxCleansedAddr],[xAddressTypeID]
						FROM [dbo].[fxtb_Notify_Shadow_Rec] WHERE xMessageID = @xMessageID

					RETURN;
				END",

 $@"IF OBJECT_ID ('fxsp_split_message_doc', 'P' ) IS NOT NULL 
					DROP PROCEDURE [dbo].[fxsp_split_message_doc]",

 $@"CREATE PROCEDURE [dbo].[fxsp_split_message_doc]
				(	
					@xMessageID bigint 
					,@xDocumentID bigint
					,@xMsgTransactID bigint
					,@xNewDocumentID bigint
					,@xNewMessageID bigint 
					,@xNewTransactID bigint 
					,@xFileName nvarchar(255) 
					,@xFileExt nvarchar(10)
					,@xPageCount int 
					,@xAttachSourcePath nvarchar(1000) 
					,@xStorageID int 
					,@xFinalFilePath nvarchar(1000)
					,@xFileSize int
					,@BaseAddrType int
					,@xNewMsgTransmitID bigint
				) 
				WITH ENCRYPTION AS 
				BEGIN 
					SET NOCOUNT ON; 
					DECLARE @xNextSeq int;	
					DECLARE @xServDocumentID bigint;
					DECLARE @SqlQuery nvarchar(4000);
	
					-- xmits
					IF( @BaseAddrType = 2 )
					BEGIN
						INSERT INTO [dbo].[fxtb_Messages_Transmits_2]([xMsgTransmitID],[xMsgTransactID],[xCrDate],[xScheduleDate],[xPriority],[xAttemptMaxNo],[xAttemptNo],[xPageCountInit],[xStartPageNo],[xPageCountSent],[xTransmitStatus],[xCompleteDate],[xPortNo],[xBoardID],[xServerIP],[xAgentID],[xFaxProtocol],[xTransmitSpeed],[xCallDuration],[xTransmitDuration],[xFaxResolution],[xFaxDialString],[xCalledNumber],[xCallingNumber],[xRemoteCSID],[xRoutingInfo],[xCompressionMode],[xErrorID],[xErrorInfo],[xErrorExtended],[xIsArchived])
							SELECT @xNewMsgTransmitID,@xNewTransactID,[xCrDate],[xScheduleDate],[xPriority],[xAttemptMaxNo],[xAttemptNo],[xPageCountInit],[xStartPageNo],[xPageCountSent],[xTransmitStatus],[xCompleteDate],[xPortNo],[xBoardID],[xServerIP],[xAgentID],[xFaxProtocol],[xTransmitSpeed],[xCallDuration],[xTransmitDuration],[xFaxResolution],[xFaxDialString],[xCalledNumber],[xCallingNumber],[xRemoteCSID],[xRoutingInfo],[xCompressionMode],[xErrorID],[xErrorInfo],[xErrorExtended],[xIsArchived] 
							FROM [dbo].[fxtb_Messages_Transmits_2] WHERE [xMsgTransactID] = @xMsgTransactID
					END
					ELSE 
					BEGIN
						CREATE TABLE #XmitsTemp (xMsgTransmitID bigint
							   ,xMsgTransactID bigint
							   ,xCrDate datetime
							   ,xScheduleDate datetime 
							   ,xPriority int 
							   ,xAttemptMaxNo int 
							   ,xAttemptNo int 
							   ,xPageCountInit int 
							   ,xStartPageNo int 
							   ,xPageCountSent int 
							   ,xTransmitStatus int 
							   ,xCompleteDate datetime 
							   ,xPortNo int 
							   ,xBoardID nvarchar(125) 
							   ,xServerIP nvarchar(25) 
							   ,xAgentID int 
							   ,xFaxProtocol nvarchar(20) 
							   ,xTransmitSpeed int 
							   ,xCallDuration int 
							   ,xTransmitDuration int 
							   ,xFaxResolution nvarchar(25) 
							   ,xFaxDialString nvarchar(50) 
							   ,xCalledNumber nvarchar(225) 
							   ,xCallingNumber nvarchar(225) 
							   ,xRemoteCSID nvarchar(100) 
							   ,xRoutingInfo nvarchar(100) 
							   ,xCompressionMode nvarchar(256) 
							   ,xErrorID int 
							   ,xErrorInfo nvarchar(150) 
							   ,xErrorExtended nvarchar(1000))
	
						SET @SqlQuery = N'INSERT INTO #XmitsTemp ([xMsgTransmitID],[xMsgTransactID],[xCrDate],[xScheduleDate],[xPriority],[xAttemptMaxNo],[xAttemptNo],[xPageCountInit],[xStartPageNo],[xPageCountSent],[xTransmitStatus],[xCompleteDate],[xPortNo],[xBoardID],[xServerIP],[xAgentID],[xFaxProtocol],[xTransmitSpeed],[xCallDuration],[xTransmitDuration],[xFaxResolution],[xFaxDialString],[xCalledNumber],[xCallingNumber],[xRemoteCSID],[xRoutingInfo],[xCompressionMode],[xErrorID],[xErrorInfo],[xErrorExtended])
							SELECT [xMsgTransmitID],[xMsgTransactID],[xCrDate],[xScheduleDate],[xPriority],[xAttemptMaxNo],[xAttemptNo],[xPageCountInit],[xStartPageNo],[xPageCountSent],[xTransmitStatus],[xCompleteDate],[xPortNo],[xBoardID],[xServerIP],[xAgentID],[xFaxProtocol],[xTransmitSpeed],[xCallDuration],[xTransmitDuration],[xFaxResolution],[xFaxDialString],[xCalledNumber],[xCallingNumber],[xRemoteCSID],[xRoutingInfo],[xCompressionMode],[xErrorID],[xErrorInfo],[xErrorExtended]
							FROM fxtb_Messages_Transmits_' + CAST(@BaseAddrType AS nvarchar(5)) + N' WHERE xMsgTransactID = @xMsgTransactID';
			
						EXECUTE sp_executesql @SqlQuery, N'@xMsgTransactID bigint', @xMsgTransactID
		
						SET @SqlQuery = N'INSERT INTO [dbo].[fxtb_Messages_Transmits_' + CAST(@BaseAddrType AS nvarchar(5)) + N']([xMsgTransmitID],[xMsgTransactID],[xCrDate],[xScheduleDate],[xPriority],[xAttemptMaxNo],[xAttemptNo],[xPageCountInit],[xStartPageNo],[xPageCountSent],[xTransmitStatus],[xCompleteDate],[xPortNo],[xBoardID],[xServerIP],[xAgentID],[xFaxProtocol],[xTransmitSpeed],[xCallDuration],[xTransmitDuration],[xFaxResolution],[xFaxDialString],[xCalledNumber],[xCallingNumber],[xRemoteCSID],[xRoutingInfo],[xCompressionMode],[xErrorID],[xErrorInfo],[xErrorExtended])
							SELECT @xNewMsgTransmitID,@xNewTransactID,[xCrDate],[xScheduleDate],[xPriority],[xAttemptMaxNo],[xAttemptNo],[xPageCountInit],[xStartPageNo],[xPageCountSent],[xTransmitStatus],[xCompleteDate],[xPortNo],[xBoardID],[xServerIP],[xAgentID],[xFaxProtocol],[xTransmitSpeed],[xCallDuration],[xTransmitDuration],[xFaxResolution],[xFaxDialString],[xCalledNumber],[xCallingNumber],[xRemoteCSID],[xRoutingInfo],[xCompressionMode],[xErrorID],[xErrorInfo],[xErrorExtended] FROM #XmitsTemp';

						EXECUTE sp_executesql @SqlQuery, N'@xNewMsgTransmitID bigint, @xNewTransactID bigint', @xNewMsgTransmitID, @xNewTransactID;

						DROP TABLE #XmitsTemp
					END

	
					-- message_docs
					SELECT @xNextSeq = MAX(a.xSeq) + 1 
					FROM dbo.fxtb_Messages_Docs a WITH (NOLOCK) 
					WHERE a.xMessageID = @xMessageID;	

					IF (@xStorageID IS NOT NULL) BEGIN
						SET @xAttachSourcePath = REPLACE(@xAttachSourcePath,ISNULL(dbo.fxfn_Storage_Root_get(@xStorageID),''),N'');
						IF (SUBSTRING(@xAttachSourcePath,1,1) = '\') 
							SET @xAttachSourcePath = SUBSTRING(@xAttachSourcePath,2,500);

			
						SET @xFinalFilePath = REPLACE(@xFinalFilePath,ISNULL(dbo.fxfn_Storage_Root_get(@xStorageID),''),N'');
						IF (SUBSTRING(@xFinalFilePath,1,1) = '\') 
							SET @xFinalFilePath = SUBSTRING(@xFinalFilePath,2,500);
					END

					INSERT INTO [dbo].[fxtb_Messages_Docs]([xDocumentID],[xMessageID],[xSeq],[xIsMerge],[xIsAdHocAttach],[xServDocumentID],[xFileName],[xFileNameExt],[xPageCount],[xAttachSourcePath],[xStorageID],[xOverlayTemplateID])
						SELECT @xNewDocumentID,@xNewMessageID,ISNULL(@xNextSeq,1),[xIsMerge],[xIsAdHocAttach],[xServDocumentID],@xFileName,@xFileExt,@xPageCount,ISNULL(@xAttachSourcePath,'') ,[xStorageID],[xOverlayTemplateID]
						FROM [dbo].[fxtb_Messages_Docs] WHERE [xMessageID] = @xMessageID

	
					-- wf_render
					INSERT INTO [dbo].[fxtb_WF_Render] ([xRenderJobID],[xCrDate],[xSourceID],[xSourceTypeID],[xOpFileName],[xOpFileExt],[xOpSizeBytes],[xPageCount],[xFullPath],[xStorageID],[xRenderStatus],[xErrorInfo])
						SELECT [xRenderJobID],[xCrDate],@xNewDocumentID,[xSourceTypeID], dbo.fxfn_File_Name_get(@xFinalFilePath),dbo.fxfn_File_Ext_get(dbo.fxfn_File_Name_get(@xFinalFilePath)),@xFileSize,@xPageCount,@xFinalFilePath,[xStorageID],[xRenderStatus],[xErrorInfo]
						FROM [dbo].[fxtb_WF_Render] WHERE [xSourceID] = @xDocumentID

					RETURN;
				END"
            };
        }

        #endregion

        #region "Alter"

        /// <summary>
        /// Returns one script that redefines fxsp_split_message. The procedure must already exist,
        /// because ALTER fails otherwise.
        /// </summary>
        public static List<string> SplitMessage_Alter01()
        {
            // This body matches the created fxsp_split_message except that it no longer copies
            // fxtb_Messages_Historys rows to the new message. After this script runs, history is
            // not duplicated by the split. The parameter list and outputs are unchanged, so
            // callers keep working.
            return new List<string>()
            {

  $@"ALTER PROCEDURE [dbo].[fxsp_split_message]
				(
					@xMessageID				bigint
					,@xMID					nvarchar(32)
	
					,@xNewAttachStoragePath nvarchar(1000) OUTPUT 
					,@xNewStorageID			int OUTPUT 
					,@xNewMaskPath			nvarchar(500) OUTPUT 
					,@xNewMessageID			bigint OUTPUT 
					,@xTransactID			bigint OUTPUT 
					,@xDocumentID			bigint OUTPUT 
				)
				WITH ENCRYPTION AS 
				BEGIN
					DECLARE @xMsgTypeID AS INT
					DECLARE @xUserID AS BIGINT

					INSERT INTO [dbo].[fxtb_Messages] ([xMsgNo],[xMsgRefNo],[xCrDate],[xScheduleDate],[xMsgTypeID],[xDomainID],[xUserID],[xFolderID],[xIsViewable],[xSenderCompName],[xSenderName],[xSubject],[xNote],[xOverflowNote],[xBillingCode],[xWithMergeDoc],[xPriority],[xAttachStoragePath],[xCompleteDate],[xIsPause],[xIsPurge],[xStorageID],[xExchRefCode],[xPreSetAgentID],[xPreSetType],[xPreSetValue],[xExtDownloadCount],[xSourceMessageID],[xMID])
						SELECT [xMsgNo],[xMsgRefNo],[xCrDate],[xScheduleDate],[xMsgTypeID],[xDomainID],[xUserID],[xFolderID],[xIsViewable],[xSenderCompName],[xSenderName],[xSubject],[xNote],[xOverflowNote],[xBillingCode],[xWithMergeDoc],[xPriority],[xAttachStoragePath],[xCompleteDate],[xIsPause],[xIsPurge],[xStorageID],[xExchRefCode],[xPreSetAgentID],[xPreSetType],[xPreSetValue],[xExtDownloadCount],[xSourceMessageID],@xMID FROM [dbo].[fxtb_Messages] where xMessageID = @xMessageID

					SET @xNewMessageID = @@IDENTITY;
					SELECT 
						@xMsgTypeID = xMsgTypeID,
						@xUserID = xUserID
					FROM [dbo].[fxtb_Messages] WHERE [xMessageID] = @xNewMessageID

					IF( @xMsgTypeID = 1 ) BEGIN
					-- OUTBOUND
						SELECT	@xNewStorageID = ISNULL(xStorageID,'')
								,@xNewAttachStoragePath = ISNULL(xFullPath,'')
								,@xNewMaskPath = ISNULL(xMaskPath,'') 
						FROM [dbo].fxfn_Storage_Get(@xUserID,N'105.MESSAGE.ATTACHMENT', @xNewMessageID)
		
						UPDATE [dbo].[fxtb_Messages] SET [xAttachStoragePath] = @xNewMaskPath 
						WHERE [xMessageID] = @xNewMessageID;
					END
					ELSE BEGIN
					-- INBOUND
						SELECT	@xNewStorageID = xStorageID
								,@xNewAttachStoragePath = xFullPath 
								,@xNewMaskPath = xMaskPath 
						FROM [dbo].fxfn_Storage_get(2003,N'103.MESSAGE.INBOUND',-1);
					END

					SELECT TOP(1) @xTransactID = xMsgTransactID, @xDocumentID = xDocumentID FROM [dbo].[fxtb_Messages_Transacts] WHERE [xMessageID] = @xMessageID
					RETURN;
				END"
            };
        }

        #endregion

    }
}
