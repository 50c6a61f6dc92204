/*
 * Holds the SQL text that reads one user's profile, settings, permissions, inbound routes and mail
 * relay values, each exposed as a read-only static string property. Every query takes a single
 * parameter named @xParam. A caller builds a command from one of these strings, binds the user
 * identifier to @xParam and runs it. Seven of the nine queries read dbo.fxvw_Users_ProfAndSett,
 * one reads dbo.fxvw_Users_Permissions and one reads the inbound route view. The class keeps no
 * state, so the properties can be read in any order and from any thread.
 */
namespace FENNOLIN.DL.Lib.Query
{
    /// <summary>
    /// Static and without fields, so nothing needs constructing or disposing; callers read the
    /// properties directly, for example Sql_User_Config.Sql_Get_FaxSetting.
    /// </summary>
    public static class Sql_User_Config
    {
        /// <summary>
        /// The widest query, fetching nearly the whole user settings row in one round trip. Value
        /// columns come first and their _IsSet twins follow in matching order. Then come a few late
        /// value and twin pairs, such as SEND_CTRL_USER_XSACT_LIMIT and USER_MSG_DOWNLOAD, and
        /// finally DOMAIN_ADMIN_OWNER, which has no twin.
        /// </summary>
        public static string Sql_Get_AllConfig
        {
            // Returns a verbatim literal, so every call yields the same text; a reader that
            // indexes columns by position depends on the order written here, so adding a column in
            // the middle shifts every later ordinal.
            get
            {
                // The filter returns the view rows whose xUserID equals @xParam, and an unknown
                // user gives an empty result rather than an error, so callers must handle zero
                // rows. The two password columns are converted to varbinary(MAX) before being
                // passed to dbo.fxfn_Decrypt and are aliased back to USER_EXCHANGE_PASSWORD and
                // EMAIL_SEND_AUTH_PWD. Without the AS, SQL Server gives a computed column no name,
                // and lookups by those names would fail.
                return @"SELECT COMPANY_ADDR_CITY, COMPANY_ADDR_COUNTRY, COMPANY_ADDR_POSTAL,
                  COMPANY_ADDR_STATE, COMPANY_ADDR_STREET1, COMPANY_ADDR_STREET2, 
                  COMPANY_ADDR_STREET3, COMPANY_NAME, CULTURE_DATE_FORMAT, CULTURE_LANGUAGE,
                  CULTURE_TIME_FORMAT, CULTURE_TIME_ZONE, FAX_RECV_UNASSIGNED_USER,
                  RECV_CTRL_USER_FORWARD_ON, RECV_CTRL_USER_FORWARD_1, RECV_CTRL_USER_FORWARD_ATTACH_MAXBYTES_1, 
                  RECV_CTRL_USER_FORWARD_ATTACH_1, RECV_CTRL_USER_FORWARD_2, RECV_CTRL_USER_FORWARD_3, 
                  RECV_CTRL_USER_FORWARD_4, RECV_CTRL_USER_FORWARD_5, RECV_CTRL_USER_FORWARD_6, 
                  RECV_CTRL_USER_FORWARD_7, RECV_CTRL_USER_FORWARD_9, SEND_CTRL_USER_ON, 
                  SEND_CTRL_USER_1, SEND_CTRL_USER_2, SEND_CTRL_USER_2_COLOR, SEND_CTRL_USER_2_INTL,
                  SEND_CTRL_USER_3, SEND_CTRL_USER_4, SEND_CTRL_USER_5, SEND_CTRL_USER_6, 
                  SEND_CTRL_USER_7, SEND_CTRL_USER_9, SEND_XMIT_MX_ATTEMPT_1, SEND_XMIT_MX_ATTEMPT_2, 
                  SEND_XMIT_MX_ATTEMPT_3, SEND_XMIT_MX_ATTEMPT_4, SEND_XMIT_MX_ATTEMPT_5, 
                  SEND_XMIT_MX_ATTEMPT_6, SEND_XMIT_MX_ATTEMPT_7, SEND_XMIT_MX_ATTEMPT_9,
                  SEND_XMIT_RETRY_DELAY_1, SEND_XMIT_RETRY_DELAY_2, SEND_XMIT_RETRY_DELAY_3, 
                  SEND_XMIT_RETRY_DELAY_4, SEND_XMIT_RETRY_DELAY_5, SEND_XMIT_RETRY_DELAY_6, 
                  SEND_XMIT_RETRY_DELAY_7, SEND_XMIT_RETRY_DELAY_9, USER_ADDRBOOK_EDIT,
                  USER_ADDRBOOK_EDIT_PRIV, USER_DEFAULT_COVER_PAGE,
                  USER_AUTO_LOGON, USER_MSG_ASSIGN, USER_MSG_DELETE_PERMANENT_ALLOW,
                  USER_MSG_RECEIVE_FAIL, USER_MSG_RECEIVE_SUCCESS, USER_MSG_SEND_FAIL, 
                  USER_MSG_SEND_SUCCESS, USER_OPTION_SET, USER_P_FOLDER_LEVEL_ALLOW,
                  AUTH_APPROVAL_USER_ID, AUTH_EXT_ON, DOC_CTRL_USER_UPLOAD_ALLOW, 
                  DOC_CTRL_USER_UPLOAD_QUOTA, QUEUE_PRIORITY, QUEUE_PRIORITY_DECREMENT,
                  QUEUE_PRIORITY_DECREMENT_LOW, FORWARD_CTRL_USER_ON, RENDER_EMAIL_ATTACHMENT_FORMAT,
                  FAX_RECV_ALLOW_PARTIAL, FAX_RECV_FORWARD_ATTACH_MAXBYTES_1,FAX_RECV_FORWARD_ATTACH_1,
                  FAX_SEND_DEFAULT_ADDR_TYPE, FAX_SEND_DIAL_PREFIX, FAX_SEND_DIAL_PREFIX_RULE, 
                  FAX_SEND_DIAL_SUFFIX, FAX_SEND_DIAL_SUFFIX_RULE, FAX_SEND_LOCAL_CALLER_ID,
                  FAX_SEND_LOCAL_CSID, FAX_SEND_LOCAL_NUMBER, FAX_SEND_XMIT_RESO, TELCO_DIAL_RULES_AREA_CODE,
                  TELCO_DIAL_RULES_COUNTRY_CODE, USER_PREFER_PRINT_SAVE_FORMAT, 
                  USER_DEFAULT_GRID_PAGE_SIZE, USER_DEFAULT_GRID_REFRESH_INTERVAL,
									USER_EXCHANGE_DOMAIN, USER_EXCHANGE_INTEGRATION_ENABLE,
									dbo.fxfn_Decrypt(CONVERT(varbinary(MAX),USER_EXCHANGE_PASSWORD)) AS USER_EXCHANGE_PASSWORD, 
									USER_EXCHANGE_USERNAME,
									FAX_SEND_NOTIFY_ATTACH_MAXBYTES_1, FAX_SEND_NOTIFY_ATTACH_1,
									SEND_CTRL_USER_ATTACH_MAXBYTES_1, SEND_CTRL_USER_ATTACH_1, USER_BROADCAST_ALLOW, 
                  USER_DELEGATION_ALLOW, GENERAL_DELIVERY_FROM, GENERAL_NOTIFICATION_FROM, GENERAL_PWD_SENDER_FROM,
									TEMPLATE_DELIVERY, TEMPLATE_NOTIFY_AR, TEMPLATE_NOTIFY_ARF, TEMPLATE_NOTIFY_ARS,
									TEMPLATE_NOTIFY_MAR, TEMPLATE_NOTIFY_MFR, TEMPLATE_NOTIFY_MRF,
									TEMPLATE_NOTIFY_MRS, TEMPLATE_NOTIFY_MSF, TEMPLATE_NOTIFY_MSS,
									TEMPLATE_NOTIFY_RE, TEMPLATE_NOTIFY_RRF, TEMPLATE_NOTIFY_RRS,
									TEMPLATE_NOTIFY_SP, TEMPLATE_PRINT_MSG,
                  USER_MSG_IB_SENDER_NAME_MATCH, FAX_SEND_XMIT_HEADER, FAX_SEND_PAGE_COUNT_LIMIT ,
									USER_MSG_AUTO_RESUME_ON, USER_MSG_HISTORY_VIEW_ALLOW,
									USER_MSG_SEND_BATCH, TEMPLATE_NOTIFY_MSB,TEMPLATE_NOTIFY_RP,
									dbo.fxfn_Decrypt(CONVERT(varbinary(MAX),EMAIL_SEND_AUTH_PWD)) AS EMAIL_SEND_AUTH_PWD,
									EMAIL_SEND_AUTH_USERNAME, EMAIL_SEND_DEFAULT_CREDENTIAL_ON,
									EMAIL_SEND_DELIVERY_METHOD, EMAIL_SEND_PICKUP_LOCATION, EMAIL_SEND_PORT,
									EMAIL_SEND_SERVER, EMAIL_SEND_SSL_ON, EMAIL_SEND_TIMEOUT,
									COMPANY_ADDR_CITY_IsSet, COMPANY_ADDR_COUNTRY_IsSet, COMPANY_ADDR_POSTAL_IsSet,
                  COMPANY_ADDR_STATE_IsSet, COMPANY_ADDR_STREET1_IsSet, COMPANY_ADDR_STREET2_IsSet, 
                  COMPANY_ADDR_STREET3_IsSet, COMPANY_NAME_IsSet, CULTURE_DATE_FORMAT_IsSet, CULTURE_LANGUAGE_IsSet,
                  CULTURE_TIME_FORMAT_IsSet, CULTURE_TIME_ZONE_IsSet, FAX_RECV_UNASSIGNED_USER_IsSet,
                  RECV_CTRL_USER_FORWARD_ON_IsSet, RECV_CTRL_USER_FORWARD_1_IsSet, RECV_CTRL_USER_FORWARD_ATTACH_MAXBYTES_1_IsSet, 
                  RECV_CTRL_USER_FORWARD_ATTACH_1_IsSet, RECV_CTRL_USER_FORWARD_2_IsSet, RECV_CTRL_USER_FORWARD_3_IsSet, 
                  RECV_CTRL_USER_FORWARD_4_IsSet, RECV_CTRL_USER_FORWARD_5_IsSet, RECV_CTRL_USER_FORWARD_6_IsSet, 
                  RECV_CTRL_USER_FORWARD_7_IsSet, RECV_CTRL_USER_FORWARD_9_IsSet, SEND_CTRL_USER_ON_IsSet, 
                  SEND_CTRL_USER_1_IsSet, SEND_CTRL_USER_2_IsSet, SEND_CTRL_USER_2_COLOR_IsSet, SEND_CTRL_USER_2_INTL_IsSet,
                  SEND_CTRL_USER_3_IsSet, SEND_CTRL_USER_4_IsSet, SEND_CTRL_USER_5_IsSet, SEND_CTRL_USER_6_IsSet, 
                  SEND_CTRL_USER_7_IsSet, SEND_CTRL_USER_9_IsSet, SEND_XMIT_MX_ATTEMPT_1_IsSet, SEND_XMIT_MX_ATTEMPT_2_IsSet, 
                  SEND_XMIT_MX_ATTEMPT_3_IsSet, SEND_XMIT_MX_ATTEMPT_4_IsSet, SEND_XMIT_MX_ATTEMPT_5_IsSet, 
                  SEND_XMIT_MX_ATTEMPT_6_IsSet, SEND_XMIT_MX_ATTEMPT_7_IsSet, SEND_XMIT_MX_ATTEMPT_9_IsSet,
                  SEND_XMIT_RETRY_DELAY_1_IsSet, SEND_XMIT_RETRY_DELAY_2_IsSet, SEND_XMIT_RETRY_DELAY_3_IsSet, 
                  SEND_XMIT_RETRY_DELAY_4_IsSet, SEND_XMIT_RETRY_DELAY_5_IsSet, SEND_XMIT_RETRY_DELAY_6_IsSet, 
                  SEND_XMIT_RETRY_DELAY_7_IsSet, SEND_XMIT_RETRY_DELAY_9_IsSet, USER_ADDRBOOK_EDIT_IsSet,
                  USER_ADDRBOOK_EDIT_PRIV_IsSet, USER_DEFAULT_COVER_PAGE_IsSet,
                  USER_AUTO_LOGON_IsSet, USER_MSG_ASSIGN_IsSet, USER_MSG_DELETE_PERMANENT_ALLOW_IsSet,
                  USER_MSG_RECEIVE_FAIL_IsSet, USER_MSG_RECEIVE_SUCCESS_IsSet, USER_MSG_SEND_FAIL_IsSet, 
                  USER_MSG_SEND_SUCCESS_IsSet, USER_OPTION_SET_IsSet, USER_P_FOLDER_LEVEL_ALLOW_IsSet,
                  AUTH_APPROVAL_USER_ID_IsSet, AUTH_EXT_ON_IsSet, DOC_CTRL_USER_UPLOAD_ALLOW_IsSet, 
                  DOC_CTRL_USER_UPLOAD_QUOTA_IsSet, QUEUE_PRIORITY_IsSet, QUEUE_PRIORITY_DECREMENT_IsSet,
                  QUEUE_PRIORITY_DECREMENT_LOW_IsSet, FORWARD_CTRL_USER_ON_IsSet, RENDER_EMAIL_ATTACHMENT_FORMAT_IsSet,
                  FAX_RECV_ALLOW_PARTIAL_IsSet, FAX_RECV_FORWARD_ATTACH_MAXBYTES_1_IsSet,FAX_RECV_FORWARD_ATTACH_1_IsSet,
                  FAX_SEND_DEFAULT_ADDR_TYPE_IsSet, FAX_SEND_DIAL_PREFIX_IsSet, FAX_SEND_DIAL_PREFIX_RULE_IsSet, 
                  FAX_SEND_DIAL_SUFFIX_IsSet, FAX_SEND_DIAL_SUFFIX_RULE_IsSet, FAX_SEND_LOCAL_CALLER_ID_IsSet,
                  FAX_SEND_LOCAL_CSID_IsSet, FAX_SEND_LOCAL_NUMBER_IsSet, FAX_SEND_XMIT_RESO_IsSet, TELCO_DIAL_RULES_AREA_CODE_IsSet,
                  TELCO_DIAL_RULES_COUNTRY_CODE_IsSet, USER_PREFER_PRINT_SAVE_FORMAT_IsSet, 
                  USER_DEFAULT_GRID_PAGE_SIZE_IsSet, USER_DEFAULT_GRID_REFRESH_INTERVAL_IsSet,
									USER_EXCHANGE_DOMAIN_IsSet, USER_EXCHANGE_INTEGRATION_ENABLE_IsSet,
									USER_EXCHANGE_PASSWORD_IsSet, 
									USER_EXCHANGE_USERNAME_IsSet,
									FAX_SEND_NOTIFY_ATTACH_MAXBYTES_1_IsSet, FAX_SEND_NOTIFY_ATTACH_1_IsSet,
									SEND_CTRL_USER_ATTACH_MAXBYTES_1_IsSet, SEND_CTRL_USER_ATTACH_1_IsSet, USER_BROADCAST_ALLOW_IsSet, 
                  USER_DELEGATION_ALLOW_IsSet, GENERAL_DELIVERY_FROM_IsSet, GENERAL_NOTIFICATION_FROM_IsSet, GENERAL_PWD_SENDER_FROM_IsSet,
									TEMPLATE_DELIVERY_IsSet, TEMPLATE_NOTIFY_AR_IsSet, TEMPLATE_NOTIFY_ARF_IsSet, TEMPLATE_NOTIFY_ARS_IsSet,
									TEMPLATE_NOTIFY_MAR_IsSet, TEMPLATE_NOTIFY_MFR_IsSet, TEMPLATE_NOTIFY_MRF_IsSet,
									TEMPLATE_NOTIFY_MRS_IsSet, TEMPLATE_NOTIFY_MSF_IsSet, TEMPLATE_NOTIFY_MSS_IsSet,
									TEMPLATE_NOTIFY_RE_IsSet, TEMPLATE_NOTIFY_RRF_IsSet, TEMPLATE_NOTIFY_RRS_IsSet,
									TEMPLATE_NOTIFY_SP_IsSet, TEMPLATE_PRINT_MSG_IsSet,
                  USER_MSG_IB_SENDER_NAME_MATCH_IsSet, FAX_SEND_XMIT_HEADER_IsSet, FAX_SEND_PAGE_COUNT_LIMIT_IsSet ,
									USER_MSG_AUTO_RESUME_ON_IsSet, USER_MSG_HISTORY_VIEW_ALLOW_IsSet,
									USER_MSG_SEND_BATCH_IsSet, TEMPLATE_NOTIFY_MSB_IsSet,TEMPLATE_NOTIFY_RP_IsSet   ,
                  EMAIL_SEND_AUTH_PWD_IsSet, EMAIL_SEND_AUTH_USERNAME_IsSet, EMAIL_SEND_DEFAULT_CREDENTIAL_ON_IsSet,
									EMAIL_SEND_DELIVERY_METHOD_IsSet, EMAIL_SEND_PICKUP_LOCATION_IsSet, EMAIL_SEND_PORT_IsSet,
									EMAIL_SEND_SERVER_IsSet, EMAIL_SEND_SSL_ON_IsSet, EMAIL_SEND_TIMEOUT_IsSet,
									SEND_CTRL_USER_XSACT_LIMIT, SEND_CTRL_USER_XSACT_LIMIT_IsSet,
				  USER_MSG_DOWNLOAD, USER_MSG_DOWNLOAD_IsSet, 
				  USER_MSG_PRINT, USER_MSG_PRINT_IsSet, 
				  USER_PREFER_FILE_FORMAT, USER_PREFER_FILE_FORMAT_IsSet,
				  DOMAIN_ADMIN_OWNER
				  FROM dbo.fxvw_Users_ProfAndSett 
                  WHERE xUserID = @xParam;";
            }
        }

