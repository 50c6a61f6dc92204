/*
 * Builds T-SQL migration statements as strings and returns them singly or in lists; nothing here
 * opens a connection or runs SQL. The statements seed configuration keys for message download,
 * print, image viewing, preferred file format and email sending, and add action trail entries, a
 * token query and a new onboarding table. Most of them can be re-run without adding duplicate rows
 * because they use IF NOT EXISTS, a NOT IN subquery or an IS NULL filter. Each column-adding
 * statement must run before its matching set statement, because that UPDATE names the new column.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FENNOLIN.Migration.Helper
{
    public static partial class SqlHelper
    {
        /// <summary>
        /// The guard matches both ID 7019 and the title, so an existing row with ID 7019 under a
        /// different title does not stop the insert.
        /// </summary>
        public static string ActionTrail_Refs_Seed01()
        {
            return @"IF NOT EXISTS(SELECT 1 FROM dbo.fxtb_ActionTrail_Refs WHERE xActionID = 7019 AND xActionTitle = 'Resend All Notifications')
                    BEGIN
                     INSERT INTO dbo.fxtb_ActionTrail_Refs(xActionID, xAnyError, xActionGrp, xActionTitle, xActionMessage, xActionDesc, xNoteTempl, xActionSourceType)
                     VALUES (7019, 0, 'Delegation', 'Resend All Notifications', 'Action executed.', 'Delegatee resends all notification deliveries.', '', 501)
                    END";
        }

        /// <summary>
        /// Each of the seven user IDs is expanded into seven guarded inserts by the helper below,
        /// and SelectMany flattens them into 49 strings, grouped per user in array order.
        /// </summary>
        public static List<string> SeedEmailSendUsersConfigForSystemUsers() =>
            new[] { "2114", "2002", "2003", "2004", "2005", "2006", "2007" }
                .SelectMany(INSERT_EMAIL_SEND_USERS_CONFIG_SYSTEM_USER)
                .ToList();

        /// <summary>
        /// Moves nine EMAIL.SEND keys of domain 1110 into category 1. These are plain updates, so
        /// they change only rows that already exist, insert nothing, and leave the same result when
        /// repeated.
        /// </summary>
        public static List<string> Domain_Cfg_Alter_EmailSend() =>
            new List<string>
            {
            @"update fxtb_Domains_Cfg set xConfigCatgID = 1 where xDomainID = 1110 and xConfigID = N'EMAIL.SEND.AUTH.PWD'",
            @"update fxtb_Domains_Cfg set xConfigCatgID = 1 where xDomainID = 1110 and xConfigID = N'EMAIL.SEND.AUTH.USERNAME'",
            @"update fxtb_Domains_Cfg set xConfigCatgID = 1 where xDomainID = 1110 and xConfigID = N'EMAIL.SEND.DEFAULT.CREDENTIAL.ON'",
            @"update fxtb_Domains_Cfg set xConfigCatgID = 1 where xDomainID = 1110 and xConfigID = N'EMAIL.SEND.DELIVERY.METHOD'",
            @"update fxtb_Domains_Cfg set xConfigCatgID = 1 where xDomainID = 1110 and xConfigID = N'EMAIL.SEND.PICKUP.LOCATION'",
            @"update fxtb_Domains_Cfg set xConfigCatgID = 1 where xDomainID = 1110 and xConfigID = N'EMAIL.SEND.PORT'",
            @"update fxtb_Domains_Cfg set xConfigCatgID = 1 where xDomainID = 1110 and xConfigID = N'EMAIL.SEND.SERVER'",
            @"update fxtb_Domains_Cfg set xConfigCatgID = 1 where xDomainID = 1110 and xConfigID = N'EMAIL.SEND.SSL.ON'",
            @"update fxtb_Domains_Cfg set xConfigCatgID = 1 where xDomainID = 1110 and xConfigID = N'EMAIL.SEND.TIMEOUT'"
            };

        /// <summary>
        /// The ID is interpolated unquoted into the SQL text, so it must be a numeric literal; each
        /// key is inserted as unset (xIsSet 0) with an empty value, and only when that user lacks
        /// the key.
        /// </summary>
        private static List<string> INSERT_EMAIL_SEND_USERS_CONFIG_SYSTEM_USER(string userId) =>
            new List<string>
            {
            $@"IF NOT EXISTS (SELECT * FROM fxtb_Users_Cfg WHERE xUserID={userId} AND xConfigID='EMAIL.SEND.AUTH.PWD') 
                                        INSERT INTO fxtb_Users_Cfg (xUserId, xConfigID, xIsSet, xValue) VALUES ({userId}, 'EMAIL.SEND.AUTH.PWD', 0, '')",
            $@"IF NOT EXISTS (SELECT * FROM fxtb_Users_Cfg WHERE xUserID={userId} AND xConfigID='EMAIL.SEND.AUTH.USERNAME') 
                                        INSERT INTO fxtb_Users_Cfg (xUserId, xConfigID, xIsSet, xValue) VALUES ({userId}, 'EMAIL.SEND.AUTH.USERNAME', 0, '')",
            $@"IF NOT EXISTS (SELECT * FROM fxtb_Users_Cfg WHERE xUserID = {userId} AND xConfigID = 'EMAIL.SEND.DEFAULT.CREDENTIAL.ON')
                                        INSERT INTO fxtb_Users_Cfg(xUserId, xConfigID, xIsSet, xValue) VALUES({userId}, 'EMAIL.SEND.DEFAULT.CREDENTIAL.ON', 0, '')",
            $@"IF NOT EXISTS (SELECT * FROM fxtb_Users_Cfg WHERE xUserID = {userId} AND xConfigID = 'EMAIL.SEND.PORT')
                                        INSERT INTO fxtb_Users_Cfg(xUserId, xConfigID, xIsSet, xValue) VALUES({userId}, 'EMAIL.SEND.PORT', 0, '')",
            $@"IF NOT EXISTS (SELECT * FROM fxtb_Users_Cfg WHERE xUserID = {userId} AND xConfigID = 'EMAIL.SEND.SERVER')
                                        INSERT INTO fxtb_Users_Cfg(xUserId, xConfigID, xIsSet, xValue) VALUES({userId}, 'EMAIL.SEND.SERVER', 0, '')",
            $@"IF NOT EXISTS (SELECT * FROM fxtb_Users_Cfg WHERE xUserID = {userId} AND xConfigID = 'EMAIL.SEND.SSL.ON')
                                        INSERT INTO fxtb_Users_Cfg(xUserId, xConfigID, xIsSet, xValue) VALUES({userId}, 'EMAIL.SEND.SSL.ON', 0, '')",
            $@"IF NOT EXISTS (SELECT * FROM fxtb_Users_Cfg WHERE xUserID = {userId} AND xConfigID = 'EMAIL.SEND.TIMEOUT')
                                        INSERT INTO fxtb_Users_Cfg(xUserId, xConfigID, xIsSet, xValue) VALUES({userId}, 'EMAIL.SEND.TIMEOUT', 0, '')"
            };

        /// <summary>
        /// Has no existence guard, so running it when fxtb_Onboarding already exists makes SQL
        /// Server raise an error; xId is the only column declared NOT NULL.
        /// </summary>
        public static string Onboarding_Create()
        {
            return @"CREATE TABLE [dbo].[fxtb_Onboarding](
	                    [xId] [nvarchar](200) NOT NULL,
	                    [xName] [nvarchar](200) NULL,
	                    [xDomainID] [bigint] NULL,
	                    [xDomainName] [nvarchar](100) NULL,
	                    [xTTL] [int] NULL,
	                    [xDateCreated] [datetime] NULL,
	                    [xLink] [nvarchar](1000) NULL
                    ) ON [PRIMARY]";
        }

        /// <summary>
        /// Picks every domain that already has at least one row in fxtb_Domains_Cfg, collapses it
        /// to one row with GROUP BY, and drops domains that already hold the key. For example, if
        /// domains 5 and 9 have rows and only 9 has USER.MSG.DOWNLOAD, one row is added for 5 with
        /// value '1'. A domain with no config rows at all gets nothing.
        /// </summary>
        public static string Domains_Cfg_User_Msg_Download_Records()
        {
            return @"INSERT INTO [dbo].[fxtb_Domains_Cfg] (xDomainID,xConfigID,xIsSet,xValue,xConfigCatgID, xIsDomainOverWrite) 
                        SELECT xDomainID, N'USER.MSG.DOWNLOAD', 0, N'1', 1, 0 FROM [dbo].[fxtb_Domains_Cfg] 
                        WHERE xDomainID NOT IN (SELECT xDomainID FROM [dbo].[fxtb_Domains_Cfg] WHERE xConfigID = 'USER.MSG.DOWNLOAD')
                        GROUP BY xDomainID;";
        }

        /// <summary>
        /// Same pattern as the user download key, but the domain-level key is written with category
        /// 0 and defaults to '0', while the user-level keys use category 1.
        /// </summary>
        public static string Domains_Cfg_Domain_Msg_Print_Records()
        {
            return @"INSERT INTO [dbo].[fxtb_Domains_Cfg] (xDomainID,xConfigID,xIsSet,xValue,xConfigCatgID, xIsDomainOverWrite) 
                SELECT xDomainID, N'DOMAIN.MSG.PRINT', 0, N'0', 0, 0 FROM [dbo].[fxtb_Domains_Cfg] 
                WHERE xDomainID NOT IN (SELECT xDomainID FROM [dbo].[fxtb_Domains_Cfg] WHERE xConfigID = 'DOMAIN.MSG.PRINT')
                GROUP BY xDomainID;";
        }

        /// <summary>
        /// Default '0' with category 1; domains that already have USER.MSG.PRINT keep their current
        /// row and value.
        /// </summary>
        public static string Domains_Cfg_User_Msg_Print_Records()
        {
            return @"INSERT INTO [dbo].[fxtb_Domains_Cfg] (xDomainID,xConfigID,xIsSet,xValue,xConfigCatgID, xIsDomainOverWrite) 
                        SELECT xDomainID, N'USER.MSG.PRINT', 0, N'0', 1, 0 FROM [dbo].[fxtb_Domains_Cfg] 
                        WHERE xDomainID NOT IN (SELECT xDomainID FROM [dbo].[fxtb_Domains_Cfg] WHERE xConfigID = 'USER.MSG.PRINT')
                        GROUP BY xDomainID;";
        }

        /// <summary>
        /// Works like the domain version but over fxtb_Users_Cfg, so only users who already have at
        /// least one config row receive USER.MSG.DOWNLOAD, set to '1'.
        /// </summary>
        public static string Users_Cfg_User_Msg_Download_Records()
        {
            return @"INSERT INTO [dbo].[fxtb_Users_Cfg] ([xUserID], [xConfigID], [xIsSet], [xValue]) 
                        SELECT [xUserID], N'USER.MSG.DOWNLOAD', 0, N'1' FROM [dbo].[fxtb_Users_Cfg] 
                        WHERE [xUserID] NOT IN (SELECT [xUserID] FROM [dbo].[fxtb_Users_Cfg] WHERE xConfigID = 'USER.MSG.DOWNLOAD')
                        GROUP BY [xUserID];";
        }

        /// <summary>
        /// Default '0'; GROUP BY keeps a user with many config rows from getting more than one new
        /// row.
        /// </summary>
        public static string Users_Cfg_User_Msg_Print_Records()
        {
            return @"INSERT INTO [dbo].[fxtb_Users_Cfg] ([xUserID], [xConfigID], [xIsSet], [xValue]) 
                        SELECT [xUserID], N'USER.MSG.PRINT', 0, N'0' FROM [dbo].[fxtb_Users_Cfg] 
                        WHERE [xUserID] NOT IN (SELECT [xUserID] FROM [dbo].[fxtb_Users_Cfg] WHERE xConfigID = 'USER.MSG.PRINT')
                        GROUP BY [xUserID];";
        }

        /// <summary>
        /// The sys.columns check makes a second run a no-op; the column is nullable, so existing
        /// rows start as NULL until the matching set statement fills them.
        /// </summary>
        public static string Delg_Profile_Cfgs_Add_xDownload_Column()
        {
            return @"IF NOT EXISTS (SELECT * FROM sys.columns WHERE  object_id = OBJECT_ID(N'[dbo].[fxtb_Delg_Profile_Cfg]') AND name = 'xDownload')
	                ALTER TABLE [dbo].[fxtb_Delg_Profile_Cfg]
	                ADD [xDownload] bit NULL";
        }

        /// <summary>
        /// Must run after the column is added; only NULLs are replaced, so rows already set to 0
        /// keep that value.
        /// </summary>
        public static string Delg_Profile_Cfgs_Set_xDownload_Column()
        {
            return @"UPDATE fxtb_Delg_Profile_Cfg
                SET xDownload = 1
                WHERE xDownload IS NULL";
        }

        /// <summary>
        /// Domain-level download key with category 0 and default '1'; skips domains that already
        /// have it.
        /// </summary>
        public static string Domains_Cfg_Domain_Msg_Download_Records()
        {
            return @"INSERT INTO [dbo].[fxtb_Domains_Cfg] (xDomainID,xConfigID,xIsSet,xValue,xConfigCatgID, xIsDomainOverWrite) 
                SELECT xDomainID, N'DOMAIN.MSG.DOWNLOAD', 0, N'1', 0, 0 FROM [dbo].[fxtb_Domains_Cfg] 
                WHERE xDomainID NOT IN (SELECT xDomainID FROM [dbo].[fxtb_Domains_Cfg] WHERE xConfigID = 'DOMAIN.MSG.DOWNLOAD')
                GROUP BY xDomainID;";
        }

        /// <summary>
        /// xAnyError is 1 here, unlike the successful entries in this file; the guard checks ID
        /// 1100 together with the title.
        /// </summary>
        public static string ActionTrail_Refs_Message_Assign_Failed()
        {
            return @"IF NOT EXISTS(SELECT 1 FROM dbo.fxtb_ActionTrail_Refs WHERE xActionID = 1100 AND xActionTitle = 'Assign Message')
                    BEGIN
                        INSERT INTO dbo.fxtb_ActionTrail_Refs(xActionID, xAnyError, xActionGrp, xActionTitle, xActionMessage, xActionDesc, xNoteTempl, xActionSourceType)
                            VALUES (1100, 1, 'Message', 'Assign Message', 'Failed. System internal error.', 'Failed to assign message due to message locate in user personal folder.', '', 501)
                    END";
        }

        /// <summary>
        /// Returns a one-item list. The ? stays part of the stored query text and is not bound
        /// here; if no token row has this ID, the update changes nothing.
        /// </summary>
        public static List<string> Tokens_Seed_Update_Message_Approval_Desc()
        {
            return new List<string>()
            {
                @"UPDATE [dbo].[fxtb_Tokens]
                    SET xSQL = 'SELECT DISTINCT xDesc FROM dbo.fxtb_ApprovalReqList WITH (NOLOCK) WHERE xMessageID = ?'
                    WHERE xTokenID = 'MESSAGE.APPROVAL.DESC'"
            };
        }

        /// <summary>
        /// Same guarded pattern as the xDownload column: a re-run is a no-op and existing rows get
        /// NULL.
        /// </summary>
        public static string Delg_Profile_Cfgs_Add_xViewImage_Column()
        {
            return @"IF NOT EXISTS (SELECT * FROM sys.columns WHERE  object_id = OBJECT_ID(N'[dbo].[fxtb_Delg_Profile_Cfg]') AND name = 'xViewImage')
	                ALTER TABLE [dbo].[fxtb_Delg_Profile_Cfg]
	                ADD [xViewImage] bit NULL";
        }

        /// <summary>
        /// Run after the column exists; only NULL entries become 1, so values set explicitly are
        /// kept.
        /// </summary>
        public static string Delg_Profile_Cfgs_Set_xViewImage_Column()
        {
            return @"UPDATE fxtb_Delg_Profile_Cfg
                SET xViewImage = 1
                WHERE xViewImage IS NULL";
        }
        
        /// <summary>
        /// The guard checks only ID 7021, not the title, so any existing row with that ID blocks
        /// the insert.
        /// </summary>
        public static string ActionTrail_Refs_Annotation_Seed()
        {
            return @"IF NOT EXISTS(SELECT 1 FROM [dbo].[fxtb_ActionTrail_Refs] WITH(NOLOCK) WHERE xActionID = 7021)
                BEGIN
                INSERT INTO [dbo].[fxtb_ActionTrail_Refs] ([xActionID], [xAnyError], [xActionGrp], [xActionTitle], [xActionMessage], [xActionDesc], [xNoteTempl], [xActionSourceType]) VALUES (7021, 0, N'Message', N'Annotate Message', N'Successful.', N'', N'', 501)
                END";
        }

        /// <summary>
        /// Seeds 'PDF' as the default with category 1 for each domain that has config rows but
        /// lacks the key.
        /// </summary>
        public static string Domains_Cfg_User_Prefer_File_Format()
        {
            return @"INSERT INTO [dbo].[fxtb_Domains_Cfg] (xDomainID,xConfigID,xIsSet,xValue,xConfigCatgID, xIsDomainOverWrite) 
                        SELECT xDomainID, N'USER.PREFER.FILE.FORMAT', 0, N'PDF', 1, 0 FROM [dbo].[fxtb_Domains_Cfg] 
                        WHERE xDomainID NOT IN (SELECT xDomainID FROM [dbo].[fxtb_Domains_Cfg] WHERE xConfigID = 'USER.PREFER.FILE.FORMAT')
                        GROUP BY xDomainID;";
        }

        /// <summary>
        /// Seeds 'PDF' for each user with at least one config row who lacks the key; existing
        /// preferences are not overwritten.
        /// </summary>
        public static string Users_Cfg_User_Prefer_File_Format()
        {
            return @"INSERT INTO [dbo].[fxtb_Users_Cfg] ([xUserID], [xConfigID], [xIsSet], [xValue]) 
                        SELECT [xUserID], N'USER.PREFER.FILE.FORMAT', 0, N'PDF' FROM [dbo].[fxtb_Users_Cfg] 
                        WHERE [xUserID] NOT IN (SELECT [xUserID] FROM [dbo].[fxtb_Users_Cfg] WHERE xConfigID = 'USER.PREFER.FILE.FORMAT')
                        GROUP BY [xUserID];";
        }
    }
}
