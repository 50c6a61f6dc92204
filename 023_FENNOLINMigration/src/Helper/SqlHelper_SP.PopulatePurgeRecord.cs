/*
 * Returns the script that creates fxsp_Populate_PurgeRecord, which picks messages due for purging
 * and lists the files behind them. The script has only a CREATE, with no drop before it. Given the
 * expected signature code with debug off, or the 'dba_test_run' code, the procedure walks a cursor
 * over active purge profiles whose scheduled slot has passed and has no purge log entry. For each
 * profile it advances the next purge date and adds matching messages to fxtb_Purge_RecList in
 * rounds of 5000 until a round inserts nothing. It then stamps a batch number on part of the list
 * and gathers attachment, render-job XML and render image paths with storage logins. Any other
 * signature code gives result 888888 and an empty file list.
 */
using System.Linq;

namespace FENNOLIN.Migration.Helper
{
    /// <summary>
    /// Holds the stored procedure scripts the migration runs against SQL Server.
    /// </summary>
    public partial class SqlHelper_SP
    {
        /// <summary>
        /// Returns the CREATE PROCEDURE text for fxsp_Populate_PurgeRecord as a verbatim string.
        /// Single quotes inside the SQL are plain, so a double quote added to the script would end
        /// the C# literal. The procedure is created WITH ENCRYPTION, so its body cannot be read
        /// back from the server after install. The caller gets the file list as a result set, and
        /// the batch number and result ID through the OUTPUT parameters.
        /// </summary>
        public static string Populate_PurgeRecord()
        {
            // Style 112 turns the current date into an eight-digit yyyymmdd integer. Style 8 gives
            // hh:mm:ss, and the first five characters with the colon removed turn 14:05 into 1405.
            // The log key joins next-date digits and purge time, so each profile slot runs once. A
            // test run neither advances the profile nor writes logs, so it can repeat. Download
            // option 0 accepts counts 0 to 1000, option 1 accepts 1 to 1000, and option 2 accepts
            // only 0, with a null count read as 0. Stamping covers 5000 rows, or 2000 if this run
            // grew the list. Eligible rows have a blank batch or one older than two days. The
            // final select keeps the first two characters and collapses doubled backslashes, so
            // \\host\\dir\file becomes \\host\dir\file.
            return @"CREATE PROCEDURE [dbo].[fxsp_Populate_PurgeRecord]
						(
						@xSigCode nvarchar(50) ,
						@xIsDebug bit ,
						@xResultID int  OUTPUT,
						@xResultBatchNo varchar(20) OUTPUT
						)
					WITH ENCRYPTION AS 
                    BEGIN
	                    DECLARE @xDayOlderThan int;
	                    DECLARE @xCurrDate datetime; 
	                    DECLARE @xPurgeType nvarchar(10); 
	                    DECLARE @xPurgeID int;
	                    DECLARE @xDomainID bigint;
	                    DECLARE @xMsgListCursor Cursor; 
	                    DECLARE @xCurrTime int;
	                    DECLARE @xNextIntPurgeDate int;
	                    DECLARE @xCurrIntPurgeDate int;
	                    DECLARE @xPurgeCtlDate bigint;
	                    DECLARE @xIsPurgeListEmpty bit; 
	                    DECLARE @tb_PurgeDomainList TABLE (xDomainID bigint);
	                    DECLARE @xBatchNo varchar(20);
	                    DECLARE @xRecCrBatchNo varchar(20);
	                    DECLARE @xInsertLoopCont bit; 
	                    DECLARE @xIsTestRun bit;
	                    DECLARE @xCurrPurgeListTotal int;
	                    DECLARE @xNewPurgeListTotal int;
	                    DECLARE @xPurgeDownloadOption int;
	                    DECLARE @xPurgeStartCount int, @xPurgeEndCount int;
						DECLARE @xLoopCount int;
						DECLARE @tb_PurgeUserMsgID TABLE (xUserMsgID bigint);
						DECLARE @tb_FilePath TABLE (xMessageID bigint, xFilePath nvarchar(2000),xFileType nvarchar(100),xLoginName nvarchar(100),xLoginPwd nvarchar(100));

	                    SET NOCOUNT ON;
	                    SET @xCurrDate = GETUTCDATE();
	                    SET @xCurrIntPurgeDate = CONVERT(int,CONVERT(nvarchar(10),@xCurrDate,112));
	                    SET @xCurrTime = CONVERT(int,REPLACE(CONVERT(nvarchar(5),GETUTCDATE(),8),':',''));
	                    SET @xResultID = 1012;
						SET @xResultBatchNo = '';
	                    SET @xIsPurgeListEmpty = 0;
	                    SET @xBatchNo = '';
	                    SET @xRecCrBatchNo = '';
	                    SET @xInsertLoopCont = 1;
	                    SET @xIsTestRun = 0;
	                    SET @xCurrPurgeListTotal = 0;
	                    SET @xNewPurgeListTotal = 0;
	                    SET @xPurgeDownloadOption = 0;
	                    SET @xPurgeStartCount = 0;
	                    SET @xPurgeEndCount = 0;
						SET @xLoopCount = 5000;

	                    PRINT N'start date:' + CONVERT(varchar(100),GETUTCDATE(),013);

	                    IF (@xSigCode = 'dba_test_run') 
		                    SET @xIsTestRun = 1;

	                    IF ((@xSigCode = N'<SIGNATURE_CODE>' AND @xIsDebug = 0) OR @xIsTestRun = 1) begin 
	
		                    PRINT N'get domain list start date:' + CONVERT(varchar(100),GETUTCDATE(),013);
		                    SET @xMsgListCursor = CURSOR LOCAL FOR 
		                    SELECT pp.xPurgeID,pp.xDomainID,pp.xPurgeDay,pp.xPurgeType,pp.xNextIntPurgeDate,CONVERT(bigint,CONVERT(varchar(10),pp.xNextIntPurgeDate) + CONVERT(varchar(5),pp.xPurgeTime)), pp.xPurgeDownloadOption
		                    FROM dbo.fxtb_Purge_Profiles pp WITH (NOLOCK) 
		                    WHERE pp.xIsActive = 1 
				                    AND ((CONVERT(int,pp.xPurgeTime) <= @xCurrTime AND pp.xNextIntPurgeDate <= @xCurrIntPurgeDate) OR pp.xNextIntPurgeDate < @xCurrIntPurgeDate)  
				                    AND NOT EXISTS (SELECT pl.* FROM dbo.fxtb_Purge_Logs pl WHERE pl.xPurgeID = pp.xPurgeID AND pl.xPurgeCtlDate = CONVERT(bigint,CONVERT(varchar(10),pp.xNextIntPurgeDate) + CONVERT(varchar(5),pp.xPurgeTime))); 

		                    PRINT N'get domain list end date:' + CONVERT(varchar(100),GETUTCDATE(),013);
		
		                    EXECUTE dbo.fxsp_randomid_cr 8,@xRecCrBatchNo OUTPUT;
		
		                    SELECT @xCurrPurgeListTotal = COUNT(*) FROM dbo.fxtb_Purge_RecList WITH (NOLOCK);
		
		                    OPEN @xMsgListCursor
		                    FETCH NEXT FROM @xMsgListCursor
		                    INTO @xPurgeID,@xDomainID,@xDayOlderThan,@xPurgeType,@xNextIntPurgeDate,@xPurgeCtlDate,@xPurgeDownloadOption  
		                    WHILE (@@FETCH_STATUS = 0) begin 
			                    IF (@xIsTestRun = 0) begin 
				                    UPDATE dbo.fxtb_Purge_Profiles WITH (ROWLOCK) 
				                    SET xLastPurgeDate = @xCurrDate	
					                    ,xNextIntPurgeDate = CONVERT(int,CONVERT(nvarchar(10),DATEADD(DAY,DATEDIFF(DAY,xNextMaskPurgeDate,@xCurrDate) + 1,xNextMaskPurgeDate),112)) 
					                    ,xNextMaskPurgeDate = DATEADD(DAY,DATEDIFF(DAY,xNextMaskPurgeDate,@xCurrDate) + 1,xNextMaskPurgeDate) 
				                    WHERE xPurgeID = @xPurgeID;
			                    end 
			
			                    IF (@xPurgeDownloadOption = 0) begin 
				                    SET @xPurgeStartCount = 0
				                    SET @xPurgeEndCount = 1000;
			                    end
			
			                    ELSE IF (@xPurgeDownloadOption = 1) begin 
				                    SET @xPurgeStartCount = 1
				                    SET @xPurgeEndCount = 1000;
			                    end
			
			                    ELSE IF (@xPurgeDownloadOption = 2) begin 
				                    SET @xPurgeStartCount = 0
				                    SET @xPurgeEndCount = 0; 
			                    end
			
			                    PRINT N'insert into purge list start date (' + CONVERT(varchar,@xDomainID) + '):' + CONVERT(varchar(100),GETUTCDATE(),013);
			
			                    SET @xInsertLoopCont = 1;
			                    WHILE (@xInsertLoopCont = 1) begin 
				                    INSERT INTO dbo.fxtb_Purge_RecList (xPurgeID,xMessageID,xPurgeType,xDomainID,xRecCrBatchNo)		 		
					                    SELECT TOP (5000) @xPurgeID,o.xMessageID,@xPurgeType,o.xDomainID,@xRecCrBatchNo
					                    FROM dbo.fxtb_Messages_Owners o WITH (NOLOCK) 
						                    ,dbo.fxtb_Messages m WITH (NOLOCK) 
					                    WHERE o.xDomainID = @xDomainID 
						                    AND o.xMessageID = m.xMessageID 
						                    AND DATEDIFF(DAY,m.xCrDate,@xCurrDate) > @xDayOlderThan 
						                    AND (m.xIsPurge IS NULL OR m.xIsPurge = 0) 
						                    AND (ISNULL(m.xExtDownloadCount,0) BETWEEN @xPurgeStartCount AND @xPurgeEndCount) 
						                    AND o.xMessageID NOT IN (SELECT xMessageID FROM dbo.fxtb_Purge_RecList WITH (NOLOCK))
				
				                    IF (@@ROWCOUNT = 0) 
					                    SET @xInsertLoopCont = 0;
			                    end
			
			                    PRINT N'insert into purge list end date (' + CONVERT(varchar,@xDomainID) + '):' + CONVERT(varchar(100),GETUTCDATE(),013);	
			
			                    IF (@xIsDebug = 0 AND @xIsTestRun = 0) begin 			
				                    INSERT INTO dbo.fxtb_Purge_Logs (xCrDate,xPurgeID,xPurgeCtlDate) 
					                    SELECT @xCurrDate,@xPurgeID,@xPurgeCtlDate 

				                    INSERT INTO dbo.fxtb_ActionTrail_Logs (xPriUserID,xSecUserID,xActionID,xActionSourceID,xActionDate,xExtraComment)
					                    SELECT 2001
							                    ,-1
							                    ,CASE WHEN @xPurgeType = N'TRIM' THEN 1003 
									                    WHEN @xPurgeType = N'FULL' THEN 1010 END 
							                    ,@xDomainID 
							                    ,@xCurrDate   
							                    ,N'AUTO PURGE - ' + @xPurgeType   
			                    end

			                    INSERT INTO @tb_PurgeDomainList (xDomainID) VALUES (@xDomainID);

			                    FETCH NEXT FROM @xMsgListCursor
			                    INTO @xPurgeID,@xDomainID,@xDayOlderThan,@xPurgeType,@xNextIntPurgeDate,@xPurgeCtlDate,@xPurgeDownloadOption   
		                    end
		                    CLOSE @xMsgListCursor;
		                    DEALLOCATE @xMsgListCursor;
	
		                    print 'check whether purge domain list is NOT empty start date = ' + convert(varchar,GETUTCDATE(),013);
		                    IF EXISTS (SELECT top 1 * FROM @tb_PurgeDomainList) begin 
			                    PRINT N'delete un-intended purge list start date:' + CONVERT(varchar(100),GETUTCDATE(),013);	
			                    DELETE FROM dbo.fxtb_Purge_RecList WHERE xMessageID IN (
			                    SELECT o.xMessageID 
			                    FROM dbo.fxtb_Purge_RecList l WITH (NOLOCK) 
				                    INNER JOIN dbo.fxtb_Messages_Owners o WITH (NOLOCK) ON (l.xMessageID = o.xMessageID AND l.xRecCrBatchNo = @xRecCrBatchNo AND o.xDomainID NOT IN (SELECT xDomainID FROM @tb_purgeDomainList)));
			                    PRINT N'delete un-intended purge list end date:' + CONVERT(varchar(100),GETUTCDATE(),013);
		                    end

							print 'check whether purge list is empty start date = ' + convert(varchar,GETUTCDATE(),013);
		                    IF NOT EXISTS (SELECT top 1 * FROM dbo.fxtb_Purge_RecList WITH (NOLOCK)) 
			                    SET @xIsPurgeListEmpty = 1;

		                    IF (@xIsPurgeListEmpty = 0) begin 
			                    EXECUTE dbo.fxsp_randomid_cr 8,@xBatchNo OUTPUT;
			
			                    SELECT @xNewPurgeListTotal = COUNT(*) FROM dbo.fxtb_Purge_RecList WITH (NOLOCK); 
			
			                    IF (@xCurrPurgeListTotal <> @xNewPurgeListTotal) 
				                    SET @xLoopCount = 2000;
			
			                    print 'update batchno to top x records start date = ' + convert(varchar,GETUTCDATE(),013);
			                    UPDATE TOP (@xLoopCount) dbo.fxtb_Purge_RecList WITH (ROWLOCK) 
			                    SET xBatchNo = @xBatchNo 
				                    ,xBatchDate = @xCurrDate 
			                    WHERE ISNULL(xBatchNo,'') = '' OR (xBatchNo <> '' AND DATEDIFF(DAY,xBatchDate,@xCurrDate) > 2);
			
			                    --print 'insert usermsgID start date = ' + convert(varchar,GETUTCDATE(),013);
			                    --INSERT INTO @tb_PurgeUserMsgID (xUserMsgID) 
			                    --SELECT o.xUserMsgID  
			                    --FROM dbo.fxtb_Purge_RecList l WITH (NOLOCK) 
				                --    LEFT JOIN dbo.fxtb_Messages_Owners o WITH (NOLOCK) ON (l.xMessageID = o.xMessageID) 
			                    --WHERE l.xPurgeType = 'FULL' AND l.xBatchNo = @xBatchNo;
			
			                    print 'get attach file start date = ' + convert(varchar,GETUTCDATE(),013);
			                    INSERT INTO @tb_FilePath (xMessageID,xFilePath,xFileType,xLoginName,xLoginPwd) 
				                    SELECT pl.xMessageID,dbo.fxfn_Store_AddrPath_get(md.xStorageID,N'') + md.xAttachSourcePath,N'MSG.ATTACHMENT',ISNULL(s.xLoginName,N''),CASE WHEN ISNULL(s.xLoginName,N'') = N'' THEN N'' ELSE dbo.fxfn_Decrypt(s.xLoginPwd) END  
				                    FROM dbo.fxtb_Purge_RecList pl WITH (NOLOCK) 
					                    ,dbo.fxtb_Messages_Docs md WITH (NOLOCK) 
						                    LEFT JOIN dbo.fxtb_Storage s WITH (NOLOCK) ON (md.xStorageID = s.xStorageID) 
				                    WHERE pl.xBatchNo = @xBatchNo AND md.xMessageID = pl.xMessageID AND md.xIsAdHocAttach = 1;
						
			                    print 'get render job xml file start date = ' + convert(varchar,GETUTCDATE(),013);
			                    INSERT INTO @tb_FilePath (xMessageID,xFilePath,xFileType,xLoginName,xLoginPwd) 
				                    SELECT pl.xMessageID,dbo.fxfn_Store_AddrPath_get(rj.xStorageID,N'') + rj.xXmlJobFilePath,N'XSACT.XML',ISNULL(s.xLoginName,N''),CASE WHEN ISNULL(s.xLoginName,N'') = N'' THEN N'' ELSE dbo.fxfn_Decrypt(s.xLoginPwd) END 
				                    FROM dbo.fxtb_Purge_RecList pl WITH (NOLOCK) 
					                    ,dbo.fxtb_WF_Render_Jobs rj WITH (NOLOCK) 
						                    LEFT JOIN dbo.fxtb_Storage s WITH (NOLOCK) ON (rj.xStorageID = s.xStorageID) 
				                    WHERE pl.xBatchNo = @xBatchNo AND pl.xMessageID = rj.xSourceID;

			                    print 'get render final file start date = ' + convert(varchar,GETUTCDATE(),013);
			                    INSERT INTO @tb_FilePath (xMessageID,xFilePath,xFileType,xLoginName,xLoginPwd) 
				                    SELECT mt.xMessageID,dbo.fxfn_Store_AddrPath_get(r.xStorageID,N'') + r.xFullPath,N'XSACT.IMAGE',ISNULL(s.xLoginName,N''),CASE WHEN ISNULL(s.xLoginName,N'') = N'' THEN N'' ELSE dbo.fxfn_Decrypt(s.xLoginPwd) END     
				                    FROM dbo.fxtb_Purge_RecList pl WITH (NOLOCK) 
					                    ,dbo.fxtb_Messages_Transacts mt WITH (NOLOCK)  
					                    ,dbo.fxtb_WF_Render r WITH (NOLOCK) 
						                    LEFT JOIN dbo.fxtb_Storage s WITH (NOLOCK) ON (r.xStorageID = s.xStorageID) 
				                    WHERE pl.xBatchNo = @xBatchNo 
					                    AND pl.xMessageID = mt.xMessageID 
					                    AND mt.xDocumentID = r.xSourceID 
					                    AND SUBSTRING(SUBSTRING(REVERSE(r.xFullPath),CHARINDEX(N'\',REVERSE(r.xFullPath))+ 1,250),1,1) <> '\'  
					                    AND ISNULL(r.xFullPath,N'') <> N'' 
				                    GROUP BY mt.xMessageID,r.xOpFileName,r.xFullPath,r.xStorageID,s.xLoginName,s.xLoginPwd;    
		                    end

							SET @xResultBatchNo = @xBatchNo;
					  END
					  ELSE 
		                    SET @xResultID = 888888;

					  PRINT N'select from @file list start date:' + CONVERT(varchar(100),GETUTCDATE(),013);
	                  SELECT SUBSTRING(xFilePath,1,2) + REPLACE(SUBSTRING(xFilePath,3,500),N'\\',N'\') AS xFilePath,xFileType,xLoginName,xLoginPwd FROM @tb_FilePath WHERE xFilePath IS NOT NULL GROUP BY xFilePath,xFileType,xLoginName,xLoginPwd;
	                  PRINT N'select from @file list end date:' + CONVERT(varchar(100),GETUTCDATE(),013);
					  RETURN;
				END";
        }
    }
}