        /// <summary>
        /// Reads the general settings subset: company address, culture formats, message
        /// notification flags, cover page, print and file formats, grid defaults, sender name
        /// matching, Exchange values, and the download and print flags. Every value column here has
        /// its _IsSet twin in the same relative order.
        /// </summary>
        public static string Sql_Get_GeneralSetting
        {
            // Each read returns the same literal; nothing is built or cached per user.
            get
            {
                // Differs from Sql_Get_UserGeneralSetting in also returning
                // USER_PREFER_FILE_FORMAT and its twin. The Exchange password goes through the
                // same convert, decrypt and alias steps as in Sql_Get_AllConfig, so its column
                // keeps its plain name.
                return @"SELECT COMPANY_ADDR_CITY, COMPANY_ADDR_COUNTRY, COMPANY_ADDR_POSTAL,
                  COMPANY_ADDR_STATE, COMPANY_ADDR_STREET1, COMPANY_ADDR_STREET2, 
                  COMPANY_ADDR_STREET3, COMPANY_NAME, CULTURE_DATE_FORMAT, CULTURE_LANGUAGE,
                  CULTURE_TIME_FORMAT, CULTURE_TIME_ZONE, USER_MSG_RECEIVE_FAIL,USER_DEFAULT_COVER_PAGE,
                  USER_MSG_RECEIVE_SUCCESS, USER_MSG_SEND_FAIL, USER_MSG_SEND_SUCCESS,
                  USER_PREFER_PRINT_SAVE_FORMAT,  USER_PREFER_FILE_FORMAT, 
                  USER_DEFAULT_GRID_PAGE_SIZE, USER_DEFAULT_GRID_REFRESH_INTERVAL,
                  USER_MSG_IB_SENDER_NAME_MATCH,
									USER_EXCHANGE_DOMAIN, USER_EXCHANGE_INTEGRATION_ENABLE,
									dbo.fxfn_Decrypt(CONVERT(varbinary(MAX),USER_EXCHANGE_PASSWORD)) AS USER_EXCHANGE_PASSWORD, 
									USER_EXCHANGE_USERNAME,
									COMPANY_ADDR_CITY_IsSet, COMPANY_ADDR_COUNTRY_IsSet, COMPANY_ADDR_POSTAL_IsSet,
                  COMPANY_ADDR_STATE_IsSet, COMPANY_ADDR_STREET1_IsSet, COMPANY_ADDR_STREET2_IsSet, 
                  COMPANY_ADDR_STREET3_IsSet, COMPANY_NAME_IsSet, CULTURE_DATE_FORMAT_IsSet, CULTURE_LANGUAGE_IsSet,
                  CULTURE_TIME_FORMAT_IsSet, CULTURE_TIME_ZONE_IsSet, USER_MSG_RECEIVE_FAIL_IsSet,USER_DEFAULT_COVER_PAGE_IsSet,
                  USER_MSG_RECEIVE_SUCCESS_IsSet, USER_MSG_SEND_FAIL_IsSet, USER_MSG_SEND_SUCCESS_IsSet,
                  USER_PREFER_PRINT_SAVE_FORMAT_IsSet,  USER_PREFER_FILE_FORMAT_IsSet, 
                  USER_DEFAULT_GRID_PAGE_SIZE_IsSet, USER_DEFAULT_GRID_REFRESH_INTERVAL_IsSet,
                  USER_MSG_IB_SENDER_NAME_MATCH_IsSet,
									USER_EXCHANGE_DOMAIN_IsSet, USER_EXCHANGE_INTEGRATION_ENABLE_IsSet,
									USER_EXCHANGE_PASSWORD_IsSet, USER_EXCHANGE_USERNAME_IsSet,
				  USER_MSG_DOWNLOAD,
				  USER_MSG_DOWNLOAD_IsSet,
				  USER_MSG_PRINT,
				  USER_MSG_PRINT_IsSet
                  FROM dbo.fxvw_Users_ProfAndSett 
                  WHERE xUserID = @xParam";
            }
        }
        
