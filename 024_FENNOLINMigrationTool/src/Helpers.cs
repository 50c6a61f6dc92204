/*
 * Builds SQL statement text and hands out fixed lists of database object names for a database
 * migration; no method here runs SQL, each returns a string or array for the caller to execute.
 * The user queries read legacy users with their passwords passed through fxfn_Decrypt and a
 * resolved e-mail address. HashPassword and GenerateGuid produce the values that the identity
 * inserts store. Values spliced into literal SQL go through Escape, which doubles single quotes.
 * The only shared state is the private static name arrays, and callers receive them only as
 * copies.
 */
using FENNOLIN.MigrationTool.Models;
using Microsoft.AspNet.Identity;
using System;
using System.Data.SqlClient;

namespace FENNOLIN.MigrationTool
{
	public static class Helpers
	{
        /// <summary>
        /// Parameterized form of the identity user insert: the caller binds the id, e-mail, hash,
        /// stamp and user name, while EmailConfirmed = 1, PhoneNumberConfirmed = 0,
        /// TwoFactorEnabled = 0, LockoutEnabled = 1 and AccessFailedCount = 0 are fixed for every
        /// row.
        /// </summary>
        public const string IdentityStatement = @"INSERT INTO [dbo].[fxtb_iDUsers] ([Id],[Email],[EmailConfirmed],[PasswordHash],[SecurityStamp],[PhoneNumberConfirmed],[TwoFactorEnabled],[LockoutEnabled],[AccessFailedCount],[UserName])
                                                     VALUES (@xUID, @xEmailAddress, 1, @xHashedPassword, @xSecurityStamp, 0, 0, 1, 0, @xUsername)";

        /// <summary>
        /// Each of the 31 columns has a parameter with the same name prefixed by @, in the same
        /// order, so a command must supply all 31 values or SQL Server rejects the statement.
        /// </summary>
        public const string DirSyncCreate = @"
            INSERT INTO [dbo].[fxtb_Domains_Sync_Records]
                       ([xUserID]
                       ,[xSyncDomainID]
                       ,[xSyncInitiateBy]
                       ,[xSyncStartDate]
                       ,[xSyncEndDate]
                       ,[xSyncServer]
                       ,[xSyncDomain]
                       ,[xSyncOrgUnit]
                       ,[xSyncSecGroup]
                       ,[xSyncFilter]
                       ,[xSyncDefaultPwd]
                       ,[xSyncUserName]
                       ,[xSyncAuthType]
                       ,[xSyncProvider]
                       ,[xSyncStatus]
                       ,[xSyncMode]
                       ,[xSyncType]
                       ,[xIsIncludeSubDomain]
                       ,[xDefaultPreferAddrTypeID]
                       ,[xIntervalType]
                       ,[xIntervalValue]
                       ,[xCustomAttr]
                       ,[xPriority]
                       ,[xPrefixAppend]
                       ,[xMaxLength]
                       ,[xNewUserIBRHandle]
                       ,[xExistUserIBRHandle]
                       ,[xDelUserHandle]
                       ,[xDelDomainHandle]
                       ,[xUserNameFormat]
                       ,[xErrorInfo])
                 VALUES
                       (@xUserID
                       ,@xSyncDomainID
                       ,@xSyncInitiateBy
                       ,@xSyncStartDate
                       ,@xSyncEndDate
                       ,@xSyncServer
                       ,@xSyncDomain
                       ,@xSyncOrgUnit
                       ,@xSyncSecGroup
                       ,@xSyncFilter
                       ,@xSyncDefaultPwd
                       ,@xSyncUserName
                       ,@xSyncAuthType
                       ,@xSyncProvider
                       ,@xSyncStatus
                       ,@xSyncMode
                       ,@xSyncType
                       ,@xIsIncludeSubDomain
                       ,@xDefaultPreferAddrTypeID
                       ,@xIntervalType
                       ,@xIntervalValue
                       ,@xCustomAttr
                       ,@xPriority
                       ,@xPrefixAppend
                       ,@xMaxLength
                       ,@xNewUserIBRHandle
                       ,@xExistUserIBRHandle
                       ,@xDelUserHandle
                       ,@xDelDomainHandle
                       ,@xUserNameFormat
                       ,@xErrorInfo)";

