/*
 * Builds lists of T-SQL batches that install five stored procedures: create, update and remove
 * procedures for custom header key-value rows tied to a template; a message purge procedure that
 * also returns the files to delete; and a procedure that switches two-factor settings for the
 * identity users of a domain or its child domains. Each method returns its own list, in which
 * every CREATE PROCEDURE entry comes right after an IF OBJECT_ID ... DROP entry. Running a list in
 * order therefore replaces any procedure that already has that name. The methods only build
 * strings and never open a connection themselves.
 */
using System.Linq;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;
using System.Data.Entity.Core.EntityClient;
using System.Data.SqlClient;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.EntityFramework;

using FENNOLIN.Entity;

namespace FENNOLIN.Migration.Helper
{
    public partial class SqlHelper_SP
    {
        public static List<string> Create_Template_CustomHeader_Create_Update_Remove()
        {
            List<string> sqlscript = new List<string>();

            #region fxsp_CustomHeader_cr
            // The drop is a separate entry because SQL Server requires CREATE PROCEDURE to be the
            // first statement in its batch. It must run before the create entry that follows, or
            // that create fails when the procedure already exists.
            sqlscript.Add(@"IF OBJECT_ID ( 'fxsp_CustomHeader_cr', 'P' ) IS NOT NULL 
                         DROP PROCEDURE [dbo].[fxsp_CustomHeader_cr]");

                // The result starts at 7034 and becomes 7035 only if the INSERT raises an error.
                // @@ERROR is read on the very next statement because every statement resets it. No
                // key of the new row is returned, only the result code.
                sqlscript.Add(@"CREATE PROCEDURE [dbo].[fxsp_CustomHeader_cr] 
            ( 	
	            @xTemplateID bigint
	            ,@xKey nvarchar(4000)
	            ,@xValue nvarchar(4000)
	            ,@xResultID int OUTPUT
            ) 
            AS 
            BEGIN 
	            SET NOCOUNT ON; 
	            DECLARE @xExist int;
	            SET @xResultID = 7034;

	            INSERT INTO dbo.fxtb_CustomHeader 
	            ( 
		            xTemplateID
		            ,xKey
		            ,xValue
	            ) 
	            VALUES 
	            ( 
		            @xTemplateID
		            ,@xKey
		            ,@xValue
	            ); 

	            IF (@@ERROR <> 0) begin
		            SET @xResultID = 7035; 
		            RETURN;
	            end

	            RETURN; 
            END");
            #endregion


            #region fxsp_CustomHeader_upd
            // This pair follows the same drop-then-create order, so the update procedure can be
            // reinstalled on a database that already has it.
            sqlscript.Add(@"IF OBJECT_ID ( 'fxsp_CustomHeader_upd', 'P' ) IS NOT NULL 
                         DROP PROCEDURE [dbo].[fxsp_CustomHeader_upd]");

            // Updates the key and value of the row whose xID matches, with row-level locking
            // requested. An xID that matches no row is not an error, so the result stays 7036 and
            // nothing changes. Only a statement error gives 7037.
            sqlscript.Add(@"CREATE PROCEDURE [dbo].[fxsp_CustomHeader_upd] 
                        ( 
	                        @xID bigint
	                        ,@xKey nvarchar(4000)
	                        ,@xValue nvarchar(4000)
	                        ,@xResultID int OUTPUT
                        ) 
                        AS 
                        BEGIN 
	                        SET NOCOUNT ON; 
	                        SET @xResultID = 7036;

	                        UPDATE dbo.fxtb_CustomHeader WITH (ROWLOCK)
	                        SET xKey = @xKey 
		                        ,xValue = @xValue
	                        WHERE xID = @xID;

	                        IF (@@ERROR <> 0) begin 
		                        SET @xResultID = 7037; 
	                        end

	                        RETURN;
                        END");
            #endregion


            #region fxsp_CustomHeader_rmv
            sqlscript.Add(@"IF OBJECT_ID ( 'fxsp_CustomHeader_rmv', 'P' ) IS NOT NULL 
                         DROP PROCEDURE [dbo].[fxsp_CustomHeader_rmv]");

            // Deletes by xID. As with the update, a missing xID leaves the result at 7038, and
            // 7039 is set only when the DELETE raises an error.
            sqlscript.Add(@"CREATE PROCEDURE [dbo].[fxsp_CustomHeader_rmv]
                        (
	                        @xID BIGINT 
	                        ,@xResultID int OUTPUT
                        ) 
                        AS 
                        BEGIN 
	                        SET NOCOUNT ON;
	                        SET @xResultID = 7038;
	
	                        DELETE FROM dbo.fxtb_CustomHeader WHERE xID = @xID;
	
	                        IF (@@ERROR <> 0) 
		                        SET @xResultID = 7039;
		
	                        RETURN;
                        END");
            #endregion

            // The list holds six strings, in drop, create order for cr, upd and rmv.
            return sqlscript;
        }

        public static List<string> Alter_Purge_exe_byMsg_ReturnMergeFilePath()
        {
            // Inside the allowed branch, the order of steps matters. xDomainID is read from the
            // owner row before that row is deleted, and the remaining owners are counted after the
            // delete, so a count of 0 means the caller was the last owner. Both 1031 and 1030 are
            // written to fxtb_ActionTrail_Logs together with @xExecuteType.
            try
            {
                // Merge files are named by transaction and not by document. ROW_NUMBER numbers a
                // message's merge documents 1, 2, 3 within each xMsgTransactID, ordered by
                // xMsgDocID. Example: document 55 has render path ...\55.tif, its transaction is
                // 9, and its first merge document has xFileNameExt .pdf. The .tif query then
                // yields ...\9_1.tif, and the .ext query yields ...\9_1.pdf. When the render row
                // has no xFullPath, the path is rebuilt as root\mask\ plus the yyyymmdd of the
                // transaction's xCrDate, then \9_1 plus the extension, and once more with .tif.
                List<string> sqlscript = new List<string>();

                // This pair also drops before creating, so the create batch can replace an
                // existing definition.
                sqlscript.Add(@"IF OBJECT_ID ( 'fxsp_Purge_exe_byMsg', 'P' ) IS NOT NULL 
                                        DROP PROCEDURE [dbo].[fxsp_Purge_exe_byMsg]");

                // Every file row comes from a join on fxtb_Purge_RecList, so rows exist only after
                // the insert just above them. Each path is the address from
                // fxfn_Store_AddrPath_get plus a stored relative path. The login comes from
                // fxtb_Storage through a LEFT JOIN, and the decrypted password is left empty when
                // there is no login name. The render queries skip paths whose last backslash is
                // doubled. For D:\a\b.tif, the reversed string fit.b\a\:D has its first backslash
                // at position 6. The next character is a, so the row is kept. For D:\a\\b.tif that
                // character is \, so the row is dropped.
                sqlscript.Add(@"CREATE PROCEDURE [dbo].[fxsp_Purge_exe_byMsg] 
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

									print 'get render temp merge file .tif start date = ' + convert(varchar,GETUTCDATE(),013);
									INSERT INTO @tb_FilePath (xMessageID,xFilePath,xFileType,xLoginName,xLoginPwd) 
										SELECT mt.xMessageID,  
											REPLACE(dbo.fxfn_Store_AddrPath_get(r.xStorageID,N'') + r.xFullPath, mt.xDocumentID, CAST(mt.xMsgTransactID as nvarchar(100)) + '_' + CAST(ROW_NUMBER() OVER(PARTITION BY mt.xMsgTransactID ORDER BY d.xMsgDocID) As nvarchar(max))) ,
											N'XSACT.MERGEDOC',ISNULL(s.xLoginName,N''),
											CASE WHEN ISNULL(s.xLoginName,N'') = N'' THEN N'' ELSE dbo.fxfn_Decrypt(s.xLoginPwd) END     
											FROM dbo.fxtb_Purge_RecList pl WITH (NOLOCK) 
												,dbo.fxtb_Messages_Transacts mt WITH (NOLOCK)  
												,dbo.fxtb_Messages_Docs d 
												,dbo.fxtb_WF_Render r WITH (NOLOCK) 
													LEFT JOIN dbo.fxtb_Storage s WITH (NOLOCK) ON (r.xStorageID = s.xStorageID) 
											WHERE pl.xMessageID = @xMessageID 
												AND pl.xMessageID = mt.xMessageID AND mt.xMsgTransactSeq IS NOT NULL
												AND mt.xDocumentID = r.xSourceID 
												AND pl.xMessageID = d.xMessageID AND d.xIsMerge = 1
												AND SUBSTRING(SUBSTRING(REVERSE(r.xFullPath),CHARINDEX(N'\',REVERSE(r.xFullPath))+ 1,250),1,1) <> '\'  
												AND ISNULL(r.xFullPath,N'') <> N'' 
											GROUP BY mt.xMessageID, mt.xMsgTransactID, d.xMsgDocID, r.xOpFileName,r.xFullPath, mt.xDocumentID, r.xStorageID,s.xLoginName,s.xLoginPwd; 

									print 'get render temp merge file .ext start date = ' + convert(varchar,GETUTCDATE(),013);
									INSERT INTO @tb_FilePath (xMessageID,xFilePath,xFileType,xLoginName,xLoginPwd)
										SELECT mt.xMessageID,  
										REPLACE(dbo.fxfn_Store_AddrPath_get(r.xStorageID,N'') + r.xFullPath,  CAST(mt.xDocumentID AS nvarchar(100)) + '.tif', CAST(mt.xMsgTransactID as nvarchar(100)) + '_' + CAST(ROW_NUMBER() OVER(PARTITION BY mt.xMsgTransactID ORDER BY d.xMsgDocID) As nvarchar(max)) + d.xFileNameExt) ,
										N'XSACT.MERGEDOC',ISNULL(s.xLoginName,N''),
										CASE WHEN ISNULL(s.xLoginName,N'') = N'' THEN N'' ELSE dbo.fxfn_Decrypt(s.xLoginPwd) END     
											FROM dbo.fxtb_Purge_RecList pl WITH (NOLOCK) 
												,dbo.fxtb_Messages_Transacts mt WITH (NOLOCK)  
												,dbo.fxtb_Messages_Docs d 
												,dbo.fxtb_WF_Render r WITH (NOLOCK) 
													LEFT JOIN dbo.fxtb_Storage s WITH (NOLOCK) ON (r.xStorageID = s.xStorageID) 
											WHERE pl.xMessageID = @xMessageID 
												AND pl.xMessageID = mt.xMessageID AND mt.xMsgTransactSeq IS NOT NULL
												AND mt.xDocumentID = r.xSourceID 
												AND pl.xMessageID = d.xMessageID AND d.xIsMerge = 1
												AND SUBSTRING(SUBSTRING(REVERSE(r.xFullPath),CHARINDEX(N'\',REVERSE(r.xFullPath))+ 1,250),1,1) <> '\'  
												AND ISNULL(r.xFullPath,N'') <> N'' 
											GROUP BY mt.xMessageID, mt.xMsgTransactID, d.xMsgDocID, d.xFileNameExt, r.xOpFileName,r.xFullPath, mt.xDocumentID, r.xStorageID,s.xLoginName,s.xLoginPwd; 
									
									print 'If not exist manually get render temp merge file .ext start date = ' + convert(varchar,GETUTCDATE(),013);
									INSERT INTO @tb_FilePath (xMessageID,xFilePath,xFileType,xLoginName,xLoginPwd)
										SELECT Distinct 
										mt.xMessageID, s.xAddrRootPath + '\' + s.xAddrMaskPath + '\' + CAST(CONVERT(CHAR(8),[mt].[xCrDate],112) As nvarchar(max)) + '\' +
										CAST(mt.xMsgTransactID AS nvarchar(100)) + '_' + CAST(ROW_NUMBER() OVER(PARTITION BY mt.xMsgTransactID ORDER BY d.xMsgDocID) As nvarchar(max)) + d.xFileNameExt,
										N'XSACT.MERGEDOC',ISNULL(s.xLoginName,N''),
										CASE WHEN ISNULL(s.xLoginName,N'') = N'' THEN N'' ELSE dbo.fxfn_Decrypt(s.xLoginPwd) END     
										FROM dbo.fxtb_Purge_RecList pl WITH (NOLOCK) 
										,dbo.fxtb_Messages_Docs d WITH (NOLOCK) 
										,dbo.fxtb_Messages_Transacts mt WITH (NOLOCK)  
										,dbo.fxtb_WF_Render r WITH (NOLOCK) 
										LEFT JOIN dbo.fxtb_Storage s WITH (NOLOCK) ON (r.xStorageID = s.xStorageID) 
										WHERE pl.xMessageID = @xMessageID 
											AND pl.xMessageID = mt.xMessageID  AND mt.xMsgTransactSeq IS NOT NULL
											AND mt.xDocumentID = r.xSourceID 
											AND pl.xMessageID = d.xMessageID AND d.xIsMerge = 1
											AND ISNULL(r.xFullPath,N'') = N'' 

									INSERT INTO @tb_FilePath (xMessageID,xFilePath,xFileType,xLoginName,xLoginPwd)
										SELECT Distinct 
										mt.xMessageID, s.xAddrRootPath + '\' + s.xAddrMaskPath + '\' + CAST(CONVERT(CHAR(8),[mt].[xCrDate],112) As nvarchar(max)) + '\' +
										CAST(mt.xMsgTransactID AS nvarchar(100)) + '_' + CAST(ROW_NUMBER() OVER(PARTITION BY mt.xMsgTransactID ORDER BY d.xMsgDocID) As nvarchar(max)) + '.tif',
										N'XSACT.MERGEDOC',ISNULL(s.xLoginName,N''),
										CASE WHEN ISNULL(s.xLoginName,N'') = N'' THEN N'' ELSE dbo.fxfn_Decrypt(s.xLoginPwd) END     
										FROM dbo.fxtb_Purge_RecList pl WITH (NOLOCK) 
										,dbo.fxtb_Messages_Docs d WITH (NOLOCK) 
										,dbo.fxtb_Messages_Transacts mt WITH (NOLOCK)  
										,dbo.fxtb_WF_Render r WITH (NOLOCK) 
										LEFT JOIN dbo.fxtb_Storage s WITH (NOLOCK) ON (r.xStorageID = s.xStorageID) 
										WHERE pl.xMessageID = @xMessageID 
											AND pl.xMessageID = mt.xMessageID  AND mt.xMsgTransactSeq IS NOT NULL
											AND mt.xDocumentID = r.xSourceID 
											AND pl.xMessageID = d.xMessageID AND d.xIsMerge = 1
											AND ISNULL(r.xFullPath,N'') = N''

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
                    END");

                // Every path through the procedure ends with one result set from @tb_FilePath,
                // which is empty unless the message was queued. The first two characters are kept
                // as they are, so a leading \\ survives. Doubled backslashes after them collapse,
                // so \\srv\\share\x.tif becomes \\srv\share\x.tif. Only the first 502 characters
                // are kept, null paths are left out, and GROUP BY removes rows that are identical
                // before this cleanup.
                return sqlscript;
            }
            catch { throw; }
        }

        /// <summary>
        /// Returns the drop/create pair for fxsp_idusers_upd_twofactorenabled. That procedure turns
        /// two-factor sign-in on or off for rows of fxtb_iDUsers that are linked through
        /// fxtb_Users.xUID to a domain.
        /// </summary>
        public static List<string> Create_IdUsers_Upd_TwoFactorEnabled()
        {
            List<string> sqlscript = new List<string>();

            // This drop entry must run before the create entry, since the create has to start its
            // own batch.
            sqlscript.Add(@"IF OBJECT_ID ('[fxsp_idusers_upd_twofactorenabled]', 'P' ) IS NOT NULL 
										DROP PROCEDURE [dbo].[fxsp_idusers_upd_twofactorenabled]");

            // With @xIncludeSubDomain = 0, only users whose own xDomainID equals @xDomainID
            // change, giving 276, or 277 on error. Otherwise the users of every child domain
            // listed under @xDomainID in fxtb_Domains_Joints change, giving 278, or 279 on error.
            // Enabling sets the provider on users that are off. In the child-domain branch, it
            // also reaches users already on whose GoogleAuthSecretKey is null or empty. Disabling
            // touches only users that are on, and clears their provider and secret key. @@ERROR
            // reflects the UPDATE that just ran.
            sqlscript.Add(@"CREATE PROCEDURE [dbo].[fxsp_idusers_upd_twofactorenabled] 
				(
					 @xDomainID bigint 
					,@xTwoFactorEnabled bit
					,@xTwoFactorProvider nvarchar(4000) 
					,@xIncludeSubDomain bit 
					,@xResultID int OUTPUT 
				)
				WITH ENCRYPTION AS
				BEGIN 
					SET @xResultID = 279;

					IF (@xIncludeSubDomain = 0)  
					BEGIN 
						SET @xResultID = 276;
				
						IF (@xTwoFactorEnabled = 1)  
						BEGIN
							Update A
								SET TwoFactorEnabled = @xTwoFactorEnabled,
									TwoFactorProvider = @xTwoFactorProvider
							FROM [dbo].[fxtb_iDUsers] A
							INNER JOIN [dbo].[fxtb_Users] B ON A.Id = B.xUID
								WHERE B.xDomainID = @xDomainID AND TwoFactorEnabled = 0
						END
						ELSE BEGIN
							Update A
								SET TwoFactorEnabled = @xTwoFactorEnabled,
									TwoFactorProvider = NULL,
									GoogleAuthSecretKey = NULL
							FROM [dbo].[fxtb_iDUsers] A
							INNER JOIN [dbo].[fxtb_Users] B ON A.Id = B.xUID
								WHERE B.xDomainID = @xDomainID AND TwoFactorEnabled = 1
						END
						
						IF (@@Error <> 0) 
							SET @xResultID = 277;
					END
					ELSE BEGIN
						SET @xResultID = 278;
				
						IF (@xTwoFactorEnabled = 1)  
						BEGIN
							Update A
								SET TwoFactorEnabled = @xTwoFactorEnabled,
									TwoFactorProvider = @xTwoFactorProvider
									FROM [dbo].[fxtb_iDUsers] A
									INNER JOIN [dbo].[fxtb_Users] B ON A.Id = B.xUID
									WHERE B. xDomainID IN (SELECT xJntChildDomainID FROM dbo.fxtb_Domains_Joints WITH (NOLOCK) WHERE xJntParentDomainID = @xDomainID) 
										AND (A.TwoFactorEnabled = 0 OR 
											(A.TwoFactorEnabled = 1 AND (A.GoogleAuthSecretKey IS NULL OR  A.GoogleAuthSecretKey = '')))
						END
						ELSE BEGIN
							Update A
								SET TwoFactorEnabled = @xTwoFactorEnabled,
									TwoFactorProvider = NULL,
									GoogleAuthSecretKey = NULL
							FROM [dbo].[fxtb_iDUsers] A
							INNER JOIN [dbo].[fxtb_Users] B ON A.Id = B.xUID
								WHERE B. xDomainID IN (SELECT xJntChildDomainID FROM dbo.fxtb_Domains_Joints WITH (NOLOCK) WHERE xJntParentDomainID = @xDomainID) AND TwoFactorEnabled = 1
						END

						IF (@@Error <> 0) 
							SET @xResultID = 279;
					END

				END");

            // The list holds two strings, drop then create.
            return sqlscript;
        }
	}
}