        /// <summary>
        /// Reads the fax settings subset: telco area and country codes, receive options, send
        /// dialing, identity, resolution and header values, notify attachment limits, page count
        /// limit and cover page. It ends with the SEND_CTRL_USER_XSACT_LIMIT pair.
        /// </summary>
        public static string Sql_Get_FaxSetting
        {
            // Returns the fixed query text; the user is chosen only through @xParam at execution
            // time.
            get
            {
                // The dial prefix and suffix are each returned with a matching _RULE column, and
                // all twenty fax and telco values have _IsSet twins listed in the same order. A
                // caller that needs a value can therefore check the twin of the same name.
                return @"SELECT TELCO_DIAL_RULES_AREA_CODE, TELCO_DIAL_RULES_COUNTRY_CODE, FAX_RECV_ALLOW_PARTIAL, 
                        FAX_RECV_FORWARD_ATTACH_1, FAX_RECV_FORWARD_ATTACH_MAXBYTES_1, FAX_RECV_UNASSIGNED_USER, 
                        FAX_SEND_DEFAULT_ADDR_TYPE, FAX_SEND_DIAL_PREFIX, FAX_SEND_DIAL_SUFFIX, FAX_SEND_LOCAL_CALLER_ID, 
                        FAX_SEND_LOCAL_CSID, FAX_SEND_LOCAL_NUMBER, FAX_SEND_XMIT_HEADER,  
                        FAX_SEND_XMIT_RESO, USER_DEFAULT_COVER_PAGE, FAX_SEND_DIAL_PREFIX_RULE, FAX_SEND_DIAL_SUFFIX_RULE,
												FAX_SEND_NOTIFY_ATTACH_MAXBYTES_1, FAX_SEND_NOTIFY_ATTACH_1, FAX_SEND_PAGE_COUNT_LIMIT ,
												TELCO_DIAL_RULES_AREA_CODE_IsSet, TELCO_DIAL_RULES_COUNTRY_CODE_IsSet, FAX_RECV_ALLOW_PARTIAL_IsSet, 
                        FAX_RECV_FORWARD_ATTACH_1_IsSet, FAX_RECV_FORWARD_ATTACH_MAXBYTES_1_IsSet, FAX_RECV_UNASSIGNED_USER_IsSet, 
                        FAX_SEND_DEFAULT_ADDR_TYPE_IsSet, FAX_SEND_DIAL_PREFIX_IsSet, FAX_SEND_DIAL_SUFFIX_IsSet, 
												FAX_SEND_LOCAL_CALLER_ID_IsSet, 
                        FAX_SEND_LOCAL_CSID_IsSet, FAX_SEND_LOCAL_NUMBER_IsSet, FAX_SEND_XMIT_HEADER_IsSet,  
                        FAX_SEND_XMIT_RESO_IsSet, USER_DEFAULT_COVER_PAGE_IsSet, FAX_SEND_DIAL_PREFIX_RULE_IsSet, 
												FAX_SEND_DIAL_SUFFIX_RULE_IsSet,
												FAX_SEND_NOTIFY_ATTACH_MAXBYTES_1_IsSet, FAX_SEND_NOTIFY_ATTACH_1_IsSet, FAX_SEND_PAGE_COUNT_LIMIT_IsSet,
												SEND_CTRL_USER_XSACT_LIMIT, SEND_CTRL_USER_XSACT_LIMIT_IsSet
                        FROM dbo.fxvw_Users_ProfAndSett WHERE xUserID = @xParam;";
            }
        }
        
