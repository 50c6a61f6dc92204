/*
 * Holds the T-SQL text the data layer runs for domain configuration; each static property returns
 * one constant string and does no work in C#. Seven queries read settings from the view
 * dbo.fxvw_Domains_ProfAndSett for the domain whose xDomainID is bound to @xParam, returning each
 * value column alongside a matching _IsSet flag column. The remaining queries read, list, delete
 * and upsert SAML rows in dbo.fxtb_Domains_SAML, and one of them resolves an FQDN through the
 * domain joint hierarchy. The properties share no state and can be read in any order, but callers
 * must bind every parameter named in the string they run.
 */
namespace FENNOLIN.DL.Lib.Query
{
    /// <summary>
    /// Static holder of query strings, so nothing here needs construction or holds state between
    /// calls.
    /// </summary>
    public static class Sql_Domain_Cfg
    {
        /// <summary>
        /// Server-side settings for one domain: the gateway connection values, queue priority,
        /// render options, MX attempt and retry-delay values, and OCR and blank-page options.
        /// </summary>
        public static string Sql_Get_ServerSetting
        {
            get
            {
                // Values come first and their _IsSet flags follow in the same order, so a column
                // added to one half needs its partner added to the other. USER_PREFER_FILE_FORMAT
                // sits at the end of the flag block and has no _IsSet partner here.
                return @"SELECT GARTEVIO_HTTP_MODE, GARTEVIO_PORT, GARTEVIO_SERVER, QUEUE_PRIORITY, QUEUE_PRIORITY_DECREMENT,
                  RENDER_EMAIL_ATTACHMENT_FORMAT, RENDER_INTERNAL, RENDER_DITHER_MODE,
                  RENDER_OUTPUT_FILE_TYPE, RENDER_OUTPUT_RESO, RENDER_PAGE_TYPE,
                  SEND_XMIT_MX_ATTEMPT_1, SEND_XMIT_MX_ATTEMPT_2, 
                  SEND_XMIT_MX_ATTEMPT_3, SEND_XMIT_MX_ATTEMPT_4, SEND_XMIT_MX_ATTEMPT_5, 
                  SEND_XMIT_MX_ATTEMPT_6, SEND_XMIT_MX_ATTEMPT_7, SEND_XMIT_MX_ATTEMPT_9,
                  SEND_XMIT_RETRY_DELAY_1, SEND_XMIT_RETRY_DELAY_2, SEND_XMIT_RETRY_DELAY_3, 
                  SEND_XMIT_RETRY_DELAY_4, SEND_XMIT_RETRY_DELAY_5, SEND_XMIT_RETRY_DELAY_6, 
                  SEND_XMIT_RETRY_DELAY_7, SEND_XMIT_RETRY_DELAY_9, DOMAIN_OCR_ALLOW, DOMAIN_OCR_LANGUAGE, RENDER_SKIP_BLANK, 		
									GARTEVIO_HTTP_MODE_IsSet, GARTEVIO_PORT_IsSet, GARTEVIO_SERVER_IsSet, QUEUE_PRIORITY_IsSet, QUEUE_PRIORITY_DECREMENT_IsSet,
                  RENDER_EMAIL_ATTACHMENT_FORMAT_IsSet, RENDER_INTERNAL_IsSet, RENDER_DITHER_MODE_IsSet,
                  RENDER_OUTPUT_FILE_TYPE_IsSet, RENDER_OUTPUT_RESO_IsSet, RENDER_PAGE_TYPE_IsSet,
                  SEND_XMIT_MX_ATTEMPT_1_IsSet, SEND_XMIT_MX_ATTEMPT_2_IsSet, 
                  SEND_XMIT_MX_ATTEMPT_3_IsSet, SEND_XMIT_MX_ATTEMPT_4_IsSet, SEND_XMIT_MX_ATTEMPT_5_IsSet, 
                  SEND_XMIT_MX_ATTEMPT_6_IsSet, SEND_XMIT_MX_ATTEMPT_7_IsSet, SEND_XMIT_MX_ATTEMPT_9_IsSet,
                  SEND_XMIT_RETRY_DELAY_1_IsSet, SEND_XMIT_RETRY_DELAY_2_IsSet, SEND_XMIT_RETRY_DELAY_3_IsSet, 
                  SEND_XMIT_RETRY_DELAY_4_IsSet, SEND_XMIT_RETRY_DELAY_5_IsSet, SEND_XMIT_RETRY_DELAY_6_IsSet, 
                  SEND_XMIT_RETRY_DELAY_7_IsSet, SEND_XMIT_RETRY_DELAY_9_IsSet, DOMAIN_OCR_ALLOW_IsSet, DOMAIN_OCR_LANGUAGE_IsSet,
									RENDER_SKIP_BLANK_IsSet, USER_PREFER_FILE_FORMAT
                  FROM dbo.fxvw_Domains_ProfAndSett WHERE xDomainID = @xParam;";
            }
        }

