/*
 * Builds the T-SQL that rebuilds the fxvw_Users_ProfAndSett view. The view gives one row per user
 * from fxtb_Users, joined to that user's self contact, and turns a long list of per-user
 * configuration keys into named columns. A single static method returns two statements: a
 * conditional DROP of the view, then its CREATE. No SQL runs here. The strings work as intended
 * only when the DROP is sent first and each statement is sent as its own batch. Each call builds a
 * new list, so calls share no state.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace FENNOLIN.Migration.Helper
{
    public partial class SqlHelper_VW
    {
        /// <summary>
        /// Returns a list of exactly two strings: index 0 drops the view and index 1 creates it.
        /// The statements are separate entries because SQL Server requires CREATE VIEW to be the
        /// first statement in its batch, so joining them into one string sent as one batch would
        /// fail. Adding or renaming a view column means editing only the second string. The column
        /// aliases are the names the view exposes, so any query that selects them by name must
        /// change with them.
        /// </summary>
        public static List<String> UsersProfAndSett_Alter_User_Msg_Download_And_Print()
        {
            // The try block only concatenates string literals and adds them to a list. No database
            // access happens inside it, so any exception here comes from building the strings, not
            // from SQL Server.
            try
            {
                // A new list is made on every call, and the caller gets that instance. Two entries
                // are added below, so Count is 2 on return.
                List<String> list = new List<String>();

                // The lookup filters sys.objects on type 'V', so the DROP runs only when an object
                // with this name exists and is a view. On a database without the view, the IF is
                // false and nothing is dropped, which lets the pair of statements be rerun. If a
                // non-view object held the name, the DROP would be skipped and the later CREATE
                // would fail with a name conflict.
                list.Add("IF EXISTS (SELECT * FROM sys.objects \r\n" +
                                    "                                    WHERE object_id = OBJECT_ID(N'[dbo].[fxvw_Users_ProfAndSett]') AND type in (N'V'))\r\n" +
                                    "                                    DROP VIEW [dbo].[fxvw_Users_ProfAndSett]");
                // WITH ENCRYPTION makes SQL Server store the view text so it cannot be read back
                // from sys.sql_modules. The LEFT JOIN keeps users that have no contact with
                // xIsSelfContact = 1; for them, every c column is NULL. Putting that test in the
                // ON clause rather than a WHERE clause is what keeps those users. A user with two
                // such contacts would appear twice. NOLOCK on both tables lets the view read
                // uncommitted rows. The CASE columns return 'Yes' only when the flag is 1, so 0 or
                // NULL gives 'No'. ISNULL turns a NULL sync ID or sync name into an empty string.
                list.Add("CREATE VIEW [dbo].[fxvw_Users_ProfAndSett] \r\n" +
									"\t\t\t\t\tWITH ENCRYPTION AS \r\n" +
									"\t\t\t\t\tSELECT \r\n" +
									"\t\t\t\t\t\ta.xUserID AS N'xUserID' \r\n" +
									"\t\t\t\t\t\t,a.xUserName AS N'xUsername' \r\n" +
									"\t\t\t\t\t\t,c.xDisplayName AS N'xDisplayName' \r\n" +
									"\t\t\t\t\t\t,c.xFirstName AS N'xFirstName' \r\n" +
									"\t\t\t\t\t\t,c.xMiddleName AS N'xMiddleName' \r\n" +
									"\t\t\t\t\t\t,c.xLastName AS N'xLastName' \r\n" +
									"\t\t\t\t\t\t,c.xCompName AS N'xCompName' \r\n" +
									"\t\t\t\t\t\t,c.xContactID AS N'xSelfContactID' \r\n" +
									"\t\t\t\t\t\t,c.xPreferAddressTypeID AS N'xPreferAddressTypeID' \r\n" +
									"\t\t\t\t\t\t,a.xDomainID AS N'xDomainID' \r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_Domain_DomainName_get(a.xDomainID) AS N'xDomainName' \r\n" +
									"\t\t\t\t\t\t,a.xRoleID AS N'xRoleID' \r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_RoleName_get(a.xRoleID) AS N'xUserRoleType'\r\n" +
									"\t\t\t\t\t\t,CASE \r\n" +
									"\t\t\t\t\t\t\tWHEN a.xIsMultipleLogin = 1 THEN N'Yes' \r\n" +
									"\t\t\t\t\t\t\tELSE N'No' \r\n" +
									"\t\t\t\t\t\t END AS N'xIsMultipleLogin' \r\n" +
									"\t\t\t\t\t\t,CASE \r\n" +
									"\t\t\t\t\t\t\tWHEN a.xIsExternalAuth = 1 THEN N'Yes' \r\n" +
									"\t\t\t\t\t\t\tELSE N'No' \r\n" +
									"\t\t\t\t\t\t END AS N'xIsExternalAuth' \r\n" +
									"\t\t\t\t\t\t,a.xUserTypeID AS N'xUserTypeID'\r\n" +
									"\t\t\t\t\t\t,a.xIsUserActive AS N'xIsUserActive'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_StatusDef_get(a.xIsUserActive) AS N'xUserStatusType' \r\n" +
									"\t\t\t\t\t\t,a.xUserCrDate AS N'xUserCrDate' \r\n" +
									"\t\t\t\t\t\t,a.xLastLoginDate AS N'xLastLoginDate'\r\n" +
									"\t\t\t\t\t\t,ISNULL(a.xSyncObjectID,'') AS N'xSyncObjectID' \r\n" +
									"\t\t\t\t\t\t,ISNULL(a.xSyncUserName,'') AS N'xSyncUserName' \r\n" +
									"\t\t\t\t\t\t,a.xDesc AS N'xDesc'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'AUTH.APPROVAL.USER.ID') AS N'AUTH_APPROVAl_USER_ID' \r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'AUTH.APPROVAL.USER.ID') AS N'AUTH_APPROVAl_USER_ID_IsSet' \r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'AUTH.EXT.ON') AS N'AUTH_EXT_ON' \r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'AUTH.EXT.ON') AS N'AUTH_EXT_ON_IsSet' \r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'COMPANY.ADDR.CITY') AS N'COMPANY_ADDR_CITY' \r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'COMPANY.ADDR.CITY') AS N'COMPANY_ADDR_CITY_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'COMPANY.ADDR.COUNTRY') AS N'COMPANY_ADDR_COUNTRY'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'COMPANY.ADDR.COUNTRY') AS N'COMPANY_ADDR_COUNTRY_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'COMPANY.ADDR.POSTAL') AS N'COMPANY_ADDR_POSTAL'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'COMPANY.ADDR.POSTAL') AS N'COMPANY_ADDR_POSTAL_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'COMPANY.ADDR.STATE') AS N'COMPANY_ADDR_STATE'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'COMPANY.ADDR.STATE') AS N'COMPANY_ADDR_STATE_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'COMPANY.ADDR.STREET1') AS N'COMPANY_ADDR_STREET1'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'COMPANY.ADDR.STREET1') AS N'COMPANY_ADDR_STREET1_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'COMPANY.ADDR.STREET2') AS N'COMPANY_ADDR_STREET2'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'COMPANY.ADDR.STREET2') AS N'COMPANY_ADDR_STREET2_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'COMPANY.ADDR.STREET3') AS N'COMPANY_ADDR_STREET3'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'COMPANY.ADDR.STREET3') AS N'COMPANY_ADDR_STREET3_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'COMPANY.NAME') AS N'COMPANY_NAME'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'COMPANY.NAME') AS N'COMPANY_NAME_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'CULTURE.DATE.FORMAT') AS N'CULTURE_DATE_FORMAT'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'CULTURE.DATE.FORMAT') AS N'CULTURE_DATE_FORMAT_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'CULTURE.LANGUAGE') AS N'CULTURE_LANGUAGE'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'CULTURE.LANGUAGE') AS N'CULTURE_LANGUAGE_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'CULTURE.TIME.FORMAT') AS N'CULTURE_TIME_FORMAT'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'CULTURE.TIME.FORMAT') AS N'CULTURE_TIME_FORMAT_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'CULTURE.TIME.ZONE') AS N'CULTURE_TIME_ZONE'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'CULTURE.TIME.ZONE') AS N'CULTURE_TIME_ZONE_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'DOC.CTRL.USER.UPLOAD.ALLOW') AS N'DOC_CTRL_USER_UPLOAD_ALLOW'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'DOC.CTRL.USER.UPLOAD.ALLOW') AS N'DOC_CTRL_USER_UPLOAD_ALLOW_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'DOC.CTRL.USER.UPLOAD.QUOTA') AS N'DOC_CTRL_USER_UPLOAD_QUOTA'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'DOC.CTRL.USER.UPLOAD.QUOTA') AS N'DOC_CTRL_USER_UPLOAD_QUOTA_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'FAX.RECV.ALLOW.PARTIAL') AS N'FAX_RECV_ALLOW_PARTIAL'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'FAX.RECV.ALLOW.PARTIAL') AS N'FAX_RECV_ALLOW_PARTIAL_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'FAX.RECV.FORWARD.ATTACH.MAXBYTES_1') AS N'FAX_RECV_FORWARD_ATTACH_MAXBYTES_1'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'FAX.RECV.FORWARD.ATTACH.MAXBYTES_1') AS N'FAX_RECV_FORWARD_ATTACH_MAXBYTES_1_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'FAX.RECV.FORWARD.ATTACH_1') AS N'FAX_RECV_FORWARD_ATTACH_1'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'FAX.RECV.FORWARD.ATTACH_1') AS N'FAX_RECV_FORWARD_ATTACH_1_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'FAX.RECV.UNASSIGNED.USER') AS N'FAX_RECV_UNASSIGNED_USER' \r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'FAX.RECV.UNASSIGNED.USER') AS N'FAX_RECV_UNASSIGNED_USER_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'FAX.RECV.UNASSIGNED.USER.PAGE.VIEW') AS N'FAX_RECV_UNASSIGNED_USER_PAGE_VIEW' -- added 2011/12/05\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'FAX.RECV.UNASSIGNED.USER.PAGE.VIEW') AS N'FAX_RECV_UNASSIGNED_USER_PAGE_VIEW_IsSet' -- added 2011/12/05\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'FAX.SEND.DEFAULT.ADDR.TYPE') AS N'FAX_SEND_DEFAULT_ADDR_TYPE' \r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'FAX.SEND.DEFAULT.ADDR.TYPE') AS N'FAX_SEND_DEFAULT_ADDR_TYPE_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'FAX.SEND.DIAL.PREFIX') AS N'FAX_SEND_DIAL_PREFIX'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'FAX.SEND.DIAL.PREFIX') AS N'FAX_SEND_DIAL_PREFIX_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'FAX.SEND.DIAL.PREFIX.RULE') AS N'FAX_SEND_DIAL_PREFIX_RULE'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'FAX.SEND.DIAL.PREFIX.RULE') AS N'FAX_SEND_DIAL_PREFIX_RULE_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'FAX.SEND.DIAL.SUFFIX') AS N'FAX_SEND_DIAL_SUFFIX'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'FAX.SEND.DIAL.SUFFIX') AS N'FAX_SEND_DIAL_SUFFIX_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'FAX.SEND.DIAL.SUFFIX.RULE') AS N'FAX_SEND_DIAL_SUFFIX_RULE' \r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'FAX.SEND.DIAL.SUFFIX.RULE') AS N'FAX_SEND_DIAL_SUFFIX_RULE_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'FAX.SEND.LOCAL.CALLER.ID') AS N'FAX_SEND_LOCAL_CALLER_ID'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'FAX.SEND.LOCAL.CALLER.ID') AS N'FAX_SEND_LOCAL_CALLER_ID_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'FAX.SEND.LOCAL.CSID') AS N'FAX_SEND_LOCAL_CSID'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'FAX.SEND.LOCAL.CSID') AS N'FAX_SEND_LOCAL_CSID_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'FAX.SEND.LOCAL.NUMBER') AS N'FAX_SEND_LOCAL_NUMBER'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'FAX.SEND.LOCAL.NUMBER') AS N'FAX_SEND_LOCAL_NUMBER_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'FAX.SEND.NOTIFY.ATTACH.MAXBYTES_1') AS N'FAX_SEND_NOTIFY_ATTACH_MAXBYTES_1' \r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'FAX.SEND.NOTIFY.ATTACH.MAXBYTES_1') AS N'FAX_SEND_NOTIFY_ATTACH_MAXBYTES_1_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'FAX.SEND.NOTIFY.ATTACH_1') AS N'FAX_SEND_NOTIFY_ATTACH_1' \r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'FAX.SEND.NOTIFY.ATTACH_1') AS N'FAX_SEND_NOTIFY_ATTACH_1_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'FAX.SEND.PAGE.COUNT.LIMIT') AS N'FAX_SEND_PAGE_COUNT_LIMIT' \r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'FAX.SEND.PAGE.COUNT.LIMIT') AS N'FAX_SEND_PAGE_COUNT_LIMIT_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'FAX.SEND.TRANSACT.COUNT.LIMIT') AS N'FAX_SEND_TRANSACT_COUNT_LIMIT' -- added : 2012-06-04\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'FAX.SEND.TRANSACT.COUNT.LIMIT') AS N'FAX_SEND_TRANSACT_COUNT_LIMIT_IsSet' -- added : 2012-06-04\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'FAX.SEND.XMIT.HEADER') AS N'FAX_SEND_XMIT_HEADER' \r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'FAX.SEND.XMIT.HEADER') AS N'FAX_SEND_XMIT_HEADER_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'FAX.SEND.XMIT.RESO') AS N'FAX_SEND_XMIT_RESO' \r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'FAX.SEND.XMIT.RESO') AS N'FAX_SEND_XMIT_RESO_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'FORWARD.CTRL.USER.ON') AS N'FORWARD_CTRL_USER_ON' \r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'FORWARD.CTRL.USER.ON') AS N'FORWARD_CTRL_USER_ON_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'QUEUE.PRIORITY') AS N'QUEUE_PRIORITY'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'QUEUE.PRIORITY') AS N'QUEUE_PRIORITY_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'QUEUE.PRIORITY.DECREMENT') AS N'QUEUE_PRIORITY_DECREMENT' \r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'QUEUE.PRIORITY.DECREMENT') AS N'QUEUE_PRIORITY_DECREMENT_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'QUEUE.PRIORITY.DECREMENT.LOW') AS N'QUEUE_PRIORITY_DECREMENT_LOW'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'QUEUE.PRIORITY.DECREMENT.LOW') AS N'QUEUE_PRIORITY_DECREMENT_LOW_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'RECV.CTRL.USER.FORWARD.ON') AS N'RECV_CTRL_USER_FORWARD_ON'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'RECV.CTRL.USER.FORWARD.ON') AS N'RECV_CTRL_USER_FORWARD_ON_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_1') AS N'RECV_CTRL_USER_FORWARD_1'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_1') AS N'RECV_CTRL_USER_FORWARD_1_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'RECV.CTRL.USER.FORWARD.ATTACH.MAXBYTES_1') AS N'RECV_CTRL_USER_FORWARD_ATTACH_MAXBYTES_1'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'RECV.CTRL.USER.FORWARD.ATTACH.MAXBYTES_1') AS N'RECV_CTRL_USER_FORWARD_ATTACH_MAXBYTES_1_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'RECV.CTRL.USER.FORWARD.ATTACH_1') AS N'RECV_CTRL_USER_FORWARD_ATTACH_1'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'RECV.CTRL.USER.FORWARD.ATTACH_1') AS N'RECV_CTRL_USER_FORWARD_ATTACH_1_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_2') AS N'RECV_CTRL_USER_FORWARD_2'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_2') AS N'RECV_CTRL_USER_FORWARD_2_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_3') AS N'RECV_CTRL_USER_FORWARD_3'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_3') AS N'RECV_CTRL_USER_FORWARD_3_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_4') AS N'RECV_CTRL_USER_FORWARD_4'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_4') AS N'RECV_CTRL_USER_FORWARD_4_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_5') AS N'RECV_CTRL_USER_FORWARD_5'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_5') AS N'RECV_CTRL_USER_FORWARD_5_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_6') AS N'RECV_CTRL_USER_FORWARD_6'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_6') AS N'RECV_CTRL_USER_FORWARD_6_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_7') AS N'RECV_CTRL_USER_FORWARD_7'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_7') AS N'RECV_CTRL_USER_FORWARD_7_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_9') AS N'RECV_CTRL_USER_FORWARD_9'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_9') AS N'RECV_CTRL_USER_FORWARD_9_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_11') AS N'RECV_CTRL_USER_FORWARD_11'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'RECV.CTRL.USER.FORWARD_11') AS N'RECV_CTRL_USER_FORWARD_11_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'RENDER.EMAIL.ATTACHMENT.FORMAT') AS N'RENDER_EMAIL_ATTACHMENT_FORMAT'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'RENDER.EMAIL.ATTACHMENT.FORMAT') AS N'RENDER_EMAIL_ATTACHMENT_FORMAT_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'SEND.CTRL.USER.ON') AS N'SEND_CTRL_USER_ON'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'SEND.CTRL.USER.ON') AS N'SEND_CTRL_USER_ON_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'SEND.CTRL.USER_1') AS N'SEND_CTRL_USER_1'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'SEND.CTRL.USER_1') AS N'SEND_CTRL_USER_1_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'SEND.CTRL.USER_2') AS N'SEND_CTRL_USER_2'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'SEND.CTRL.USER_2') AS N'SEND_CTRL_USER_2_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'SEND.CTRL.USER_2.COLOR') AS N'SEND_CTRL_USER_2_COLOR'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'SEND.CTRL.USER_2.COLOR') AS N'SEND_CTRL_USER_2_COLOR_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'SEND.CTRL.USER_2.INTL') AS N'SEND_CTRL_USER_2_INTL'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'SEND.CTRL.USER_2.INTL') AS N'SEND_CTRL_USER_2_INTL_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'SEND.CTRL.USER_3') AS N'SEND_CTRL_USER_3'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'SEND.CTRL.USER_3') AS N'SEND_CTRL_USER_3_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'SEND.CTRL.USER_4') AS N'SEND_CTRL_USER_4'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'SEND.CTRL.USER_4') AS N'SEND_CTRL_USER_4_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'SEND.CTRL.USER_5') AS N'SEND_CTRL_USER_5'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'SEND.CTRL.USER_5') AS N'SEND_CTRL_USER_5_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'SEND.CTRL.USER_6') AS N'SEND_CTRL_USER_6'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'SEND.CTRL.USER_6') AS N'SEND_CTRL_USER_6_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'SEND.CTRL.USER_7') AS N'SEND_CTRL_USER_7'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'SEND.CTRL.USER_7') AS N'SEND_CTRL_USER_7_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'SEND.CTRL.USER_9') AS N'SEND_CTRL_USER_9'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'SEND.CTRL.USER_9') AS N'SEND_CTRL_USER_9_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'SEND.CTRL.USER_11') AS N'SEND_CTRL_USER_11'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'SEND.CTRL.USER_11') AS N'SEND_CTRL_USER_11_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'SEND.CTRL.USER.ATTACH.MAXBYTES_1') AS N'SEND_CTRL_USER_ATTACH_MAXBYTES_1' \r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'SEND.CTRL.USER.ATTACH.MAXBYTES_1') AS N'SEND_CTRL_USER_ATTACH_MAXBYTES_1_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'SEND.CTRL.USER.ATTACH_1') AS N'SEND_CTRL_USER_ATTACH_1'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'SEND.CTRL.USER.ATTACH_1') AS N'SEND_CTRL_USER_ATTACH_1_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'SEND.XMIT.MX_ATTEMPT_1') AS N'SEND_XMIT_MX_ATTEMPT_1'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'SEND.XMIT.MX_ATTEMPT_1') AS N'SEND_XMIT_MX_ATTEMPT_1_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'SEND.XMIT.MX_ATTEMPT_2') AS N'SEND_XMIT_MX_ATTEMPT_2'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'SEND.XMIT.MX_ATTEMPT_2') AS N'SEND_XMIT_MX_ATTEMPT_2_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'SEND.XMIT.MX_ATTEMPT_3') AS N'SEND_XMIT_MX_ATTEMPT_3'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'SEND.XMIT.MX_ATTEMPT_3') AS N'SEND_XMIT_MX_ATTEMPT_3_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'SEND.XMIT.MX_ATTEMPT_4') AS N'SEND_XMIT_MX_ATTEMPT_4'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'SEND.XMIT.MX_ATTEMPT_4') AS N'SEND_XMIT_MX_ATTEMPT_4_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'SEND.XMIT.MX_ATTEMPT_5') AS N'SEND_XMIT_MX_ATTEMPT_5'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'SEND.XMIT.MX_ATTEMPT_5') AS N'SEND_XMIT_MX_ATTEMPT_5_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'SEND.XMIT.MX_ATTEMPT_6') AS N'SEND_XMIT_MX_ATTEMPT_6'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'SEND.XMIT.MX_ATTEMPT_6') AS N'SEND_XMIT_MX_ATTEMPT_6_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'SEND.XMIT.MX_ATTEMPT_7') AS N'SEND_XMIT_MX_ATTEMPT_7'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'SEND.XMIT.MX_ATTEMPT_7') AS N'SEND_XMIT_MX_ATTEMPT_7_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'SEND.XMIT.MX_ATTEMPT_9') AS N'SEND_XMIT_MX_ATTEMPT_9'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'SEND.XMIT.MX_ATTEMPT_9') AS N'SEND_XMIT_MX_ATTEMPT_9_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'SEND.XMIT.MX_ATTEMPT_11') AS N'SEND_XMIT_MX_ATTEMPT_11'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'SEND.XMIT.MX_ATTEMPT_11') AS N'SEND_XMIT_MX_ATTEMPT_11_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'SEND.XMIT.RETRY.DELAY_1') AS N'SEND_XMIT_RETRY_DELAY_1'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'SEND.XMIT.RETRY.DELAY_1') AS N'SEND_XMIT_RETRY_DELAY_1_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'SEND.XMIT.RETRY.DELAY_2') AS N'SEND_XMIT_RETRY_DELAY_2'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'SEND.XMIT.RETRY.DELAY_2')AS N'SEND_XMIT_RETRY_DELAY_2_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'SEND.XMIT.RETRY.DELAY_3') AS N'SEND_XMIT_RETRY_DELAY_3'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'SEND.XMIT.RETRY.DELAY_3') AS N'SEND_XMIT_RETRY_DELAY_3_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'SEND.XMIT.RETRY.DELAY_4') AS N'SEND_XMIT_RETRY_DELAY_4'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'SEND.XMIT.RETRY.DELAY_4') AS N'SEND_XMIT_RETRY_DELAY_4_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'SEND.XMIT.RETRY.DELAY_5') AS N'SEND_XMIT_RETRY_DELAY_5'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'SEND.XMIT.RETRY.DELAY_5') AS N'SEND_XMIT_RETRY_DELAY_5_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'SEND.XMIT.RETRY.DELAY_6') AS N'SEND_XMIT_RETRY_DELAY_6'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'SEND.XMIT.RETRY.DELAY_6') AS N'SEND_XMIT_RETRY_DELAY_6_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'SEND.XMIT.RETRY.DELAY_7') AS N'SEND_XMIT_RETRY_DELAY_7'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'SEND.XMIT.RETRY.DELAY_7') AS N'SEND_XMIT_RETRY_DELAY_7_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'SEND.XMIT.RETRY.DELAY_9') AS N'SEND_XMIT_RETRY_DELAY_9'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'SEND.XMIT.RETRY.DELAY_9') AS N'SEND_XMIT_RETRY_DELAY_9_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'SEND.XMIT.RETRY.DELAY_11') AS N'SEND_XMIT_RETRY_DELAY_11'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'SEND.XMIT.RETRY.DELAY_11') AS N'SEND_XMIT_RETRY_DELAY_11_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'TELCO.DIAL.RULES.AREA.CODE') AS N'TELCO_DIAL_RULES_AREA_CODE' \r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'TELCO.DIAL.RULES.AREA.CODE') AS N'TELCO_DIAL_RULES_AREA_CODE_IsSet' \r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'TELCO.DIAL.RULES.COUNTRY.CODE') AS N'TELCO_DIAL_RULES_COUNTRY_CODE'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'TELCO.DIAL.RULES.COUNTRY.CODE') AS N'TELCO_DIAL_RULES_COUNTRY_CODE_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'USER.ADDRBOOK.EDIT') AS N'USER_ADDRBOOK_EDIT'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'USER.ADDRBOOK.EDIT') N'USER_ADDRBOOK_EDIT_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'USER.ADDRBOOK.EDIT.PRIV') AS N'USER_ADDRBOOK_EDIT_PRIV'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'USER.ADDRBOOK.EDIT.PRIV') AS N'USER_ADDRBOOK_EDIT_PRIV_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'USER.ADVANCED.EVENTS') AS N'USER_ADVANCED_EVENTS'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'USER.ADVANCED.EVENTS') AS N'USER_ADVANCED_EVENTS_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'USER.ADVANCED.SEND') AS N'USER_ADVANCED_SEND'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'USER.ADVANCED.SEND') AS N'USER_ADVANCED_SEND_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'USER.AUTO.LOGON') AS N'USER_AUTO_LOGON'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'USER.AUTO.LOGON') AS N'USER_AUTO_LOGON_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'USER.DEFAULT.COVER.PAGE') AS N'USER_DEFAULT_COVER_PAGE'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'USER.DEFAULT.COVER.PAGE') AS N'USER_DEFAULT_COVER_PAGE_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'USER.MSG.ASSIGN') AS N'USER_MSG_ASSIGN' \r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'USER.MSG.ASSIGN') AS N'USER_MSG_ASSIGN_IsSet' \r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'USER.MSG.DELETE.PERMANENT.ALLOW') AS N'USER_MSG_DELETE_PERMANENT_ALLOW'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'USER.MSG.DELETE.PERMANENT.ALLOW') AS N'USER_MSG_DELETE_PERMANENT_ALLOW_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'USER.MSG.RECEIVE.FAIL') AS N'USER_MSG_RECEIVE_FAIL'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'USER.MSG.RECEIVE.FAIL') AS N'USER_MSG_RECEIVE_FAIL_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'USER.MSG.RECEIVE.SUCCESS') AS N'USER_MSG_RECEIVE_SUCCESS'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'USER.MSG.RECEIVE.SUCCESS') AS N'USER_MSG_RECEIVE_SUCCESS_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'USER.MSG.SEND.FAIL') AS N'USER_MSG_SEND_FAIL'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'USER.MSG.SEND.FAIL') AS N'USER_MSG_SEND_FAIL_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'USER.MSG.SEND.SUCCESS') AS N'USER_MSG_SEND_SUCCESS'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'USER.MSG.SEND.SUCCESS') AS N'USER_MSG_SEND_SUCCESS_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'USER.MSG.SEND.BATCH') AS N'USER_MSG_SEND_BATCH' -- added 2012-02-29\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'USER.MSG.SEND.BATCH') AS N'USER_MSG_SEND_BATCH_IsSet' -- added 2012-02-29\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'USER.OPTION.SET') AS N'USER_OPTION_SET' \r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'USER.OPTION.SET') AS N'USER_OPTION_SET_IsSet' \r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'USER.P.FOLDER.LEVEL.ALLOW') AS N'USER_P_FOLDER_LEVEL_ALLOW'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'USER.P.FOLDER.LEVEL.ALLOW') AS N'USER_P_FOLDER_LEVEL_ALLOW_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'USER.PREFER.PRINT.SAVE.FORMAT') AS N'USER_PREFER_PRINT_SAVE_FORMAT' \r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'USER.PREFER.PRINT.SAVE.FORMAT') AS N'USER_PREFER_PRINT_SAVE_FORMAT_IsSet' \r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'USER.DEFAULT.GRID.PAGE.SIZE') AS N'USER_DEFAULT_GRID_PAGE_SIZE'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'USER.DEFAULT.GRID.PAGE.SIZE') AS N'USER_DEFAULT_GRID_PAGE_SIZE_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'USER.DEFAULT.GRID.REFRESH.INTERVAL') AS N'USER_DEFAULT_GRID_REFRESH_INTERVAL' \r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'USER.DEFAULT.GRID.REFRESH.INTERVAL') AS N'USER_DEFAULT_GRID_REFRESH_INTERVAL_IsSet' \r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'USER.EXCHANGE.INTEGRATION.ENABLE') AS N'USER_EXCHANGE_INTEGRATION_ENABLE'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'USER.EXCHANGE.INTEGRATION.ENABLE') AS N'USER_EXCHANGE_INTEGRATION_ENABLE_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'USER.EXCHANGE.DOMAIN') AS N'USER_EXCHANGE_DOMAIN' \r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'USER.EXCHANGE.DOMAIN') AS N'USER_EXCHANGE_DOMAIN_IsSet' \r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'USER.EXCHANGE.USERNAME') AS N'USER_EXCHANGE_USERNAME'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'USER.EXCHANGE.USERNAME') AS N'USER_EXCHANGE_USERNAME_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'USER.EXCHANGE.PASSWORD') AS N'USER_EXCHANGE_PASSWORD' \r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'USER.EXCHANGE.PASSWORD') AS N'USER_EXCHANGE_PASSWORD_IsSet' \r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'USER.BROADCAST.ALLOW') AS N'USER_BROADCAST_ALLOW'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'USER.BROADCAST.ALLOW') AS N'USER_BROADCAST_ALLOW_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'USER.MSG.IB.SENDER.NAME.MATCH') AS N'USER_MSG_IB_SENDER_NAME_MATCH'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'USER.MSG.IB.SENDER.NAME.MATCH') AS N'USER_MSG_IB_SENDER_NAME_MATCH_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'GENERAL.DELIVERY.FROM') AS N'GENERAL_DELIVERY_FROM'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'GENERAL.DELIVERY.FROM') AS N'GENERAL_DELIVERY_FROM_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'GENERAL.NOTIFICATION.FROM') AS N'GENERAL_NOTIFICATION_FROM'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'GENERAL.NOTIFICATION.FROM') AS N'GENERAL_NOTIFICATION_FROM_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'GENERAL.PWD.SENDER.FROM') AS N'GENERAL_PWD_SENDER_FROM'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'GENERAL.PWD.SENDER.FROM') AS N'GENERAL_PWD_SENDER_FROM_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'TEMPLATE.DELIVERY') AS N'TEMPLATE_DELIVERY'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'TEMPLATE.DELIVERY') AS N'TEMPLATE_DELIVERY_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'TEMPLATE.NOTIFY.AR') AS N'TEMPLATE_NOTIFY_AR'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'TEMPLATE.NOTIFY.AR') AS N'TEMPLATE_NOTIFY_AR_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'TEMPLATE.NOTIFY.ARF') AS N'TEMPLATE_NOTIFY_ARF'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'TEMPLATE.NOTIFY.ARF') AS N'TEMPLATE_NOTIFY_ARF_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'TEMPLATE.NOTIFY.ARS') AS N'TEMPLATE_NOTIFY_ARS'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'TEMPLATE.NOTIFY.ARS') AS N'TEMPLATE_NOTIFY_ARS_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'TEMPLATE.NOTIFY.MAR') AS N'TEMPLATE_NOTIFY_MAR'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'TEMPLATE.NOTIFY.MAR') AS N'TEMPLATE_NOTIFY_MAR_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'TEMPLATE.NOTIFY.MFR') AS N'TEMPLATE_NOTIFY_MFR'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'TEMPLATE.NOTIFY.MFR') AS N'TEMPLATE_NOTIFY_MFR_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'TEMPLATE.NOTIFY.MRF') AS N'TEMPLATE_NOTIFY_MRF'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'TEMPLATE.NOTIFY.MRF') AS N'TEMPLATE_NOTIFY_MRF_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'TEMPLATE.NOTIFY.MRS') AS N'TEMPLATE_NOTIFY_MRS'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'TEMPLATE.NOTIFY.MRS') AS N'TEMPLATE_NOTIFY_MRS_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'TEMPLATE.NOTIFY.MSF') AS N'TEMPLATE_NOTIFY_MSF'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'TEMPLATE.NOTIFY.MSF') AS N'TEMPLATE_NOTIFY_MSF_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'TEMPLATE.NOTIFY.MSS') AS N'TEMPLATE_NOTIFY_MSS'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'TEMPLATE.NOTIFY.MSS') AS N'TEMPLATE_NOTIFY_MSS_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'TEMPLATE.NOTIFY.RE') AS N'TEMPLATE_NOTIFY_RE'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'TEMPLATE.NOTIFY.RE') AS N'TEMPLATE_NOTIFY_RE_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'TEMPLATE.NOTIFY.RRF') AS N'TEMPLATE_NOTIFY_RRF'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'TEMPLATE.NOTIFY.RRF') AS N'TEMPLATE_NOTIFY_RRF_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'TEMPLATE.NOTIFY.RRS') AS N'TEMPLATE_NOTIFY_RRS'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'TEMPLATE.NOTIFY.RRS') AS N'TEMPLATE_NOTIFY_RRS_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'TEMPLATE.NOTIFY.SP') AS N'TEMPLATE_NOTIFY_SP'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'TEMPLATE.NOTIFY.SP') AS N'TEMPLATE_NOTIFY_SP_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'TEMPLATE.PRINT.MSG') AS N'TEMPLATE_PRINT_MSG'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'TEMPLATE.PRINT.MSG') AS N'TEMPLATE_PRINT_MSG_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'TEMPLATE.NOTIFY.MSB') AS N'TEMPLATE_NOTIFY_MSB' -- added 2012-02-29\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'TEMPLATE.NOTIFY.MSB') AS N'TEMPLATE_NOTIFY_MSB_IsSet' -- aded 2012-02-29\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'USER.DELEGATION.ALLOW') AS N'USER_DELEGATION_ALLOW'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'USER.DELEGATION.ALLOW') AS N'USER_DELEGATION_ALLOW_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'USER.MSG.HISTORY.VIEW.ALLOW') AS N'USER_MSG_HISTORY_VIEW_ALLOW'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'USER.MSG.HISTORY.VIEW.ALLOW') AS N'USER_MSG_HISTORY_VIEW_ALLOW_IsSet'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'USER.MSG.AUTO.RESUME.ON') AS N'USER_MSG_AUTO_RESUME_ON'\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'USER.MSG.AUTO.RESUME.ON') AS N'USER_MSG_AUTO_RESUME_ON_IsSet'\t\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'TEMPLATE.NOTIFY.RP') AS N'TEMPLATE_NOTIFY_RP' -- added 2014-01-24 by JD\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'TEMPLATE.NOTIFY.RP') AS N'TEMPLATE_NOTIFY_RP_IsSet' -- added 2014-01-24 by JD\t\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'EMAIL.SEND.AUTH.PWD') AS N'EMAIL_SEND_AUTH_PWD' -- added 2015-04-15 by JD\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'EMAIL.SEND.AUTH.PWD') AS N'EMAIL_SEND_AUTH_PWD_IsSet' -- added 2015-04-15 by JD\t\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'EMAIL.SEND.AUTH.USERNAME') AS N'EMAIL_SEND_AUTH_USERNAME' -- added 2015-04-15 by JD\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'EMAIL.SEND.AUTH.USERNAME') AS N'EMAIL_SEND_AUTH_USERNAME_IsSet' -- added 2015-04-15 by JD\t\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'EMAIL.SEND.DEFAULT.CREDENTIAL.ON') AS N'EMAIL_SEND_DEFAULT_CREDENTIAL_ON' -- added 2015-04-15 by JD\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'EMAIL.SEND.DEFAULT.CREDENTIAL.ON') AS N'EMAIL_SEND_DEFAULT_CREDENTIAL_ON_IsSet' -- added 2015-04-15 by JD\t\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'EMAIL.SEND.DELIVERY.METHOD') AS N'EMAIL_SEND_DELIVERY_METHOD' -- added 2015-04-15 by JD\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'EMAIL.SEND.DELIVERY.METHOD') AS N'EMAIL_SEND_DELIVERY_METHOD_IsSet' -- added 2015-04-15 by JD\t\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'EMAIL.SEND.PICKUP.LOCATION') AS N'EMAIL_SEND_PICKUP_LOCATION' -- added 2015-04-15 by JD\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'EMAIL.SEND.PICKUP.LOCATION') AS N'EMAIL_SEND_PICKUP_LOCATION_IsSet' -- added 2015-04-15 by JD\t\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'EMAIL.SEND.PORT') AS N'EMAIL_SEND_PORT' -- added 2015-04-15 by JD\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'EMAIL.SEND.PORT') AS N'EMAIL_SEND_PORT_IsSet' -- added 2015-04-15 by JD\t\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'EMAIL.SEND.SERVER') AS N'EMAIL_SEND_SERVER' -- added 2015-04-15 by JD\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'EMAIL.SEND.SERVER') AS N'EMAIL_SEND_SERVER_IsSet' -- added 2015-04-15 by JD\t\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'EMAIL.SEND.SSL.ON') AS N'EMAIL_SEND_SSL_ON' -- added 2015-04-15 by JD\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'EMAIL.SEND.SSL.ON') AS N'EMAIL_SEND_SSL_ON_IsSet' -- added 2015-04-15 by JD\t\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'EMAIL.SEND.TIMEOUT') AS N'EMAIL_SEND_TIMEOUT' -- added 2015-04-15 by JD\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'EMAIL.SEND.TIMEOUT') AS N'EMAIL_SEND_TIMEOUT_IsSet' -- added 2015-04-15 by JD\t\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'SEND.CTRL.USER.XSACT_LIMIT') AS N'SEND_CTRL_USER_XSACT_LIMIT' -- added 2015-09-30 by JD\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'SEND.CTRL.USER.XSACT_LIMIT') AS N'SEND_CTRL_USER_XSACT_LIMIT_IsSet' -- added 2015-09-30 by JD\t\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'USER.MSG.DOWNLOAD') AS N'USER_MSG_DOWNLOAD' -- added 2021-06-09\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'USER.MSG.DOWNLOAD') AS N'USER_MSG_DOWNLOAD_IsSet' -- added 2021-06-09\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_get(a.xUserID,N'USER.MSG.PRINT') AS N'USER_MSG_PRINT' -- added 2021-06-09\r\n" +
									"\t\t\t\t\t\t,dbo.fxfn_User_Cfg_IsSet_get(a.xUserID,N'USER.MSG.PRINT') AS N'USER_MSG_PRINT_IsSet' -- added 2021-06-09\r\n" +
									"\t\t\t\t\tFROM dbo.fxtb_Users a WITH (NOLOCK) \r\n" +
									"\t\t\t\t\tLEFT JOIN dbo.fxtb_Contacts c WITH (NOLOCK) ON (c.xUserID = a.xUserID AND c.xIsSelfContact = 1);");

                // Each config key yields two columns, a value from fxfn_User_Cfg_get and a
                // companion from fxfn_User_Cfg_IsSet_get. Both are named by replacing the key's
                // dots with underscores, so 'CULTURE.TIME.ZONE' becomes CULTURE_TIME_ZONE and
                // CULTURE_TIME_ZONE_IsSet. These scalar functions run once per user for every
                // column in the view. Every \r\n in the CREATE string ends a line, so the inline
                // -- comments stop there; removing one would turn the next column into comment
                // text. The DROP is returned before the CREATE, and running them in reverse order
                // would make the CREATE fail whenever the view exists.
                return list;
            }
            catch (Exception)
            {
                // A bare throw rethrows the same exception with its original stack trace. Callers
                // therefore see the failure exactly as they would without this handler, and no
                // partial list is ever returned.
                throw;
            }
        }
    }
}