        /// <summary>
        /// Reads the permission flags with their _IsSet twins from the settings view. These are the
        /// send-control switches numbered 1 to 11 with gaps, the receive-forward switches, the
        /// attachment flags and byte caps, upload and forward switches, the approval user, and the
        /// auto resume, history view and batch flags.
        /// </summary>
        public static string Sql_Get_Permission
        {
            // Gives back the same literal on every read.
            get
            {
                // Unlike Sql_Get_AllConfig, this list includes SEND_CTRL_USER_11 and
                // RECV_CTRL_USER_FORWARD_11 along with their twins. A reader that handles both
                // results by name must not assume the two column sets are identical.
                return @"SELECT SEND_CTRL_USER_ON, SEND_CTRL_USER_1, SEND_CTRL_USER_2, SEND_CTRL_USER_2_COLOR,
									SEND_CTRL_USER_2_INTL, SEND_CTRL_USER_3, SEND_CTRL_USER_4,
									SEND_CTRL_USER_5, SEND_CTRL_USER_6, SEND_CTRL_USER_7, 
									SEND_CTRL_USER_9, SEND_CTRL_USER_11, SEND_CTRL_USER_ATTACH_1,
									RECV_CTRL_USER_FORWARD_ON, RECV_CTRL_USER_FORWARD_1, RECV_CTRL_USER_FORWARD_2, 
									RECV_CTRL_USER_FORWARD_3, RECV_CTRL_USER_FORWARD_4, RECV_CTRL_USER_FORWARD_5, 
									RECV_CTRL_USER_FORWARD_6, RECV_CTRL_USER_FORWARD_7, RECV_CTRL_USER_FORWARD_9, 
									RECV_CTRL_USER_FORWARD_11, RECV_CTRL_USER_FORWARD_ATTACH_1, 
									FORWARD_CTRL_USER_ON, DOC_CTRL_USER_UPLOAD_ALLOW,
									RECV_CTRL_USER_FORWARD_ATTACH_MAXBYTES_1, SEND_CTRL_USER_ATTACH_MAXBYTES_1,
									USER_MSG_SEND_FAIL, USER_MSG_SEND_SUCCESS,  AUTH_APPROVAL_USER_ID,
									USER_MSG_AUTO_RESUME_ON, USER_MSG_HISTORY_VIEW_ALLOW,
									USER_MSG_SEND_BATCH,
									SEND_CTRL_USER_ON_IsSet, SEND_CTRL_USER_1_IsSet, SEND_CTRL_USER_2_IsSet, SEND_CTRL_USER_2_COLOR_IsSet,
									SEND_CTRL_USER_2_INTL_IsSet, SEND_CTRL_USER_3_IsSet, SEND_CTRL_USER_4_IsSet,
									SEND_CTRL_USER_5_IsSet, SEND_CTRL_USER_6_IsSet, SEND_CTRL_USER_7_IsSet, 
									SEND_CTRL_USER_9_IsSet, SEND_CTRL_USER_11_IsSet, SEND_CTRL_USER_ATTACH_1_IsSet,
									RECV_CTRL_USER_FORWARD_ON_IsSet, RECV_CTRL_USER_FORWARD_1_IsSet, RECV_CTRL_USER_FORWARD_2_IsSet, 
									RECV_CTRL_USER_FORWARD_3_IsSet, RECV_CTRL_USER_FORWARD_4_IsSet, RECV_CTRL_USER_FORWARD_5_IsSet, 
									RECV_CTRL_USER_FORWARD_6_IsSet, RECV_CTRL_USER_FORWARD_7_IsSet, RECV_CTRL_USER_FORWARD_9_IsSet, 
									RECV_CTRL_USER_FORWARD_11_IsSet, RECV_CTRL_USER_FORWARD_ATTACH_1_IsSet, 
									FORWARD_CTRL_USER_ON_IsSet, DOC_CTRL_USER_UPLOAD_ALLOW_IsSet,
									RECV_CTRL_USER_FORWARD_ATTACH_MAXBYTES_1_IsSet, SEND_CTRL_USER_ATTACH_MAXBYTES_1_IsSet,
									USER_MSG_SEND_FAIL_IsSet, USER_MSG_SEND_SUCCESS_IsSet,  AUTH_APPROVAL_USER_ID_IsSet,
									USER_MSG_AUTO_RESUME_ON_IsSet, USER_MSG_HISTORY_VIEW_ALLOW_IsSet, 
									USER_MSG_SEND_BATCH_IsSet  
									FROM dbo.fxvw_Users_ProfAndSett WHERE xUserID = @xParam;";
            }
        } 