        /// <summary>
        /// Domain-level permission switches: receive forwarding, send controls, upload allowance
        /// and quota, forwarding, attachment limits, Exchange integration, delegation, message
        /// download and print, and two-factor enforcement.
        /// </summary>
        public static string Sql_Get_DomainPermission
        {
            get
            {
                // The first block lists all values and then all their _IsSet flags in the same
                // order. The trailing download, print and 2FA columns are instead written as value
                // and flag pairs, so a new column can follow either layout as long as each value
                // keeps its flag.
                return @"SELECT RECV_CTRL_DOMAIN_FORWARD_ON, RECV_CTRL_DOMAIN_FORWARD_1, RECV_CTRL_DOMAIN_FORWARD_ATTACH_1, 
                        RECV_CTRL_DOMAIN_FORWARD_ATTACH_MAXBYTES_1, RECV_CTRL_DOMAIN_FORWARD_2, RECV_CTRL_DOMAIN_FORWARD_3,
                        RECV_CTRL_DOMAIN_FORWARD_4, RECV_CTRL_DOMAIN_FORWARD_5,RECV_CTRL_DOMAIN_FORWARD_6, RECV_CTRL_DOMAIN_FORWARD_7,
                        RECV_CTRL_DOMAIN_FORWARD_9, SEND_CTRL_DOMAIN_ON, SEND_CTRL_DOMAIN_1,
                        SEND_CTRL_DOMAIN_2, SEND_CTRL_DOMAIN_2_COLOR, SEND_CTRL_DOMAIN_2_INTL, SEND_CTRL_DOMAIN_3, SEND_CTRL_DOMAIN_4, 
                        SEND_CTRL_DOMAIN_5, SEND_CTRL_DOMAIN_6, SEND_CTRL_DOMAIN_7, SEND_CTRL_DOMAIN_9,
                        DOC_CTRL_DOMAIN_UPLOAD_ALLOW, DOC_CTRL_DOMAIN_UPLOAD_QUOTA, FORWARD_CTRL_DOMAIN_ON,
												SEND_CTRL_DOMAIN_ATTACH_MAXBYTES_1, SEND_CTRL_DOMAIN_ATTACH_1,
												DOMAIN_EXCHANGE_INTEGRATION_ENABLE, DOMAIN_DELEGATION_ALLOW,
												RECV_CTRL_DOMAIN_FORWARD_ON_IsSet, RECV_CTRL_DOMAIN_FORWARD_1_IsSet, RECV_CTRL_DOMAIN_FORWARD_ATTACH_1_IsSet, 
                        RECV_CTRL_DOMAIN_FORWARD_ATTACH_MAXBYTES_1_IsSet, RECV_CTRL_DOMAIN_FORWARD_2_IsSet, RECV_CTRL_DOMAIN_FORWARD_3_IsSet,
                        RECV_CTRL_DOMAIN_FORWARD_4_IsSet, RECV_CTRL_DOMAIN_FORWARD_5_IsSet,RECV_CTRL_DOMAIN_FORWARD_6_IsSet, RECV_CTRL_DOMAIN_FORWARD_7_IsSet,
                        RECV_CTRL_DOMAIN_FORWARD_9_IsSet, SEND_CTRL_DOMAIN_ON_IsSet, SEND_CTRL_DOMAIN_1_IsSet,
                        SEND_CTRL_DOMAIN_2_IsSet, SEND_CTRL_DOMAIN_2_COLOR_IsSet, SEND_CTRL_DOMAIN_2_INTL_IsSet, SEND_CTRL_DOMAIN_3_IsSet, SEND_CTRL_DOMAIN_4_IsSet, 
                        SEND_CTRL_DOMAIN_5_IsSet, SEND_CTRL_DOMAIN_6_IsSet, SEND_CTRL_DOMAIN_7_IsSet, SEND_CTRL_DOMAIN_9_IsSet,
                        DOC_CTRL_DOMAIN_UPLOAD_ALLOW_IsSet, DOC_CTRL_DOMAIN_UPLOAD_QUOTA_IsSet, FORWARD_CTRL_DOMAIN_ON_IsSet,
												SEND_CTRL_DOMAIN_ATTACH_MAXBYTES_1_IsSet, SEND_CTRL_DOMAIN_ATTACH_1_IsSet,
												DOMAIN_EXCHANGE_INTEGRATION_ENABLE_IsSet, DOMAIN_DELEGATION_ALLOW_IsSet,
						DOMAIN_MSG_DOWNLOAD, DOMAIN_MSG_DOWNLOAD_IsSet,
						DOMAIN_MSG_PRINT, DOMAIN_MSG_PRINT_IsSet,
						DOMAIN_ENFORCE2FA, DOMAIN_ENFORCE2FA_IsSet,
						DOMAIN_ENFORCE2FA_PROVIDER, DOMAIN_ENFORCE2FA_PROVIDER_IsSet
						FROM dbo.fxvw_Domains_ProfAndSett WHERE xDomainID = @xParam;";
            }
        }
        /// <summary>
        /// Domain profile settings: company address, culture formats, sender and support contacts,
        /// notification and print templates, retry values, queue priority and grid defaults for
        /// users.
        /// </summary>
        public static string Sql_Get_DomainSetting
        {
            get
            {
                // Several columns here also appear in Sql_Get_ServerSetting or
                // Sql_Get_UserPermission, such as the MX attempt and retry-delay values and
                // QUEUE_PRIORITY. They come from the same view row, so both queries return the
                // same values for a domain. The two-factor columns are appended as value and flag
                // pairs after the flag block.
                return @"SELECT AUTH_APPROVAL_USER_ID, COMPANY_ADDR_CITY, COMPANY_ADDR_COUNTRY, COMPANY_ADDR_POSTAL, COMPANY_ADDR_STATE, 
                        COMPANY_ADDR_STREET1, COMPANY_ADDR_STREET2, COMPANY_ADDR_STREET3, COMPANY_NAME, CULTURE_DATE_FORMAT, 
                        CULTURE_LANGUAGE, CULTURE_TIME_FORMAT, CULTURE_TIME_ZONE, GENERAL_DELIVERY_FROM, 
                        GENERAL_NOTIFICATION_FROM, GENERAL_PWD_SENDER_FROM, SUPPORT_ADDRESS, SUPPORT_COMPANY, SUPPORT_EMAIL_FROM,
                        SUPPORT_PHONE, SUPPORT_REQUEST_EMAIL, SUPPORT_REQUEST_URL, SUPPORT_WEBSITE, SEND_XMIT_RES_1, SEND_XMIT_RES_3,
                        TEMPLATE_NOTIFY_MAR, TEMPLATE_NOTIFY_MFR, TEMPLATE_NOTIFY_MRF, TEMPLATE_NOTIFY_MRS, TEMPLATE_NOTIFY_MSF, 
                        TEMPLATE_NOTIFY_MSS, TEMPLATE_NOTIFY_RE, TEMPLATE_NOTIFY_RRF, TEMPLATE_NOTIFY_RRS, TEMPLATE_NOTIFY_SP, 
                        TEMPLATE_PRINT_MSG, SEND_CTRL_TRACK_MAX, TEMPLATE_DELIVERY, TEMPLATE_NOTIFY_AR, TEMPLATE_NOTIFY_ARS,
                        TEMPLATE_NOTIFY_ARF, SEND_XMIT_MX_ATTEMPT_1, SEND_XMIT_MX_ATTEMPT_2, 
                        SEND_XMIT_MX_ATTEMPT_3, SEND_XMIT_MX_ATTEMPT_4, SEND_XMIT_MX_ATTEMPT_5, 
                        SEND_XMIT_MX_ATTEMPT_6, SEND_XMIT_MX_ATTEMPT_7, SEND_XMIT_MX_ATTEMPT_9,
                        SEND_XMIT_RETRY_DELAY_1, SEND_XMIT_RETRY_DELAY_2, SEND_XMIT_RETRY_DELAY_3, 
                        SEND_XMIT_RETRY_DELAY_4, SEND_XMIT_RETRY_DELAY_5, SEND_XMIT_RETRY_DELAY_6, 
                        SEND_XMIT_RETRY_DELAY_7, SEND_XMIT_RETRY_DELAY_9, RENDER_EMAIL_ATTACHMENT_FORMAT,
						QUEUE_PRIORITY, QUEUE_PRIORITY_DECREMENT, USER_PREFER_PRINT_SAVE_FORMAT, USER_PREFER_FILE_FORMAT,
						USER_DEFAULT_GRID_PAGE_SIZE, USER_DEFAULT_GRID_REFRESH_INTERVAL,
                        USER_MSG_IB_SENDER_NAME_MATCH, TEMPLATE_NOTIFY_MSB, TEMPLATE_NOTIFY_RP,
						AUTH_APPROVAL_USER_ID_IsSet, COMPANY_ADDR_CITY_IsSet, COMPANY_ADDR_COUNTRY_IsSet, COMPANY_ADDR_POSTAL_IsSet, COMPANY_ADDR_STATE_IsSet, 
                        COMPANY_ADDR_STREET1_IsSet, COMPANY_ADDR_STREET2_IsSet, COMPANY_ADDR_STREET3_IsSet, COMPANY_NAME_IsSet, CULTURE_DATE_FORMAT_IsSet, 
                        CULTURE_LANGUAGE_IsSet, CULTURE_TIME_FORMAT_IsSet, CULTURE_TIME_ZONE_IsSet, GENERAL_DELIVERY_FROM_IsSet, 
                        GENERAL_NOTIFICATION_FROM_IsSet, GENERAL_PWD_SENDER_FROM_IsSet, SUPPORT_ADDRESS_IsSet, SUPPORT_COMPANY_IsSet, SUPPORT_EMAIL_FROM_IsSet,
                        SUPPORT_PHONE_IsSet, SUPPORT_REQUEST_EMAIL_IsSet, SUPPORT_REQUEST_URL_IsSet, SUPPORT_WEBSITE_IsSet, SEND_XMIT_RES_1_IsSet, SEND_XMIT_RES_3_IsSet,
                        TEMPLATE_NOTIFY_MAR_IsSet, TEMPLATE_NOTIFY_MFR_IsSet, TEMPLATE_NOTIFY_MRF_IsSet, TEMPLATE_NOTIFY_MRS_IsSet, TEMPLATE_NOTIFY_MSF_IsSet, 
                        TEMPLATE_NOTIFY_MSS_IsSet, TEMPLATE_NOTIFY_RE_IsSet, TEMPLATE_NOTIFY_RRF_IsSet, TEMPLATE_NOTIFY_RRS_IsSet, TEMPLATE_NOTIFY_SP_IsSet, 
                        TEMPLATE_PRINT_MSG_IsSet, SEND_CTRL_TRACK_MAX_IsSet, TEMPLATE_DELIVERY_IsSet, TEMPLATE_NOTIFY_AR_IsSet, TEMPLATE_NOTIFY_ARS_IsSet,
                        TEMPLATE_NOTIFY_ARF_IsSet, SEND_XMIT_MX_ATTEMPT_1_IsSet, SEND_XMIT_MX_ATTEMPT_2_IsSet, 
                        SEND_XMIT_MX_ATTEMPT_3_IsSet, SEND_XMIT_MX_ATTEMPT_4_IsSet, SEND_XMIT_MX_ATTEMPT_5_IsSet, 
                        SEND_XMIT_MX_ATTEMPT_6_IsSet, SEND_XMIT_MX_ATTEMPT_7_IsSet, SEND_XMIT_MX_ATTEMPT_9_IsSet,
                        SEND_XMIT_RETRY_DELAY_1_IsSet, SEND_XMIT_RETRY_DELAY_2_IsSet, SEND_XMIT_RETRY_DELAY_3_IsSet, 
                        SEND_XMIT_RETRY_DELAY_4_IsSet, SEND_XMIT_RETRY_DELAY_5_IsSet, SEND_XMIT_RETRY_DELAY_6_IsSet, 
                        SEND_XMIT_RETRY_DELAY_7_IsSet, SEND_XMIT_RETRY_DELAY_9_IsSet, RENDER_EMAIL_ATTACHMENT_FORMAT_IsSet,
						QUEUE_PRIORITY_IsSet, QUEUE_PRIORITY_DECREMENT_IsSet, USER_PREFER_PRINT_SAVE_FORMAT_IsSet, USER_PREFER_FILE_FORMAT_IsSet, 
						USER_DEFAULT_GRID_PAGE_SIZE_IsSet, USER_DEFAULT_GRID_REFRESH_INTERVAL_IsSet,
                        USER_MSG_IB_SENDER_NAME_MATCH_IsSet, TEMPLATE_NOTIFY_MSB_IsSet, TEMPLATE_NOTIFY_RP_IsSet,
						DOMAIN_ENFORCE2FA, DOMAIN_ENFORCE2FA_IsSet,
						DOMAIN_ENFORCE2FA_PROVIDER, DOMAIN_ENFORCE2FA_PROVIDER_IsSet
                        FROM dbo.fxvw_Domains_ProfAndSett WHERE xDomainID = @xParam;";
            }
        }