        /// <summary>
        /// Format "N" gives 32 hex digits with no hyphens, the same shape that BulkFieldUpdate
        /// produces in SQL from NEWID().
        /// </summary>
        public static string GenerateGuid()
        {
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// The inner join matches legacy roles to identity roles by name, so a legacy role with no
        /// identity role of the same name is left out; each row maps a legacy xRoleID to the
        /// identity role Id.
        /// </summary>
        public static string GetUsersIdentityRoles()
		{
            return @"
                                                SELECT [idr].[Id], [r].[xRoleID], [r].[xRoleName]
                                                FROM[dbo].[fxtb_Users_Roles] [r]
                                                INNER JOIN[dbo].[fxtb_iDRoles] [idr] ON[idr].[Name] = [r].[xRoleName]";
        }

        public static string GetUsersRoles()
        {
            return @"SELECT * FROM[dbo].[fxtb_Users_Roles]";
        }

        public static string GetDomains()
		{
            return @"SELECT [xDomainID] FROM [dbo].[fxtb_Domains]";
        }

        public static string GetMessages()
		{
            return @"SELECT [xMessageID] FROM [dbo].[fxtb_Messages]";
        }

        /// <summary>
        /// Both arguments are inserted as given, so DropObject("VIEW", "[dbo].[Route_OB]") yields
        /// "DROP VIEW [dbo].[Route_OB]" and any bracketing or schema must already be in toDelete.
        /// </summary>
        public static string DropObject(string type, string toDelete)
		{
            return $"DROP {type} {toDelete}";
        }

        /// <summary>
        /// The e-mail is the first primary address of type 1 among the user's self-contact
        /// addresses; TOP (1) has no ORDER BY, so which of several matches wins is not fixed, and
        /// when none exists the user name plus a fixed domain suffix is used instead.
        /// </summary>
        public static string GetUsersInfo()
		{
            return @"SELECT 
	                    users.[xUserID] AS [UserId],
	                    users.[xDomainID] AS [DomainId],
	                    users.[xUserName] AS [UserName],
	                    users.[xRoleID] AS [RoleId],
						users.[xUserTypeID] AS [UserTypeID],
	                    [dbo].[fxfn_Decrypt](users.[xUserPwd]) AS [Password],
	                    CAST(ISNULL((SELECT TOP (1) [xDisplayAddress] AS [DisplayAddress]
			                    FROM [dbo].[fxtb_Contact_Addresses] 
			                    WHERE [xContactID] 
				                    IN (SELECT xContactID 
					                    FROM [dbo].[fxtb_Contacts] 
					                    WHERE [xUserId] = users.[xUserID] AND [xIsSelfContact] = 1) 
		                    AND [xAddressTypeID] = 1 AND [xIsPrimary] = 1),  users.[xUserName]+'@mailhost.example') AS NVARCHAR(255)) AS [EmailAddress]
                    FROM [dbo].[fxtb_Users] users";
        }

        /// <summary>
        /// Same columns as GetUsersInfo, limited to user type 1 rows whose xUID is still NULL, so
        /// once a user's xUID is filled in, later runs no longer return that user.
        /// </summary>
        public static string GetNotMigratedUsersInfo()
        {
            return @"SELECT 
	                    users.[xUserID] AS [UserId],
	                    users.[xDomainID] AS [DomainId],
	                    users.[xUserName] AS [UserName],
	                    users.[xRoleID] AS [RoleId],
	                    users.[xUserTypeID] AS [UserTypeID],
	                    [dbo].[fxfn_Decrypt](users.[xUserPwd]) AS [Password],
	                    CAST(ISNULL((SELECT TOP (1) [xDisplayAddress] AS [DisplayAddress]
			                    FROM [dbo].[fxtb_Contact_Addresses] 
			                    WHERE [xContactID] 
				                    IN (SELECT xContactID 
					                    FROM [dbo].[fxtb_Contacts] 
					                    WHERE [xUserId] = users.[xUserID] AND [xIsSelfContact] = 1) 
		                    AND [xAddressTypeID] = 1 AND [xIsPrimary] = 1),  users.[xUserName]+'@mailhost.example') AS NVARCHAR(255)) AS [EmailAddress]
                    FROM [dbo].[fxtb_Users] users
                    WHERE users.[xUserTypeID] = 1 AND users.[xUID] IS NULL";
        }

        /// <summary>
        /// Only value is quoted and escaped; tableId and idValue go in raw, so UpdateField("T",
        /// "F", "Id", "a'b", "42") gives "UPDATE T SET F = N'a''b' WHERE Id = 42" and idValue must
        /// already be a valid SQL literal.
        /// </summary>
        public static string UpdateField(string table, string fieldToSet, string tableId, string value, string idValue)
        {
            return $"UPDATE {table} SET {fieldToSet} = N'{Escape(value)}' WHERE {tableId} = {idValue}";
        }

        /// <summary>
        /// With no WHERE clause every row is updated, and NEWID() is evaluated per row, so each row
        /// gets its own 32-character value.
        /// </summary>
        public static string BulkFieldUpdate(string table, string fieldToSet)
		{
            return $"UPDATE {table} SET {fieldToSet} = REPLACE(NEWID(),'-','')";
        }

        /// <summary>
        /// Switching to SINGLE_USER WITH ROLLBACK IMMEDIATE rolls back open transactions and
        /// disconnects other sessions, and the second statement then reopens the database to all
        /// users; dbName is not quoted, so it must already be a valid identifier.
        /// </summary>
        public static string RollbackImmediately(string dbName)
        {
            return @"ALTER DATABASE " + dbName + @" SET SINGLE_USER WITH ROLLBACK IMMEDIATE;ALTER DATABASE " + dbName + @" SET MULTI_USER WITH ROLLBACK IMMEDIATE;";
        }

        /// <summary>
        /// The ASP.NET Identity hasher embeds a random salt in its Base64 output, so hashing the
        /// same password twice gives different strings.
        /// </summary>
        public static string HashPassword(string password)
        {
            var hasher = new PasswordHasher();
            return hasher.HashPassword(password);
        }

        /// <summary>
        /// Literal-SQL version of IdentityStatement with the same fixed flag values; a null
        /// argument becomes N'' rather than NULL, because Escape returns null and string
        /// concatenation treats null as empty.
        /// </summary>
        public static string InsertIntoIdentityUsers(string id, string email, string hashedPassword, string securityStamp, string userName)
        {
            return @"INSERT INTO [dbo].[fxtb_iDUsers]
                       ([Id]
                       ,[Email]
                       ,[EmailConfirmed]
                       ,[PasswordHash]
                       ,[SecurityStamp]
                       ,[PhoneNumberConfirmed]
                       ,[TwoFactorEnabled]
                       ,[LockoutEnabled]
                       ,[AccessFailedCount]
                       ,[UserName])
                 VALUES
                       (N'" + Escape(id) + @"',N'" + Escape(email) + @"',1
                       ,N'" + Escape(hashedPassword) + @"',N'" + Escape(securityStamp) + @"',0
                       ,0
                       ,1
                       ,0
                       ,N'" + Escape(userName) + @"')";
        }

        public static string InsertIntoIdentityRoles(string id, string name)
        {
            return @"INSERT INTO [dbo].[fxtb_iDRoles] ([Id], [Name]) VALUES (N'" + Escape(id) + @"', N'" + Escape(name) + @"')";
        }

        public static string InsertIntoIdentityUserRoles(string userId, string roleId)
        {
            return @"INSERT INTO [dbo].[fxtb_iDUserRoles] ([UserId], [RoleId]) VALUES (N'" + Escape(userId) + @"', N'" + Escape(roleId) + @"')";
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside N'...' literals, e.g. a'b becomes
        /// a''b; null is passed through unchanged.
        /// </summary>
        private static string Escape(string value)
        {
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Clone returns a new array each call, so a caller that reorders or overwrites entries
        /// cannot alter the shared static list.
        /// </summary>
        public static string[] GetSeedings()
        {
            return (string[])TableSeedings.Clone();
        }

        public static string[] GetAddedTables()
        {
            return (string[])AddedTables.Clone();
        }

        public static string[] GetUpdatedTables()
        {
            return (string[])UpdatedTables.Clone();
        }

        public static string[] GetUpdatedFunctions()
        {
            return (string[])UpdatedFunctions.Clone();
        }

        public static string[] GetUpdatedViews()
        {
            return (string[])UpdatedViews.Clone();
        }

        public static string[] GetUpdatedStoredProcs()
        {
            return (string[])UpdatedStoredProcs.Clone();
        }

        public static string[] GetIdentityUpdates()
        {
            return (string[])IdentityUpdates.Clone();
        }

        #region Constants

        #region Seedings

        private static readonly string[] TableSeedings =
        {
            "ExtConn_Type"
        };

        #endregion
        #region Tables

        /// <summary>
        /// These are bare names; the tables queried above carry an fxtb_ prefix before the same
        /// names, as with iDUsers and fxtb_iDUsers.
        /// </summary>
        private static readonly string[] AddedTables =
        {
            "iDRoles", "iDUsers", "iDUserRoles", "iDUserClaims", "iDUserLogins", "iDUserConns"
        };

        private static readonly string[] UpdatedTables =
        {
            "ApprovalReqList", "Contact_Addresses", "Domains", "Domains_ExtAuth_Profiles", "Domains_Sync_Records", "Messages", "Messages_Transacts",
            "Users", "Users_Cfg"
        };

        #endregion

        #region Functions

        private static readonly string[] UpdatedFunctions =
        {
            "ActionSource_get" , "ROB_Rules_get" ,
            "New_MsgCount_get2", "Channel_LoadBalc_get", "RouteByString_Expr_get", "Storage_get",
            "Storage_Mask_get", "XmitTimeDisperse24hr_get", "Template_Raw_Compts_get"
        };

        #endregion

        #region Views

        private static readonly string[] UpdatedViews =
        {
            "Route_OB"
        };

        #endregion

        #region Stored procedures

        /// <summary>
        /// Order is kept as listed and duplicates are not removed, so anything that walks this list
        /// processes the names in this order.
        /// </summary>
        private static readonly string[] UpdatedStoredProcs =
        {
            "Agent_cr", "ActionTrailLog_cr", "AgtCh_LastUsedDate_upd" , "BLE_cr", "BLE_upd", "BLP_cr", "BLP_upd", "BLS_cr", "BLS_upd", "Contact_Address_cr", "Delg_Assign_cr", "Delg_Profile_Cfg_cr", "Delg_Profile_Cfg_upd", "Domain_CustR_cr", "Domain_CustR_upd", "Msg_Track_Cfg_cr",
            "Msg_Track_Cfg_upd", "Doc_cr", "Doc_Folder_cr", "Domain_cr", "Domain_mov", "Domain_EmlMap_cr", "Domain_ExtAuth_Profile_cr", "Domain_Sync_Record_cr", "Domain_Sync_Record_upd", "ErrLog_cr", "ApprovalReqList_cr",
            "ApprovalReqList_rpl", "Msg_IB_Transmit_cr", "Msg_OB_Transmit_cr", "Msg_QS_cr", "Xsact_Action_exe", "Route_IB_cr", "Domain_AutoSync_Profile_get", "Contact_AddrBook_cr", "Contact_AddrBook_Dm_cr", "QR_2",
            "SR_2", "User_rmv", "PFolder_cr", "Sys_Ver_reg", "Contact_cr", "Contact_Group_cr", "Msg_History_cr", "Msg_IB_cr", "Msg_OB_cr", "Msg_OB_Transact_cr",
            "Msg_Owner_cr", "Msg_Read_upd", "Agent_Norm_upd", "Notify_OB_Shadow_Rec_cr", "Notify_IB_Shadow_Rec_cr", "Msg_Content_cr", "Msg_Notify_Transact_cr", "Domain_InclUser_Cfg_upd", "Printer_upd", "PurgeList_get",
            "Purge_exe", "Purge_Profile_cr", "Purge_Profile_upd", "Purge_Profile_InclChild_upd", "Purge_exe_byMsg", "Agent_Channel_cr", "Msg_OB_Transmit_upd", "User_cr", "Grid_UserMsgList_get", "Grid_DocList_get",
            "Grid_MsgHistory_get", "Grid_Srch_DomainMsg_get", "Grid_Srch_UserMsg_get", "Grid_ActionTrail_get", "Msg_Status_Transact_upd_byRenderJobID", "OBRR_Attempt_cr", "OBRR_Attempt_get", "OBRR_Attempt_upd",
            "QP_1", "QP_2", "QP_3", "QP_4", "QP_5", "QP_6", "QP_7", "QP_11", "QR", "Queue_Action",
            "Route_OB_cr", "Route_OB_upd", "Schedule_Action", "SP", "SR", "Storage_cr", "Template_cr", "Template_upd", "User_Grp_cr", "User_upd",
            "WF_Render_cr", "WF_Render_IB_cr", "WF_Render_Job_byPass", "WF_Render_Job_cr", "WF_Render_Job_PickAndDrop", "WF_Render_Job_ReRender", "WF_Render_upd", "Msg_OB_Templ_Compt_cr", "Purge_ErrorLogs", "Purge_ActionTrails"
        };

        #endregion

        #region Identity

        private static readonly string[] IdentityUpdates =
        {
            "FxService_Seed", "IdentityUsers_Default_Secret_Seed", "IdentityUsers_Default_EmailConfirmation_Seed"
        };

        #endregion

        #endregion
    }
}