		/// <summary>
		/// Gathers the values needed to send a message for one user: stored notification and batch
		/// flags, cover page, approval user and company name, plus permissions and configuration
		/// values computed per call.
		/// </summary>
		public	static string Sql_Get_UserCfg_SendMsg
		{
			// Returns the fixed query text on each access.
			get
			{
				// Each function call passes @xParam and a dotted key, and its result is aliased to
				// the underscore form of that key, so N'SEND.CTRL.USER.ON' appears as column
				// SEND_CTRL_USER_ON. That matches the column names the other queries return. The N
				// prefix makes each key an nvarchar literal. WITH (NOLOCK) reads without taking
				// shared locks, so the query does not wait on writers but can see uncommitted
				// changes.
				return @"SELECT USER_MSG_SEND_SUCCESS 
											,USER_MSG_SEND_FAIL 
											,USER_MSG_SEND_BATCH
											,dbo.fxfn_User_Permission_get(@xParam,N'SEND.CTRL.USER.ON') AS SEND_CTRL_USER_ON
											,dbo.fxfn_User_Permission_get(@xParam,N'RECV.CTRL.USER.FORWARD.ON') AS RECV_CTRL_USER_FORWARD_ON 
											,USER_DEFAULT_COVER_PAGE 
											,AUTH_APPROVAL_USER_ID
											,COMPANY_NAME 
											,dbo.fxfn_CfgValue_get(@xParam,N'TELCO.DIAL.RULES.COUNTRY.CODE') AS TELCO_DIAL_RULES_COUNTRY_CODE 
											,dbo.fxfn_CfgValue_get(@xParam, N'TELCO.DIAL.RULES.AREA.CODE') AS TELCO_DIAL_RULES_AREA_CODE
											,dbo.fxfn_User_Permission_get(@xParam, N'FORWARD.CTRL.USER.ON') AS FORWARD_CTRL_USER_ON
											,dbo.fxfn_CfgValue_get(@xParam, N'FAX.SEND.DEFAULT.ADDR.TYPE') AS FAX_SEND_DEFAULT_ADDR_TYPE
											,dbo.fxfn_User_Permission_get(@xParam, N'SEND.CTRL.USER_2.INTL') AS SEND_CTRL_USER_2_INTL
								FROM fxvw_Users_ProfAndSett WITH (NOLOCK)
								WHERE (xUserID = @xParam);";
			}
		}