        public static string Sql_Get_DomainSaml
        {
            get
            {
                // The anchor takes joint rows whose child domain never appears as a child in any
                // row with a non-zero xLevel, giving those rows recursiveLevel 0. The recursive
                // part follows joints with non-zero xLevel from each child to its own children,
                // adding 1 per step. For example, joints A to B at level 0, then B to C and C to D
                // with non-zero xLevel, give B level 0, C level 1 and D level 2. The final filter
                // keeps levels 0 and 1, so a matching FQDN on D is not returned.
                return @"
							WITH RecursiveCTE AS (
								SELECT xJntID, xJntParentDomainID, xJntChildDomainID, 0 as recursiveLevel
								FROM dbo.fxtb_Domains_Joints
								WHERE xJntChildDomainID NOT IN (SELECT xJntChildDomainID FROM [dbo].[fxtb_Domains_Joints] WHERE xLevel != 0)
								UNION ALL
								SELECT j.xJntID, j.xJntParentDomainID, j.xJntChildDomainID, r.recursiveLevel + 1 as recursiveLevel
								FROM dbo.fxtb_Domains_Joints AS j
								INNER JOIN RecursiveCTE r ON r.xJntChildDomainID = j.xJntParentDomainID
								WHERE j.xLevel != 0
							)
							SELECT saml.xDomainFQDN, saml.xDomainID,  saml.SAMLIssuer, saml.SAMLCertificateValidationMode, saml.SAMLRevocationMode, saml.SAMLAllowedIssuer, saml.SAMLSingleSignOnDestination,
							saml.SAMLSingleLogoutDestination, saml.SAMLSignatureValidationCertificates, saml.SAMLSigningCertificate, saml.SAMLSigningCertificatePassword,
							d.xDomainName
							FROM RecursiveCTE as r
							INNER JOIN fxtb_Domains_SAML saml ON r.xJntChildDomainID = saml.xDomainID
							INNER JOIN dbo.fxtb_Domains d ON d.xDomainID = saml.xDomainID
							WHERE saml.xDomainFQDN = @xParam AND r.recursiveLevel < 2
							ORDER BY r.recursiveLevel ASC;
						";
            }
        }

