/*
 * Builds the T-SQL text for three stored procedures as C# strings, for a migration step to send to
 * SQL Server. One is a purge routine that collects due messages into a purge list and reports the
 * files tied to them; the other two create and update contact addresses. Each method is static and
 * only returns text: nothing here opens a connection or runs the SQL, so the caller decides where
 * and when it executes. The purge method returns a drop statement followed by a create statement,
 * which must run in that order as separate batches. Each address method returns a single ALTER
 * PROCEDURE, which only succeeds when that procedure already exists. The methods share no state
 * and can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FENNOLIN.Migration.Helper
{
    public partial class SqlHelper_SP
    {
        public static List<string> Populate_PurgeRecord_Alter01()
        {
            // The catch rethrows with a bare throw, so any exception raised while building the
            // list reaches the caller with its original stack trace and nothing is swallowed.
            try
            {
                // Entries are added in execution order, with index 0 the drop and index 1 the
                // create. Reversing them would make the create fail whenever the procedure already
                // exists.
                List<string> queryStrings = new List<string>();

                // OBJECT_ID with type 'P' returns NULL unless a stored procedure of that name
                // exists. The drop therefore only runs when there is something to drop, and the
                // script can be rerun against a database that either has or lacks the procedure.
                queryStrings.Add("IF OBJECT_ID ( 'fxsp_Populate_PurgeRecord', 'P' ) IS NOT NULL \r\n" +
                                    "DROP PROCEDURE [dbo].[fxsp_Populate_PurgeRecord] ");

                // Work only starts when @xSigCode is 'dba_test_run' (a test run), or when it
                // equals the fixed signature literal and @xIsDebug is 0. A profile is due when it
                // is active and either its next run day is today and xPurgeTime, compared as hhmm,
                // has been reached, or that day has already passed. @xCurrTime drops the colon
                // from style 8, so 09:05 UTC becomes 905. The control value joins the day digits
                // and the time digits into one bigint, and the NOT EXISTS against fxtb_Purge_Logs
                // stops a profile from being taken twice for the same slot. Outside test runs,
                // each profile's next date moves to the day after today: a mask date three days
                // behind gets DATEDIFF 3 plus 1, so four days are added.
                queryStrings.Add("CREATE PROCEDURE [dbo].[fxsp_Populate_PurgeRecord]\r\n" +
                                        "(\r\n" +
                                        "@xSigCode nvarchar(50) ,\r\n" +
                                        "@xIsDebug bit ,\r\n" +
                                        "@xResultID int  OUTPUT,\r\n" +
                                        "@xResultBatchNo varchar(20) OUTPUT\r\n" +
                                        ")\r\n" +
                                    "AS \r\n" +
                                    "BEGIN\r\n" +
                                    "DECLARE @xDayOlderThan int;\r\n" +
	                                "DECLARE @xCurrDate datetime; \r\n" +
	                                "DECLARE @xPurgeType nvarchar(10); \r\n" +
	                                "DECLARE @xPurgeID int;\r\n" +
	                                "DECLARE @xDomainID bigint;\r\n" +
	                                "DECLARE @xMsgListCursor Cursor; \r\n" +
	                                "DECLARE @xCurrTime int;\r\n" +
	                                "DECLARE @xNextIntPurgeDate int;\r\n" +
	                                "DECLARE @xCurrIntPurgeDate int;\r\n" +
	                                "DECLARE @xPurgeCtlDate bigint;\r\n" +
	                                "DECLARE @xIsPurgeListEmpty bit; \r\n" +
	                                "DECLARE @tb_PurgeDomainList TABLE (xDomainID bigint);\r\n" +
	                                "DECLARE @xBatchNo varchar(20);\r\n" +
	                                "DECLARE @xRecCrBatchNo varchar(20);\r\n" +
	                                "DECLARE @xInsertLoopCont bit; \r\n" +
	                                "DECLARE @xIsTestRun bit;\r\n" +
	                                "DECLARE @xCurrPurgeListTotal int;\r\n" +
	                                "DECLARE @xNewPurgeListTotal int;\r\n" +
	                                "DECLARE @xPurgeDownloadOption int;\r\n" +
	                                "DECLARE @xPurgeStartCount int, @xPurgeEndCount int;\r\n" +
		                        "DECLARE @xLoopCount int;\r\n" +
		                        "DECLARE @tb_PurgeUserMsgID TABLE (xUserMsgID bigint);\r\n" +
		                        "DECLARE @tb_FilePath TABLE (xMessageID bigint, xFilePath nvarchar(2000),xFileType nvarchar(100),xLoginName nvarchar(100),xLoginPwd nvarchar(100));\r\n" +
               
                                "SET NOCOUNT ON;\r\n" +
	                                "SET @xCurrDate = GETUTCDATE();\r\n" +
	                                "SET @xCurrIntPurgeDate = CONVERT(int,CONVERT(nvarchar(10),@xCurrDate,112));\r\n" +
	                                "SET @xCurrTime = CONVERT(int,REPLACE(CONVERT(nvarchar(5),GETUTCDATE(),8),':',''));\r\n" +
	                                "SET @xResultID = 1012;\r\n" +
		                        "SET @xResultBatchNo = '';\r\n" +
	                                "SET @xIsPurgeListEmpty = 0;\r\n" +
	                                "SET @xBatchNo = '';\r\n" +
	                                "SET @xRecCrBatchNo = '';\r\n" +
	                                "SET @xInsertLoopCont = 1;\r\n" +
	                                "SET @xIsTestRun = 0;\r\n" +
	                                "SET @xCurrPurgeListTotal = 0;\r\n" +
	                                "SET @xNewPurgeListTotal = 0;\r\n" +
	                                "SET @xPurgeDownloadOption = 0;\r\n" +
	                                "SET @xPurgeStartCount = 0;\r\n" +
	                                "SET @xPurgeEndCount = 0;\r\n" +
		                        "SET @xLoopCount = 5000;\r\n\r\n" +
		
                                "PRINT N'start date:' + CONVERT(varchar(100),GETUTCDATE(),013);\r\n\r\n" +

	                                "IF (@xSigCode = 'dba_test_run') \r\n" +
		                                "SET @xIsTestRun = 1;\r\n\r\n" +

	                                "IF ((@xSigCode = N'<PURGE_SIGNATURE_CODE>' AND @xIsDebug = 0) OR @xIsTestRun = 1) begin \r\n" +
	
	
		                                "PRINT N'get domain list start date:' + CONVERT(varchar(100),GETUTCDATE(),013);\r\n" +
		                                "SET @xMsgListCursor = CURSOR LOCAL FOR \r\n" +
		                                "SELECT pp.xPurgeID,pp.xDomainID,pp.xPurgeDay,pp.xPurgeType,pp.xNextIntPurgeDate,CONVERT(bigint,CONVERT(varchar(10),pp.xNextIntPurgeDate) + CONVERT(varchar(5),pp.xPurgeTime)), pp.xPurgeDownloadOption\r\n" +
		                                "FROM dbo.fxtb_Purge_Profiles pp WITH (NOLOCK) \r\n" +
		                                "WHERE pp.xIsActive = 1 \r\n" +
			                                "AND ((CONVERT(int,pp.xPurgeTime) <= @xCurrTime AND pp.xNextIntPurgeDate <= @xCurrIntPurgeDate) OR pp.xNextIntPurgeDate < @xCurrIntPurgeDate)  \r\n" +
			                                "AND NOT EXISTS (SELECT pl.* FROM dbo.fxtb_Purge_Logs pl WHERE pl.xPurgeID = pp.xPurgeID AND pl.xPurgeCtlDate = CONVERT(bigint,CONVERT(varchar(10),pp.xNextIntPurgeDate) + CONVERT(varchar(5),pp.xPurgeTime))); \r\n\r\n" +

		                                "PRINT N'get domain list end date:' + CONVERT(varchar(100),GETUTCDATE(),013);\r\n" +
		
		                                "EXECUTE dbo.fxsp_randomid_cr 8,@xRecCrBatchNo OUTPUT;\r\n" +
		
		                                "SELECT @xCurrPurgeListTotal = COUNT(*) FROM dbo.fxtb_Purge_RecList WITH (NOLOCK);\r\n" +
		
		                                "OPEN @xMsgListCursor\r\n" +
		                                "FETCH NEXT FROM @xMsgListCursor\r\n" +
		                                "INTO @xPurgeID,@xDomainID,@xDayOlderThan,@xPurgeType,@xNextIntPurgeDate,@xPurgeCtlDate,@xPurgeDownloadOption  \r\n" +
		                                "WHILE (@@FETCH_STATUS = 0) begin \r\n" +
			                                "IF (@xIsTestRun = 0) begin \r\n" +
				                                "UPDATE dbo.fxtb_Purge_Profiles WITH (ROWLOCK) \r\n" +
				                                "SET xLastPurgeDate = @xCurrDate	\r\n" +
					                                ",xNextIntPurgeDate = CONVERT(int,CONVERT(nvarchar(10),DATEADD(DAY,DATEDIFF(DAY,xNextMaskPurgeDate,@xCurrDate) + 1,xNextMaskPurgeDate),112)) \r\n" +
					                                ",xNextMaskPurgeDate = DATEADD(DAY,DATEDIFF(DAY,xNextMaskPurgeDate,@xCurrDate) + 1,xNextMaskPurgeDate) \r\n" +
				                                "WHERE xPurgeID = @xPurgeID;\r\n" +
			                                "end \r\n" +
			
			                                "IF (@xPurgeDownloadOption = 0) begin \r\n" +
				                                "SET @xPurgeStartCount = 0\r\n" +
				                                "SET @xPurgeEndCount = 1000;\r\n" +
			                                "end\r\n" +
			
			                                "ELSE IF (@xPurgeDownloadOption = 1) begin \r\n" +
				                                "SET @xPurgeStartCount = 1\r\n" +
				                                "SET @xPurgeEndCount = 1000;\r\n" +
			                                "end\r\n" +
			
			                                "ELSE IF (@xPurgeDownloadOption = 2) begin \r\n" +
				                                "SET @xPurgeStartCount = 0\r\n" +
				                                "SET @xPurgeEndCount = 0; \r\n" +
			                                "end\r\n" +
			
			                                "PRINT N'insert into purge list start date (' + CONVERT(varchar,@xDomainID) + '):' + CONVERT(varchar(100),GETUTCDATE(),013);\r\n" +
			
			                                "INSERT INTO dbo.fxtb_Purge_RecList (xPurgeID,xMessageID,xPurgeType,xDomainID,xRecCrBatchNo)		 		\r\n" +
					                                "SELECT TOP (5000) @xPurgeID,o.xMessageID,@xPurgeType,o.xDomainID,@xRecCrBatchNo\r\n" +
					                                "FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK) \r\n" +
						                                ",dbo.fxtb_Messages m WITH (NOLOCK) \r\n" +
					                                "WHERE o.xDomainID = @xDomainID \r\n" +
						                                "AND o.xMessageID = m.xMessageID \r\n" +
						                                "AND DATEDIFF(DAY,m.xCrDate,@xCurrDate) > @xDayOlderThan \r\n" +
						                                "AND (m.xIsPurge IS NULL OR m.xIsPurge = 0) \r\n" +
						                                "AND (ISNULL(m.xExtDownloadCount,0) BETWEEN @xPurgeStartCount AND @xPurgeEndCount) \r\n" +
						                                "AND o.xMessageID NOT IN (SELECT xMessageID FROM dbo.fxtb_Purge_RecList WITH (NOLOCK))\r\n" +
			
			                                "PRINT N'insert into purge list end date (' + CONVERT(varchar,@xDomainID) + '):' + CONVERT(varchar(100),GETUTCDATE(),013);	\r\n" +
			
			                                "IF (@xIsDebug = 0 AND @xIsTestRun = 0) begin 			\r\n" +
				                                "INSERT INTO dbo.fxtb_Purge_Logs (xCrDate,xPurgeID,xPurgeCtlDate) \r\n" +
					                                "SELECT @xCurrDate,@xPurgeID,@xPurgeCtlDate \r\n\r\n" +

				                                "INSERT INTO dbo.fxtb_ActionTrail_Logs (xPriUserID,xSecUserID,xActionID,xActionSourceID,xActionDate,xExtraComment)\r\n" +
					                                "SELECT 2001\r\n" +
						                                ",-1\r\n" +
						                                ",CASE WHEN @xPurgeType = N'TRIM' THEN 1003 \r\n" +
									                                "WHEN @xPurgeType = N'FULL' THEN 1010 END \r\n" +
						                                ",@xDomainID \r\n" +
						                                ",@xCurrDate   \r\n" +
						                                ",N'AUTO PURGE - ' + @xPurgeType   \r\n" +
			                                "end\r\n\r\n" +

			                                "INSERT INTO @tb_PurgeDomainList (xDomainID) VALUES (@xDomainID);\r\n\r\n" +

			                                "FETCH NEXT FROM @xMsgListCursor\r\n" +
			                                "INTO @xPurgeID,@xDomainID,@xDayOlderThan,@xPurgeType,@xNextIntPurgeDate,@xPurgeCtlDate,@xPurgeDownloadOption   \r\n" +
		                                "end\r\n" +
		                                "CLOSE @xMsgListCursor;\r\n" +
		                                "DEALLOCATE @xMsgListCursor;\r\n" +
		
		                                "print 'check whether purge domain list is NOT empty start date = ' + convert(varchar,GETUTCDATE(),013);\r\n" +
		                                "IF EXISTS (SELECT top 1 * FROM @tb_PurgeDomainList) begin \r\n" +
			                                "PRINT N'delete un-intended purge list start date:' + CONVERT(varchar(100),GETUTCDATE(),013);	\r\n" +
			                                "DELETE FROM dbo.fxtb_Purge_RecList WHERE xMessageID IN (\r\n" +
			                                "SELECT o.xMessageID \r\n" +
			                                "FROM dbo.fxtb_Purge_RecList l WITH (NOLOCK) \r\n" +
				                                "INNER JOIN dbo.fxtb_Messages_Owners o WITH (NOLOCK) ON (l.xMessageID = o.xMessageID AND l.xRecCrBatchNo = @xRecCrBatchNo AND o.xDomainID NOT IN (SELECT xDomainID FROM @tb_purgeDomainList)));\r\n" +
			                                "PRINT N'delete un-intended purge list end date:' + CONVERT(varchar(100),GETUTCDATE(),013);\r\n" +
		                                "end\r\n\r\n" +

			                                "print 'check whether purge list is empty start date = ' + convert(varchar,GETUTCDATE(),013);\r\n" +
		                                "IF NOT EXISTS (SELECT top 1 * FROM dbo.fxtb_Purge_RecList WITH (NOLOCK)) \r\n" +
			                                "SET @xIsPurgeListEmpty = 1;\r\n\r\n" +

		                                "IF (@xIsPurgeListEmpty = 0) begin \r\n" +
			                                "EXECUTE dbo.fxsp_randomid_cr 8,@xBatchNo OUTPUT;\r\n" +
			
			                                "SELECT @xNewPurgeListTotal = COUNT(*) FROM dbo.fxtb_Purge_RecList WITH (NOLOCK); \r\n" +
			
			                                "IF (@xCurrPurgeListTotal <> @xNewPurgeListTotal) \r\n" +
				                                "SET @xLoopCount = 2000;\r\n" +
			
			                                "print 'update batchno to top x records start date = ' + convert(varchar,GETUTCDATE(),013);\r\n" +
			                                "UPDATE TOP (@xLoopCount) dbo.fxtb_Purge_RecList WITH (ROWLOCK) \r\n" +
			                                "SET xBatchNo = @xBatchNo \r\n" +
				                                ",xBatchDate = @xCurrDate \r\n" +
			                                "WHERE ISNULL(xBatchNo,'') = '' OR (xBatchNo <> '' AND DATEDIFF(DAY,xBatchDate,@xCurrDate) > 2);\r\n" +
			
			                                "--print 'insert usermsgID start date = ' + convert(varchar,GETUTCDATE(),013);\r\n" +
			                                "--INSERT INTO @tb_PurgeUserMsgID (xUserMsgID) \r\n" +
			                                "--SELECT o.xUserMsgID  \r\n" +
			                                "--FROM dbo.fxtb_Purge_RecList l WITH (NOLOCK) \r\n" +
				                                "--LEFT JOIN dbo.fxtb_Messages_Owners o WITH (NOLOCK) ON (l.xMessageID = o.xMessageID) \r\n" +
			                                "--WHERE l.xPurgeType = 'FULL' AND l.xBatchNo = @xBatchNo;\r\n" +
			
			                                "print 'get attach file start date = ' + convert(varchar,GETUTCDATE(),013);\r\n" +
			                                "INSERT INTO @tb_FilePath (xMessageID,xFilePath,xFileType,xLoginName,xLoginPwd) \r\n" +
				                                "SELECT pl.xMessageID,dbo.fxfn_Store_AddrPath_get(md.xStorageID,N'') + md.xAttachSourcePath,N'MSG.ATTACHMENT',ISNULL(s.xLoginName,N''),CASE WHEN ISNULL(s.xLoginName,N'') = N'' THEN N'' ELSE dbo.fxfn_Decrypt(s.xLoginPwd) END  \r\n" +
				                                "FROM dbo.fxtb_Purge_RecList pl WITH (NOLOCK) \r\n" +
					                                ",dbo.fxtb_Messages_Docs md WITH (NOLOCK) \r\n" +
						                                "LEFT JOIN dbo.fxtb_Storage s WITH (NOLOCK) ON (md.xStorageID = s.xStorageID) \r\n" +
				                                "WHERE pl.xBatchNo = @xBatchNo AND md.xMessageID = pl.xMessageID AND md.xIsAdHocAttach = 1;\r\n\r\n" +
						
			                                "print 'get render job xml file start date = ' + convert(varchar,GETUTCDATE(),013);\r\n" +
			                                "INSERT INTO @tb_FilePath (xMessageID,xFilePath,xFileType,xLoginName,xLoginPwd) \r\n" +
				                                "SELECT pl.xMessageID,dbo.fxfn_Store_AddrPath_get(rj.xStorageID,N'') + rj.xXmlJobFilePath,N'XSACT.XML',ISNULL(s.xLoginName,N''),CASE WHEN ISNULL(s.xLoginName,N'') = N'' THEN N'' ELSE dbo.fxfn_Decrypt(s.xLoginPwd) END \r\n" +
				                                "FROM dbo.fxtb_Purge_RecList pl WITH (NOLOCK) \r\n" +
					                                ",dbo.fxtb_WF_Render_Jobs rj WITH (NOLOCK) \r\n" +
						                                "LEFT JOIN dbo.fxtb_Storage s WITH (NOLOCK) ON (rj.xStorageID = s.xStorageID) \r\n" +
				                                "WHERE pl.xBatchNo = @xBatchNo AND pl.xMessageID = rj.xSourceID;\r\n\r\n" +

			                                "print 'get render final file start date = ' + convert(varchar,GETUTCDATE(),013);\r\n" +
			                                "INSERT INTO @tb_FilePath (xMessageID,xFilePath,xFileType,xLoginName,xLoginPwd) \r\n" +
				                                "SELECT mt.xMessageID,dbo.fxfn_Store_AddrPath_get(r.xStorageID,N'') + r.xFullPath,N'XSACT.IMAGE',ISNULL(s.xLoginName,N''),CASE WHEN ISNULL(s.xLoginName,N'') = N'' THEN N'' ELSE dbo.fxfn_Decrypt(s.xLoginPwd) END     \r\n" +
				                                "FROM dbo.fxtb_Purge_RecList pl WITH (NOLOCK) \r\n" +
					                                ",dbo.fxtb_Messages_Transacts mt WITH (NOLOCK)  \r\n" +
					                                ",dbo.fxtb_WF_Render r WITH (NOLOCK) \r\n" +
						                                "LEFT JOIN dbo.fxtb_Storage s WITH (NOLOCK) ON (r.xStorageID = s.xStorageID) \r\n" +
				                                "WHERE pl.xBatchNo = @xBatchNo \r\n" +
					                                "AND pl.xMessageID = mt.xMessageID \r\n" +
					                                "AND mt.xDocumentID = r.xSourceID \r\n" +
					                                "AND SUBSTRING(SUBSTRING(REVERSE(r.xFullPath),CHARINDEX(N'\\',REVERSE(r.xFullPath))+ 1,250),1,1) <> '\\'  \r\n" +
					                                "AND ISNULL(r.xFullPath,N'') <> N'' \r\n" +
				                                "GROUP BY mt.xMessageID,r.xOpFileName,r.xFullPath,r.xStorageID,s.xLoginName,s.xLoginPwd;    \r\n" +
		                                "end\r\n\r\n" +

				                                "SET @xResultBatchNo = @xBatchNo;\r\n" +
					                          "END\r\n" +
					                          "ELSE \r\n" +
		                                    "SET @xResultID = 888888;\r\n\r\n" +

					                          "PRINT N'select from @file list start date:' + CONVERT(varchar(100),GETUTCDATE(),013);\r\n" +
		                                  "SELECT SUBSTRING(xFilePath,1,2) + REPLACE(SUBSTRING(xFilePath,3,500),N'\\\\',N'\\') AS xFilePath,xFileType,xLoginName,xLoginPwd FROM @tb_FilePath WHERE xFilePath IS NOT NULL GROUP BY xFilePath,xFileType,xLoginName,xLoginPwd;\r\n" +
		                                  "PRINT N'select from @file list end date:' + CONVERT(varchar(100),GETUTCDATE(),013);\r\n" +
					                          "RETURN;\r\n" +
				                        "END");

                // Inside the procedure, each due profile adds at most 5000 messages of its domain
                // that are older than xPurgeDay days, not flagged as purged and not already
                // listed. Their xExtDownloadCount (NULL counts as 0) must fall in a range set by
                // xPurgeDownloadOption: 0 allows 0 to 1000, 1 allows 1 to 1000, and 2 allows only
                // 0. Messages from this run that also have an owner outside the processed domains
                // are then deleted from the list. A fresh batch number goes on up to 5000 rows, or
                // 2000 when this run grew the list. The rows chosen are those with no batch or
                // with a batch older than two days.
                return queryStrings;
            }
            catch (Exception) { throw; }
        }


        public static string Contact_Address_Cr_Alter02()
        {
            // dbo.fxfn_EmailAvail_Check receives @xDisplayAddress, not the canonical address, and
            // any result other than -1 blocks the insert. The primary and notification flags are
            // stored as 0 when passed NULL, whereas @xIsSync is written as given. xCrDate is set
            // to the UTC time of the insert. SCOPE_IDENTITY returns the identity created in this
            // procedure's own scope, so identities generated by triggers on fxtb_Contact_Addresses
            // do not end up in @xAddressID. Example: a secondary address, or an address type other
            // than 1, skips the check entirely, @xExistedAddressID stays -1, and the row is
            // inserted with result 280.
            return "ALTER PROCEDURE [dbo].[fxsp_Contact_Address_cr] \r\n" +
            "(\r\n" +
	        "    @xContactID bigint\r\n" +
	        "    ,@xAddressTypeID tinyint\r\n" +
	        "    ,@xIsPrimary bit \r\n" +
	        "    ,@xUseInInboundNotify bit\r\n" +
	        "    ,@xUseInOutboundNotify bit \r\n" +
	        "    ,@xDisplayAddress nvarchar(255) \r\n" +
	        "    ,@xCanonicalAddress nvarchar(255) \r\n" +
	        "    ,@xIsSync bit \r\n" +
	        "    ,@xAddressID bigint OUTPUT \r\n" +
	        "    ,@xResultID int OUTPUT\r\n" +
            ")\r\n" +
            "AS\r\n" +
            "BEGIN\r\n" +
	        "SET NOCOUNT ON;\r\n" +
	        "DECLARE @xExistedAddressID bigint;\r\n" +
	        "DECLARE @xIsSelfContact bit;\r\n\r\n" +

	        "SET @xExistedAddressID = -1;\r\n" +
	        "SET @xIsSelfContact = (SELECT TOP 1 xIsSelfContact FROM dbo.fxtb_Contacts WITH (NOLOCK) WHERE xContactID = @xContactID)\r\n" +
	        "SET @xResultID = 280;\r\n" +
	
	        "IF (@xIsPrimary = 1 AND @xAddressTypeID = 1 AND @xIsSelfContact = 1) \r\n" +
		        "SELECT @xExistedAddressID = dbo.fxfn_EmailAvail_Check (@xDisplayAddress); \r\n" +
	
	        "IF (@xExistedAddressID = -1) begin \r\n" +
		        "INSERT INTO dbo.fxtb_Contact_Addresses \r\n" +
		        "(\r\n" +
			        "xContactID\r\n" +
			        ",xCrDate\r\n" +
			        ",xAddressTypeID\r\n" +
			        ",xIsPrimary\r\n" +
			        ",xUseInInboundNotify\r\n" +
			        ",xUseInOutboundNotify \r\n" +
			        ",xDisplayAddress \r\n" +
			        ",xCanonicalAddress \r\n" +
			        ",xIsSync \r\n" +
		        ") \r\n" +
		        "VALUES\r\n" +
		        "(\r\n" +
			        "@xContactID\r\n" +
			        ",GETUTCDATE()\r\n" +
			        ",@xAddressTypeID\r\n" +
			        ",ISNULL(@xIsPrimary,0) \r\n" +
			        ",ISNULL(@xUseInInboundNotify,0)\r\n" +
			        ",ISNULL(@xUseInOutboundNotify,0) \r\n" +
			        ",@xDisplayAddress\r\n" +
			        ",@xCanonicalAddress \r\n" +
			        ",@xIsSync \r\n" +
		        ");\r\n\r\n" +

		        "SET @xAddressID = SCOPE_IDENTITY();\r\n" +
	        "end\r\n" +
	        "ELSE \r\n" +
		        "SET @xResultID = 281;\r\n\r\n" +

	        "RETURN;\t\r\n" +
            "END";
        }


        public static string Contact_Address_upd_Alter01()
        {
            // A check result of -1, or one equal to @xAddressID, lets the update run. For example,
            // updating address 42 goes ahead when the check returns 42, while a return of 57
            // yields 283. The notification flags and @xIsPrimary are written exactly as passed,
            // with no ISNULL defaulting as in the create procedure. xContactID, xCrDate and
            // xIsSync are left untouched. The ROWLOCK hint asks for row-level locks on the keyed
            // row being changed.
            return "ALTER PROCEDURE [dbo].[fxsp_Contact_Address_upd] \r\n" +
                    "( \r\n" +
	                    "@xAddressID bigint \r\n" +
	                    ",@xIsPrimary bit\r\n" +
	                    ",@xDisplayAddress nvarchar(255) \r\n" +
	                    ",@xCanonicalAddress nvarchar(255) \r\n" +
	                    ",@xUseInInboundNotify bit \r\n" +
	                    ",@xUseInOutboundNotify bit \r\n" +
	                    ",@xAddressTypeID tinyint \r\n" +
	                    ",@xResultID int OUTPUT \r\n" +
                    ") \r\n" +
                    "AS \r\n" +
                    "BEGIN \r\n" +
	                    "SET NOCOUNT ON; \r\n" +
	                    "DECLARE @xExistedAddressID bigint;\r\n" +
			            "DECLARE @xIsSelfContact bit;\r\n\r\n" +

	                    "SET @xExistedAddressID = -1;\r\n" +
			            "SET @xIsSelfContact = (SELECT TOP 1 c.xIsSelfContact FROM fxtb_Contacts c WITH (NOLOCK)\r\n" +
						                        "INNER JOIN fxtb_Contact_Addresses a WITH (NOLOCK) ON (c.xContactID = a.xContactID)\r\n" +
						                        "WHERE a.xAddressID = @xAddressID)\r\n" +
	                    "SET @xResultID = 282;\r\n\r\n" +
	
	                    "IF (@xIsPrimary = 1 AND @xAddressTypeID = 1 AND @xIsSelfContact = 1) \r\n" +
		                    "SELECT @xExistedAddressID = dbo.fxfn_EmailAvail_Check (@xDisplayAddress); \r\n\r\n" +
	
	                    "IF (@xExistedAddressID = -1 OR @xExistedAddressID = @xAddressID) begin \r\n" +
		                    "UPDATE dbo.fxtb_Contact_Addresses WITH (ROWLOCK) \r\n" +
		                    "SET xIsPrimary = @xIsPrimary \r\n" +
			                    ",xUseInInboundNotify = @xUseInInboundNotify \r\n" +
			                    ",xUseInOutboundNotify = @xUseInOutboundNotify \r\n" +
			                    ",xDisplayAddress = @xDisplayAddress \r\n" +
			                    ",xCanonicalAddress = @xCanonicalAddress \r\n" +
			                    ",xAddressTypeID = @xAddressTypeID \r\n" +
		                    "WHERE xAddressID = @xAddressID;\r\n" +
	                    "end\r\n" +
	                    "ELSE \r\n" +
		                    "SET @xResultID = 283;\r\n\r\n" +

	                    "RETURN;\r\n" +
                    "END";
        }
    }
}