		/// <summary>
		/// Reads permission flags from the separate view dbo.fxvw_Users_Permissions instead of the
		/// settings view. It returns no _IsSet columns, but does include the download and print
		/// flags that Sql_Get_Permission omits.
		/// </summary>
		public	static string Sql_GetUserPermissions_ByUserID
		{
			// Returns the same literal every time.
			get
			{
				// With no row for the user the result is empty, so callers cannot tell an unknown
				// user from one whose permissions row is missing.
				return @"SELECT SEND_CTRL_USER_ON, SEND_CTRL_USER_1, SEND_CTRL_USER_2, SEND_CTRL_USER_2_COLOR,
									SEND_CTRL_USER_2_INTL, SEND_CTRL_USER_3, SEND_CTRL_USER_4,
									SEND_CTRL_USER_5, SEND_CTRL_USER_6, SEND_CTRL_USER_7, 
									SEND_CTRL_USER_9, SEND_CTRL_USER_11, SEND_CTRL_USER_ATTACH_1,
									RECV_CTRL_USER_FORWARD_ON, RECV_CTRL_USER_FORWARD_1, RECV_CTRL_USER_FORWARD_2, 
									RECV_CTRL_USER_FORWARD_3, RECV_CTRL_USER_FORWARD_4, RECV_CTRL_USER_FORWARD_5, 
									RECV_CTRL_USER_FORWARD_6, RECV_CTRL_USER_FORWARD_7, RECV_CTRL_USER_FORWARD_9, 
									RECV_CTRL_USER_FORWARD_11, RECV_CTRL_USER_FORWARD_ATTACH_1, 
									FORWARD_CTRL_USER_ON, DOC_CTRL_USER_UPLOAD_ALLOW,
									RECV_CTRL_USER_FORWARD_ATTACH_MAXBYTES_1, SEND_CTRL_USER_ATTACH_MAXBYTES_1,
									USER_MSG_DOWNLOAD, USER_MSG_PRINT
									FROM dbo.fxvw_Users_Permissions WHERE xUserID = @xParam;";
			}
		}