        /// <summary>
        /// All SAML columns for one domain ID, including the signing certificate and its password,
        /// read directly from the table without the hierarchy walk or the domain name.
        /// </summary>
        public static string Sql_Get_DomainSaml_With_ID
        {
            get
            {
                // Filters on xDomainID, so if the domain has several SAML rows, all of them come
                // back.
                return @"SELECT xDomainFQDN, SAMLIssuer, SAMLCertificateValidationMode, SAMLRevocationMode, SAMLAllowedIssuer, SAMLSingleSignOnDestination,
						SAMLSingleLogoutDestination, SAMLSignatureValidationCertificates, SAMLSigningCertificate, SAMLSigningCertificatePassword
                        FROM dbo.fxtb_Domains_SAML WHERE xDomainID = @xParam;";
            }
        }

        public static string Sql_Get_All_DomainSaml
        {
            get
            {
                // A domain ID that matches no row excludes nothing, so the query then returns the
                // SAML rows of every domain.
                return @"SELECT xDomainFQDN, SAMLIssuer, SAMLCertificateValidationMode, SAMLRevocationMode, SAMLAllowedIssuer, SAMLSingleSignOnDestination,
						SAMLSingleLogoutDestination, SAMLSignatureValidationCertificates
                        FROM dbo.fxtb_Domains_SAML WHERE xDomainID != @xParam;";
            }
        }

