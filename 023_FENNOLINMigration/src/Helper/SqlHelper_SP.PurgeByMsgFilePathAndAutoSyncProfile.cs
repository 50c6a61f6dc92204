/*
 * Supplies SQL Server migration scripts as C# strings. Each method returns a two-item list: the
 * first batch drops a stored procedure if it exists, and the second recreates it. The items must
 * run in list order and as separate batches, since CREATE PROCEDURE has to start its own batch.
 * One procedure removes a user's ownership of a message and, once no owner remains, queues the
 * message for a full purge and returns the storage files to delete. The other advances the
 * schedules of domains whose auto-sync is due and returns those domains' external-auth profiles.
 */
using System.Collections.Generic;
using System.Linq;

namespace FENNOLIN.Migration.Helper
{
    public partial class SqlHelper_SP
    {
        /// <summary>
        /// Builds the purge procedure script, which reports its outcome through result codes. It
        /// sets 1034 when the signature argument differs from the fixed literal. It sets 1033 when
        /// the user's config value refuses permanent deletion or debug is set. It sets 1031 when
        /// the ownership row was removed but other owners remain, and 1030 when the last owner was
        /// removed, which also inserts a FULL purge row with purge ID 301. Only 1031 and 1030 write
        /// an action-trail row, logged with the result code and an execute type that reads Delete
        /// permanent only when permanent deletion was requested.
        /// </summary>
        public static List<string> Alter_Purge_exe_byMsg_ReturnFilePath()
        {
            try
            {
                // In the 1030 path the script gathers three kinds of files: ad-hoc attachments,
                // render job XML files and rendered images. Each file comes with its storage login
                // and decrypted password, both empty when no login exists. An image is skipped
                // when its path is empty or when the character before its last backslash is
                // another backslash, as in C:\a\\f.tif. The final SELECT runs on every path, so
                // the other codes return an empty set. It keeps the first two characters and
                // collapses doubled backslashes after them, so \\srv\\share\f stays a UNC path as
                // \\srv\share\f, and GROUP BY drops duplicates.
                return new List<string>() { 
                    @"IF OBJECT_ID ( 'fxsp_Purge_exe_byMsg', 'P' ) IS NOT NULL 
                                        DROP PROCEDURE [dbo].[fxsp_Purge_exe_byMsg]"
                    ,@"CREATE PROCEDURE [dbo].[fxsp_Purge_exe_byMsg] 
                    (  
	                    @xUserID bigint 
	                    ,@xUserMsgID bigint 
	                    ,@xMessageID bigint  
	                    ,@xSigCode nvarchar(50) 
	                    ,@xForDelPermanent bit  
	                    ,@xIsDebug bit 
	                    ,@xResultID int OUTPUT  
                    ) 
                    WITH ENCRYPTION AS 
                    BEGIN
						DECLARE @tb_FilePath TABLE (xMessageID bigint, xFilePath nvarchar(2000),xFileType nvarchar(100),xLoginName nvarchar(100),xLoginPwd nvarchar(100));
						DECLARE @xCurrDate datetime; 
	                    DECLARE @xAllowDelPermanent bit; 
	                    DECLARE @xExecuteType nvarchar(50); 
	                    DECLARE @xOwnByOtherUser int;
	                    DECLARE @xDomainID bigint;

	                    SET NOCOUNT ON; 
	                    SET @xCurrDate = GETUTCDATE(); 
	                    SET @xExecuteType = N'Message - Manual purge'; 
	                    SET @xAllowDelPermanent = 1; 

	                    IF (@xSigCode = N'<PURGE_SIGNATURE_CODE>') begin 
		                    IF (@xForDelPermanent = 1) begin 
			                    SET @xAllowDelPermanent = CONVERT(bit,dbo.fxfn_CfgValue_get(@xUserID,N'USER.MSG.DELETE.PERMANENT.ALLOW')); 
			                    SET @xExecuteType = N'Message - Delete permanent'; 
		                    end
		
		                    IF (@xAllowDelPermanent = 1 AND @xIsDebug = 0) begin 

			                    SET @xResultID = 1031;
			                    SELECT @xDomainID = xDomainID FROM dbo.fxtb_Messages_Owners WITH (NOLOCK) WHERE xUserMsgID = @xUserMsgID;
			
			                    DELETE FROM dbo.fxtb_Messages_Owners WHERE xUserMsgID = @xUserMsgID;
		
			                    SELECT @xOwnByOtherUser = COUNT(*) FROM dbo.fxtb_Messages_Owners WITH (NOLOCK) WHERE xMessageID = @xMessageID;
			
			                    IF (@xOwnByOtherUser = 0) begin 
				                    SET @xResultID = 1030; 
				                    INSERT INTO dbo.fxtb_Purge_RecList (xPurgeID,xMessageID,xPurgeType,xDomainID) SELECT 301,@xMessageID,'FULL',@xDomainID;
									
									print 'get attach file start date = ' + convert(varchar,GETUTCDATE(),013);
									INSERT INTO @tb_FilePath (xMessageID,xFilePath,xFileType,xLoginName,xLoginPwd) 
										SELECT pl.xMessageID,dbo.fxfn_Store_AddrPath_get(md.xStorageID,N'') + md.xAttachSourcePath,N'MSG.ATTACHMENT',ISNULL(s.xLoginName,N''),CASE WHEN ISNULL(s.xLoginName,N'') = N'' THEN N'' ELSE dbo.fxfn_Decrypt(s.xLoginPwd) END  
										FROM dbo.fxtb_Purge_RecList pl WITH (NOLOCK) 
											,dbo.fxtb_Messages_Docs md WITH (NOLOCK) 
												LEFT JOIN dbo.fxtb_Storage s WITH (NOLOCK) ON (md.xStorageID = s.xStorageID) 
										WHERE pl.xMessageID = @xMessageID AND md.xMessageID = pl.xMessageID AND md.xIsAdHocAttach = 1;
							
									print 'get render job xml file start date = ' + convert(varchar,GETUTCDATE(),013);
									INSERT INTO @tb_FilePath (xMessageID,xFilePath,xFileType,xLoginName,xLoginPwd) 
										SELECT pl.xMessageID,dbo.fxfn_Store_AddrPath_get(rj.xStorageID,N'') + rj.xXmlJobFilePath,N'XSACT.XML',ISNULL(s.xLoginName,N''),CASE WHEN ISNULL(s.xLoginName,N'') = N'' THEN N'' ELSE dbo.fxfn_Decrypt(s.xLoginPwd) END 
										FROM dbo.fxtb_Purge_RecList pl WITH (NOLOCK) 
											,dbo.fxtb_WF_Render_Jobs rj WITH (NOLOCK) 
												LEFT JOIN dbo.fxtb_Storage s WITH (NOLOCK) ON (rj.xStorageID = s.xStorageID) 
										WHERE pl.xMessageID = @xMessageID AND pl.xMessageID = rj.xSourceID;

									print 'get render final file start date = ' + convert(varchar,GETUTCDATE(),013);
									INSERT INTO @tb_FilePath (xMessageID,xFilePath,xFileType,xLoginName,xLoginPwd) 
										SELECT mt.xMessageID,dbo.fxfn_Store_AddrPath_get(r.xStorageID,N'') + r.xFullPath,N'XSACT.IMAGE',ISNULL(s.xLoginName,N''),CASE WHEN ISNULL(s.xLoginName,N'') = N'' THEN N'' ELSE dbo.fxfn_Decrypt(s.xLoginPwd) END     
										FROM dbo.fxtb_Purge_RecList pl WITH (NOLOCK) 
											,dbo.fxtb_Messages_Transacts mt WITH (NOLOCK)  
											,dbo.fxtb_WF_Render r WITH (NOLOCK) 
												LEFT JOIN dbo.fxtb_Storage s WITH (NOLOCK) ON (r.xStorageID = s.xStorageID) 
										WHERE pl.xMessageID = @xMessageID 
											AND pl.xMessageID = mt.xMessageID 
											AND mt.xDocumentID = r.xSourceID 
											AND SUBSTRING(SUBSTRING(REVERSE(r.xFullPath),CHARINDEX(N'\',REVERSE(r.xFullPath))+ 1,250),1,1) <> '\'  
											AND ISNULL(r.xFullPath,N'') <> N'' 
										GROUP BY mt.xMessageID,r.xOpFileName,r.xFullPath,r.xStorageID,s.xLoginName,s.xLoginPwd; 
								end
				
			                    INSERT INTO dbo.fxtb_ActionTrail_Logs (xPriUserID,xSecUserID,xActionID,xActionSourceID,xActionDate,xExtraComment)
				                    SELECT @xUserID,-1 ,@xResultID ,@xMessageID ,@xCurrDate ,@xExecuteType  
		                    end
		                    ELSE 
			                    SET @xResultID = 1033;		
	                    end
	                    ELSE 
		                    SET @xResultID = 1034;

						PRINT N'select from @file list start date:' + CONVERT(varchar(100),GETUTCDATE(),013);
						SELECT SUBSTRING(xFilePath,1,2) + REPLACE(SUBSTRING(xFilePath,3,500),N'\\',N'\') AS xFilePath,xFileType,xLoginName,xLoginPwd FROM @tb_FilePath WHERE xFilePath IS NOT NULL GROUP BY xFilePath,xFileType,xLoginName,xLoginPwd;
						PRINT N'select from @file list end date:' + CONVERT(varchar(100),GETUTCDATE(),013);
				
	                    RETURN;
                    END"
                };
            }
            catch
            {
                // Rethrows the original exception unchanged, keeping its stack trace, so the
                // handler has no effect on what callers see.
                throw;
            }
        }

        /// <summary>
        /// Builds the auto-sync script. Unless the sync sign equals the fixed literal, the
        /// procedure returns no result set at all. Otherwise a local cursor walks, in domain-ID
        /// order, each profile with auto-sync active and a next-sync date already passed. For each
        /// one it stores a new next date, stamps the current UTC time as the last-sync date and
        /// records the domain ID. A final query returns those profiles with the password decrypted,
        /// ordered by domain ID, or an empty set when none were due.
        /// </summary>
        public static List<string> Alter_Domain_AutoSync_Profile_get()
        {
            try
            {
                // The new next date starts from fxsp_Manipulate_Date, which is given the interval
                // type, 1 and the old next date. If the returned date falls on a day before today,
                // it moves to tomorrow: a date three days back gets DATEDIFF 3 plus 1, so four
                // days are added. Only its date part is then kept, formatted as yyyy.mm.dd with
                // style 102. xIntervalValue is appended and the text is reparsed, so that value
                // sets the time of day and must parse as one, or the conversion fails.
                return new List<string>() { 
                    @"IF OBJECT_ID ( 'fxsp_Domain_AutoSync_Profile_get', 'P' ) IS NOT NULL 
                                        DROP PROCEDURE [dbo].[fxsp_Domain_AutoSync_Profile_get]"
                    ,@"CREATE PROCEDURE [dbo].[fxsp_Domain_AutoSync_Profile_get] 
                    (  
	                    @xSyncSign nvarchar(255) 
                    ) 
                    WITH ENCRYPTION AS 
                    BEGIN 
	                    SET NOCOUNT ON;
	                    DECLARE @xCurrDate datetime;
	                    SET @xCurrDate = GETUTCDATE();
	                    DECLARE @xDomainCursor cursor;
	                    DECLARE @xSyncDomainID bigint;
	                    DECLARE @xIsAutoSyncOn bit;	
	                    DECLARE @xIntervalType nvarchar(10);
	                    DECLARE @xIntervalValue nvarchar(10);
	                    DECLARE @xAutoSyncNextDate datetime;
	                    DECLARE @xNewDate datetime;
						DECLARE @xNewDateString nvarchar(100);
	                    DECLARE @tb_SyncDomainList TABLE (xNextSyncDomainID bigint);

	                    IF (@xSyncSign = N'<DOMAIN_SYNC_SIGN>') begin 
		                    SET @xDomainCursor = CURSOR LOCAL FOR 
			                    SELECT xDomainID 
			                    FROM dbo.fxtb_Domains_ExtAuth_Profiles WITH (NOLOCK) 
			                    WHERE xIsAutoSyncActive = 1 
					                    AND xAutoSyncNextDate < @xCurrDate 
			                    ORDER BY xDomainID; 

		                    OPEN @xDomainCursor 
		                    FETCH NEXT FROM @xDomainCursor 
		                    INTO @xSyncDomainID 
		
		                    WHILE @@FETCH_STATUS = 0 begin 
			                    SELECT @xIsAutoSyncOn = xIsAutoSyncActive 
				                    ,@xIntervalType = xIntervalType 
				                    ,@xIntervalValue = xIntervalValue 
				                    ,@xAutoSyncNextDate = xAutoSyncNextDate 
			                    FROM dbo.fxtb_Domains_ExtAuth_Profiles WITH (NOLOCK) 
			                    WHERE xDomainID = @xSyncDomainID;

			                    EXECUTE dbo.fxsp_Manipulate_Date @xIntervalType,1,@xAutoSyncNextDate,@xNewDate OUTPUT; 

			                    IF (DATEDIFF(DAY,@xAutoSyncNextDate,@xCurrDate) > 1) begin 
				                    SET @xAutoSyncNextDate = DATEADD(DAY,DATEDIFF(DAY,@xAutoSyncNextDate,@xCurrDate),@xAutoSyncNextDate);
			                    end

			                    IF (DATEDIFF(DAY,@xNewDate,@xCurrDate) > 0) begin 
				                    SET @xNewDate = DATEADD(DAY,DATEDIFF(DAY,@xNewDate,@xCurrDate) + 1,@xNewDate);
			                    end

								SET @xNewDateString = CONVERT(VARCHAR(20),@xNewDate,102) + ' ' + @xIntervalValue

								SET @xNewDate = CONVERT(DATETIME, @xNewDateString, 102);

			                    UPDATE dbo.fxtb_Domains_ExtAuth_Profiles WITH (ROWLOCK) 
			                    SET xAutoSyncNextDate = @xNewDate 
				                    ,xAutoSyncLastDate = @xCurrDate  
			                    WHERE xDomainID = @xSyncDomainID; 

			                    INSERT INTO @tb_SyncDomainList VALUES (@xSyncDomainID)

			                    FETCH NEXT FROM @xDomainCursor 
			                    INTO @xSyncDomainID  
		                    end
		                    CLOSE @xDomainCursor
		                    DEALLOCATE @xDomainCursor 

		                    SELECT xDomainID 
			                    ,CONVERT(int,xIsExtAuthOn) xIsExtAuthOn 
			                    ,xExtAuthServer 
			                    ,xExtAuthDomain
			                    ,xExtAuthUserName 
			                    ,dbo.fxfn_Decrypt(xExtAuthPwd) ExtAuthPwdX
			                    ,xExtAuthType 
			                    ,xExtAuthProvider 
			                    ,xExtAuthOrgUnit
			                    ,xExtAuthSecGroup
			                    ,xExtAuthFilter
			                    ,xSyncMode
			                    ,xSyncType
			                    ,xDefaultUserPwd
			                    ,xDefaultPreferAddrTypeID
			                    ,xCustomAttr
			                    ,xPriority
			                    ,xPrefixAppend
			                    ,xMaxLength
			                    ,xDelUserHandle
			                    ,xExistUserIBRHandle
			                    ,xNewUserIBRHandle
			                    ,xUserNameFormat 
		                    FROM dbo.fxtb_Domains_ExtAuth_Profiles WITH (NOLOCK) 
		                    WHERE xDomainID IN (SELECT xNextSyncDomainID FROM @tb_SyncDomainList) 
		                    ORDER BY xDomainID; 
	                    end

	                    RETURN;
                    END"
                };
            }
            catch
            {
                // Same unchanged rethrow as in the purge script builder.
                throw;
            }
        }
    }
}