		/// <summary>
		/// A second general settings query over the same view as Sql_Get_GeneralSetting. It returns
		/// the company, culture, notification, grid, sender matching, Exchange, cover page,
		/// download and print values, each with its twin.
		/// </summary>
		public	static string Sql_Get_UserGeneralSetting
		{
			// Returns the fixed query text on each access.
			get
			{
				// Leaves out USER_PREFER_FILE_FORMAT, which Sql_Get_GeneralSetting includes. Code
				// that switches between the two queries must not expect that column here.
				return @"SELECT COMPANY_ADDR_CITY, COMPANY_ADDR_COUNTRY, COMPANY_ADDR_POSTAL,
                  COMPANY_ADDR_STATE, COMPANY_ADDR_STREET1, COMPANY_ADDR_STREET2, 
                  COMPANY_ADDR_STREET3, COMPANY_NAME, CULTURE_DATE_FORMAT, CULTURE_LANGUAGE,
                  CULTURE_TIME_FORMAT, CULTURE_TIME_ZONE, USER_MSG_RECEIVE_FAIL,USER_DEFAULT_COVER_PAGE,
                  USER_MSG_RECEIVE_SUCCESS, USER_MSG_SEND_FAIL, USER_MSG_SEND_SUCCESS,
                  USER_PREFER_PRINT_SAVE_FORMAT, 
                  USER_DEFAULT_GRID_PAGE_SIZE, USER_DEFAULT_GRID_REFRESH_INTERVAL,
                  USER_MSG_IB_SENDER_NAME_MATCH,
									USER_EXCHANGE_DOMAIN, USER_EXCHANGE_INTEGRATION_ENABLE,
									dbo.fxfn_Decrypt(CONVERT(varbinary(MAX),USER_EXCHANGE_PASSWORD)) AS USER_EXCHANGE_PASSWORD, 
									USER_EXCHANGE_USERNAME,USER_DEFAULT_COVER_PAGE, 
									COMPANY_ADDR_CITY_IsSet, COMPANY_ADDR_COUNTRY_IsSet, COMPANY_ADDR_POSTAL_IsSet,
                  COMPANY_ADDR_STATE_IsSet, COMPANY_ADDR_STREET1_IsSet, COMPANY_ADDR_STREET2_IsSet, 
                  COMPANY_ADDR_STREET3_IsSet, COMPANY_NAME_IsSet, CULTURE_DATE_FORMAT_IsSet, CULTURE_LANGUAGE_IsSet,
                  CULTURE_TIME_FORMAT_IsSet, CULTURE_TIME_ZONE_IsSet, USER_MSG_RECEIVE_FAIL_IsSet,USER_DEFAULT_COVER_PAGE_IsSet,
                  USER_MSG_RECEIVE_SUCCESS_IsSet, USER_MSG_SEND_FAIL_IsSet, USER_MSG_SEND_SUCCESS_IsSet,
                  USER_PREFER_PRINT_SAVE_FORMAT_IsSet, 
                  USER_DEFAULT_GRID_PAGE_SIZE_IsSet, USER_DEFAULT_GRID_REFRESH_INTERVAL_IsSet,
                  USER_MSG_IB_SENDER_NAME_MATCH_IsSet,
									USER_EXCHANGE_DOMAIN_IsSet, USER_EXCHANGE_INTEGRATION_ENABLE_IsSet,
									USER_EXCHANGE_PASSWORD_IsSet, USER_EXCHANGE_USERNAME_IsSet, USER_DEFAULT_COVER_PAGE_IsSet,
				  USER_MSG_DOWNLOAD,
				  USER_MSG_DOWNLOAD_IsSet,
				  USER_MSG_PRINT,
				  USER_MSG_PRINT_IsSet
                  FROM dbo.fxvw_Users_ProfAndSett 
                  WHERE xUserID = @xParam;";
			}
		}