        /// <summary>
        /// Lists one line per domain that has SAML configured, giving the domain name and FQDN,
        /// ordered by name.
        /// </summary>
        public static string Sql_Get_DomainSaml_Summary
        {
            get
            {
                // The correlated subquery keeps, for each domain, only the SAML row with the
                // smallest xSAMLID. A domain with rows 4 and 9 appears once, showing the FQDN from
                // row 4. The inner join drops SAML rows whose domain has no row in
                // dbo.fxtb_Domains.
                return @"SELECT d.xDomainName, s.xDomainFQDN
						FROM dbo.fxtb_Domains_SAML s
						INNER JOIN dbo.fxtb_Domains d ON s.xDomainID = d.xDomainID
						WHERE s.xSAMLID = (SELECT MIN(s2.xSAMLID) FROM dbo.fxtb_Domains_SAML s2 WHERE s2.xDomainID = s.xDomainID)
						ORDER BY d.xDomainName;";
            }
        }

        /// <summary>
        /// Removes the SAML configuration of one domain by domain ID.
        /// </summary>
        public static string Sql_Delete_DomainSaml_With_ID
        {
            get
            {
                // Deletes every SAML row with that xDomainID, not only the first; no row is an
                // empty result rather than an error.
                return @"DELETE FROM dbo.fxtb_Domains_SAML WHERE xDomainID = @xParam;";
            }
        }

