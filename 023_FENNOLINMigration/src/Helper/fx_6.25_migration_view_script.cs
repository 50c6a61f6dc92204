/*
 * Supplies the T-SQL that rebuilds the view fxvw_Domains_ProfAndSett, which lists every row of
 * dbo.fxtb_Domains with one value column and one _IsSet column for each domain configuration key.
 * The single method only builds text: it returns two scripts in a list and opens no connection
 * itself. The first script removes an existing view of that name and the second creates it again.
 * The scripts therefore have to be executed in list order and as separate batches. The last column
 * pair in the view is USER_PREFER_FILE_FORMAT with its _IsSet flag, which is the setting the
 * method name refers to.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace FENNOLIN.Migration.Helper
{
    public partial class SqlHelper_VW
    {
        /// <summary>
        /// Returns a new List on each call holding exactly two strings: index 0 is the conditional
        /// drop and index 1 is the create. Although the name says Alter, the view is replaced by
        /// drop-and-create rather than ALTER VIEW. Because the drop is guarded by IF EXISTS,
        /// running the pair where no such view exists, or running it twice in a row, ends with the
        /// same view both times. Column aliases follow the key with dots turned into underscores,
        /// so the key EMAIL.SEND.PORT gives EMAIL_SEND_PORT and EMAIL_SEND_PORT_IsSet. The six keys
        /// that start with a number lose that prefix, and their aliases all end in _STORAGE.
        /// </summary>
        public static List<string> DomainsProfAndSett_Alter_User_Prefer_File_Format()
        {
            // Nothing inside this block touches the database. It only assigns two constant strings
            // and fills a list, so the only exceptions that can arise here come from allocating or
            // adding to the list. Errors in the SQL text itself, such as a misspelled function
            // name, a duplicated column alias or a missing comma between select items, surface
            // only later when the caller executes the scripts. They never surface when this method
            // runs, so a successful return says nothing about whether the scripts will run.
            try
            {
                // First batch. The existence check looks in sys.objects for an object whose id
                // matches the view name and whose type is V, so only a view is dropped. If a table
                // or another kind of object already holds that name, it is left alone, and the
                // CREATE VIEW in the second batch then fails because the name is taken. Without
                // this drop, the create would fail on any database where the view already exists,
                // because CREATE VIEW does not replace an existing object. The verbatim @ string
                // keeps the line breaks, and the N-prefixed single-quoted literals need no
                // escaping inside it.
                string sql_01p = @"IF EXISTS (SELECT * FROM sys.objects 
                                    WHERE object_id = OBJECT_ID(N'[dbo].[fxvw_Domains_ProfAndSett]') AND type in (N'V'))
                                    DROP VIEW [dbo].[fxvw_Domains_ProfAndSett]";

                // Second batch. It is kept as its own string because SQL Server requires CREATE
                // VIEW to be the first statement in its batch, so it cannot follow the drop in one
                // command. The view yields one row per row of dbo.fxtb_Domains. Eight base columns
                // pass through, with three renamed: xDomainCrDate becomes xCrDate, xDomainChgDate
                // becomes xLastEditDate and xIsActive becomes xIsDomainActive. Every later column
                // comes in a pair. dbo.fxfn_Domain_Cfg_get returns the key's value for that row's
                // xDomainID, and dbo.fxfn_Domain_Cfg_IsSet_get returns its flag under the same
                // alias plus _IsSet. To add a key, insert a pair before FROM, keep each line's
                // leading comma and use aliases not already present, or the create fails.
                string sql_02p = @"CREATE VIEW [dbo].[fxvw_Domains_ProfAndSett] 
                                    WITH ENCRYPTION AS 
	                                    SELECT 
		                                    a.xDomainID AS N'xDomainID' 
		                                    ,a.xDomainName AS N'xDomainName' 
		                                    ,a.xParentDomainID AS N'xParentDomainID' 
		                                    ,a.xDomainDesc AS N'xDomainDesc' 
		                                    ,a.xDomainCrDate AS N'xCrDate' 
		                                    ,a.xDomainChgDate AS N'xLastEditDate' 
		                                    ,a.xIsActive AS N'xIsDomainActive' 
		                                    ,a.xSyncObjectID AS N'xSyncObjectID' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'101.UPLOAD.DOCUMENT') AS N'UPLOAD_DOCUMENT_STORAGE'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'101.UPLOAD.DOCUMENT') AS N'UPLOAD_DOCUMENT_STORAGE_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'102.MESSAGE.OUTBOUND') AS N'MESSAGE_OUTBOUND_STORAGE' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'102.MESSAGE.OUTBOUND') AS N'MESSAGE_OUTBOUND_STORAGE_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'103.MESSAGE.INBOUND') AS N'MESSAGE_INBOUND_STORAGE' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'103.MESSAGE.INBOUND') AS N'MESSAGE_INBOUND_STORAGE_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'104.RENDER.XML.FILE.STORAGE') AS N'RENDER_XML_FILE_STORAGE' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'104.RENDER.XML.FILE.STORAGE') AS N'RENDER_XML_FILE_STORAGE_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'105.MESSAGE.ATTACHMENT') AS N'MESSAGE_ATTACHMENT_STORAGE' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'105.MESSAGE.ATTACHMENT') AS N'MESSAGE_ATTACHMENT_STORAGE_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'106.RENDER.TEMP.STORAGE') AS N'RENDER_TEMP_STORAGE' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'106.RENDER.TEMP.STORAGE') AS N'RENDER_TEMP_STORAGE_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'AUTH.APPROVAL.USER.ID') AS N'AUTH_APPROVAL_USER_ID' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'AUTH.APPROVAL.USER.ID') AS N'AUTH_APPROVAL_USER_ID_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'AUTH.EXT.ON') AS N'AUTH_EXT_ON' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'AUTH.EXT.ON') AS N'AUTH_EXT_ON_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'COMPANY.ADDR.CITY') AS N'COMPANY_ADDR_CITY' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'COMPANY.ADDR.CITY') AS N'COMPANY_ADDR_CITY_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'COMPANY.ADDR.COUNTRY') AS N'COMPANY_ADDR_COUNTRY' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'COMPANY.ADDR.COUNTRY') AS N'COMPANY_ADDR_COUNTRY_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'COMPANY.ADDR.POSTAL') AS N'COMPANY_ADDR_POSTAL' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'COMPANY.ADDR.POSTAL') AS N'COMPANY_ADDR_POSTAL_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'COMPANY.ADDR.STATE') AS N'COMPANY_ADDR_STATE' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'COMPANY.ADDR.STATE') AS N'COMPANY_ADDR_STATE_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'COMPANY.ADDR.STREET1') AS N'COMPANY_ADDR_STREET1' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'COMPANY.ADDR.STREET1') AS N'COMPANY_ADDR_STREET1_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'COMPANY.ADDR.STREET2') AS N'COMPANY_ADDR_STREET2' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'COMPANY.ADDR.STREET2') AS N'COMPANY_ADDR_STREET2_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'COMPANY.ADDR.STREET3') AS N'COMPANY_ADDR_STREET3' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'COMPANY.ADDR.STREET3') AS N'COMPANY_ADDR_STREET3_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'COMPANY.NAME') AS N'COMPANY_NAME' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'COMPANY.NAME') AS N'COMPANY_NAME_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'CULTURE.DATE.FORMAT') AS N'CULTURE_DATE_FORMAT' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'CULTURE.DATE.FORMAT') AS N'CULTURE_DATE_FORMAT_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'CULTURE.LANGUAGE') AS N'CULTURE_LANGUAGE' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'CULTURE.LANGUAGE') AS N'CULTURE_LANGUAGE_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'CULTURE.TIME.FORMAT') AS N'CULTURE_TIME_FORMAT' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'CULTURE.TIME.FORMAT') AS N'CULTURE_TIME_FORMAT_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'CULTURE.TIME.ZONE') AS N'CULTURE_TIME_ZONE' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'CULTURE.TIME.ZONE') AS N'CULTURE_TIME_ZONE_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'DOC.CTRL.DOMAIN.UPLOAD.ALLOW') AS N'DOC_CTRL_DOMAIN_UPLOAD_ALLOW' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'DOC.CTRL.DOMAIN.UPLOAD.ALLOW') AS N'DOC_CTRL_DOMAIN_UPLOAD_ALLOW_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'DOC.CTRL.DOMAIN.UPLOAD.QUOTA') AS N'DOC_CTRL_DOMAIN_UPLOAD_QUOTA' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'DOC.CTRL.DOMAIN.UPLOAD.QUOTA') AS N'DOC_CTRL_DOMAIN_UPLOAD_QUOTA_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'DOC.CTRL.USER.UPLOAD.ALLOW') AS N'DOC_CTRL_USER_UPLOAD_ALLOW' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'DOC.CTRL.USER.UPLOAD.ALLOW') AS N'DOC_CTRL_USER_UPLOAD_ALLOW_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'DOC.CTRL.USER.UPLOAD.QUOTA') AS N'DOC_CTRL_USER_UPLOAD_QUOTA' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'DOC.CTRL.USER.UPLOAD.QUOTA') AS N'DOC_CTRL_USER_UPLOAD_QUOTA_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'EMAIL.SEND.AUTH.USERNAME') AS N'EMAIL_SEND_AUTH_USERNAME' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'EMAIL.SEND.AUTH.USERNAME') AS N'EMAIL_SEND_AUTH_USERNAME_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'EMAIL.SEND.DEFAULT.CREDENTIAL.ON') AS N'EMAIL_SEND_DEFAULT_CREDENTIAL_ON' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'EMAIL.SEND.DEFAULT.CREDENTIAL.ON') AS N'EMAIL_SEND_DEFAULT_CREDENTIAL_ON_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'EMAIL.SEND.DELIVERY.METHOD') AS N'EMAIL_SEND_DELIVERY_METHOD' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'EMAIL.SEND.DELIVERY.METHOD') AS N'EMAIL_SEND_DELIVERY_METHOD_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'EMAIL.SEND.PICKUP.LOCATION') AS N'EMAIL_SEND_PICKUP_LOCATION' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'EMAIL.SEND.PICKUP.LOCATION') AS N'EMAIL_SEND_PICKUP_LOCATION_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'EMAIL.SEND.PORT') AS N'EMAIL_SEND_PORT' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'EMAIL.SEND.PORT') AS N'EMAIL_SEND_PORT_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'EMAIL.SEND.SERVER') AS N'EMAIL_SEND_SERVER' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'EMAIL.SEND.SERVER') AS N'EMAIL_SEND_SERVER_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'EMAIL.SEND.SSL.ON') AS N'EMAIL_SEND_SSL_ON' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'EMAIL.SEND.SSL.ON') AS N'EMAIL_SEND_SSL_ON_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'EMAIL.SEND.TIMEOUT') AS N'EMAIL_SEND_TIMEOUT'  -- added 2012/09/06
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'EMAIL.SEND.TIMEOUT') AS N'EMAIL_SEND_TIMEOUT_IsSet' -- added 2012/09/06
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.RECV.ALLOW.PARTIAL') AS N'FAX_RECV_ALLOW_PARTIAL' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.RECV.ALLOW.PARTIAL') AS N'FAX_RECV_ALLOW_PARTIAL_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.RECV.FORWARD.ATTACH_1') AS N'FAX_RECV_FORWARD_ATTACH_1' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.RECV.FORWARD.ATTACH_1') AS N'FAX_RECV_FORWARD_ATTACH_1_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.RECV.FORWARD.ATTACH.MAXBYTES_1') AS N'FAX_RECV_FORWARD_ATTACH_MAXBYTES_1' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.RECV.FORWARD.ATTACH.MAXBYTES_1') AS N'FAX_RECV_FORWARD_ATTACH_MAXBYTES_1_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.RECV.UNASSIGNED.USER') AS N'FAX_RECV_UNASSIGNED_USER' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.RECV.UNASSIGNED.USER') AS N'FAX_RECV_UNASSIGNED_USER_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.RECV.UNASSIGNED.USER.PAGE.VIEW') AS N'FAX_RECV_UNASSIGNED_USER_PAGE_VIEW' -- added 2011/12/05
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.RECV.UNASSIGNED.USER.PAGE.VIEW') AS N'FAX_RECV_UNASSIGNED_USER_PAGE_VIEW_IsSet' -- added 2011/12/05
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.DEFAULT.ADDR.TYPE') AS N'FAX_SEND_DEFAULT_ADDR_TYPE' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.DEFAULT.ADDR.TYPE') AS N'FAX_SEND_DEFAULT_ADDR_TYPE_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.DIAL.PREFIX') AS N'FAX_SEND_DIAL_PREFIX' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.DIAL.PREFIX') AS N'FAX_SEND_DIAL_PREFIX_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.DIAL.PREFIX.RULE') AS N'FAX_SEND_DIAL_PREFIX_RULE' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.DIAL.PREFIX.RULE') AS N'FAX_SEND_DIAL_PREFIX_RULE_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.DIAL.SUFFIX') AS N'FAX_SEND_DIAL_SUFFIX'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.DIAL.SUFFIX') AS N'FAX_SEND_DIAL_SUFFIX_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.DIAL.SUFFIX.RULE') AS N'FAX_SEND_DIAL_SUFFIX_RULE' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.DIAL.SUFFIX.RULE') AS N'FAX_SEND_DIAL_SUFFIX_RULE_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.LOCAL.CALLER.ID') AS N'FAX_SEND_LOCAL_CALLER_ID' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.LOCAL.CALLER.ID') AS N'FAX_SEND_LOCAL_CALLER_ID_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.LOCAL.CSID') AS N'FAX_SEND_LOCAL_CSID' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.LOCAL.CSID') AS N'FAX_SEND_LOCAL_CSID_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.LOCAL.NUMBER') AS N'FAX_SEND_LOCAL_NUMBER' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.LOCAL.NUMBER') AS N'FAX_SEND_LOCAL_NUMBER_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.NOTIFY.ATTACH.MAXBYTES_1') AS N'FAX_SEND_NOTIFY_ATTACH_MAXBYTES_1' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.NOTIFY.ATTACH.MAXBYTES_1') AS N'FAX_SEND_NOTIFY_ATTACH_MAXBYTES_1_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.NOTIFY.ATTACH_1') AS N'FAX_SEND_NOTIFY_ATTACH_1'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.NOTIFY.ATTACH_1') AS N'FAX_SEND_NOTIFY_ATTACH_1_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.PAGE.COUNT.LIMIT') AS N'FAX_SEND_PAGE_COUNT_LIMIT'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.PAGE.COUNT.LIMIT') AS N'FAX_SEND_PAGE_COUNT_LIMIT_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.TRANSACT.COUNT.LIMIT') AS N'FAX_SEND_TRANSACT_COUNT_LIMIT' -- added : 2012-06-04
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.TRANSACT.COUNT.LIMIT') AS N'FAX_SEND_TRANSACT_COUNT_LIMIT_IsSet' -- added : 2012-06-04
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.XMIT.COLOR') AS N'FAX_SEND_XMIT_COLOR' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.XMIT.COLOR') AS N'FAX_SEND_XMIT_COLOR_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.XMIT.HEADER') AS N'FAX_SEND_XMIT_HEADER' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.XMIT.HEADER') AS N'FAX_SEND_XMIT_HEADER_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.XMIT.FOOTER') AS N'FAX_SEND_XMIT_FOOTER' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.XMIT.FOOTER') AS N'FAX_SEND_XMIT_FOOTER_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.XMIT.PROTOCOL') AS N'FAX_SEND_XMIT_PROTOCOL' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.XMIT.PROTOCOL') AS N'FAX_SEND_XMIT_PROTOCOL_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.XMIT.RESO') AS N'FAX_SEND_XMIT_RESO' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.XMIT.RESO') AS N'FAX_SEND_XMIT_RESO_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.XMIT.SPEED') AS N'FAX_SEND_XMIT_SPEED'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.XMIT.SPEED') AS N'FAX_SEND_XMIT_SPEED_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FORWARD.CTRL.DOMAIN.ON') AS N'FORWARD_CTRL_DOMAIN_ON' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FORWARD.CTRL.DOMAIN.ON') AS N'FORWARD_CTRL_DOMAIN_ON_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FORWARD.CTRL.USER.ON') AS N'FORWARD_CTRL_USER_ON' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FORWARD.CTRL.USER.ON') AS N'FORWARD_CTRL_USER_ON_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'GARTEVIO.HTTP.MODE') AS N'GARTEVIO_HTTP_MODE' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'GARTEVIO.HTTP.MODE') AS N'GARTEVIO_HTTP_MODE_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'GARTEVIO.PORT') AS N'GARTEVIO_PORT' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'GARTEVIO.PORT') AS N'GARTEVIO_PORT_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'GARTEVIO.SERVER') AS N'GARTEVIO_SERVER' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'GARTEVIO.SERVER') AS N'GARTEVIO_SERVER_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'GENERAL.DELIVERY.FROM') AS N'GENERAL_DELIVERY_FROM'		
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'GENERAL.DELIVERY.FROM') AS N'GENERAL_DELIVERY_FROM_IsSet'		
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'GENERAL.NOTIFICATION.FROM') AS N'GENERAL_NOTIFICATION_FROM' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'GENERAL.NOTIFICATION.FROM') AS N'GENERAL_NOTIFICATION_FROM_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'GENERAL.PWD.SENDER.FROM') AS N'GENERAL_PWD_SENDER_FROM' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'GENERAL.PWD.SENDER.FROM') AS N'GENERAL_PWD_SENDER_FROM_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'QUEUE.PRIORITY') AS N'QUEUE_PRIORITY' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'QUEUE.PRIORITY') AS N'QUEUE_PRIORITY_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'QUEUE.PRIORITY.DECREMENT') AS N'QUEUE_PRIORITY_DECREMENT' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'QUEUE.PRIORITY.DECREMENT') AS N'QUEUE_PRIORITY_DECREMENT_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'QUEUE.PRIORITY.DECREMENT.LOW') AS N'QUEUE_PRIORITY_DECREMENT_LOW'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'QUEUE.PRIORITY.DECREMENT.LOW') AS N'QUEUE_PRIORITY_DECREMENT_LOW_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD.ON') AS N'RECV_CTRL_DOMAIN_FORWARD_ON' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD.ON') AS N'RECV_CTRL_DOMAIN_FORWARD_ON_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_1') AS N'RECV_CTRL_DOMAIN_FORWARD_1' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_1') AS N'RECV_CTRL_DOMAIN_FORWARD_1_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD.ATTACH_1') AS N'RECV_CTRL_DOMAIN_FORWARD_ATTACH_1' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD.ATTACH_1') AS N'RECV_CTRL_DOMAIN_FORWARD_ATTACH_1_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD.ATTACH.MAXBYTES_1') AS N'RECV_CTRL_DOMAIN_FORWARD_ATTACH_MAXBYTES_1'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD.ATTACH.MAXBYTES_1') AS N'RECV_CTRL_DOMAIN_FORWARD_ATTACH_MAXBYTES_1_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_2') AS N'RECV_CTRL_DOMAIN_FORWARD_2' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_2') AS N'RECV_CTRL_DOMAIN_FORWARD_2_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_3') AS N'RECV_CTRL_DOMAIN_FORWARD_3' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_3') AS N'RECV_CTRL_DOMAIN_FORWARD_3_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_4') AS N'RECV_CTRL_DOMAIN_FORWARD_4' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_4') AS N'RECV_CTRL_DOMAIN_FORWARD_4_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_5') AS N'RECV_CTRL_DOMAIN_FORWARD_5' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_5') AS N'RECV_CTRL_DOMAIN_FORWARD_5_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_6') AS N'RECV_CTRL_DOMAIN_FORWARD_6' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_6') AS N'RECV_CTRL_DOMAIN_FORWARD_6_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_7') AS N'RECV_CTRL_DOMAIN_FORWARD_7' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_7') AS N'RECV_CTRL_DOMAIN_FORWARD_7_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_9') AS N'RECV_CTRL_DOMAIN_FORWARD_9' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_9') AS N'RECV_CTRL_DOMAIN_FORWARD_9_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_11') AS N'RECV_CTRL_DOMAIN_FORWARD_11' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.DOMAIN.FORWARD_11') AS N'RECV_CTRL_DOMAIN_FORWARD_11_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD.ON') AS N'RECV_CTRL_USER_FORWARD_ON' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD.ON') AS N'RECV_CTRL_USER_FORWARD_ON_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_1') AS N'RECV_CTRL_USER_FORWARD_1' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_1') AS N'RECV_CTRL_USER_FORWARD_1_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD.ATTACH_1') AS N'RECV_CTRL_USER_FORWARD_ATTACH_1' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD.ATTACH_1') AS N'RECV_CTRL_USER_FORWARD_ATTACH_1_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD.ATTACH.MAXBYTES_1') AS N'RECV_CTRL_USER_FORWARD_ATTACH_MAXBYTES_1'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD.ATTACH.MAXBYTES_1') AS N'RECV_CTRL_USER_FORWARD_ATTACH_MAXBYTES_1_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_2') AS N'RECV_CTRL_USER_FORWARD_2' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_2') AS N'RECV_CTRL_USER_FORWARD_2_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_3') AS N'RECV_CTRL_USER_FORWARD_3' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_3') AS N'RECV_CTRL_USER_FORWARD_3_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_4') AS N'RECV_CTRL_USER_FORWARD_4' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_4') AS N'RECV_CTRL_USER_FORWARD_4_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_5') AS N'RECV_CTRL_USER_FORWARD_5' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_5') AS N'RECV_CTRL_USER_FORWARD_5_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_6') AS N'RECV_CTRL_USER_FORWARD_6' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_6') AS N'RECV_CTRL_USER_FORWARD_6_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_7') AS N'RECV_CTRL_USER_FORWARD_7' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_7') AS N'RECV_CTRL_USER_FORWARD_7_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_9') AS N'RECV_CTRL_USER_FORWARD_9' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_9') AS N'RECV_CTRL_USER_FORWARD_9_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_11') AS N'RECV_CTRL_USER_FORWARD_11' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RECV.CTRL.USER.FORWARD_11') AS N'RECV_CTRL_USER_FORWARD_11_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RENDER.EMAIL.ATTACHMENT.FORMAT') AS N'RENDER_EMAIL_ATTACHMENT_FORMAT' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RENDER.EMAIL.ATTACHMENT.FORMAT') AS N'RENDER_EMAIL_ATTACHMENT_FORMAT_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RENDER.INTERNAL') AS N'RENDER_INTERNAL' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RENDER.INTERNAL') AS N'RENDER_INTERNAL_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RENDER.DITHER.MODE') AS N'RENDER_DITHER_MODE'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RENDER.DITHER.MODE') AS N'RENDER_DITHER_MODE_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RENDER.OUTPUT.FILE.TYPE') AS N'RENDER_OUTPUT_FILE_TYPE'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RENDER.OUTPUT.FILE.TYPE') AS N'RENDER_OUTPUT_FILE_TYPE_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RENDER.OUTPUT.RESO') AS N'RENDER_OUTPUT_RESO'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RENDER.OUTPUT.RESO') AS N'RENDER_OUTPUT_RESO_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RENDER.PAGE.TYPE') AS N'RENDER_PAGE_TYPE'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RENDER.PAGE.TYPE') AS N'RENDER_PAGE_TYPE_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.DOMAIN.ON') AS N'SEND_CTRL_DOMAIN_ON' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.DOMAIN.ON') AS N'SEND_CTRL_DOMAIN_ON_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.DOMAIN_1') AS N'SEND_CTRL_DOMAIN_1' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.DOMAIN_1') AS N'SEND_CTRL_DOMAIN_1_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.DOMAIN_2') AS N'SEND_CTRL_DOMAIN_2' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.DOMAIN_2') AS N'SEND_CTRL_DOMAIN_2_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.DOMAIN_2.COLOR') AS N'SEND_CTRL_DOMAIN_2_COLOR' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.DOMAIN_2.COLOR') AS N'SEND_CTRL_DOMAIN_2_COLOR_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.DOMAIN_2.INTL') AS N'SEND_CTRL_DOMAIN_2_INTL' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.DOMAIN_2.INTL') AS N'SEND_CTRL_DOMAIN_2_INTL_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.DOMAIN_3') AS N'SEND_CTRL_DOMAIN_3' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.DOMAIN_3') AS N'SEND_CTRL_DOMAIN_3_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.DOMAIN_4') AS N'SEND_CTRL_DOMAIN_4' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.DOMAIN_4') AS N'SEND_CTRL_DOMAIN_4_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.DOMAIN_5') AS N'SEND_CTRL_DOMAIN_5'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.DOMAIN_5')AS N'SEND_CTRL_DOMAIN_5_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.DOMAIN_6') AS N'SEND_CTRL_DOMAIN_6'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.DOMAIN_6') AS N'SEND_CTRL_DOMAIN_6_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.DOMAIN_7') AS N'SEND_CTRL_DOMAIN_7'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.DOMAIN_7') AS N'SEND_CTRL_DOMAIN_7_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.DOMAIN_9') AS N'SEND_CTRL_DOMAIN_9'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.DOMAIN_9') AS N'SEND_CTRL_DOMAIN_9_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.DOMAIN_11') AS N'SEND_CTRL_DOMAIN_11'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.DOMAIN_11') AS N'SEND_CTRL_DOMAIN_11_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.DOMAIN.ATTACH.MAXBYTES_1') AS N'SEND_CTRL_DOMAIN_ATTACH_MAXBYTES_1' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.DOMAIN.ATTACH.MAXBYTES_1') AS N'SEND_CTRL_DOMAIN_ATTACH_MAXBYTES_1_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.DOMAIN.ATTACH_1') AS N'SEND_CTRL_DOMAIN_ATTACH_1' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.DOMAIN.ATTACH_1') AS N'SEND_CTRL_DOMAIN_ATTACH_1_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.TRACK.MAX') AS N'SEND_CTRL_TRACK_MAX' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.TRACK.MAX')AS N'SEND_CTRL_TRACK_MAX_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.USER.ON') AS N'SEND_CTRL_USER_ON'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.USER.ON') AS N'SEND_CTRL_USER_ON_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.USER_1') AS N'SEND_CTRL_USER_1'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.USER_1') AS N'SEND_CTRL_USER_1_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.USER_2') AS N'SEND_CTRL_USER_2'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.USER_2') AS N'SEND_CTRL_USER_2_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.USER_2.COLOR') AS N'SEND_CTRL_USER_2_COLOR'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.USER_2.COLOR') AS N'SEND_CTRL_USER_2_COLOR_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.USER_2.INTL') AS N'SEND_CTRL_USER_2_INTL'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.USER_2.INTL') AS N'SEND_CTRL_USER_2_INTL_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.USER_3') AS N'SEND_CTRL_USER_3'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.USER_3') AS N'SEND_CTRL_USER_3_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.USER_4') AS N'SEND_CTRL_USER_4'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.USER_4') AS N'SEND_CTRL_USER_4_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.USER_5') AS N'SEND_CTRL_USER_5'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.USER_5') AS N'SEND_CTRL_USER_5_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.USER_6') AS N'SEND_CTRL_USER_6'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.USER_6') AS N'SEND_CTRL_USER_6_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.USER_7') AS N'SEND_CTRL_USER_7'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.USER_7') AS N'SEND_CTRL_USER_7_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.USER_9') AS N'SEND_CTRL_USER_9'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.USER_9') AS N'SEND_CTRL_USER_9_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.USER_11') AS N'SEND_CTRL_USER_11'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.USER_11') AS N'SEND_CTRL_USER_11_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.USER.ATTACH.MAXBYTES_1') AS N'SEND_CTRL_USER_ATTACH_MAXBYTES_1' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.USER.ATTACH.MAXBYTES_1') AS N'SEND_CTRL_USER_ATTACH_MAXBYTES_1_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.USER.ATTACH_1') AS N'SEND_CTRL_USER_ATTACH_1'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.USER.ATTACH_1') AS N'SEND_CTRL_USER_ATTACH_1_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_1') AS N'SEND_XMIT_MX_ATTEMPT_1'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_1') AS N'SEND_XMIT_MX_ATTEMPT_1_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_2') AS N'SEND_XMIT_MX_ATTEMPT_2'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_2') AS N'SEND_XMIT_MX_ATTEMPT_2_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_3') AS N'SEND_XMIT_MX_ATTEMPT_3'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_3') AS N'SEND_XMIT_MX_ATTEMPT_3_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_4') AS N'SEND_XMIT_MX_ATTEMPT_4'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_4') AS N'SEND_XMIT_MX_ATTEMPT_4_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_5') AS N'SEND_XMIT_MX_ATTEMPT_5'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_5') AS N'SEND_XMIT_MX_ATTEMPT_5_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_6') AS N'SEND_XMIT_MX_ATTEMPT_6'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_6') AS N'SEND_XMIT_MX_ATTEMPT_6_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_7') AS N'SEND_XMIT_MX_ATTEMPT_7'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_7') AS N'SEND_XMIT_MX_ATTEMPT_7_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_9') AS N'SEND_XMIT_MX_ATTEMPT_9'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_9') AS N'SEND_XMIT_MX_ATTEMPT_9_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_11') AS N'SEND_XMIT_MX_ATTEMPT_11'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.MX_ATTEMPT_11') AS N'SEND_XMIT_MX_ATTEMPT_11_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.RES_1') AS N'SEND_XMIT_RES_1' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.RES_1') AS N'SEND_XMIT_RES_1_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.RES_3') AS N'SEND_XMIT_RES_3'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.RES_3') AS N'SEND_XMIT_RES_3_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_1') AS N'SEND_XMIT_RETRY_DELAY_1'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_1') AS N'SEND_XMIT_RETRY_DELAY_1_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_2') AS N'SEND_XMIT_RETRY_DELAY_2'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_2') AS N'SEND_XMIT_RETRY_DELAY_2_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_3') AS N'SEND_XMIT_RETRY_DELAY_3'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_3') AS N'SEND_XMIT_RETRY_DELAY_3_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_4') AS N'SEND_XMIT_RETRY_DELAY_4'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_4') AS N'SEND_XMIT_RETRY_DELAY_4_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_5') AS N'SEND_XMIT_RETRY_DELAY_5'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_5') AS N'SEND_XMIT_RETRY_DELAY_5_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_6') AS N'SEND_XMIT_RETRY_DELAY_6'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_6') AS N'SEND_XMIT_RETRY_DELAY_6_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_7') AS N'SEND_XMIT_RETRY_DELAY_7'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_7') AS N'SEND_XMIT_RETRY_DELAY_7_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_9') AS N'SEND_XMIT_RETRY_DELAY_9'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_9') AS N'SEND_XMIT_RETRY_DELAY_9_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_11') AS N'SEND_XMIT_RETRY_DELAY_11'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.XMIT.RETRY.DELAY_11') AS N'SEND_XMIT_RETRY_DELAY_11_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SUPPORT.ADDRESS') AS N'SUPPORT_ADDRESS'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SUPPORT.ADDRESS') AS N'SUPPORT_ADDRESS_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SUPPORT.COMPANY') AS N'SUPPORT_COMPANY'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SUPPORT.COMPANY') AS N'SUPPORT_COMPANY_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SUPPORT.EMAIL.FROM') AS N'SUPPORT_EMAIL_FROM'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SUPPORT.EMAIL.FROM') AS N'SUPPORT_EMAIL_FROM_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SUPPORT.PHONE') AS N'SUPPORT_PHONE'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SUPPORT.PHONE') AS N'SUPPORT_PHONE_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SUPPORT.REQUEST.EMAIL') AS N'SUPPORT_REQUEST_EMAIL'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SUPPORT.REQUEST.EMAIL') AS N'SUPPORT_REQUEST_EMAIL_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SUPPORT.REQUEST.URL') AS N'SUPPORT_REQUEST_URL'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SUPPORT.REQUEST.URL')AS N'SUPPORT_REQUEST_URL_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SUPPORT.WEBSITE') AS N'SUPPORT_WEBSITE'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SUPPORT.WEBSITE') AS N'SUPPORT_WEBSITE_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TELCO.DIAL.RULES.AREA.CODE') AS N'TELCO_DIAL_RULES_AREA_CODE'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TELCO.DIAL.RULES.AREA.CODE') AS N'TELCO_DIAL_RULES_AREA_CODE_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TELCO.DIAL.RULES.COUNTRY.CODE') AS N'TELCO_DIAL_RULES_COUNTRY_CODE'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TELCO.DIAL.RULES.COUNTRY.CODE') AS N'TELCO_DIAL_RULES_COUNTRY_CODE_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TEMPLATE.DELIVERY') AS N'TEMPLATE_DELIVERY'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TEMPLATE.DELIVERY') AS N'TEMPLATE_DELIVERY_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TEMPLATE.NOTIFY.AR') AS N'TEMPLATE_NOTIFY_AR'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TEMPLATE.NOTIFY.AR') AS N'TEMPLATE_NOTIFY_AR_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TEMPLATE.NOTIFY.ARF') AS N'TEMPLATE_NOTIFY_ARF'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TEMPLATE.NOTIFY.ARF') AS N'TEMPLATE_NOTIFY_ARF_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TEMPLATE.NOTIFY.ARS') AS N'TEMPLATE_NOTIFY_ARS'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TEMPLATE.NOTIFY.ARS') AS N'TEMPLATE_NOTIFY_ARS_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TEMPLATE.NOTIFY.MAR') AS N'TEMPLATE_NOTIFY_MAR'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TEMPLATE.NOTIFY.MAR') AS N'TEMPLATE_NOTIFY_MAR_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TEMPLATE.NOTIFY.MFR') AS N'TEMPLATE_NOTIFY_MFR'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TEMPLATE.NOTIFY.MFR') AS N'TEMPLATE_NOTIFY_MFR_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TEMPLATE.NOTIFY.MRF') AS N'TEMPLATE_NOTIFY_MRF'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TEMPLATE.NOTIFY.MRF') AS N'TEMPLATE_NOTIFY_MRF_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TEMPLATE.NOTIFY.MRS') AS N'TEMPLATE_NOTIFY_MRS'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TEMPLATE.NOTIFY.MRS') AS N'TEMPLATE_NOTIFY_MRS_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TEMPLATE.NOTIFY.MSF') AS N'TEMPLATE_NOTIFY_MSF'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TEMPLATE.NOTIFY.MSF') AS N'TEMPLATE_NOTIFY_MSF_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TEMPLATE.NOTIFY.MSS') AS N'TEMPLATE_NOTIFY_MSS'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TEMPLATE.NOTIFY.MSS') AS N'TEMPLATE_NOTIFY_MSS_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TEMPLATE.NOTIFY.RE') AS N'TEMPLATE_NOTIFY_RE'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TEMPLATE.NOTIFY.RE') AS N'TEMPLATE_NOTIFY_RE_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TEMPLATE.NOTIFY.RRF') AS N'TEMPLATE_NOTIFY_RRF'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TEMPLATE.NOTIFY.RRF') AS N'TEMPLATE_NOTIFY_RRF_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TEMPLATE.NOTIFY.RRS') AS N'TEMPLATE_NOTIFY_RRS'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TEMPLATE.NOTIFY.RRS') AS N'TEMPLATE_NOTIFY_RRS_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TEMPLATE.NOTIFY.SP') AS N'TEMPLATE_NOTIFY_SP'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TEMPLATE.NOTIFY.SP') AS N'TEMPLATE_NOTIFY_SP_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TEMPLATE.PRINT.MSG') AS N'TEMPLATE_PRINT_MSG'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TEMPLATE.PRINT.MSG') AS N'TEMPLATE_PRINT_MSG_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TEMPLATE.NOTIFY.MSB') AS N'TEMPLATE_NOTIFY_MSB' -- added 2012-02-29
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TEMPLATE.NOTIFY.MSB') AS N'TEMPLATE_NOTIFY_MSB_IsSet' -- added 2012-02-29
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.ADDRBOOK.EDIT') AS N'USER_ADDRBOOK_EDIT'		
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.ADDRBOOK.EDIT') AS N'USER_ADDRBOOK_EDIT_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.ADDRBOOK.EDIT.PRIV') AS N'USER_ADDRBOOK_EDIT_PRIV'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.ADDRBOOK.EDIT.PRIV') AS N'USER_ADDRBOOK_EDIT_PRIV_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.ADVANCED.EVENTS') AS N'USER_ADVANCED_EVENTS' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.ADVANCED.EVENTS') AS N'USER_ADVANCED_EVENTS_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.ADVANCED.SEND') AS N'USER_ADVANCED_SEND'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.ADVANCED.SEND') AS N'USER_ADVANCED_SEND_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.AUTO.LOGON') AS N'USER_AUTO_LOGON'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.AUTO.LOGON') AS N'USER_AUTO_LOGON_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.DEFAULT.COVER.PAGE') AS N'USER_DEFAULT_COVER_PAGE'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.DEFAULT.COVER.PAGE') AS N'USER_DEFAULT_COVER_PAGE_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.MSG.ASSIGN') AS N'USER_MSG_ASSIGN' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.MSG.ASSIGN') AS N'USER_MSG_ASSIGN_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.MSG.DELETE.PERMANENT.ALLOW') AS N'USER_MSG_DELETE_PERMANENT_ALLOW'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.MSG.DELETE.PERMANENT.ALLOW') AS N'USER_MSG_DELETE_PERMANENT_ALLOW_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.MSG.RECEIVE.FAIL') AS N'USER_MSG_RECEIVE_FAIL' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.MSG.RECEIVE.FAIL') AS N'USER_MSG_RECEIVE_FAIL_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.MSG.RECEIVE.SUCCESS') AS N'USER_MSG_RECEIVE_SUCCESS' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.MSG.RECEIVE.SUCCESS') AS N'USER_MSG_RECEIVE_SUCCESS_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.MSG.SEND.FAIL') AS N'USER_MSG_SEND_FAIL' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.MSG.SEND.FAIL') AS N'USER_MSG_SEND_FAIL_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.MSG.SEND.SUCCESS') AS N'USER_MSG_SEND_SUCCESS' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.MSG.SEND.SUCCESS') AS N'USER_MSG_SEND_SUCCESS_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.OPTION.SET') AS N'USER_OPTION_SET'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.OPTION.SET') AS N'USER_OPTION_SET_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.P.FOLDER.LEVEL.ALLOW') AS N'USER_P_FOLDER_LEVEL_ALLOW'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.P.FOLDER.LEVEL.ALLOW') AS N'USER_P_FOLDER_LEVEL_ALLOW_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.PREFER.PRINT.SAVE.FORMAT') AS N'USER_PREFER_PRINT_SAVE_FORMAT' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.PREFER.PRINT.SAVE.FORMAT') AS N'USER_PREFER_PRINT_SAVE_FORMAT_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.DEFAULT.GRID.PAGE.SIZE') AS N'USER_DEFAULT_GRID_PAGE_SIZE'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.DEFAULT.GRID.PAGE.SIZE') AS N'USER_DEFAULT_GRID_PAGE_SIZE_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.DEFAULT.GRID.REFRESH.INTERVAL') AS N'USER_DEFAULT_GRID_REFRESH_INTERVAL'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.DEFAULT.GRID.REFRESH.INTERVAL') AS N'USER_DEFAULT_GRID_REFRESH_INTERVAL_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.EXCHANGE.INTEGRATION.ENABLE') AS N'USER_EXCHANGE_INTEGRATION_ENABLE'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.EXCHANGE.INTEGRATION.ENABLE') AS N'USER_EXCHANGE_INTEGRATION_ENABLE_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.EXCHANGE.DOMAIN') AS N'USER_EXCHANGE_DOMAIN' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.EXCHANGE.DOMAIN') AS N'USER_EXCHANGE_DOMAIN_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.EXCHANGE.USERNAME') AS N'USER_EXCHANGE_USERNAME'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.EXCHANGE.USERNAME') AS N'USER_EXCHANGE_USERNAME_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.EXCHANGE.PASSWORD') AS N'USER_EXCHANGE_PASSWORD' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.EXCHANGE.PASSWORD') AS N'USER_EXCHANGE_PASSWORD_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.BROADCAST.ALLOW') AS N'USER_BROADCAST_ALLOW'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.BROADCAST.ALLOW') AS N'USER_BROADCAST_ALLOW_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.MSG.IB.SENDER.NAME.MATCH') AS N'USER_MSG_IB_SENDER_NAME_MATCH' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.MSG.IB.SENDER.NAME.MATCH') AS N'USER_MSG_IB_SENDER_NAME_MATCH_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.RAW.DIAL.RULE.ON') AS N'FAX_SEND_RAW_DIAL_RULE_ON'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.RAW.DIAL.RULE.ON') AS N'FAX_SEND_RAW_DIAL_RULE_ON_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'FAX.SEND.RAW.DIAL.RULE.INHERIT') AS N'FAX_SEND_RAW_DIAL_RULE_INHERIT' 
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'FAX.SEND.RAW.DIAL.RULE.INHERIT') AS N'FAX_SEND_RAW_DIAL_RULE_INHERIT_IsSet' 
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.DELEGATION.ALLOW') AS N'USER_DELEGATION_ALLOW'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.DELEGATION.ALLOW') AS N'USER_DELEGATION_ALLOW_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.MSG.HISTORY.VIEW.ALLOW') AS N'USER_MSG_HISTORY_VIEW_ALLOW'
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.MSG.HISTORY.VIEW.ALLOW') AS N'USER_MSG_HISTORY_VIEW_ALLOW_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.MSG.AUTO.RESUME.ON') AS N'USER_MSG_AUTO_RESUME_ON' -- added 2011-10-19
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.MSG.AUTO.RESUME.ON') AS N'USER_MSG_AUTO_RESUME_ON_IsSet'
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'DOMAIN.EXCHANGE.INTEGRATION.ENABLE') AS N'DOMAIN_EXCHANGE_INTEGRATION_ENABLE' -- added 2012-02-28
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'DOMAIN.EXCHANGE.INTEGRATION.ENABLE') AS N'DOMAIN_EXCHANGE_INTEGRATION_ENABLE_IsSet' -- added 2012-02-28
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'DOMAIN.DELEGATION.ALLOW') AS N'DOMAIN_DELEGATION_ALLOW' -- added 2012-02-28
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'DOMAIN.DELEGATION.ALLOW') AS N'DOMAIN_DELEGATION_ALLOW_IsSet' -- added 2012-02-28
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'DOMAIN.OCR.ALLOW') AS N'DOMAIN_OCR_ALLOW' -- added 2012-09-11
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'DOMAIN.OCR.ALLOW') AS N'DOMAIN_OCR_ALLOW_IsSet' -- added 2012-09-11
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'DOMAIN.OCR.LANGUAGE') AS N'DOMAIN_OCR_LANGUAGE' -- added 2012-10-25
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'DOMAIN.OCR.LANGUAGE') AS N'DOMAIN_OCR_LANGUAGE_IsSet' -- added 2012-10-25
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.MSG.SEND.BATCH') AS N'USER_MSG_SEND_BATCH' -- added 2012-02-29
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.MSG.SEND.BATCH') AS N'USER_MSG_SEND_BATCH_IsSet' -- added 2012-02-29
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'RENDER.SKIP.BLANK') AS N'RENDER_SKIP_BLANK' -- added 2013-04-30
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'RENDER.SKIP.BLANK') AS N'RENDER_SKIP_BLANK_IsSet' -- added 2013-04-30
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'TEMPLATE.NOTIFY.RP') AS N'TEMPLATE_NOTIFY_RP' -- added 2014-01-24 by QX
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'TEMPLATE.NOTIFY.RP') AS N'TEMPLATE_NOTIFY_RP_IsSet' -- added 2014-01-24 by QX
		                                    ,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'SEND.CTRL.USER.XSACT_LIMIT') AS N'SEND_CTRL_USER_XSACT_LIMIT' -- added 2015-09-30 by QX
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'SEND.CTRL.USER.XSACT_LIMIT') AS N'SEND_CTRL_USER_XSACT_LIMIT_IsSet' -- added 2015-09-30 by QX
											,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'DOMAIN.MSG.DOWNLOAD') AS N'DOMAIN_MSG_DOWNLOAD' -- added 2021-06-09
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'DOMAIN.MSG.DOWNLOAD') AS N'DOMAIN_MSG_DOWNLOAD_IsSet' -- added 2021-06-09
											,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.MSG.DOWNLOAD') AS N'USER_MSG_DOWNLOAD' -- added 2021-06-09
		                                    ,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.MSG.DOWNLOAD') AS N'USER_MSG_DOWNLOAD_IsSet' -- added 2021-06-09
											,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'DOMAIN.MSG.PRINT') AS N'DOMAIN_MSG_PRINT' -- added 2021-06-09
											,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'DOMAIN.MSG.PRINT') AS N'DOMAIN_MSG_PRINT_IsSet' -- added 2021-06-09
											,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.MSG.PRINT') AS N'USER_MSG_PRINT' -- added 2021-06-09
											,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.MSG.PRINT') AS N'USER_MSG_PRINT_IsSet' -- added 2021-06-09
											,dbo.fxfn_Domain_Cfg_get(a.xDomainID,N'USER.PREFER.FILE.FORMAT') AS N'USER_PREFER_FILE_FORMAT' -- added 2021-10-25
											,dbo.fxfn_Domain_Cfg_IsSet_get(a.xDomainID,N'USER.PREFER.FILE.FORMAT') AS N'USER_PREFER_FILE_FORMAT_IsSet' -- added 2021-10-25
	                                    FROM dbo.fxtb_Domains a WITH (NOLOCK);";

                // The list is created inside the method, so every call hands back its own
                // instance, and a caller that changes it does not affect later calls. String and
                // string name the same type, so this is an ordinary list of text. The list carries
                // no separators or GO lines; each entry is one complete batch. A caller that joins
                // the entries into one command would put CREATE VIEW after another statement in
                // the same batch, which SQL Server rejects.
                List<String> sqlQuery = new List<String>();
                // The drop goes in first so that, when the entries are run in list order, the name
                // is free by the time the create runs. If the order were swapped, the create would
                // fail wherever the view already exists, and the following drop would then remove
                // it, leaving the database with no view at all. On a database where the view does
                // not exist yet, this entry does nothing because the IF EXISTS test is false.
                sqlQuery.Add(sql_01p);
                // The create text added here keeps its SQL line comments on their own lines. Each
                // -- runs only to the next line break, and the verbatim literal preserves those
                // breaks; if the text were collapsed onto one line, everything after the first --
                // would become comment. WITH ENCRYPTION means the stored definition cannot be read
                // back from sys.sql_modules, so this string is where the column list is read and
                // changed. WITH (NOLOCK) makes the view read the table without shared locks, as
                // under READ UNCOMMITTED. The numbered key series use the numbers 1 to 7, 9 and
                // 11, and SEND.XMIT.RES only 1 and 3.
                sqlQuery.Add(sql_02p);

                // Hands back both batches to the caller, which is responsible for executing them
                // against the target database in list order. The method itself keeps no reference
                // to the list, so the caller owns it outright. Because the strings are constants,
                // every call returns the same two texts, and the scripts can be run again after a
                // failed run without producing any different SQL.
                return sqlQuery;
            }
            catch (Exception )
            {
                // A bare throw rethrows the caught exception unchanged and keeps its original
                // stack trace, so callers see the same exception type and origin they would see
                // without the try block. No logging, wrapping or cleanup happens here, and no
                // partial list is returned. Either the method returns both scripts or it
                // propagates the exception.
                throw;
            }
        }
    }
}
