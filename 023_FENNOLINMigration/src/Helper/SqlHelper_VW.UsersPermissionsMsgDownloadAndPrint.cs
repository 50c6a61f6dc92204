/*
 * Builds SQL Server script text that replaces the fxvw_Users_Permissions view and returns it as a
 * two-item list: a conditional DROP VIEW first, then a CREATE VIEW. The new view gives one row per
 * fxtb_Users row, with account fields plus one column per permission key read through
 * dbo.fxfn_User_Permission_get, ending with the USER.MSG.DOWNLOAD and USER.MSG.PRINT keys. Nothing
 * is run against a database here; the method only builds strings and keeps no state between calls.
 */
using System;
using System.Collections.Generic;

namespace FENNOLIN.Migration.Helper
{
    public partial class SqlHelper_VW
    {
        #region " UsersPermissionsView_Alter "

        /// <summary>
        /// Returns the statements in the order they must run: the DROP has to come before the
        /// CREATE, because CREATE VIEW fails when a view of that name already exists.
        /// </summary>
        public static List<string> UsersPermissions_Alter_User_Msg_Download_And_Print()
        {
            try
            {
                // Each entry is one complete statement and is never combined with the other,
                // because CREATE VIEW must be the first statement in its batch in SQL Server.
                List<string> SqlStatements = new List<string>();

                #region " Drop "

                // The IF EXISTS check on sys.objects with type 'V' means the DROP is skipped when
                // the view is missing, so the list works on first install and on rerun.
                // string.Format is called with no arguments, so the text passes through unchanged,
                // but any literal brace added later would have to be doubled.
                string Stmt = string.Format(@"IF EXISTS (SELECT * FROM sys.objects 
                                    WHERE object_id = OBJECT_ID(N'[dbo].[fxvw_Users_Permissions]') AND type in (N'V'))
                                    DROP VIEW [dbo].[fxvw_Users_Permissions]");

                // The drop statement is entry 0 of the list.
                SqlStatements.Add(Stmt);

                #endregion

                #region " Create "

                // WITH ENCRYPTION keeps the view's definition text from being read back from the
                // catalog. Each CASE maps 1 to 'Yes' and any other value, NULL included, to 'No';
                // for example xIsMultipleLogin = NULL yields 'No'. ISNULL turns missing sync
                // fields into ''. Every permission column calls fxfn_User_Permission_get once per
                // user row with a fixed key, so adding a permission means adding one more such
                // line with its own alias. WITH (NOLOCK) reads fxtb_Users without taking shared
                // locks, so rows not yet committed can appear.
                Stmt = string.Format(@"CREATE VIEW [dbo].[fxvw_Users_Permissions] 
                                    WITH ENCRYPTION AS 
	                                    SELECT 
		                                    a.xUserID AS N'xUserID' 
		                                    ,a.xDomainID AS N'xDomainID' 
		                                    ,a.xRoleID AS N'xRoleID' 
		                                    ,dbo.fxfn_User_RoleName_get(a.xRoleID) AS N'xUserRoleType'
		                                    ,CASE 
			                                    WHEN a.xIsMultipleLogin = 1 THEN N'Yes' 
			                                    ELSE N'No' 
		                                     END AS N'xIsMultipleLogin' 
		                                    ,CASE 
			                                    WHEN a.xIsExternalAuth = 1 THEN N'Yes' 
			                                    ELSE N'No' 
		                                     END AS N'xIsExternalAuth' 
		                                    ,a.xUserTypeID AS N'xUserTypeID'
		                                    ,a.xIsUserActive AS N'xIsUserActive' 
		                                    ,ISNULL(a.xSyncObjectID,'') AS N'xSyncObjectID' 
		                                    ,ISNULL(a.xSyncUserName,'') AS N'xSyncUserName' 			
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'SEND.CTRL.USER.ON') AS N'SEND_CTRL_USER_ON'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'SEND.CTRL.USER_1') AS N'SEND_CTRL_USER_1'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'SEND.CTRL.USER_2') AS N'SEND_CTRL_USER_2'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'SEND.CTRL.USER_2.COLOR') AS N'SEND_CTRL_USER_2_COLOR'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'SEND.CTRL.USER_2.INTL') AS N'SEND_CTRL_USER_2_INTL'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'SEND.CTRL.USER_3') AS N'SEND_CTRL_USER_3'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'SEND.CTRL.USER_4') AS N'SEND_CTRL_USER_4'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'SEND.CTRL.USER_5') AS N'SEND_CTRL_USER_5'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'SEND.CTRL.USER_6') AS N'SEND_CTRL_USER_6'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'SEND.CTRL.USER_7') AS N'SEND_CTRL_USER_7'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'SEND.CTRL.USER_9') AS N'SEND_CTRL_USER_9'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'SEND.CTRL.USER_11') AS N'SEND_CTRL_USER_11'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'SEND.CTRL.USER.ATTACH_1') AS N'SEND_CTRL_USER_ATTACH_1'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'SEND.CTRL.USER.ATTACH.MAXBYTES_1') AS N'SEND_CTRL_USER_ATTACH_MAXBYTES_1' 
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'RECV.CTRL.USER.FORWARD.ON') AS N'RECV_CTRL_USER_FORWARD_ON'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_1') AS N'RECV_CTRL_USER_FORWARD_1'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_2') AS N'RECV_CTRL_USER_FORWARD_2'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_3') AS N'RECV_CTRL_USER_FORWARD_3'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_4') AS N'RECV_CTRL_USER_FORWARD_4'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_5') AS N'RECV_CTRL_USER_FORWARD_5'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_6') AS N'RECV_CTRL_USER_FORWARD_6'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_7') AS N'RECV_CTRL_USER_FORWARD_7'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_9') AS N'RECV_CTRL_USER_FORWARD_9'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_11') AS N'RECV_CTRL_USER_FORWARD_11'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'RECV.CTRL.USER.FORWARD.ATTACH_1') AS N'RECV_CTRL_USER_FORWARD_ATTACH_1'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'RECV.CTRL.USER.FORWARD.ATTACH.MAXBYTES_1') AS N'RECV_CTRL_USER_FORWARD_ATTACH_MAXBYTES_1'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'FORWARD.CTRL.USER.ON') AS N'FORWARD_CTRL_USER_ON'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'DOC.CTRL.USER.UPLOAD.ALLOW') AS N'DOC_CTRL_USER_UPLOAD_ALLOW'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'DOC.CTRL.USER.UPLOAD.QUOTA') AS N'DOC_CTRL_USER_UPLOAD_QUOTA'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'USER.EXCHANGE.INTEGRATION.ENABLE') AS N'USER_EXCHANGE_INTEGRATION_ENABLE'
		                                    ,dbo.fxfn_User_Permission_get(a.xUserID,N'USER.DELEGATION.ALLOW') AS N'USER_DELEGATION_ALLOW'
											,dbo.fxfn_User_Permission_get(a.xUserID,N'USER.MSG.DOWNLOAD') AS N'USER_MSG_DOWNLOAD'
											,dbo.fxfn_User_Permission_get(a.xUserID,N'USER.MSG.PRINT') AS N'USER_MSG_PRINT'
	                                    FROM dbo.fxtb_Users a WITH (NOLOCK)");

                // The create statement is entry 1 and follows the drop.
                SqlStatements.Add(Stmt);

                #endregion

                // The list is newly built on each call, so a caller may change it without
                // affecting later calls.
                return SqlStatements;
            }
            catch (Exception)
            {
                // A bare throw rethrows the caught exception with its original stack trace; the
                // catch adds no handling of its own.
                throw;
            }
        }

        #endregion
    }
}