        public static string Sql_Upsert_DomainSaml
        {
            get
            {
                // The source is a single row built from the parameters. When target rows share its
                // xDomainID, each of those rows is overwritten with every SAML column, so a null
                // parameter clears that column. When none match, one new row is inserted. The
                // MERGE ends with a semicolon, which SQL Server requires for MERGE statements.
                return @"
						MERGE INTO dbo.fxtb_Domains_SAML AS target
						USING (SELECT 
								@xDomainID AS xDomainID, 
								@SAMLIssuer AS SAMLIssuer, 
								@xDomainFQDN AS xDomainFQDN, 
								@SAMLCertificateValidationMode AS SAMLCertificateValidationMode, 
								@SAMLRevocationMode AS SAMLRevocationMode, 
								@SAMLAllowedIssuer AS SAMLAllowedIssuer, 
								@SAMLSingleSignOnDestination AS SAMLSingleSignOnDestination, 
								@SAMLSingleLogoutDestination AS SAMLSingleLogoutDestination, 
								@SAMLSignatureValidationCertificates AS SAMLSignatureValidationCertificates,
								@SAMLSigningCertificate AS SAMLSigningCertificate,
								@SAMLSigningCertificatePassword AS SAMLSigningCertificatePassword
							  ) AS source
						ON target.xDomainID = source.xDomainID
						WHEN MATCHED THEN
							UPDATE SET 
								target.SAMLIssuer = source.SAMLIssuer, 
								target.xDomainFQDN = source.xDomainFQDN, 
								target.SAMLCertificateValidationMode = source.SAMLCertificateValidationMode, 
								target.SAMLRevocationMode = source.SAMLRevocationMode, 
								target.SAMLAllowedIssuer = source.SAMLAllowedIssuer, 
								target.SAMLSingleSignOnDestination = source.SAMLSingleSignOnDestination, 
								target.SAMLSingleLogoutDestination = source.SAMLSingleLogoutDestination, 
								target.SAMLSignatureValidationCertificates = source.SAMLSignatureValidationCertificates,
								target.SAMLSigningCertificate = source.SAMLSigningCertificate,
								target.SAMLSigningCertificatePassword = source.SAMLSigningCertificatePassword
						WHEN NOT MATCHED BY TARGET THEN
							INSERT (SAMLIssuer, xDomainID, xDomainFQDN, SAMLCertificateValidationMode, SAMLRevocationMode, SAMLAllowedIssuer, SAMLSingleSignOnDestination, SAMLSingleLogoutDestination, SAMLSignatureValidationCertificates, SAMLSigningCertificate, SAMLSigningCertificatePassword)
							VALUES (source.SAMLIssuer, source.xDomainID, source.xDomainFQDN, source.SAMLCertificateValidationMode, source.SAMLRevocationMode, source.SAMLAllowedIssuer, source.SAMLSingleSignOnDestination, source.SAMLSingleLogoutDestination, source.SAMLSignatureValidationCertificates, source.SAMLSigningCertificate, source.SAMLSigningCertificatePassword);
						";
            }
        }