		/// <summary>
		/// Lists the inbound routes that apply to one user, whether they target the user directly
		/// or any group the user belongs to.
		/// </summary>
		public	static string Sql_Get_RouteSetting
		{
			// Returns the same literal every time.
			get
			{
				// @xParam is compared with xDestExpr directly and also against the group ids of
				// the user's entries in dbo.fxtb_Users_Group_Entrys, so one parameter covers both
				// personal and group routes. Results are sorted by xPriority DESC. For example, a
				// personal route with priority 3 and a group route with priority 10 come back with
				// the group route first, so a caller taking the first active row gets the highest
				// priority one. A user in no groups only matches personal routes, and a user with
				// none gets an empty result. NOLOCK lets these reads skip shared locks, at the
				// cost of possibly seeing uncommitted rows.
				return @"SELECT xIBRouteID, xIsActive, xPriority, xRouteByStringExpr, xIsRestrict, xAllowLoopBack  
									FROM dbo.fxvw_Route_IB WITH (NOLOCK) 
									WHERE xDestExpr = @xParam 
										OR xDestExpr IN 
												(SELECT e.xGroupID FROM dbo.fxtb_Users_Group_Entrys e WITH (NOLOCK) WHERE e.xUserID = @xParam) 
									ORDER BY xPriority DESC;";
			}
		}

		/// <summary>
		/// Reads the outgoing mail relay settings for one user: credentials, default credential
		/// switch, delivery method, pickup location, port, server, SSL switch and timeout. All nine
		/// values come with their _IsSet twins.
		/// </summary>
		public	static string Sql_Get_UserSMTPRelay
		{
			// Returns the fixed query text on each access.
			get
			{
				// Unlike the other queries, the password does not come from a view column. It is
				// fetched through dbo.fxfn_CfgValue_get with @xParam and the key
				// N'EMAIL.SEND.AUTH.PWD', converted to varbinary(MAX), passed to dbo.fxfn_Decrypt
				// and aliased to EMAIL_SEND_AUTH_PWD. This keeps the column name the same as in
				// Sql_Get_AllConfig.
				return @"SELECT EMAIL_SEND_AUTH_USERNAME, EMAIL_SEND_DEFAULT_CREDENTIAL_ON,
									dbo.fxfn_Decrypt(CONVERT(varbinary(MAX),dbo.fxfn_CfgValue_get(@xParam, N'EMAIL.SEND.AUTH.PWD'))) AS EMAIL_SEND_AUTH_PWD, 	
									EMAIL_SEND_DELIVERY_METHOD, EMAIL_SEND_PICKUP_LOCATION, EMAIL_SEND_PORT,
									EMAIL_SEND_SERVER, EMAIL_SEND_SSL_ON, EMAIL_SEND_TIMEOUT,
                  EMAIL_SEND_AUTH_PWD_IsSet, EMAIL_SEND_AUTH_USERNAME_IsSet, EMAIL_SEND_DEFAULT_CREDENTIAL_ON_IsSet,
									EMAIL_SEND_DELIVERY_METHOD_IsSet, EMAIL_SEND_PICKUP_LOCATION_IsSet, EMAIL_SEND_PORT_IsSet,
									EMAIL_SEND_SERVER_IsSet, EMAIL_SEND_SSL_ON_IsSet, EMAIL_SEND_TIMEOUT_IsSet     
                  FROM dbo.fxvw_Users_ProfAndSett 
                  WHERE xUserID = @xParam;";
			}
		}


	}
}