        /// <summary>
        /// User-level permissions and preferences: receive forwarding, send controls, retry values,
        /// address book, events, message actions, folders, approval, upload quota, queue priority,
        /// grid defaults, Exchange, broadcast, delegation and two-factor columns.
        /// </summary>
        public static string Sql_Get_UserPermission
        {
            get
            {
                // Filters by xDomainID like the other view queries, so it returns the user-level
                // columns as the view exposes them for one domain. The download, print and 2FA
                // columns at the end are written as value and flag pairs after the flag block. A
                // column added here needs its _IsSet partner in the same place in the flag block.
                return @"SELECT RECV_CTRL_USER_FORWARD_ON, RECV_CTRL_USER_FORWARD_1, RECV_CTRL_USER_FORWARD_ATTACH_MAXBYTES_1, 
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
                  USER_ADDRBOOK_EDIT_PRIV, USER_ADVANCED_EVENTS, USER_ADVANCED_SEND, 
                  USER_AUTO_LOGON, USER_MSG_ASSIGN, USER_MSG_DELETE_PERMANENT_ALLOW,
                  USER_MSG_RECEIVE_FAIL, USER_MSG_RECEIVE_SUCCESS, USER_MSG_SEND_FAIL, 
                  USER_MSG_SEND_SUCCESS, USER_OPTION_SET, USER_P_FOLDER_LEVEL_ALLOW,
                  AUTH_APPROVAL_USER_ID, AUTH_EXT_ON, DOC_CTRL_USER_UPLOAD_ALLOW, 
                  DOC_CTRL_USER_UPLOAD_QUOTA, QUEUE_PRIORITY, QUEUE_PRIORITY_DECREMENT,
                  QUEUE_PRIORITY_DECREMENT_LOW, FORWARD_CTRL_USER_ON,
                  USER_PREFER_PRINT_SAVE_FORMAT, 
                  USER_DEFAULT_GRID_PAGE_SIZE, USER_DEFAULT_GRID_REFRESH_INTERVAL,
									USER_EXCHANGE_INTEGRATION_ENABLE ,
									SEND_CTRL_USER_ATTACH_1, SEND_CTRL_USER_ATTACH_MAXBYTES_1,
									USER_BROADCAST_ALLOW, USER_DELEGATION_ALLOW,
									USER_MSG_AUTO_RESUME_ON, USER_MSG_HISTORY_VIEW_ALLOW, USER_MSG_SEND_BATCH,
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
                  USER_ADDRBOOK_EDIT_PRIV_IsSet, USER_ADVANCED_EVENTS_IsSet, USER_ADVANCED_SEND_IsSet, 
                  USER_AUTO_LOGON_IsSet, USER_MSG_ASSIGN_IsSet, USER_MSG_DELETE_PERMANENT_ALLOW_IsSet,
                  USER_MSG_RECEIVE_FAIL_IsSet, USER_MSG_RECEIVE_SUCCESS_IsSet, USER_MSG_SEND_FAIL_IsSet, 
                  USER_MSG_SEND_SUCCESS_IsSet, USER_OPTION_SET_IsSet, USER_P_FOLDER_LEVEL_ALLOW_IsSet,
                  AUTH_APPROVAL_USER_ID_IsSet, AUTH_EXT_ON_IsSet, DOC_CTRL_USER_UPLOAD_ALLOW_IsSet, 
                  DOC_CTRL_USER_UPLOAD_QUOTA_IsSet, QUEUE_PRIORITY_IsSet, QUEUE_PRIORITY_DECREMENT_IsSet,
                  QUEUE_PRIORITY_DECREMENT_LOW_IsSet, FORWARD_CTRL_USER_ON_IsSet,
                  USER_PREFER_PRINT_SAVE_FORMAT_IsSet, 
                  USER_DEFAULT_GRID_PAGE_SIZE_IsSet, USER_DEFAULT_GRID_REFRESH_INTERVAL_IsSet,
									USER_EXCHANGE_INTEGRATION_ENABLE_IsSet ,
									SEND_CTRL_USER_ATTACH_1_IsSet, SEND_CTRL_USER_ATTACH_MAXBYTES_1_IsSet,
									USER_BROADCAST_ALLOW_IsSet, USER_DELEGATION_ALLOW_IsSet,
									USER_MSG_AUTO_RESUME_ON_IsSet, USER_MSG_HISTORY_VIEW_ALLOW_IsSet, USER_MSG_SEND_BATCH_IsSet,
				  USER_MSG_DOWNLOAD,
				  USER_MSG_DOWNLOAD_IsSet,
				  USER_MSG_PRINT,
				  USER_MSG_PRINT_IsSet,
				  DOMAIN_ENFORCE2FA, DOMAIN_ENFORCE2FA_IsSet,
				  DOMAIN_ENFORCE2FA_PROVIDER, DOMAIN_ENFORCE2FA_PROVIDER_IsSet
              FROM dbo.fxvw_Domains_ProfAndSett WHERE xDomainID = @xParam;";
            }
        }

        /// <summary>
        /// Fax settings for one domain: dial rules, receive options, send addressing, caller ID and
        /// CSID, header and footer, transmission protocol, resolution and speed, cover page,
        /// notification attachments, raw dial rules, page limit and a transaction limit.
        /// </summary>
        public static string Sql_Get_FaxSetting
        {
            get
            {
                // FAX_SEND_RAW_DIAL_RULE_INHERIT and its flag are also returned by
                // Sql_Get_DomainCustomRule, which reads the same view row.
                // SEND_CTRL_USER_XSACT_LIMIT and its flag are appended after the flag block.
                return @"SELECT TELCO_DIAL_RULES_AREA_CODE, TELCO_DIAL_RULES_COUNTRY_CODE, FAX_RECV_ALLOW_PARTIAL, 
                        FAX_RECV_FORWARD_ATTACH_1, FAX_RECV_FORWARD_ATTACH_MAXBYTES_1, FAX_RECV_UNASSIGNED_USER, 
                        FAX_SEND_DEFAULT_ADDR_TYPE, FAX_SEND_DIAL_PREFIX, FAX_SEND_DIAL_SUFFIX, FAX_SEND_LOCAL_CALLER_ID, 
                        FAX_SEND_LOCAL_CSID, FAX_SEND_LOCAL_NUMBER, FAX_SEND_XMIT_COLOR, FAX_SEND_XMIT_HEADER,  
                        FAX_SEND_XMIT_FOOTER, FAX_SEND_XMIT_PROTOCOL, FAX_SEND_XMIT_RESO, FAX_SEND_XMIT_SPEED,
                        USER_DEFAULT_COVER_PAGE, FAX_SEND_DIAL_PREFIX_RULE, FAX_SEND_DIAL_SUFFIX_RULE,
												FAX_SEND_NOTIFY_ATTACH_MAXBYTES_1, FAX_SEND_NOTIFY_ATTACH_1, FAX_SEND_RAW_DIAL_RULE_ON,
                        FAX_SEND_RAW_DIAL_RULE_INHERIT, FAX_SEND_PAGE_COUNT_LIMIT ,
												TELCO_DIAL_RULES_AREA_CODE_IsSet, TELCO_DIAL_RULES_COUNTRY_CODE_IsSet, FAX_RECV_ALLOW_PARTIAL_IsSet, 
                        FAX_RECV_FORWARD_ATTACH_1_IsSet, FAX_RECV_FORWARD_ATTACH_MAXBYTES_1_IsSet, FAX_RECV_UNASSIGNED_USER_IsSet, 
                        FAX_SEND_DEFAULT_ADDR_TYPE_IsSet, FAX_SEND_DIAL_PREFIX_IsSet, FAX_SEND_DIAL_SUFFIX_IsSet, FAX_SEND_LOCAL_CALLER_ID_IsSet, 
                        FAX_SEND_LOCAL_CSID_IsSet, FAX_SEND_LOCAL_NUMBER_IsSet, FAX_SEND_XMIT_COLOR_IsSet, FAX_SEND_XMIT_HEADER_IsSet,  
                        FAX_SEND_XMIT_FOOTER_IsSet, FAX_SEND_XMIT_PROTOCOL_IsSet, FAX_SEND_XMIT_RESO_IsSet, FAX_SEND_XMIT_SPEED_IsSet,
                        USER_DEFAULT_COVER_PAGE_IsSet, FAX_SEND_DIAL_PREFIX_RULE_IsSet, FAX_SEND_DIAL_SUFFIX_RULE_IsSet,
												FAX_SEND_NOTIFY_ATTACH_MAXBYTES_1_IsSet, FAX_SEND_NOTIFY_ATTACH_1_IsSet, FAX_SEND_RAW_DIAL_RULE_ON_IsSet,
                        FAX_SEND_RAW_DIAL_RULE_INHERIT_IsSet, FAX_SEND_PAGE_COUNT_LIMIT_IsSet,
												SEND_CTRL_USER_XSACT_LIMIT, SEND_CTRL_USER_XSACT_LIMIT_IsSet
                        FROM dbo.fxvw_Domains_ProfAndSett WHERE xDomainID = @xParam;";
            }
        }

        /// <summary>
        /// SMTP relay settings for one domain: authentication user name and password,
        /// default-credential switch, delivery method, pickup location, port, server, SSL switch
        /// and timeout.
        /// </summary>
        public static string Sql_Get_SmtpRelay
        {
            get
            {
                // The password is not a view column. It is fetched by dbo.fxfn_CfgValue_get with
                // the key N'EMAIL.SEND.AUTH.PWD', converted to varbinary(MAX), and passed to
                // dbo.fxfn_Decrypt. Its flag comes from dbo.fxfn_Domain_Cfg_IsSet_get with the
                // same key. All three uses, plus the WHERE clause, share the one @xParam binding.
                return @"SELECT EMAIL_SEND_AUTH_USERNAME,
										dbo.fxfn_Decrypt(CONVERT(varbinary(MAX),dbo.fxfn_CfgValue_get(@xParam, N'EMAIL.SEND.AUTH.PWD'))) AS EMAIL_SEND_AUTH_PWD,
										dbo.fxfn_Domain_Cfg_IsSet_get(@xParam,N'EMAIL.SEND.AUTH.PWD') AS N'EMAIL_SEND_AUTH_PWD_IsSet',
										EMAIL_SEND_DEFAULT_CREDENTIAL_ON, EMAIL_SEND_DELIVERY_METHOD,
										EMAIL_SEND_PICKUP_LOCATION, EMAIL_SEND_PORT, EMAIL_SEND_SERVER, EMAIL_SEND_SSL_ON ,EMAIL_SEND_TIMEOUT, 
										EMAIL_SEND_AUTH_USERNAME_IsSet, 
										EMAIL_SEND_DEFAULT_CREDENTIAL_ON_IsSet, EMAIL_SEND_DELIVERY_METHOD_IsSet,
										EMAIL_SEND_PICKUP_LOCATION_IsSet, EMAIL_SEND_PORT_IsSet, EMAIL_SEND_SERVER_IsSet, EMAIL_SEND_SSL_ON_IsSet,
										EMAIL_SEND_TIMEOUT_IsSet
										FROM dbo.fxvw_Domains_ProfAndSett WHERE xDomainID = @xParam;";
            }
        }

        /// <summary>
        /// Reads only the raw dial rule inheritance value and its _IsSet flag, a narrower form of
        /// the same two columns in Sql_Get_FaxSetting.
        /// </summary>
        public static string Sql_Get_DomainCustomRule
        {
            get
            {
                // An unknown domain ID returns no rows rather than a row of nulls, since the
                // filter is on the view's xDomainID.
                return @"SELECT FAX_SEND_RAW_DIAL_RULE_INHERIT, FAX_SEND_RAW_DIAL_RULE_INHERIT_IsSet 
                        FROM dbo.fxvw_Domains_ProfAndSett WHERE xDomainID = @xParam;";
            }
        }
    }
}
